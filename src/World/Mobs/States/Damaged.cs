/*
 * Hit-reaction state: on start it sets the damaged animation value and plays the damaged sound
 * once, and on stop it stops its coroutines and the mob's sound.
 */
using UnityEngine;
using CuriousAttributes;

namespace World.Mobs.States
{
    [AddComponentMenu("World/Mobs/Behaviours states/Damaged state")]
    public class Damaged : State
    {
        [SerializeField]
        [MinAttribute(0f)]
        private int damagedStateValue = 3;

        [SerializeField]
        private AudioClip damagedSound;

        protected override void StartWorking()
        {
            mob.PlayAnimation(damagedStateValue);
            mob.PlaySound(damagedSound, false);
        }
        protected override void StopWorking()
        {
            StopAllCoroutines();
            mob.StopSound();
        }
    }
}
