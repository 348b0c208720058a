/*
 * Repeatedly adds a fixed amount to an indicator. Start sets isWorking and hands the rule to
 * CoroutineMaster.WaitStatic with the time step. Each Continue applies ValueperStep and calls
 * Start again for the next wait. A null indicator or a Stop call ends the chain.
 */
using PlayerSystems.Coroutines;
using UnityEngine;

namespace VitalStatsEngine
{
	public class SimpleStatRule : StatRule
	{
		private int timestep;

		public int TimeStep
		{
			get { return timestep; }
			set
			{
				// Zero and negative steps are ignored, but the constructor assigns its argument
				// without this check.
				if (value > 0) timestep = value;
			}
		}

		public float ValueperStep;

		public SimpleStatRule(int newtimestep, float newvalueperstep)
		{
			timestep = newtimestep;
			ValueperStep = newvalueperstep;
		}

		public override void Start()
		{
			isWorking = true;
			CoroutineMaster.WaitStatic(this, timestep);
		}

		public override void Continue()
		{
			if (indicator != null && isWorking)
			{
				// With ValueperStep of -1, each step lowers the value by 1, so 100 reaches 90
				// after ten steps.
				indicator.Value += ValueperStep;
				Start();
			}
			else
			{
				isWorking = false;
				Stop();
			}
		}

		public override void Stop()
		{
			isWorking = false;
		}
	}
}
