/*
 * Standing state: on start it sets the idle animation value and loops the idle sound, and on stop
 * it stops its coroutines and the sound.
 */
using UnityEngine;
using CuriousAttributes;

namespace World.Mobs.States
{
    [AddComponentMenu("World/Mobs/Behaviours states/Idle state")]
    public class Idle : State
    {
        [SerializeField]
        [MinAttribute(0f)]
        private int idleStateValue = 0;
        [SerializeField]
        private AudioClip idleSound;

        protected override void StartWorking()
        {
            mob.PlayAnimation(idleStateValue);
            mob.PlaySound(idleSound, true);
        }
        protected override void StopWorking()
        {
            StopAllCoroutines();
            mob.StopSound();
        }
    }
}
