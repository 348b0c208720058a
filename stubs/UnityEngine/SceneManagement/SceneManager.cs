// Stand-in for the Unity engine: scenes are built in code by builders that the host registers.
// LoadScene takes effect at the end of the frame (or at the start of the next Frame when called
// between frames): the old scene's objects are destroyed, then the builder runs with Awake and
// OnEnable held back until it returns.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static string pending;

        public static string ActiveSceneName { get; private set; } = "";

        public static void RegisterScene(string name, Action build)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            builders[name] = build ?? throw new ArgumentNullException(nameof(build));
        }

        public static void LoadScene(string sceneName)
        {
            if (sceneName == null || !builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pending = sceneName;
        }

        /// <summary>Does a requested load, if any (frame steps 1 and 11).</summary>
        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            ActiveSceneName = name;
            EngineLoop.SwapScene(builders[name]);
        }

        internal static void ResetInternal()
        {
            builders.Clear();
            pending = null;
            ActiveSceneName = "";
        }
    }
}
