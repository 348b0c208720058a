/*
 * Tests sector generation, mob spawning, saving and loading, and travel between sectors on a game
 * started through Play. Play starts the host on the save folder and adds a log handler that
 * collects every message but plain Log into warnings. It then empties the plain location's mob
 * table and runs an optional edit of the assets before clicking Play, so each test sees only its
 * own test mobs and location changes. Named and Sector read the loaded scene. Sector turns the
 * saved world objects into name-and-position strings, sorted by ordinal comparison, so two visits
 * of a sector compare as equal lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Database.Locations;
using ErrorHandling;
using Example;
using Example.Scenes;
using SaveLoadEngine;
using UnityEngine;
using World;
using World.Nature;
using Xunit;

namespace Game.Tests
{
    /// <summary>Generation of a sector, its mobs, save and load, travel between sectors.</summary>
    public class WorldTests : GameTest
    {
        /// <summary>
        /// Filled by the handler that Play adds. Tests assert it is empty, or that it holds exactly
        /// the one expected message.
        /// </summary>
        private readonly List<string> warnings = new List<string>();

        public override void Dispose()
        {
            EngineLoop.Reset();
            base.Dispose();
        }

        /// <summary>Starts the game on the save folder; <paramref name="content"/> edits the assets before Play.</summary>
        private GameContext Play(Action content = null)
        {
            Host.Start(folder);
            // Warnings, errors, asserts and exceptions are collected; plain Log messages are
            // ignored.
            Application.logMessageReceived += (text, trace, type) => { if (type != LogType.Log) warnings.Add(text); };
            SceneKit.Set(Assets.Locations[WorldContent.PlainLocation], "mobsData", new MobData[0]); // only the test mobs
            // The edit runs after the mob table is emptied and before Play, so the mobs it adds
            // are kept and generation reads the edited assets.
            content?.Invoke();
            Host.Execute("click Play");
            return GameScene.Current;
        }

        /// <summary>A mob prefab made here (a saveable world object) added to the plain location.</summary>
        private static GameObject AddTestMob(MobData.MobType type, int start, int max)
        {
            GameObject mob = Assets.NewWorldPrefab("Test mob " + type);
            // Registers the prefab among the world objects under its saveable ID and a
            // "Prefabs/World/" path. int.Parse throws if the ID is not a number.
            SceneKit.Append(Assets.WorldObjects, "assetsData", new { id = int.Parse(mob.GetComponent<SaveableEntity>().ID), path = "Prefabs/World/" + mob.name });
            // A spawn time of 1 and DayAndNight let the mob spawn at any time of day. startAmount
            // and maxAmount set the generated count and the upper limit.
            SceneKit.Append(Assets.Locations[WorldContent.PlainLocation], "mobsData", new
            {
                prefab = mob, saveableMobEntity = mob.GetComponent<SaveableEntity>(), mobType = type,
                maxAmount = max, startAmount = start, spawnTime = 1, dayPart = MobData.SpawnDayPart.DayAndNight,
            });
            return mob;
        }

        /// <summary>
        /// Only root objects count, and names match by prefix, so "Test mob" finds every test mob
        /// type.
        /// </summary>
        private static List<GameObject> Named(string prefix) =>
            EngineLoop.SceneObjects.Where(go => go.transform.parent == null && go.name.StartsWith(prefix)).ToList();

        /// <summary>The sector's saved objects (not the player), by name and place.</summary>
        private static List<string> Sector() => EngineLoop.SceneObjects
            .Where(go => go.transform.parent == null && go.GetComponent<SaveableEntity>() != null
                && SceneKit.Get(go.GetComponent<SaveableEntity>(), "EntityType").ToString() == "World")
            .Select(go => go.name + " " + go.transform.position.x.ToString("0.00") + " " + go.transform.position.y.ToString("0.00"))
            .OrderBy(s => s, StringComparer.Ordinal).ToList();

        /// <summary>
        /// Both bounds are inclusive, so a point exactly on the edge counts as inside.
        /// </summary>
        private static bool InWorld(Vector3 p) => Mathf.Abs(p.x) <= WorldContent.WorldSize / 2 && Mathf.Abs(p.y) <= WorldContent.WorldSize / 2;

        [Fact]
        public void NewGameGeneratesThePlainSectorWithinTheWorld()
        {
            GameContext ctx = Play(() => { AddTestMob(MobData.MobType.Grounded, 3, 3); AddTestMob(MobData.MobType.Lake, 3, 3); });
            Host.Execute("wait 0.1");

            // A ring one tile wide around 3 x 3 tiles gives 5 x 5 = 25.
            Assert.Equal(25, Named("Grass floor").Count); // 3 x 3 tiles and the ring around them
            Lake lake = Assert.Single(Named("Lake")).GetComponent<Lake>();
            // The lakes map must hold this very lake at the tile its own position maps to.
            Vector2Int tile = ctx.WorldGenerator.CalculateLakesMapPosition(lake.transform.position);
            Assert.Same(lake, ctx.WorldData.LoadedLocationData.LakesMap.GetElement(tile.x, tile.y));

            List<GameObject> nature = Named("Tree").Concat(Named("Berry bush")).Concat(Named("Stone pile")).ToList();
            List<GameObject> items = Named("WorldItem");
            Assert.InRange(nature.Count, 8, 13);
            LocationData plain = Assets.Locations[WorldContent.PlainLocation];
            // Lower bound: the minimums of the items whose SpawnChance is 100, summed, times the
            // multiplier. Upper bound: all maximums summed, times the multiplier.
            Assert.InRange(items.Count, plain.ItemsData.Where(d => d.SpawnChance == 100).Sum(d => d.MinAmount) * plain.ObjectsAmountMultiplier,
                plain.ItemsData.Sum(d => d.MaxAmount) * plain.ObjectsAmountMultiplier);
            Assert.Contains(items, i => i.GetComponent<WorldItem>().GetItem().thing.Name == "Water bottle");
            List<GameObject> mobs = Named("Test mob Grounded"); // a place in the player's dead zone is skipped
            // Three are asked for, but a place within 7 of the origin on both axes is skipped. So
            // 1 to 3 appear, and the loaded mob data records that count.
            Assert.InRange(mobs.Count, 1, 3);
            Assert.Equal(mobs.Count, ctx.WorldData.LoadedLocationData.LoadedMobsData[0].Amount);
            Assert.All(mobs, m => Assert.False(Mathf.Abs(m.transform.position.x) <= 7 && Mathf.Abs(m.transform.position.y) <= 7, "in the player's dead zone"));
            // Everything placed must lie inside the world and outside the box of half-size 4 by 3
            // around the lake's centre.
            foreach (GameObject go in nature.Concat(items).Concat(mobs))
            {
                Vector3 p = go.transform.position - lake.transform.position;
                Assert.True(InWorld(go.transform.position), go.name + " out of the world");
                Assert.False(Mathf.Abs(p.x) < 4 && Mathf.Abs(p.y) < 3, go.name + " in the lake");
            }
            List<GameObject> fish = Named("Test mob Lake");
            Assert.NotEmpty(fish);
            foreach (GameObject f in fish)
            {
                // Each lake mob must lie within 3 by 2 of the lake's centre.
                Vector3 p = f.transform.position - lake.transform.position;
                Assert.True(Mathf.Abs(p.x) <= 3 && Mathf.Abs(p.y) <= 2, "the lake mob is not in the lake");
            }
            Assert.Empty(warnings);
        }

        [Fact]
        public void MobsRespawnWhenTheDayStartsAndAfterOneDies()
        {
            GameObject prefab = null;
            GameContext ctx = Play(() => prefab = AddTestMob(MobData.MobType.Grounded, 0, 2));
            // No spawn place falls within 7 of the player here, so none is skipped.
            ctx.PlayerTransform.position = new Vector3(1000, 1000); // no place is in the player's dead zone
            Assert.Empty(Named("Test mob"));
            Host.Execute("wait 2.5"); // the day started: one more each spawn time up to the maximum
            List<GameObject> mobs = Named("Test mob");
            // Starting from 0 with an upper limit of 2, two are present after 2.5 s.
            Assert.Equal(2, mobs.Count);

            // Destroying the mob and calling DeleteMob leaves one mob half a second later. After
            // one more second the count is back at 2.
            UnityEngine.Object.Destroy(mobs[0]); // as Mob.Death does
            ctx.MobSpawner.DeleteMob(prefab.GetComponent<SaveableEntity>().ID);
            Host.Execute("wait 0.5");
            Assert.Single(Named("Test mob"));
            Host.Execute("wait 1");
            Assert.Equal(2, Named("Test mob").Count);

            // a mob that another component adds counts toward the maximum
            string id = prefab.GetComponent<SaveableEntity>().ID;
            ctx.MobSpawner.DeleteMob(id);
            // DeleteMob brings the count down to 1, so AddMob reaches the limit of 2 and returns
            // true; a second call would pass the limit and returns false.
            Assert.True(ctx.MobSpawner.AddMob(id));
            Assert.False(ctx.MobSpawner.AddMob(id));
        }

        [Fact]
        public void LakeMobsAndItemsWhereNoLakeWasRolled()
        {
            Play(() =>
            {
                LocationData plain = Assets.Locations[WorldContent.PlainLocation];
                // minAmount and maxAmount of 0 roll no lake.
                SceneKit.SetList(plain, "lakesData", new { prefabs = new List<GameObject> { Assets.Prefab("Lake") }, minAmount = 0, maxAmount = 0 });
                // Two apples of the Lake type and two stones of the Mixed type.
                SceneKit.SetList(plain, "itemsData",
                    new { thing = Assets.Thing("Apple"), objectType = ItemData.ObjectType.Lake, minAmount = 2, maxAmount = 2 },
                    new { thing = Assets.Thing("Stone"), objectType = ItemData.ObjectType.Mixed, minAmount = 2, maxAmount = 2 });
                AddTestMob(MobData.MobType.Lake, 3, 3);
                AddTestMob(MobData.MobType.Mixed, 3, 3);
            });
            Assert.Empty(Named("Lake"));
            List<GameObject> items = Named("WorldItem"); // a lake item has no place without a lake
            Assert.Equal(2, items.Count + GameScene.Current.Inventory.inventory.GetAmountOf(Assets.Thing("Stone"))); // one may lie where the player stands
            Assert.All(items, i => Assert.Equal("Stone", i.GetComponent<WorldItem>().GetItem().thing.Name));
            // Lake and mixed mobs are still placed even though no lake exists.
            Assert.NotEmpty(Named("Test mob Lake"));
            Assert.NotEmpty(Named("Test mob Mixed"));
            Assert.Empty(warnings);
        }

        [Fact]
        public void MobsArePlacedInAnOverriddenLocationWithAnEmptyLakesTable()
        {
            Play(() =>
            {
                // With overriding on and no generator set, no floor is generated and exactly one
                // warning is logged, yet mobs are still placed.
                SceneKit.Set(Assets.Locations[WorldContent.PlainLocation], "overrideLocationGeneration", true);
                AddTestMob(MobData.MobType.Lake, 3, 3);
                AddTestMob(MobData.MobType.Grounded, 3, 3);
            });
            Assert.Empty(Named("Grass floor"));
            Assert.NotEmpty(Named("Test mob Lake"));
            Assert.NotEmpty(Named("Test mob Grounded"));
            Assert.Equal("Cannot generate location because overriden generator is null!", Assert.Single(warnings));
        }

        [Fact]
        public void ANullPrefabInTheLocationGivesAnErrorObjectAndAWarning()
        {
            // One grounded nature entry, amount 1, whose only prefab is null.
            Play(() => SceneKit.Append(Assets.Locations[WorldContent.PlainLocation], "natureObjectsData",
                new { prefabs = new List<GameObject> { null }, objectType = NatureObjectData.ObjectType.Grounded, minAmount = 1, maxAmount = 1 }));

            // An ErrorObject labelled "Nature object prefab" takes the null prefab's place inside
            // the world, and exactly one warning is logged.
            ErrorObject error = Assert.Single(Named("ErrorObject")).GetComponent<ErrorObject>();
            Assert.Equal("Nature object prefab", error.text);
            Assert.True(InWorld(error.transform.position));
            Assert.Equal("Nature object prefab is null! Cannot create instance!", Assert.Single(warnings));
        }

        [Fact]
        public void WalkingAcrossABorderAndBackFindsTheFirstSectorAsItWasLeft()
        {
            GameContext ctx = Play(() => AddTestMob(MobData.MobType.Grounded, 2, 2));
            GameObject stick = Named("WorldItem").First(i => i.GetComponent<WorldItem>().GetItem().thing.Name == "Stick");
            // Destroys the other items within 2.5 of the crossing point, keeping the stick.
            foreach (GameObject near in Named("WorldItem").Where(i => i != stick && Vector2.Distance(i.transform.position, new Vector2(29.6f, 0.5f)) < 2.5f))
            {
                UnityEngine.Object.Destroy(near); // nothing to pick up on the way back
            }
            // Standing on the stick for 0.1 s picks it up.
            ctx.PlayerTransform.position = stick.transform.position;
            Host.Execute("wait 0.1");
            int sticks = ctx.Inventory.inventory.GetAmountOf(Assets.Thing("Stick")); // another stick may lie beside it
            Assert.True(sticks >= 1);
            // An amount of 3 marks the sector with a state that only its save can bring back.
            Named("WorldItem").First().GetComponent<WorldItem>().Amount = 3;
            // (29.6, 0.5) lies just inside the east border. The sector's objects and the mob count
            // are recorded there.
            ctx.PlayerTransform.position = new Vector3(29.6f, 0.5f);
            Host.Execute("wait 0.1");
            List<string> first = Sector();
            int mobs = Named("Test mob").Count;

            // A tenth of a second east crosses into (2, 1). The player appears mirrored near the
            // west edge, x between -29.9 and -29.2, at the same y, and that sector's objects
            // differ.
            Host.Execute("hold D 0.1");
            ctx = GameScene.Current;
            Assert.Equal((2, 1), (ctx.SectorController.XSectorPos, ctx.SectorController.YSectorPos));
            Assert.InRange(ctx.PlayerTransform.position.x, -29.9f, -29.2f);
            Assert.Equal(0.5f, ctx.PlayerTransform.position.y, 2);
            Assert.NotEqual(first, Sector());

            // Walking west returns to (1, 1) near its east edge. The sticks, the sorted object
            // list, the stack of 3 and the mob count are as left, and the lake is back in the
            // lakes map.
            Host.Execute("hold A 0.3");
            Host.Execute("wait 0.1");
            ctx = GameScene.Current;
            Assert.Equal((1, 1), (ctx.SectorController.XSectorPos, ctx.SectorController.YSectorPos));
            Assert.InRange(ctx.PlayerTransform.position.x, 28.5f, 29.9f);
            Assert.Equal(sticks, ctx.Inventory.inventory.GetAmountOf(Assets.Thing("Stick")));
            Assert.Equal(first, Sector());
            Assert.Equal(3, Named("WorldItem").Max(i => i.GetComponent<WorldItem>().Amount));
            Assert.Equal(mobs, Assert.Single(ctx.WorldData.LoadedLocationData.LoadedMobsData).Amount);
            Lake lake = Assert.Single(Named("Lake")).GetComponent<Lake>();
            Vector2Int tile = ctx.WorldGenerator.CalculateLakesMapPosition(lake.transform.position);
            Assert.Same(lake, ctx.WorldData.LoadedLocationData.LakesMap.GetElement(tile.x, tile.y));
            Assert.Empty(warnings);
        }

        [Fact]
        public void ANewGameSceneReadsTheGeneralSavedOnArrivalInASector()
        {
            // Walking north from y 29.4 enters (1, 0). The second Play starts a new host on the
            // same folder and must load that sector with x kept at 5, y at the south edge and the
            // 3 apples.
            GameContext ctx = Play();
            ctx.Inventory.inventory.Add(InventoryEngine.Item.Create(Assets.Thing("Apple")), 3);
            ctx.PlayerTransform.position = new Vector3(5, 29.4f);
            Host.Execute("hold W 0.1");
            Assert.Equal(0, GameScene.Current.SectorController.YSectorPos);

            ctx = Play(); // where the player stood on arrival, mirrored at the opposite border
            Assert.Equal((1, 0), (ctx.SectorController.XSectorPos, ctx.SectorController.YSectorPos));
            Assert.Equal(5, ctx.PlayerTransform.position.x);
            Assert.InRange(ctx.PlayerTransform.position.y, -29.9f, -29.2f);
            Assert.Equal(3, ctx.Inventory.inventory.GetAmountOf(Assets.Thing("Apple")));
            Assert.Empty(warnings);
        }

        [Fact]
        public void ABorderOffTheMapDoesNothing()
        {
            GameContext ctx = Play();
            // From x 29.6, walking east reaches sector 2 on the x axis.
            ctx.PlayerTransform.position = new Vector3(29.6f, 0);
            Host.Execute("hold D 0.1");
            ctx = GameScene.Current;
            Assert.Equal(2, ctx.SectorController.XSectorPos);

            // Crossing east again from sector 2 changes nothing: the context stays the same, the
            // player walks past 30, and no 3_1.wd file is written.
            ctx.PlayerTransform.position = new Vector3(29.6f, 0);
            Host.Execute("hold D 0.5");
            Assert.Same(ctx, GameScene.Current);
            Assert.Equal(2, ctx.SectorController.XSectorPos);
            Assert.True(ctx.PlayerTransform.position.x > 30);
            Assert.False(File.Exists(Path.Combine(folder, "3_1.wd")));
        }

        [Fact]
        public void MShowsTheMapWithThePlayersMarkerAndBack()
        {
            GameContext ctx = Play();
            ctx.PlayerTransform.position = new Vector3(15, 15);
            Host.Execute("press M");
            Assert.Equal(GuiScene.MapPage, ctx.Menu.CurrentPage);
            Transform start = Host.FindUi("Map start").transform;
            Assert.Equal(9, start.childCount);
            // sector (1, 1) is the tile from (100, -100) to (200, -200); the player is in its upper right quarter
            Vector3 marker = Host.FindUi("Player label").transform.position - start.position;
            // Tile (1, 1) spans 100 map units with its centre at (150, -150). The player at world
            // (15, 15) is marked 25 right of and 25 above that centre, at (175, -125).
            Assert.Equal(new Vector3(175, -125), marker);
            // M again goes back to the game page.
            Host.Execute("press M");
            Assert.Equal(GuiScene.GamePage, ctx.Menu.CurrentPage);
        }
    }
}
