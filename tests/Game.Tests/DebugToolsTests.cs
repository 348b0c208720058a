using System;
using System.IO;
using System.Linq;
using System.Reflection;
using EditorExtension.CuriousInspector;
using EditorExtension.CuriousInspector.AttributeHandlers;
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

        private static string Line(int n) => Host.FindUi("Message " + n).GetComponent<Text>().text;

        private class Thrower : MonoBehaviour
        {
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
            GameObject missing = ctx.ObjectSpawner.GetGameObject("999");
            Assert.Equal("ID: 999", missing.GetComponent<ErrorHandling.ErrorObject>().text);

            new GameObject("Thrower").AddComponent<Thrower>();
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
            EngineLoop.SceneObjects.First(o => o.name == "Start resources").SetActive(true);
            Host.Execute("wait 0.1");
            Assert.Equal(1, ctx.Inventory.inventory.GetAmountOf(Assets.Thing("Test kit")));

            Host.Execute("press T");
            Assert.NotNull(Host.FindUi("Test inventory(Clone)"));
            Assert.NotNull(Host.FindUi("Slot 1"));
            Host.Execute("press Escape");

            Host.Execute("button DamageChecker Physics damage");
            Assert.Equal(95f, ctx.Stats.Health.Value);

            Host.Execute("button Tester Generate");
            Assert.InRange(EngineLoop.SceneObjects.Count(go => go.name.StartsWith("Rock ")), 6, 8);
            Assert.InRange(EngineLoop.SceneObjects.Count(go => go.name == "Sticks(Clone)"), 4, 6);
        }

        [Fact]
        public void AttributeHandlersGiveTheTabsNameAndWriteTheLabel()
        {
            var tab = typeof(PlantWithFruits).GetField("states", BindingFlags.Instance | BindingFlags.NonPublic)
                .GetCustomAttribute<CuriousAttributes.Tab>();
            IHandler tabHandler = tab.GetHandler();
            tabHandler.Initialize(tab);
            Assert.Equal("States", ((ISingleLocalContainerHandler)tabHandler).ContainerName);

            var label = new CuriousAttributes.Label("Speed");
            var settings = new DrawSettings();
            IHandler labelHandler = label.GetHandler();
            labelHandler.Initialize(label);
            labelHandler.SetDrawSettings(settings);
            Assert.Equal("Speed", settings.label.text);
        }
    }
}
