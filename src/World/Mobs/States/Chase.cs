/*
 * Chase state, driven from Update while the state is working. With a target beyond
 * minChaseDistance the mob runs toward it, and Moving's target point is refreshed every frame.
 * Within that distance it stops and enters the attack phase. OnAttack plays the attack sound and
 * applies the hit through Attacker only if the target is still within attackDistance, then ends
 * the attack. isAttacking keeps the mob from resuming the chase mid-attack even if the target
 * moves away; only OnAttack or StopWorking clear it.
 */
using World.AttackEngine;
using World.Mobs.MovingEngine;
using UnityEngine;
using CuriousAttributes;

namespace World.Mobs.States
{
    [AddComponentMenu("World/Mobs/Behaviours states/Chase state")]
    public class Chase : State
    {
        [SerializeField]
        [MinAttribute(0f)]
        [ExpandGroup("Animation values")]
        private int runStateValue = 1;
        [SerializeField]
        [MinAttribute(0f)]
        [ExpandGroup("Animation values")]
        private int attackStateValue = 2;

        [SerializeField]
        private Moving moving;
        [SerializeField]
        private Attacker attacker;

        [SerializeField]
        [MinAttribute(0f)]
        private float minChaseDistance = 1;
        public float AttackDistance
        {
            get
            {
                return attackDistance;
            }
        }
        /// <summary>
        /// Example with minChaseDistance 1 and attackDistance 1.5: an attack starts at 0.9. If the
        /// target has moved to 1.4 when OnAttack runs the hit lands, and at 2 it does not.
        /// </summary>
        [SerializeField]
        [MinAttribute(0f)]
        private float attackDistance = 1;
        /// <summary>
        /// Written by the owning mob (SimpleWalkingMob sets it from detection and damage); read
        /// every frame here.
        /// </summary>
        [DisplayOnly]
        public Transform target;

        [SerializeField]
        private AudioClip walkSound;
        [SerializeField]
        private AudioClip attackSound;

        /// <summary>
        /// Start means neither phase has been entered yet, which forces the first chase frame to
        /// start moving, the animation and the sound.
        /// </summary>
        private enum ChaseState
        {
            Start,
            Chase,
            Attack
        }
        private ChaseState state;
        private bool isAttacking;

        protected override void StartWorking()
        {

        }

        private void Update()
        {
            if (IsWorking)
            {
                if (target != null)
                {
                    if (Vector2.Distance(mob.MobTransform.position, target.position) <= minChaseDistance)
                    {
                        // A new attack phase begins only after the state has left Attack. While
                        // the target stays in range after OnAttack, nothing here re-sends the
                        // animation or sets isAttacking again.
                        if (state != ChaseState.Attack)
                        {
                            moving.StopMoving();
                            state = ChaseState.Attack;
                            mob.PlayAnimation(attackStateValue);
                            isAttacking = true;
                        }
                    }
                    else
                    {
                        if (!isAttacking)
                        {
                            // StartMoving, the run animation and the looping walk sound happen
                            // only on entering the chase phase; later frames only move the target
                            // point.
                            if (state != ChaseState.Chase)
                            {
                                state = ChaseState.Chase;
                                mob.PlayAnimation(runStateValue);
                                mob.PlaySound(walkSound, true);
                                moving.StartMoving(target.position);
                            }
                            moving.TargetPoint = target.position;
                        }
                    }
                }
                else
                {
                    // Without a target the mob halts and resets to Start, so a later target
                    // restarts the chase from scratch.
                    moving.StopMoving();
                    state = ChaseState.Start;
                }
            }
        }

        /// <summary>
        /// Plays the sound even when the state has stopped or the target is gone, and always ends
        /// the attack.
        /// </summary>
        private void OnAttack()
        {
            mob.PlaySound(attackSound, false);
            if(IsWorking && target != null)
            {
                if (Vector2.Distance(mob.MobTransform.position, target.position) <= attackDistance)
                {
                    attacker.Attack(target.gameObject, mob.MobTransform.gameObject);
                }
            }
            isAttacking = false;
        }
        /// <summary>
        /// Resets phase and attack flag so the next start of this state begins from Start, and
        /// stops movement and sound.
        /// </summary>
        protected override void StopWorking()
        {
            state = ChaseState.Start;
            isAttacking = false;
            moving.StopMoving();
            StopAllCoroutines();
            mob.StopSound();
        }
    }
}
