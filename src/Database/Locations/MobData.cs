/*
 * Describes one creature spawn entry: its prefab and a SaveableEntity reference, the ground it is
 * tagged for, a starting and maximum count, a spawn time and the part of the day it appears in.
 */
using CuriousAttributes;
using SaveLoadEngine;
using UnityEngine;

namespace Database.Locations
{
    [System.Serializable]
    public class MobData
    {
        /// <summary>
        /// The enum has no Flags attribute, so Day is 0, Night 1 and DayAndNight 2, and DayAndNight
        /// is not Day combined with Night.
        /// </summary>
        public enum SpawnDayPart
        {
            Day,
            Night,
            DayAndNight,
        }
        public enum MobType
        {
            Grounded,
            Lake,
            Mixed
        }
        [SerializeField, Prefab] private GameObject prefab;
        [SerializeField] private SaveableEntity saveableMobEntity;
        [SerializeField] private MobType mobType;
        [SerializeField, Min(0)] private int maxAmount;
        [SerializeField, Min(0)] private int startAmount;
        /// <summary>
        /// Unlike the counts, spawnTime has no Min attribute, so the inspector accepts a negative
        /// value.
        /// </summary>
        [SerializeField] private int spawnTime;
        [SerializeField] private SpawnDayPart dayPart;

        public GameObject Prefab => prefab;
        public SaveableEntity SaveableMobEntity => saveableMobEntity;
        public MobType LivingType => mobType;
        public int MaxAmount => maxAmount;
        public int StartAmount => startAmount;
        public int SpawnTime => spawnTime;
        public SpawnDayPart DayPart => dayPart;
    }
}
