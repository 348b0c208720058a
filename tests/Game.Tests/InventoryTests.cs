/*
 * Covers the player's inventory in play and its types on their own: eating, wearing and throwing
 * out, the worn look on the character, the pocket's extra slots, stacking and counts, destroying
 * items from shared stacks, serialized data, and indicators with their rules. Play, Give and Text
 * are internal, so the effects tests reuse them. The tests of bare types call only Host.Start
 * before reading Assets, without clicking Play.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Example;
using Example.Scenes;
using InventoryEngine;
using PlayerSystems.InventorySystem;
using ThingEngine;
using UnityEngine;
using UnityEngine.UI;
using VitalStatsEngine;
using World;
using Xunit;

namespace Game.Tests
{
    public class InventoryTests : GameTest
    {


        /// <summary>
        /// Runs the quiet start, then one second of play, and returns the scene's context.
        /// </summary>
        internal static GameContext Play(GameTest test)
        {
            test.StartQuiet();
            Host.Execute("wait 1");
            return GameScene.Current;
        }

        internal static void Give(GameContext ctx, string thing, int amount)
        {
            ctx.Inventory.inventory.Add(Item.Create(Assets.Thing(thing)), amount);
        }

        /// <summary>
        /// Text of the named UI label; FindUi must find it, or the call throws.
        /// </summary>
        internal static string Text(string name) => Host.FindUi(name).GetComponent<Text>().text;

        [Fact]
        public void EatWearThrowOutAndGetHungryAndThirsty()
        {
            GameContext ctx = Play(this);
            PlayerInventory inventory = ctx.Inventory;
            EntityStats stats = ctx.Stats;
            float hunger = stats.Hungary.Value, thirst = stats.Thirst.Value;
            // A minute of play costs 2 hunger and 3 thirst.
            Host.Execute("wait 60");
            Assert.Equal(hunger - 2, stats.Hungary.Value);
            Assert.Equal(thirst - 3, stats.Thirst.Value);

            Give(ctx, "Apple", 3);
            Give(ctx, "Jacket", 1);
            stats.Hungary.Value = 50;
            Host.Execute("press Tab");
            Assert.Equal("Inventory", ctx.Menu.CurrentPage);
            // With the inventory open, clicking a main slot moves the three apples to the first
            // use slot. Mouse0 eats one: hunger goes from 50 to 65, two apples remain, and the
            // label follows.
            Host.Execute("click Slot 1");
            Slote use = inventory.useslotesinventory.SloteAt(0);
            Assert.Equal(3, use.Amount);
            Host.Execute("press Mouse0");
            Assert.Equal(65, stats.Hungary.Value);
            Assert.Equal(2, use.Amount);
            Assert.Equal("65", Text("Hunger value"));

            // Clicking the jacket wears it for 20 armor, and the shirt worn before takes the
            // jacket's slot. Clicking the body slot takes the jacket off again, setting armor to
            // 0, and the jacket returns to the first slot, which the apples left free.
            Host.Execute("click Slot 2");
            Assert.Equal("20", Text("Armor"));
            Assert.Equal("Shirt", inventory.inventory.SloteAt(1).item.thing.name);
            Host.Execute("click Body slot");
            Assert.Equal("0", Text("Armor"));
            Assert.Equal(0, stats.Armor.Value);

            Host.Execute("hover Slot 1");
            Host.Execute("press X");
            Assert.True(inventory.inventory.SloteAt(0).IsEmpty);
            WorldItem thrown = Object.FindObjectsOfType<WorldItem>().Single(w => w.GetItem()?.thing.name == "Jacket");
            // The thrown jacket lies two units below the player, who stands at the origin.
            Assert.Equal(new Vector3(0, -2, 0), thrown.transform.position);

            // the inventory closed and opened again: the same slot hovered anew throws out again
            Give(ctx, "Jacket", 1);
            // Two Tabs close and reopen the inventory before the slot is hovered again; the second
            // X puts a second jacket in the world.
            Host.Execute("press Tab");
            Host.Execute("press Tab");
            Host.Execute("hover Slot 1");
            Host.Execute("press X");
            Assert.Equal(2, Object.FindObjectsOfType<WorldItem>().Count(w => w.GetItem()?.thing.name == "Jacket"));
        }

        [Fact]
        public void TheOutlookShowsTheWornThingsAndRespawnMakesThePlayerNaked()
        {
            // Sprite name of the first object with that part name that has a SpriteRenderer, or
            // null when it shows no sprite.
            static string Outlook(string part) => EngineLoop.SceneObjects.First(o => o.name == part && o.GetComponent<SpriteRenderer>() != null)
                .GetComponent<SpriteRenderer>().sprite?.name;
            GameContext ctx = Play(this);
            Give(ctx, "Jacket", 1);
            Give(ctx, "Backpack", 1);
            Assert.Equal("shirt worn", Outlook("Body"));
            Host.Execute("press Tab");
            Host.Execute("click Slot 1");
            Host.Execute("click Slot 2");
            // The worn jacket shows on the body and right hand, and the backpack on the pocket.
            // Taking the jacket off bares the body and hands, while the cap still shows on the
            // head.
            Assert.Equal(("jacket worn", "jacket hand", "backpack worn"), (Outlook("Body"), Outlook("Right hand"), Outlook("Pocket")));
            Host.Execute("click Body slot");
            Assert.Equal(("naked body", "naked hand", "cap worn"), (Outlook("Body"), Outlook("Left hand"), Outlook("Head")));
            Host.Execute("press Tab");

            // 500 damage kills. After respawn every part shows its naked sprite and the pocket
            // shows none, so the cap and shirt worn at the start are gone too.
            ctx.Damage.AddPhysicsDamage(500, ctx.Player);
            Host.Execute("wait 0.1");
            Host.Execute("click Respawn");
            Assert.Equal(("naked head", "naked body", "naked foot", null), (Outlook("Head"), Outlook("Body"), Outlook("Right boot"), Outlook("Pocket")));
        }

        [Fact]
        public void APocketAddsSlotsAndStaysOnWhileTheyHoldItems()
        {
            GameContext ctx = Play(this);
            Inventory<ThingProperty> main = ctx.Inventory.inventory;
            Give(ctx, "Helmet", 8);
            Give(ctx, "Backpack", 1);
            Host.Execute("press Tab");
            // Each helmet takes a slot of its own, so the backpack lands in Slot 9. Wearing it
            // takes the main inventory from 10 to 15 slots.
            Host.Execute("click Slot 9");
            Assert.Equal(15, main.Size);
            Give(ctx, "Helmet", 3);
            // With 11 helmets the extra slots are in use, so the pocket can't come off and the
            // size stays at 15.
            Host.Execute("click Pocket slot");
            Assert.Equal("Your pocket is not empty!", Text("Message 1"));
            Assert.Equal(15, main.Size);

            // Two fewer helmets leave nine, which fit the 10 slots together with the backpack, so
            // the pocket now comes off into the inventory.
            main.Remove(Assets.Thing("Helmet"), 2);
            Host.Execute("click Pocket slot");
            Assert.Equal(10, main.Size);
            Assert.Equal(1, main.GetAmountOf(Assets.Thing("Backpack")));
        }

        [Fact]
        public void AddStacksUpToTheSlotSizeAndTheCountsFollow()
        {
            Host.Start(folder);
            Thing apple = Assets.Thing("Apple"), stone = Assets.Thing("Stone");
            var inventory = new Inventory<ThingProperty>(2);
            // Add returns what didn't fit. Apples stack to 10 a slot: 4 + 21 = 25 against room for
            // 20 leaves 5.
            Assert.Equal(0, inventory.Add(Item.Create(apple), 4));
            Assert.Equal(5, inventory.Add(Item.Create(apple), 21));
            Assert.Equal(10, inventory.SloteAt(0).Amount);
            Assert.Equal(10, inventory.SloteAt(1).Amount);
            // A stone is not Usable, so the use inventory refuses it and returns the whole amount.
            Assert.Equal(1, new Inventory<Usable>(1).Add(Item.Create(stone), 1));

            // 20 - 13 leaves 7, all of them in the first slot.
            inventory.Remove(apple, 13);
            Assert.Equal(7, inventory.GetAmountOf(apple));
            Assert.True(inventory.SloteAt(1).IsEmpty);
            Assert.True(inventory.Contains(apple, 7));
            Assert.False(inventory.Contains(apple, 8));
            // Three more apples fill the first slot to 10 and leave the second free for the 20
            // stones; a fourth apple would need the second slot too.
            Assert.True(inventory.CanAdd(new Dictionary<Thing, int> { { apple, 3 }, { stone, 20 } }));
            Assert.False(inventory.CanAdd(new Dictionary<Thing, int> { { apple, 4 }, { stone, 20 } }));
        }

        [Fact]
        public void SaveDataReadsBackAndDestroyItemKeepsTheRestOfTheStack()
        {
            Host.Start(folder);
            var inventory = new Inventory<ThingProperty>(3);
            Item apple = Item.Create(Assets.Thing("Apple"));
            inventory.Add(apple, 3);
            inventory.Add(Item.Create(Assets.Thing("Jacket")), 1);
            // DestroyItem takes one from the stack holding the item; the same item object stays in
            // the slot with 2 left.
            apple.DestroyItem();
            Assert.Same(apple, inventory.SloteAt(0).item);
            Assert.Equal(2, inventory.SloteAt(0).Amount);

            // a stack split with the use slot, either way, is used up from the use slot
            var use = new Inventory<Usable>(1);
            // The same Item sits in both inventories. Whichever was filled first, DestroyItem
            // takes from the use slot, emptying it while the main slot keeps its one.
            use.Add(apple, 1);
            inventory.SloteAt(0).Amount = 1;
            apple.DestroyItem();
            Assert.True(use.SloteAt(0).IsEmpty);
            use.SloteAt(0).SetItem(apple, 2);
            inventory.SloteAt(0).SetItem(null, 0);
            inventory.Add(apple, 1);
            use.SloteAt(0).Amount = 1;
            apple.DestroyItem();
            Assert.True(use.SloteAt(0).IsEmpty);
            Assert.Equal(1, inventory.SloteAt(0).Amount);

            var stream = new MemoryStream();
            // The data survives a round trip through BinaryFormatter. Loading it resizes a
            // one-slot inventory to the saved three, with each stack back in its slot.
            new BinaryFormatter().Serialize(stream, inventory.GetSerializedData());
            stream.Position = 0;
            var loaded = new Inventory<ThingProperty>(1);
            loaded.SetSerializedData(new BinaryFormatter().Deserialize(stream));
            Assert.Equal(3, loaded.Size);
            Assert.Equal(1, loaded.GetAmountOf(Assets.Thing("Apple")));
            Assert.Same(Assets.Thing("Jacket"), loaded.SloteAt(1).item.thing);
            Assert.True(loaded.SloteAt(2).IsEmpty);
        }

        [Fact]
        public void IndicatorsClampTellRealChangesAndFollowTheirRules()
        {
            var indicator = new Indicator("x", 10);
            var told = new List<float>();
            indicator.OnValueChangedEvent += (i, value) => told.Add(value);
            // Only real changes are told. 15 is clamped and tells nothing, since it leaves the
            // value where it was; -3 becomes 0, 0 repeats it, and 9 changes it, so the list holds
            // 0 and 9.
            indicator.Value = 15;
            indicator.Value = -3;
            indicator.Value = 0;
            indicator.Value = 9;
            Assert.Equal(new[] { 0f, 9f }, told);

            Play(this);
            // The rule moves the value by -2 each second: 9 - 3 × 2 = 3 after 3.1 s of play. Once
            // removed, it leaves 3 unchanged.
            var rule = new SimpleStatRule(1, -2f);
            indicator.AddStatRule(rule);
            Host.Execute("wait 3.1");
            Assert.Equal(3, indicator.Value);
            indicator.RemoveStatRule(rule);
            Host.Execute("wait 2");
            Assert.Equal(3, indicator.Value);
        }
    }
}
