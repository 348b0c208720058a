// Stand-in for the Unity engine: a data asset made in code. As in Unity, a new instance gets
// Awake and OnEnable at once.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (!typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("Instance of " + type.Name + " couldn't be created because it is not a ScriptableObject type that can be made.");
                return null;
            }
            try
            {
                var so = (ScriptableObject)Activator.CreateInstance(type, true);
                Message.Find(type, "Awake", false)?.Call(so);
                Message.Find(type, "OnEnable", false)?.Call(so);
                return so;
            }
            catch (System.Reflection.TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
