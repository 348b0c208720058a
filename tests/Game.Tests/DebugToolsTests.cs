/*
 * Checks the debug and error tools during play: the message list, the error display for exceptions
 * and unknown prefab IDs, the debug objects and buttons, and the inspector's reading of field and
 * method attributes. Most tests use the quiet start with no extra wait. The inspector test builds
 * its layout right after Host.Start, before any game is played.
 */
using System;
using System.IO;
using System.Linq;
using EditorExtension.CuriousInspector;
using CuriousAttributes;
using Example;
using Example.Scenes;
using UnityEngine;
using UnityEngine.UI;
using World;
using Xunit;

namespace Game.Tests
{
    public class DebugToolsTests : GameTest
    {


        private GameContext Play() => StartQuiet();

        /// <summary>
        /// Text of the n-th message label, where 1 is the newest.
        /// </summary>
        private static string Line(int n) => Host.FindUi("Message " + n).GetComponent<Text>().text;

        private class Thrower : MonoBehaviour
        {
            /// <summary>
            /// Throws on every frame, giving the host an uncaught exception from a component's
            /// Update.
            /// </summary>
            private void Update() => throw new InvalidOperationException("boom");
        }

        [Fact]
        public void MessagesShowNewestOnTopAndEachLeavesAfterItsTime()
        {
            GameContext ctx = Play();
            ctx.Messages.Log("first");
            Host.Execute("wait 1");
            ctx.Messages.Log_NotEnoughResources();
            Assert.Equal("Not enough resources!", Line(1));
            Assert.Equal("first", Line(2));

            // Messages last between 2.1 and 3.1 s. At 3.1 s the first is gone while the second,
            // 2.1 s old, remains, and one second later it is gone too.
            Host.Execute("wait 2.1");
            Assert.Equal("Not enough resources!", Line(1));
            Assert.Equal("", Line(2));
            Host.Execute("wait 1");
            Assert.Equal("", Line(1));
        }

        [Fact]
        public void AnExceptionShowsTheErrorDisplayAndStopsTimeAndAMissingPrefabGivesAnErrorObject()
        {
            GameContext ctx = Play();
            Assert.Null(Host.FindUi("Error"));
            // An ID with no prefab yields an object whose ErrorObject text names the ID.
            GameObject missing = ctx.ObjectSpawner.GetGameObject("999");
            Assert.Equal("ID: 999", missing.GetComponent<ErrorHandling.ErrorObject>().text);

            new GameObject("Thrower").AddComponent<Thrower>();
            // One frame of the thrower is enough: the panel shows the exception type, its message
            // and the method on the stack, and time scale drops to 0.
            Host.Execute("wait 0.1");
            Assert.NotNull(Host.FindUi("Error"));
            string text = Host.FindUi("Error text").GetComponent<Text>().text;
            Assert.Contains("InvalidOperationException: boom", text);
            Assert.Contains("Thrower.Update", text);
            Assert.Equal(0f, Time.timeScale);
        }

        [Fact]
        public void TheDebugToolsOpenTheTestInventoryAddStartItemsDealDamageAndGenerate()
        {
            GameContext ctx = Play();
            // The test turns Start resources on, and one frame later it has given one Test kit.
            EngineLoop.SceneObjects.First(o => o.name == "Start resources").SetActive(true);
            Host.Execute("wait 0.1");
            Assert.Equal(1, ctx.Inventory.inventory.GetAmountOf(Assets.Thing("Test kit")));

            Host.Execute("press T");
            Assert.NotNull(Host.FindUi("Test inventory(Clone)"));
            Assert.NotNull(Host.FindUi("Slot 1"));
            Host.Execute("press Escape");

            Host.Execute("button DamageChecker Physics damage");
            // One press of the checker's button leaves health at 95.
            Assert.Equal(95f, ctx.Stats.Health.Value);

            Host.Execute("button Tester Generate");
            // Generation is random, so rocks and sticks are checked against ranges rather than
            // exact counts.
            Assert.InRange(EngineLoop.SceneObjects.Count(go => go.name.StartsWith("Rock ")), 6, 8);
            Assert.InRange(EngineLoop.SceneObjects.Count(go => go.name == "Sticks(Clone)"), 4, 6);
        }

        /// <summary>
        /// Holds each kind of member the layout must sort: private serialized fields, a hidden one,
        /// a grouped read-only one, a public field, private and [NonSerialized] fields that are not
        /// serialized, and one button method.
        /// </summary>
        private class Inspected : MonoBehaviour
        {
            [SerializeField, Tab("Looks"), Label("Speed"), TextColor(1, 0, 0)] private float speed;
            [SerializeField, Hide] private int hidden;
            [SerializeField, Tab("Looks"), ExpandGroup("Parts"), DisplayOnly] private int count;
            public int visible;
            private int notSerialized;
            [NonSerialized] public int skipped;
            [CuriousAttributes.Button("Go"), BackgroundColor(0, 1, 0)] private void Go() { }
        }

        [Fact]
        public void TheInspectorDrawsEachSerializedFieldAndButtonAsItsAttributesHandlersSay()
        {
            Host.Start(folder);
            var layout = new InspectorLayout(new GameObject("Inspected").AddComponent<Inspected>());
            // Only serialized fields are listed, in declared order, so notSerialized and skipped
            // are left out. Hide still lists hidden, but with display off.
            Assert.Equal(new[] { "speed", "hidden", "count", "visible" }, layout.fields.Select(f => f.field.Name));
            InspectorLayout.Field speed = layout.fields[0], hidden = layout.fields[1], count = layout.fields[2];
            Assert.Equal(("Speed", "Looks", null, new Color(1, 0, 0, 1)), (speed.settings.label.text, speed.tab, speed.group, speed.settings.textColor));
            Assert.False(hidden.settings.display);
            Assert.Equal(("Looks", "Parts", true), (count.tab, count.group, count.settings.displayonly));
            Assert.Equal(("Go", new Color(0, 1, 0, 1)), (layout.buttons.Single().settings.label.text, layout.buttons.Single().settings.backgroundColor));

            // After Play, inspect draws live objects by name and answers an unknown name with a
            // message instead of a drawing.
            Host.Execute("click Play");
            string drawn = Host.Execute("inspect DamageChecker");
            Assert.Contains("button \"Radiation damage\"", drawn);
            Assert.Contains("group \"Player\"", Host.Execute("inspect Player"));
            Assert.Equal("no object named 'Nobody'", Host.Execute("inspect Nobody"));
        }
    }
}
