/*
 * Save contract: an object gives a unique ID and a key-value snapshot, and takes either loaded
 * DataContainer data or its default data.
 */
using SaveLoadEngine;
using System.Collections.Generic;

namespace SaveLoadEngine
{
    public interface ISaveable
    {
        string GetUniqueID();
        Dictionary<string, object> GetData();
        void SetupLoadedData(DataContainer dataContainer);
        void SetupDefaultData();
    }
}
