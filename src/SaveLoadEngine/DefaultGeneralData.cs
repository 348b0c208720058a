/*
 * Puts general game state into its default form by calling SetupDefaultData on the save system,
 * the sector controller, the day and night switcher and the nature events entity, in that order,
 * then logs that it is done.
 */
using UnityEngine;
using PlayerSystems;
using World;
using World.Nature;

namespace SaveLoadEngine
{
	public class DefaultGeneralData : MonoBehaviour
	{
		[SerializeField]
		private PlayerSystems.SaveSystem saveSystem;
		[SerializeField]
		private SectorController sectorController;
		[SerializeField]
		private DayNightSwitcher timeSwitcher;
		[SerializeField]
		private SaveableEntity natureEventsEntity;

		/// <summary>
		/// Load all general data as default.
		/// </summary>
		public void LoadAllDefaultGeneralData()
		{
			saveSystem.SetupDefaultData();
			sectorController.SetupDefaultData();
			timeSwitcher.SetupDefaultData();
			natureEventsEntity.SetupDefaultData();
			Debug.Log("Default general data has been setup.");
		}
	}
}
