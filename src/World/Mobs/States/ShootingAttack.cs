/*
 * Ranged attack state: starting it plays the attack animation. Each Attack passes the target to
 * the Attacker, with the mob's own object as the source, and plays the attack sound once, without
 * any distance check.
 */
using UnityEngine;
using World;
using World.AttackEngine;
using CuriousAttributes;

namespace World.Mobs.States
{
    [AddComponentMenu("World/Mobs/Behaviours states/Shooting attack state")]
    public class ShootingAttack : AttackState
    {
        [SerializeField]
        [Min(0f)]
        [ExpandGroup("Animation values")]
        private int idleStateValue = 1;
        [SerializeField]
        [Min(0f)]
        [ExpandGroup("Animation values")]
        private int attackStateValue = 2;
        [SerializeField]
        [Min(0f)]
        private float attackDistance = 4;
        [SerializeField]
        private AudioClip attackSound;
        [SerializeField]
        private Attacker attacker;

        protected override void StartWorking()
        {
            mob.PlayAnimation(attackStateValue);
        }

        protected override void StopWorking()
        {
            
        }

        public override void Attack(Transform target)
        {
            attacker.Attack(target.gameObject, mob.MobTransform.gameObject);
            mob.PlaySound(attackSound, loop: false);
        }

        public override void Attack(Transform[] targets)
        {
            // Only the first target is attacked; an empty array throws an index exception.
            Attack(targets[0]);
        }
    }
}
