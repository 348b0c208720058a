/*
 * Holds inspector references to a player inventory, a thing and an amount. It has no methods of
 * its own.
 */
using PlayerSystems.InventorySystem;
using ThingEngine;
using UnityEngine;
namespace Testing
{
	public class ResourceAdder : MonoBehaviour
	{
		[SerializeField]
		private PlayerInventory playerInventory;

		[SerializeField]
		private Thing thing;

		[SerializeField]
		private int amount;
	}
}
