/*
 * When used, deletes every StomackPoisoningEffect from the player's effect apply system and then
 * consumes the item through the callback.
 */
using EffectsEngine;
using UnityEngine;
using PlayerSystems;

namespace ThingEngine
{
	[CreateAssetMenu(fileName = "DeactivateStomackPoisoningEffect", menuName = "Properties/Usable/Effects/New deactivate stomack poisoning effect property", order = 1)]
	public class DeactivatePoisoningEffect : Usable
	{
		public override void OnStartUse(DestroyItemCallback destroyItemCallback)
		{
			systemsEnvironment.GetSystem<EffectSystem>().EffectApplySystem.DeleteEffectsOfType<StomackPoisoningEffect>();
			destroyItemCallback();
		}

		public override ThingProperty GetCopy()
		{
			// There are no fields to copy, so a blank instance is a full copy.
			return ScriptableObject.CreateInstance<DeactivatePoisoningEffect>();
		}
	}
}
