using System;
using System.IO;
using System.Linq;
using Example;
using Example.Scenes;
using InventoryEngine;
using ThingEngine;
using ToolEngine;
using UnityEngine;
using VitalStatsEngine;
using World;
using World.DamageEngine;
using Xunit;

namespace Game.Tests
{
    public class ToolsTests : IDisposable
    {
        private readonly string save = Path.Combine(Path.GetTempPath(), "tools-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(save)) Directory.Delete(save, true);
        }

        /// <summary>A new game; the given Things are put into the main inventory and, through the
        /// inventory screen, each clicked into its slot (use, gadget, ammunition).</summary>
        private GameContext NewGameWith(params (string thing, int amount)[] things)
        {
            Host.Start(save);
            Host.Execute("click Play");
            Host.Execute("wait 0.5");
            GameContext ctx = GameScene.Current;
            ctx.Inventory.inventory.ClearAll();
            foreach (var (thing, amount) in things) ctx.Inventory.inventory.Add(Item.Create(Assets.Thing(thing)), amount);
            Host.Execute("press Tab");
            for (int i = 1; i <= things.Length; i++) Host.Execute("click Slot " + i);
            Host.Execute("press Tab");
            // the sector's random nature and items go, so that only what a test places is about
            foreach (Collider2D c in UnityEngine.Object.FindObjectsOfType<Collider2D>())
            {
                if (c.transform.root != ctx.PlayerTransform && c.gameObject.layer != Layers.IgnoreRaycast) UnityEngine.Object.Destroy(c.transform.root.gameObject);
            }
            Host.Execute("wait 0.1");
            return ctx;
        }

        /// <summary>A world object made from a prefab at a place relative to the player.</summary>
        private static GameObject Place(GameContext ctx, GameObject prefab, float dx, float dy)
        {
            GameObject go = UnityEngine.Object.Instantiate(prefab);
            go.transform.position = ctx.PlayerTransform.position + new Vector3(dx, dy, 0);
            return go;
        }

        [Fact]
        public void APickMinesARockBelowThePlayerAndAnAxeDoesNot()
        {
            GameContext ctx = NewGameWith(("Axe", 1));
            Assert.Equal("Axe", ctx.Inventory.useslotesinventory.SloteAt(0).item.thing.Name);
            ResourcePoint rock = Place(ctx, Assets.Prefab("Rock"), 0, -1.2f).GetComponent<ResourcePoint>();
            Host.Execute("hold Mouse0 2");
            Assert.Equal(100f, rock.Strength);

            ctx = NewGameWith(("Pick", 1));
            Assert.NotNull(UnityEngine.Object.FindObjectsOfType<Pick>().SingleOrDefault());
            rock = Place(ctx, Assets.Prefab("Rock"), 0, -1.2f).GetComponent<ResourcePoint>();
            Vector3 at = rock.transform.position;
            Host.Execute("hold Mouse0 1.2");
            Assert.Equal(50f, rock.Strength);
            Host.Execute("hold Mouse0 1");
            Host.Execute("wait 2.5");
            Assert.True(rock == null);
            var stones = UnityEngine.Object.FindObjectsOfType<WorldItem>().Where(i => i.Item.thing.Name == "Stone" && i.transform.position == at).ToList();
            Assert.Single(stones);
            Assert.InRange(stones[0].Amount, 3, 5);
            Assert.Equal(92f, ctx.Inventory.useslotesinventory.SloteAt(0).item.MainProperty.Strength);
        }

        [Fact]
        public void ABowShotSpendsAnArrowAndDamagesATargetInItsPath()
        {
            GameContext ctx = NewGameWith(("Bow", 1), ("Arrow", 5));
            Assert.Equal(5, ctx.Inventory.bulletinventory.SloteAt(0).Amount);
            GameObject target = new GameObject("Target");
            target.transform.position = ctx.PlayerTransform.position + new Vector3(4, 0, 0);
            target.AddComponent<BoxCollider2D>();
            EntityStats stats = target.AddComponent<EntityStats>();
            DamageApplySystem damage = target.AddComponent<DamageApplySystem>();
            Example.Scenes.SceneKit.Set(damage, "entityStats", stats);
            // the cursor on the target (the camera is on the player; 108 pixels a unit)
            Input.mousePosition = new Vector3(960 + 4 * 108, 540, 0);
            Host.Execute("hold Mouse0 1.2");
            Assert.Equal(4, ctx.Inventory.bulletinventory.SloteAt(0).Amount);
            Host.Execute("wait 1");
            Assert.Equal(80f, stats.Health.Value);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<ToolEngine.Bullet>());
        }

        [Fact]
        public void TheFlashlightInTheGadgetSlotTurnsOnAndOffWithTheRightMouseButton()
        {
            GameContext ctx = NewGameWith(("Flashlight", 1));
            Gadgets.Flashlight flashlight = UnityEngine.Object.FindObjectsOfType<Gadgets.Flashlight>().Single();
            Assert.Equal("Left hand point", flashlight.transform.parent.name);
            Light light = flashlight.GetComponent<Light>();
            Host.Execute("wait 0.1");
            Assert.Equal(1f, light.intensity);
            Host.Execute("press Mouse1");
            Assert.Equal(0f, light.intensity);
            Host.Execute("press Mouse1");
            Assert.Equal(1f, light.intensity);
        }
    }
}
