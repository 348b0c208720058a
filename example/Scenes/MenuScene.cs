// The host's stand-in for the Unity editor's Menu scene: a camera, a MenuController whose page
// "Main Menu" has the buttons "Play" (GameLoader.LoadGame) and "Quit" (MenuController.Quit).
using MenuEngine;
using SaveLoadEngine;
using UnityEngine;
using UnityEngine.UI;

namespace Example.Scenes
{
    /// <summary>
    /// Builds the menu scene's objects in code: a camera tagged MainCamera and pulled back to z
    /// -10, a GameLoader object, and a canvas whose MenuController holds a single page. The page's
    /// Play button is wired by method name to LoadGame on that loader, and its Quit button to Quit
    /// on the controller. The pages array and StartPageName are set only after the buttons exist,
    /// and the start name is the same string as the one page's Name. NatureContent.BuildMenu runs
    /// last.
    /// </summary>
    public static class MenuScene
    {
        public const string Name = "Menu";

        public static void Build()
        {
            GameObject camera = SceneKit.NewObject("Main Camera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            camera.AddComponent<Camera>();

            GameLoader loader = SceneKit.NewObject("GameLoader").AddComponent<GameLoader>();

            GameObject canvas = SceneKit.NewUi("Canvas");
            MenuController menu = canvas.AddComponent<MenuController>();

            GameObject mainMenu = SceneKit.NewUi("Main Menu", canvas.transform);
            SceneKit.NewText("Title", mainMenu.transform, "Survival");
            Button play = SceneKit.NewButton("Play", mainMenu.transform, "Play");
            SceneKit.OnClick(play, loader, nameof(GameLoader.LoadGame));
            Button quit = SceneKit.NewButton("Quit", mainMenu.transform, "Quit");
            SceneKit.OnClick(quit, menu, nameof(MenuController.Quit));

            SceneKit.Set(menu, "pages", new[]
            {
                new Page { Name = "Main Menu", PageObject = mainMenu, transitions = new Transition[0] },
            });
            SceneKit.Set(menu, "StartPageName", "Main Menu");
            NatureContent.BuildMenu();
        }
    }
}
