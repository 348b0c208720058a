/*
 * What every inventory offers whatever property type it holds: a check that a set of things fits
 * at once, and adding an item, which returns the amount that did not fit.
 */
using System.Collections.Generic;
using ThingEngine;

namespace InventoryEngine
{
    public interface IInventory
    {
        /// <summary>
        /// True if all the things, each with its amount, fit in the inventory at once.
        /// </summary>
        bool CanAdd(Dictionary<Thing, int> things);

        /// <summary>
        /// Adds the item and returns the amount that was not added (0 when all of it was).
        /// </summary>
        int Add(Item item, int amount);
    }
}
