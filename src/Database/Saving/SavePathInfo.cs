/*
 * Builds save file paths inside Application.persistentDataPath: one file per world, named after it,
 * and one shared general data file.
 */
using System.IO;
using UnityEngine;

namespace Database.Saving
{
    public class SavePathInfo : ScriptableObject
    {
        const string WORLD_FILE_TYPE = "wd";
        const string GENERAL_DATA_FILE_TYPE = "dat";
        const string GENERAL_DATA_FILE_NAME = "gendat";

        public string GetWorldPath(string worldName)
        {
            // For the world name north the path ends in north.wd.
            return Path.Combine(Application.persistentDataPath, worldName + "." + WORLD_FILE_TYPE);
        }

        public string GetGeneralDataPath()
        {
            return Path.Combine(Application.persistentDataPath, GENERAL_DATA_FILE_NAME + "." + GENERAL_DATA_FILE_TYPE);
        }
    }
}
