/*
 * Deals radiation damage in steps of deltaTime seconds to the IDamagable on the apply system's
 * GameObject. Start finds the target and passes the effect to CoroutineMaster.WaitStatic. Each
 * Continue spends a step and applies valuePerStep; it then passes itself back, or removes itself
 * through the apply system once no steps are left. Stacking adds the new effect in full.
 */
using UnityEngine;
using VitalStatsEngine;
using PlayerSystems.Coroutines;

namespace EffectsEngine
{
	[CreateAssetMenu(fileName = "Radiation effect", menuName = "Effects/Radiation effect")]
	public class RadiationPoisoningEffect : Effect, ICoroutineable
	{
		private IDamagable target;

		private float valuePerStep;
		private float deltaTime;
		private int stepsCount;

		public float ValuePerStep {
			get { return valuePerStep; }
			set { valuePerStep = value; }
		}

		public float DeltaTime {
			get { return deltaTime; }
			set { if (value >= 0) deltaTime = value; }
		}

		public int StepsCount {
			get { return stepsCount; }
			// Negative values are ignored and the old count is kept.
			set { if (value >= 0) stepsCount = value; }
		}

		public override float TimeLeft {
			get { return stepsCount * deltaTime; }
		}

		public void Continue()
		{
			// Counting down first means N steps give N hits; with 0 steps, one hit still lands
			// before deletion.
			stepsCount--;
			
			// A destroyed target or an effect removed from its apply system ends the chain.
			if ((target as Object) == null || EffectApplySystem.GetEffect<RadiationPoisoningEffect> () != this)
				return;
			
			target.AddRadiationDamage (valuePerStep);
			
			if (stepsCount > 0)
				CoroutineMaster.WaitStatic (this, deltaTime);
			else
				EffectApplySystem.DeleteEffect (this);
		}

		public override void StackEffect(Effect effect)
		{
			// Both amounts add in full: 10 steps of 2 plus 4 steps of 3 become 14 steps of 5.
			this.stepsCount += ((RadiationPoisoningEffect)effect).stepsCount;
			this.valuePerStep += ((RadiationPoisoningEffect)effect).valuePerStep;
		}

		public override void Start()
		{
			this.target = EffectApplySystem.gameObject.GetComponent<IDamagable> ();
			CoroutineMaster.WaitStatic(this, deltaTime);
		}

		public override System.Collections.Generic.Dictionary<string, object> GetSaveableData()
		{
			System.Collections.Generic.Dictionary<string, object> data = new System.Collections.Generic.Dictionary<string, object> ();
			data.Add ("valueperstep", valuePerStep);
			data.Add ("deltatime", deltaTime);
			data.Add ("steps", stepsCount);
			return data;
		}

		public override void SetupLoadedData(SaveLoadEngine.DataContainer container)
		{
			valuePerStep = (float)container.GetData ("valueperstep", 0);
			deltaTime = (float)container.GetData ("deltatime", 0);
			stepsCount = (int)container.GetData ("steps", 0);
		}
		
		protected override Effect GetInstance()
		{
			return CreateInstance<RadiationPoisoningEffect> ();
		}
	}
}
