/*
 * Checks how mobs behave by starting a game, spawning one mob prefab and stepping the engine loop
 * for set numbers of seconds. Assertions then look at the mob's current state type, its position,
 * the player's health, dropped loot and the saved mob counts. NewGameWith fills the shared ctx
 * field, and every test except the fly test reads the game through ctx afterwards. Private fields
 * such as a day timer's passed time, a detector's vision or a spawner setting are written by name
 * through SceneKit.Set. This reaches situations like nightfall or a changed spawner setting within
 * seconds of simulated time.
 */
using System;
using System.IO;
using System.Linq;
using EffectsEngine;
using Example;
using Example.Scenes;
using UnityEngine;
using World;
using World.DamageEngine;
using World.Generation.MobSpawners;
using World.Mobs;
using World.Mobs.DetectionEngine;
using World.Mobs.MovingEngine;
using World.Mobs.States;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class MobsTests : GameTest
    {
        /// <summary>
        /// Context of the game started by NewGameWith; AFlyHeadsForItsOwnPoint starts its game
        /// directly and does not set or read it.
        /// </summary>
        private GameContext ctx;


        /// <summary>
        /// A new game whose only mob is a T from its prefab at (x, y); the sector's random mobs and
        /// solid things (what would block a line of sight) are taken away.
        /// </summary>
        private T NewGameWith<T>(float x, float y) where T : Mob
        {
            Host.Start(folder);
            Host.Execute("click Play");
            ctx = GameScene.Current;
            // Each non-trigger collider whose root is not the player has its whole root object
            // destroyed, so one rock or tree removes all of its children too; trigger colliders
            // are kept.
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.isTrigger && c.transform.root != ctx.PlayerTransform) Object.Destroy(c.transform.root.gameObject);
            }
            // The mob is spawned only after the clearing loop, so its own solid collider, if it
            // has one, is not destroyed with the rest.
            T mob = Spawn<T>(x, y);
            // One frame passes before the mob is returned, so the destroys above are processed and
            // the new mob gets its first update before the test starts timing.
            EngineLoop.Frame();
            return mob;
        }

        private static T Spawn<T>(float x, float y) where T : MonoBehaviour
        {
            // The prefab is looked up by the component type's name: Spawn<Worm> instantiates the
            // prefab named "Worm". GetComponent gives null if that prefab has no T on its root.
            return Object.Instantiate(Assets.Prefab(typeof(T).Name), new Vector3(x, y, 0), Quaternion.identity).GetComponent<T>();
        }

        [Fact]
        public void WalkingMobNearThePlayerChasesItAndItsBiteLowersHealth()
        {
            SimpleWalkingMob dog = NewGameWith<SimpleWalkingMob>(3.5f, 0);

            // Spawned at x = 3.5, after half a second the dog must be in Chase and have moved at
            // least 0.1 toward smaller x.
            EngineLoop.Run(0.5f);
            Assert.IsType<Chase>(dog.CurrentState);
            Assert.True(dog.transform.position.x < 3.4f);

            EngineLoop.Run(2f);
            // Two more seconds bring it within 1 unit of the player, and health below the starting
            // 100 shows at least one bite landed.
            Assert.True(Vector2.Distance(dog.transform.position, ctx.PlayerTransform.position) < 1f);
            Assert.True(ctx.Stats.Health.Value < 100);

            // damaged as a bite begins, it chases again afterwards
            ctx.PlayerTransform.position = dog.transform.position + new Vector3(3, 0, 0);
            EngineLoop.Run(0.1f);
            // The player stands 0.5 beside the dog for exactly one frame so an attack can begin,
            // and the chemical damage arrives in that same frame; the player is then moved 3 away
            // and the dog must close to under 1 again within 2.5 s.
            ctx.PlayerTransform.position = dog.transform.position + new Vector3(0.5f, 0, 0);
            EngineLoop.Frame();
            dog.GetComponent<DamageApplySystem>().AddChemicalDamage(5);
            ctx.PlayerTransform.position = dog.transform.position + new Vector3(3, 0, 0);
            EngineLoop.Run(2.5f);
            Assert.True(Vector2.Distance(dog.transform.position, ctx.PlayerTransform.position) < 1f);

            // killed as it chases, it stays where it falls
            ctx.PlayerTransform.position = dog.transform.position + new Vector3(3, 0, 0);
            EngineLoop.Run(0.6f);
            Vector3 fell = dog.transform.position;
            // Physics damage of 100 is used as a kill; the position taken just before must be
            // unchanged a second later, so nothing keeps moving the body.
            dog.GetComponent<DamageApplySystem>().AddPhysicsDamage(100, ctx.Player);
            EngineLoop.Run(1f);
            Assert.Equal(fell, dog.transform.position);
        }

        [Fact]
        public void AWallHidesThePlayerFromAMob()
        {
            // The dog starts far off at (20, 20) so it cannot see the player before the wall
            // exists.
            SimpleWalkingMob dog = NewGameWith<SimpleWalkingMob>(20, 20);
            // A 0.4 by 3 box at (1.5, 0) stands between the dog, moved next to (3, 0.5), and the
            // player.
            GameObject wall = SceneKit.NewObject("Wall", null, 1.5f, 0);
            SceneKit.NewBox(wall, 0.4f, 3f);
            dog.transform.position = new Vector3(3, 0.5f, 0);

            EngineLoop.Run(1f);
            // With the wall in the line of sight the dog is still in Walk after a full second.
            Assert.IsType<Walk>(dog.CurrentState);

            Object.Destroy(wall);
            EngineLoop.Run(0.5f);
            // Destroying the wall alone is enough for Chase within half a second.
            Assert.IsType<Chase>(dog.CurrentState);

            // a detector without vision keeps what is in its range
            SceneKit.Set(SceneKit.Set(dog.GetComponentInChildren<EnemyDetector>(), "useVision", false), "vision", null);
            EngineLoop.Run(1f);
            Assert.Null(Host.FindUi("Error"));
            Assert.IsType<Chase>(dog.CurrentState);
        }

        [Fact]
        public void AMobAtZeroHealthDropsItsLootIsRemovedAndRespawns()
        {
            SimpleWalkingMob dog = NewGameWith<SimpleWalkingMob>(6, 6);
            SceneKit.Set(ctx.MobSpawner, "XplayersDeadZone", 0f);
            // The save record with this dog's ID; its Amount is checked to fall to 0 on removal
            // and to come back on respawn.
            LoadedMobData count = ctx.WorldData.LoadedLocationData.LoadedMobsData.First(m => m.MobID == dog.GetComponent<SaveLoadEngine.SaveableEntity>().ID);

            dog.GetComponent<DamageApplySystem>().AddPhysicsDamage(100, ctx.Player);
            EngineLoop.Frame();
            Assert.IsType<Death>(dog.CurrentState);
            // Single requires exactly one "Raw meat" item in the scene, lying at the dog's spawn
            // point (6, 6) with an amount of 1 or 2.
            WorldItem meat = Object.FindObjectsOfType<WorldItem>().Single(i => i.Item.thing.name == "Raw meat");
            Assert.Equal(new Vector3(6, 6, 0), meat.transform.position);
            Assert.InRange(meat.Amount, 1, 2);

            EngineLoop.Run(2.1f);
            // UnityEngine.Object's == treats a destroyed object as null, so this passes once the
            // dog has been destroyed within the 2.1 s.
            Assert.True(dog == null);
            Assert.Equal(0, count.Amount);

            // plants killed as the player comes within their reach are removed all the same
            PlantShooter shooter = Spawn<PlantShooter>(7, -1);
            PlantPredator predator = Spawn<PlantPredator>(3, 1);
            EngineLoop.Run(0.5f);
            shooter.GetComponent<DamageApplySystem>().AddPhysicsDamage(100, ctx.Player);
            predator.GetComponent<DamageApplySystem>().AddPhysicsDamage(100, ctx.Player);
            // (3, 0) is 1 unit from the predator at (3, 1), bringing the player within the plant's
            // reach just after both plants are killed.
            ctx.PlayerTransform.position = new Vector3(3, 0, 0);
            EngineLoop.Run(1.6f);
            Assert.True(shooter == null && predator == null);

            // respawned (also by the day's start) up to its MobData's maxAmount
            EngineLoop.Run(61f);
            // After 61 s the record holds 1 or 2, and it must equal the number of walking mobs
            // actually in the scene.
            Assert.InRange(count.Amount, 1, 2);
            Assert.Equal(count.Amount, Object.FindObjectsOfType<SimpleWalkingMob>().Length);
        }

        [Fact]
        public void ChemicalDamageMakesASnakeFleeAndStunsAWalkingMob()
        {
            Snake snake = NewGameWith<Snake>(8, 8);
            SimpleWalkingMob dog = Spawn<SimpleWalkingMob>(-8, -8);
            EngineLoop.Run(0.5f);

            snake.GetComponent<DamageApplySystem>().AddChemicalDamage(5);
            dog.GetComponent<DamageApplySystem>().AddChemicalDamage(5);
            Vector3 from = snake.transform.position;
            // One frame after the chemical damage, the snake's private state must read
            // EscapingThreat. Its GoToPoint target must lie at least 10 from where it was hit on
            // both axes. The dog, far off at (-8, -8), shows only Damaged.
            EngineLoop.Frame();
            Assert.Equal("EscapingThreat", SceneKit.Get(snake, "state").ToString());
            Vector2 goal = ((GoToPoint)snake.CurrentState).targetPoint;
            Assert.True(Mathf.Abs(goal.x - from.x) >= 10 && Mathf.Abs(goal.y - from.y) >= 10);
            Assert.IsType<Damaged>(dog.CurrentState);

            EngineLoop.Run(2f);
            // Two seconds later the snake is over 3 from where it was hit and nearer its goal than
            // at the start, while the dog is back in Walk.
            Assert.True(Vector2.Distance(from, snake.transform.position) > 3);
            Assert.True(Vector2.Distance(goal, snake.transform.position) < Vector2.Distance(goal, from));
            Assert.IsType<Walk>(dog.CurrentState);
        }

        [Fact]
        public void ByDayAMutabatSleepsAndARakeLeavesAtNightTheMutabatRises()
        {
            Mutabat bat = NewGameWith<Mutabat>(5, 5);
            RakeCyclope rake = Spawn<RakeCyclope>(-10, -10);
            Flyable flyable = bat.GetComponent<Flyable>();
            EngineLoop.Run(1f);
            // In the day the bat stays Idle on the ground at flying height 0.
            Assert.IsType<Idle>(bat.CurrentState);
            Assert.Equal(0, flyable.FlyingHeight);
            Vector2 away = ((GoToPoint)rake.CurrentState).targetPoint;
            // The rake's GoToPoint target lies outside the square of half the world size around
            // the origin, judged by its larger coordinate.
            Assert.True(Mathf.Max(Mathf.Abs(away.x), Mathf.Abs(away.y)) > WorldContent.WorldSize / 2);

            // the day has passed: the evening (30 s) begins, then the night
            World.Nature.DayNightSwitcher time = ctx.DayNightSwitcher;
            // Coroutines are stopped, passedTime is set to a full DayDuration and wasStarted is
            // cleared. The switcher therefore starts again at the day's end, and 29 s falls inside
            // the 30 s evening.
            time.StopAllCoroutines();
            SceneKit.Set(time, "passedTime", time.DayDuration);
            SceneKit.Set(time, "wasStarted", false);
            EngineLoop.Run(29f);
            Assert.False(time.IsDay);
            // It is no longer day, yet the bat is still Idle in the evening.
            Assert.IsType<Idle>(bat.CurrentState);

            // a rake beside it is its friend, not its prey
            rake.transform.position = bat.transform.position + new Vector3(0.5f, 0, 0);
            EngineLoop.Run(4f);
            // Four seconds into the night the bat has risen to at least height 3 and left Idle;
            // its private target must not be the rake 0.5 away.
            Assert.True(flyable.FlyingHeight >= 3);
            Assert.IsNotType<Idle>(bat.CurrentState);
            Assert.NotEqual(rake.transform, SceneKit.Get(bat, "target"));

            // at night the rake chases the player, and walks again once the player is out of range
            rake.transform.position = ctx.PlayerTransform.position + new Vector3(3, 0, 0);
            EngineLoop.Run(1f);
            Assert.IsType<Chase>(rake.CurrentState);
            // Moving the player 15 away from the chasing rake puts it out of range, so it must be
            // back in Walk within half a second.
            ctx.PlayerTransform.position = rake.transform.position - new Vector3(15, 0, 0);
            EngineLoop.Run(0.5f);
            Assert.IsType<Walk>(rake.CurrentState);

            // hurt by chemicals, it flees, then walks again
            Vector3 hurtAt = rake.transform.position;
            rake.GetComponent<DamageApplySystem>().AddChemicalDamage(5);
            EngineLoop.Run(2f);
            Assert.IsType<EscapeThreat>(rake.CurrentState);
            // After 2 s it is in EscapeThreat and over 1 from where it was hurt; 2.5 s more and it
            // walks again.
            Assert.True(Vector2.Distance(hurtAt, rake.transform.position) > 1);
            EngineLoop.Run(2.5f);
            Assert.IsType<Walk>(rake.CurrentState);

            // dead, it cries out at no chemical damage, and is removed
            AudioSource sounds = (AudioSource)SceneKit.Get(rake, "rakeSoundsSource");
            rake.GetComponent<DamageApplySystem>().AddPhysicsDamage(100, ctx.Player);
            rake.GetComponent<DamageApplySystem>().AddChemicalDamage(5);
            // Checked straight after both damages, with no frame between, so a sound started by
            // the chemical hit on the dead rake would already show here.
            Assert.False(sounds.isPlaying);
            EngineLoop.Run(3.1f);
            // The dead rake is destroyed within 3.1 s.
            Assert.True(rake == null);
        }

        [Fact]
        public void TheWormSpitsPoisoningAcid()
        {
            // away from the origin, where the spit's particle system is made at the first spit
            Worm worm = NewGameWith<Worm>(7, 20);
            // The player stands 3 to the worm's right; 3 s is long enough for a spit to hit and
            // add a PoisoningEffect and lower health.
            ctx.PlayerTransform.position = new Vector3(10, 20, 0);

            EngineLoop.Run(3f);
            Assert.NotNull(ctx.Effects.GetEffect<PoisoningEffect>());
            Assert.True(ctx.Stats.Health.Value < 100);

            // its prey gone out of range, it searches again
            ctx.PlayerTransform.position = new Vector3(20, 20, 0);
            // At 13 away the player is out of range, and half a second later the worm is in Walk.
            EngineLoop.Run(0.5f);
            Assert.IsType<Walk>(worm.CurrentState);
        }

        [Fact]
        public void AFlyHeadsForItsOwnPoint()
        {
            // The game is started directly, so colliders are not cleared and ctx is not set in
            // this test.
            Host.Start(folder);
            Host.Execute("click Play");
            Fly fly = Spawn<Fly>(8, 8);
            EngineLoop.Run(0.1f);
            // Within 0.1 s the fly's CurveMoving must have chosen a target point other than zero.
            Assert.NotEqual(Vector2.zero, fly.GetComponent<CurveMoving>().TargetPoint);
        }
    }
}
