/*
 * Checks the player's effects and damage during play: the radiation zone, poisoned food and its
 * antidote, death and respawn, armor against physical hits, a stacking poison on a hand-made mob,
 * and effects kept through a save. Play and Give come from the inventory tests through the static
 * using, so each game starts quiet and has already run one second.
 */
using System.IO;
using System.Linq;
using EffectsEngine;
using Example;
using Example.Scenes;
using UnityEngine;
using VitalStatsEngine;
using World.AttackEngine;
using World.DamageEngine;
using Xunit;
using static Game.Tests.InventoryTests;

namespace Game.Tests
{
    public class EffectsTests : GameTest
    {


        /// <summary>
        /// Makes a radiation effect from its asset with one step per second, so damage can be
        /// counted as value times seconds.
        /// </summary>
        private static RadiationPoisoningEffect Radiation(float value, int steps)
        {
            var effect = (RadiationPoisoningEffect)Assets.Effect<RadiationPoisoningEffect>("Radiation poisoning").Create();
            effect.ValuePerStep = value;
            effect.DeltaTime = 1;
            effect.StepsCount = steps;
            return effect;
        }

        /// <summary>
        /// Seconds of the first effect icon's timer, taken as the number after the first colon of
        /// its Time label. A label without a colon makes Split return one part, and the index
        /// throws.
        /// </summary>
        private static int IconSeconds() => int.Parse(Host.FindUi("Effect 1 icon").transform.Find("Time").GetComponent<UnityEngine.UI.Text>().text.Split(':')[1]);

        [Fact]
        public void StandingInTheRadiationZoneAddsAnEffectThatCountsDownAndHurts()
        {
            GameContext ctx = Play(this);
            // Puts the player on the zone object's position; after 3.5 s a single radiation effect
            // has already hurt them.
            ctx.PlayerTransform.position = EngineLoop.SceneObjects.Single(o => o.name == "Radiation zone").transform.position;
            Host.Execute("wait 3.5");
            Assert.IsType<RadiationPoisoningEffect>(Assert.Single(ctx.Effects.Effects));
            int seconds = IconSeconds();
            float health = ctx.Stats.Health.Value;
            Assert.True(health < 100);
            Host.Execute("wait 1");
            // One second later the icon has counted down and health has fallen again.
            Assert.True(IconSeconds() < seconds);
            Assert.True(ctx.Stats.Health.Value < health);
        }

        [Fact]
        public void PoisonedFoodHurtsUntilTheAntidote()
        {
            GameContext ctx = Play(this);
            EntityStats stats = ctx.Stats;
            Give(ctx, "Rotten meat", 1);
            Give(ctx, "Antidote", 1);
            stats.Hungary.Value = 50;
            Host.Execute("press Tab");
            Host.Execute("click Slot 1");
            // The meat goes to the use slot and Mouse0 eats it. 4.1 s later hunger is 56, up from
            // 50, and health is down to 98.
            Host.Execute("press Mouse0");
            Host.Execute("wait 4.1");
            Assert.Equal(56, stats.Hungary.Value);
            Assert.Equal(98, stats.Health.Value);

            Host.Execute("click Slot 2");
            // The antidote clears every effect and plays the gulp clip. Over the next 10 s health
            // stays at 98, while hunger falls by at most one.
            Host.Execute("press Mouse0");
            Assert.Empty(ctx.Effects.Effects);
            AudioSource sounds = ctx.Player.transform.Find("Sounds").GetComponent<AudioSource>();
            Assert.Equal("gulp", sounds.clip.name);
            Host.Execute("wait 10");
            Assert.Equal(98, stats.Health.Value);
            Assert.True(stats.Hungary.Value >= 55);
        }

        [Fact]
        public void DeathShowsYouDiedAndRespawnBringsThePlayerBack()
        {
            GameContext ctx = Play(this);
            Give(ctx, "Apple", 3);
            ctx.Effects.AddEffect(Radiation(10, 30));
            ctx.PlayerTransform.position = new Vector3(5, 5, 0);
            // 50 damage and a frame pass first; the 200 that follow kill the player.
            ctx.Damage.AddPhysicsDamage(50, ctx.Player);
            Host.Execute("wait 0.1");
            ctx.Damage.AddPhysicsDamage(200, ctx.Player);
            Host.Execute("wait 0.1");
            Assert.Equal("You died", ctx.Menu.CurrentPage);
            Assert.Equal(0, ctx.Inventory.inventory.GetAmountOf(Assets.Thing("Apple")));
            Assert.Equal("Cap", ctx.Inventory.headwearinventory.SloteAt(0).item.thing.name);
            Assert.Empty(ctx.Effects.Effects);
            // Death has written files into the test's own save folder.
            Assert.NotEmpty(Directory.GetFiles(folder, "*", SearchOption.AllDirectories));
            // Input is frozen while dead, so holding D leaves the player at (5, 5, 0).
            Host.Execute("hold D 0.5");
            Assert.Equal(new Vector3(5, 5, 0), ctx.PlayerTransform.position);

            Host.Execute("click Respawn");
            Assert.Equal("Game", ctx.Menu.CurrentPage);
            // Respawn puts the player at the origin with 70 health and input freed. With the
            // radiation cleared at death, health doesn't fall below 70 over the next 3 s, and the
            // blood overlay is empty after 8 s more.
            Assert.Equal(70, ctx.Stats.Health.Value);
            Assert.Equal(Vector3.zero, ctx.PlayerTransform.position);
            Assert.False(ctx.PCInput.FreezeInput);
            Host.Execute("wait 3");
            Assert.True(ctx.Stats.Health.Value >= 70);
            Host.Execute("wait 8");
            Assert.Equal(0, Host.FindUi("Blood").transform.childCount);
        }

        [Fact]
        public void ArmorLowersPhysicalDamageAndTheBloodFades()
        {
            GameContext ctx = Play(this);
            ctx.Damage.AddPhysicsDamage(10, ctx.Player);
            ctx.Stats.Armor.Value = 50;
            ctx.Damage.AddPhysicsDamage(10, ctx.Player);
            // At no armor a hit of 10 costs 10; at 50 armor the same hit costs 5, so 100 - 10 - 5
            // = 85, and the latest damage label reads -5.0.
            Assert.Equal(85, ctx.Stats.Health.Value);
            Host.Execute("wait 0.1");
            Assert.Equal("-5.0", EngineLoop.SceneObjects.Last(o => o.name == "Damage").GetComponent<UnityEngine.UI.Text>().text);
            Transform blood = Host.FindUi("Blood").transform;
            // The two hits left four blood children, and all of them are gone within 6 s.
            Assert.Equal(4, blood.childCount);
            Host.Execute("wait 6");
            Assert.Equal(0, blood.childCount);
        }

        [Fact]
        public void APoisoningHitStacksAndEndsWhenItsTargetIsGone()
        {
            Play(this);
            var mob = new GameObject("Mob");
            EntityStats stats = mob.AddComponent<EntityStats>();
            DamageApplySystem damage = mob.AddComponent<DamageApplySystem>();
            // The mob is built by hand, so its DamageApplySystem gets the stats through SceneKit.
            SceneKit.Set(damage, "entityStats", stats);
            EffectApplySystem effects = mob.AddComponent<EffectApplySystem>();
            PoisoningAttacker attacker = new GameObject("Acid").AddComponent<PoisoningAttacker>();
            // The attacker hits with the poison pattern only: 5 per step for 10 steps of one
            // second.
            Assets.SetFields(attacker, new { usePhysicsDamage = false, effectPattern = Assets.Effect<PoisoningEffect>("Poisoning"), damageValuePerStep = 5f, stepsCount = 10, deltaTime = 1f });
            Host.Execute("wait 0.1");
            attacker.Attack(mob, attacker.gameObject);
            attacker.Attack(mob, attacker.gameObject);
            var poisoning = Assert.IsType<PoisoningEffect>(Assert.Single(effects.Effects));
            // The second hit merges into the first, leaving one effect of 12 steps at 8 each
            // rather than two effects.
            Assert.Equal(12, poisoning.StepsCount);
            Assert.Equal(8, poisoning.ValuePerStep);

            Host.Execute("wait 2.5");
            // 2.5 s gives two steps: 100 - 2 × 8 = 84.
            Assert.Equal(84, stats.Health.Value);
            Object.Destroy(mob);
            // Once the mob is destroyed, the effect deals no more damage and health stays at 84.
            Host.Execute("wait 3");
            Assert.Equal(84, stats.Health.Value);
        }

        [Fact]
        public void EffectsAreSavedAndLoadedWithThePlayer()
        {
            GameContext ctx = Play(this);
            ctx.Effects.AddEffect(Radiation(2, 30));
            // Only the general data is saved; the next Play starts on the same folder and reads
            // the effect back.
            ctx.SaveSystem.SaveGeneralData();

            ctx = Play(this);
            var radiation = Assert.IsType<RadiationPoisoningEffect>(Assert.Single(ctx.Effects.Effects));
            Assert.Equal(2, radiation.ValuePerStep);
            // Steps may pass around the save and during Play's one-second wait, so 28 to 30 are
            // accepted. Each of the next two seconds then takes 2 health.
            Assert.InRange(radiation.StepsCount, 28, 30);
            float health = ctx.Stats.Health.Value;
            Host.Execute("wait 2");
            Assert.Equal(health - 4, ctx.Stats.Health.Value);
        }
    }
}
