/// Class <c>SaveSystem</c> manages process of saving game data.
/// It conatins methods for saving world and general data of a project.
namespace SaveLoadEngine
{
	using System;
	using System.IO;
	using System.Collections.Generic;
	using System.Runtime.Serialization.Formatters.Binary;
	using UnityEngine;
	using Database.Saving;
	using World;
	public class SaveSystem : MonoBehaviour
	{
		/// <summary>
		/// Contains all saveable entities connected with world data.
		// Use <c>AddWorldSaveableEntity</c> and <c>RemoveWorldSaveableEntity</c>
		/// mehtods to use this container.
		/// </summary>
		List<SaveableEntity> saveableentities = new List<SaveableEntity>();
		/// <summary>
		/// Contains all saveable entities connected with general data.
		/// Use <c>AddGeneralSaveableEntity</c> and <c>RemoveGeneralSaveableEntity</c>
		/// mehtods to use this container.
		/// </summary>
		List<SaveableEntity> generalentities = new List<SaveableEntity>();
		/// <summary>
		/// Represents current instance of a class
		/// </summary>
		private static SaveSystem instance;
		/// <summary>
		/// Contains path to save files from SavePathProfile
		/// </summary>
		[SerializeField]
		private SavePathInfo saveLocationInfo;
		[SerializeField]
		private SectorController sectorController;
		[SerializeField]
		private LoadedWorldData worldData;
		/// <summary>
	    /// Contains a full path of save file
	    /// </summary>
		private string datapath;
		/// <summary>
		/// Gets access to an instance of a class
		/// </summary>
		/// <returns>an instance of a class</returns>
		public static SaveSystem Get()
		{
			return instance;
		}
		/// <summary>
		/// Adds new saveable entity to a container that holds entities 
		/// connected with world data
		/// </summary>
		/// <param name="newsaveableentity">new saveable entity</param>
		public void AddWorldSaveableEntity(SaveableEntity newsaveableentity)
		{
			saveableentities.Add(newsaveableentity);
		}
		/// <summary>
		/// Deletes saveable entity that holds entities 
		/// connected with world data
		/// </summary>
		/// <param name="saveableEntity">objct shat hosts used saveable entity</param>
		public void RemoveWorldSaveableEntity(SaveableEntity saveableEntity)
		{
			saveableentities.Remove(saveableEntity);
		}
		/// <summary>
		/// Adds new saveable entity to a container that holds entities 
		/// connected with general data
		/// </summary>
		/// <param name="newsaveableentity">new saveable entity</param>
		public void AddGeneralSaveableEntity(SaveableEntity newsaveableentity)
		{
			generalentities.Add(newsaveableentity);
		}
		/// <summary>
		/// Deletes saveable entity that holds entities 
		/// connected with general data
		/// </summary>
		/// <param name="saveableEntity">objct shat hosts used saveable entity</param>
		public void RemoveGeneralSaveableEntity(SaveableEntity saveableEntity)
		{
			generalentities.Remove(saveableEntity);
		}
		private void OnEnable()
		{
			instance = this;
		}
		/// <summary>
		/// Saves all data from generald ata and world data containers
		/// </summary>
		public void SaveAll()
		{
			SaveGeneralData();
			SaveWorld(sectorController.GetCurrentWorldName());
		}
		/// <summary>
		/// Saves world data in a save file with a chosen name
		/// </summary>
		/// <param name="worldname">name of a save file to save world data in</param>
		public void SaveWorld(string worldname)
		{
			Debug.Log("<color=yellow>Saving world...</color>");
			datapath = saveLocationInfo.GetWorldPath(worldname);
			List<System.Object> dataentities = new List<System.Object>();

			dataentities.Add(worldData.GetSaveableData());
			for (int i = 0; i < saveableentities.Count; i++)
			{
				if (saveableentities[i] != null)
				{
					dataentities.Add(saveableentities[i].GetData());
				}
				else
				{
					saveableentities.RemoveAt(i);
					i--;
				}
			}
			using FileStream filestream = File.Create(datapath);
			new BinaryFormatter().Serialize(filestream, dataentities.ToArray());
			filestream.Close();
			Debug.Log("<color=green>Saving completed</color>");
		}
		/// <summary>
		/// Saves general data in a save file with a specific name
		/// </summary>
		public void SaveGeneralData()
		{
			Debug.Log("<color=yellow>Saving general data...</color>");
			datapath = saveLocationInfo.GetGeneralDataPath();
			List<System.Object> saveEntityData = new List<System.Object>();
			for (int i = 0; i <generalentities.Count; i++)
			{
				if (generalentities[i] !=null)
				{
					saveEntityData.Add(generalentities[i].GetData());
				}
				else
				{
					generalentities.RemoveAt(i);
					i--;
				}
			}
			using FileStream filestream = File.Create(datapath);
			new BinaryFormatter().Serialize(filestream, saveEntityData.ToArray());
			filestream.Close();
			Debug.Log("<color=green>Saving completed</color>");
		}

    }
}
