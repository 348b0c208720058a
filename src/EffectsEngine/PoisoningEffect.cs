/*
 * Deals chemical damage in fixed steps to the IDamagable on the apply system's GameObject. Start
 * finds the target and hands the effect to CoroutineMaster.WaitStatic with deltaTime. Each
 * Continue takes one step, applies valuePerStep, and passes itself back while steps remain; after
 * the last step it deletes itself from the apply system. A second poisoning adds only part of its
 * strength.
 */
using UnityEngine;
using VitalStatsEngine;
using PlayerSystems.Coroutines;

namespace EffectsEngine
{
	[CreateAssetMenu(fileName = "Poisoning effect", menuName = "Effects/Poisoning effect")]
	public class PoisoningEffect : Effect, ICoroutineable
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
			set { if (value >= 0) stepsCount = value; }
		}
		
		public override float TimeLeft {
			// Example: 10 steps of 2 seconds leave 20 seconds.
			get { return stepsCount * deltaTime; }
		}
		
		public void Continue()
		{
			// The count drops before the damage, so starting with 3 steps gives exactly 3 hits;
			// starting with 0 still gives one.
			stepsCount--;
			
			// A destroyed target or an effect removed from its apply system ends the chain.
			if ((target as Object) == null || EffectApplySystem.GetEffect<PoisoningEffect> () != this)
				return;

			target.AddChemicalDamage (valuePerStep);
			
			if (stepsCount > 0)
				CoroutineMaster.WaitStatic (this, deltaTime);
			else
				EffectApplySystem.DeleteEffect (this);
		}

		public override void StackEffect(Effect effect)
		{
			// The cast truncates: adding 12 steps gives 2 and adding 4 gives 0, while a per-step
			// value of 5 adds 3.
			this.stepsCount += (int)(((PoisoningEffect)effect).stepsCount * 0.2);
			this.valuePerStep += ((PoisoningEffect)effect).valuePerStep * 0.6f;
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
			return CreateInstance<PoisoningEffect> ();
		}
	}
}
