/*
 * Tests the tools in the use, gadget and ammunition slots by sending input commands to the host
 * and then checking world objects, health, item strength and inventory amounts. Each test builds
 * its world through NewGameWith, which clears the sector and puts the given Things into their
 * slots. It then adds what the tool acts on: a rock from RockBelow, a damageable box from Target,
 * or a prefab placed beside the player. Wear is checked on the item in slot 0 of each slot
 * inventory.
 */
using System;
using System.IO;
using System.Linq;
using EffectsEngine;
using Example;
using Example.Scenes;
using InventoryEngine;
using ToolEngine;
using UnityEngine;
using VitalStatsEngine;
using World;
using World.DamageEngine;
using World.Mobs;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class ToolsTests : GameTest
    {


        /// <summary>
        /// A new game whose sector is cleared of its random nature and items; the given Things are
        /// put into the main inventory and, on the inventory screen, each clicked into its slot
        /// (use, gadget, ammunition).
        /// </summary>
        private GameContext NewGameWith(params (string thing, int amount)[] things)
        {
            StartQuiet();
            Host.Execute("wait 0.5");
            GameContext ctx = GameScene.Current;
            // Removes the whole root object of every collider except the player's own hierarchy
            // and objects on the IgnoreRaycast layer, so no generated object can stand in the way
            // of a swing or a shot.
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c.transform.root != ctx.PlayerTransform && c.gameObject.layer != Layers.IgnoreRaycast) Object.Destroy(c.transform.root.gameObject);
            }
            ctx.Inventory.inventory.ClearAll();
            foreach (var (thing, amount) in things) ctx.Inventory.inventory.Add(Item.Create(Assets.Thing(thing)), amount);
            Host.Execute("press Tab");
            // The main inventory was emptied first, so the Things lie in Slots 1 to n in the order
            // given. Each click, made while the inventory screen is open between the two Tab
            // presses, moves one of them into its slot.
            for (int i = 1; i <= things.Length; i++) Host.Execute("click Slot " + i);
            Host.Execute("press Tab");
            return ctx;
        }

        /// <summary>A rock 1.2 below the player, who faces down at the start.</summary>
        private static ResourcePoint RockBelow(GameContext ctx)
        {
            GameObject rock = Object.Instantiate(Assets.Prefab("Rock"));
            rock.transform.position = ctx.PlayerTransform.position + new Vector3(0, -1.2f, 0);
            return rock.GetComponent<ResourcePoint>();
        }

        /// <summary>Something that can be damaged (stats and a DamageApplySystem), 1 x 1.</summary>
        private static EntityStats Target(GameContext ctx, float dx, float dy)
        {
            GameObject target = new GameObject("Target");
            target.transform.position = ctx.PlayerTransform.position + new Vector3(dx, dy, 0);
            target.AddComponent<BoxCollider2D>();
            EntityStats stats = target.AddComponent<EntityStats>();
            // Sets the component's "entityStats" field by name, so the damage system lowers these
            // stats' Health.
            SceneKit.Set(target.AddComponent<DamageApplySystem>(), "entityStats", stats);
            return stats;
        }

        private static float UseItemStrength(GameContext ctx) => ctx.Inventory.useslotesinventory.SloteAt(0).item.MainProperty.Strength;

        [Fact]
        public void APickMinesARockInFrontAndAnAxeDoesNot()
        {
            GameContext ctx = NewGameWith(("Axe", 1));
            ResourcePoint rock = RockBelow(ctx);
            // With the axe, two seconds of holding the button leave both the rock and the axe at
            // 100 strength.
            Host.Execute("hold Mouse0 2");
            Assert.Equal(100f, rock.Strength);
            Assert.Equal(100f, UseItemStrength(ctx));

            ctx = NewGameWith(("Pick", 1));
            rock = RockBelow(ctx);
            Vector3 at = rock.transform.position;
            // With the pick, 1.2 s halves the rock from 100 to 50. One more second and a 2.5 s
            // wait destroy it and leave 3 to 5 stones at its position.
            Host.Execute("hold Mouse0 1.2");
            Assert.Equal(50f, rock.Strength);
            Host.Execute("hold Mouse0 1");
            Host.Execute("wait 2.5");
            // Unity's overloaded equality makes a destroyed object compare equal to null.
            Assert.True(rock == null);
            WorldItem stones = Object.FindObjectsOfType<WorldItem>().Single(i => i.transform.position == at);
            Assert.Equal("Stone", stones.Item.thing.Name);
            Assert.InRange(stones.Amount, 3, 5);
            // The whole mining took 8 of the pick's 100 strength.
            Assert.Equal(92f, UseItemStrength(ctx));
        }

        [Fact]
        public void AToolBreaksWithItsSoundAtNoStrengthAndLeavesTheHand()
        {
            GameContext ctx = NewGameWith(("Pick", 1));
            Assert.Single(Object.FindObjectsOfType<Pick>());
            // At 3 strength the pick breaks during the 1.2 s hold. Its use slot empties and no
            // Pick object is left in the scene.
            ctx.Inventory.useslotesinventory.SloteAt(0).item.MainProperty.Strength = 3;
            RockBelow(ctx);
            Host.Execute("hold Mouse0 1.2");
            Assert.True(ctx.Inventory.useslotesinventory.SloteAt(0).IsEmpty);
            Assert.Empty(Object.FindObjectsOfType<Pick>());
            // Reads the "audioSource" field of the player's sound component by name; its clip
            // names the sound that was set to play.
            AudioSource sounds = (AudioSource)SceneKit.Get(ctx.Systems.GetComponent<PlayerSystems.SoundsSource>(), "audioSource");
            Assert.Equal("pick breaks", sounds.clip.name);
        }

        [Fact]
        public void ABowShotSpendsAnArrowAndDamagesATargetInItsPathButNotTheShooter()
        {
            GameContext ctx = NewGameWith(("Bow", 1), ("Arrow", 5));
            EntityStats target = Target(ctx, 4, 0);
            // A word in place of a number is answered with "bad command".
            Assert.StartsWith("bad command", Host.Execute("mouse four 0"));
            Host.Execute("mouse " + target.transform.position.x + " " + target.transform.position.y);
            Host.Execute("hold Mouse0 1.2");
            // One shot takes one of the 5 arrows from the first ammunition slot.
            Assert.Equal(4, ctx.Inventory.bulletinventory.SloteAt(0).Amount);
            Host.Execute("wait 1");
            // After a second of flight the target has lost 20 health, the shooter still has 100,
            // and no Bullet is left in the scene.
            Assert.Equal(80f, target.Health.Value);
            Assert.Equal(100f, ctx.Stats.Health.Value);
            Assert.Empty(Object.FindObjectsOfType<ToolEngine.Bullet>());
        }

        [Fact]
        public void TheKickWeaponHitsWhatComesInOnlyInItsHitWindowAndTheSlingWhileItSpins()
        {
            GameContext ctx = NewGameWith(("Knife", 1));
            EntityStats target = Target(ctx, 3, 0);
            // Holding Mouse0 for all 50 frames makes two 25-frame swings in a row. Stepping one
            // frame at a time lets the loop move the target between frames.
            Input.SetKey(KeyCode.Mouse0, true);
            // the attack clip (0.5 s) opens its window from 0.1 to 0.3 s: 25 frames a swing
            for (int frame = 0; frame < 50; frame++)
            {
                EngineLoop.Frame();
                // At 0.02 s a frame, the window is frames 5 to 15 of a swing. The target is close
                // (1.2) at frames 8 to 11, inside the first window, and at frames 42 to 47, which
                // are frames 17 to 22 of the second swing, after its window has closed.
                bool inFront = frame < 25 ? frame >= 8 && frame < 12 : frame >= 42 && frame < 48;
                target.transform.position = ctx.PlayerTransform.position + new Vector3(inFront ? 1.2f : 3f, 0, 0);
            }
            Input.SetKey(KeyCode.Mouse0, false);
            EngineLoop.Frame();
            // Only the first approach hits: health goes from 100 to 85 and the knife loses 2
            // strength.
            Assert.Equal(85f, target.Health.Value);
            Assert.Equal(98f, UseItemStrength(ctx));

            ctx = NewGameWith(("Sling", 1));
            // With the target at 1.3, a second with the button up does no harm, while a second of
            // holding takes health from 100 to 84.
            target = Target(ctx, 1.3f, 0);
            Host.Execute("wait 1");
            Assert.Equal(100f, target.Health.Value);
            Host.Execute("hold Mouse0 1");
            Assert.Equal(84f, target.Health.Value);
        }

        [Fact]
        public void TheBlowgunSmokesWithOneSystemThroughAStackOfCylinders()
        {
            GameContext ctx = NewGameWith(("Blowgun", 1), ("Cylinder", 2));
            // Half a second of blowing spawns smoke particles and wears the first cylinder below
            // 100 strength.
            Host.Execute("hold Mouse0 0.5");
            Assert.NotEmpty(Object.FindObjectsOfType<CustomEngine.Particle>());
            Assert.True(ctx.Inventory.bulletinventory.SloteAt(0).item.MainProperty.Strength < 100f);
            // With the cylinder at 1 strength, the next half second uses it up and the stack drops
            // from 2 to 1. The smoke still comes from a single particle system.
            ctx.Inventory.bulletinventory.SloteAt(0).item.MainProperty.Strength = 1;
            Host.Execute("hold Mouse0 0.5");
            Assert.Equal(1, ctx.Inventory.bulletinventory.SloteAt(0).Amount);
            Assert.Single(Object.FindObjectsOfType<CustomEngine.CustomParticleSystem>());
            Host.Execute("wait 1.5");
            Assert.Empty(Object.FindObjectsOfType<CustomEngine.Particle>());
        }

        [Fact]
        public void TheBlowgunsSmokePoisonsAMobThatIsStunnedButNotThePlayer()
        {
            GameContext ctx = NewGameWith(("Blowgun", 1), ("Cylinder", 1));
            // the wall hides the player from the dog (no bite); the smoke goes through it
            SceneKit.NewBox(SceneKit.NewObject("Wall", null, 1.5f, 0), 0.4f, 3f);
            SimpleWalkingMob dog = Object.Instantiate(Assets.Prefab("SimpleWalkingMob"), new Vector3(2.3f, 0, 0), Quaternion.identity).GetComponent<SimpleWalkingMob>();
            Host.Execute("hold Mouse0 1");
            Host.Execute("wait 1");
            // The smoke reaches the dog through the wall: it is poisoned, below 30 health and in
            // its Damaged state. The player keeps 100 health and has no poisoning.
            Assert.NotNull(dog.GetComponent<EffectApplySystem>().GetEffect<PoisoningEffect>());
            Assert.True(dog.CurrentHealth < 30);
            Assert.IsType<World.Mobs.States.Damaged>(dog.CurrentState);
            Assert.Equal(100f, ctx.Stats.Health.Value);
            Assert.Null(ctx.Effects.GetEffect<PoisoningEffect>());
        }

        [Fact]
        public void TheFlashlightAtTheLeftHandTurnsOnAndOffWithTheRightButtonAndIsGoneWhenSpent()
        {
            GameContext ctx = NewGameWith(("Flashlight", 1));
            Gadgets.Flashlight flashlight = Object.FindObjectsOfType<Gadgets.Flashlight>().Single();
            Assert.Equal("Left hand point", flashlight.transform.parent.name);
            Light light = flashlight.GetComponent<Light>();
            ThingEngine.MainProperty strength = ctx.Inventory.gadgetinventory.SloteAt(0).item.MainProperty;
            // The flashlight is lit from the start; 1.1 s of light takes 2 of its 100 strength.
            Host.Execute("wait 1.1");
            Assert.Equal(1f, light.intensity);
            Assert.Equal(98f, strength.Strength);
            // The right button turns the light off and on. While it is off, a second passes with
            // no wear.
            Host.Execute("press Mouse1");
            Assert.Equal(0f, light.intensity);
            Host.Execute("wait 1");
            Assert.Equal(98f, strength.Strength);
            Host.Execute("press Mouse1");
            Assert.Equal(1f, light.intensity);

            // At 1 strength the flashlight is spent within 1.5 s: the gadget slot empties and the
            // light dims to between 0.1 and 0.9. Seven seconds later the object is destroyed.
            strength.Strength = 1;
            Host.Execute("wait 1.5");
            Assert.True(ctx.Inventory.gadgetinventory.SloteAt(0).IsEmpty);
            Assert.InRange(light.intensity, 0.1f, 0.9f);
            Host.Execute("wait 7");
            Assert.True(flashlight == null);
        }
    }
}
