using UnityEngine;
using CuriousAttributes;
using PlayerSystems.InventorySystem;
using InventoryEngine;
using GameGUI.Inventory;

namespace PlayerSystems
{
    public class OutlookSystem : PlayerSystem
    {
        [SerializeField] private PlayerInventory playerInventory;

        [Tab("Renderers"), SerializeField] private SpriteRenderer headOutlook;
        [Tab("Renderers"), SerializeField] private SpriteRenderer bodyOutlook;
        [Tab("Renderers"), SerializeField] private SpriteRenderer[] handsOutlook;
        [Tab("Renderers"), SerializeField] private SpriteRenderer[] bootsOutlook;
        [Tab("Renderers"), SerializeField] private SpriteRenderer pocketOutlook;

        [Tab("Nacked sprites"), SerializeField] private Sprite nackHead;
        [Tab("Nacked sprites"), SerializeField] private Sprite nackBody;
        [Tab("Nacked sprites"), SerializeField] private Sprite nackHand;
        [Tab("Nacked sprites"), SerializeField] private Sprite nackBoot;


        public void MakeNaked()
        {

        }



    }
}
