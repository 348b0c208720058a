/*
 * When used, adds healthvalue to the player's health indicator and consumes the item through the
 * callback.
 */
using PlayerSystems;
using UnityEngine;
namespace ThingEngine
{
	/// <summary>
	/// Property that contains info of health value that will be added to player who will use this thing with this property.
	/// </summary>
	[CreateAssetMenu(fileName = "Healthing", menuName = "Properties/Usable/New healthing property", order = 0)]
	[System.Serializable]
	public class Healthing : Usable
	{
		/// <summary>
		/// Health value.
		/// </summary>
		[SerializeField]
		private int healthvalue;

		///<inheritdoc/>
		public override void OnStartUse(DestroyItemCallback destroyItemCallback)
		{
			// The key must equal EntityStats.HEALTH. A value of 20 raises 60 to 80, and a negative
			// value works as damage.
			systemsEnvironment.GetSystem<PlayerStats>().EntityStats.stats.GetIndicator("health").Value += healthvalue;
			destroyItemCallback();
		}

		///<inheritdoc/>
		public override ThingProperty GetCopy()
		{
			Healthing newhealthing = ScriptableObject.CreateInstance<Healthing>();
			newhealthing.healthvalue = healthvalue;
			return newhealthing;
		}
	}
}
