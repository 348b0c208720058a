// Stand-in for the Unity engine: assets by path (like "Things/Apple", no extension) from a table
// that the host fills with Register. For T a component, a GameObject asset stands for its T.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        // In the order they were registered; a path registered again takes the new asset.
        private static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

        public static void Register(string path, Object asset)
        {
            if (path == null) throw new ArgumentNullException(nameof(path));
            path = Normalize(path);
            int i = IndexOf(path);
            if (i >= 0) assets[i] = new KeyValuePair<string, Object>(path, asset);
            else assets.Add(new KeyValuePair<string, Object>(path, asset));
        }

        public static Object Load(string path)
        {
            int i = IndexOf(Normalize(path ?? ""));
            return i >= 0 ? assets[i].Value : null;
        }

        public static T Load<T>(string path) where T : Object => As<T>(Load(path));

        /// <summary>Every asset registered at "folder/..." (any depth) that is a T or a GameObject with a T.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Normalize(path ?? "");
            var found = new List<T>();
            foreach (KeyValuePair<string, Object> entry in assets)
            {
                if (folder.Length > 0 && !entry.Key.StartsWith(folder + "/", StringComparison.OrdinalIgnoreCase)) continue;
                T t = As<T>(entry.Value);
                if (t != null) found.Add(t);
            }
            return found.ToArray();
        }

        private static T As<T>(Object asset) where T : Object
        {
            if (asset == null) return null;
            if (asset is T t) return t;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(typeof(T))) return go.GetComponent(typeof(T)) as T;
            return null;
        }

        private static int IndexOf(string path)
        {
            for (int i = 0; i < assets.Count; i++)
            {
                if (string.Equals(assets[i].Key, path, StringComparison.OrdinalIgnoreCase)) return i;
            }
            return -1;
        }

        private static string Normalize(string path) => path.Replace('\\', '/').Trim('/');

        internal static void ResetInternal() => assets.Clear();
    }
}
