/*
 * Close-range attack state: only targets within attackDistance of the mob are passed to the
 * Attacker, and starting the state plays the attack animation.
 */
using UnityEngine;
using World.AttackEngine;

namespace World.Mobs.States
{
    [AddComponentMenu("World/Mobs/Behaviours states/Static attack state")]
    public class StaticAttack : AttackState
    {
        [SerializeField]
        [Min(0f)]
        private int attackStateValue = 2;
        [SerializeField]
        [Min(0f)]
        private float attackDistance = 1;
        [SerializeField]
        private AudioClip attackSound;
        [SerializeField]
        private Attacker attacker;
        [SerializeField]
        private bool soundOnlyIfDamaged;

        public float AttackDistance { get => attackDistance; }

        protected override void StartWorking()
        {
            mob.PlayAnimation(attackStateValue);
        }

        protected override void StopWorking()
        {
            
        }

        public override void Attack(Transform target)
        {
            // Distance is measured between transform positions, so a target standing exactly
            // attackDistance away still counts as in range.
            if(Vector2.Distance(target.position, mob.MobTransform.position) <= attackDistance)
            {
                attacker.Attack(target.gameObject, mob.MobTransform.gameObject);
                // With soundOnlyIfDamaged, a miss is silent; otherwise the sound below plays
                // whether or not the target was in range.
                if(soundOnlyIfDamaged)
                {
                    mob.PlaySound(attackSound, loop: false); 
                }
            }
            if (!soundOnlyIfDamaged)
            {
                mob.PlaySound(attackSound, loop: false);
            }
        }

        public override void Attack(Transform[] targets)
        {
            // Each target is checked separately. The sound then plays once per call, even if none
            // of the targets were in range, and soundOnlyIfDamaged does not affect this overload.
            for (int i = 0; i < targets.Length; i++)
            {
                if(Vector2.Distance(targets[i].position, mob.MobTransform.position) <= attackDistance)
                {
                    attacker.Attack(targets[i].gameObject, mob.MobTransform.gameObject);
                }
            }
            mob.PlaySound(attackSound, loop: false);
        }
    }
}
