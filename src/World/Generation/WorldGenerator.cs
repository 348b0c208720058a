/*
 * Builds the current sector. It looks up the location for the sector's grid position, and either
 * hands generation to that location's own generator or lays a floor grid and randomly scatters
 * lakes, nature objects and items. It then stores the location together with its grid of lakes in
 * the loaded world data. Lakes occupy cells of the floor grid, and objects that land on a lake's
 * cell are pushed along a random direction until they leave its area or are destroyed.
 * PlaceEntityConsideringLakes applies the same rule later to any entity and reads the stored grid,
 * so it depends on GenerateWorld having run first.
 */
using System.Collections.Generic;
using UnityEngine;
using World.Nature;
using Database.Locations;
using InventoryEngine;
using CustomEngine;
using CuriousAttributes;
using World.Generation.MobSpawners;
using Database.World;
using ErrorHandling;

namespace World.Generation
{
    public class WorldGenerator : MonoBehaviour
    {
        /// <summary>
        /// Upper bound on push steps: with the default 2-unit offset, an object can travel up to
        /// 140 units before it is given up on.
        /// </summary>
        private const int MAX_OFFSET_ITERATIONS_COUNT = 70;
        /// <summary>
        /// Set in OnEnable, so it points to the most recently enabled generator.
        /// </summary>
        private static WorldGenerator instance;
        public static WorldGenerator Instance => instance;

        [SerializeField] private Database.World.WorldSizeData WorldSize;
        [SerializeField] private SectorController sectorController;
        [SerializeField] private LoadedWorldData worldData;
        [SerializeField] private LocationMobSpawner mobSpawner;
        [SerializeField] private WorldLocationMap locationsMap;
        [SerializeField][Prefab] private GameObject worldItem;
        [SerializeField][Prefab] private GameObject errorPrefab;
        [SerializeField][Min(0.1f)] private float antiLakeMovingOffset = 2f;
        private float tileCount;
        /// <summary>
        /// Every non-null Lake spawned by GenerateLocation, used to pick random lakes for
        /// lake-bound objects. The override generation path adds nothing to it.
        /// </summary>
        private List<Lake> lakes = new List<Lake>();

        private void OnEnable()
        {
            instance = this;
        }
        
        public void GenerateWorld()
        {
            Debug.Log("<color=yellow>World generating...</color>");
            // Rows are indexed by the sector's Y position and columns by its X position.
            var location = locationsMap.LocationRows[sectorController.YSectorPos].Locations[sectorController.XSectorPos];
            Debug.Log("Sector is reserved by location: " + location.name);

            var leftDownCorner = WorldSize.LeftDownCorner;
            var rightUpCorner = WorldSize.RightUpCorner;
            // Starts empty so that an override location without a generator still stores a
            // location with an empty lakes map.
            FixedTable<Lake> lakesMap = FixedTable<Lake>.CreateEmpty();
            if(location.OverrideLocationGeneration)
            {
                if (location.LocationGenerator != null)
                {
                    location.LocationGenerator.GenerateLocation(leftDownCorner, rightUpCorner, location);
                    lakesMap = location.LocationGenerator.GetLakesMap();
                }
                else
                {
                    Debug.LogWarning("Cannot generate location because overriden generator is null!");
                }
            }
            else
            {
                lakesMap = GenerateLocation(location ,leftDownCorner, rightUpCorner);
            }

            // Storing this is what later lets PlaceEntityConsideringLakes look lakes up.
            var locationData = new LoadedLocationData(location, lakesMap);

            worldData.SetupGeneratedLocationDatas(locationData);
            Debug.Log("<color=green>Generation completed.</color>");
        }

        private FixedTable<Lake> GenerateLocation(LocationData locationData, Vector2 leftdowncorner, Vector2 rightupcorner)
        {
            // Counts whole tiles per side, truncated: size 100 with floor size 10 gives 10, and
            // size 105 also gives 10.
            int trueTilesCount = (int)(WorldSize.Size / locationData.FloorObjectSize);
            tileCount = trueTilesCount;
            List<Vector2> lakesSpawnPositions = new List<Vector2>();

            // Lays an (n + 2) by (n + 2) floor grid. With 10 tiles of size 10, i runs from 0 to 11
            // and x runs from corner - 5 to corner + 105 in steps of 10, so the outer ring lies
            // around the world square.
            for (int i = 0; i < trueTilesCount + 2; i++)
            {
                for(int j = 0; j< trueTilesCount + 2; j++)
                {
                    Vector2 spawnPos = new Vector2(leftdowncorner.x + locationData.FloorObjectSize * (i - 0.5f), leftdowncorner.y + locationData.FloorObjectSize * (j - 0.5f));
                    SpawnFloor(locationData.FloorObject, spawnPos);

                    // Only inner tiles become lake candidates. Their positions (corner + 5 to
                    // corner + 95 in the example) fall in lakes map cells 0 to n - 1, which
                    // matches the n by n table below.
                    if (i != 0 && i != trueTilesCount + 1 && j != 0 && j != trueTilesCount + 1)
                        lakesSpawnPositions.Add(spawnPos);
                }
            }

            FixedTable<Lake> lakesMap = new FixedTable<Lake>(trueTilesCount, trueTilesCount);
            bool lakesExist = false;
            for(int i = 0; i < locationData.LakesData.Length; i++)
            {
                // Random.Range with ints excludes the upper bound, so this draws 1 to 100 and
                // SpawnChance acts as a percentage: a chance of 30 passes on 30 of the 100
                // possible draws.
                if(Random.Range(1,101) <= locationData.LakesData[i].SpawnChance)
                {
                    // MaxAmount + 1 makes the maximum reachable, and the drawn count is then
                    // scaled by the location multiplier: 2 to 3 lakes with multiplier 2 gives 4 or
                    // 6.
                    int spawnAmount = Random.Range(locationData.LakesData[i].MinAmount, locationData.LakesData[i].MaxAmount + 1) * locationData.ObjectsAmountMultiplier;
                    for(int j = 0; j < spawnAmount; j++)
                    {
                        int ind = Random.Range(0, lakesSpawnPositions.Count);

                        var lakeMapPos = CalculateLakesMapPosition(lakesSpawnPositions[ind]);
                        int lakeXPos = lakeMapPos.x;
                        int lakeYPos = lakeMapPos.y;

                        // The element is set even when the spawned object has no Lake component,
                        // such as an error object; in that case the cell holds null.
                        lakesMap.SetElement(lakeXPos,
                                            lakeYPos,
                                            SpawnObject(locationData.LakesData[i], lakesSpawnPositions[ind]).GetComponent<Lake>());
                        // Only cells that really hold a Lake mark lakes as existing and join the
                        // lakes list.
                        if (lakesMap.GetElement(lakeXPos, lakeYPos) != null)
                        {
                            lakesExist = true;
                            lakes.Add(lakesMap.GetElement(lakeXPos, lakeYPos));
                        }

                        // Removing the used position keeps two lakes from sharing a cell.
                        lakesSpawnPositions.RemoveAt(ind);
                    }
                }
            }

            for (int i = 0; i < locationData.NatureObjectsData.Length; i++)
            {
                if (Random.Range(1, 101) <= locationData.NatureObjectsData[i].SpawnChance)
                {
                    int spawnAmount = Random.Range(locationData.NatureObjectsData[i].MinAmount, locationData.NatureObjectsData[i].MaxAmount + 1) * locationData.ObjectsAmountMultiplier;
                    for (int j = 0; j < spawnAmount; j++)
                    {
                        // 0 places the object freely, 1 puts it into a random lake and -1 skips
                        // it. A lake-only object is skipped when no lake exists, and a mixed one
                        // is split evenly between free and lake placement only when lakes exist.
                        // For lake placement, the object is still spawned at a random point and
                        // then handed to the chosen lake's PutObject.
                        int spawnEngine = 0;
                        if (locationData.NatureObjectsData[i].NatureObjectType == NatureObjectData.ObjectType.Lake)
                        {
                            if (lakesExist)
                                spawnEngine = 1;
                            else spawnEngine = -1;
                        }
                        if (locationData.NatureObjectsData[i].NatureObjectType == NatureObjectData.ObjectType.Mixed)
                        {
                            if(lakesExist)
                                spawnEngine = Random.Range(0, 2);
                        }

                        if (spawnEngine == 0)
                        {
                            var obj = SpawnObject(locationData.NatureObjectsData[i], leftdowncorner, rightupcorner).transform;
                            if (lakesExist)
                            {
                                // The lookup uses the object's landing point, and the loop then
                                // compares against that one lake's area.
                                var index = CalculateLakesMapPosition(obj.position);

                                var lake = lakesMap.GetElement(index.x, index.y);

                                if(lake != null)
                                {
                                    // One random direction is fixed per object and repeated, so
                                    // the object moves in a straight line in steps of
                                    // antiLakeMovingOffset.
                                    float angle = Random.Range(0f, Mathf.PI * 2);
                                    var offsetVector = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * antiLakeMovingOffset;
                                    int counter = 0;
                                    // The lake's area corners are relative to the lake's position,
                                    // so they are offset by its transform. The comparisons are
                                    // strict, so a point exactly on an edge counts as outside.
                                    while (obj.position.x > (lake.LakeArea.LeftDownCorner.x + lake.MyTransform.position.x) &&
                                        obj.position.x < (lake.LakeArea.RightUpCorner.x + lake.MyTransform.position.x) &&
                                        obj.position.y > (lake.LakeArea.LeftDownCorner.y + lake.MyTransform.position.y) &&
                                        obj.position.y < (lake.LakeArea.RightUpCorner.y + lake.MyTransform.position.y))
                                    {
                                        obj.Translate(offsetVector);
                                        counter++;
                                        // If the object is still inside the area after
                                        // MAX_OFFSET_ITERATIONS_COUNT steps, it is destroyed
                                        // rather than left in the lake.
                                        if (counter >= MAX_OFFSET_ITERATIONS_COUNT)
                                        {
                                            Destroy(obj.gameObject);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else if (spawnEngine == 1)
                            lakes[Random.Range(0, lakes.Count)].PutObject(SpawnObject(locationData.NatureObjectsData[i], leftdowncorner, rightupcorner).transform);
                    }
                }
            }

            // Items follow the same chance, count, placement and push-out rules as nature objects,
            // but each one is a world item prefab carrying a new item.
            for (int i = 0; i < locationData.ItemsData.Length; i++)
            {
                if (Random.Range(1, 101) <= locationData.ItemsData[i].SpawnChance)
                {
                    int spawnAmount = Random.Range(locationData.ItemsData[i].MinAmount, locationData.ItemsData[i].MaxAmount + 1) * locationData.ObjectsAmountMultiplier;
                    for (int j = 0; j < spawnAmount; j++)
                    {
                        int spawnEngine = 0;
                        if (locationData.ItemsData[i].ItemObjectType == ItemData.ObjectType.Lake)
                        {
                            if (lakesExist)
                                spawnEngine = 1;
                            else spawnEngine = -1;
                        }
                        if (locationData.ItemsData[i].ItemObjectType == ItemData.ObjectType.Mixed)
                        {
                            if (lakesExist)
                                spawnEngine = Random.Range(0, 2);
                        }

                        if (spawnEngine == 0)
                        {
                            var obj = SpawnObject(locationData.ItemsData[i], leftdowncorner, rightupcorner).transform;
                            if (lakesExist)
                            {
                                var index = CalculateLakesMapPosition(obj.position);

                                var lake = lakesMap.GetElement(index.x, index.y);

                                if (lake != null)
                                {
                                    float angle = Random.Range(0f, Mathf.PI * 2);
                                    var offsetVector = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * antiLakeMovingOffset;
                                    int counter = 0;
                                    while (obj.position.x > (lake.LakeArea.LeftDownCorner.x + lake.MyTransform.position.x) &&
                                        obj.position.x < (lake.LakeArea.RightUpCorner.x + lake.MyTransform.position.x) &&
                                        obj.position.y > (lake.LakeArea.LeftDownCorner.y + lake.MyTransform.position.y) &&
                                        obj.position.y < (lake.LakeArea.RightUpCorner.y + lake.MyTransform.position.y))
                                    {
                                        obj.Translate(offsetVector);
                                        counter++;
                                        if (counter >= MAX_OFFSET_ITERATIONS_COUNT)
                                        {
                                            Destroy(obj.gameObject);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else if (spawnEngine == 1)
                            lakes[Random.Range(0, lakes.Count)].PutObject(SpawnObject(locationData.ItemsData[i], leftdowncorner, rightupcorner).transform);
                    }
                }
            }


            // Returned for GenerateWorld to store with the location data.
            return lakesMap;
        }

        private void SpawnFloor(GameObject FloorPrefab, Vector2 position)
        {
            var obj = Instantiate(FloorPrefab);
            obj.transform.position = position;
        }

        private GameObject SpawnObject(LakeData lakeData, Vector2 pos)
        {
            // The prefab is picked uniformly, and a null entry in the array yields an error object
            // at the same position instead.
            var obj = lakeData.Prefabs[Random.Range(0, lakeData.Prefabs.Length)];
            if (obj != null)
            {
                var go = Instantiate(obj);
                go.transform.position = pos;

                return go;
            }

            return SpawnErrorObject(pos, "Lake prefab");
        }
        private GameObject SpawnObject(NatureObjectData natureObjectData, Vector2 LeftDownCorner, Vector2 RightUpCorner)
        {
            var obj = natureObjectData.Prefabs[Random.Range(0, natureObjectData.Prefabs.Length)];
            if(obj != null)
            {
                var spawned_obj = Instantiate(obj);
                // The 0.5 margin keeps the random point at least half a unit inside each edge of
                // the world square.
                spawned_obj.transform.position = new Vector2(Random.Range(LeftDownCorner.x + 0.5f, RightUpCorner.x - 0.5f), Random.Range(LeftDownCorner.y + 0.5f, RightUpCorner.y - 0.5f));
                return spawned_obj;
            }

            // The error object gets a new random position of its own.
            return SpawnErrorObject(new Vector2(Random.Range(LeftDownCorner.x + 0.5f, RightUpCorner.x - 0.5f), Random.Range(LeftDownCorner.y + 0.5f, RightUpCorner.y - 0.5f)), "Nature object prefab");
        }
        private GameObject SpawnObject(ItemData itemData, Vector2 LeftDownCorner, Vector2 RightUpCorner)
        {
            // Items have no per-entry prefabs: every item uses the shared worldItem prefab, and
            // its WorldItem gets an item created from the entry's Thing.
            if(worldItem != null)
            {
                var spawned_obj = Instantiate(worldItem);
                spawned_obj.transform.position = new Vector2(Random.Range(LeftDownCorner.x + 0.5f, RightUpCorner.x - 0.5f), Random.Range(LeftDownCorner.y + 0.5f, RightUpCorner.y - 0.5f));
                spawned_obj.GetComponent<WorldItem>().Item = Item.Create(itemData.Thing);
                return spawned_obj;
            }

            return SpawnErrorObject(new Vector2(Random.Range(LeftDownCorner.x + 0.5f, RightUpCorner.x - 0.5f), Random.Range(LeftDownCorner.y + 0.5f, RightUpCorner.y - 0.5f)), "World item prefab");
        }

        public Vector2Int CalculateLakesMapPosition(Vector2 entityPosition)
        {
            // Tile size comes from the sector's current location rather than from a passed one, so
            // results match the generated grid only while that is the location being generated.
            var location = sectorController.GetCurrentLocation();

            int trueTilesCount = (int)(WorldSize.Size / location.FloorObjectSize);
            tileCount = trueTilesCount;
            // The floor grid starts at the world's left down corner, one tile per FloorObjectSize.
            int x = Mathf.FloorToInt((entityPosition.x - WorldSize.LeftDownCorner.x) / location.FloorObjectSize);
            int y = Mathf.FloorToInt((entityPosition.y - WorldSize.LeftDownCorner.y) / location.FloorObjectSize);

            // Floor division: with corner 0 and tile size 10, x = 25 gives cell 2 and x = -3 gives
            // -1, so points left of or below the corner get negative indices.
            return new Vector2Int(x, y);
        }

        public void PlaceEntityConsideringLakes(Transform entity, int spawnEngine, bool destroyIfNoSuccess)
        {
            // Lake placement needs at least one lake from GenerateLocation; otherwise the entity
            // falls through to the push-out check.
            if (spawnEngine == 1 && lakes.Count > 0)
            {
                lakes[Random.Range(0, lakes.Count)].PutObject(entity);
                return;
            }
            // Uses the lakes map stored by GenerateWorld, so the override generator's map also
            // counts here.
            if (!worldData.LoadedLocationData.LakesMap.IsEmpty)
            {
                var index = CalculateLakesMapPosition(entity.position);

                var lake = worldData.LoadedLocationData.LakesMap.GetElement(index.x, index.y);

                if (lake != null)
                {
                    float angle = Random.Range(0f, Mathf.PI * 2);
                    var offsetVector = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * antiLakeMovingOffset;
                    int counter = 0;
                    while (entity.position.x > (lake.LakeArea.LeftDownCorner.x + lake.MyTransform.position.x) &&
                        entity.position.x < (lake.LakeArea.RightUpCorner.x + lake.MyTransform.position.x) &&
                        entity.position.y > (lake.LakeArea.LeftDownCorner.y + lake.MyTransform.position.y) &&
                        entity.position.y < (lake.LakeArea.RightUpCorner.y + lake.MyTransform.position.y))
                    {
                        entity.Translate(offsetVector);
                        counter++;
                        if (counter >= MAX_OFFSET_ITERATIONS_COUNT)
                        {
                            // Without destroyIfNoSuccess, the entity stays wherever the last step
                            // left it.
                            if (destroyIfNoSuccess)
                            {
                                Destroy(entity.gameObject);
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Logs a warning and marks the spot with the error prefab, labelled with the missing
        /// entity's name. Callers return it in place of the object they could not create.
        /// </summary>
        private GameObject SpawnErrorObject(Vector2 pos, string entityName)
        {
            Debug.LogWarning(entityName + " is null! Cannot create instance!");

            var go = Instantiate(errorPrefab);
            go.transform.position = pos;
            // A null name becomes an empty label.
            go.GetComponent<ErrorHandling.ErrorObject>().text = entityName ?? "";
            return go;
        }
    }
}
