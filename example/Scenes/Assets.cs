// The host's stand-in for the Unity editor's assets: the ScriptableObjects (Things and their
// properties, recipes, effects, locations, the world map, the asset tables), the prefabs, and the
// Resources table. Made once per Host.Start, before the scenes are built.
using System;
using System.Collections.Generic;
using Database;
using Database.Assets;
using Database.Locations;
using Database.Saving;
using Database.World;
using EffectsEngine;
using Recipes;
using SaveLoadEngine;
using ThingEngine;
using UnityEngine;

namespace Example.Scenes
{
    public static class Assets
    {
        /// <summary>
        /// The content of the project, in order. Each adds its Things, prefabs and location entries
        /// to the tables below; WorldContent comes first (it makes the location the others add to).
        /// Later content (mobs, buildings, tools, ...) adds its Create here.
        /// </summary>
        private static readonly Action[] Contents =
        {
            WorldContent.Create,
            PlayerContent.Create,
            TradeContent.Create,
            ToolsContent.Create,
            CraftContent.Create,
            InventoryContent.Create,
            PlayerScene.CreateAssets,
            GuiScene.CreateAssets,
            NatureContent.Create,
            DebugContent.Create,
            MobsContent.Create,
        };

        // ------------------------------------------------------------ the single assets
        public static SavePathInfo SavePath { get; private set; }
        public static WorldSizeData WorldSize { get; private set; }
        public static WorldLocationMap WorldMap { get; private set; }
        public static ColorPallete Colors { get; private set; }

        /// <summary>Prefab ids of the world's saveable objects (GameObjectSpawner's table).</summary>
        public static AssetManager WorldObjects { get; private set; }
        /// <summary>Recipe ids (PlayerCraft's table).</summary>
        public static SOManager RecipesManager { get; private set; }
        /// <summary>Effect template ids (EffectApplySystem's table).</summary>
        public static SOManager EffectsManager { get; private set; }

        // ------------------------------------------------------------ collections
        public static readonly Dictionary<string, Thing> Things = new Dictionary<string, Thing>();
        public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
        public static readonly Dictionary<string, Effect> Effects = new Dictionary<string, Effect>();
        public static readonly Dictionary<string, Recipe> Recipes = new Dictionary<string, Recipe>();
        public static readonly Dictionary<string, LocationData> Locations = new Dictionary<string, LocationData>();
        /// <summary>The recipes every new player knows (PlayerCraft.startRecipes).</summary>
        public static readonly List<Recipe> StartRecipes = new List<Recipe>();
        /// <summary>
        /// The world map: rows of location names (row = sector Y, column = sector X). The player
        /// starts in sector (1, 1). Filled by the content; made into the WorldLocationMap at the end.
        /// </summary>
        public static readonly List<string[]> MapRows = new List<string[]>();

        private static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        private static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
        private static readonly List<object> worldObjectsData = new List<object>();
        private static readonly List<object> recipesData = new List<object>();
        private static readonly List<object> effectsData = new List<object>();
        private static int lastWorldObjectID;
        private static int lastRecipeID;
        private static int lastEffectID;

        /// <summary>Makes every asset and fills the Resources table (after EngineLoop.Reset).</summary>
        public static void Create()
        {
            Things.Clear(); Prefabs.Clear(); Effects.Clear(); Recipes.Clear(); Locations.Clear();
            StartRecipes.Clear(); MapRows.Clear(); sprites.Clear(); clips.Clear();
            worldObjectsData.Clear(); recipesData.Clear(); effectsData.Clear();
            lastWorldObjectID = 0; lastRecipeID = 0; lastEffectID = 0;

            SavePath = New<SavePathInfo>("SavePathInfo");
            Colors = New<ColorPallete>("ColorPallete");
            WorldObjects = New<AssetManager>("WorldObjects");
            RecipesManager = New<SOManager>("Recipes");
            EffectsManager = New<SOManager>("Effects");
            SceneKit.Set(WorldObjects, "Name", "World objects");
            SceneKit.Set(RecipesManager, "Name", "Recipes");
            SceneKit.Set(EffectsManager, "Name", "Effects");

            // one template of each effect type (the attackers and usages that cause them copy it)
            NewEffect<PoisoningEffect>("Poisoning", "Poisoning");
            NewEffect<StomackPoisoningEffect>("Stomach poisoning", "Stomach poisoning");
            NewEffect<RadiationPoisoningEffect>("Radiation poisoning", "Radiation");

            foreach (Action content in Contents) content();

            SceneKit.Set(WorldObjects, "assetsData", worldObjectsData);
            SceneKit.Set(WorldObjects, "lastID", lastWorldObjectID);
            SceneKit.Set(RecipesManager, "assetsData", recipesData);
            SceneKit.Set(RecipesManager, "lastID", lastRecipeID);
            SceneKit.Set(EffectsManager, "assetsData", effectsData);
            SceneKit.Set(EffectsManager, "lastID", lastEffectID);

            WorldMap = New<WorldLocationMap>("WorldLocationMap");
            var rows = new List<object>();
            foreach (string[] row in MapRows)
            {
                var locations = new List<LocationData>();
                foreach (string location in row) locations.Add(Locations[location]);
                rows.Add(SceneKit.Data(typeof(WorldLocationMap.Row), new { locations }));
            }
            SceneKit.Set(WorldMap, "locationRows", rows);
        }

        // ------------------------------------------------------------ makers

        /// <summary>A ScriptableObject asset with a name.</summary>
        public static T New<T>(string name) where T : ScriptableObject
        {
            T asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            return asset;
        }

        /// <summary>Sets up the world's size (a square sector of that side, centred on the origin).</summary>
        public static WorldSizeData NewWorldSize(float size)
        {
            WorldSize = New<WorldSizeData>("WorldSizeData");
            SceneKit.Set(WorldSize, "size", size);
            return WorldSize;
        }

        /// <summary>A blank sprite, one per name.</summary>
        public static Sprite Sprite(string name, float width = 32, float height = 32)
        {
            if (!sprites.TryGetValue(name, out Sprite s))
            {
                s = new Sprite(name, width, height, 32);
                sprites[name] = s;
            }
            return s;
        }

        /// <summary>A silent audio clip, one per name.</summary>
        public static AudioClip Clip(string name, float length = 1f)
        {
            if (!clips.TryGetValue(name, out AudioClip c))
            {
                c = new AudioClip(name, length);
                clips[name] = c;
            }
            return c;
        }

        /// <summary>A property template (Food, HeadWear, Tool, ...) with its serialized fields.</summary>
        public static T Property<T>(object fields = null) where T : ThingProperty
        {
            T p = New<T>(typeof(T).Name);
            SetFields(p, fields);
            return p;
        }

        /// <summary>
        /// A Thing asset, registered at Resources "Things/NAME" (where ThingCollection looks for it).
        /// </summary>
        public static Thing NewThing(string name, int maxAmountInSlote = 1, bool isStatic = true, params ThingProperty[] properties)
        {
            Thing thing = New<Thing>(name);
            SceneKit.Set(thing, "thingName", name);
            SceneKit.Set(thing, "image", Sprite(name));
            SceneKit.Set(thing, "maxAmountInSlote", maxAmountInSlote);
            SceneKit.Set(thing, "isStatic", isStatic);
            SceneKit.Set(thing, "properties", properties);
            Things[name] = thing;
            Resources.Register("Things/" + name, thing);
            return thing;
        }

        public static Thing Thing(string name)
        {
            if (!Things.TryGetValue(name, out Thing t)) throw new KeyNotFoundException("No Thing named " + name);
            return t;
        }

        public static T Effect<T>(string name) where T : Effect
        {
            if (!Effects.TryGetValue(name, out Effect e)) throw new KeyNotFoundException("No effect named " + name);
            return (T)e;
        }

        public static GameObject Prefab(string name)
        {
            if (!Prefabs.TryGetValue(name, out GameObject p)) throw new KeyNotFoundException("No prefab named " + name);
            return p;
        }

        /// <summary>A prefab that is not saved with the world (UI pieces, effects, error objects).</summary>
        public static GameObject NewPrefab(string name, bool ui = false)
        {
            GameObject prefab = SceneKit.NewPrefab(name, ui);
            Prefabs[name] = prefab;
            return prefab;
        }

        /// <summary>
        /// A prefab of a world object that is saved with the world: it gets a SaveableEntity (World)
        /// whose id is its entry in the WorldObjects table, which points at its Resources path
        /// ("Prefabs/World/NAME" by default), so the LoadSystem can spawn it again.
        /// </summary>
        public static GameObject NewWorldPrefab(string name, string folder = "Prefabs/World")
        {
            GameObject prefab = NewPrefab(name);
            SaveableEntity entity = prefab.AddComponent<SaveableEntity>();
            int id = ++lastWorldObjectID;
            string path = folder + "/" + name;
            SceneKit.Set(entity, "id", id.ToString());
            SceneKit.Set(entity, "EntityType", "World");
            SceneKit.Set(entity, "SaveableTransform", prefab.transform);
            SceneKit.Set(entity, "SavePosition", true);
            worldObjectsData.Add(SceneKit.Data(typeof(AssetData), new { id, path }));
            Resources.Register(path, prefab);
            return prefab;
        }

        /// <summary>A recipe, with the next id, registered at Resources "Recipes/NAME".</summary>
        public static T NewRecipe<T>(string name, object fields, bool startRecipe) where T : Recipe
        {
            T recipe = New<T>(name);
            int id = ++lastRecipeID;
            SceneKit.Set(recipe, "id", id);
            SetFields(recipe, fields);
            string path = "Recipes/" + name;
            recipesData.Add(SceneKit.Data(typeof(SOData), new { id, path }));
            Resources.Register(path, recipe);
            Recipes[name] = recipe;
            if (startRecipe) StartRecipes.Add(recipe);
            return recipe;
        }

        /// <summary>A craft element (a Thing and an amount) for recipes.</summary>
        public static CraftElement Element(string thing, int amount)
        {
            return new CraftElement { thing = Thing(thing), Amount = amount };
        }

        /// <summary>An effect template, with the next id, registered at Resources "Effects/NAME".</summary>
        public static T NewEffect<T>(string name, string displayedName) where T : Effect
        {
            T effect = New<T>(name);
            int id = ++lastEffectID;
            SceneKit.Set(effect, "id", id);
            SceneKit.Set(effect, "effectName", displayedName);
            SceneKit.Set(effect, "effectIcon", Sprite(name));
            string path = "Effects/" + name;
            effectsData.Add(SceneKit.Data(typeof(SOData), new { id, path }));
            Resources.Register(path, effect);
            Effects[name] = effect;
            return effect;
        }

        /// <summary>A location asset, registered at Resources "Locations/NAME".</summary>
        public static LocationData NewLocation(string name, int id, object fields)
        {
            LocationData location = New<LocationData>(name);
            SceneKit.Set(location, "id", id);
            SceneKit.Set(location, "lakesData", new LakeData[0]);
            SceneKit.Set(location, "natureObjectsData", new NatureObjectData[0]);
            SceneKit.Set(location, "itemsData", new ItemData[0]);
            SceneKit.Set(location, "mobsData", new MobData[0]);
            SceneKit.Set(location, "dayEnvironmentSounds", new List<AudioClip>());
            SceneKit.Set(location, "nightEnvironmentSounds", new List<AudioClip>());
            SetFields(location, fields);
            Resources.Register("Locations/" + name, location);
            Locations[name] = location;
            return location;
        }

        /// <summary>Sets the fields named by the properties of an anonymous object.</summary>
        public static void SetFields(object target, object fields)
        {
            if (fields == null) return;
            foreach (var p in fields.GetType().GetProperties())
            {
                SceneKit.Set(target, p.Name, p.GetValue(fields));
            }
        }
    }
}
