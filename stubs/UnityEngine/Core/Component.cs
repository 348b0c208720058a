// Stand-in for the Unity engine: a part of a GameObject. The GameObject that creates a component
// is known while its constructor runs, so derived constructors can use gameObject and transform.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        // The GameObject that is creating a component right now (see GameObject.CreateComponent).
        [ThreadStatic] internal static GameObject constructingOwner;

        private GameObject m_GameObject;

        public Component()
        {
            m_GameObject = constructingOwner;
        }

        public GameObject gameObject => m_GameObject;

        public Transform transform => m_GameObject?.transform;

        public string tag
        {
            get => m_GameObject.tag;
            set => m_GameObject.tag = value;
        }

        internal override string GetObjectName() => m_GameObject != null ? m_GameObject.name : base.GetObjectName();

        internal override void SetObjectName(string value)
        {
            if (m_GameObject != null) m_GameObject.name = value;
            else base.SetObjectName(value);
        }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();

        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();

        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
    }
}
