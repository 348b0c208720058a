/*
 * Draws the player's worn items on the character's sprite renderers. It listens to the head, body,
 * boots and pocket slot inventories. On any change it first resets every renderer to the naked
 * sprites, then overlays the in-game image of whatever sits in slot 0 of each. Body wear also sets
 * the hand sprites, and an empty pocket shows no sprite at all.
 */
using UnityEngine;
using CuriousAttributes;
using PlayerSystems.InventorySystem;
using InventoryEngine;
using GameGUI.Inventory;
using ThingEngine;

namespace PlayerSystems
{
    public class OutlookSystem : PlayerSystem
    {
        [SerializeField] private PlayerInventory playerInventory;

        /// <summary>
        /// Hands and boots are arrays so that several renderers can share one sprite.
        /// </summary>
        [Tab("Renderers"), SerializeField] private SpriteRenderer headOutlook;
        [Tab("Renderers"), SerializeField] private SpriteRenderer bodyOutlook;
        [Tab("Renderers"), SerializeField] private SpriteRenderer[] handsOutlook;
        [Tab("Renderers"), SerializeField] private SpriteRenderer[] bootsOutlook;
        [Tab("Renderers"), SerializeField] private SpriteRenderer pocketOutlook;

        [Tab("Nacked sprites"), SerializeField] private Sprite nackHead;
        [Tab("Nacked sprites"), SerializeField] private Sprite nackBody;
        [Tab("Nacked sprites"), SerializeField] private Sprite nackHand;
        [Tab("Nacked sprites"), SerializeField] private Sprite nackBoot;


        private void Start()
        {
            playerInventory.headwearinventory.AddListener(OnWearChanged);
            playerInventory.bodywearinventory.AddListener(OnWearChanged);
            playerInventory.bootswearinventory.AddListener(OnWearChanged);
            playerInventory.pocketinventory.AddListener(OnWearChanged);
            // Called once at start so the outlook matches the inventory before any change event
            // arrives.
            OnWearChanged();
        }

        /// <summary>
        /// The pocket has no naked sprite, so its renderer is cleared instead.
        /// </summary>
        public void MakeNaked()
        {
            headOutlook.sprite = nackHead;
            bodyOutlook.sprite = nackBody;
            for (int i = 0; i < handsOutlook.Length; i++)
            {
                handsOutlook[i].sprite = nackHand;
            }
            for (int i = 0; i < bootsOutlook.Length; i++)
            {
                bootsOutlook[i].sprite = nackBoot;
            }
            pocketOutlook.sprite = null;
        }

        //на игроке видно то, что лежит в слотах одежды и кармана, пустой слот показывает голое тело
        private void OnWearChanged()
        {
            MakeNaked();
            InventoryEngine.Slote head = playerInventory.headwearinventory.SloteAt(0);
            // Any filled slot must hold an item with the matching wear property, because
            // GetPropertyorNull's result is used without a null check.
            if (!head.IsEmpty)
            {
                headOutlook.sprite = head.item.GetPropertyorNull<HeadWear>().InGameImage;
            }
            InventoryEngine.Slote body = playerInventory.bodywearinventory.SloteAt(0);
            if (!body.IsEmpty)
            {
                // Body wear supplies the hand image as well, so the hand renderers change with the
                // body item. With the body slot empty they keep nackHand from MakeNaked.
                BodyWear bodyWear = body.item.GetPropertyorNull<BodyWear>();
                bodyOutlook.sprite = bodyWear.InGameImage;
                for (int i = 0; i < handsOutlook.Length; i++)
                {
                    handsOutlook[i].sprite = bodyWear.HandInGameImage;
                }
            }
            InventoryEngine.Slote boots = playerInventory.bootswearinventory.SloteAt(0);
            if (!boots.IsEmpty)
            {
                for (int i = 0; i < bootsOutlook.Length; i++)
                {
                    bootsOutlook[i].sprite = boots.item.GetPropertyorNull<BootsWear>().InGameImage;
                }
            }
            InventoryEngine.Slote pocket = playerInventory.pocketinventory.SloteAt(0);
            if (!pocket.IsEmpty)
            {
                pocketOutlook.sprite = pocket.item.GetPropertyorNull<Pocket>().InGameImage;
            }
        }



    }
}
