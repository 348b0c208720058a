using Example.Scenes;
using MenuEngine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartShowsTheStartPageAndSetPageMatchesNamesLoosely()
        {
            EngineLoop.Reset();
            GameObject main = null, settings = null;
            MenuController menu = null;
            SceneManager.RegisterScene("Pages", () =>
            {
                main = new GameObject("Main");
                settings = new GameObject("Settings");
                menu = new GameObject("Menu").AddComponent<MenuController>();
                SceneKit.Set(menu, "pages", new[]
                {
                    new Page { Name = "Main Menu", PageObject = main },
                    new Page { Name = "Settings", PageObject = settings },
                });
                SceneKit.Set(menu, "StartPageName", "Settings");
            });
            SceneManager.LoadScene("Pages");
            EngineLoop.Frame();

            Assert.False(main.activeSelf);
            Assert.True(settings.activeSelf);

            menu.SetPage("main menu");
            Assert.True(main.activeSelf);
            Assert.Equal("Main Menu", menu.CurrentPage);
        }
    }
}
