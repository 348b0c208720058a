/*
 * Scatters random rocks, plants and stick items over a rectangle centred on the origin when
 * Generate is called. For each kind it draws a count from 75 percent of the configured maximum up
 * to the maximum, then instantiates that many copies with a random position and, except for
 * sticks, a random Z rotation. Each rock also picks one of four prefabs.
 */
using UnityEngine;
using CuriousAttributes;
using World.Nature;
using System;


    public class SimpleTestWorldGenerator : MonoBehaviour
    {
        [ExpandGroup("Rocks")][Prefab][SerializeField]private GameObject Rock1;
        [ExpandGroup("Rocks")][Prefab][SerializeField]private GameObject Rock2;
        [ExpandGroup("Rocks")][Prefab][SerializeField]private GameObject Rock3;
        [ExpandGroup("Rocks")][Prefab][SerializeField]private GameObject Rock4;
        /// <summary>
        /// Upper bound on rocks per Generate call; the actual count is at least (int)(0.75 times
        /// this).
        /// </summary>
        [ExpandGroup("Rocks")][SerializeField][Min(0)]private int MaximumRocksAmount;

        [ExpandGroup("Plants")][Prefab][SerializeField] private GameObject Mutabeansbush;
        [ExpandGroup("Plants")][SerializeField][Min(0)] private int MaximumMutabeansdushesAmount;
        [ExpandGroup("Plants")][Prefab][SerializeField] private GameObject Tree;
        [ExpandGroup("Plants")][SerializeField][Min(0)] private int MaximumTreesAmount;

        [ExpandGroup("Items")][Prefab][SerializeField] private GameObject SticksItem;
        [ExpandGroup("Items")][SerializeField][Min(0)] private int MaximumSticksItemAmount;

        /// <summary>
        /// Full width and height of the area objects are scattered over, centred on the world
        /// origin.
        /// </summary>
        public Vector2 WorldSize = new Vector2(100, 100);

        

        /// <summary>
        /// Each call instantiates a new batch on top of whatever earlier calls made; nothing is
        /// cleared first.
        /// </summary>
        [Button("Generate")]
        public void Generate()
        {

            // Int Random.Range excludes its maximum, hence the +1: with MaximumRocksAmount 10 the
            // call is Range(7, 11) and gives 7 to 10 rocks; a maximum of 0 gives Range(0, 1), so
            // no rocks.
            int RocksAmount = UnityEngine.Random.Range((int)(MaximumRocksAmount * 0.75), MaximumRocksAmount + 1);
            // A prefab is chosen for each rock separately, so the mix of the four varies from rock
            // to rock.
            for (int i = 0; i < RocksAmount; i++)
            {

                // Picks 1 to 4 with equal chance, selecting one of the four rock prefabs.
                int rock = UnityEngine.Random.Range(1, 5);
                switch (rock)
                {
                    case 1:
                        {
                            GameObject rockObject = Instantiate(Rock1);
                            // Random whole-degree spin about Z from 0 to 360 inclusive, since the
                            // int maximum 361 is excluded.
                            rockObject.transform.Rotate(0, 0, UnityEngine.Random.Range(0, 360 + 1));
                            // Float Random.Range includes both ends, so with WorldSize (100, 100)
                            // positions fall between -50 and 50 on each axis.
                            rockObject.transform.position =
                                new Vector2(
                                    UnityEngine.Random.Range(-WorldSize.x / 2, WorldSize.x / 2),
                                    UnityEngine.Random.Range(-WorldSize.y / 2, WorldSize.y / 2));
                            break;
                        }
                    case 2:
                        {
                            GameObject rockObject = Instantiate(Rock2);
                            rockObject.transform.Rotate(0, 0, UnityEngine.Random.Range(0, 360 + 1));
                            rockObject.transform.position =
                                new Vector2(
                                    UnityEngine.Random.Range(-WorldSize.x / 2, WorldSize.x / 2),
                                    UnityEngine.Random.Range(-WorldSize.y / 2, WorldSize.y / 2));
                            break;
                        }
                    case 3:
                        {
                            GameObject rockObject = Instantiate(Rock3);
                            rockObject.transform.Rotate(0, 0, UnityEngine.Random.Range(0, 360 + 1));
                            rockObject.transform.position =
                                new Vector2(
                                    UnityEngine.Random.Range(-WorldSize.x / 2, WorldSize.x / 2),
                                    UnityEngine.Random.Range(-WorldSize.y / 2, WorldSize.y / 2));
                            break;
                        }
                    case 4:
                        {
                            GameObject rockObject = Instantiate(Rock4);
                            rockObject.transform.Rotate(0, 0, UnityEngine.Random.Range(0, 360 + 1));
                            rockObject.transform.position =
                                new Vector2(
                                    UnityEngine.Random.Range(-WorldSize.x / 2, WorldSize.x / 2),
                                    UnityEngine.Random.Range(-WorldSize.y / 2, WorldSize.y / 2));
                            break;
                        }
                }
            }

            // Same count rule as rocks, from 75 to 100 percent of MaximumMutabeansdushesAmount.
            int MutabeansbushesAmount = UnityEngine.Random.Range((int)(MaximumMutabeansdushesAmount * 0.75), MaximumMutabeansdushesAmount + 1);
            for (int i = 0; i < MutabeansbushesAmount; i++)
            {
                GameObject mutabeansbush = Instantiate(Mutabeansbush);
                mutabeansbush.transform.Rotate(0, 0, UnityEngine.Random.Range(0, 360 + 1));
                mutabeansbush.transform.position =
                    new Vector2(
                        UnityEngine.Random.Range(-WorldSize.x / 2, WorldSize.x / 2),
                        UnityEngine.Random.Range(-WorldSize.y / 2, WorldSize.y / 2));
            }

            // Trees follow the same count, spin and placement rules.
            int TreesAmount = UnityEngine.Random.Range((int)(MaximumTreesAmount * 0.75), MaximumTreesAmount + 1);
            for (int i = 0; i < TreesAmount; i++)
            {
                GameObject tree = Instantiate(Tree);
                tree.transform.Rotate(0, 0, UnityEngine.Random.Range(0, 360 + 1));
                tree.transform.position =
                    new Vector2(
                        UnityEngine.Random.Range(-WorldSize.x / 2, WorldSize.x / 2),
                        UnityEngine.Random.Range(-WorldSize.y / 2, WorldSize.y / 2));
            }

            // Sticks use the same count and placement rules but keep the prefab's rotation.
            int ItemsAmount = UnityEngine.Random.Range((int)(MaximumSticksItemAmount * 0.75), MaximumSticksItemAmount + 1);
            for (int i = 0; i < ItemsAmount; i++)
            {
                GameObject item = Instantiate(SticksItem);
                // The position's Z becomes 0, since a Vector2 is assigned to the Vector3 position.
                item.transform.position =
                    new Vector2(
                        UnityEngine.Random.Range(-WorldSize.x / 2, WorldSize.x / 2),
                        UnityEngine.Random.Range(-WorldSize.y / 2, WorldSize.y / 2));
            }
        }
    }
