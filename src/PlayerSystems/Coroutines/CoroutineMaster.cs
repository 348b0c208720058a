/*
 * Runs delayed callbacks. Wait or WaitStatic starts a coroutine that waits the given number of
 * real-time seconds, ignoring time scale, and then calls Continue on the ICoroutineable.
 * WaitStatic goes through the instance stored by the most recently enabled CoroutineMaster.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PlayerSystems.Coroutines
{
    public class CoroutineMaster : PlayerSystem
    {
        private static CoroutineMaster master;

        private void OnEnable()
        {
            master = this;
        }

        static public void WaitStatic(ICoroutineable coroutineable, float time)
        {
            master.StartCoroutine(master.wait(coroutineable, time));
        }

        public void Wait(ICoroutineable coroutineable, float time)
        {
            StartCoroutine(wait(coroutineable, time));
        }
        private IEnumerator wait(ICoroutineable _coroutineable, float _time)
        {
            // A negative time throws when the coroutine first runs, so Continue is never reached.
            // A null coroutineable still waits and then does nothing.
            if (_time >= 0)
                yield return new WaitForSecondsRealtime(_time);
            else
                throw new System.Exception("[CoroutineMaster] The 'time' parameter is less 0!");

            if (_coroutineable != null)
                _coroutineable.Continue();
        }
    }
}
