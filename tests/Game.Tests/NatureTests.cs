/*
 * Tests the nature systems by starting a quiet game and jumping timers forward through their
 * private fields. Time is then advanced with "wait" commands, and lights, sounds, particles,
 * camera position and resource strength are checked. The tests cover the day turning to night, an
 * earthquake followed by rain, a tree's saved look after loading, a tree crown fading, landing
 * events and timed self-removal. Restart puts a timer at a chosen second, and Named finds scene
 * objects by exact name.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using Example.Scenes;
using UnityEngine;
using World;
using Xunit;

namespace Game.Tests
{
    public class NatureTests : GameTest
    {


        private GameContext Play() => StartQuiet();

        private static T Named<T>(string name) where T : Component
        {
            // First throws if no scene object has exactly this name; the first match wins if
            // several do, and GetComponent gives null if it lacks T.
            return EngineLoop.SceneObjects.First(go => go.name == name).GetComponent<T>();
        }

        /// <summary>Starts a timer of the day or a nature event again, at the given second.</summary>
        private static void Restart(MonoBehaviour timer, string runningFlag, string timeField, int seconds)
        {
            // Coroutines are stopped before the fields are written, so a countdown already running
            // cannot overwrite the new time. The flag and time field names differ per timer:
            // "wasStarted"/"passedTime" for the day switcher, "isQuake"/"timeLeft" for the
            // earthquake and "isRain"/"timeLeft" for the rain.
            timer.StopAllCoroutines();
            SceneKit.Set(timer, runningFlag, false);
            SceneKit.Set(timer, timeField, seconds);
        }

        [Fact]
        public void AfterADayTheNightStartsTheSunGoesDownAndTheLightsAndSoundsFollow()
        {
            GameContext ctx = Play();
            bool nightStarted = false;
            ctx.DayNightSwitcher.AddOnNightStartedListener(() => nightStarted = true);
            Light sun = Named<Light>("Sun");
            // The sun starts at full intensity 1 in the day.
            Assert.Equal(1f, sun.intensity);

            // the day's last 5 seconds, then 15 of the 30-second evening
            Restart(ctx.DayNightSwitcher, "wasStarted", "passedTime", ctx.DayNightSwitcher.DayDuration - 5);
            Host.Execute("wait 20");
            Assert.InRange(sun.intensity, 0.1f, 0.9f); // the evening fades it
            Assert.False(nightStarted);

            // Another 20 s reaches 35 s past the day's end, beyond the 30 s evening, so night has
            // begun. By then the sun is 0, the player light is 0.8 to three decimals and the night
            // clip is playing.
            Host.Execute("wait 20");
            Assert.True(nightStarted);
            Assert.Equal(0f, sun.intensity);
            Assert.Equal(0.8f, Named<Light>("Player light").intensity, 3);
            Assert.Equal("plain night", Named<AudioSource>("EnvironmentSounds").clip.name);
        }

        [Fact]
        public void AnEarthquakeShakesTheCameraAndDamagesItsTargetsThenRainStartsWithItsSound()
        {
            GameContext ctx = Play();
            GameObject tree = UnityEngine.Object.Instantiate(Assets.Prefab("Tree"), new Vector3(3, 3, 0), Quaternion.identity);
            ResourcePoint point = tree.GetComponent<ResourcePoint>();
            GameObject felled = UnityEngine.Object.Instantiate(Assets.Prefab("Tree"), new Vector3(6, 3, 0), Quaternion.identity);
            Host.Execute("wait 0.1");
            // The second tree is destroyed 0.1 s after being placed, before the quake begins, and
            // must keep its full strength of 100.
            UnityEngine.Object.Destroy(felled); // a target gone before the quake is not shaken any more
            Host.Execute("wait 0.1");

            // With 1 s left and the flag cleared, the quake begins after about a second, so 3 s
            // later it has run a while.
            Restart(ctx.Earthquake, "isQuake", "timeLeft", 1);
            Host.Execute("wait 3");
            Assert.True(point.Strength < 100f);
            Assert.Equal(100f, felled.GetComponent<ResourcePoint>().Strength);
            Assert.True(Named<AudioSource>("Earthquake sound").isPlaying);
            float shakes = 0;
            // Over eight frames the largest horizontal gap between camera and player must exceed
            // 0.1, so some frame shows the shake.
            for (int i = 0; i < 8; i++)
            {
                EngineLoop.Frame();
                shakes = Math.Max(shakes, Math.Abs(ctx.Camera.transform.position.x - ctx.PlayerTransform.position.x));
            }
            Assert.True(shakes > 0.1f);
            // After 35 s more the quake sound has stopped and the camera is back on the player's x
            // to three decimals.
            Host.Execute("wait 35");
            Assert.False(Named<AudioSource>("Earthquake sound").isPlaying);
            Assert.Equal(ctx.PlayerTransform.position.x, ctx.Camera.transform.position.x, 3);

            AudioSource rain = Named<AudioSource>("Rain sound");
            // Rain set 4 s away is still silent at 2 s and playing, with its particles, at 5 s.
            Restart(ctx.Rain, "isRain", "timeLeft", 4);
            Host.Execute("wait 2");
            Assert.False(rain.isPlaying);
            Host.Execute("wait 3");
            Assert.True(rain.isPlaying);
            Assert.True(Named<ParticleSystem>("Rain").isPlaying);
        }

        [Fact]
        public void ALoadedOutlookVariationShowsItsSavedLook()
        {
            GameContext ctx = Play();
            GameObject tree = UnityEngine.Object.Instantiate(Assets.Prefab("Tree"), new Vector3(3, 3, 0), Quaternion.identity);
            Host.Execute("wait 0.1");
            // The placed tree's variation id is written by name as 2 and the game is saved with
            // it.
            SceneKit.Set(tree.GetComponent<OutlookVariation>(), "id", 2);
            ctx.SaveSystem.SaveAll();

            // Starting again loads the save; the tree is found by name prefix and its exact spot
            // (3, 3).
            Play();
            Host.Execute("wait 0.1");
            SpriteRenderer loaded = EngineLoop.SceneObjects
                .First(go => go.name.StartsWith("Tree") && go.transform.position == new Vector3(3, 3, 0))
                .GetComponent<SpriteRenderer>();
            Assert.Equal("tree 2", loaded.sprite.name);
        }
        [Fact]
        public void ATreeCrownFadesWhileThePlayerIsBehindItAndComesBackWhole()
        {
            GameContext ctx = Play();
            SpriteRenderer tree = UnityEngine.Object.Instantiate(Assets.Prefab("Tree"), new Vector3(3, 3, 0), Quaternion.identity).GetComponent<SpriteRenderer>();
            // At (3, 3.8) the player is behind the crown of the tree at (3, 3); after a second the
            // crown's alpha is 0.3.
            ctx.PlayerTransform.position = new Vector3(3, 3.8f);
            Host.Execute("wait 1");
            Assert.Equal(0.3f, tree.color.a, 3);
            ctx.PlayerTransform.position = new Vector3(0, 0);
            Host.Execute("wait 0.3");
            // The player leaves for 0.3 s, which is too short to finish fading in, then stands
            // behind again. A final 1.5 s away must still bring alpha back to exactly 1.
            ctx.PlayerTransform.position = new Vector3(3, 3.8f); // back behind it while it fades in
            Host.Execute("wait 1");
            ctx.PlayerTransform.position = new Vector3(0, 0);
            Host.Execute("wait 1.5");
            Assert.Equal(1f, tree.color.a, 3);
        }

        [Fact]
        public void AFlyableTellsEachLandingAndTakeOffOnceAndAnEliminatorRemovesItsObjectInTime()
        {
            Play();
            GameObject bat = new GameObject("Bat");
            RigidObject rigid = bat.AddComponent<RigidObject>();
            Flyable flyable = bat.AddComponent<Flyable>();
            // The Flyable is assembled by hand, and its transform and RigidObject fields are set
            // by name.
            SceneKit.Set(flyable, "objectTransform", bat.transform);
            SceneKit.Set(flyable, "rigidObject", rigid);
            string told = "";
            flyable.Add_OnObjectLanded_Listener(f => told += "landed ");
            flyable.Add_OnObjectFlyed_Listener(f => told += "flew ");
            Host.Execute("wait 0.1");
            flyable.FlyingHeight = 5;
            Host.Execute("wait 0.1");
            Assert.False(rigid.IsGrounded);
            flyable.FlyingHeight = 1;
            Host.Execute("wait 0.1");
            // Each word is appended once per event. The first "landed" comes within the first 0.1
            // s, before the height is raised. Height 5 adds "flew" and height 1 adds "landed"
            // again, so height 1 counts as landed.
            Assert.Equal("landed flew landed ", told);
            Assert.True(rigid.IsGrounded);

            GameObject splash = new GameObject("Splash");
            // An elimination time of 1 s: the object still exists at 0.9 s and is destroyed by 1.1
            // s.
            SceneKit.Set(splash.AddComponent<AutoSelfEliminator>(), "Elimination_Time", 1f);
            Host.Execute("wait 0.9");
            Assert.True(splash != null);
            Host.Execute("wait 0.2");
            Assert.True(splash == null);
        }
    }
}
