/*
 * Contract for objects exposing an item, an adjustable amount and whether it can be collected.
 */
using InventoryEngine;
using ThingEngine;
using UnityEngine;

public interface ICollectable
{
    Item GetItem();
    int Amount { get; set; }
    bool CanCollect { get; }
}
