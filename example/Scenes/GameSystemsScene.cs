// The host's stand-in for the Unity editor's Game scene, the world's part: the camera, input, the
// save and load systems, the world generator and data, the sector controller and its borders, the
// mob and object spawners, day and night with the sun, the nature events (rain with lightning,
// earthquakes), the coroutine master and the environment sounds.
using CameraEngine;
using PlayerSystems.Coroutines;
using SaveLoadEngine;
using SoundsEngine;
using SpawningEngine;
using UnityEngine;
using World;
using World.Events.Nature;
using World.Generation;
using World.Generation.MobSpawners;
using World.Nature;

namespace Example.Scenes
{
    /// <summary>
    /// Builds the world's objects into the shared GameContext in Build, wires them to the player in
    /// Link, and makes the LoadSystem in BuildLoadSystem, which GameScene.Build calls after every
    /// part and link. Each reference is handed over with SceneKit.Set, and its string has to match
    /// the target component's field name.
    /// </summary>
    public static class GameSystemsScene
    {
        /// <summary>
        /// Nothing here reads the player's objects. Everything that points at the player waits for
        /// Link, so this method needs only Assets data and the objects it makes itself, in the
        /// order GameScene.Parts relies on for their Awake, OnEnable and Start.
        /// </summary>
        public static void Build(GameContext ctx)
        {
            // ---- camera and input
            GameObject camera = SceneKit.NewObject("Main Camera");
            camera.tag = "MainCamera";
            // At z = -10 the camera, which looks along +z by default, sees the objects placed at z
            // = 0.
            camera.transform.position = new Vector3(0, 0, -10);
            ctx.Camera = camera.AddComponent<Camera>();
            ctx.CameraController = camera.AddComponent<CameraController>();
            // The controller is given its own transform here. Link later sets its target to the
            // player's transform.
            SceneKit.Set(ctx.CameraController, "mytransform", camera.transform);
            SceneKit.Set(ctx.CameraController, "YDelta", 0f);

            GameObject input = SceneKit.NewObject("Input");
            ctx.PCInput = input.AddComponent<PCInput>();
            // This same PCInput is later handed to the player's movement link and to the inventory
            // and craft displays.
            ctx.PCInput.HideCursor = true;
            input.AddComponent<PlayerInput.PlayerInput>();
            input.AddComponent<InputSystem.InputSystem>();

            ctx.CoroutineMaster = SceneKit.NewObject("CoroutineMaster").AddComponent<CoroutineMaster>();

            // ---- day and night
            GameObject sun = SceneKit.NewObject("Sun");
            Light sunLight = sun.AddComponent<Light>();
            sunLight.intensity = 1f;

            GameObject dayNight = SceneKit.NewObject("DayNightSwitcher");
            ctx.DayNightSwitcher = dayNight.AddComponent<DayNightSwitcher>();
            // The switcher gets this Light, so the Sun object has to be made before this call.
            SceneKit.Set(ctx.DayNightSwitcher, "SunLight", sunLight);
            SceneKit.Set(ctx.DayNightSwitcher, "morningEveningDuration", 30f);
            SceneKit.Set(ctx.DayNightSwitcher, "dayDuration", 600);
            SceneKit.Set(ctx.DayNightSwitcher, "NightDurationProcent", 0.6f);
            // GeneralEntity keys the saved data by the object's name. Renaming "DayNightSwitcher"
            // would leave an existing save's data for it unfound.
            ctx.GeneralEntities.Add(GeneralEntity(dayNight));

            // ---- nature events: rain (with lightning) and earthquakes
            GameObject nature = SceneKit.NewObject("NatureEvents");
            GameObject rainObject = SceneKit.NewObject("Rain", nature.transform);
            ParticleSystem rainParticles = rainObject.AddComponent<ParticleSystem>();
            AudioSource rainSound = SceneKit.NewAudio("Rain sound", nature.transform, Assets.Clip("rain", 10f), true);
            AudioSource quakeSound = SceneKit.NewAudio("Earthquake sound", nature.transform, Assets.Clip("earthquake", 10f), true);

            GameObject lightningObject = SceneKit.NewObject("Lightning", nature.transform);
            GameObject bolt = SceneKit.NewObject("Bolt", lightningObject.transform);
            ParticleSystem boltParticles = bolt.AddComponent<ParticleSystem>();
            SceneKit.Set(boltParticles, "m_Loop", false); // one short flash
            // This sets the duration of that single flash. The Lightning component below gets both
            // the bolt's transform and its particle system.
            SceneKit.Set(boltParticles, "m_Duration", 0.5f);
            AudioSource thunder = SceneKit.NewAudio("Thunder", lightningObject.transform, Assets.Clip("thunder", 3f));
            ctx.Lightning = lightningObject.AddComponent<World.Events.Nature.Lightning>();
            // The camera's transform is the Lightning's related point. The X range of -8 to 8 is
            // set alongside it.
            SceneKit.Set(ctx.Lightning, "relatedPoint", camera.transform);
            SceneKit.Set(ctx.Lightning, "lightning", bolt.transform);
            SceneKit.Set(ctx.Lightning, "lightningSystem", boltParticles);
            SceneKit.Set(ctx.Lightning, "audioSource", thunder);
            // Each min and max pair set here and below forms a range. Keep the min no greater than
            // the max.
            SceneKit.Set(ctx.Lightning, "minPauseTime", 10f);
            SceneKit.Set(ctx.Lightning, "maxPauseTime", 20f);
            SceneKit.Set(ctx.Lightning, "lightningSoundPause", 0.5f);
            SceneKit.Set(ctx.Lightning, "minXPosition", -8f);
            SceneKit.Set(ctx.Lightning, "maxXPosition", 8f);

            // Rain and Earthquake sit on the NatureEvents object itself. That is the same object
            // that carries the SaveableEntity made at the end of this block.
            ctx.Rain = nature.AddComponent<SimpleRain>();
            SceneKit.Set(ctx.Rain, "rainParticleSystems", new[] { rainParticles });
            // Rain holds the Lightning component, which is why the Lightning is built first.
            SceneKit.Set(ctx.Rain, "lightning", ctx.Lightning);
            SceneKit.Set(ctx.Rain, "audioSource", rainSound);
            SceneKit.Set(ctx.Rain, "randomizeLightnings", true);
            SceneKit.Set(ctx.Rain, "minDaysPause", 4f);
            SceneKit.Set(ctx.Rain, "maxDaysPause", 6f);
            SceneKit.Set(ctx.Rain, "minRainTime", 20);
            SceneKit.Set(ctx.Rain, "maxRainTime", 120);

            ctx.Earthquake = nature.AddComponent<Earthquake>();
            // The earthquake gets the CameraController made at the top of Build.
            SceneKit.Set(ctx.Earthquake, "cameraController", ctx.CameraController);
            SceneKit.Set(ctx.Earthquake, "audioSource", quakeSound);
            SceneKit.Set(ctx.Earthquake, "minPauseTime", 980);
            SceneKit.Set(ctx.Earthquake, "maxPauseTime", 1500);
            SceneKit.Set(ctx.Earthquake, "minQuakeTime", 20f);
            // This entity is kept in the context as well as in the list, because
            // DefaultGeneralData takes it further down.
            ctx.NatureEventsEntity = GeneralEntity(nature);
            ctx.GeneralEntities.Add(ctx.NatureEventsEntity);

            // ---- sectors (after the other general entities: see GameScene.Parts)
            GameObject sectors = SceneKit.NewObject("SectorController");
            // The sector entity is added to GeneralEntities after the day-night and nature
            // entities, and before the SectorController component is attached to the same object.
            ctx.GeneralEntities.Add(GeneralEntity(sectors));
            ctx.SectorController = sectors.AddComponent<SectorController>();
            SceneKit.Set(ctx.SectorController, "SectorSideCount", Assets.MapRows.Count);
            SceneKit.Set(ctx.SectorController, "locationsMap", Assets.WorldMap);

            // If WorldSize.Size is 20, edge is 10.5 and length is 22. Each border is one unit
            // thick and centred half a unit past the world's edge, so its inner face lies at ±10.
            // It is two units longer than the side, so the four borders overlap at the corners.
            float edge = Assets.WorldSize.Size / 2f + 0.5f;
            float length = Assets.WorldSize.Size + 2f;
            // The up and down borders are wide and flat (length by 1) at y = ±edge. The left and
            // right borders are tall and thin (1 by length) at x = ±edge.
            Border("Border up", BorderZone.SideEnum.Up, 0, edge, length, 1, ctx);
            Border("Border down", BorderZone.SideEnum.Down, 0, -edge, length, 1, ctx);
            Border("Border left", BorderZone.SideEnum.Left, -edge, 0, 1, length, ctx);
            Border("Border right", BorderZone.SideEnum.Right, edge, 0, 1, length, ctx);

            // ---- the world: data, generator, spawners
            GameObject worldData = SceneKit.NewObject("WorldData");
            ctx.WorldData = worldData.AddComponent<LoadedWorldData>();
            SceneKit.Set(ctx.WorldData, "sectorController", ctx.SectorController);
            SceneKit.Set(ctx.WorldData, "worldSizeData", Assets.WorldSize);
            SceneKit.Set(ctx.WorldData, "locationMap", Assets.WorldMap);

            // The generator and the mob spawner are both made before either is configured, since
            // each gets a reference to the other.
            GameObject generator = SceneKit.NewObject("WorldGenerator");
            ctx.WorldGenerator = generator.AddComponent<WorldGenerator>();
            GameObject mobs = SceneKit.NewObject("MobSpawner");
            ctx.MobSpawner = mobs.AddComponent<LocationMobSpawner>();

            SceneKit.Set(ctx.WorldGenerator, "WorldSize", Assets.WorldSize);
            SceneKit.Set(ctx.WorldGenerator, "sectorController", ctx.SectorController);
            SceneKit.Set(ctx.WorldGenerator, "worldData", ctx.WorldData);
            SceneKit.Set(ctx.WorldGenerator, "mobSpawner", ctx.MobSpawner);
            SceneKit.Set(ctx.WorldGenerator, "locationsMap", Assets.WorldMap);
            SceneKit.Set(ctx.WorldGenerator, "worldItem", Assets.Prefab("WorldItem"));
            SceneKit.Set(ctx.WorldGenerator, "errorPrefab", Assets.Prefab("ErrorObject"));
            SceneKit.Set(ctx.WorldGenerator, "antiLakeMovingOffset", 2f);

            SceneKit.Set(ctx.MobSpawner, "worldGenerator", ctx.WorldGenerator);
            SceneKit.Set(ctx.MobSpawner, "worldSizeData", Assets.WorldSize);
            SceneKit.Set(ctx.MobSpawner, "worldData", ctx.WorldData);
            SceneKit.Set(ctx.MobSpawner, "XplayersDeadZone", 14f);
            SceneKit.Set(ctx.MobSpawner, "YplayersDeadZone", 14f);
            SceneKit.Set(ctx.MobSpawner, "dayNightSwitcher", ctx.DayNightSwitcher);

            GameObject spawner = SceneKit.NewObject("ObjectSpawner");
            ctx.ObjectSpawner = spawner.AddComponent<GameObjectSpawner>();
            // This is an empty array, not null.
            SceneKit.Set(ctx.ObjectSpawner, "PullObjects", new GameObject[0]);
            SceneKit.Set(ctx.ObjectSpawner, "assetManager", Assets.WorldObjects);
            SceneKit.Set(ctx.ObjectSpawner, "errorObject", Assets.Prefab("ErrorObject"));

            // ---- saving
            GameObject save = SceneKit.NewObject("SaveSystem");
            ctx.SaveSystem = save.AddComponent<SaveLoadEngine.SaveSystem>();
            // It uses the same Assets.SavePath as the LoadSystem, so the loader reads the folder
            // this system writes to.
            SceneKit.Set(ctx.SaveSystem, "saveLocationInfo", Assets.SavePath);
            SceneKit.Set(ctx.SaveSystem, "sectorController", ctx.SectorController);
            SceneKit.Set(ctx.SaveSystem, "worldData", ctx.WorldData);

            GameObject defaults = SceneKit.NewObject("DefaultGeneralData");
            ctx.DefaultGeneralData = defaults.AddComponent<DefaultGeneralData>();
            SceneKit.Set(ctx.DefaultGeneralData, "sectorController", ctx.SectorController);
            SceneKit.Set(ctx.DefaultGeneralData, "timeSwitcher", ctx.DayNightSwitcher);
            // This entity is why the nature block comes before this one. The save system this
            // component needs is set later, in Link.
            SceneKit.Set(ctx.DefaultGeneralData, "natureEventsEntity", ctx.NatureEventsEntity);

            // ---- sounds
            GameObject sounds = SceneKit.NewObject("EnvironmentSounds");
            // This overload is given no clip.
            AudioSource ambience = SceneKit.NewAudio(sounds, null, true);
            EnvironmentSoundsSystem environment = sounds.AddComponent<EnvironmentSoundsSystem>();
            SceneKit.Set(environment, "audioSource", ambience);
            SceneKit.Set(environment, "sectorController", ctx.SectorController);
            SceneKit.Set(environment, "dayNightSwitcher", ctx.DayNightSwitcher);
        }

        /// <summary>The world's links to the player.</summary>
        public static void Link(GameContext ctx)
        {
            // Link runs after every part's Build, so the player's fields in ctx are filled by now.
            SceneKit.Set(ctx.CameraController, "mytarget", ctx.PlayerTransform);
            SceneKit.Set(ctx.PCInput, "playerMovement", ctx.Movement);
            SceneKit.Set(ctx.SectorController, "playerTransform", ctx.PlayerTransform);
            // The field name is passed exactly as the target component spells it.
            SceneKit.Set(ctx.MobSpawner, "playerTrasnform", ctx.PlayerTransform);
            // DefaultGeneralData gets the player's PlayerSystems.SaveSystem here, not the
            // SaveLoadEngine.SaveSystem made in Build.
            SceneKit.Set(ctx.DefaultGeneralData, "saveSystem", ctx.PlayerSaveSystem);
        }

        /// <summary>
        /// The LoadSystem, made last: its OnEnable loads the general data and the current sector's
        /// world from the save folder, or sets up a new game and generates the sector.
        /// </summary>
        public static void BuildLoadSystem(GameContext ctx)
        {
            // Any object made after this call would not exist yet when OnEnable sets up the game.
            // That is why GameScene.Build calls this after all parts and links.
            GameObject load = SceneKit.NewObject("LoadSystem");
            ctx.LoadSystem = load.AddComponent<LoadSystem>();
            SceneKit.Set(ctx.LoadSystem, "saveLocationInfo", Assets.SavePath);
            SceneKit.Set(ctx.LoadSystem, "defaultGeneralData", ctx.DefaultGeneralData);
            SceneKit.Set(ctx.LoadSystem, "worldData", ctx.WorldData);
            SceneKit.Set(ctx.LoadSystem, "locationMobSpawner", ctx.MobSpawner);
            SceneKit.Set(ctx.LoadSystem, "objectSpawner", ctx.ObjectSpawner);
            SceneKit.Set(ctx.LoadSystem, "worldGenerator", ctx.WorldGenerator);
            SceneKit.Set(ctx.LoadSystem, "sectorController", ctx.SectorController);
            // This is the context's list itself. It holds every entity any part added before this
            // call: the day-night, nature and sector entities from Build and whatever the other
            // parts added.
            SceneKit.Set(ctx.LoadSystem, "generalEntities", ctx.GeneralEntities);
        }

        /// <summary>
        /// A SaveableEntity of the general data on an object; its id is the object's name, which is
        /// how LoadSystem.LoadGeneralData finds its data again. Saves no transform.
        /// </summary>
        public static SaveableEntity GeneralEntity(GameObject go, bool savePosition = false)
        {
            // Each call adds a new component. Calling it twice on one object gives two entities
            // with the same id.
            SaveableEntity entity = go.AddComponent<SaveableEntity>();
            SceneKit.Set(entity, "id", go.name);
            SceneKit.Set(entity, "EntityType", "General");
            SceneKit.Set(entity, "SaveableTransform", go.transform);
            // No call in this file passes true.
            SceneKit.Set(entity, "SavePosition", savePosition);
            return entity;
        }

        private static void Border(string name, BorderZone.SideEnum side, float x, float y, float width, float height, GameContext ctx)
        {
            // This makes a root object (null parent) placed at x, y.
            GameObject border = SceneKit.NewObject(name, null, x, y);
            // The Ignore Raycast layer is skipped by Unity's raycasts by default, so the border
            // does not block rays cast across the edge.
            border.layer = Layers.IgnoreRaycast;
            SceneKit.NewBox(border, width, height, true);
            BorderZone zone = border.AddComponent<BorderZone>();
            SceneKit.Set(zone, "sectorController", ctx.SectorController);
            // Each BorderZone gets the controller and the one of the four sides it stands on.
            SceneKit.Set(zone, "side", side);
        }
    }
}
