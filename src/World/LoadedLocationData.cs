/*
 * Groups a location's data, its lake table and its mob records. The first two are fixed at
 * construction; the mob list starts empty and is returned by reference, so callers change it in
 * place.
 */
using System.Collections.Generic;
using UnityEngine;
using CustomEngine;
using World.Nature;
using Database.Locations;

namespace World
{
    public class LoadedLocationData 
    {
        private LocationData locationData;
        private FixedTable<Lake> lakesMap;
        private List<LoadedMobData> loadedMobsData = new List<LoadedMobData>();

        public LoadedLocationData(LocationData _locationData, FixedTable<Lake> _lakesMap)
        {
            locationData = _locationData;
            lakesMap = _lakesMap;
        }

        public LocationData LocationData { get => locationData; }
        public FixedTable<Lake> LakesMap { get => lakesMap; }
        public List<LoadedMobData> LoadedMobsData { get => loadedMobsData; }
    }
}
