/*
 * A collectable bush. When ShowInteractionInfo is called, its text prompt names the interaction
 * key. Holding that key spawns one world item per configured entry and removes the bush.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayerSystems;
using InventoryEngine;
using CuriousAttributes;

namespace World.Nature.ResourcePoints
{
    [AddComponentMenu("World/Mutabeans bush")]
    public class MutabeansBush : MonoBehaviour, IInteractable
    {
        [System.Serializable]
        private class ItemInfo
        {
            public ThingEngine.Thing thing;
            [Min(0)] public int minamount;
            [Min(0)] public int maxaomunt;
        }

        [SerializeField] [Tab("Collecting result")] [Prefab] private GameObject worldItemPrefab;
        [SerializeField] [Tab("Collecting result")] private ItemInfo[] items; 

        [SerializeField] [Tab("GUI")] private RectTransform MyCanvas;
        [SerializeField] [Tab("GUI")] private Text InteractionInfoT;

        private void Start()
        {
            // The prompt stays hidden until ShowInteractionInfo is called.
            InteractionInfoT.gameObject.SetActive(false);
        }

        public void ShowInteractionInfo(string InteractionKey, Transform playertransform, PlayerSystemsEnvironment playerSystemsEnvironment)
        {
            InteractionInfoT.text = "|" + InteractionKey + "| - collect";
            InteractionInfoT.gameObject.SetActive(true);
        }

        public void OnInteractionKeyHold()
        {
            for (int i = 0; i < items.Length; i++)
            {
                GameObject newItem = Instantiate(worldItemPrefab);
                // Every item is placed at the bush's position, so the items appear stacked where
                // it stood.
                newItem.transform.position = transform.position;
                WorldItem worldItem = newItem.GetComponent<WorldItem>();
                // The integer Range excludes its upper bound, hence the +1: a min of 2 and a max
                // of 4 gives 2, 3 or 4.
                worldItem.Amount = Random.Range(items[i].minamount, items[i].maxaomunt + 1);
                worldItem.Item = Item.Create(items[i].thing);
            }

            Destroy(transform.gameObject);
            Destroy(this);
        }

        public void HideInteractionInfo()
        {
            InteractionInfoT.gameObject.SetActive(false);
        }
    }
}
