using System;
using System.IO;
using Database.Locations;
using Example;
using Example.Scenes;

namespace Game.Tests
{
    /// <summary>
    /// The base of the tests that play: a save folder of their own, deleted afterwards, and a game
    /// started from the menu in a plain sector without mobs or items lying about, so that a
    /// wandering mob or a random pick-up can't change what a test of another job counts.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        public virtual void Dispose()
        {
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        internal GameContext StartQuiet()
        {
            Host.Start(folder);
            SceneKit.Set(Assets.Locations[WorldContent.PlainLocation], "mobsData", new MobData[0]);
            SceneKit.Set(Assets.Locations[WorldContent.PlainLocation], "itemsData", new ItemData[0]);
            Host.Execute("click Play");
            return GameScene.Current;
        }
    }
}
