/*
 * Wears an item down over time while it stays in a slot. Setting the systems environment marks the
 * item as in the slot and schedules a wait of deltaTime through CoroutineMaster. Each Continue
 * call lowers the main property's Strength by one while decay is on, then schedules the next wait.
 * The chain ends once the item leaves the slot.
 */
using UnityEngine;
using PlayerSystems.Coroutines;

namespace ThingEngine
{
    [CreateAssetMenu(fileName ="Time Destroyed",menuName ="Properties/Other/New time destroyed property",order =0), System.Serializable]
    public class TimeDestroyed : SloteMovementDependProperty, ICoroutineable
    {
        [SerializeField, Min(0f)] private float deltaTime;
        private bool IsInSLote;
        private CoroutineMaster coroutineMaster;
        /// <summary>
        /// StopDestroying only pauses the Strength drop; waits keep being scheduled, so
        /// ContinueDestroying resumes on the next tick.
        /// </summary>
        private bool isDestroying = true;

        public void StopDestroying()
        {
            isDestroying = false;
        }
        public void ContinueDestroying()
        {
            isDestroying = true;
        }
        protected override void OnInitSystemsEnvironment()
        {
            IsInSLote = true;
            if (coroutineMaster == null)
            {
                coroutineMaster = systemsEnvironment.GetSystem<CoroutineMaster>();
            }
            coroutineMaster.Wait(this,deltaTime);
        }

        public override void BeRemovedFromSlote()
        {
            IsInSLote = false;
        }

        public void Continue()
        {
            if (IsInSLote && mainProperty != null)
            {
                if (isDestroying)
                {
                    mainProperty.Strength--;
                }
                // Rescheduling here keeps the chain going; it ends only when the slot or
                // main-property check above fails.
                coroutineMaster.Wait(this, deltaTime);
            }
        }

        public override ThingProperty GetCopy()
        {
            TimeDestroyed copy=CreateInstance<TimeDestroyed>();
            copy.deltaTime = deltaTime;
            return copy;
        }
    }
}
