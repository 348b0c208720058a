/*
 * Keeps a character's six vital indicators and saves and loads them. The VitalStats set is built
 * lazily on first access, with defaults and maxima from the inspector. Each typed property caches
 * its Indicator after the first lookup. GetData stores every indicator's value under its name, and
 * SetupLoadedData reads the values back by the same names.
 */
using System.Collections.Generic;
using CuriousAttributes;
using SaveLoadEngine;
using UnityEngine;

namespace VitalStatsEngine
{
	[AddComponentMenu("World/Entity stats")]
	public class EntityStats : MonoBehaviour, ISaveable
	{
		/// <summary>
		/// These names are the keys of both the indicators and the save data. Usable items look up
		/// the same strings as literals, so renaming one here breaks those lookups.
		/// </summary>
		public const string HEALTH = "health";
		public const string HUNGARY = "hungary";
		public const string THIRST = "thirst";
		public const string ARMOR = "armor";
		public const string CHEMICAL_ARMOR = "chemical_armor";
		public const string RADIATION_ARMOR = "radiation_armor";

		private Indicator healthIndic;
		/// <summary>
		/// Looked up once and then cached. This relies on indicators never being replaced after
		/// CreateStats.
		/// </summary>
		public Indicator Health
		{
			get
			{
				if (healthIndic == null)
				{
					healthIndic = stats.GetIndicator(HEALTH);
				}
				return healthIndic;
			}
		}
		/// <summary>
		/// Default values are the starting values. Max values go to the indicator as its limit.
		/// </summary>
		[SerializeField, Tab("Default values"), Min(0)]
		private int defaultHealth = 100;
		[SerializeField, Tab("Max values"), Min(0)]
		private int maxHealth = 100;

		private Indicator hungaryIndic;
		public Indicator Hungary
		{
			get
			{
				if (hungaryIndic == null)
				{
					hungaryIndic = stats.GetIndicator(HUNGARY);
				}
				return hungaryIndic;
			}
		}
		[SerializeField, Tab("Default values"), Range(0, 100)]
		private int defaultHungary = 100;
		[SerializeField, Tab("Max values"), Min(0)]
		private int maxHungary = 100;

		private Indicator thirstIndic;
		public Indicator Thirst
		{
			get
			{
				if (thirstIndic == null)
				{
					thirstIndic = stats.GetIndicator(THIRST);
				}
				return thirstIndic;
			}
		}
		[SerializeField, Tab("Default values"), Range(0, 100)]
		private int defaultThirst = 100;
		[SerializeField, Tab("Max values"), Min(0)]
		private int maxThirst = 100;

		[SerializeField, Tab("Default values")]
		private int defaultArmor = 0;
		private Indicator armorIndic;
		public Indicator Armor
		{
			get
			{
				if (armorIndic == null)
				{
					armorIndic = stats.GetIndicator(ARMOR);
				}
				return armorIndic;
			}
		}
		[SerializeField, Tab("Max values"), Min(0)]
		private int maxArmor = 100;


		[SerializeField, Tab("Default values")]
		private int defaultChemicalArmor = 0;
		private Indicator chemicalArmorIndic;
		public Indicator ChemicalArmor
		{
			get
			{
				if (chemicalArmorIndic == null)
				{
					chemicalArmorIndic = stats.GetIndicator(CHEMICAL_ARMOR);
				}
				return chemicalArmorIndic;
			}
		}
		[SerializeField, Tab("Max values"), Min(0)]
		private int maxChemicalArmor = 100;


		[SerializeField, Tab("Default values")]
		private int defaultRadiationArmor = 0;
		private Indicator radiationArmorIndic;
		public Indicator RadiationArmor
		{
			get
			{
				if (radiationArmorIndic == null)
				{
					radiationArmorIndic = stats.GetIndicator(RADIATION_ARMOR);
				}
				return radiationArmorIndic;
			}
		}
		[SerializeField, Tab("Max values"), Min(0)]
		private int maxRadiationArmor = 100;


		private VitalStats vitalStats;
		/// <summary>
		/// The first read builds the indicators, so any typed property or save call works even if
		/// CreateStats was never called directly.
		/// </summary>
		public VitalStats stats
		{
			get
			{
				if (vitalStats == null)
				{
					CreateStats();
				}
				return vitalStats;
			}
		}
		/// <summary>
		/// Unique id of IDataSaver. dont use _ in id, it separates.
		/// </summary>
		/// <returns></returns>
		public string GetUniqueID()
		{
			// Returns the fixed id stats, which contains no underscore.
			return "stats";
		}

		/// <summary>
		/// Each indicator's name maps to its current value, in the order they were added. Two
		/// indicators with the same name would make Add throw.
		/// </summary>
		public Dictionary<string, object> GetData()
		{
			Dictionary<string, object> datas = new Dictionary<string, object>();
			for (int i = 0; i < stats.Count; i++)
			{
				datas.Add(stats.indicators[i].Name, stats.indicators[i].Value);
			}

			return datas;
		}

		public void SetupLoadedData(DataContainer dataContainer)
		{
			// If the stats already exist, this does nothing, and the existing indicators get the
			// loaded values.
			CreateStats();
			for(int i =0;i < stats.Count;i++)
			{
				// The current value is the fallback when the container has no entry for a name.
				// The result is cast to float, so the stored object must convert to float, or the
				// cast throws.
				stats.indicators[i].Value = (float)dataContainer.GetData(stats.indicators[i].Name, stats.indicators[i].Value);
			}
		}

		/// <summary>
		/// Setup default data of IDataSaver.
		/// </summary>
		public void SetupDefaultData()
		{
			CreateStats();
		}

		/// <summary>
		/// Create default stats.
		/// </summary>
		public void CreateStats()
		{
			// The guard makes this safe to call many times. Only the first call adds the six
			// indicators.
			if (vitalStats == null)
			{
				// The field is assigned before AddStat runs through the stats property. Otherwise
				// the getter would see null and call back into this method.
				vitalStats = new VitalStats();
				stats.AddStat(HEALTH, defaultHealth, maxHealth);
				stats.AddStat(HUNGARY, defaultHungary, maxHungary);
				stats.AddStat(THIRST, defaultThirst, maxThirst);
				stats.AddStat(ARMOR, defaultArmor, maxArmor);
				stats.AddStat(CHEMICAL_ARMOR, defaultChemicalArmor, maxChemicalArmor);
				stats.AddStat(RADIATION_ARMOR, defaultRadiationArmor, maxRadiationArmor);
			}
		}

		/// <summary>
		/// Only the values go back to their defaults. The maxima set in CreateStats stay the same.
		/// </summary>
		public void ReturnToDefaultValues()
		{
			Health.Value = defaultHealth;
			Hungary.Value = defaultHungary;
			Thirst.Value = defaultThirst;
			Armor.Value = defaultArmor;
			ChemicalArmor.Value = defaultChemicalArmor;
			RadiationArmor.Value = defaultRadiationArmor;
		}
	}
}
