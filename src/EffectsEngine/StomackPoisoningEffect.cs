/*
 * Food poisoning that lowers the "hungary" and "health" indicators of the EntityStats on the apply
 * system's GameObject every deltaTime seconds. Start looks up the stats and hands the effect to
 * CoroutineMaster.WaitStatic. Each Continue uses one step and lowers both indicators; it then
 * passes itself back, or deletes itself through the apply system once no steps remain. Stacking
 * adds more than the new effect's own steps and hunger loss.
 */
using UnityEngine;
using VitalStatsEngine;
using PlayerSystems.Coroutines;

namespace EffectsEngine
{
	[CreateAssetMenuAttribute(fileName = "Stomack poisoning effect", 
		menuName = "Effects/Stomack poisoning effect")]
	public class StomackPoisoningEffect : Effect, ICoroutineable {
	
		private EntityStats entityStats;

		private float hungaryValuePerStep;
		private float healthValuePerStep;
		private float deltaTime;
		private int stepsCount;

		public float HungaryValuePerStep {
			get { return hungaryValuePerStep; }
			set { hungaryValuePerStep = value; }
		}

		public float HealthValuePerStep {
			get { return healthValuePerStep; }
			set { healthValuePerStep = value; }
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
			get { return stepsCount * deltaTime; }
		}

		public override void Start() {
			this.entityStats = EffectApplySystem.gameObject.GetComponent<EntityStats> ();
			CoroutineMaster.WaitStatic(this, deltaTime);
		}

		public void Continue(){
			// Steps count down before the indicators change, so N steps lower them N times.
			stepsCount--;

			// A destroyed target or an effect removed from its apply system ends the chain.
			if (entityStats == null || EffectApplySystem.GetEffect<StomackPoisoningEffect> () != this)
				return;

			entityStats.stats.GetIndicator ("hungary").Value -= hungaryValuePerStep;
			// Positive per-step values lower the indicators; negative ones raise them.
			entityStats.stats.GetIndicator ("health").Value -= healthValuePerStep; 

			if (stepsCount > 0)
				CoroutineMaster.WaitStatic (this, deltaTime);
			else
				EffectApplySystem.DeleteEffect (this);
		}

		public override void StackEffect(Effect effect)
		{
			// Example: adding 10 steps gives 13, and adding 7 gives (int)9.1 = 9. Health per step
			// adds in full, while hunger per step adds 1.2 times, so 5 adds 6.
			this.stepsCount += (int)(((StomackPoisoningEffect)effect).stepsCount * 1.3);
			this.healthValuePerStep += ((StomackPoisoningEffect)effect).healthValuePerStep;
			this.hungaryValuePerStep += ((StomackPoisoningEffect)effect).hungaryValuePerStep * 1.2f;
		}

		public override System.Collections.Generic.Dictionary<string, object> GetSaveableData()
		{
			System.Collections.Generic.Dictionary<string, object> data = new System.Collections.Generic.Dictionary<string, object> ();
			// The keys differ from the other effects' keys because this effect stores two per-step
			// values.
			data.Add ("hunvalue", hungaryValuePerStep);
			data.Add ("healvalue", healthValuePerStep);
			data.Add ("deltatime", deltaTime);
			data.Add ("steps", stepsCount);
			return data;
		}

		public override void SetupLoadedData(SaveLoadEngine.DataContainer container)
		{
			hungaryValuePerStep = (float)container.GetData ("hunvalue", 0);
			healthValuePerStep = (float)container.GetData ("healvalue", 0);
			deltaTime = (float)container.GetData ("deltatime", 0);
			stepsCount = (int)container.GetData ("steps", 0);
		}

		protected override Effect GetInstance()
		{
			return CreateInstance<StomackPoisoningEffect> ();
		}
	}
}
