using Database.Locations;
using Example.Scenes;

namespace Game.Tests
{
    /// <summary>
    /// Between Host.Start and "click Play": the plain sector gets no mobs and no items lying about,
    /// so a wandering mob or a random pick-up can't change what a test of another job counts.
    /// </summary>
    public static class QuietPlain
    {
        public static void Apply()
        {
            SceneKit.Set(Assets.Locations[WorldContent.PlainLocation], "mobsData", new MobData[0]);
            SceneKit.Set(Assets.Locations[WorldContent.PlainLocation], "itemsData", new ItemData[0]);
        }
    }
}
