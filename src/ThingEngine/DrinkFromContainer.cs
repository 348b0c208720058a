/*
 * Works like a plain drink, but also gives back an empty container. When used, it raises thirst,
 * adds one item made from emptyAnalogue to the player's inventory, and then consumes the full item
 * through the callback.
 */
using PlayerSystems;
using PlayerSystems.InventorySystem;
using UnityEngine;
namespace ThingEngine
{
	/// <summary>
	/// Property that contains info of thirst value that will be added to player who will use this drink from container.
	/// </summary>
	[CreateAssetMenu(fileName = "DrinkFromContainer", menuName = "Properties/Usable/New drink from container property", order = 1)]
	public class DrinkFromContainer : Usable
	{
		/// <summary>
		/// Thirst value of this drink.
		/// </summary>
		[SerializeField]
		private int thirstValue;
		public int ThirstValue { get { return thirstValue; } }

		/// <summary>
		/// Empty analogue of this drink container.
		/// </summary>
		[SerializeField]
		private Thing emptyAnalogue;
		public Thing EmptyAnalogue { get { return emptyAnalogue; } }

		///<inheritdoc/>
		public override ThingProperty GetCopy()
		{
			DrinkFromContainer newdrink = ScriptableObject.CreateInstance<DrinkFromContainer>();
			newdrink.thirstValue = thirstValue;
			// The copy refers to the same empty Thing asset.
			newdrink.emptyAnalogue = emptyAnalogue;
			return newdrink;
		}

		///<inheritdoc/>
		public override void OnStartUse(DestroyItemCallback destroyItemCallback)
		{
			systemsEnvironment.GetSystem<PlayerStats>().EntityStats.stats.GetIndicator("thirst").Value += thirstValue;
			// The empty item is added before the callback runs, so the inventory briefly holds
			// both the full and the empty container.
			systemsEnvironment.GetSystem<PlayerInventory>().inventory.Add(InventoryEngine.Item.Create(emptyAnalogue), 1);
			destroyItemCallback();
		}


	}
}
