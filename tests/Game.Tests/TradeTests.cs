/*
 * Tests trading, looting and how both are saved with their sector. Each test starts from a quiet
 * new game that runs for half a second. Travel puts the player just inside a border and waits
 * while it crosses into the next sector. GameScene.Current then refers to that sector's context,
 * so tests always go on with the context Travel returns. OpenWithE places the player above a
 * trader, box or body and turns it to face down before pressing E. Text and Held read the
 * resulting UI text and inventory amounts.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using Example.Scenes;
using InventoryEngine;
using UnityEngine;
using UnityEngine.UI;
using World;
using Xunit;

namespace Game.Tests
{
    public class TradeTests : GameTest
    {

        public TradeTests()
        {
            StartQuiet();
            Host.Execute("wait 0.5");
        }


        /// <summary>
        /// Puts the player on a border of the sector and lets it walk into the next one (it enters
        /// that one mirrored, so it must not reach into the border behind it).
        /// </summary>
        private static GameContext Travel(float x, float y)
        {
            // Callers pass a point 0.1 inside the east or west edge, or 0.4 inside the south edge.
            // The half-second wait has to be long enough for the crossing.
            GameScene.Current.PlayerTransform.position = new Vector3(x, y, 0);
            Host.Execute("wait 0.5");
            return GameScene.Current;
        }

        /// <summary>Puts the player above a point, facing down at it, and presses E.</summary>
        private static void OpenWithE(Vector2 below, float distance)
        {
            GameScene.Current.PlayerTransform.position = new Vector3(below.x, below.y + distance, 0);
            // A 0.02 s press of S only turns the player to face down before E is pressed.
            Host.Execute("hold S 0.02");
            Host.Execute("press E");
        }

        /// <summary>
        /// Single throws unless exactly one scene object has this exact name.
        /// </summary>
        private static GameObject Only(string name) => EngineLoop.SceneObjects.Single(go => go.name == name);

        private static string Text(string ui, string child = null)
        {
            GameObject go = Host.FindUi(ui);
            // Transform.Find also takes a path, such as "Item/Icon".
            if (child != null) go = go.transform.Find(child).gameObject;
            return go.GetComponent<Text>().text;
        }

        private static int Held(GameContext ctx, string thing) => ctx.Inventory.inventory.GetAmountOf(Assets.Thing(thing));

        [Fact]
        public void TradePointGeneratorMakesAStoneFloorTwoTradersAndFences()
        {
            // From the start sector (1, 1), the east border leads into (2, 1), where the traders
            // stand.
            GameContext ctx = Travel(WorldContent.WorldSize / 2 - 0.1f, 0);

            Assert.Equal((2, 1), (ctx.SectorController.XSectorPos, ctx.SectorController.YSectorPos));
            Assert.Equal(Vector3.zero, Only("Stone floor(Clone)").transform.position);
            Assert.Equal(Vector3.zero, Only("Resource trader(Clone)").transform.position);
            Assert.Equal(new Vector3(-3.5f, 0, 0), Only("Blueprints trader(Clone)").transform.position);
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Trader>().Length);
            // 6 above (a gate in the middle), 7 below, 3 on each side
            Assert.Equal(19, EngineLoop.SceneObjects.Count(go => go.name == "Fence(Clone)"));
        }

        [Fact]
        public void AnOfferIsExchangedForItsPriceAndSavedElseTheMessageSaysWhatIsMissing()
        {
            GameContext ctx = Travel(WorldContent.WorldSize / 2 - 0.1f, 0);
            // With 5 coins held, the first price reads as held against needed.
            ctx.Inventory.inventory.Add(Item.Create(Assets.Thing("Coin")), 5);
            OpenWithE(Vector2.zero, 1.5f);
            Assert.NotNull(Host.FindUi("Trader half(Clone)"));
            Assert.NotNull(Host.FindUi("Slot 1"));

            // Offer 1: 2 coins for 3 logs; the price shows what the player holds against it
            Host.Execute("click Offer 1");
            Assert.Equal("5/ 2", Text("Price 1", "Amount"));
            Assert.Equal("3", Text("Trade product 1", "Amount"));
            // The exchange takes 2 of the 5 coins and adds 3 logs, leaving 3 of each.
            Host.Execute("click Exchange");
            Assert.Equal(3, Held(ctx, "Coin"));
            Assert.Equal(3, Held(ctx, "Log"));
            // the next offer (4 bones for a coin) comes in
            Assert.Equal("Coin", Host.FindUi("Offer 3").transform.Find("Icon").GetComponent<Image>().sprite.name);

            Host.Execute("click Offer 3");
            // None of the 4 bones needed are held, so the exchange is refused with a message and
            // the 3 coins stay.
            Assert.Equal("0/ 4", Text("Price 1", "Amount"));
            Host.Execute("click Exchange");
            Assert.Equal("Not enough resources!", Text("Message 1"));
            Assert.Equal(3, Held(ctx, "Coin"));

            // Offer 1 is now 2 coins for 4 stones; no slot is left for them
            ctx.Inventory.inventory.Add(Item.Create(Assets.Thing("Stone")), 8 * 20);
            Host.Execute("click Offer 1");
            // With 160 stones added, the exchange fails on space and still takes no coins.
            Host.Execute("click Exchange");
            Assert.Equal("Your inventory is full!", Text("Message 1"));
            Assert.Equal(3, Held(ctx, "Coin"));

            // the offers are saved with the sector: away and back, the trader has the same ones
            string[] offers = Only("Resource trader(Clone)").GetComponent<Trader>().AvailableTradeOffers.Select(o => o.name).ToArray();
            Host.Execute("press Tab");
            // Going west back to (1, 1) and east again reloads (2, 1), so the trader's offers must
            // come from the sector's save.
            Travel(-WorldContent.WorldSize / 2 + 0.1f, 0);
            Travel(WorldContent.WorldSize / 2 - 0.1f, 0);
            Assert.Equal(new[] { "Offer stones", "Offer water", "Offer bones" }, offers);
            Assert.Equal(offers, Only("Resource trader(Clone)").GetComponent<Trader>().AvailableTradeOffers.Select(o => o.name));
        }

        [Fact]
        public void ALootObjectOpenedWithEGivesAClickedSlotIntoTheInventory()
        {
            GameContext ctx = Travel(0, -WorldContent.WorldSize / 2 + 0.4f);
            // Entering the town sector from the south gives 4 boxes. The one checked here stands
            // at (-10, 13.5).
            Assert.Equal(4, EngineLoop.SceneObjects.Count(go => go.name == "Box(Clone)"));
            // the box of the house in the upper left part of the dead town
            LootObject box = UnityEngine.Object.FindObjectsOfType<LootObject>().Single(l => l.transform.position == new Vector3(-10, 13.5f, 0));
            InventoryEngine.Slote first = box.Inventory.SloteAt(0);
            // The coin amount is rolled between 2 and 5, so it is recorded before the click and
            // compared after it.
            int coins = first.Amount;
            Assert.Equal("Coin", first.item.thing.name);
            Assert.InRange(coins, 2, 5);

            OpenWithE(box.transform.position, 1.4f);
            Assert.NotNull(Host.FindUi("Loot half(Clone)"));
            // A click moves the whole stack of the first loot slot into the main inventory and
            // empties the slot.
            Host.Execute("click Loot slot 1");
            Assert.True(first.IsEmpty);
            Assert.Equal(coins, Held(ctx, "Coin"));
        }

        [Fact]
        public void ALootObjectKeepsItsContentWhenThePlayerComesBack()
        {
            // Lists the first 5 slots of the sector's only box as "namexamount", or "-" when
            // empty, so two visits compare as one string.
            static string Content() => string.Join(",", Enumerable.Range(0, 5)
                .Select(i => Only("Box(Clone)").GetComponent<LootObject>().Inventory.SloteAt(i))
                .Select(s => s.IsEmpty ? "-" : s.item.thing.name + "x" + s.Amount));
            // Setting the first slot to 1 makes a change that only a save can bring back; it must
            // read "Coinx1".
            Only("Box(Clone)").GetComponent<LootObject>().Inventory.SloteAt(0).Amount = 1;
            string before = Content();

            // East into (2, 1) and back west into (1, 1), which is loaded again.
            Travel(WorldContent.WorldSize / 2 - 0.1f, 0);
            Travel(-WorldContent.WorldSize / 2 + 0.1f, 0);

            Assert.Equal((1, 1), (GameScene.Current.SectorController.XSectorPos, GameScene.Current.SectorController.YSectorPos));
            Assert.StartsWith("Coinx1,", before);
            Assert.Equal(before, Content());
        }

        [Fact]
        public void AnEmptiedDeadBodyTurnsToASkeletonWithBonesAndTheTownIsNotFurnishedAgain()
        {
            GameContext ctx = Travel(0, -WorldContent.WorldSize / 2 + 0.4f);
            // The body at (-11, 10.5) starts with the "dead body" sprite.
            LootObject body = UnityEngine.Object.FindObjectsOfType<LootObject>().Single(l => l.transform.position == new Vector3(-11, 10.5f, 0));
            SpriteRenderer renderer = body.GetComponent<SpriteRenderer>();
            Assert.Equal("dead body", renderer.sprite.name);

            OpenWithE(body.transform.position, 1.4f);
            // Taking both slots empties the body. The first slot held a rusty knife whose strength
            // is rolled between 35 and 80.
            Host.Execute("click Loot slot 1");
            Host.Execute("click Loot slot 2");

            Item knife = ctx.Inventory.inventory.SloteAt(0).item;
            Assert.Equal("Rusty knife", knife.thing.name);
            Assert.InRange(knife.MainProperty.Strength, 35, 80);
            // Once emptied, the body shows a skeleton and holds 2 to 4 bones, which appear in its
            // first loot slot.
            Assert.Equal("skeleton", renderer.sprite.name);
            Assert.InRange(body.Inventory.GetAmountOf(Assets.Thing("Bone")), 2, 4);
            Assert.Equal("Bone", Host.FindUi("Loot slot 1").transform.Find("Item/Icon").GetComponent<Image>().sprite.name);
            Host.Execute("press Escape");

            // Two more round trips, north and then back south. YSectorPos 2 shows that the player
            // ends in the town's sector.
            for (int visit = 2; visit <= 3; visit++)
            {
                Travel(0, WorldContent.WorldSize / 2 - 0.1f);
                Travel(0, -WorldContent.WorldSize / 2 + 0.4f);
            }
            Assert.Equal(2, GameScene.Current.SectorController.YSectorPos);
            foreach (string furniture in new[] { "Chair(Clone)", "Table(Clone)", "Box(Clone)", "Dead body(Clone)" })
            {
                // Each kind of furniture still counts 4, so no second set was added on return, and
                // the emptied body stays a skeleton.
                Assert.Equal(4, EngineLoop.SceneObjects.Count(go => go.name == furniture));
            }
            body = UnityEngine.Object.FindObjectsOfType<LootObject>().Single(l => l.transform.position == new Vector3(-11, 10.5f, 0));
            Assert.Equal("skeleton", body.GetComponent<SpriteRenderer>().sprite.name);
        }
    }
}
