/*
 * Keeps each mob type of the current location topped up toward its maximum. GenerateMobs (fresh
 * location) or SetupMobsData (loaded location) builds one LoadedMobData record per mob type,
 * indexes it by mob ID and spawns the start amount. After that, every count change and every day
 * or night start launches a SpawningMob coroutine. It waits SpawnTime, checks the day part and the
 * cap, then tries to spawn one mob outside a rectangle around the player. AddMob and DeleteMob
 * adjust counts by ID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Database.Locations;
using World.Nature;
using Database.World;

namespace World.Generation.MobSpawners
{
    public class LocationMobSpawner : MonoBehaviour
    {
        [SerializeField]
        private WorldGenerator worldGenerator;
        [SerializeField]
        private WorldSizeData worldSizeData;

        [SerializeField]
        private LoadedWorldData worldData;
        /// <summary>
        /// Full width and height of the no-spawn rectangle centred on the player; half of each
        /// extends to either side.
        /// </summary>
        [SerializeField]
        [Min(0)]
        private float XplayersDeadZone = 14; // в длину X
        [SerializeField]
        [Min(0)]
        private float YplayersDeadZone = 14; // в высоту Y

        /// <summary>
        /// Set in OnEnable, so Instance returns the most recently enabled spawner.
        /// </summary>
        private static LocationMobSpawner instance;
        public static LocationMobSpawner Instance
        {
            get
            {
                return instance;
            }
        }
        [SerializeField]
        private DayNightSwitcher dayNightSwitcher;
        private void OnEnable()
        {
            instance = this;
        }
        [SerializeField]
        private Transform playerTrasnform;

        private void Start()
        {
            // The listeners read mobsData, so GenerateMobs or SetupMobsData must run before the
            // first day or night start event.
            dayNightSwitcher.AddOnDayStartedListener(OnDayStarted);
            dayNightSwitcher.AddOnNightStartedListener(OnNightStarted);
        }

        /// <summary>
        /// Maps a mob ID to the index of its record in LoadedMobsData; only the first record per ID
        /// is indexed.
        /// </summary>
        private Dictionary<string, int> mobsDataIDs;
        /// <summary>
        /// Maps a mob ID to its MobData, which holds the cap, spawn time, day part and prefab.
        /// </summary>
        private Dictionary<string, MobData> mobsData;

        public void GenerateMobs()
        {
            mobsDataIDs = new Dictionary<string, int>();
            mobsData = new Dictionary<string, MobData>();
            for(int i = 0; i < worldData.LoadedLocationData.LocationData.MobsData.Length; i++)
            {
                MobData mobData = worldData.LoadedLocationData.LocationData.MobsData[i];
                // The mob ID is the SaveableEntity ID on the mob's prefab; a prefab without that
                // component throws here.
                LoadedMobData loadedMobData = new LoadedMobData(mobData.Prefab.GetComponent<SaveLoadEngine.SaveableEntity>().ID);
                worldData.LoadedLocationData.LoadedMobsData.Add(loadedMobData);
                // A later MobsData entry with an already-seen ID still gets its own record and
                // start spawn, but ID lookups reach only the first record.
                if(!mobsDataIDs.ContainsKey(loadedMobData.MobID))
                {
                    mobsDataIDs.Add(loadedMobData.MobID, worldData.LoadedLocationData.LoadedMobsData.Count - 1);
                    mobsData.Add(loadedMobData.MobID, mobData);
                }
                SpawnStartAmountofMobs(mobData, loadedMobData);
            }
        }

        public void SetupMobsData()
        {
            mobsDataIDs = new Dictionary<string, int>();
            mobsData = new Dictionary<string, MobData>();

            // Working copy of the location's mob types; each type matched to a saved record is
            // removed, leaving only types with no saved record.
            List<MobData> onlyNewMobData = new List<MobData>(worldData.LoadedLocationData.LocationData.MobsData);
            for (int i = 0; i < worldData.LoadedLocationData.LoadedMobsData.Count; i++)
            {
                bool entityFinded = false;
                for (int j = 0; j < onlyNewMobData.Count; j++)
                {
                    if (onlyNewMobData[j].SaveableMobEntity.ID == worldData.LoadedLocationData.LoadedMobsData[i].MobID)
                    {
                        entityFinded = true;
                        if (!mobsDataIDs.ContainsKey(onlyNewMobData[j].SaveableMobEntity.ID))
                        {
                            // Index i stays valid because later removals only shift records that
                            // come after it.
                            mobsDataIDs.Add(onlyNewMobData[j].SaveableMobEntity.ID, i);
                            mobsData.Add(onlyNewMobData[j].SaveableMobEntity.ID, onlyNewMobData[j]);
                        }
                        onlyNewMobData.RemoveAt(j);
                        break;
                    }
                }
                if(!entityFinded)
                {
                    // Saved records whose mob type no longer belongs to this location are dropped;
                    // i-- revisits the record that moved into this slot.
                    worldData.LoadedLocationData.LoadedMobsData.RemoveAt(i);
                    i--;
                }
            }

            // Mob types new to this location get a fresh record and their start spawn, just as in
            // GenerateMobs.
            for (int i = 0; i < onlyNewMobData.Count; i++)
            {
                
                LoadedMobData loadedMobData = new LoadedMobData(onlyNewMobData[i].SaveableMobEntity.ID);
                worldData.LoadedLocationData.LoadedMobsData.Add(loadedMobData);
                if (!mobsDataIDs.ContainsKey(onlyNewMobData[i].SaveableMobEntity.ID))
                {
                    mobsDataIDs.Add(onlyNewMobData[i].SaveableMobEntity.ID, worldData.LoadedLocationData.LoadedMobsData.Count - 1);
                    mobsData.Add(onlyNewMobData[i].SaveableMobEntity.ID, onlyNewMobData[i]);
                }
                SpawnStartAmountofMobs(onlyNewMobData[i], loadedMobData);
            }
        }

        public bool AddMob(string mobID)
        {
            // mobID must be indexed, otherwise the dictionary indexer throws KeyNotFoundException;
            // returns false and changes nothing once Amount has reached MaxAmount.
            if (worldData.LoadedLocationData.LoadedMobsData[mobsDataIDs[mobID]].Amount < mobsData[mobID].MaxAmount)
            {
                worldData.LoadedLocationData.LoadedMobsData[mobsDataIDs[mobID]].Amount++;
                OnAmountofMobsChanged(worldData.LoadedLocationData.LoadedMobsData[mobsDataIDs[mobID]]);
                return true;
            }
            return false;
        }
        public void DeleteMob(string mobID)
        {
            if (mobsDataIDs.ContainsKey(mobID))
            {
                worldData.LoadedLocationData.LoadedMobsData[mobsDataIDs[mobID]].Amount--;
                // Starts a new spawn coroutine when the lowered count is below MaxAmount, so a
                // replacement spawn is scheduled.
                OnAmountofMobsChanged(worldData.LoadedLocationData.LoadedMobsData[mobsDataIDs[mobID]]);
            }
            else
                Debug.Log("<color=yellow>Warning! mob with ID = " + mobID + " isn't present at this location!</color>");
        }

        private IEnumerator SpawningMob(MobData mobData, LoadedMobData loadedMobData)
        {
            // Real-time wait, unaffected by Time.timeScale.
            yield return new WaitForSecondsRealtime(mobData.SpawnTime);
            // Если нужно время дня, но сейчас неподходящее => условие не пройдёт.
            if((mobData.DayPart == MobData.SpawnDayPart.Day && dayNightSwitcher.IsDay) || 
                (mobData.DayPart == MobData.SpawnDayPart.Night && !dayNightSwitcher.IsDay) ||
                mobData.DayPart == MobData.SpawnDayPart.DayAndNight)
            {
                // Reached only when the day part fits; on a mismatch the coroutine ends with
                // nothing scheduled until the next matching day or night start.
                if (loadedMobData.Amount < mobData.MaxAmount)
                {
                    //спавним
                    if (SpawnMob(mobData.Prefab, mobData))
                    {
                        // Either way OnAmountofMobsChanged starts another wait, so a spawn
                        // rejected by the player zone is retried after SpawnTime; the chain stops
                        // once Amount reaches MaxAmount.
                        loadedMobData.Amount++;
                        OnAmountofMobsChanged(loadedMobData);
                    }
                    else
                        OnAmountofMobsChanged(loadedMobData);
                }
            }
        }

        // Возвращает true если удалось заспавнить мобов.
        private bool SpawnMob(GameObject prefab, MobData mobData)
        {
            Vector2 position = worldSizeData.GenerateRandomPosition();
            // Only points inside the rectangle on both axes are rejected: with the player at (10,
            // 0) and zones of 14, x in 3..17 together with y in -7..7 fails, while (20, 0) passes.
            if (!(position.x <= playerTrasnform.position.x + XplayersDeadZone/2
                && position.x >= playerTrasnform.position.x - XplayersDeadZone / 2
                && position.y <= playerTrasnform.position.y + YplayersDeadZone / 2
                && position.y >= playerTrasnform.position.y - YplayersDeadZone / 2))
            {
                GameObject newMob = Instantiate(prefab);
                newMob.transform.position = position;
                // Placement mode passed to PlaceEntityConsideringLakes: 0 for ground, 1 for lake;
                // Mixed picks 0 or 1 with equal odds because integer Random.Range excludes 2.
                int typeOfPlaceMob = 0;
                if (mobData.LivingType == MobData.MobType.Lake)
                    typeOfPlaceMob = 1;
                else if (mobData.LivingType == MobData.MobType.Mixed)
                    typeOfPlaceMob = Random.Range(0, 2);// 0 = ground, 1 = lake
                worldGenerator.PlaceEntityConsideringLakes(newMob.transform, typeOfPlaceMob, false);
                return true;
            }
            return false;
        }
        // Первый раз заспавнить всех мобов при старте, если это необходимо.
        private void SpawnStartAmountofMobs(MobData mobData, LoadedMobData loadedMobData)
        {
            if (mobData.DayPart == MobData.SpawnDayPart.Day && dayNightSwitcher.IsDay || 
                (mobData.DayPart == MobData.SpawnDayPart.Night && !dayNightSwitcher.IsDay) || 
                mobData.DayPart == MobData.SpawnDayPart.DayAndNight)
            {
                // Makes StartAmount attempts and counts only successes, so positions that fell
                // inside the player zone are not retried here.
                for (int startAmount = mobData.StartAmount, c = 0; c < startAmount; c++)
                {
                    if (SpawnMob(mobData.Prefab, mobData))
                        loadedMobData.Amount++;
                }
            }
        }

        private void OnAmountofMobsChanged(LoadedMobData loadedMobData)
        {
            // Starts one SpawningMob coroutine per call while the count is below MaxAmount.
            if (mobsData[loadedMobData.MobID].MaxAmount > loadedMobData.Amount)
            {
                StartCoroutine(SpawningMob(mobsData[loadedMobData.MobID], loadedMobData));
            }
        }

        private void OnDayStarted()
        {
            Debug.Log("[LocationMobSpawner]: On day started.");
            for (int i = 0; i < worldData.LoadedLocationData.LoadedMobsData.Count; i++)
            {
                Debug.Log($"[LocationMobSpawner]: mobsData: {mobsData != null}");
                Debug.Log($"[LocationMobSpawner]: worldData: {worldData != null}");
                if (worldData != null)
                {
                    Debug.Log($"[LocationMobSpawner]: worldData: {worldData != null} LoadedLocationData: {worldData.LoadedLocationData != null}");
                }
                if (worldData.LoadedLocationData != null)
                {
                    Debug.Log($"[LocationMobSpawner]: worldData: {worldData != null} LoadedLocationData: {worldData.LoadedLocationData != null} LoadedMobsData: {worldData.LoadedLocationData.LoadedMobsData != null}");
                }
                if (worldData.LoadedLocationData.LoadedMobsData != null)
                {
                    Debug.Log($"[LocationMobSpawner]: worldData: {worldData != null} LoadedLocationData: {worldData.LoadedLocationData != null} LoadedMobsData: {worldData.LoadedLocationData.LoadedMobsData != null} Current mob data: {worldData.LoadedLocationData.LoadedMobsData[i] != null}");
                }
                if (worldData.LoadedLocationData.LoadedMobsData[i] != null)
                {
                    Debug.Log("Mob ID: " + worldData.LoadedLocationData.LoadedMobsData[i].MobID);
                }
                // Day and day-and-night types start a spawn coroutine when day begins; the logging
                // above only reports which references are set.
                MobData mobData = mobsData[worldData.LoadedLocationData.LoadedMobsData[i].MobID];
                if (mobData.DayPart == MobData.SpawnDayPart.Day ||
                    mobData.DayPart == MobData.SpawnDayPart.DayAndNight)
                {
                    StartCoroutine(SpawningMob(mobData, worldData.LoadedLocationData.LoadedMobsData[i]));
                }
            }

        }

        private void OnNightStarted()
        {
            for (int i = 0; i < worldData.LoadedLocationData.LoadedMobsData.Count; i++)
            {
                // Mirrors OnDayStarted for Night and DayAndNight types.
                MobData mobData = mobsData[worldData.LoadedLocationData.LoadedMobsData[i].MobID];
                if (mobData.DayPart == MobData.SpawnDayPart.Night ||
                    mobData.DayPart == MobData.SpawnDayPart.DayAndNight)
                {
                    StartCoroutine(SpawningMob(mobData, worldData.LoadedLocationData.LoadedMobsData[i]));
                }
            }
        }
    }
}
