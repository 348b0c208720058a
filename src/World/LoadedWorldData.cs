/*
 * Holds the runtime data of the currently loaded location and exposes it through a static
 * Instance, which the most recently enabled component overwrites. Location data either arrives
 * ready-made after generation or is rebuilt from a save. The saved form keeps only the mob list.
 * Loading rebuilds the location from the map entry at the controller's current sector, adds an
 * empty lake table, and then puts the saved mobs back.
 */
using UnityEngine;
using System.Collections.Generic;
using World.Nature;
using CustomEngine;
using Database.World;
using Database.Locations;
using World.Mobs;

namespace World
{
    /// <summary>
    /// Данные загруженного мира
    /// </summary>
    public class LoadedWorldData : MonoBehaviour
    {
        private static LoadedWorldData instance;

        [SerializeField]
        private SectorController sectorController;
        [SerializeField]
        private WorldSizeData worldSizeData;
        [SerializeField]
        private WorldLocationMap locationMap;

        private LoadedLocationData locationData;

        /// <summary>
        /// Данные загруженной локации
        /// </summary>
        public LoadedLocationData LoadedLocationData
        {
            get
            {
                return locationData;
            }
        }

        public static LoadedWorldData Instance
        {
            get
            {
                return instance;
            }
        }

        private void OnEnable()
        {
            instance = this;
        }

        /// <summary>
        /// Установить сгенерированные данные загруженной локации вручную
        /// </summary>
        /// <param name="_locationData">Данные загруженной локации</param>
        public void SetupGeneratedLocationDatas(LoadedLocationData _locationData)
        {
            locationData = _locationData;
        }

        /// <summary>
        /// Получить данные сохранения загруженной локации
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, object> GetSaveableData()
        {
            Dictionary<string, object> locationData = new Dictionary<string, object>();
            // Requires location data to be set already. The mobs are stored as an array under the
            // key mobs, which is the key SetupLoadedData reads back.
            locationData.Add("mobs", this.locationData.LoadedMobsData.ToArray());
            return locationData;
        }

        /// <summary>
        /// Установить загруженные данные в объект
        /// </summary>
        /// <param name="data"></param>
        public void SetupLoadedData(Dictionary<string, object> data)
        {
            LocationData location = locationMap.GetLocationData(sectorController.XSectorPos, sectorController.YSectorPos);
            LoadedMobData[] mobs = (LoadedMobData[])data["mobs"];
            // The table has one cell per floor object along each side: world size divided by
            // object size, truncated. A size of 100 with objects of size 8 gives a 12 by 12 table.
            FixedTable<Lake> table = new FixedTable<Lake>((int)(worldSizeData.Size / location.FloorObjectSize), (int)(worldSizeData.Size / location.FloorObjectSize));
            locationData = new LoadedLocationData(location, table);
            locationData.LoadedMobsData.AddRange(mobs);
        }
    }
}
