// The host's stand-in for the Unity editor's assets: trading and looting. The trade point (a stone
// floor, fences and two traders with their offers) and the dead town (a wasteland floor and four
// town parts, each a house that SimpleHouseGenerator furnishes with furniture, a box and a dead
// body), each on its own sector; a box in the plain location; the trader's and the loot's halves
// of the inventory screen; the Things they trade and drop.
using GameGUI.Inventory;
using GameGUI.Trade;
using Recipes;
using SoundsEngine;
using ThingEngine;
using UnityEngine;
using UnityEngine.UI;
using World;
using World.Generation.LocalGenerators;
using World.Generation.LocationGenerators;

namespace Example.Scenes
{
    /// <summary>
    /// Create's steps depend on each other by name: the offers and loot name Things from
    /// CreateThings, LootObject looks up the "Loot half" prefab, Trader looks up "Trader half", and
    /// the dead town's furnishers look up the "Box" and "Dead body" prefabs that CreateLootObjects
    /// registers.
    /// </summary>
    public static class TradeContent
    {
        public const string TradePoint = "Trade point";
        public const string DeadTown = "Dead town";

        public static void Create()
        {
            // Runs first so that every Thing named by the offers, the loot tables and the dead
            // body is registered before it is looked up.
            CreateThings();
            // Must come before CreateLootObjects and CreateTradePoint, whose prefabs take the two
            // halves through Assets.Prefab.
            CreateHalves();
            CreateLootObjects();
            CreateTradePoint();
            // Runs after CreateLootObjects because each house's furnisher takes the "Box" and
            // "Dead body" prefabs.
            CreateDeadTown();

            // a box to loot near the start, in the plain location
            SceneKit.Append(Assets.Locations[WorldContent.PlainLocation], "natureObjectsData",
                new { prefabs = new[] { Assets.Prefab("Box") }, spawnChance = 100, objectType = "Grounded", minAmount = 1, maxAmount = 1 });

            // beside the start (1, 1): the trade point to the right, the dead town below
            Assets.MapRows[1][2] = TradePoint;
            // The first index is the row and the second the column: from the start (1, 1), [1][2]
            // moves one column right and [2][1] moves one row down.
            Assets.MapRows[2][1] = DeadTown;
        }

        // ------------------------------------------------------------ Things

        private static void CreateThings()
        {
            Assets.NewThing("Coin", 50, true);
            Assets.NewThing("Bone", 20, true);
            Assets.NewThing("Cloth", 10, true);
            Assets.NewThing("Scrap metal", 10, true);
            Assets.NewThing("Rusty knife", 1, false);
            Assets.NewThing("Canned food", 5, true, Assets.Property<Food>(new { hungaryvalue = 30 }));
            Assets.NewThing("Rope", 10, true);
            // Three Cloth make one Rope; Cloth and Rope are registered just above, and the recipe
            // itself must exist before the blueprint below can hold it.
            Recipe rope = Assets.NewRecipe<Recipe>("Rope", new { elements = new[] { Assets.Element("Cloth", 3) }, products = new[] { Assets.Element("Rope", 1) } }, false);
            // The blueprint Thing carries the Rope recipe in its Blueprint property's lockedrecipe
            // field.
            Assets.NewThing("Rope blueprint", 1, true, Assets.Property<Blueprint>(new { lockedrecipe = rope }));
        }

        /// <summary>A trade offer: a recipe whose elements are the price.</summary>
        private static Recipe Offer(string name, string price, int priceAmount, string product, int productAmount)
        {
            // Each offer is a recipe named "Offer " plus the given name, with one price element
            // and one product element. Offers run both ways: Offer("bones", "Bone", 4, "Coin", 1)
            // takes 4 Bone and gives 1 Coin.
            return Assets.NewRecipe<Recipe>("Offer " + name, new
            {
                elements = new[] { Assets.Element(price, priceAmount) },
                products = new[] { Assets.Element(product, productAmount) },
            }, false);
        }

        // ------------------------------------------------------------ the inventory screen's halves

        private static void CreateHalves()
        {
            // the trader's offers, the selected offer's price against what the player holds, its
            // products, and the exchange button
            GameObject trade = Assets.NewPrefab("Trader half", true);
            // Everything below is built as children of this prefab, so each clone of the half gets
            // its own slots, texts and button.
            TraderRightHalf half = trade.AddComponent<TraderRightHalf>();
            var offers = new OfferSlote[3];
            for (int i = 0; i < offers.Length; i++)
            {
                // Each offer slot is a UI object with an "Icon" image and an "Amount" text, wired
                // into the OfferSlote's image and amountT fields.
                GameObject offer = SceneKit.NewUi("Offer " + (i + 1), trade.transform);
                offers[i] = offer.AddComponent<OfferSlote>();
                SceneKit.Set(offers[i], "image", SceneKit.NewImage("Icon", offer.transform));
                SceneKit.Set(offers[i], "amountT", SceneKit.NewText("Amount", offer.transform));
            }
            Button exchange = SceneKit.NewButton("Exchange", trade.transform, "Exchange");
            // The call is a persistent listener, so a cloned half's button calls OnExchange on
            // that clone, not on the prefab.
            SceneKit.OnClick(exchange, half, nameof(TraderRightHalf.OnExchange));
            SceneKit.Set(half, "colorPallete", Assets.Colors);
            SceneKit.Set(half, "offerSlotes", offers);
            // Two price slots and two product slots are built, although each offer made by Offer
            // has one element of each.
            SceneKit.Set(half, "elementsSlotes", new[] { GuiScene.ItemAmount("Price 1", trade.transform), GuiScene.ItemAmount("Price 2", trade.transform) });
            SceneKit.Set(half, "resultsSlotes", new[] { GuiScene.ItemAmount("Trade product 1", trade.transform), GuiScene.ItemAmount("Trade product 2", trade.transform) });
            // NewButton put an Image with the shared button sprite on the button's own object;
            // that Image is the one handed over here.
            SceneKit.Set(half, "exchangeBtImg", exchange.GetComponent<Image>());

            // the content of a loot object
            GameObject loot = Assets.NewPrefab("Loot half", true);
            // Ten slot views make up the loot half; the SimpleInventoryHalf gets them as its
            // slotes array.
            var slots = new GameGUI.Inventory.Slote[10];
            for (int i = 0; i < slots.Length; i++) slots[i] = GuiScene.SloteView("Loot slot " + (i + 1), loot.transform);
            SceneKit.Set(loot.AddComponent<SimpleInventoryHalf>(), "slotes", slots);
        }

        // ------------------------------------------------------------ loot objects

        private static void CreateLootObjects()
        {
            // Each anonymous object becomes a lootItems element through SetList. The Box's rows
            // are 2 to 5 Coin at chance 100, 1 to 3 Cloth at 70 and 1 Canned food at 50.
            LootObject box = LootObject("Box", 0.8f, 0.8f, 5,
                new { thing = Assets.Thing("Coin"), minAmount = 2, maxAmount = 5, chance = 100 },
                new { thing = Assets.Thing("Cloth"), minAmount = 1, maxAmount = 3, chance = 70 },
                new { thing = Assets.Thing("Canned food"), minAmount = 1, maxAmount = 1, chance = 50 });

            // a dead body: emptied, it is a skeleton that holds bones
            LootObject body = LootObject("Dead body", 1.6f, 0.6f, 5,
                new { thing = Assets.Thing("Rusty knife"), minAmount = 1, maxAmount = 1, chance = 100 },
                new { thing = Assets.Thing("Scrap metal"), minAmount = 1, maxAmount = 2, chance = 60 });
            // DeadBody sits on the same object as the LootObject and its SpriteRenderer. It gets
            // the skeleton sprite and 2 to 4 Bone, the dead body's state once emptied.
            DeadBody dead = body.gameObject.AddComponent<DeadBody>();
            SceneKit.Set(dead, "lootObject", body);
            SceneKit.Set(dead, "myrenderer", body.GetComponent<SpriteRenderer>());
            SceneKit.Set(dead, "skeletonSprite", Assets.Sprite("skeleton", 51, 19));
            SceneKit.Set(dead, "bone", Assets.Thing("Bone"));
            SceneKit.Set(dead, "minBoneAmount", 2);
            SceneKit.Set(dead, "maxBoneAmount", 4);
        }

        /// <summary>
        /// Builds a world prefab with a sprite, a solid box of the given size and a world canvas
        /// whose text shows interaction info. It returns the LootObject component so callers can
        /// add more components to its object.
        /// </summary>
        private static LootObject LootObject(string name, float width, float height, int size, params object[] loot)
        {
            GameObject p = Assets.NewWorldPrefab(name);
            // Sprite pixels are the world size times 32: the dead body's 1.6 by 0.6 gives 51.2 by
            // 19.2, about the 51 by 19 skeleton sprite.
            SceneKit.NewRenderer(p, Assets.Sprite(name.ToLowerInvariant(), width * 32, height * 32), 2);
            SceneKit.NewBox(p, width, height);
            (GameObject canvas, Text text) = WorldContent.WorldCanvas(p);
            LootObject lootObject = p.AddComponent<LootObject>();
            SceneKit.Set(lootObject, "CanvasObject", canvas.transform);
            SceneKit.Set(lootObject, "InteractionInfoT", text);
            SceneKit.Set(lootObject, "SimpleInventoryRightHalfPrefab", Assets.Prefab("Loot half"));
            SceneKit.Set(lootObject, "InventorySize", size);
            // lootItems is an array or list field, so each anonymous spec is turned into an
            // element of its type, with fields named by the spec's properties.
            SceneKit.SetList(lootObject, "lootItems", loot);
            return lootObject;
        }

        // ------------------------------------------------------------ the trade point

        private static void CreateTradePoint()
        {
            // The stone floor's side is WorldSize plus 2, as a scale factor on a unit collider.
            GameObject floor = Floor("Stone floor", WorldContent.WorldSize + 2f);

            GameObject fence = Assets.NewWorldPrefab("Fence");
            // The 61.44 pixel width is the 1.92 unit box width times 32.
            SceneKit.NewRenderer(fence, Assets.Sprite("fence", 61.44f, 10), 1);
            SceneKit.NewBox(fence, 1.92f, 0.3f);

            GameObject resources = Trader("Resource trader",
                Offer("logs", "Coin", 2, "Log", 3),
                Offer("stones", "Coin", 2, "Stone", 4),
                Offer("water", "Coin", 3, "Water bottle", 2),
                Offer("bones", "Bone", 4, "Coin", 1),
                Offer("scrap", "Scrap metal", 3, "Coin", 2));
            GameObject blueprints = Trader("Blueprints trader",
                Offer("rope blueprint", "Coin", 5, "Rope blueprint", 1),
                Offer("canned food", "Coin", 2, "Canned food", 1));

            TradePointGenerator generator = Assets.New<TradePointGenerator>("Trade point generator");
            // The anonymous property names must match the generator's fields; "fence" takes its
            // name from the local variable.
            Assets.SetFields(generator, new { stoneFloor = floor, fence, resourceTraderPrefab = resources, blueprintsTraderPrefab = blueprints });
            Location(TradePoint, 2, floor, generator);
        }

        private static GameObject Trader(string name, params Recipe[] offers)
        {
            GameObject p = Assets.NewWorldPrefab(name);
            SceneKit.NewRenderer(p, Assets.Sprite(name.ToLowerInvariant()), 3);
            SceneKit.NewBox(p, 0.6f, 0.9f);
            (GameObject canvas, Text text) = WorldContent.WorldCanvas(p);
            Trader trader = p.AddComponent<Trader>();
            SceneKit.Set(trader, "rightHalfPrefab", Assets.Prefab("Trader half"));
            SceneKit.Set(trader, "mycanvas", canvas);
            SceneKit.Set(trader, "interactionInfoT", text);
            SceneKit.Set(trader, "tradeOffers", offers);
            return p;
        }

        // ------------------------------------------------------------ the dead town

        private static void CreateDeadTown()
        {
            GameObject floor = Floor("Wasteland floor", WorldContent.FloorSize);
            GameObject table = Furniture("Table", 1.2f, 0.8f);
            GameObject chair = Furniture("Chair", 0.5f, 0.5f);

            // DeadTownGenerator puts the parts at fixed places near the corners of a larger world;
            // each part's house lies towards the middle, inside this world's sector.
            Vector2[] parts = { new Vector2(-51, 50), new Vector2(44, 50), new Vector2(45, -50), new Vector2(-45, -50) };
            Vector2[] houses = { new Vector2(-12, 12), new Vector2(12, 12), new Vector2(12, -12), new Vector2(-12, -12) };
            var generator = Assets.New<DeadTownGenerator>("Dead town generator");
            for (int i = 0; i < parts.Length; i++)
            {
                GameObject part = Assets.NewWorldPrefab("Dead town part " + (i + 1));
                // The house's offset from its part's origin puts it at the wanted world spot: for
                // part 1, (-12, 12) minus (-51, 50) gives (39, -38).
                Vector2 local = houses[i] - parts[i];
                GameObject house = SceneKit.NewObject("House", part.transform, local.x, local.y);
                // Sorting order -50 draws the house above the floors, which use -100.
                SceneKit.NewRenderer(house, Assets.Sprite("ruined house", 256, 192), -50);
                // on the part's root, beside its SaveableEntity: a loaded part is not furnished again
                SimpleHouseGenerator furnisher = part.AddComponent<SimpleHouseGenerator>();
                // Point transforms are children of the house, so furniture and loot land at
                // offsets from it. For example, the table goes at (-1.5, 1) and the body at (1,
                // -1.5). Doors and sofas get empty arrays rather than unset fields.
                Assets.SetFields(furnisher, new
                {
                    TablesPoints = new[] { SceneKit.NewObject("Table point", house.transform, -1.5f, 1).transform },
                    LittleSitsPoints = new[] { SceneKit.NewObject("Chair point", house.transform, -1.5f, 2).transform },
                    LittleLootObjectsPoints = new[] { SceneKit.NewObject("Box point", house.transform, 2, 1.5f).transform },
                    LargeLootObjectsPoints = new[] { SceneKit.NewObject("Body point", house.transform, 1, -1.5f).transform },
                    DoorsPoints = new Transform[0], LargeSitsPoints = new Transform[0],
                    Tables = new[] { table }, Chairs = new[] { chair },
                    LittleLootObjects = new[] { Assets.Prefab("Box") }, LargeLootObjects = new[] { Assets.Prefab("Dead body") },
                    Doors = new GameObject[0], Sofas = new GameObject[0],
                    spawnChance = 100,
                });
                // The field name is built from the index, DeadTownPart1 to DeadTownPart4;
                // FindField throws ArgumentException for a name the generator lacks.
                SceneKit.Set(generator, "DeadTownPart" + (i + 1), part);
            }
            SceneKit.Set(generator, "wastelandFloorSize", WorldContent.FloorSize);
            SceneKit.Set(generator, "wastelandFloorPrefab", floor);
            Location(DeadTown, 3, floor, generator);
        }

        private static GameObject Furniture(string name, float width, float height)
        {
            GameObject p = Assets.NewWorldPrefab(name);
            // As with loot objects, sprite pixels are the world size times 32: a 1.2 by 0.8 table
            // gets 38.4 by 25.6.
            SceneKit.NewRenderer(p, Assets.Sprite(name.ToLowerInvariant(), width * 32, height * 32), 1);
            SceneKit.NewBox(p, width, height);
            return p;
        }

        // ------------------------------------------------------------ shared

        /// <summary>A floor of a side (not seen by the player's vision); steps on it sound like gravel.</summary>
        private static GameObject Floor(string name, float side)
        {
            GameObject p = Assets.NewWorldPrefab(name);
            // The collider below is 1 by 1, so the scale alone sets the floor's world size: a side
            // of 10 gives a 10 by 10 trigger.
            p.transform.localScale = new Vector3(side, side, 1);
            // The Ignore Raycast layer keeps the floor out of what the player's vision detects.
            p.layer = Layers.IgnoreRaycast;
            SceneKit.NewRenderer(p, Assets.Sprite(name.ToLowerInvariant()), -100);
            SceneKit.NewBox(p, 1, 1, true);
            SoundSurface surface = p.AddComponent<SoundSurface>();
            SceneKit.Set(surface, "stepsSound", Assets.Clip("steps on gravel", 0.5f));
            SceneKit.Set(surface, "priority", 0);
            return p;
        }

        /// <summary>A location whose generation its generator overrides.</summary>
        private static void Location(string name, int id, GameObject floor, LocationGenerator generator)
        {
            // Location names are lowercased to name their assets: "Dead town" asks for "dead town
            // map tile", "dead town day" and "dead town night".
            Assets.NewLocation(name, id, new
            {
                floorObject = floor,
                floorObjectSize = WorldContent.FloorSize,
                mapTile = Assets.Sprite(name.ToLowerInvariant() + " map tile"),
                dayEnvironmentSounds = new[] { Assets.Clip(name.ToLowerInvariant() + " day", 60) },
                nightEnvironmentSounds = new[] { Assets.Clip(name.ToLowerInvariant() + " night", 60) },
                overrideLocationGeneration = true,
                locationGenerator = generator,
            });
        }
    }
}
