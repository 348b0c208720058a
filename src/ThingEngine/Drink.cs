/*
 * When used, adds a fixed thirst amount to the player's thirst indicator and consumes the item
 * through the callback.
 */
using PlayerSystems;
using UnityEngine;
namespace ThingEngine
{
	/// <summary>
	/// Property that contains info of thirst value that will be added to player who will use this drink.
	/// </summary>
	[CreateAssetMenu(fileName = "Drink", menuName = "Properties/Usable/New drink property", order = 1)]
	[System.Serializable]
	public class Drink : Usable
	{
		/// <summary>
		/// Thirst value of this drink.
		/// </summary>
		[SerializeField]
		private int thirstValue;
		public int ThirstValue { get { return thirstValue; } }

		///<inheritdoc/>
		public override ThingProperty GetCopy()
		{
			Drink newdrink = ScriptableObject.CreateInstance<Drink>();
			newdrink.thirstValue = thirstValue;
			return newdrink;
		}

		///<inheritdoc/>
		public override void OnStartUse(DestroyItemCallback destroyItemCallback)
		{
			// The literal must match the name EntityStats gives the indicator, or GetIndicator
			// throws. A thirstValue of 25 turns a value of 40 into 65, and a negative value lowers
			// thirst.
			systemsEnvironment.GetSystem<PlayerStats>().EntityStats.stats.GetIndicator("thirst").Value += thirstValue;
			destroyItemCallback();
		}
	}
}
