/*
 * Maps integer IDs to Resources paths of LoadableSO assets. Both lookups fill the same int-keyed
 * dictionary from the serialized table on first use; GetScriptableObjectPath returns the path, and
 * GetScriptableObject loads the asset at it through Resources.Load.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Database.Assets
{
    [CreateAssetMenu(menuName = "Asset Management/New ScriptableObject manager", fileName = "ScriptableObjectsManager", order = 0)]
    public class SOManager : ScriptableObject
    {
        [SerializeField] private string Name = "";
        [SerializeField] private SOData[] assetsData = new SOData[0];
        [SerializeField] private int lastID;
        private Dictionary<int, string> assets;

        public string GetScriptableObjectPath(int id)
        {
            // Rebuilt whenever empty, so an empty table repeats the scan on every call, and a
            // duplicate ID makes Add throw.
            if (assets == null || assets.Count == 0)
            {
                assets = new Dictionary<int, string>();
                for (int a = 0; a < assetsData.Length; a++)
                {
                    assets.Add(assetsData[a].ID, assetsData[a].Path);
                }
            }
            if (assets.ContainsKey(id))
            {
                return assets[id];
            }
            // An unknown ID gives an empty string here, while GetScriptableObject returns null.
            return "";
        }

        public LoadableSO GetScriptableObject(int id)
        {
            // Same cache fill as GetScriptableObjectPath, so either method can be called first.
            if (assets == null || assets.Count == 0)
            {
                assets = new Dictionary<int, string>();
                for (int a = 0; a < assetsData.Length; a++)
                {
                    assets.Add(assetsData[a].ID, assetsData[a].Path);
                }
            }
            if (assets.ContainsKey(id))
            {
                // The path is relative to a Resources folder; Resources.Load returns null when
                // nothing is there, and the direct cast throws InvalidCastException if the asset
                // isn't a LoadableSO.
                return (LoadableSO)Resources.Load(assets[id]);
            }
            return null;
        }
    }

    [System.Serializable]
    public class SOData
    {
        [SerializeField] private int id;
        [SerializeField] private string path;
        public int ID => id;
        public string Path => path;
    }
}
