using UnityEngine;
using PlayerSystems.InventorySystem;
using ThingEngine;
using InventoryEngine;
using PlayerSystems;

namespace GameGUI.Inventory
{
    /// <summary>
    /// Subclass of RightHalfInventory that displays the content of a given inventory in the right half of the screen.
    /// </summary>
	public class SimpleInventoryHalf : RightHalfInventory
	{
        Inventory<ThingProperty> inventory;

        /// <summary>
        /// The inventory that will be displayed in the right half of the inventory screen.
        /// </summary>
        public Inventory<ThingProperty> Inventory
        {
            get
            {
                return inventory;
            }
            set
            {
                if(value != null)
                {
                    inventory = value;
                }
            }
        }

        [SerializeField]
        Slote[] slotes = new Slote[0];

        InventoryDisplayInfo<ThingProperty> displayInfo;

        public override void InitDisplays()
		{
            displayInfo = AddDisplayInfo<ThingProperty>(slotes);
            displayInfo.Inventory = inventory;
        }

		protected override void _OnOpened()
		{
            
        }
    }
}
