/*
 * Makes a world object that turns into dropped items and removes itself when the player interacts
 * with it. Show and Hide toggle a prompt text, and OnInteractionKeyHold spawns one world item per
 * ItemInfo entry at the entity's position, then destroys the entity.
 */
using PlayerSystems;
using System;
using UnityEngine;
using InventoryEngine;
using ThingEngine;
using CuriousAttributes;
using UnityEngine.UI;

namespace World{
    [AddComponentMenu("World/Collectable entity")]
    public class CollectableEntity : MonoBehaviour, IInteractable
    {
        [Serializable]
        private class ItemInfo
        {
            public Thing thing;

            /// <summary>
            /// Together with maxaomunt, an inclusive range for the dropped amount.
            /// </summary>
            [Min(0)] public int minamount;
            [Min(0)] public int maxaomunt;
        }

        [SerializeField]
        [Tab("Collecting result")]
        [Prefab] private GameObject worldItemPrefab;

        [SerializeField]
        [Tab("Collecting result")]
        private ItemInfo[] items;


        [SerializeField]
        [Tab("GUI")] private RectTransform           MyCanvas;

        [SerializeField]  
        [Tab("GUI")] private Text                    InteractionInfoT;



        void Start()
        {
            InteractionInfoT.gameObject.SetActive(false);
        }


        public void ShowInteractionInfo(string InteractionKey, Transform playertransform, PlayerSystemsEnvironment playerSystemsEnvironment)
        {
            // Only the key text is used; the player transform and systems arguments are not read.
            InteractionInfoT.text = "|" + InteractionKey + "| - collect";
            InteractionInfoT.gameObject.SetActive(true);
        }

        public void OnInteractionKeyHold()
        {

            for (int i = 0; i < items.Length; i++)
            {
                GameObject o = Instantiate(worldItemPrefab);
                o.transform.position = transform.position;

                WorldItem item = o.GetComponent<WorldItem>();
                // The +1 makes maxaomunt inclusive: min 2 and max 4 give 2, 3 or 4.
                item.Amount = UnityEngine.Random.Range(items[i].minamount, items[i].maxaomunt + 1);
                item.Item = Item.Create(items[i].thing);

            }

            // Removes the entity once every drop has been spawned.
            Destroy(transform.gameObject);
            Destroy(this);
        }

        public void HideInteractionInfo()
        {
            InteractionInfoT.gameObject.SetActive(false);
        }

    }
}
