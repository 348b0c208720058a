/*
 * When used, creates a RadiationPoisoningEffect from the pattern asset, sets radiation per step,
 * the step interval and the step count, and adds it to the effect apply system. It never calls the
 * callback, so using it does not consume the item.
 */
using PlayerSystems;
using EffectsEngine;
using UnityEngine;
using ThingEngine;

namespace ThingEngine
{
	[CreateAssetMenu(fileName = "RadioactiveUsageEffect", menuName = "Properties/Usable/Effects/New radioactive usage effect property", order = 1)]
	public class RadioactiveUsage : Usable
	{
		[SerializeField]
		private RadiationPoisoningEffect effectPattern;
		[SerializeField]
		private float radiationPerStep;
		[SerializeField, Min(0)]
		private float deltaTime;
		[SerializeField, Min(0)]
		private int stepsCount;

		/// <summary>
		/// Cached on the first use that finds it. GetCopy does not copy it.
		/// </summary>
		private EffectApplySystem effectApplySystem;

		public override void OnStartUse(DestroyItemCallback destroyItemCallback)
		{
			if(effectApplySystem == null)
			{
				effectApplySystem = systemsEnvironment.GetSystem<EffectSystem>().EffectApplySystem;
			}

			// If no apply system was found, the use does nothing, and the next use tries the
			// lookup again.
			if(effectApplySystem != null)
			{
				RadiationPoisoningEffect effectinstance = (RadiationPoisoningEffect)effectPattern.Create();
				effectinstance.ValuePerStep = radiationPerStep;
				effectinstance.DeltaTime = deltaTime;
				effectinstance.StepsCount = stepsCount;

				effectApplySystem.AddEffect(effectinstance);
			}
		}

		public override ThingProperty GetCopy()
		{
			RadioactiveUsage newproperty = ScriptableObject.CreateInstance<RadioactiveUsage>();
			newproperty.effectPattern = effectPattern;
			newproperty.radiationPerStep = radiationPerStep;
			newproperty.deltaTime = deltaTime;
			newproperty.stepsCount = stepsCount;

			return newproperty;
		}
	}
}
