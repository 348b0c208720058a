/*
 * Describes one lake spawn entry: a pool of prefabs, a spawn chance the inspector keeps between 0
 * and 100, and a minimum and maximum count.
 */
using CuriousAttributes;
using System.Collections.Generic;
using UnityEngine;

namespace Database.Locations
{
    [System.Serializable]
    public class LakeData
    {
        [SerializeField, Prefab] private List<GameObject> prefabs;
        [SerializeField, Range(0, 100)] private int spawnChance = 100;
        [SerializeField, Min(0)] private int minAmount;
        [SerializeField, Min(0)] private int maxAmount;

        /// <summary>
        /// Each read returns a new copy of the prefab list.
        /// </summary>
        public GameObject[] Prefabs => prefabs.ToArray();
        public int SpawnChance => spawnChance;
        public int MinAmount => minAmount;
        public int MaxAmount => maxAmount;
    }
}
