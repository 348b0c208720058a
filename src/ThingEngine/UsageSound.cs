/*
 * When used, plays its clip through the player's SoundsSource. It never calls the callback, so the
 * item is not consumed by this property.
 */
using PlayerSystems;
using UnityEngine;

namespace ThingEngine
{
	/// <summary>
	/// Property that plays sound of its clip at usage moment.
	/// </summary>
	[CreateAssetMenu(fileName = "UsageSound", menuName = "Properties/Usable/New usage sound property", order = 0)]
	[System.Serializable]
	public class UsageSound : Usable
	{
		[SerializeField]
		private AudioClip sound;

		///<inheritdoc/>
		public override void OnStartUse(DestroyItemCallback destroyItemCallback)
		{
			systemsEnvironment.GetSystem<SoundsSource>().PlaySound(sound);
		}

		public override ThingProperty GetCopy()
		{
			// The copy shares the same AudioClip asset.
			UsageSound newusagesound = ScriptableObject.CreateInstance<UsageSound>();
			newusagesound.sound = sound;
			return newusagesound;
		}
	}
}
