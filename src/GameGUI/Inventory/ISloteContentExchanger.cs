/*
 * Declares two generic hooks, each taking a Slote or slote index plus an Inventory<T> whose T must
 * derive from ThingProperty.
 */
using InventoryEngine;
using ThingEngine;

namespace GameGUI.Inventory
{
    public interface ISloteContentExchanger
    {
        void OnExchangeWithInventory<T>(Slote otherslote, Inventory<T> inventory) where T:ThingProperty;
        void OnRemoveFromInventory<T>(int sloteid, Inventory<T> otherinventory) where T : ThingProperty;
    }
}
