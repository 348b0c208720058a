/*
 * Stores the world's sector grid as a list of rows, each a list of location assets, and looks up
 * the location at a sector coordinate.
 */
using UnityEngine;
using System.Collections.Generic;
using Database.Locations;

namespace Database.World
{
    public class WorldLocationMap : ScriptableObject
    {
        [System.Serializable]
        public class Row
        {
            [SerializeField] private List<LocationData> locations = new List<LocationData>();
            public LocationData[] Locations => locations.ToArray();
        }

        [SerializeField] private List<Row> locationRows = new List<Row>();
        public Row[] LocationRows => locationRows.ToArray();

        /// <summary>
        /// Ypos picks the row and Xpos the entry in it, so rows may differ in length; out-of-range
        /// input logs an error and returns null, as (3, 0) does when the first row holds three
        /// entries.
        /// </summary>
        public LocationData GetLocationData(int Xpos, int Ypos)
        {
            if (Ypos < 0 || Ypos >= locationRows.Count)
            {
                Debug.LogError($"Some code is trying to get location data of sector that doesn't exist! Coordinates: x = {Xpos}  y = {Ypos}");
                return null;
            }
            // Locations copies the row's list on each call, so this check and the return each
            // build an array.
            if (Xpos < 0 || Xpos >= locationRows[Ypos].Locations.Length)
            {
                Debug.LogError($"Some code is trying to get location data of sector that doesn't exist! Coordinates: x = {Xpos}  y = {Ypos}");
                return null;
            }
            return locationRows[Ypos].Locations[Xpos];
        }
    }
}
