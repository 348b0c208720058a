// Stand-in for the Unity engine: an object of the scene (or of a prefab asset) holding a Transform
// and components. Creating one puts it into the running scene.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the Transform and the other components in one list, Transform first, which the
    /// GetComponent calls search in order; it skips several checks that Unity's GameObject makes.
    /// </summary>
    public sealed class GameObject : Object
    {
        // Components in the order they were added; [0] is always the Transform.
        internal readonly List<Component> components = new List<Component>();
        private Transform m_Transform;
        private bool m_ActiveSelf = true;
        private string m_Tag = "Untagged";
        private int m_Layer;
        // The root of a prefab asset: it and everything under it is outside the scene.
        internal bool isPrefabRoot;

        public GameObject(string name) : this(false, name)
        {
        }

        public GameObject(string name, params Type[] components)
            : this(components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0, name)
        {
            if (components == null) return;
            foreach (Type t in components)
            {
                if (t == typeof(Transform) || t == typeof(RectTransform)) continue;
                AddComponent(t);
            }
        }

        private GameObject(bool rectTransform, string name)
        {
            this.name = name;
            m_Transform = (Transform)CreateComponent(rectTransform ? typeof(RectTransform) : typeof(Transform));
            components.Add(m_Transform);
            EngineLoop.RegisterGameObject(this);
        }

        /// <summary>A GameObject with a Transform (or a RectTransform), no messages sent.</summary>
        internal static GameObject CreateRaw(string name, bool rectTransform) => new GameObject(rectTransform, name);

        public Transform transform => m_Transform;

        public GameObject gameObject => this;

        public string tag
        {
            get => m_Tag;
            // Any string is stored as the tag here, unlike Unity, which throws for a tag not
            // defined in its tag list.
            set => m_Tag = value ?? "Untagged";
        }

        public int layer
        {
            get => m_Layer;
            // Any integer is stored here, unlike Unity, which accepts only layers 0 to 31 and
            // reports an error otherwise.
            set => m_Layer = value;
        }

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t is not null; t = t.parent)
                {
                    if (!t.gameObject.m_ActiveSelf) return false;
                }
                return true;
            }
        }

        /// <summary>Alive, in the scene (not under a prefab root) and active in the hierarchy.</summary>
        internal bool IsLive
        {
            get
            {
                if (destroyed) return false;
                Transform t = m_Transform;
                while (true)
                {
                    GameObject go = t.gameObject;
                    if (!go.m_ActiveSelf) return false;
                    if (t.parent is null) return !go.isPrefabRoot;
                    t = t.parent;
                }
            }
        }

        /// <summary>Alive and not under a prefab root.</summary>
        internal bool IsInScene
        {
            get
            {
                if (destroyed) return false;
                Transform t = m_Transform;
                while (t.parent is not null) t = t.parent;
                return !t.gameObject.isPrefabRoot;
            }
        }

        internal void SetActiveRaw(bool value) => m_ActiveSelf = value;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            if (!destroyed) Lifecycle.RefreshTree(this);
        }

        public bool CompareTag(string tag) => m_Tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == null) throw new ArgumentNullException(nameof(componentType));
            if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type '" + componentType.Name + "' on '" + name + "'");
                return null;
            }
            if (componentType == typeof(Transform)) return m_Transform;
            if (componentType == typeof(RectTransform))
            {
                if (m_Transform is RectTransform rt) return rt;
                ReplaceTransform();
                return m_Transform;
            }

            foreach (RequireComponent req in componentType.GetCustomAttributes<RequireComponent>(true))
            {
                // Only the first type a RequireComponent names is added here; Unity also adds the
                // second and third types it names.
                Type needed = req.m_Type0;
                if (needed != null && !needed.IsAbstract && GetComponent(needed) == null) AddComponent(needed);
            }

            Component c = CreateComponent(componentType);
            components.Add(c);
            EngineLoop.RegisterComponent(c);
            if (c is Behaviour b) Lifecycle.Refresh(b);
            return c;
        }

        /// <summary>Constructs a component of this GameObject without adding it or sending messages.</summary>
        internal Component CreateComponent(Type type)
        {
            GameObject saved = Component.constructingOwner;
            Component.constructingOwner = this;
            try
            {
                return (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            finally
            {
                Component.constructingOwner = saved;
            }
        }

        // AddComponent<RectTransform> on a plain object: the Transform becomes a RectTransform in place.
        private void ReplaceTransform()
        {
            Transform old = m_Transform;
            var rect = (RectTransform)CreateComponent(typeof(RectTransform));
            rect.TakeOver(old);
            m_Transform = rect;
            components[0] = rect;
            old.destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t) return t;
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t) found.Add(t);
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        /// <summary>Depth first, this object first; inactive objects are skipped unless includeInactive.</summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            return FindInChildren<T>(this, includeInactive);
        }

        private static T FindInChildren<T>(GameObject go, bool includeInactive)
        {
            if (!includeInactive && !go.m_ActiveSelf) return default;
            foreach (Component c in go.components)
            {
                if (c is T t) return t;
            }
            foreach (Transform child in go.m_Transform.children)
            {
                T t = FindInChildren<T>(child.gameObject, includeInactive);
                if (t != null) return t;
            }
            return default;
        }

        /// <summary>
        /// Calls the most-derived method of that name (with the argument if it takes one) on each
        /// enabled MonoBehaviour of this object; exceptions are logged.
        /// </summary>
        internal void SendMessageInternal(string method, object arg)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && mb.enabled)
                {
                    Message m = Message.Find(mb.GetType(), method, true);
                    if (m != null) m.Call(mb, arg);
                }
            }
        }
    }
}
