/*
 * Describes one item spawn entry: the Thing to place, a 0 to 100 spawn chance, the kind of ground
 * it is tagged for, and a minimum and maximum count.
 */
using ThingEngine;
using UnityEngine;

namespace Database.Locations
{
    [System.Serializable]
    public class ItemData
    {
        /// <summary>
        /// This enum is a separate type from NatureObjectData.ObjectType despite the same members,
        /// so their values need a cast to convert.
        /// </summary>
        public enum ObjectType
        {
            Grounded,
            Lake,
            Mixed
        }
        [SerializeField] private Thing thing;
        [SerializeField, Range(0, 100)] private int spawnChance = 100;
        [SerializeField] ObjectType objectType;
        [SerializeField, Min(0)] private int minAmount;
        [SerializeField, Min(0)] private int maxAmount;

        public Thing Thing => thing;
        public int SpawnChance => spawnChance;
        public ObjectType ItemObjectType => objectType;
        public int MinAmount => minAmount;
        public int MaxAmount => maxAmount;
    }
}
