// Stand-in for the Unity engine: callbacks that listeners add at run time and Invoke calls in the
// order they were added. Persistent calls (what the inspector's event lists hold: a target object
// and a public method's name) are serialized, so a clone of a prefab calls the cloned target; they
// run before the run-time listeners, and a destroyed target is skipped.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        [SerializeField] private Object m_Target;
        [SerializeField] private string m_MethodName;

        public PersistentCall()
        {
        }

        public PersistentCall(Object target, string methodName)
        {
            m_Target = target;
            m_MethodName = methodName;
        }

        internal void Invoke(Type[] types, object[] args)
        {
            if (m_Target == null) return;
            MethodInfo m = m_Target.GetType().GetMethod(m_MethodName, BindingFlags.Instance | BindingFlags.Public, null, types, null);
            if (m == null) throw new MissingMethodException(m_Target.GetType().Name, m_MethodName);
            try
            {
                m.Invoke(m_Target, args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    [Serializable]
    public class UnityEvent
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        /// <summary>For the host: what the inspector's list adds (a public method without parameters).</summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            m_PersistentCalls.Add(new PersistentCall(target, methodName));
        }

        public void AddListener(UnityAction call)
        {
            if (call != null) listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        /// <summary>Calls every listener; ones added or removed meanwhile count from the next Invoke.</summary>
        public void Invoke()
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray()) call.Invoke(Type.EmptyTypes, null);
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        /// <summary>For the host: what the inspector's list adds (a public method taking a T0).</summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            m_PersistentCalls.Add(new PersistentCall(target, methodName));
        }

        public void AddListener(UnityAction<T0> call)
        {
            if (call != null) listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            listeners.Remove(call);
        }

        /// <summary>Calls every listener; ones added or removed meanwhile count from the next Invoke.</summary>
        public void Invoke(T0 arg0)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray()) call.Invoke(new[] { typeof(T0) }, new object[] { arg0 });
            foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
        }
    }
}
