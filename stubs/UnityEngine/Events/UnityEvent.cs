// Stand-in for the Unity engine: callbacks that listeners add at run time and Invoke calls in the
// order they were added, after the calls set in the inspector (persistent calls: serialized, so a
// clone of a prefab calls the method on the clone of its target).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A call set in the inspector: a method of an object, by name.</summary>
    [System.Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [System.Serializable]
    public class UnityEvent
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        /// <summary>For the host: an inspector entry calling a parameterless method of target.</summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        public void AddListener(UnityAction call)
        {
            if (call != null) listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        /// <summary>Calls every listener; ones added or removed meanwhile count from the next Invoke.</summary>
        public void Invoke()
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.target != null) ((UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), call.target, call.methodName))();
            }
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            if (call != null) listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        /// <summary>Calls every listener; ones added or removed meanwhile count from the next Invoke.</summary>
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
        }
    }
}
