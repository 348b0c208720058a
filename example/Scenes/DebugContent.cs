// The host's stand-in for the Unity editor's assets and scenes, the debug tools' part: the Tester
// with its test inventory half (T), the StartResourcesAdder, the TestingScript, the
// SimpleTestWorldGenerator with its rocks, plants and sticks (`button Tester Generate`), and an
// aim that follows the cursor with a YFlipTool (`button Aim sprite Test flipping`).
using CustomEngine;
using GameGUI.Inventory;
using Testing;
using ToolEngine;
using UnityEngine;
using World;

namespace Example.Scenes
{
    public static class DebugContent
    {
        public static void Create()
        {
            // the Tester's right half: five slots over its test inventory
            GameObject half = Assets.NewPrefab("Test inventory", true);
            var slots = new Slote[5];
            for (int i = 0; i < slots.Length; i++) slots[i] = GuiScene.SloteView("Test slot " + (i + 1), half.transform);
            SceneKit.Set(half.AddComponent<SimpleInventoryHalf>(), "slotes", slots);

            // what SimpleTestWorldGenerator scatters besides trees and bushes
            for (int i = 1; i <= 4; i++)
            {
                GameObject rock = Assets.NewPrefab("Rock " + i);
                SceneKit.NewRenderer(rock, Assets.Sprite("rock " + i), 2);
                SceneKit.NewBox(rock, 0.8f, 0.6f);
            }
            Assets.NewThing("Test kit", 1, true);
            GameObject sticks = Assets.NewPrefab("Sticks");
            SceneKit.NewRenderer(sticks, Assets.Sprite("sticks"), 1);
            SceneKit.NewBox(sticks, 0.6f, 0.4f);
            (GameObject canvas, UnityEngine.UI.Text text) = WorldContent.WorldCanvas(sticks);
            CollectableEntity entity = sticks.AddComponent<CollectableEntity>();
            SceneKit.Set(entity, "worldItemPrefab", Assets.Prefab("WorldItem"));
            SceneKit.SetList(entity, "items", new { thing = Assets.Thing("Stick"), minamount = 1, maxaomunt = 2 });
            SceneKit.Set(entity, "MyCanvas", (RectTransform)canvas.transform);
            SceneKit.Set(entity, "InteractionInfoT", text);
        }

        /// <summary>The Game scene's part (the Tester object and the aim under the player).</summary>
        public static void Build(GameContext ctx)
        {
            GameObject tester = SceneKit.NewObject("Tester");
            Tester t = tester.AddComponent<Tester>();
            SceneKit.Set(t, "RightHalf", Assets.Prefab("Test inventory"));
            SceneKit.Set(t, "inventoryDisplay", ctx.InventoryDisplay);

            // a developer's switch, off in the scene: on, it gives the start items at its Start
            GameObject startResources = SceneKit.NewObject("Start resources", tester.transform);
            startResources.SetActive(false);
            StartResourcesAdder adder = startResources.AddComponent<StartResourcesAdder>();
            SceneKit.SetList(adder, "startresources", new { thing = Assets.Thing("Test kit"), amount = 1 });
            SceneKit.Set(adder, "playerInventory", ctx.Inventory);
            tester.AddComponent<TestingScript>();

            SimpleTestWorldGenerator generator = tester.AddComponent<SimpleTestWorldGenerator>();
            for (int i = 1; i <= 4; i++) SceneKit.Set(generator, "Rock" + i, Assets.Prefab("Rock " + i));
            SceneKit.Set(generator, "MaximumRocksAmount", 8);
            SceneKit.Set(generator, "Mutabeansbush", Assets.Prefab("Berry bush"));
            SceneKit.Set(generator, "MaximumMutabeansdushesAmount", 4);
            SceneKit.Set(generator, "Tree", Assets.Prefab("Tree"));
            SceneKit.Set(generator, "MaximumTreesAmount", 6);
            SceneKit.Set(generator, "SticksItem", Assets.Prefab("Sticks"));
            SceneKit.Set(generator, "MaximumSticksItemAmount", 6);
            generator.WorldSize = new Vector2(16, 10);

            // points at the cursor (its x axis), the sprite flipped while it points left
            GameObject aim = SceneKit.NewObject("Aim", ctx.PlayerTransform);
            CursorFollower follower = aim.AddComponent<CursorFollower>();
            SceneKit.Set(follower, "followerTransform", aim.transform);
            SceneKit.Set(follower, "deltaAngleOffset", -90f);
            GameObject aimSprite = SceneKit.NewObject("Aim sprite", aim.transform, 0.6f, 0);
            YFlipTool flip = aimSprite.AddComponent<YFlipTool>();
            SceneKit.Set(flip, "angleFlip", 90f);
            SceneKit.Set(flip, "toolTransform", aim.transform);
            SceneKit.Set(flip, "toolRenderer", SceneKit.NewRenderer(aimSprite, Assets.Sprite("aim arrow", 16, 8), 6));
        }
    }
}
