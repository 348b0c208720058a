// The host's stand-in for the Unity editor's Game scene: it is put together from parts, one file per
// area (the world's systems, the player, the GUI; later mobs, buildings, ...). Each part makes its
// objects and keeps what others reach in the GameContext; then the parts link to each other, and
// the LoadSystem comes last, since its OnEnable sets up (or loads) the whole game.
using System;
using System.Collections.Generic;
using CameraEngine;
using EffectsEngine;
using GameGUI;
using GameGUI.Crafting;
using GameGUI.Inventory;
using MenuEngine;
using PlayerSystems;
using PlayerSystems.Coroutines;
using PlayerSystems.Crafting;
using PlayerSystems.InventorySystem;
using SaveLoadEngine;
using SpawningEngine;
using UnityEngine;
using VitalStatsEngine;
using World;
using World.DamageEngine;
using World.Events.Nature;
using World.Generation;
using World.Generation.MobSpawners;
using World.Nature;

namespace Example.Scenes
{
    /// <summary>What the parts of the Game scene reach in each other.</summary>
    public class GameContext
    {
        // the world's systems (GameSystemsScene)
        public SaveLoadEngine.SaveSystem SaveSystem;
        public DefaultGeneralData DefaultGeneralData;
        public LoadedWorldData WorldData;
        public WorldGenerator WorldGenerator;
        public LocationMobSpawner MobSpawner;
        public GameObjectSpawner ObjectSpawner;
        public SectorController SectorController;
        public DayNightSwitcher DayNightSwitcher;
        public SimpleRain Rain;
        public World.Events.Nature.Lightning Lightning;
        public Earthquake Earthquake;
        public CoroutineMaster CoroutineMaster;
        public PCInput PCInput;
        public CameraController CameraController;
        public Camera Camera;
        public LoadSystem LoadSystem;
        /// <summary>The SaveableEntities of the general data (LoadSystem.generalEntities).</summary>
        public readonly List<SaveableEntity> GeneralEntities = new List<SaveableEntity>();
        public SaveableEntity NatureEventsEntity;

        // the player (PlayerScene)
        public GameObject Player;
        public Transform PlayerTransform;
        public PlayerSystems.SaveSystem PlayerSaveSystem;
        public PlayerSystemsEnvironment Systems;
        public PlayerMovement Movement;
        public EntityStats Stats;
        public EffectApplySystem Effects;
        public DamageApplySystem Damage;
        public PlayerInventory Inventory;
        public PlayerCraft Craft;
        public PlayerAnimator Animator;
        public SimpleVision Vision;
        public BuildSystem BuildSystem;
        public GUIDisplays GuiDisplays;
        public OutlookSystem Outlook;
        public ThrowOutItemSystem ThrowOut;
        public DeathHandler DeathHandler;

        // the GUI (GuiScene)
        public GameObject Canvas;
        public MenuController Menu;
        public MessageDisplay Messages;
        public PlayerInventoryDisplay InventoryDisplay;
        public PlayerEquipmentHalf EquipmentHalf;
        public PlayerCraftDisplay CraftDisplay;
    }

    public static class GameScene
    {
        public const string Name = "Game";

        /// <summary>
        /// The parts that make objects, in order. Later content that places objects in the Game
        /// scene (not only prefabs) adds its part here.
        /// The order is the order of the objects, which is the order of their Awake, OnEnable and
        /// Start (what Unity's script execution order settles): the player's SaveableEntity and
        /// the other general entities start (and register with the SaveSystem) before the
        /// SectorController's Start saves the general data after a move to another sector, and the
        /// LoadSystem (made last of all) loads the player before the SectorController, which then
        /// moves the loaded player to the edge it entered by.
        /// </summary>
        private static readonly Action<GameContext>[] Parts =
        {
            PlayerScene.Build,
            GameSystemsScene.Build,
            GuiScene.Build,
            NatureContent.Build,
            DebugContent.Build,
            InventoryContent.Build,
        };

        /// <summary>The parts' links to objects of the other parts, in order.</summary>
        private static readonly Action<GameContext>[] Links =
        {
            PlayerScene.Link,
            GameSystemsScene.Link,
        };

        /// <summary>The context of the Game scene built last (for tests).</summary>
        public static GameContext Current { get; private set; }

        public static void Build()
        {
            var ctx = new GameContext();
            Current = ctx;
            foreach (Action<GameContext> part in Parts) part(ctx);
            foreach (Action<GameContext> link in Links) link(ctx);
            GameSystemsScene.BuildLoadSystem(ctx);
        }
    }
}
