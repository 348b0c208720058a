/*
 * Runs a worm mob's search, chase and attack loop on top of Mob's behaviour-state machine. Start
 * sets up a small acid gauge, hooks the enemy detector and enters the default state. The detector
 * callbacks pick a target and switch to Chase. Each Update then steers the chasing state and
 * switches to escapedOut once the worm is close enough. OnStateFinished chains escapedOut into the
 * chosen attack, and hiding back into chasing or walk. The private WormState phase is tracked
 * apart from Mob's CurrentState, and both are read together to decide each step.
 */
using UnityEngine;

namespace World.Mobs
{
    [AddComponentMenu("World/Mobs/Worm")]
    public class Worm : Mob
    {
        [SerializeField] [CuriousAttributes.Tab("States")]
        private States.Walk walk;
        [SerializeField] [CuriousAttributes.Tab("States")]
        private States.GoToPoint chasing;
        [SerializeField] [CuriousAttributes.Tab("States")]
        private States.Idle escapedOut;
        [SerializeField] [CuriousAttributes.Tab("States")]
        private States.Idle hiding;
        [SerializeField] [CuriousAttributes.Tab("States")]
        private States.BlowingAttack acidAttack;
        [SerializeField] [CuriousAttributes.Tab("States")]
        private States.StaticAttack mouthAttack;
        [SerializeField] [CuriousAttributes.Tab("States")]
        private States.Damaged damaged;
        [SerializeField] [CuriousAttributes.Tab("States")]
        private States.Death death;

        [SerializeField] [CuriousAttributes.Tab("Components")]
        private SpriteRenderer wormRenderer;
        [SerializeField] [CuriousAttributes.Tab("Components")]
        private MovingEngine.Moving moving;
        [SerializeField] [CuriousAttributes.Tab("Components")]
        private DetectionEngine.EnemyDetector enemyDetector;
        [SerializeField] [CuriousAttributes.Tab("Components")]
        private Collider2D wormCollider;

        [SerializeField] [CuriousAttributes.ExpandGroup("Audio")]
        private AudioClip escapingSound;

        /// <summary>
        /// High-level phase. It is changed here in step with SetBehaviourState calls, so the two
        /// must be updated together when adding transitions.
        /// </summary>
        private WormState state;
        /// <summary>
        /// The attack to use next. Update re-picks it only outside the Attack phase, so the attack
        /// is fixed once the worm surfaces.
        /// </summary>
        private States.AttackState attackState;
        /// <summary>
        /// Acid ammunition. Each acid attack costs 3, and a value below 3 switches the choice to
        /// the mouth attack.
        /// </summary>
        private VitalStatsEngine.Indicator acidStat;

        private Transform target;

        protected override void Start()
        {
            base.Start();
            acidStat = new VitalStatsEngine.Indicator("Acid", 5);
            // Starts at 5, so one acid attack leaves 2, which is below 3, and the next choice
            // becomes the mouth attack.
            acidStat.Value = 5;
            acidStat.AddStatRule(new VitalStatsEngine.SimpleStatRule(30, 1));

            // Target selection is driven by these callbacks, and OnNewEnemyDetected acts only
            // while no target is held.
            enemyDetector.AddOnEnemyDetectedListener(OnNewEnemyDetected);
            enemyDetector.AddOnEnemyDisappearedListener(OnEnemyDisappeared);

            SetBehaviourState(defaultState);
        }

        void Update()
        {
            wormCollider.enabled = (CurrentState != chasing && CurrentState != moving);

            // With no target, the worm faces its movement direction, but not while attacking. A
            // zero delta keeps the previous flip.
            if (target == null)
            {
                if (state != WormState.Attack)
                {
                    if (moving.Delta.x > 0)
                        wormRenderer.flipX = false;
                    else if (moving.Delta.x < 0)
                        wormRenderer.flipX = true;
                }
            }
            else
            {
                if (target.position.x - mobTransform.position.x > 0)
                    wormRenderer.flipX = false;
                else if (target.position.x - mobTransform.position.x < 0)
                    wormRenderer.flipX = true;
            }


            // Same threshold as SelectAttack. For example, with acid at 2 the worm uses the mouth
            // attack, and with acid at 3 it uses acid.
            if (state != WormState.Attack)
            {
                if (acidStat.Value < 3)
                    attackState = mouthAttack;
                else
                    attackState = acidAttack;
            }

            if (state == WormState.Chase)
            {
                if (target != null)
                {
                    if (CurrentState == chasing)
                    {
                        Vector2 targetPoint = target.position;
                        // The value 2 is only a default; both branches below overwrite it.
                        float attackDistance = 2;
                        if (attackState == mouthAttack)
                        {
                            attackDistance = mouthAttack.AttackDistance;
                            chasing.targetPoint = targetPoint;
                            // The mouth attack chases the target itself and surfaces within 30% of
                            // its reach. For example, an AttackDistance of 2 means surfacing
                            // within 0.6.
                            if (Vector2.Distance(mobTransform.position, targetPoint) <= attackDistance * 0.3f)
                            {
                                SetBehaviourState(escapedOut, 0.16f, OnStateFinished);
                                moving.StopMoving();
                                state = WormState.Attack;
                            }
                        }
                        else
                        {
                            attackDistance = acidAttack.AttackDistance;
                            // The acid attack aims at a point half its reach short of the target,
                            // on the worm's side. For example, with the target at x=10, the worm
                            // at x=4 and a distance of 4, it heads to x=8.
                            if (target.position.x > mobTransform.position.x)
                            {
                                targetPoint = new Vector2(targetPoint.x - attackDistance * 0.5f, targetPoint.y);
                            }
                            else
                            {
                                targetPoint = new Vector2(targetPoint.x + attackDistance * 0.5f, targetPoint.y);
                            }
                            chasing.targetPoint = targetPoint;
                            if (chasing.isPointReached)
                            {
                                SetBehaviourState(escapedOut, 0.16f, OnStateFinished);
                                moving.StopMoving();
                                state = WormState.Attack;
                                PlaySound(escapingSound, false);
                            }
                        }
                    }
                    else
                    {
                        // Outside the chasing state, the chase point is pinned to the worm's own
                        // position, so re-entering chasing does not start from an older point.
                        chasing.targetPoint = mobTransform.position;
                    }
                }
                else
                {
                    // The target was lost mid-chase, so the first remaining enemy is taken. If
                    // that enemy is attackable, the phase stays Chase and the next frame chases
                    // it.
                    SelectNewEnemy();
                    if ((target == null) || (target != null && !CanAttackEnemy()))
                    {
                        state = WormState.Search;
                        SetBehaviourState(walk);
                    }
                }
            }

            // Runs only after escapedOut has finished. Losing the target or leaving the current
            // attack's range returns to Chase through 1.2 seconds of hiding, and OnStateFinished
            // then resumes chasing.
            if (state == WormState.Attack && CurrentState != escapedOut)
            {
                if (attackState == mouthAttack)
                {
                    if (target == null || Vector2.Distance(mobTransform.position, target.position) > mouthAttack.AttackDistance)
                    {
                        state = WormState.Chase;
                        SetBehaviourState(hiding, 1.2f, OnStateFinished);
                    }
                }
                else
                {
                    if (target == null || Vector2.Distance(mobTransform.position, target.position) > acidAttack.AttackDistance)
                    {
                        state = WormState.Chase;
                        SetBehaviourState(hiding, 1.2f, OnStateFinished);
                    }
                }
            }
        }

        /// <summary>
        /// The parameter shadows the field: state is the finished behaviour state, while this.state
        /// is the WormState phase.
        /// </summary>
        private void OnStateFinished(States.State state)
        {
            if (state == escapedOut)
            {
                SetBehaviourState(attackState);
            }
            if (state == hiding)
            {
                if (this.state != WormState.Chase)
                {
                    this.state = WormState.Search;
                    SetBehaviourState(walk);
                }
                else
                {
                    SetBehaviourState(chasing);
                }
            }
            if (state == death)
                base.Death();
        }

        /// <summary>
        /// Takes the first enemy in detector order that has a live transform. If there is none,
        /// target stays null.
        /// </summary>
        private void SelectNewEnemy()
        {
            target = null;
            for (int i = 0; i < enemyDetector.Enemies.Length; i++)
            {
                if (enemyDetector.Enemies[i].EnemyTransform != null)
                {
                    target = enemyDetector.Enemies[i].EnemyTransform;
                    break;
                }
            }
        }

        /// <summary>
        /// New enemies are ignored while a target is held; switching happens only through
        /// OnEnemyDisappeared or SelectNewEnemy.
        /// </summary>
        private void OnNewEnemyDetected(DetectionEngine.EnemyDetector.EnemyData newEnemy)
        {
            if (target != null)
                return;
            NewEnemyMakeDecision(newEnemy.EnemyTransform);
        }

        /// <summary>
        /// Reacts only when the current target leaves. Other enemies leaving change nothing.
        /// </summary>
        private void OnEnemyDisappeared(DetectionEngine.EnemyDetector.EnemyData newEnemy)
        {
            if (target == newEnemy.EnemyTransform)
            {
                SelectNewEnemy();
                if ((target == null) || (target != null && !CanAttackEnemy()))
                {
                    state = WormState.Search;
                    SetBehaviourState(walk);
                }
                else
                {
                    state = WormState.Chase;
                    SetBehaviourState(chasing);
                }
            }
        }

        /// <summary>
        /// The worm fights if health is above 20 or acid is at least 3. For example, health 15 with
        /// acid 2 gives false, while health 15 with acid 3 gives true.
        /// </summary>
        private bool CanAttackEnemy()
        {
            return ((entityStats.Health.Value > 20) || ((acidStat.Value >= 3)));
        }

        /// <summary>
        /// When the worm can't fight, only the phase becomes Search. The target and the behaviour
        /// state are left unchanged.
        /// </summary>
        private void NewEnemyMakeDecision(Transform newEnemy)
        {
            if (CanAttackEnemy())
            {
                target = newEnemy;
                SetBehaviourState(chasing);
                chasing.targetPoint = newEnemy.position;
                state = WormState.Chase;
                return;
            }
            state = WormState.Search;
        }

        /// <summary>
        /// Acid is deducted whenever the current attack is the acid one, even on the branch that
        /// only reselects a target.
        /// </summary>
        private void WormAttack()
        {
            if (target != null)
            {
                attackState.Attack(target);
            }
            else
            {
                SelectNewEnemy();
            }
            if (attackState == acidAttack)
            {
                acidStat.Value -= 3;
            }
        }

        /// <summary>
        /// Uses the same acid threshold as Update, but acts only in the Attack phase and also
        /// enters the chosen state.
        /// </summary>
        private void SelectAttack()
        {
            if (state == WormState.Attack)
            {
                if (acidStat.Value < 3)
                    attackState = mouthAttack;
                else
                    attackState = acidAttack;
                SetBehaviourState(attackState);
            }
        }

        protected override void Death()
        {
            // Mob's own Death runs only after this 2-second death state finishes, through
            // OnStateFinished.
            SetBehaviourState(death, 2, OnStateFinished);
            StopStateMachine();
        }

        private enum WormState
        {
            Search,
            Chase,
            Attack,
            Death
        }
    }
}
