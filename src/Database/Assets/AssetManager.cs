/*
 * Maps integer asset IDs to resource paths listed in the inspector. GetAssetPath fills a
 * string-keyed dictionary from the array on first use and answers from it, while Contains scans
 * the array directly.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Database.Assets
{
    [CreateAssetMenu(menuName = "Asset Management/New asset manager", fileName = "AssetManager", order = 0)]
    public class AssetManager : ScriptableObject
    {
        [SerializeField] private string Name = "";
        [SerializeField] private AssetData[] assetsData = new AssetData[0];
        [SerializeField] private int lastID;
        /// <summary>
        /// Unity doesn't serialize this dictionary, so it starts empty on each loaded instance.
        /// </summary>
        private Dictionary<string, string> assets;

        public string GetAssetPath(string id)
        {
            // The cache is rebuilt whenever it is empty, so an empty table repeats the scan on
            // every call, and a duplicate ID makes Add throw.
            if (assets == null || assets.Count == 0)
            {
                assets = new Dictionary<string, string>();
                for (int a = 0; a < assetsData.Length; a++)
                {
                    // Keys are the IDs' decimal strings, so ID 7 is found with "7" but not "07".
                    assets.Add(assetsData[a].ID.ToString(), assetsData[a].Path);
                }
            }
            if (assets.ContainsKey(id))
            {
                return assets[id];
            }
            // An unknown ID gives an empty string, not null.
            return "";
        }

        public bool Contains(int id)
        {
            for (int a = 0; a < assetsData.Length; a++)
            {
                if (id == assetsData[a].ID)
                {
                    return true;
                }
            }
            return false;
        }
    }

    [System.Serializable]
    public class AssetData
    {
        [SerializeField] private int id;
        [SerializeField] private string path;
        public int ID => id;
        public string Path => path;
    }
}
