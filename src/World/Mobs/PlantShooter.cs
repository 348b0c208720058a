/*
 * Drives a stationary shooting plant through idle, prepared and attack states using an outer
 * detector whose enemies are only counted and an inner detector whose enemies are listed. Unlike a
 * plant that strikes every listed enemy, it shoots only the first entry and keeps a flipper pivot
 * on that same entry so the sprite faces it. PlantAttack fires, then prunes destroyed and dead
 * entries; state changes happen only in the detector handlers.
 */
using CuriousAttributes;
using System.Collections.Generic;
using UnityEngine;
using World.Mobs.DetectionEngine;
using World.Mobs.States;
using World.Mobs.MovingEngine;

namespace World.Mobs
{
    [AddComponentMenu("World/Mobs/Plant shooter")]
    public class PlantShooter : Mob
    {
        [SerializeField] [Tab("Components")] private EnemyDetector enemyDetector;
        [SerializeField] [Tab("Components")] private EnemyDetector attackableEnemyDetector;
        [SerializeField][Tab("Components")] private MobFlipper flipper;
        [Tab("States")][SerializeField] private Idle idleState;
        [Tab("States")][SerializeField] private Idle preparedState;
        [Tab("States")][SerializeField] private ShootingAttack attackState;
        [Tab("States")][SerializeField] private Death deathState;

        /// <summary>
        /// Enemies inside shooting range in arrival order; index 0 is the one faced and shot.
        /// </summary>
        private List<Transform> enemiesList = new();
        /// <summary>
        /// Count of enemies in the outer range, separate from the list.
        /// </summary>
        private int enemies;

        protected override void Start()
        {
            base.Start();
            enemyDetector.AddOnEnemyDetectedListener(OnNewEnemyDetected);
            enemyDetector.AddOnEnemyDisappearedListener(OnEnemyDisappeared);
            attackableEnemyDetector.AddOnEnemyDetectedListener(OnNewAttackableEnemyDetected);
            attackableEnemyDetector.AddOnEnemyDisappearedListener(OnAttackableEnemyDisappeared);
            SetBehaviourState(idleState);
        }

        private void OnNewEnemyDetected(EnemyDetector.EnemyData enemy)
        {
            enemies++;
            if (CurrentState == idleState)
            {
                SetBehaviourState(preparedState);
            }
        }

        private void OnEnemyDisappeared(EnemyDetector.EnemyData enemy)
        {
            enemies--;
            if (CurrentState == preparedState && enemies <= 0)
            {
                SetBehaviourState(idleState);
            }
        }
        private void OnNewAttackableEnemyDetected(EnemyDetector.EnemyData enemy)
        {
            enemiesList.Add(enemy.EnemyTransform);
            if (CurrentState != attackState)
            {
                // The pivot is set only when entering attack; while already attacking, newcomers
                // are appended behind the current first entry.
                flipper.SetupPivot(enemiesList[0]);
                SetBehaviourState(attackState);
            }
        }

        private void OnAttackableEnemyDisappeared(EnemyDetector.EnemyData enemy)
        {
            enemiesList.Remove(enemy.EnemyTransform);
            if (enemiesList.Count == 0)
            {
                if (enemies > 0)
                {
                    SetBehaviourState(preparedState);
                }
                else
                {
                    SetBehaviourState(idleState);
                }
                // With the list empty there is nothing left to face, so the pivot is removed after
                // choosing prepared or idle.
                flipper.DeletePivot();
            } 
            else
            {
                // Another enemy remains, so facing moves to the new first entry.
                flipper.SetupPivot(enemiesList[0]);
            }
        }

        private void PlantAttack()
        {
            if (enemiesList.Count > 0)
            {
                // Re-aims each shot because earlier pruning may have changed which enemy is first.
                flipper.SetupPivot(enemiesList[0]);
                attackState.Attack(enemiesList[0]);
                for (int i = 0; i < enemiesList.Count; i++)
                {
                    // Destroyed transforms and enemies at or below zero health are removed; i--
                    // offsets the shift from RemoveAt so no entry is skipped.
                    if (enemiesList[i] == null)
                    {
                        enemiesList.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        if (enemiesList[i].gameObject.GetComponent(typeof(IDamagable)) is IDamagable damagable && damagable.HealthValue <= 0)
                        {
                            enemiesList.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }
        }
        private void OnStateFinished(State state)
        {
            if (state == deathState)
            {
                base.Death();
            }
        }

        protected override void Death()
        {
            // base.Death is deferred to OnStateFinished, which runs it when the death state is
            // reported finished.
            SetBehaviourState(deathState, 1.5f, OnStateFinished);
            StopStateMachine();
        }
    }
}
