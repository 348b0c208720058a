/*
 * Describes one nature object spawn entry: a pool of prefabs, a 0 to 100 spawn chance, the kind of
 * ground it is tagged for, and a minimum and maximum count.
 */
using CuriousAttributes;
using System.Collections.Generic;
using UnityEngine;
namespace Database.Locations
{
    [System.Serializable]
    public class NatureObjectData
    {
        /// <summary>
        /// The tag is only stored here and read back through NatureObjectType.
        /// </summary>
        public enum ObjectType
        {
            Grounded,
            Lake,
            Mixed
        }
        [SerializeField, Prefab] private List<GameObject> prefabs;
        [SerializeField, Range(0, 100)] private int spawnChance = 100;
        [SerializeField] ObjectType objectType;
        [SerializeField, Min(0)] private int minAmount;
        [SerializeField, Min(0)] private int maxAmount;

        public GameObject[] Prefabs => prefabs.ToArray();
        public int SpawnChance => spawnChance;
        public ObjectType NatureObjectType => objectType;
        public int MinAmount => minAmount;
        public int MaxAmount => maxAmount;
    }
}
