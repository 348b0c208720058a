/// Class <c>LoadSystem</c> manages process of loading data.
/// It conatins methods for loading world and general data of a project.
namespace SaveLoadEngine
{
	using System;
	using System.IO;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Formatters.Binary;
	using UnityEngine;
	using Database.Saving;
	using World;
	using World.Generation;
	using World.Generation.MobSpawners;
	using SpawningEngine;
	public class LoadSystem : MonoBehaviour
	{
		/// <summary>
		/// Lets the save files be read into the types that saves hold and no other:
		/// data containers, item and inventory data and mob data
		/// </summary>
		private class SavedTypesBinder : SerializationBinder
		{
			private static readonly Type[] savedTypes =
			{
				typeof(Dictionary<string, object>),
				typeof(KeyValuePair<string, object>),
				Type.GetType("System.Collections.Generic.GenericEqualityComparer`1[System.String]"),
				typeof(InventoryEngine.InventoryData),
				Type.GetType("InventoryEngine.Item+ItemData"),
				typeof(LoadedMobData)
			};

			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = Type.GetType(typeName + ", " + assemblyName);
				if (type == null || Array.IndexOf(savedTypes, type) < 0)
				{
					throw new SerializationException("Save files hold no data of type " + typeName);
				}
				return type;
			}
		}
		/// <summary>
		/// Represents current instance of a class
		/// </summary>
		private static LoadSystem instance;
		/// <summary>
		/// Contains path to save files from SavePathProfile
		/// </summary>
		[SerializeField]
		private SavePathInfo saveLocationInfo;
		/// <summary>
		/// Contains required data for general data
		/// </summary>
		[SerializeField]
		private DefaultGeneralData defaultGeneralData;
		/// <summary>
		/// Contains required data for world data
		/// </summary>
		[SerializeField]
		private LoadedWorldData worldData;
		/// <summary>
		/// Contains required reference to spawn mobs
		/// </summary>
		[SerializeField]
		private LocationMobSpawner locationMobSpawner;
		/// <summary>
		/// Contains required reference to use model for spawn process
		/// </summary>
		[SerializeField] 
		private GameObjectSpawner objectSpawner;
		/// <summary>
		/// Contains reference to a <c>WorldGenerator</c> class
		/// </summary>
		[SerializeField]
		private WorldGenerator worldGenerator;
		[SerializeField]
		private SectorController sectorController;
		/// <summary>
		/// Contains a list of <c>SaveableEntity class</c> that uses for
		/// general data
		/// </summary>
		[SerializeField]
		private SaveableEntity[] generalEntities;
	    /// <summary>
	    /// Contains a full path of save file
	    /// </summary>
		private string datapath;

		/// <summary>
		/// Gets access to an instance of a class
		/// </summary>
		/// <returns>an instance of a class</returns>
	    public static LoadSystem Get()
		{
			return instance;
		}
		private void OnEnable()
		{
			instance = this;
			if (!LoadGeneralData())
			{
				defaultGeneralData.LoadAllDefaultGeneralData();
			}
			if (!LoadWorld(sectorController.GetCurrentWorldName()))
			{
				worldGenerator.GenerateWorld();
				locationMobSpawner.GenerateMobs();
			}
		}
		/// <summary>
		/// Loads world data from save file using inscribed name
		/// </summary>
		/// <param name="worldname"> a name of a world to load data from</param>
		/// <returns>true if a save file was found</returns>
		public bool LoadWorld(string worldname)
		{
			datapath = saveLocationInfo.GetWorldPath(worldname);
			Debug.Log("<color=yellow> Loading world data... </color>");
			if (File.Exists(datapath))
			{
				using FileStream filestream = File.Open(datapath,FileMode.Open);
				
                object[] entitiesData =new BinaryFormatter { Binder = new SavedTypesBinder() }.Deserialize(filestream) as object[];

				Dictionary<string,object> worldDataDict =(Dictionary<string,object>)entitiesData[0];

                worldData.SetupLoadedData(worldDataDict);
                for (int i = 1; i < entitiesData.Length; i++)
                {
					
					worldDataDict = (Dictionary<string,object>)entitiesData[i];

					GameObject newelement = objectSpawner.GetGameObject((string)worldDataDict["_prefpath"]);
					if (newelement != null && newelement.GetComponent<SaveableEntity>() != null)
					{
                        newelement.GetComponent<SaveableEntity>().SetupLoadedData(new DataContainer(worldDataDict));
					}
				}
				filestream.Close();
				locationMobSpawner.SetupMobsData();
				Debug.Log("<color=green> Loading completed. </color>");
				return true;
			}
			Debug.Log("<color=yellow> File does not exist. </color>");
			return false;
		}
		/// <summary>
		/// Loads general data from save file
		/// </summary>
		/// <returns>true if a save file was found</returns>
		public bool LoadGeneralData()
		{
			datapath = saveLocationInfo.GetGeneralDataPath();
			Debug.Log("<color=yellow> Loading general data... </color>");
			if (File.Exists(datapath))
			{
				using FileStream filestream = File.Open(datapath,FileMode.Open);
                object[] entitiesData = new BinaryFormatter { Binder = new SavedTypesBinder() }.Deserialize(filestream) as object[];

				for(int i = 0; i < generalEntities.Length ; i++)
				{
					bool isdataloaded = false;
					for (int j = 0; j < entitiesData.Length; j++)
					{
						Dictionary<string, object> objecsContainer = (Dictionary<string, object>)entitiesData[j];
						if (generalEntities[i].ID == (string)objecsContainer["_prefpath"])
						{
							isdataloaded =true;
							generalEntities[i].SetupLoadedData(new DataContainer(objecsContainer));
							break;
						}
					}
					if(!isdataloaded)
					{
						generalEntities[i].SetupDefaultData();

					}
				}
				filestream.Close();
				Debug.Log("<color=green> Loading completed. </color>");
				return true;
			}
			Debug.Log("<color=yellow> File does not exist. </color>");
			return false;
		}
    	
	}
}
