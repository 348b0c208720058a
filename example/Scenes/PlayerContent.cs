// The host's stand-in for the Unity editor's assets of the player's walk and pick-ups: a sand
// patch (a second sound surface, heard above the grass) and a mutabeans bush in the plain
// location, with the Thing it gives.
using System.Collections.Generic;
using Database.Locations;
using SoundsEngine;
using ThingEngine;
using UnityEngine;
using UnityEngine.UI;
using World.Nature.ResourcePoints;

namespace Example.Scenes
{
    public static class PlayerContent
    {
        public static void Create()
        {
            Assets.NewThing("Mutabeans", 20, true, Assets.Property<Food>(new { hungaryvalue = 10 }));
            CreateSandPatch();
            CreateMutabeansBush();
            SceneKit.Append(Assets.Locations[WorldContent.PlainLocation], "natureObjectsData",
                new { prefabs = new List<GameObject> { Assets.Prefab("Sand patch") }, spawnChance = 100, objectType = NatureObjectData.ObjectType.Grounded, minAmount = 2, maxAmount = 3 },
                new { prefabs = new List<GameObject> { Assets.Prefab("Mutabeans bush") }, spawnChance = 100, objectType = NatureObjectData.ObjectType.Grounded, minAmount = 2, maxAmount = 3 });
        }

        /// <summary>Sand on the grass: steps on it sound like sand (a higher priority than the floor's).</summary>
        private static void CreateSandPatch()
        {
            GameObject p = Assets.NewWorldPrefab("Sand patch");
            p.transform.localScale = new Vector3(4, 3, 1);
            p.layer = Layers.IgnoreRaycast;
            SceneKit.NewRenderer(p, Assets.Sprite("sand"), -99);
            SceneKit.NewBox(p, 1, 1, true);
            SoundSurface surface = p.AddComponent<SoundSurface>();
            SceneKit.Set(surface, "stepsSound", Assets.Clip("steps on sand", 0.5f));
            SceneKit.Set(surface, "priority", 1);
        }

        /// <summary>A mutabeans bush; E picks its beans (it is gone then).</summary>
        private static void CreateMutabeansBush()
        {
            GameObject p = Assets.NewWorldPrefab("Mutabeans bush");
            SceneKit.NewRenderer(p, Assets.Sprite("mutabeans bush"), 2);
            SceneKit.NewBox(p, 0.8f, 0.6f);
            (GameObject canvas, Text text) = WorldContent.WorldCanvas(p);
            MutabeansBush bush = p.AddComponent<MutabeansBush>();
            SceneKit.Set(bush, "worldItemPrefab", Assets.Prefab("WorldItem"));
            SceneKit.SetList(bush, "items", new { thing = Assets.Thing("Mutabeans"), minamount = 2, maxaomunt = 3 });
            SceneKit.Set(bush, "MyCanvas", (RectTransform)canvas.transform);
            SceneKit.Set(bush, "InteractionInfoT", text);
        }
    }
}
