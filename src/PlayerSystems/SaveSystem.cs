/*
 * Saves and loads every ISaveable component on one GameObject as a single nested dictionary keyed
 * by each component's unique ID. This component is itself saved under "plsavesys".
 */
using System.Collections.Generic;
using UnityEngine;
using SaveLoadEngine;

namespace PlayerSystems
{
    public class SaveSystem : MonoBehaviour, ISaveable
    {
        [SerializeField] private GameObject SystemsEnvironmentObject;
        void Start()
        {

        }

        void Update()
        {

        }

        public Dictionary<string, object> GetData()
        {
            ISaveable[] saveable = SystemsEnvironmentObject.GetComponents<ISaveable>();
            Dictionary<string, object> data = new Dictionary<string, object>();
            for(int i = 0; i < saveable.Length; i++)
            {
                // Because of the indexer assignment, two components with the same ID overwrite
                // each other, and the later one wins.
                data[saveable[i].GetUniqueID()] = saveable[i].GetData();
            }
            return data;
        }

        public void SetupDefaultData()
        {
            ISaveable[] saveable = SystemsEnvironmentObject.GetComponents<ISaveable>();
            foreach(ISaveable save in saveable)
            {
                save.SetupDefaultData();
            }
        }

        public string GetUniqueID()
        {
            return "plsavesys";
        }

        public void SetupLoadedData(DataContainer dataContainer)
        {
            ISaveable[] saveable = SystemsEnvironmentObject.GetComponents<ISaveable>();
            for (int i = 0; i < saveable.Length; i++)
            {
                // A missing entry falls back to defaults for that component alone, so a save
                // lacking one key still loads the rest. A found entry must be the
                // Dictionary<string, object> that GetData wrote.
                object dat = dataContainer.GetData(saveable[i].GetUniqueID(), null);
                if (dat != null)
                {
                    saveable[i].SetupLoadedData(new DataContainer((Dictionary<string, object>)dat));
                }
                else
                {
                    saveable[i].SetupDefaultData();
                }
            }
        }
    }
}
