/*
 * Property that grows the player's main inventory by addedSlotesCount while worn. BePutInSlote
 * adds the slots and BeRemovedFromSlote removes them from the end. CanBeRemoved is the check that
 * comes before removal, and it always leaves the slot count as it found it.
 */
using UnityEngine;
using PlayerSystems;
using PlayerSystems.InventorySystem;
using InventoryEngine;
namespace ThingEngine
{
    [CreateAssetMenu(fileName = "Pocket", menuName = "Properties/Other/New pocket property", order = 0), System.Serializable]
    public class Pocket : SloteMovementDependProperty
    {
        [SerializeField, Min(0)] private int addedSlotesCount;
        [SerializeField] private Sprite inGameImage;
        public Sprite InGameImage => inGameImage;
        public override void BePutInSlote()
        {
            systemsEnvironment.GetSystem<PlayerInventory>().inventory.AddSlotes(addedSlotesCount);
        }
        public override bool CanBeRemoved()
        {
            Inventory<ThingProperty> inventory = systemsEnvironment.GetSystem<PlayerInventory>().inventory;
            // Checks the last addedSlotesCount slots, which are the pocket's own: with Size 20 and
            // 4 added, slots 19 down to 16 must all be empty.
            for (int i = 0; i < addedSlotesCount; i++)
            {
                if (!inventory.SloteAt(inventory.Size - i - 1).IsEmpty)
                {
                    systemsEnvironment.GetSystem<GUIDisplays>().MessageDisplay.Log("Your pocket is not empty!");
                    return false;
                }
            }
            // Shrinks the inventory only to test whether the smaller one still has an empty slot,
            // then adds the slots back on both outcomes; BeRemovedFromSlote does the real removal.
            inventory.RemoveSlotes(addedSlotesCount);
            if (inventory.GetFirstEmptySlote()==null)
            {
                inventory.AddSlotes(addedSlotesCount);
                systemsEnvironment.GetSystem<GUIDisplays>().MessageDisplay.Log("You haven't free space!");
                return false;
            }
            inventory.AddSlotes(addedSlotesCount);
            return true;
        }
        public override void BeRemovedFromSlote()
        {
            systemsEnvironment.GetSystem<PlayerInventory>().inventory.RemoveSlotes(addedSlotesCount);
        }
        public override ThingProperty GetCopy()
        {
            Pocket copy= CreateInstance<Pocket>();
            copy.addedSlotesCount = addedSlotesCount;
            copy.inGameImage = inGameImage;
            return copy;
        }
    }
}
