// The host's stand-in for the Unity editor's Game scene, the player's part: the player tagged
// "Player" with its body (Rigidbody2D, collider, movement, animator), its stats, effects and damage,
// its saveable entity (PlayerSystems.SaveSystem over the systems), the PlayerSystemsEnvironment with
// every player system, hand and build points, its detection for mobs, and the DamageChecker whose
// inspector buttons hurt it.
using System.Collections.Generic;
using AnimationEngine;
using EffectsEngine;
using GameGUI.VisualEffects;
using PlayerSystems;
using PlayerSystems.Crafting;
using PlayerSystems.InventorySystem;
using SaveLoadEngine;
using UnityEngine;
using UnityEngine.UI;
using VitalStatsEngine;
using World;
using World.DamageEngine;

namespace Example.Scenes
{
    /// <summary>
    /// Builds the player in three steps sharing one GameContext: CreateAssets makes the prefab,
    /// Build creates the player and wires its parts, and Link runs after the world and GUI objects
    /// are in ctx. Link reads Systems, DeathHandler, Craft, BuildSystem and GuiDisplays, which only
    /// Build sets, so Build must come first.
    /// </summary>
    public static class PlayerScene
    {
        /// <summary>The prefabs the player uses (made with the assets).</summary>
        public static void CreateAssets()
        {
            // The number that flies up from a damaged entity (DamageApplySystem.damageDisplay).
            GameObject display = Assets.NewPrefab("DamageDisplay", true);
            // The floating number carries its own Rigidbody2D, set as its "myrigidbody".
            Rigidbody2D body = display.AddComponent<Rigidbody2D>();
            // With gravityScale 0 the body does not fall, so it moves only under whatever push it
            // is given.
            body.gravityScale = 0f;
            // The text is a child of the display object, so it moves with the body.
            Text text = SceneKit.NewText("Damage", display.transform);
            DamageDisplay damage = display.AddComponent<DamageDisplay>();
            SceneKit.Set(damage, "myrigidbody", body);
            SceneKit.Set(damage, "damageT", text);
            SceneKit.Set(damage, "force", 3f);
            SceneKit.Set(damage, "displayTime", 1f);
        }

        /// <summary>
        /// Every component is added before any SceneKit.Set call wires them together. Some
        /// references point forward, such as Movement getting ctx.Animator, which is added later,
        /// so reordering the wiring above the AddComponent calls would pass nulls.
        /// </summary>
        public static void Build(GameContext ctx)
        {
            // ---- the body
            GameObject player = SceneKit.NewObject("Player");
            player.tag = "Player";
            player.layer = Layers.Player;
            // ctx.PlayerTransform must be set before NatureContent.Build, which parents the player
            // light to it.
            ctx.Player = player;
            ctx.PlayerTransform = player.transform;
            Transform t = player.transform;

            Rigidbody2D body = player.AddComponent<Rigidbody2D>();
            // A dynamic body with gravityScale 0 is pushed by movement and collisions but never
            // drifts downward.
            body.bodyType = RigidbodyType2D.Dynamic;
            body.gravityScale = 0f;
            // The body's box has no trigger flag, unlike the Detection circle and the sand patch.
            // It is the one shape here without the flag.
            SceneKit.NewBox(player, 0.6f, 0.9f);

            // The visible sprite and its animator sit on a child, so the root keeps only the
            // physics and system components.
            GameObject sprite = SceneKit.NewObject("Player sprite", t);
            SpriteRenderer spriteRenderer = SceneKit.NewRenderer(sprite, Assets.Sprite("player idle down 1"), 5);
            BasicAnimator basicAnimator = sprite.AddComponent<BasicAnimator>();
            SceneKit.Set(basicAnimator, "spriteRenderer", spriteRenderer);
            // For X, the negative (left) clips reuse the right sprites flipped. For Y, up and down
            // each have their own sprites.
            SceneKit.Set(basicAnimator, "XAxisclips", Clips("right", "left", true));
            SceneKit.Set(basicAnimator, "YAxisclips", Clips("up", "down", false));

            // clothes (OutlookSystem draws what the wear and pocket slots hold)
            SpriteRenderer head = Outfit("Head", t, 0, 0.35f);
            SpriteRenderer bodyWear = Outfit("Body", t, 0, 0);
            SpriteRenderer[] hands = { Outfit("Left hand", t, -0.3f, 0), Outfit("Right hand", t, 0.3f, 0) };
            SpriteRenderer[] boots = { Outfit("Left boot", t, -0.15f, -0.4f), Outfit("Right boot", t, 0.15f, -0.4f) };
            SpriteRenderer pocket = Outfit("Pocket", t, 0.2f, -0.1f);

            // The hand points sit 0.35 to either side, the same offset used for RightVisionPos and
            // LeftVisionPos below.
            Transform rightHand = SceneKit.NewObject("Right hand point", t, 0.35f, -0.1f).transform;
            Transform leftHand = SceneKit.NewObject("Left hand point", t, -0.35f, -0.1f).transform;
            // The build points are 1.5 units out on each axis. With XCellSize and YCellSize of 1,
            // that is one and a half cells from the player.
            Transform upBuild = SceneKit.NewObject("Up build point", t, 0, 1.5f).transform;
            Transform downBuild = SceneKit.NewObject("Down build point", t, 0, -1.5f).transform;
            Transform rightBuild = SceneKit.NewObject("Right build point", t, 1.5f, 0).transform;
            Transform leftBuild = SceneKit.NewObject("Left build point", t, -1.5f, 0).transform;
            Transform viewPoint = SceneKit.NewObject("View point", t, 0, -0.5f).transform;

            // what mobs' enemy detectors notice (layer "detectable enemy"); it covers the body, so
            // a mob's line of sight (MobVision) meets it before the body's box
            GameObject detection = SceneKit.NewObject("Detection", t);
            detection.layer = Layers.DetectableEnemy;
            SceneKit.NewCircle(detection, 0.6f, true);
            SceneKit.Set(detection.AddComponent<DetectableEnemy>(), "mytransform", t);

            // Steps get a separate AudioSource from other sounds, so StepsSoundSystem and
            // SoundsSource each drive their own.
            AudioSource soundsAudio = SceneKit.NewAudio("Sounds", t);
            AudioSource stepsAudio = SceneKit.NewAudio("Steps", t, null, true);

            // ---- the components on the player's object
            ctx.Movement = player.AddComponent<PlayerMovement>();
            ctx.Stats = player.AddComponent<EntityStats>();
            ctx.Effects = player.AddComponent<EffectApplySystem>();
            // The effects types manager is the shared asset, not one per player.
            SceneKit.Set(ctx.Effects, "effectsTypesManager", Assets.EffectsManager);
            ctx.Damage = player.AddComponent<DamageApplySystem>();
            SceneKit.Set(ctx.Damage, "entityStats", ctx.Stats);
            SceneKit.Set(ctx.Damage, "entityTransform", t);
            SceneKit.Set(ctx.Damage, "damageDisplay", Assets.Prefab("DamageDisplay"));
            SceneKit.Set(ctx.Damage, "colorPallete", Assets.Colors);

            // saved with the general data: position, stats, effects, and through
            // PlayerSystems.SaveSystem the ISaveable systems (inventory, craft)
            SaveableEntity entity = GameSystemsScene.GeneralEntity(player, true);
            ctx.GeneralEntities.Add(entity);
            // PlayerSystems.SaveSystem finds the systems through SystemsEnvironmentObject, which
            // is set once that object exists below.
            ctx.PlayerSaveSystem = player.AddComponent<PlayerSystems.SaveSystem>();

            CollectSystem collect = player.AddComponent<CollectSystem>();
            StepsSoundSystem steps = player.AddComponent<StepsSoundSystem>();
            ctx.ThrowOut = player.AddComponent<ThrowOutItemSystem>();
            ctx.DeathHandler = player.AddComponent<DeathHandler>();

            // ---- the player systems
            GameObject systemsObject = SceneKit.NewObject("Systems", t);
            // Each player system lives on the "Systems" child, which is the object handed to the
            // save system.
            ctx.Systems = systemsObject.AddComponent<PlayerSystemsEnvironment>();
            SceneKit.Set(ctx.PlayerSaveSystem, "SystemsEnvironmentObject", systemsObject);
            ctx.Inventory = systemsObject.AddComponent<PlayerInventory>();
            ctx.Craft = systemsObject.AddComponent<PlayerCraft>();
            PlayerStats stats = systemsObject.AddComponent<PlayerStats>();
            UseSystem use = systemsObject.AddComponent<UseSystem>();
            Interaction interaction = systemsObject.AddComponent<Interaction>();
            HandController hands2 = systemsObject.AddComponent<HandController>();
            ctx.Outlook = systemsObject.AddComponent<OutlookSystem>();
            ctx.Animator = systemsObject.AddComponent<PlayerAnimator>();
            ctx.Vision = systemsObject.AddComponent<SimpleVision>();
            SoundsSource sounds = systemsObject.AddComponent<SoundsSource>();
            ctx.BuildSystem = systemsObject.AddComponent<BuildSystem>();
            ctx.GuiDisplays = systemsObject.AddComponent<GUIDisplays>();
            EffectSystem effectSystem = systemsObject.AddComponent<EffectSystem>();
            ToolUseSystem toolUse = systemsObject.AddComponent<ToolUseSystem>();

            // This list holds fifteen systems. CollectSystem sits on the player object yet is
            // listed too, and Link appends the coroutine master as a sixteenth.
            SceneKit.Set(ctx.Systems, "playerSystems", new List<PlayerSystem>
            {
                ctx.Inventory, ctx.Craft, stats, use, interaction, hands2, ctx.Outlook, ctx.Animator, ctx.Vision,
                sounds, ctx.BuildSystem, ctx.GuiDisplays, effectSystem, toolUse, collect,
            });

            SceneKit.Set(ctx.Movement, "myrigidbody", body);
            SceneKit.Set(ctx.Movement, "mytransform", t);
            SceneKit.Set(ctx.Movement, "playerAnimator", ctx.Animator);
            // MovementSpeed is 4, written as a float.
            SceneKit.Set(ctx.Movement, "MovementSpeed", 4f);

            // PlayerAnimator drives the BasicAnimator built with the Y and X clip lists.
            SceneKit.Set(ctx.Animator, "myanimator", basicAnimator);

            SceneKit.Set(ctx.Inventory, "systemsEnvironment", ctx.Systems);
            // The default wear is looked up by Thing name. The names are unchecked strings, so
            // each must match a Thing made with the assets.
            SceneKit.Set(ctx.Inventory, "DefaultHeadWear", Assets.Thing("Cap"));
            SceneKit.Set(ctx.Inventory, "DefaultBodyWear", Assets.Thing("Shirt"));
            SceneKit.Set(ctx.Inventory, "DefaultLegsWear", Assets.Thing("Pants"));
            SceneKit.Set(ctx.Inventory, "DefaultBootsWear", Assets.Thing("Boots"));

            SceneKit.Set(ctx.Craft, "playerInventory", ctx.Inventory);
            SceneKit.Set(ctx.Craft, "recipiesManager", Assets.RecipesManager);
            SceneKit.Set(ctx.Craft, "buildSystem", ctx.BuildSystem);
            SceneKit.Set(ctx.Craft, "startRecipes", Assets.StartRecipes);

            SceneKit.Set(stats, "entityStats", ctx.Stats);

            SceneKit.Set(use, "playerInventory", ctx.Inventory);
            // Only the left mouse button is a use key.
            SceneKit.Set(use, "useSlotesKeyCodes", new[] { KeyCode.Mouse0 });

            SceneKit.Set(interaction, "systemsEnvironment", ctx.Systems);
            // The interaction reach of 1.5 equals the distance to the build points.
            SceneKit.Set(interaction, "InteractionDistance", 1.5f);
            SceneKit.Set(interaction, "playertransform", t);
            SceneKit.Set(interaction, "vision", ctx.Vision);

            SceneKit.Set(hands2, "playerTransform", t);
            SceneKit.Set(hands2, "rightHandPoint", rightHand);
            SceneKit.Set(hands2, "leftHandPoint", leftHand);
            SceneKit.Set(hands2, "systemsEnvironment", ctx.Systems);
            SceneKit.Set(hands2, "playerAnimator", ctx.Animator);
            SceneKit.Set(hands2, "vision", ctx.Vision);

            SceneKit.Set(ctx.Outlook, "playerInventory", ctx.Inventory);
            SceneKit.Set(ctx.Outlook, "headOutlook", head);
            SceneKit.Set(ctx.Outlook, "bodyOutlook", bodyWear);
            SceneKit.Set(ctx.Outlook, "handsOutlook", hands);
            SceneKit.Set(ctx.Outlook, "bootsOutlook", boots);
            SceneKit.Set(ctx.Outlook, "pocketOutlook", pocket);
            // The field names take the "naked" sprites as they stand.
            SceneKit.Set(ctx.Outlook, "nackHead", Assets.Sprite("naked head"));
            SceneKit.Set(ctx.Outlook, "nackBody", Assets.Sprite("naked body"));
            SceneKit.Set(ctx.Outlook, "nackHand", Assets.Sprite("naked hand"));
            SceneKit.Set(ctx.Outlook, "nackBoot", Assets.Sprite("naked foot"));

            SceneKit.Set(ctx.Vision, "ViewPoint", viewPoint);
            SceneKit.Set(ctx.Vision, "playerAnimator", ctx.Animator);
            // The vision offsets are 0.35 sideways and 0.5 up or down. The down offset matches the
            // view point's -0.5.
            SceneKit.Set(ctx.Vision, "RightVisionPos", new Vector2(0.35f, 0));
            SceneKit.Set(ctx.Vision, "LeftVisionPos", new Vector2(-0.35f, 0));
            SceneKit.Set(ctx.Vision, "UpVisionPos", new Vector2(0, 0.5f));
            SceneKit.Set(ctx.Vision, "DownVisionPos", new Vector2(0, -0.5f));
            // the player does not see itself, its detection, the floor and other invisible triggers
            SceneKit.Set(ctx.Vision, "exceptions", LayerMask.GetMask("player", DetectableEnemy.PHYSICS_LAYER, "Ignore Raycast"));

            // SoundsSource plays through the general "Sounds" source, not the steps one.
            SceneKit.Set(sounds, "audioSource", soundsAudio);

            SceneKit.Set(ctx.BuildSystem, "playerTransform", t);
            SceneKit.Set(ctx.BuildSystem, "upBuildPoint", upBuild);
            SceneKit.Set(ctx.BuildSystem, "downBuildPoint", downBuild);
            SceneKit.Set(ctx.BuildSystem, "rightBuildPoint", rightBuild);
            SceneKit.Set(ctx.BuildSystem, "leftBuildPoint", leftBuild);
            SceneKit.Set(ctx.BuildSystem, "playerAnimator", ctx.Animator);
            // BuildSystem and PlayerCraft reference each other: Craft gets buildSystem above, and
            // BuildSystem gets playerCraft here.
            SceneKit.Set(ctx.BuildSystem, "playerCraft", ctx.Craft);
            SceneKit.Set(ctx.BuildSystem, "XCellSize", 1f);
            SceneKit.Set(ctx.BuildSystem, "YCellSize", 1f);

            SceneKit.Set(effectSystem, "effectApplySystem", ctx.Effects);

            SceneKit.Set(collect, "playerInventory", ctx.Inventory);
            SceneKit.Set(collect, "systemsEnvironment", ctx.Systems);
            SceneKit.Set(steps, "stepsAudioSource", stepsAudio);
            SceneKit.Set(steps, "playerAnimator", ctx.Animator);

            SceneKit.Set(ctx.ThrowOut, "playerAnimator", ctx.Animator);
            SceneKit.Set(ctx.ThrowOut, "playerTransform", t);
            // Thrown items land 2 units from the player, spawned from the same WorldItem prefab
            // the mutabeans bush uses.
            SceneKit.Set(ctx.ThrowOut, "throwDistance", 2f);
            SceneKit.Set(ctx.ThrowOut, "worldItemPrefab", Assets.Prefab("WorldItem"));

            // DeathHandler gets the entity stats, not the PlayerStats system, plus the parts it
            // resets. Its world and GUI links are added in Link.
            SceneKit.Set(ctx.DeathHandler, "playerStats", ctx.Stats);
            SceneKit.Set(ctx.DeathHandler, "playerInventory", ctx.Inventory);
            SceneKit.Set(ctx.DeathHandler, "outlookSystem", ctx.Outlook);
            SceneKit.Set(ctx.DeathHandler, "effectApplySystem", ctx.Effects);
            SceneKit.Set(ctx.DeathHandler, "playerAnimator", ctx.Animator);

            // ---- the inspector's damage buttons (`button DamageChecker AddPhysicsDamage`)
            DamageChecker checker = SceneKit.NewObject("DamageChecker").AddComponent<DamageChecker>();
            SceneKit.Set(checker, "system", ctx.Damage);
            SceneKit.Set(checker, "damage", 5);
            SceneKit.Set(checker, "player", player);
        }

        /// <summary>The player's links to the world's systems and to the GUI.</summary>
        public static void Link(GameContext ctx)
        {
            // the coroutine master is a world object, but TimeDestroyed finds it as a player system
            SceneKit.Append(ctx.Systems, "playerSystems", ctx.CoroutineMaster);
            // These objects belong to the world and menu, so they exist only by the time Link
            // runs.
            SceneKit.Set(ctx.DeathHandler, "pcInput", ctx.PCInput);
            SceneKit.Set(ctx.DeathHandler, "saveSystem", ctx.SaveSystem);
            SceneKit.Set(ctx.DeathHandler, "sectorController", ctx.SectorController);
            // PlayerCraft's equipmentHalf and the GUI displays come from the GUI part of the
            // context.
            SceneKit.Set(ctx.Craft, "equipmentHalf", ctx.EquipmentHalf);
            SceneKit.Set(ctx.BuildSystem, "messageDisplay", ctx.Messages);
            SceneKit.Set(ctx.GuiDisplays, "inventoryDisplay", ctx.InventoryDisplay);
            SceneKit.Set(ctx.GuiDisplays, "craftDisplay", ctx.CraftDisplay);
            SceneKit.Set(ctx.GuiDisplays, "messageDisplay", ctx.Messages);
            SceneKit.Set(ctx.DeathHandler, "menuController", ctx.Menu);
        }

        /// <summary>
        /// Each outfit part is an empty renderer at order 6 on a child offset by x and y. It has no
        /// sprite until OutlookSystem assigns one.
        /// </summary>
        private static SpriteRenderer Outfit(string name, Transform parent, float x, float y)
        {
            return SceneKit.NewRenderer(SceneKit.NewObject(name, parent, x, y), null, 6);
        }

        /// <summary>
        /// The BasicAnimator's clips of one axis: PlayerAnimator plays clip ID +state for the
        /// positive direction and -state for the negative one (states: 1 idle, 2 walk, 3 mine,
        /// 4 hold). On the X axis the left clips are the right ones flipped.
        /// </summary>
        private static List<AnimationEngine.AnimationClip> Clips(string positive, string negative, bool flipNegative)
        {
            // Index 0 is null so that states[s] lines up with the clip ID's magnitude: 1 idle, 2
            // walk, 3 mine, 4 hold.
            string[] states = { null, "idle", "walk", "mine", "hold" };
            var clips = new List<AnimationEngine.AnimationClip>();
            for (int s = 1; s <= 4; s++)
            {
                // Each state yields a positive-direction clip first, then a negative one.
                foreach (int sign in new[] { 1, -1 })
                {
                    // When flipNegative is true, the negative clip loads the positive direction's
                    // sprites and relies on flipX instead.
                    string direction = sign > 0 ? positive : (flipNegative ? positive : negative);
                    // The clip name always keeps the real direction, even when the sprites are
                    // borrowed. For example, the X-axis walk-left clip is named "player walk
                    // left".
                    string clipName = "player " + states[s] + " " + (sign > 0 ? positive : negative);
                    // Idle has one frame. Walk, mine and hold have two.
                    int frames = s == 1 ? 1 : 2;
                    var sprites = new Sprite[frames];
                    for (int f = 0; f < frames; f++) sprites[f] = Assets.Sprite("player " + states[s] + " " + direction + " " + (f + 1));
                    // Example for the X axis with s = 2 and sign = -1: the name is "player walk
                    // left", the ID is -2, the sprites are "player walk right 1" and "player walk
                    // right 2", and flipX is true. The Y axis with the same values gives "player
                    // walk down" with its own sprites and flipX false.
                    clips.Add(new AnimationEngine.AnimationClip
                    {
                        clipName = clipName,
                        ID = sign * s,
                        loop = true,
                        flipX = sign < 0 && flipNegative,
                        deltaFramesCount = 6,
                        sprites = sprites,
                    });
                }
            }
            // Each axis returns eight clips, with IDs 1, -1, 2, -2, 3, -3, 4 and -4 in that order.
            return clips;
        }
    }
}
