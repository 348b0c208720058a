/*
 * When used, adds hungaryvalue to the player's indicator named hungary and consumes the item
 * through the callback.
 */
using PlayerSystems;
using UnityEngine;

namespace ThingEngine
{
	/// <summary>
	/// Property that contains info of food value that will be added to player who will use of this food.
	/// </summary>
	[CreateAssetMenu(fileName = "Food", menuName = "Properties/Usable/New food property", order = 0)]
	[System.Serializable]
	public class Food : Usable
	{
		/// <summary>
		/// Hungary value of this food.
		/// </summary>
		[SerializeField]
		private int hungaryvalue;

		///<inheritdoc/>
		public override void OnStartUse(DestroyItemCallback destroyItemCallback)
		{
			// The key must equal EntityStats.HUNGARY, or GetIndicator throws. A value of 30 raises
			// 50 to 80, and a negative value lowers it.
			systemsEnvironment.GetSystem<PlayerStats>().EntityStats.stats.GetIndicator("hungary").Value += hungaryvalue;
			destroyItemCallback();
		}

		///<inheritdoc/>
		public override ThingProperty GetCopy()
		{
			Food newfood = ScriptableObject.CreateInstance<Food>();
			newfood.hungaryvalue = hungaryvalue;
			return newfood;
		}
	}
}
