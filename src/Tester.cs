/*
 * Builds one Inventory<ThingProperty> with argument 5 at Start. Each T press instantiates a fresh
 * RightHalf, binds it to that same inventory and asks the display to open it.
 */
using UnityEngine;
using InventoryEngine;
using ThingEngine;
using GameGUI.Inventory;

public class Tester : MonoBehaviour
{
    [SerializeField]private GameObject RightHalf;
    [SerializeField]private PlayerInventoryDisplay inventoryDisplay;
    private Inventory<ThingProperty> inventory;

    void Start()
    {
        inventory = new Inventory<ThingProperty>(5);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            GameObject RHalf = Instantiate(RightHalf);
            RHalf.GetComponent<SimpleInventoryHalf>().Inventory = inventory;
            inventoryDisplay.OpenInventory(RHalf);
        }
    }
}
