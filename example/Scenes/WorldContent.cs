// The host's stand-in for the Unity editor's assets: the plain location of the world map, its
// floor, lake, nature objects and item spawns, the Things they are made of, the world item and
// error prefabs, and the player's default clothes.
using System.Collections.Generic;
using CustomEngine;
using Database.Locations;
using ErrorHandling;
using SoundsEngine;
using ThingEngine;
using ToolEngine;
using UnityEngine;
using UnityEngine.UI;
using World;
using World.Events.Nature;
using World.Nature;

namespace Example.Scenes
{
    /// <summary>
    /// Create registers Things, then prefabs, then the location, because later steps look up
    /// earlier ones by name. Prefabs ask for Assets.Thing("Log") and Assets.Prefab("WorldItem"),
    /// and the location asks for Assets.Prefab("Tree"), so each entry is created before it is first
    /// looked up.
    /// </summary>
    public static class WorldContent
    {
        /// <summary>Side of a sector, in world units (a square centred on the origin).</summary>
        public const float WorldSize = 60f;
        /// <summary>Side of one floor tile: the sector is 3 x 3 tiles (plus a border ring).</summary>
        public const float FloorSize = 20f;

        /// <summary>
        /// The same string names the registered location and fills every map cell, so the two must
        /// stay equal.
        /// </summary>
        public const string PlainLocation = "Plain";

        public static void Create()
        {
            // The world size is handed to Assets before any content is registered.
            Assets.NewWorldSize(WorldSize);
            CreateThings();
            CreatePrefabs();
            CreatePlainLocation();

            // 3 x 3 sectors; the player starts in the middle one (1, 1).
            Assets.MapRows.Add(new[] { PlainLocation, PlainLocation, PlainLocation });
            // Each row holds three location names, so the three rows give a 3 x 3 map with every
            // cell set to the plain location.
            Assets.MapRows.Add(new[] { PlainLocation, PlainLocation, PlainLocation });
            Assets.MapRows.Add(new[] { PlainLocation, PlainLocation, PlainLocation });
        }

        // ------------------------------------------------------------ Things

        private static void CreateThings()
        {
            // The player's default clothes (PlayerInventory's Default*Wear).
            Assets.NewThing("Cap", 1, true, Assets.Property<HeadWear>(new { inGameImage = Assets.Sprite("cap worn") }));
            // The shirt carries two images, one worn on the body and one for the hand, while the
            // other clothes carry only a worn image.
            Assets.NewThing("Shirt", 1, true, Assets.Property<BodyWear>(new { inGameImage = Assets.Sprite("shirt worn"), handInGameImage = Assets.Sprite("shirt hand") }));
            Assets.NewThing("Pants", 1, true, Assets.Property<LegsWear>(new { inGameImage = Assets.Sprite("pants worn") }));
            Assets.NewThing("Boots", 1, true, Assets.Property<BootsWear>(new { inGameImage = Assets.Sprite("boots worn") }));

            // What lies about and what nature objects give.
            Assets.NewThing("Stick", 20, true, Assets.Property<Fuel>(new { fuelvalue = 5 }));
            // A log's fuelvalue of 20 equals that of four sticks at 5 each.
            Assets.NewThing("Log", 10, true, Assets.Property<Fuel>(new { fuelvalue = 20 }));
            Assets.NewThing("Stone", 20, true);
            // An apple's hungaryvalue of 15 equals that of three portions of berries at 5 each.
            Assets.NewThing("Apple", 10, true, Assets.Property<Food>(new { hungaryvalue = 15 }));
            Assets.NewThing("Berries", 20, true, Assets.Property<Food>(new { hungaryvalue = 5 }));
            // The empty bottle is kept in a local because the water bottle's DrinkFromContainer
            // takes it as emptyAnalogue, so it must exist before that call.
            Thing emptyBottle = Assets.NewThing("Empty bottle", 5, true);
            Assets.NewThing("Water bottle", 5, true, Assets.Property<DrinkFromContainer>(new { thirstValue = 30, emptyAnalogue = emptyBottle }));
        }

        // ------------------------------------------------------------ prefabs

        private static void CreatePrefabs()
        {
            // WorldItem comes first because the tree, berry bush and stone pile prefabs look it up
            // by name.
            CreateWorldItem();
            CreateErrorObject();
            CreateFloor();
            CreateLake();
            CreateTree();
            CreateBerryBush();
            CreateStonePile();
        }

        /// <summary>An item lying in the world (WorldItem); the player walks over it to collect it.</summary>
        private static void CreateWorldItem()
        {
            GameObject p = Assets.NewWorldPrefab("WorldItem");
            // The renderer starts with no sprite at sorting order 1, and the component reaches it
            // through the spriteRenderer field set below.
            SpriteRenderer r = SceneKit.NewRenderer(p, null, 1);
            WorldItem item = p.AddComponent<WorldItem>();
            // SceneKit.Set names fields by string, so renaming a component's field is not caught
            // when compiling. The spelling here must match the field exactly.
            SceneKit.Set(item, "mytransform", p.transform);
            SceneKit.Set(item, "spriteRenderer", r);
            SceneKit.NewBox(p, 0.6f, 0.6f, true);
        }

        /// <summary>Shown where a prefab or an asset is missing (GameObjectSpawner, WorldGenerator).</summary>
        private static void CreateErrorObject()
        {
            GameObject p = Assets.NewPrefab("ErrorObject");
            SceneKit.NewRenderer(p, Assets.Sprite("error"), 5);
            Transform canvas = SceneKit.NewUi("Canvas", p.transform).transform;
            // The canvas is raised one unit above the error sprite, and ErrorObject is given its
            // text through errorT.
            canvas.localPosition = new Vector3(0, 1, 0);
            Text text = SceneKit.NewText("Error text", canvas);
            SceneKit.Set(p.AddComponent<ErrorObject>(), "errorT", text);
        }

        /// <summary>One floor tile of FloorSize; steps on it sound like grass.</summary>
        private static void CreateFloor()
        {
            GameObject p = Assets.NewWorldPrefab("Grass floor");
            // The 1 x 1 box below is scaled with the object, so each tile and its collider cover
            // 20 x 20 units. Three tiles give 60, which matches WorldSize.
            p.transform.localScale = new Vector3(FloorSize, FloorSize, 1);
            p.layer = Layers.IgnoreRaycast;
            // Order -100 keeps the grass below the lake water at -90, world items at 1, nature
            // objects at 2 and the error sprite at 5.
            SceneKit.NewRenderer(p, Assets.Sprite("grass"), -100);
            SceneKit.NewBox(p, 1, 1, true);
            SoundSurface surface = p.AddComponent<SoundSurface>();
            SceneKit.Set(surface, "stepsSound", Assets.Clip("steps on grass", 0.5f));
            SceneKit.Set(surface, "priority", 0);
        }

        /// <summary>A lake; nature objects of the Lake type are put into its area.</summary>
        private static void CreateLake()
        {
            GameObject p = Assets.NewWorldPrefab("Lake");
            GameObject water = SceneKit.NewObject("Water", p.transform);
            // The water is scaled to 8 x 6, so its 1 x 1 box becomes an 8 x 6 collider.
            water.transform.localScale = new Vector3(8, 6, 1);
            water.layer = Layers.Water;
            SceneKit.NewRenderer(water, Assets.Sprite("lake"), -90);
            SceneKit.NewBox(water, 1, 1);

            AreasData areas = p.AddComponent<AreasData>();
            // This area runs from (-3, -2) to (3, 2), a 6 x 4 rectangle set one unit inside the
            // water on every side.
            SceneKit.SetList(areas, "areas", new { leftdowncorner = new Vector2(-3, -2), rightupcorner = new Vector2(3, 2) });
            Lake lake = p.AddComponent<Lake>();
            SceneKit.Set(lake, "mytransform", p.transform);
            SceneKit.Set(lake, "areasData", areas);
            // The lake zone runs from (-4, -3) to (4, 3), which is 8 x 6 and matches the water's
            // scale.
            SceneKit.Set(lake, "lakeArea", SceneKit.Data<Zone>(new { leftdowncorner = new Vector2(-4, -3), rightupcorner = new Vector2(4, 3) }));
        }

        /// <summary>A tree: a resource point for an axe that falls into logs.</summary>
        private static void CreateTree()
        {
            GameObject p = Assets.NewWorldPrefab("Tree");
            // Sorting order 2 draws the tree above world items at order 1.
            SpriteRenderer r = SceneKit.NewRenderer(p, Assets.Sprite("tree", 64, 96), 2);
            SceneKit.NewBox(p, 0.6f, 0.6f);
            AudioSource fall = SceneKit.NewAudio(p, Assets.Clip("tree falls", 1.5f));
            ResourcePoint point = p.AddComponent<ResourcePoint>();
            SceneKit.Set(point, "worldItem", Assets.Prefab("WorldItem"));
            SceneKit.Set(point, "destroyingSound", fall);
            SceneKit.Set(point, "renderers", new[] { r });
            SceneKit.Set(point, "DestroyingTime", 1f);
            SceneKit.Set(point, "mineType", MineTool.MineType.Axe);
            SceneKit.Set(point, "strength", 100f);
            // A felled tree yields between 2 and 4 logs. These field names are capitalized as
            // MinAmount, while the plant and location data use minAmount, so each type's own
            // spelling must be kept.
            SceneKit.SetList(point, "resources", new { thing = Assets.Thing("Log"), MinAmount = 2, MaxAmount = 4 });
            // This sets procentOfEarthquakeDamage on the tree's EarthquakeTarget to 0.5.
            SceneKit.Set(p.AddComponent<EarthquakeTarget>(), "procentOfEarthquakeDamage", 0.5f);
        }

        /// <summary>A berry bush that grows in three states; E collects what it bears.</summary>
        private static void CreateBerryBush()
        {
            GameObject p = Assets.NewWorldPrefab("Berry bush");
            SpriteRenderer r = SceneKit.NewRenderer(p, Assets.Sprite("bush young"), 2);
            SceneKit.NewBox(p, 0.8f, 0.6f);
            (GameObject canvas, Text text) = WorldCanvas(p);
            // The bush's canvas starts inactive, and PlantWithFruits holds it through its canvas
            // field. The stone pile's canvas is not switched off here.
            canvas.SetActive(false);

            PlantWithFruits plant = p.AddComponent<PlantWithFruits>();
            SceneKit.Set(plant, "plantRenderer", r);
            // There are three states, and the first two each have a nextStateDeltaTime of 120, so
            // the bush reaches the berry state after 120 + 120 = 240. The last state has 0 and is
            // the final entry in the list. Every loot entry has chance 100; only the last state
            // gives berries (2 to 4) besides sticks.
            SceneKit.SetList(plant, "states",
                new { stateSprite = Assets.Sprite("bush young"), nextStateDeltaTime = 120, stateDisplayedName = "Young berry bush",
                      loot = new[] { new { thing = Assets.Thing("Stick"), minAmount = 1, maxAmount = 1, chance = 100 } } },
                new { stateSprite = Assets.Sprite("bush flowering"), nextStateDeltaTime = 120, stateDisplayedName = "Flowering berry bush",
                      loot = new[] { new { thing = Assets.Thing("Stick"), minAmount = 1, maxAmount = 2, chance = 100 } } },
                new { stateSprite = Assets.Sprite("bush with berries"), nextStateDeltaTime = 0, stateDisplayedName = "Berry bush",
                      loot = new[] { new { thing = Assets.Thing("Berries"), minAmount = 2, maxAmount = 4, chance = 100 },
                                     new { thing = Assets.Thing("Stick"), minAmount = 1, maxAmount = 2, chance = 100 } } });
            SceneKit.Set(plant, "worldItem", Assets.Prefab("WorldItem"));
            SceneKit.Set(plant, "canvas", canvas);
            SceneKit.Set(plant, "interactionText", text);
        }

        /// <summary>A pile of stones; E collects them.</summary>
        private static void CreateStonePile()
        {
            GameObject p = Assets.NewWorldPrefab("Stone pile");
            SceneKit.NewRenderer(p, Assets.Sprite("stone pile"), 2);
            SceneKit.NewBox(p, 0.8f, 0.5f);
            (GameObject canvas, Text text) = WorldCanvas(p);
            CollectableEntity entity = p.AddComponent<CollectableEntity>();
            SceneKit.Set(entity, "worldItemPrefab", Assets.Prefab("WorldItem"));
            // The keys minamount and maxaomunt must be written exactly as CollectableEntity's item
            // fields are named. A pile gives between 2 and 4 stones.
            SceneKit.SetList(entity, "items", new { thing = Assets.Thing("Stone"), minamount = 2, maxaomunt = 4 });
            // The cast requires the canvas made by NewUi to have a RectTransform; otherwise it
            // throws InvalidCastException.
            SceneKit.Set(entity, "MyCanvas", (RectTransform)canvas.transform);
            SceneKit.Set(entity, "InteractionInfoT", text);
        }

        /// <summary>A world-space canvas above an object with one text (interaction hints).</summary>
        public static (GameObject canvas, Text text) WorldCanvas(GameObject owner, float height = 1f)
        {
            GameObject canvas = SceneKit.NewUi("Canvas", owner.transform);
            // With the default height of 1, the canvas sits one unit above its owner's origin.
            canvas.transform.localPosition = new Vector3(0, height, 0);
            Text text = SceneKit.NewText("Info", canvas.transform);
            return (canvas, text);
        }

        // ------------------------------------------------------------ the location

        private static void CreatePlainLocation()
        {
            // The anonymous object's property names must match the location's data fields.
            // floorObjectSize has to equal the floor tile's scale, which is FloorSize in both
            // places. Every entry has spawnChance 100. Per sector this asks for exactly one lake,
            // 4 to 6 trees, 2 to 4 berry bushes and 2 to 3 stone piles.
            Assets.NewLocation(PlainLocation, 1, new
            {
                objectsAmountMultiplier = 1,
                floorObject = Assets.Prefab("Grass floor"),
                floorObjectSize = FloorSize,
                mapTile = Assets.Sprite("plain map tile"),
                dayEnvironmentSounds = new[] { Assets.Clip("plain day", 60) },
                nightEnvironmentSounds = new[] { Assets.Clip("plain night", 60) },
                overrideLocationGeneration = false,
                lakesData = new[]
                {
                    new { prefabs = new List<GameObject> { Assets.Prefab("Lake") }, spawnChance = 100, minAmount = 1, maxAmount = 1 },
                },
                natureObjectsData = new[]
                {
                    new { prefabs = new List<GameObject> { Assets.Prefab("Tree") }, spawnChance = 100, objectType = NatureObjectData.ObjectType.Grounded, minAmount = 4, maxAmount = 6 },
                    new { prefabs = new List<GameObject> { Assets.Prefab("Berry bush") }, spawnChance = 100, objectType = NatureObjectData.ObjectType.Grounded, minAmount = 2, maxAmount = 4 },
                    new { prefabs = new List<GameObject> { Assets.Prefab("Stone pile") }, spawnChance = 100, objectType = NatureObjectData.ObjectType.Grounded, minAmount = 2, maxAmount = 3 },
                },
                itemsData = new[]
                {
                    new { thing = Assets.Thing("Stick"), spawnChance = 100, objectType = ItemData.ObjectType.Grounded, minAmount = 2, maxAmount = 4 },
                    new { thing = Assets.Thing("Stone"), spawnChance = 100, objectType = ItemData.ObjectType.Grounded, minAmount = 2, maxAmount = 4 },
                    new { thing = Assets.Thing("Apple"), spawnChance = 100, objectType = ItemData.ObjectType.Grounded, minAmount = 1, maxAmount = 2 },
                    new { thing = Assets.Thing("Water bottle"), spawnChance = 100, objectType = ItemData.ObjectType.Grounded, minAmount = 1, maxAmount = 1 },
                },
            });
        }
    }
}
