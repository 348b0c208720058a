using System.Collections.Generic;
using UnityEngine;

namespace VitalStatsEngine
{
	/// <summary>
	/// An ordered list of named Indicators. New entries go at the end, and lookups search linearly
	/// by exact, case-sensitive name.
	/// </summary>
	public class VitalStats
	{
		/// <summary>
		/// Adds new indicator with max value = 100 and returns it.
		/// </summary>
		/// <param name="Name"></param>
		/// <returns></returns>
		public Indicator AddStat(string Name)
		{
			indicators.Add(new Indicator(Name, 100));
			// The entry just added is always the last one, so it is returned by index.
			return indicators[indicators.Count - 1];
		}

		/// <summary>
		/// Adds new indicator with chosen max value and returns it.
		/// </summary>
		/// <param name="Name"></param>
		/// <param name="maxvalue"></param>
		/// <returns></returns>
		public Indicator AddStat(string Name, float maxvalue)
		{
			indicators.Add(new Indicator(Name, maxvalue));
			return indicators[indicators.Count - 1];
		}

		/// <summary>
		/// Adds new indicator with chosen start and max values and returns it.
		/// </summary>
		/// <param name="Name"></param>
		/// <param name="startvalue"></param>
		/// <param name="maxvalue"></param>
		/// <returns></returns>
		public Indicator AddStat(string Name, float startvalue, float maxvalue)
		{
			// The indicator is built with only the max, and the start value is assigned afterwards
			// through Value.
			indicators.Add(new Indicator(Name, maxvalue));
			indicators[indicators.Count - 1].Value = startvalue;
			return indicators[indicators.Count - 1];
		}

		/// <summary>
		/// Returns indicator with chosen name.
		/// </summary>
		/// <param name="Name"></param>
		/// <returns></returns>
		public Indicator GetIndicator(string Name)
		{
			// On duplicate names, the first one added wins.
			foreach (Indicator indicator in indicators)
			{
				if (indicator.Name == Name)
				{
					return indicator;
				}
			}
			// A missing name throws instead of returning null, so callers must use names that
			// already exist.
			throw new System.Exception("Indicator '" + Name + "' does not exist");
		}
		public int Count
		{
			get { return indicators.Count; }
		}

		/// <summary>
		/// The setter is private, but the list itself can still be changed by callers.
		/// </summary>
		public List<Indicator> indicators { get; private set; } = new List<Indicator>();
	}
}
