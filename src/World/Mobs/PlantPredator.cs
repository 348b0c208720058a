/*
 * Drives a stationary plant mob through idle, prepared and attack states using two detectors, an
 * outer one whose enemies are only counted and an inner one whose enemies are listed and struck.
 * An enemy in the outer range moves idle to prepared, an enemy in the inner range moves any state
 * to attack, and states fall back as each range empties. PlantAttack strikes every listed enemy
 * and drops those whose health has run out.
 */
using CuriousAttributes;
using System.Collections.Generic;
using UnityEngine;
using World.Mobs.DetectionEngine;
using World.Mobs.States;

namespace World.Mobs
{
    public class PlantPredator : Mob
    {
        [SerializeField] [Tab("Components")] private EnemyDetector enemyDetector;
        [SerializeField] [Tab("Components")] private EnemyDetector attackableEnemyDetector;
        [Tab("States")][SerializeField] private Idle idleState;
        [Tab("States")][SerializeField] private Idle preparedState;
        [Tab("States")][SerializeField] private StaticAttack attackState;
        [Tab("States")][SerializeField] private Death deathState;

        /// <summary>
        /// Enemies inside the attack range, in the order they arrived.
        /// </summary>
        private List<Transform> enemiesList = new();
        /// <summary>
        /// Count of enemies in the outer range; kept separately from the list and not changed when
        /// PlantAttack drops a dead enemy.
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
            // Falls back to idle only from prepared, so an ongoing attack is not interrupted by
            // the outer range emptying.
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
                SetBehaviourState(attackState);
            }
        }

        private void OnAttackableEnemyDisappeared(EnemyDetector.EnemyData enemy)
        {
            enemiesList.Remove(enemy.EnemyTransform);
            // With nobody left in attack range, the plant stays alert if the outer detector still
            // counts enemies, otherwise it goes idle.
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
            }
        }

        private void PlantAttack()
        {
            // Does nothing when the outer count is zero, even if the list still holds entries.
            if (enemies > 0)
            {
                for (int i = 0; i < enemiesList.Count; i++)
                {
                    attackState.Attack(enemiesList[i]);
                    if (enemiesList[i] != null)
                    {
                        // Enemies at or below zero health are removed; i-- keeps the next entry
                        // from being skipped after RemoveAt shifts the list down.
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
            // base.Death runs from OnStateFinished once the 1.5-long death state is reported
            // finished.
            SetBehaviourState(deathState, 1.5f, OnStateFinished);
            StopStateMachine();
        }
    }
}
