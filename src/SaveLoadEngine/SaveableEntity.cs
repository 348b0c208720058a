/// Class <c>SaveableEntity</c> is used to save and load data about
/// object it is tied with.
/// It collects all data from object's <c>ISaveable</c> components
/// and transform data and saves it.
/// It also loads all data into said object for <c>ISaveable</c> components
/// and transform data.
namespace SaveLoadEngine
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization.Formatters.Binary;
	using UnityEngine;
	[AddComponentMenu("Saveable/SaveableEntity",100)]
	public class SaveableEntity : MonoBehaviour
	{
		/// <summary>
		/// Represents entities types:
		/// world data and general data.
		/// </summary>
		private enum entityType
		{
			World,
			General
		}
		/// <summary>
		/// Contains enabling info about saving transform.position
		/// </summary>
		[SerializeField]
		private bool SavePosition=true;
		/// <summary>
		/// Contains tranform which position will be used for data.
		/// </summary>
		[SerializeField]
		private Transform SaveableTransform;
		/// <summary>
		/// Contains enabling info about saving transform.rotation
		/// </summary>
		[SerializeField]
		private bool SaveRotation;
		/// <summary>
		/// Contains enabling info about saving transform.localScale
		/// </summary>
		[SerializeField]
		private bool SaveScale;
		/// <summary>
		/// Contains game object's id.
		/// It is used to identify what container to put data in.
		/// </summary>
		[SerializeField]
		private string id="-1";
		[SerializeField]
		private entityType EntityType;
		/// <summary>
		/// Gets access to an <c>id</c> field
		/// </summary>
		public string ID
		{
			get
			{
				return id;
			}
		}
		private bool saveEntity=true;
		/// <summary>
		/// Gets access to an <c>saveEntity</c> field
		/// </summary>
		public bool SaveEntity
		{
			get
			{
				return saveEntity;
			}
			set
			{
				saveEntity = value;
			}
		}
		/// <summary>
		/// The ISaveable interfaces from connected components
		/// </summary>
		private ISaveable[] saveableentities;
		/// <summary>
		/// Shows if data was loaded or is still empty 
		/// </summary>
		private bool wasDataLoaded;
		private void Start()
		{
			if (EntityType == entityType.World)
			{
				SaveSystem.Get().AddWorldSaveableEntity(this);
				if (!wasDataLoaded)
				{
					SetupDefaultData();
				}
			}
			if (EntityType ==entityType.General)
			{
				SaveSystem.Get().AddGeneralSaveableEntity(this);
			}
		}
		/// <summary>
		/// Gets data from all <c>ISaveable</c> components that are saveable
		/// </summary>
		/// <returns> Dictionary of data from <c>ISaveable</c> components</returns>
		public Dictionary<string, object> GetData()
		{
			Dictionary<string, object> newdatacontainer = new Dictionary<string, object>();
			newdatacontainer.Add("_prefpath", id);
			if (SaveableTransform != null)
			{
				if (SavePosition)
				{
					newdatacontainer.Add("_pos", new object[]
					{
						SaveableTransform.position.x,
						SaveableTransform.position.y,
						SaveableTransform.position.z
					});
				}
				if (SaveRotation)
				{
					newdatacontainer.Add("_rot", new object[]
					{
						SaveableTransform.rotation.eulerAngles.x,
						SaveableTransform.rotation.eulerAngles.y,
						SaveableTransform.rotation.eulerAngles.z
					});
				}
				if (SaveScale)
				{
					newdatacontainer.Add("_sca", new object[]
					{
						SaveableTransform.localScale.x,
						SaveableTransform.localScale.y,
						SaveableTransform.localScale.z
					});
				}
			}
			else
			{
				Debug.LogWarning("Object is marked as 'Save transform data', but 'SaveableTransform' field is null!");
			}
			saveableentities = GetComponents<ISaveable>();
			for (int i = 0; i< saveableentities.Length; i++)
			{
				newdatacontainer.Add(saveableentities[i].GetUniqueID(), saveableentities[i].GetData());
			}
			return newdatacontainer;
		}
		/// <summary>
		/// Method <c>SetupLoadedData</c> sets loaded data into all <c>ISaveable</c> components
		/// </summary>
		/// <param name="dataContainer"> Container of loaded data </param>
		public void SetupLoadedData(DataContainer dataContainer)
		{
			wasDataLoaded = true;
            if (SaveableTransform != null)
            {
                object[] position;
                if (SavePosition)
                {
                    position = (object[])dataContainer.GetData("_pos", new object[] { 0f, 0f, 0f });
                    SaveableTransform.position = new Vector3((float)position[0], (float)position[1], (float)position[2]);
                    dataContainer.DeleteData("_pos");
                }
                if (SaveRotation)
                {
                    position = (object[])dataContainer.GetData("_rot", new object[] { 0f, 0f, 0f });
                    SaveableTransform.rotation = Quaternion.Euler(new Vector3((float)position[0], (float)position[1], (float)position[2]));
                    dataContainer.DeleteData("_rot");
                }
                if (SaveScale)
                {
                    position = (object[])dataContainer.GetData("_sca", new object[] { 1f, 1f, 1f });
                    SaveableTransform.localScale = new Vector3((float)position[0], (float)position[1], (float)position[2]);
                    dataContainer.DeleteData("_sca");
                }
            }
            else
            {
                Debug.LogWarning("Object is marked as 'Save transform data', but 'SaveableTransform' field is null!");
            }
            saveableentities = GetComponents<ISaveable>();
			for (int i = 0; i < saveableentities.Length;i++)
			{
				object data=dataContainer.GetData(saveableentities[i].GetUniqueID(),null);
				if (data != null)
				{
					saveableentities[i].SetupLoadedData(new DataContainer((Dictionary<string, object>)data));
				}
				else
				{
					saveableentities[i].SetupDefaultData();
				}
			}
		}

		public void SetupDefaultData()
		{
			saveableentities = GetComponents<ISaveable>();
			for (int i = 0; i < saveableentities.Length; i++)
			{
				saveableentities[i].SetupDefaultData();
			}
		}
		private void OnDestroy()
		{
			if (EntityType == entityType.World)
			{
				SaveSystem.Get().RemoveWorldSaveableEntity(this);
			}
			if (EntityType == entityType.General)
			{
				SaveSystem.Get().RemoveGeneralSaveableEntity(this);
			}
		}
	}
	/// <summary>
	/// Class <c>DataContainer</c> is used to get data by its name
	/// </summary>
    public class DataContainer
	{
		/// <summary>
		/// Contains all necessary data from <c>SaveableEntity</c> component
		/// </summary>
        private Dictionary<string,object> data ;
		/// <summary>
		/// Constructs new data Cointaner 
		/// </summary>
		/// <param name="newdata"> data container from <c>SaveableEntity</c> component </param>
        public DataContainer(Dictionary<string, object> newdata)
        {
			data = newdata;
        }
		/// <summary>
		/// Gets necessary data from a container
		/// </summary>
		/// <param name="dataName">Defines name of used data</param>
		/// <param name="defaultData">Defines default data that will be returned if data is null</param>
		/// <returns> Returns requiered data </returns>
		public object GetData(string dataName,object defaultData)
		{
			if (data.ContainsKey(dataName))
			{
				return data[dataName];
			}
			Debug.LogWarning(
					string.Format("Data named '{0}' was not found. Returned default data: {1}", dataName, defaultData));
			return defaultData;
		}
		public void DeleteData(string dataName)
		{
			if (data.ContainsKey(dataName))
			{
				data.Remove(dataName);
			}
		}

	}

}
