/*
 * Drives the player with key holds and presses in a new game whose plain location has been
 * emptied. It then checks position, facing, sprite names, camera, step sounds, the object vision
 * picks, info prompts, collecting and inventory stacking. NewGame must run first in each test; it
 * fills ctx, and the Steps and PlayerSprite helpers read through it. Private fields are read or
 * written by name through SceneKit.
 */
using System;
using System.IO;
using System.Linq;
using Database.Locations;
using Example;
using Example.Scenes;
using InventoryEngine;
using PlayerSystems;
using UnityEngine;
using World;
using Xunit;

namespace Game.Tests
{
    /// <summary>The player walks, looks, interacts with E and picks things up (issue 7).</summary>
    public class PlayerTests : GameTest
    {
        /// <summary>
        /// Context of the game started by NewGame; read by every test and helper after NewGame has
        /// run.
        /// </summary>
        private GameContext ctx;


        /// <summary>A new game in an empty plain (floor only), the player at the origin facing down.</summary>
        private void NewGame()
        {
            Host.Start(folder);
            LocationData plain = Assets.Locations[WorldContent.PlainLocation];
            // The plain's lake, nature object, item and mob arrays are replaced by empty ones
            // before Play, so the generated plain holds only its floor.
            SceneKit.Set(plain, "lakesData", new LakeData[0]);
            SceneKit.Set(plain, "natureObjectsData", new NatureObjectData[0]);
            SceneKit.Set(plain, "itemsData", new ItemData[0]);
            SceneKit.Set(plain, "mobsData", new MobData[0]);
            Host.Execute("click Play");
            // Half a second lets the game settle before the player is required to be exactly at
            // the origin.
            Host.Execute("wait 0.5");
            ctx = GameScene.Current;
            Assert.Equal(Vector3.zero, ctx.PlayerTransform.position);
        }

        private static GameObject Put(string prefab, float x, float y)
        {
            return UnityEngine.Object.Instantiate(Assets.Prefab(prefab), new Vector3(x, y, 0), Quaternion.identity);
        }

        private static WorldItem PutItem(string thing, int amount, float x)
        {
            // The item and amount are set after the prefab is instantiated, replacing whatever the
            // prefab holds.
            WorldItem item = Put("WorldItem", x, 0).GetComponent<WorldItem>();
            item.Item = Item.Create(Assets.Thing(thing));
            item.Amount = amount;
            return item;
        }

        /// <summary>
        /// The steps source is a private field of StepsSoundSystem, read by name.
        /// </summary>
        private AudioSource Steps => (AudioSource)SceneKit.Get(ctx.Player.GetComponent<StepsSoundSystem>(), "stepsAudioSource");
        private string PlayerSprite => ctx.Player.transform.Find("Player sprite").GetComponent<SpriteRenderer>().sprite.name;
        private static bool Shown(GameObject o, string child) => o.transform.Find("Canvas").Find(child).gameObject.activeInHierarchy;
        /// <summary>
        /// Null when no UI named "Info name" is found; otherwise the panel that holds it.
        /// </summary>
        private static GameObject InfoPanel => Host.FindUi("Info name")?.transform.parent.gameObject;

        [Fact]
        public void HoldingDWalksRightFacingRightWithTheCameraAndTheStepsSound()
        {
            NewGame();
            Host.Execute("hold D 1");

            Vector3 p = ctx.PlayerTransform.position;
            // One second of D carries the player 3.5 to 4.5 to the right with y unchanged, about 4
            // units per second.
            Assert.InRange(p.x, 3.5f, 4.5f);
            Assert.Equal(0f, p.y);
            Assert.Equal(PlayerAnimator.Animation_Direction.Right, ctx.Animator.AnimationDirection);
            Assert.StartsWith("player walk right", PlayerSprite);
            // The camera's x must equal the player's exactly, so it follows without lag.
            Assert.Equal(p.x, ctx.Camera.transform.position.x);
            Assert.True(Steps.isPlaying);
            Assert.Equal("steps on grass", Steps.clip.name);

            // 0.2 s after D is released the player is idle and still faces right, and the steps
            // sound has stopped.
            Host.Execute("wait 0.2");
            Assert.Equal(PlayerAnimator.Animation_State.Idle, ctx.Animator.Animation);
            Assert.Equal("player idle right 1", PlayerSprite);
            Assert.False(Steps.isPlaying);

            // diagonals are slower than straight walks
            Host.Execute("hold W 0.5");
            // up is the height gained by 0.5 s of W. With up near 2, 0.5 s of W and A together
            // must add between 1 and 1.6 upward, and the facing turns Left.
            float up = ctx.PlayerTransform.position.y;
            Input.SetKey(KeyCode.W, true);
            Input.SetKey(KeyCode.A, true);
            EngineLoop.Run(0.5f);
            Input.SetKey(KeyCode.W, false);
            Input.SetKey(KeyCode.A, false);
            Host.Execute("wait 0.1");
            Assert.Equal(PlayerAnimator.Animation_Direction.Left, ctx.Animator.AnimationDirection);
            Assert.InRange(ctx.PlayerTransform.position.y - up, 0.5f * up, 0.8f * up);

            // the sprite, hidden and shown again while the walk goes on, walks on
            GameObject sprite = ctx.Player.transform.Find("Player sprite").gameObject;
            Input.SetKey(KeyCode.D, true);
            EngineLoop.Run(0.2f);
            // The sprite is hidden for a single frame while D is held, then shown again.
            sprite.SetActive(false);
            EngineLoop.Frame();
            sprite.SetActive(true);
            var shown = new System.Collections.Generic.HashSet<string>();
            // Frame runs in the loop's increment, so the first name is taken before any frame and
            // twenty names are collected in all. Exactly two distinct names must appear, so the
            // walk animation goes on after the sprite is shown again.
            for (int frame = 0; frame < 20; frame++, EngineLoop.Frame()) shown.Add(PlayerSprite);
            Input.SetKey(KeyCode.D, false);
            Host.Execute("wait 0.2");
            Assert.Equal(2, shown.Count);

            // With FreezeInput set, half a second of S leaves the position unchanged.
            ctx.PCInput.FreezeInput = true;
            Vector3 before = ctx.PlayerTransform.position;
            Host.Execute("hold S 0.5");
            Assert.Equal(before, ctx.PlayerTransform.position);
        }

        [Fact]
        public void StepsSoundIsTheHighestPrioritySurfaceUnderThePlayer()
        {
            NewGame();
            // A sand patch is placed at the player's starting point; 0.3 s to the right the steps
            // still use the sand clip.
            Put("Sand patch", 0, 0);
            Host.Execute("hold D 0.3");
            Assert.Equal("steps on sand", Steps.clip.name);
            Assert.True(Steps.isPlaying);

            // A further second to the right, about 4 units, the steps switch back to grass.
            Host.Execute("hold D 1");
            Assert.Equal("steps on grass", Steps.clip.name);
            Assert.True(Steps.isPlaying);
        }

        [Fact]
        public void LookingAtAPlantNamesItAndItsPromptShowsOnlyInRangeAndInView()
        {
            NewGame();
            GameObject bush = Put("Berry bush", 2.5f, 0);
            // Pressing D turns the player toward the bush at 2.5 without moving far; vision picks
            // the bush and the info panel names it "Young berry bush". The bush's own prompt stays
            // hidden at that distance.
            Host.Execute("press D");
            Assert.Equal(bush, ctx.Vision.VisibleObject);
            Assert.True(InfoPanel.activeSelf);
            Assert.Equal("Young berry bush", Host.FindUi("Info name").GetComponent<UnityEngine.UI.Text>().text);
            Assert.False(Shown(bush, "Info"));

            // A short step closer brings the bush into range and shows its "|E| - collect" prompt.
            Host.Execute("hold D 0.1");
            Assert.True(Shown(bush, "Info"));
            Assert.Equal("|E| - collect", bush.transform.Find("Canvas/Info").GetComponent<UnityEngine.UI.Text>().text);

            // A stone pile at 1.2 is now in front of the bush. Its prompt shows and the bush's
            // hides, and the info panel is gone.
            GameObject pile = Put("Stone pile", 1.2f, 0);
            Host.Execute("wait 0.1");
            Assert.False(Shown(bush, "Info"));
            Assert.True(Shown(pile, "Info"));
            Assert.Null(InfoPanel);

            // Turning left takes the pile out of view, hiding its prompt.
            Host.Execute("press A");
            Assert.False(Shown(pile, "Info"));
        }

        [Fact]
        public void HoldingEOnAMutabeansBushDropsItsBeansOnce()
        {
            NewGame();
            GameObject bush = Put("Mutabeans bush", 1.2f, 0);
            Host.Execute("press D");
            // Holding E for 0.3 s removes the bush and leaves exactly one world item in the scene,
            // 2 or 3 Mutabeans.
            Host.Execute("hold E 0.3");

            Assert.True(bush == null);
            WorldItem beans = Assert.Single(UnityEngine.Object.FindObjectsOfType<WorldItem>());
            Assert.Equal("Mutabeans", beans.GetItem().thing.name);
            int amount = beans.Amount;
            Assert.InRange(amount, 2, 3);

            // Walking right over the beans moves their whole amount into the main inventory.
            Host.Execute("hold D 0.5");
            Assert.Equal(amount, ctx.Inventory.inventory.GetAmountOf(Assets.Thing("Mutabeans")));
        }

        [Fact]
        public void WalkingOverItemsStacksThemAndWhatFitsNowhereStaysOnTheGround()
        {
            NewGame();
            PutItem("Stick", 1, 1);
            PutItem("Stick", 2, 2);
            // Walking over 1 stick at x = 1 and 2 at x = 2 stacks them into the first slot as 3,
            // leaves the second slot empty and no items on the ground.
            Host.Execute("hold D 0.75");
            Inventory<ThingEngine.ThingProperty> main = ctx.Inventory.inventory;
            Assert.Equal("Stick", main.SloteAt(0).item.thing.name);
            Assert.Equal(3, main.SloteAt(0).Amount);
            Assert.True(main.SloteAt(1).IsEmpty);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<WorldItem>());

            // fill the main inventory: the sticks' slot is full too
            main.Add(Item.Create(Assets.Thing("Stick")), 17);
            for (int i = 1; i < main.Size; i++) main.Add(Item.Create(Assets.Thing("Stone")), 20);
            WorldItem stones = PutItem("Stone", 3, 5);
            WorldItem apples = PutItem("Apple", 12, 6);
            Host.Execute("hold D 0.75");

            Assert.True(stones != null);
            Assert.Equal(3, stones.Amount);
            // the apples (usable) go to the use slot, up to its stack; the rest stays
            Slote use = ctx.Inventory.useslotesinventory.SloteAt(0);
            Assert.Equal("Apple", use.item.thing.name);
            // Of the 12 apples, 10 go into the first use slot and 2 stay in the world item.
            Assert.Equal(10, use.Amount);
            Assert.True(apples != null);
            Assert.Equal(2, apples.Amount);

            // what went straight to the use slot is used from there
            Host.Execute("press Mouse0");
            // Pressing the left mouse button uses one apple from that use slot, from 10 to 9.
            Assert.Equal(9, use.Amount);
        }
    }
}
