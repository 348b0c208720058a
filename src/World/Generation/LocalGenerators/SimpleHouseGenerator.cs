/*
 * Furnishes a house by chance. Each marker transform in the six point groups independently rolls
 * against spawnChance. On success, a random prefab from the matching object array is placed at
 * that marker's position and rotation. This happens only in SetupDefaultData; as a saveable
 * component the house reports a fixed ID and an empty data dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using CuriousAttributes;
using SaveLoadEngine;

namespace World.Generation.LocalGenerators
{
    [AddComponentMenu("Structures/Simple house")]
    public class SimpleHouseGenerator : MonoBehaviour, ISaveable
    {
        /// <summary>
        /// Each point array pairs with the object array of the same kind below: Doors for
        /// DoorsPoints, Chairs for LittleSitsPoints, Sofas for LargeSitsPoints, Tables for
        /// TablesPoints, and the two loot arrays for their loot points.
        /// </summary>
        [Tab("Points")]
        [SerializeField]
        private Transform[] DoorsPoints;
        [Tab("Points")]
        [SerializeField]
        private Transform[] LittleSitsPoints;
        [Tab("Points")]
        [SerializeField]
        private Transform[] LargeSitsPoints;
        [Tab("Points")]
        [SerializeField]
        private Transform[] TablesPoints;
        [Tab("Points")]
        [SerializeField]
        private Transform[] LittleLootObjectsPoints;
        [Tab("Points")]
        [SerializeField]
        private Transform[] LargeLootObjectsPoints;

        [Tab("Objects")]
        [SerializeField]
        private GameObject[] Doors;
        [Tab("Objects")]
        [SerializeField]
        private GameObject[] Chairs;
        [Tab("Objects")]
        [SerializeField]
        private GameObject[] Sofas;
        [Tab("Objects")]
        [SerializeField]
        private GameObject[] Tables;
        [Tab("Objects")]
        [SerializeField]
        private GameObject[] LittleLootObjects;
        [Tab("Objects")]
        [SerializeField]
        private GameObject[] LargeLootObjects;

        /// <summary>
        /// Percent chance per point; 0 spawns nothing and 100 fills every point.
        /// </summary>
        [Tab("Values")]
        [SerializeField]
        [Range(0, 100)]
        private int spawnChance;

        public string GetUniqueID()
        {
            return "house";
        }

        public Dictionary<string, object> GetData()
        {
            // An empty dictionary, so this component adds no data of its own to the save.
            return new Dictionary<string, object>();
        }

        public void SetupLoadedData(DataContainer dataContainer)
        {
        }

        //дом обставляется только при генерации сектора, при загрузке мебель восстанавливается из сохранения
        public void SetupDefaultData()
        {
            // Rolls 1 to 100 inclusive because integer Random.Range excludes its max, so with
            // spawnChance 30 the rolls 1 to 30 succeed, exactly a 30% chance per point.
            for (int i = 0; i < DoorsPoints.Length; i++)
            {
                if (Random.Range(1, 101) <= spawnChance)
                {
                    var p = DoorsPoints[i];
                    // The prefab is picked uniformly from Doors; an empty Doors array combined
                    // with a successful roll throws IndexOutOfRangeException. Instances are
                    // created unparented at the point's world pose.
                    Instantiate(Doors[Random.Range(0, Doors.Length)], p.position, p.rotation);
                }
            }

            // The remaining groups repeat the same roll-and-pick step with the same empty-array
            // rule, each point rolling independently.
            for (int i = 0; i < LittleSitsPoints.Length; i++)
            {
                if (Random.Range(1, 101) <= spawnChance)
                {
                    var p = LittleSitsPoints[i];
                    Instantiate(Chairs[Random.Range(0, Chairs.Length)], p.position, p.rotation);
                }
            }

            for (int i = 0; i < LargeSitsPoints.Length; i++)
            {
                if (Random.Range(1, 101) <= spawnChance)
                {
                    var p = LargeSitsPoints[i];
                    Instantiate(Sofas[Random.Range(0, Sofas.Length)], p.position, p.rotation);
                }
            }

            for (int i = 0; i < TablesPoints.Length; i++)
            {
                if (Random.Range(1, 101) <= spawnChance)
                {
                    var p = TablesPoints[i];
                    Instantiate(Tables[Random.Range(0, Tables.Length)], p.position, p.rotation);
                }
            }

            for (int i = 0; i < LittleLootObjectsPoints.Length; i++)
            {
                if (Random.Range(1, 101) <= spawnChance)
                {
                    var p = LittleLootObjectsPoints[i];
                    Instantiate(LittleLootObjects[Random.Range(0, LittleLootObjects.Length)], p.position, p.rotation);
                }
            }

            for (int i = 0; i < LargeLootObjectsPoints.Length; i++)
            {
                if (Random.Range(1, 101) <= spawnChance)
                {
                    var p = LargeLootObjectsPoints[i];
                    Instantiate(LargeLootObjects[Random.Range(0, LargeLootObjects.Length)], p.position, p.rotation);
                }
            }
        }
    }
}
