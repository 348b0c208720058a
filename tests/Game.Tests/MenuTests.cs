/*
 * Starts the menu scene through the test host and checks three things. The controller reports
 * "Main Menu" as its page. SetPage accepts "mainmenu", written in lower case and without the
 * space, for that page. Clicking Quit sets the loop's quit flag.
 */
using System.Linq;
using Example;
using MenuEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MenuTests : GameTest
    {
        [Fact]
        public void TheMenuSceneShowsItsStartPageMatchesPageNamesLooselyAndQuits()
        {
            Host.Start(folder);
            MenuController menu = EngineLoop.SceneObjects.Select(o => o.GetComponent<MenuController>()).First(m => m != null);
            Assert.NotNull(Host.FindUi("Main Menu"));
            Assert.Equal("Main Menu", menu.CurrentPage);

            // The page is hidden first, so finding "Play" afterwards depends on SetPage having
            // shown it again.
            Host.FindUi("Main Menu").SetActive(false);
            menu.SetPage("mainmenu");
            Assert.NotNull(Host.FindUi("Play"));

            Assert.False(EngineLoop.QuitRequested);
            Host.Execute("click Quit");
            Assert.True(EngineLoop.QuitRequested);
        }
    }
}
