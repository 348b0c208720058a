// Stand-in for the Unity engine: the base of scripts. The loop sends it the messages it declares
// (see Message, Lifecycle, EngineLoop); it runs coroutines and delayed invokes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Coroutines and invokes started on this behaviour that may still run.
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Runs the routine at once up to its first yield; the loop resumes it after that.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (gameObject == null || destroyed || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine, null);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine == null) return;
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.isInvoke && ReferenceEquals(c.routine, routine)) Coroutine.Stop(new[] { c });
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.owner, this) && !routine.isInvoke) Coroutine.Stop(new[] { routine });
        }

        public void StopAllCoroutines()
        {
            Coroutine.Stop(coroutines.FindAll(c => !c.isInvoke));
        }

        /// <summary>Calls the method of that name after time seconds (scaled time).</summary>
        public void Invoke(string methodName, float time) => StartInvoke(methodName, time, -1f);

        /// <summary>Calls the method of that name after time seconds, then every repeatRate seconds.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 0f) throw new ArgumentException("Invoke repeat rate has to be larger than 0.00001F");
            StartInvoke(methodName, time, repeatRate);
        }

        public void CancelInvoke() => Coroutine.Stop(coroutines.FindAll(c => c.isInvoke));

        public void CancelInvoke(string methodName) =>
            Coroutine.Stop(coroutines.FindAll(c => c.isInvoke && c.invokeName == methodName));

        private void StartInvoke(string methodName, float time, float repeatRate)
        {
            if (destroyed || gameObject == null) return;
            Coroutine.Start(this, InvokeRoutine(methodName, time, repeatRate), methodName);
        }

        private IEnumerator InvokeRoutine(string methodName, float time, float repeatRate)
        {
            yield return time > 0f ? new WaitForSeconds(time) : null;
            while (true)
            {
                Message m = Message.Find(GetType(), methodName, false);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                    yield break;
                }
                m.Call(this);
                if (repeatRate <= 0f) yield break;
                yield return new WaitForSeconds(repeatRate);
            }
        }

        // Deactivation stops coroutines (not invokes).
        internal void StopCoroutinesOnDeactivation()
        {
            if (coroutines.Count == 0) return;
            Coroutine.Stop(coroutines.FindAll(c => !c.isInvoke));
        }

        // Destruction stops everything.
        internal void StopEverything()
        {
            if (coroutines.Count == 0) return;
            Coroutine.Stop(coroutines.ToArray());
        }
    }
}
