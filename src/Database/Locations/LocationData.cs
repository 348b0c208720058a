/*
 * Holds the settings for one kind of world location as an editor-created asset that inherits an
 * integer ID from LoadableSO: spawn tables for lakes, nature objects, items and creatures, a floor
 * prefab and its size, a map tile, ambient clips for day and night, and a flag with a generator
 * for overriding location generation. Each private field is exposed through a get-only property.
 */
using CuriousAttributes;
using System.Collections.Generic;
using UnityEngine;
using World.Generation.LocationGenerators;

namespace Database.Locations
{
    [CreateAssetMenu(menuName = "World/location data", fileName = "New location data", order = 10)]
    public class LocationData : Assets.LoadableSO
    {
        [SerializeField, Min(0)] private int objectsAmountMultiplier = 1;
        [SerializeField] private bool isFixedSectorPosition;
        [SerializeField, Prefab] private GameObject floorObject;
        [SerializeField, Min(1)] private float floorObjectSize = 40;
        [SerializeField] private Sprite mapTile;
        [SerializeField] private List<AudioClip> dayEnvironmentSounds;
        [SerializeField] private List<AudioClip> nightEnvironmentSounds;

        [SerializeField] private bool overrideLocationGeneration;
        [SerializeField] private LocationGenerator locationGenerator;

        [SerializeField] private LakeData[] lakesData;
        [SerializeField] private NatureObjectData[] natureObjectsData;
        [SerializeField] private ItemData[] itemsData;
        [SerializeField] private MobData[] mobsData;
        public int ObjectsAmountMultiplier => objectsAmountMultiplier;
        public bool IsFixedSectorPosition => isFixedSectorPosition;
        public GameObject FloorObject => floorObject;
        public float FloorObjectSize => floorObjectSize;
        public Sprite MapTile => mapTile;
        /// <summary>
        /// ToArray builds a new array on each read, so editing the result never changes the asset's
        /// sound lists.
        /// </summary>
        public AudioClip[] DayEnvironmentSounds => dayEnvironmentSounds.ToArray();
        public AudioClip[] NightEnvironmentSounds => nightEnvironmentSounds.ToArray();
        public bool OverrideLocationGeneration => overrideLocationGeneration;
        public LocationGenerator LocationGenerator => locationGenerator;
        /// <summary>
        /// These arrays are returned as they are, so writing into one changes the asset's own data.
        /// </summary>
        public LakeData[] LakesData => lakesData;
        public NatureObjectData[] NatureObjectsData => natureObjectsData;
        public ItemData[] ItemsData => itemsData;
        public MobData[] MobsData => mobsData;
    }
}
