/*
 * Checks the first path through the game: the host starts on the save folder in the Menu scene, a
 * click on Play and one second of waiting bring up the Game scene, and the test then checks the
 * generated floor, the world items, the player at the origin and full Health, Hunger and Thirst
 * sliders.
 */
using System.Linq;
using Example;
using Example.Scenes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void PlayStartsANewGameInAGeneratedSectorWithTheHud()
        {
            Host.Start(folder);
            Assert.Equal("Menu", SceneManager.ActiveSceneName);

            Host.Execute("click Play");
            Host.Execute("wait 1");

            Assert.Equal("Game", SceneManager.ActiveSceneName);
            string[] names = EngineLoop.SceneObjects.Select(o => o.name).ToArray();
            Assert.Contains(names, n => n.StartsWith("Grass floor"));
            Assert.Contains(names, n => n.StartsWith("WorldItem"));
            Assert.Equal(Vector3.zero, GameScene.Current.PlayerTransform.position);

            string screen = Host.Screen();
            Assert.Contains("Health slider=100/100", screen);
            Assert.Contains("Hunger slider=100/100", screen);
            Assert.Contains("Thirst slider=100/100", screen);
        }
    }
}
