/*
 * A named value kept between 0 and MAX_VALUE; a new indicator starts full. OnValueChangedEvent is
 * raised after clamping, and only when the value really changes. AddStatRule gives a rule this
 * indicator and starts it; RemoveStatRule stops a rule of this indicator and ignores null or a
 * rule it does not have.
 */
using System.Collections.Generic;

namespace VitalStatsEngine
{
	public class Indicator
	{
		public delegate void OnValueChangedDelegate(Indicator indicator, float newvalue);
		public event OnValueChangedDelegate OnValueChangedEvent;

		public string Name { get; private set; }

		public float MAX_VALUE { get; private set; }

		private float currentValue;
		public float Value
		{
			get { return currentValue; }
			set
			{
				float newvalue = value;
				if (newvalue < 0f || float.IsNaN(newvalue))
				{
					newvalue = 0f;
				}
				else if (newvalue > MAX_VALUE)
				{
					newvalue = MAX_VALUE;
				}
				if (newvalue == currentValue)
				{
					return;
				}

				currentValue = newvalue;
				OnValueChangedEvent?.Invoke(this, newvalue);
			}
		}

		/// <summary>
		/// Rules that change this indicator over time.
		/// </summary>
		private List<StatRule> statRules = new List<StatRule>();

		public Indicator(string name, float maxvalue)
		{
			Name = name;
			MAX_VALUE = maxvalue > 0f ? maxvalue : 0f;
			currentValue = MAX_VALUE;
		}

		/// <summary>
		/// Gives the rule this indicator and starts it. A rule already added keeps running as it is.
		/// </summary>
		public void AddStatRule(StatRule statRule)
		{
			if (statRule == null || statRules.Contains(statRule))
			{
				return;
			}
			statRules.Add(statRule);
			statRule.Indicator = this;
			statRule.Start();
		}

		/// <summary>
		/// Stops the rule and removes it from this indicator.
		/// </summary>
		public void RemoveStatRule(StatRule statRule)
		{
			if (statRule != null && statRules.Remove(statRule))
			{
				statRule.Stop();
			}
		}
	}
}
