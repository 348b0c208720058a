/*
 * When used, creates a StomackPoisoningEffect from the pattern asset, sets its per-step hunger and
 * health amounts, the interval between steps and the number of steps, and adds it to the effect
 * apply system. Because it never calls the callback, this property alone does not consume the
 * item.
 */
using EffectsEngine;
using PlayerSystems;
using UnityEngine;

namespace ThingEngine
{
	[CreateAssetMenu(fileName = "PoisoningUsageEffect", menuName = "Properties/Usable/Effects/New poisoning usage effect property", order = 1)]
	public class PoisoningUsageEffect : Usable
	{
		/// <summary>
		/// Min only limits values typed in the inspector. Values assigned in code are not limited.
		/// </summary>
		[SerializeField]
		private StomackPoisoningEffect effectPattern;
		[SerializeField, Min(0)]
		private float hungaryValuePerStep;
		[SerializeField, Min(0)]
		private float healthValuePerStep;
		[SerializeField, Min(0)]
		private float deltaTime;
		[SerializeField, Min(1)]
		private int stepsCount;

		/// <summary>
		/// The system is looked up on first use and cached. GetCopy does not copy it, so every copy
		/// looks it up again.
		/// </summary>
		private EffectSystem effectSystem;

		public override void OnStartUse(DestroyItemCallback destroyItemCallback)
		{
			if(effectSystem == null)
			{
				effectSystem = systemsEnvironment.GetSystem<EffectSystem>();
			}

			StomackPoisoningEffect effectinstance = (StomackPoisoningEffect)effectPattern.Create();
			effectinstance.HungaryValuePerStep = hungaryValuePerStep;
			effectinstance.HealthValuePerStep = healthValuePerStep;

			effectinstance.DeltaTime = deltaTime;
			effectinstance.StepsCount = stepsCount;

			effectSystem.EffectApplySystem.AddEffect(effectinstance);
		}

		/// <summary>
		/// The copy points at the same pattern asset. Each use calls Create on that pattern for a
		/// separate effect instance.
		/// </summary>
		public override ThingProperty GetCopy()
		{
			PoisoningUsageEffect newproperty = ScriptableObject.CreateInstance<PoisoningUsageEffect>();
			newproperty.effectPattern = effectPattern;
			newproperty.hungaryValuePerStep = hungaryValuePerStep;
			newproperty.healthValuePerStep = healthValuePerStep;

			newproperty.deltaTime = deltaTime;
			newproperty.stepsCount = stepsCount;

			return newproperty;
		}
	}
}
