/*
 * A concrete mob that walks by default and chases. It chases the first detected enemy, or the
 * attacker on physics damage, and on losing its target re-selects the nearest enemy still
 * detected. Chemical damage interrupts with a 1.5-second damaged state, after which the mob
 * resumes chasing. Death plays a 2-second death state and only then runs the base removal. The
 * current target is stored in chaseState.target, which these handlers and the Chase state share
 * and read.
 */
using UnityEngine;
using CuriousAttributes;
using VitalStatsEngine;
using World.Mobs.MovingEngine;
using World.Mobs.DetectionEngine;
using World.Mobs.States;
using World.DamageEngine;
using SaveLoadEngine;

namespace World.Mobs
{
    [AddComponentMenu("World/Mobs/Simple walking mob")]
    public class SimpleWalkingMob : Mob
    {
        [SerializeField]
        [Tab("Components")]
        private SpriteRenderer myrenderer;
        [SerializeField]
        [Tab("Components")]
        private Moving moving;
        [SerializeField]
        [Tab("Components")]
        private EnemyDetector enemyDetector;
        [SerializeField]
        [Tab("Components")]
        private DamageApplySystem damageApplySystem;
        [SerializeField]
        [Tab("States")]
        private Walk walkState;
        [SerializeField]
        [Tab("States")]
        private Chase chaseState;
        [SerializeField]
        [Tab("States")]
        private Damaged damagedState;
        [SerializeField]
        [Tab("States")]
        private Death deathState;

        [SerializeField][ExpandGroup("Animation")]
        private bool isRightDefaultDirection;

        /// <summary>
        /// base.Start runs first for the health subscription; all listeners are registered before
        /// the mob enters the walk state.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            enemyDetector.AddOnEnemyDetectedListener(OnNewEnemyDetected);
            enemyDetector.AddOnEnemyDisappearedListener(OnEnemyDisappeared);
            damageApplySystem.AddOnPhysicsDamageAppliedListener(OnPhysicsDamage);
            damageApplySystem.AddOnChemicalDamageAppliedListener(OnChemicalDamage);

            SetBehaviourState(walkState);
        }

        private void Update()
        {
            // Same facing rule as MobFlipper: a zero delta keeps the last facing.
            if(moving.Delta.x > 0)
            {
                myrenderer.flipX = !isRightDefaultDirection;
            }
            else if(moving.Delta.x < 0)
            {
                myrenderer.flipX = isRightDefaultDirection;
            }
        }

        /// <summary>
        /// Callback for the timed states. After the damaged state, the mob goes back to chase,
        /// picking the nearest enemy if it has no target. If none is found, SelectEnemy has already
        /// switched to walk. After the death state, only the base removal runs.
        /// </summary>
        private void OnStateFinished(State finishedState)
        {
            if(finishedState == damagedState)
            {
                if(chaseState.target == null)
                {
                    SelectEnemy();
                    if(chaseState.target != null)
                        SetBehaviourState(chaseState);
                }
                else
                {
                    SetBehaviourState(chaseState);
                }
            }
            else if(finishedState == deathState)
            {
                base.Death();
            }
        }

        /// <summary>
        /// Linear scan that keeps the enemy nearest to the mob. For example, with distances 4, 2, 3
        /// the target goes from the first enemy to the second and stays there. With no enemies the
        /// target stays as it was, and callers clear it beforehand, so the result is walk. A found
        /// target causes no state change here.
        /// </summary>
        private void SelectEnemy()
        {
            for (int i = 0; i < enemyDetector.Enemies.Length; i++)
            {
                if (i == 0)
                {
                    chaseState.target = enemyDetector.Enemies[0].EnemyTransform;
                }
                else
                {
                    if (Vector2.Distance(chaseState.target.position, mobTransform.position) > Vector2.Distance(enemyDetector.Enemies[i].EnemyTransform.position, mobTransform.position))
                    {
                        chaseState.target = enemyDetector.Enemies[i].EnemyTransform;
                    }
                }
            }

            if (chaseState.target == null)
            {
                SetBehaviourState(walkState);
            }
        }

        private void OnNewEnemyDetected(EnemyDetector.EnemyData enemy)
        {
            // Only an idle slot is filled; enemies detected while a target exists are considered
            // only by a later SelectEnemy.
            if(chaseState.target == null)
            {
                chaseState.target = enemy.EnemyTransform;
                SetBehaviourState(chaseState);
            }
        }

        private void OnEnemyDisappeared(EnemyDetector.EnemyData enemy)
        {
            // Losing some other enemy changes nothing. Losing the current target triggers
            // re-selection. When there is no target at all, the mob goes back to walking.
            if(chaseState.target != null)
            {
                if(chaseState.target == enemy.EnemyTransform)
                {
                    chaseState.target = null;
                    SelectEnemy();
                }
            }
            else
            {
                SetBehaviourState(walkState);
            }
        }

        private void OnPhysicsDamage(float damage, GameObject attacker)
        {
            // An existing target is kept even if a different attacker hits. Switching to chase is
            // a no-op when the mob is already chasing.
            if(chaseState.target == null)
            {
                chaseState.target = attacker.transform;
            }
            SetBehaviourState(chaseState);
        }

        private void OnChemicalDamage(float damage)
        {
            // Replaces any current state. OnStateFinished decides what follows once the damaged
            // state finishes.
            SetBehaviourState(damagedState, 1.5f, OnStateFinished);
        }

        protected override void Death()
        {
            // The order matters: the death state must be set before the machine is stopped, or the
            // switch would be ignored. Stopping afterwards keeps later damage or detection events
            // from replacing the death state.
            SetBehaviourState(deathState, 2f, OnStateFinished);
            StopStateMachine();
        }
    }
}
