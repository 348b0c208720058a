// Stand-in for the Unity engine: the base of everything the engine owns. A destroyed object
// compares equal to null; Instantiate clones (see Cloner); Destroy takes effect at the end of
// the frame.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name = "";

        // Set once the object is really gone (end of frame, scene unload, reset).
        internal bool destroyed;
        // Destroy was called; it takes effect at the end of the frame.
        internal bool destroyPending;

        public string name
        {
            get => GetObjectName();
            set => SetObjectName(value);
        }

        internal virtual string GetObjectName() => m_Name;

        internal virtual void SetObjectName(string value) => m_Name = value ?? "";

        private static bool IsGone(Object o) => o is null || o.destroyed;

        private static bool Same(Object x, Object y)
        {
            bool xGone = IsGone(x);
            bool yGone = IsGone(y);
            if (xGone && yGone) return true;
            if (xGone || yGone) return false;
            return ReferenceEquals(x, y);
        }

        public static bool operator ==(Object x, Object y) => Same(x, y);

        public static bool operator !=(Object x, Object y) => !Same(x, y);

        public static implicit operator bool(Object exists) => !IsGone(exists);

        public override bool Equals(object other)
        {
            if (other is Object o) return Same(this, o);
            return other == null && destroyed;
        }

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, false, default, default);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Cloner.Clone(original, true, position, rotation);

        public static Object Instantiate(Object original) => Cloner.Clone(original, false, default, default);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Cloner.Clone(original, true, position, rotation);

        /// <summary>Removes the object at the end of the current frame (a GameObject with its children).</summary>
        public static void Destroy(Object obj)
        {
            if (IsGone(obj) || obj.destroyPending) return;
            obj.destroyPending = true;
            EngineLoop.QueueDestroy(obj);
        }

        /// <summary>Components of type T (or GameObjects) that are in the scene, alive and active in the hierarchy.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in EngineLoop.SceneObjects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (go is T self) found.Add(self);
                foreach (Component c in go.components)
                {
                    if (c is T t && !c.destroyed) found.Add(t);
                }
            }
            return found.ToArray();
        }
    }
}
