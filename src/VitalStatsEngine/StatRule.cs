/*
 * Base for rules that change an indicator over time. Subclasses put the timing in Start, Continue
 * and Stop, and isWorking tells whether the rule is active.
 */
using PlayerSystems.Coroutines;

namespace VitalStatsEngine
{
	public abstract class StatRule : ICoroutineable
	{
		/// <summary>
		/// Indicator that has this rule.
		/// </summary>
		protected Indicator indicator;
		public Indicator Indicator
		{
			get { return indicator; }
			// A null value is ignored, so once set, the indicator cannot be cleared through this
			// property.
			set
			{
				if (value != null)
				{
					indicator = value;
				}
			}
		}

		/// <summary>
		/// Is rule working right now. If true then indicator change their value per time.
		/// </summary>
		protected bool isWorking;

		/// <summary>
		/// Method that is called when rule starts.
		/// </summary>
		abstract public void Start();
		
		/// <summary>
		/// Method that is called when rule continues during work per time stemp.
		/// </summary>
		abstract public void Continue();

		/// <summary>
		/// Method that is called when rule stops during work per time stemp.
		/// </summary>
		abstract public void Stop();

	}
}
