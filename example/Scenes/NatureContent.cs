// The host's stand-in for the Unity editor's assets and scenes, the living world's part: bubbles in
// the lakes, trees that vary their look and fade while the player walks behind them, the light
// around the player that follows the sun, and the floating stone with its light in the menu.
using CustomEngine;
using Lightning;
using UnityEngine;
using World;
using World.VisualEffects.Bubbles;

namespace Example.Scenes
{
    public static class NatureContent
    {
        public static void Create()
        {
            // a bubble: hidden while it pauses, then it bubbles once with its sound
            GameObject bubble = Assets.NewPrefab("Bubble");
            SpriteRenderer bubbleRenderer = SceneKit.NewRenderer(bubble, Assets.Sprite("bubble", 8, 8), -80);
            bubbleRenderer.enabled = false;
            Animator animator = bubble.AddComponent<Animator>();
            animator.AddTrigger("bubbling", 1f, new AnimationEvent(0.4f, "OnBubbleSound"), new AnimationEvent(1f, "OnAnimationFinished"));
            BubbleUnit unit = bubble.AddComponent<BubbleUnit>();
            SceneKit.Set(unit, "myanimator", animator);
            SceneKit.Set(unit, "spriteRenderer", bubbleRenderer);
            SceneKit.Set(unit, "audioSource", SceneKit.NewAudio(bubble, Assets.Clip("bubble", 0.5f)));

            // the lakes bubble over their water
            GameObject lake = Assets.Prefab("Lake");
            GameObject bubbles = SceneKit.NewObject("Bubbles", lake.transform);
            AreasData water = bubbles.AddComponent<AreasData>();
            SceneKit.SetList(water, "areas", new { leftdowncorner = new Vector2(-3.5f, -2.5f), rightupcorner = new Vector2(3.5f, 2.5f) });
            BubblingArea area = bubbles.AddComponent<BubblingArea>();
            SceneKit.Set(area, "mytransform", bubbles.transform);
            SceneKit.Set(area, "areasData", water);
            SceneKit.Set(area, "bubblesPrefabs", new[] { bubble });
            SceneKit.Set(area, "minBubblesAmountinZone", 2);
            SceneKit.Set(area, "maxBubblesAmountinZone", 4);

            // a tree picks one of its looks (saved with it) and fades while the player is behind its crown
            GameObject tree = Assets.Prefab("Tree");
            SpriteRenderer treeRenderer = tree.GetComponent<SpriteRenderer>();
            SceneKit.SetList(tree.AddComponent<OutlookVariation>(), "variations",
                new { sprite = Assets.Sprite("tree", 64, 96), flipX = false },
                new { sprite = Assets.Sprite("tree", 64, 96), flipX = true },
                new { sprite = Assets.Sprite("tree 2", 64, 96), flipX = false });
            SceneKit.Set(tree.GetComponent<OutlookVariation>(), "spriteRenderer", treeRenderer);
            GameObject crown = SceneKit.NewObject("Crown", tree.transform, 0, 0.8f);
            crown.layer = Layers.IgnoreRaycast;
            SceneKit.NewBox(crown, 1.8f, 1.6f, true);
            SceneKit.Set(crown.AddComponent<VisibilityAbovePlayer>(), "spriteRenderer", treeRenderer);
        }

        /// <summary>The Game scene's part: the light around the player, bright at night.</summary>
        public static void Build(GameContext ctx)
        {
            GameObject lightObject = SceneKit.NewObject("Player light", ctx.PlayerTransform);
            Light light = lightObject.AddComponent<Light>();
            LightSourceHandler handler = lightObject.AddComponent<LightSourceHandler>();
            SceneKit.Set(handler, "source", light);
            SceneKit.Set(handler, "intensity", 0.8f);
            SceneKit.Set(handler, "dependOnSun", true);
        }

        /// <summary>The Menu scene's part: a stone floating beside the title, its light pulsing with it.</summary>
        public static void BuildMenu()
        {
            GameObject stone = SceneKit.NewObject("Floating stone", null, 4, -1);
            SceneKit.NewRenderer(stone, Assets.Sprite("floating stone"), 1);
            stone.AddComponent<StoneFloat>().speed = 1.5f;
            SceneKit.NewObject("Stone light", stone.transform).AddComponent<Light>();
        }
    }
}
