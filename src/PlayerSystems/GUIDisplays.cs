/*
 * Groups the player's inventory, crafting and message displays set in the inspector and exposes
 * each through a read-only property, so other code can reach them from this one component.
 */
namespace PlayerSystems
{
    using GameGUI;
    using GameGUI.Crafting;
    using GameGUI.Inventory;
    using UnityEngine;
    public class GUIDisplays:PlayerSystem
    {
        [SerializeField]
        private PlayerInventoryDisplay inventoryDisplay;
        [SerializeField]
        private PlayerCraftDisplay craftDisplay;
        [SerializeField]
        private MessageDisplay messageDisplay;

        public PlayerInventoryDisplay InventoryDisplay
        {
            get
            {
                return inventoryDisplay;
            }
        }
        public PlayerCraftDisplay CraftDisplay
        {
            get
            {
                return craftDisplay;
            }
        }
        public MessageDisplay MessageDisplay
        {
            get
            {
                return messageDisplay;
            }
        }
    }
}
