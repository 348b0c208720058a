/*
 * Saveable building that stores only its armor, under the "armor" key, and uses the shared
 * Building health and destruction logic.
 */
using UnityEngine;
using SaveLoadEngine;
using System.Collections.Generic;

namespace BuildingsEngine
{
    [AddComponentMenu("Buildings/Wall")]
    public class Wall : Building, ISaveable
    {
        protected override void Start()
        {
            base.Start();
        }

        protected override void Update()
        {
            base.Update();
        }

        public string GetUniqueID()
        {
            return "wall";
        }

        public Dictionary<string, object> GetData()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("armor", Health);
            return data;
        }

        public void SetupLoadedData(DataContainer dataContainer)
        {
            // Missing data keeps the current Health. A saved value of zero or less destroys the
            // wall on load.
            Health = (float)dataContainer.GetData("armor", Health);
        }

        public void SetupDefaultData()
        {
        }
    }

}
