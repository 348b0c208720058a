/*
 * Drives the game through the host's text commands, covering crafting from the player's menu,
 * building, fuelled and unfuelled craft stations, signs, blueprints and chests. Each test begins
 * with Play, which runs the shared quiet start and then clears generated clones and the inventory,
 * so every count a test checks starts from nothing. Give and Held work on the main inventory,
 * Craft plays the keys and clicks of the craft page, and Placed finds the one built clone of a
 * name. The save tests call SaveAll and then Play(false), which keeps the clones read back from
 * the save folder.
 */
using System;
using System.IO;
using System.Linq;
using BuildingsEngine;
using Crafting;
using Example;
using Example.Scenes;
using InventoryEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class CraftTests : GameTest
    {


        /// <summary>
        /// Read on each use, so it follows whichever game the last start opened.
        /// </summary>
        private static GameContext Ctx => GameScene.Current;

        /// <summary>The game, with the player at the origin; a new one without what the world generated but the floor.</summary>
        private void Play(bool newGame = true)
        {
            // After the shared quiet start, a new game removes each top-level clone except the
            // floor. A reloaded game (newGame false) keeps them, since they are what the save
            // brought back.
            StartQuiet();
            if (newGame)
            {
                // The loop walks a copy of the list, so it does not depend on whether Destroy
                // changes SceneObjects while the loop runs.
                foreach (GameObject go in EngineLoop.SceneObjects.ToArray())
                {
                    if (go.transform.parent == null && go.name.EndsWith("(Clone)") && go.name != "Grass floor(Clone)") UnityEngine.Object.Destroy(go);
                }
            }
            // The inventory is cleared only after half a second of play, so the counts start at
            // zero even for items handed out during that time.
            Host.Execute("wait 0.5");
            Ctx.Inventory.inventory.ClearAll();
        }

        /// <summary>
        /// Adds to the main inventory only, and the leftover that Add returns is ignored, so
        /// anything that does not fit is silently lost.
        /// </summary>
        private static void Give(string thing, int amount) => Ctx.Inventory.inventory.Add(Item.Create(Assets.Thing(thing)), amount);

        private static int Held(string thing) => Ctx.Inventory.inventory.GetAmountOf(Assets.Thing(thing));

        /// <summary>C, the recipe, the craft button; for a building, Q places it where the player faces.</summary>
        private static void Craft(string recipe, bool build = false)
        {
            Host.Execute("press C");
            Host.Execute("click " + recipe);
            Host.Execute("click Craft button");
            // With build set, the 0.1 s wait lets the placement ghost appear before Q, as the wall
            // test sees it after such a wait; Q then places the building.
            if (build)
            {
                Host.Execute("wait 0.1");
                Host.Execute("press Q");
            }
        }

        /// <summary>
        /// Single throws unless exactly one live clone of that name exists, so a test also fails
        /// when a build happened twice or not at all.
        /// </summary>
        private static T Placed<T>(string name) where T : Component =>
            EngineLoop.SceneObjects.Single(go => go != null && go.name == name + "(Clone)").GetComponent<T>();

        /// <summary>
        /// The host's text dump of the interface, which the tests search for labels, sprites, tints
        /// and slider values.
        /// </summary>
        private static string Screen() => Host.Execute("screen");

        [Fact]
        public void CraftingTakesTheIngredientsAndGivesTheProductOrSaysWhatIsMissing()
        {
            // With one stone, the brick craft fails and the stone is kept.
            Play();
            Give("Stone", 1);
            Craft("Stone brick");
            Assert.Contains("text=\"Not enough resources!\"", Screen());
            Assert.Equal(1, Held("Stone"));

            // 1 + 2 = 3 stones; the brick takes 2, leaving 1, and the page reads 1/2. The recipe
            // stays selected, so clicking the button alone crafts again.
            Give("Stone", 2);
            Host.Execute("click Craft button");
            Assert.Equal(1, Held("Stone"));
            Assert.Equal(1, Held("Stone brick"));
            Assert.Contains("text=\"1/2\"", Screen());

            // a product for the equipment goes into its slot
            Give("Berries", 2);
            Host.Execute("click Herbal bandage");
            Host.Execute("click Craft button");
            Assert.Equal(0, Held("Berries"));
            // The bandage skips the main inventory, takes both berries and lands in the first use
            // slot.
            Assert.Equal(Assets.Thing("Herbal bandage"), Ctx.Inventory.useslotesinventory.SloteAt(0).item.thing);

            // a full inventory keeps the ingredients
            for (int i = 0; i < Ctx.Inventory.inventory.Size; i++) Ctx.Inventory.inventory.SloteAt(i).SetItem(Item.Create(Assets.Thing("Stone")), 10);
            // Every main slot holds ten stones, so the brick has no room: the message shows and
            // the stone total stays at ten per slot.
            Host.Execute("click Stone brick");
            Host.Execute("click Craft button");
            Assert.Contains("text=\"Your inventory is full!\"", Screen());
            Assert.Equal(10 * Ctx.Inventory.inventory.Size, Held("Stone"));
        }

        [Fact]
        public void QPlacesAWallWhereItsGhostIsGreenAndTakesTheResources()
        {
            Play();
            Give("Stone", 3);
            Craft("Wall");
            // Craft alone doesn't press Q. After 0.1 s the ghost stands half a unit right of the
            // origin, green at alpha 0.4, and together with the place hint this marks the spot as
            // free.
            Host.Execute("wait 0.1");
            Assert.Contains("Wall layout(Clone) (0.5, 0) sprite=wall horizontal tint=(0.1, 1, 0.1) alpha=0.4", Screen());
            Assert.Contains("text=\"[Q] - place\"", Screen());
            Host.Execute("press Q");
            Wall wall = Placed<Wall>("Wall");
            Assert.Equal(new Vector3(0.5f, 0, 0), wall.transform.position);
            // The wall took two of the three stones.
            Assert.Equal(1, Held("Stone"));
            Assert.DoesNotContain("Wall layout", Screen());

            // C opens the craft page again at once; a ghost on the wall is red and Q builds nothing
            Give("Stone", 1);
            // One stone more makes two, enough for a second wall. The ghost lands on the first
            // wall's spot and is red, so Q places nothing and both stones stay.
            Craft("Wall", true);
            Assert.Contains("Wall layout(Clone) (0.5, 0) sprite=wall horizontal tint=(1, 0.1, 0.1) alpha=0.4", Screen());
            Assert.DoesNotContain("[Q] - place", Screen());
            Assert.Equal(2, Held("Stone"));
            Assert.Single(EngineLoop.SceneObjects, go => go.name == "Wall(Clone)");

            // Escape cancels the build; walls lose armor and vanish at 0
            Host.Execute("press Escape");
            Assert.DoesNotContain("Wall layout", Screen());
            // 60 damage is enough here for the wall to be gone within 0.1 s.
            wall.AddEartquakeDamage(60);
            Host.Execute("wait 0.1");
            Assert.True(wall == null);
        }

        [Fact]
        public void ACraftLineWithFuelAndAResourceGivesItsProductAfterTheCraftTime()
        {
            Play();
            Give("Stone", 2);
            // Two stones build the bonfire at once, since build is set.
            Craft("Bonfire", true);
            Bonfire bonfire = Placed<Bonfire>("Bonfire");
            Give("Stick", 1);
            Give("Apple", 2);
            // Holding E for 0.1 s opens the station, and the two clicks move the stick and the
            // apples out of the inventory into it.
            Host.Execute("hold E 0.1");
            Host.Execute("click Slot 1");
            Host.Execute("click Slot 2");
            Assert.Equal(0, Held("Stick") + Held("Apple"));
            Host.Execute("wait 1.5");
            string screen = Screen();
            // After 1.5 s the line shows 1 of 3 and the fuel 4 of 5, with animator state 1 and the
            // sound playing while the fire burns.
            Assert.Contains("Progress 3 slider=1/3", screen);
            Assert.Contains("Fuel slider=4/5", screen);
            Assert.Equal(1, bonfire.GetComponent<Animator>().GetInteger("state"));
            Assert.True(bonfire.GetComponent<AudioSource>().isPlaying);

            // By 3.5 s the first apple is baked and is taken from the third result slot.
            Host.Execute("wait 2");
            Host.Execute("click Result slot 3");
            Assert.Equal(1, Held("Baked apple"));

            // the fuel burns out: the second apple waits, and the fire goes out
            Host.Execute("wait 3");
            Assert.Equal(0, bonfire.GetComponent<Animator>().GetInteger("state"));
            Assert.Equal(0, bonfire.GetComponent<CraftLinesHandler>().ResultInventory.SloteAt(0).Amount);
            Assert.Equal(1, bonfire.GetComponent<CraftLinesHandler>().ResourceInventory.SloteAt(0).Amount);

            // a result slot holding another thing keeps the resource
            CraftLinesHandler handler = bonfire.GetComponent<CraftLinesHandler>();
            // With a stone in the result slot and a fresh stick as fuel, the apple is still there
            // 3.5 s later, because a baked apple would have nowhere to go.
            handler.ResultInventory.SloteAt(0).SetItem(Item.Create(Assets.Thing("Stone")), 1);
            handler.FuelInventory.Add(Item.Create(Assets.Thing("Stick")), 1);
            Host.Execute("wait 3.5");
            Assert.Equal(1, handler.ResourceInventory.SloteAt(0).Amount);
        }

        [Fact]
        public void ACraftStationKeepsItsFuelResourceAndProgressAcrossSaves()
        {
            Play();
            Give("Stone", 2);
            Craft("Bonfire", true);
            Give("Stick", 3);
            Give("Apple", 1);
            // Three sticks and one apple go in; after 1.5 s one stick has been taken to burn,
            // leaving two in the fuel slot.
            Host.Execute("hold E 0.1");
            Host.Execute("click Slot 1");
            Host.Execute("click Slot 2");
            Host.Execute("wait 1.5");
            CraftLinesHandler saved = Placed<CraftLinesHandler>("Bonfire");
            Assert.Equal(2, saved.FuelInventory.GetAmountOf(Assets.Thing("Stick")));
            (int fuel, int passed) = (saved.currentFuel, saved.CraftLinesInfo[0].TimeCraftPassed);

            // currentFuel and the line's elapsed time were read before SaveAll, so the load can be
            // compared with them exactly.
            Ctx.SaveSystem.SaveAll();
            Play(false);
            CraftLinesHandler loaded = Placed<CraftLinesHandler>("Bonfire");
            Assert.Equal(2, loaded.FuelInventory.GetAmountOf(Assets.Thing("Stick")));
            Assert.Equal(fuel, loaded.currentFuel);
            Assert.Equal(1, loaded.ResourceInventory.GetAmountOf(Assets.Thing("Apple")));
            Assert.Equal(passed, loaded.CraftLinesInfo[0].TimeCraftPassed);

            // a later session, with a line more than was saved, replays the seconds since the save
            Host.Execute("wait 1");
            Ctx.SaveSystem.SaveAll();
            // Over a second of real time passes between this save and the next start, and the load
            // has to replay that time.
            System.Threading.Thread.Sleep(1100);
            // Host.Start is used without the quiet start so the prefab can be changed before Play:
            // the bonfire now has two craft lines where the save holds one.
            Host.Start(folder);
            SceneKit.Set(Assets.Prefab("Bonfire").GetComponent<CraftLinesHandler>(), "linesCount", 2);
            Host.Execute("click Play");
            // The replayed seconds finish the saved apple even though the loaded station has more
            // lines than the save.
            Assert.Equal(1, Placed<CraftLinesHandler>("Bonfire").ResultInventory.GetAmountOf(Assets.Thing("Baked apple")));
        }

        [Fact]
        public void ACraftingTableCraftsThroughThePlayerAndAWorkbenchRunsWithoutFuel()
        {
            Play();
            Give("Stone", 5);
            Give("Stick", 1);
            Give("Log", 1);
            // Once the table is built, E opens it and its Craft button makes a brick from the
            // player's own stones; the page then reads 2/2.
            Craft("Crafting table", true);
            Host.Execute("hold E 0.1");
            Host.Execute("click Craft button");
            Assert.Equal(1, Held("Stone brick"));
            Assert.Contains("Amount text=\"2/2\"", Screen());
            Host.Execute("press Escape");

            // W moves the player first, so the workbench's ghost doesn't fall on the table's spot,
            // which would block the build as in the wall test.
            Host.Execute("press W");
            Craft("Workbench", true);
            Host.Execute("hold E 0.1");
            // No fuel is given, yet the item moved in by Slot 3 becomes two planks within 3.5 s.
            Host.Execute("click Slot 3");
            Host.Execute("wait 3.5");
            Host.Execute("click Result slot 2");
            Assert.Equal(2, Held("Plank"));
        }

        [Fact]
        public void ASimpleCraftLineCraftsItsRecipesProductFromTheRecipesAmount()
        {
            Play();
            // A line made by hand rather than from a prefab: its recipe list is set through
            // SceneKit, and its two one-slot inventories are assigned before it runs.
            SimpleCraftLine line = new GameObject("Line").AddComponent<SimpleCraftLine>();
            SceneKit.Set(line, "recipes", new[] { Assets.Recipes["Stone brick"], Assets.Recipes["Plank"] });
            line.resourceinventory = new Inventory<ThingEngine.ThingProperty>(1);
            line.resultinventory = new Inventory<ThingEngine.ThingProperty>(1);
            line.resourceinventory.Add(Item.Create(Assets.Thing("Stone")), 3);
            // Within 1.5 s, three stones become one stone and one brick, so a craft takes the
            // recipe's amount of two.
            Host.Execute("wait 1.5");
            Assert.Equal(1, line.resourceinventory.GetAmountOf(Assets.Thing("Stone")));
            Assert.Equal(1, line.resultinventory.GetAmountOf(Assets.Thing("Stone brick")));

            // a resource of no recipe crafts nothing; a result slot holding another thing keeps the resource
            line.resourceinventory.SloteAt(0).SetItem(Item.Create(Assets.Thing("Stick")), 2);
            Host.Execute("wait 1.5");
            Assert.Equal(2, line.resourceinventory.GetAmountOf(Assets.Thing("Stick")));
            // A log matches Plank, but the result slot still holds the brick, so 3.5 s later the
            // log is unused.
            line.resourceinventory.SloteAt(0).SetItem(Item.Create(Assets.Thing("Log")), 1);
            Host.Execute("wait 3.5");
            Assert.Equal(1, line.resourceinventory.GetAmountOf(Assets.Thing("Log")));
        }

        [Fact]
        public void ASignKeepsTheTextTypedIntoItAcrossSaves()
        {
            Play();
            Give("Stick", 1);
            Craft("Sign", true);
            // Typing before E opens the sign is refused with the host's message, so text gets in
            // only through the open field.
            Assert.Contains("no active editable input field", Host.Execute("type Sign text Hello"));
            Host.Execute("hold E 0.1");
            Host.Execute("type Sign text Hello there");
            Host.Execute("click Sign close");
            // Closing the sign gives input back to the player.
            Assert.False(Ctx.PCInput.FreezeInput);
            Assert.Contains("Sign text input=\"Hello there\"", Screen());

            Ctx.SaveSystem.SaveAll();
            Play(false);
            // contentField is read through SceneKit from the reloaded sign, which shows the text
            // came back from the save.
            Assert.Equal("Hello there", ((InputField)SceneKit.Get(Placed<Sign>("Sign"), "contentField")).text);
        }

        [Fact]
        public void ABlueprintOpensItsRecipeAndTheChestKeepsItsContentAcrossSaves()
        {
            Play();
            Give("Chest blueprint", 1);
            // Tab opens the inventory, Slot 1 moves the blueprint to the use slot, and Tab closes
            // it again. Mouse0 then uses the blueprint: it opens the Chest recipe and is used up.
            Host.Execute("press Tab");
            Host.Execute("click Slot 1");
            Host.Execute("press Tab");
            Host.Execute("press Mouse0");
            Assert.Contains(Assets.Recipes["Chest"], Ctx.Craft.openedrecipes);
            Assert.True(Ctx.Inventory.useslotesinventory.SloteAt(0).IsEmpty);

            Give("Stone", 3);
            Give("Stick", 1);
            Craft("Chest", true);
            Host.Execute("hold E 0.1");
            // Opening the chest and clicking Slot 1 moves the player's stone into the chest, which
            // then holds one.
            Host.Execute("click Slot 1");
            Assert.Equal(1, Placed<Chest>("Chest").inventory.GetAmountOf(Assets.Thing("Stone")));

            Ctx.SaveSystem.SaveAll();
            Play(false);
            // After the reload, both the opened recipe and the chest's content come from the save.
            Assert.Contains(Assets.Recipes["Chest"], Ctx.Craft.openedrecipes);
            Assert.Equal(1, Placed<Chest>("Chest").inventory.GetAmountOf(Assets.Thing("Stone")));
        }
    }
}
