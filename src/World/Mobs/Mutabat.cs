/*
 * Drives a bat-like mob that sleeps on the ground by day and flies by night, chasing and attacking
 * detected enemies and fleeing when hurt. Behaviour is split between the base class's behaviour
 * state (sleeping, walking, flying, attack, damaged, death) and the private BatState sub-state,
 * and Update reads both each frame to move the mob vertically, steer the flying target or switch
 * states. Day and night events, detector events and damage events only set these two values and
 * targets; Update then carries out the transitions. A detected RakeCyclope is kept as a companion
 * that the mob walks around and flees toward, and is never chosen as a target.
 */
using CuriousAttributes;
using UnityEngine;
using World.DamageEngine;
using World.Mobs.DetectionEngine;
using World.Mobs.MovingEngine;
using World.Mobs.States;
using World.Nature;

namespace World.Mobs
{
    public class Mutabat : Mob
    {
        [Tab("Components")][SerializeField] private Flyable flyable;
        [Tab("Components")][SerializeField] private CurveMoving moving;
        [Tab("Components")][SerializeField] private EnemyDetector enemyDetector;
        [Tab("Components")][SerializeField] private SpriteRenderer mobRenderer;
        [Tab("Components")][SerializeField] private DamageApplySystem damageApplySystem;
        [SerializeField][Tab("Components")] private MobFlipper flipper;

        [Tab("Values")][SerializeField] private float flyingHeight = 3;

        [Tab("States")][SerializeField] private Idle sleeping;
        [Tab("States")][SerializeField] private Walk walking;
        [Tab("States")][SerializeField] private GoToPoint flying;
        [Tab("States")][SerializeField] private StaticAttack attack;
        [Tab("States")][SerializeField] private Damaged damaged;
        [Tab("States")][SerializeField] private Death death;

        [ExpandGroup("Audio")]
        [SerializeField] private AudioClip damagedAfterSleepingSound;

        /// <summary>
        /// Sub-state read together with CurrentState; the same behaviour state means different
        /// things depending on it, e.g. sleeping covers lying down, asleep and two kinds of waking.
        /// </summary>
        private BatState state;
        /// <summary>
        /// Current chase or attack target; set by detection, by physical damage or by
        /// SelectNewEnemy, and cleared when that enemy disappears.
        /// </summary>
        private Transform target;
        /// <summary>
        /// Kept so the rule added at day start is the same instance removed at night start.
        /// </summary>
        private VitalStatsEngine.SimpleStatRule healthingStatRule;
        /// <summary>
        /// First RakeCyclope seen; later ones are ignored while this is set.
        /// </summary>
        private Transform rakeFriend;

        protected override void Start()
        {
            base.Start();
            flyable.FlyingHeight = flyingHeight;
            DayNightSwitcher.Instance.AddOnDayStartedListener(OnDayStarted);
            DayNightSwitcher.Instance.AddOnNightStartedListener(OnNightStarted);
            enemyDetector.AddOnEnemyDetectedListener(OnEnemyDetected);
            enemyDetector.AddOnEnemyDisappearedListener(OnEnemyDisappeared);
            damageApplySystem.AddOnPhysicsDamageAppliedListener(OnPhysicsDamage);
            damageApplySystem.AddOnChemicalDamageAppliedListener(OnChemicalDamage);
            // Gives each bat a slightly different speed: with Speed 4 and a roll of 0.5 the
            // multiplier is 4.5 / 4 = 1.125.
            moving.Multiplier = (moving.Speed + Random.Range(-0.5f, 0.5f)) / moving.Speed;
            // Starting by day puts the bat straight into sleep on the ground; by night it starts
            // airborne and wandering.
            if (DayNightSwitcher.Instance.IsDay)
            {
                state = BatState.Sleep;
                SetBehaviourState(sleeping);
                flyable.FlyingHeight = 0;
            }
            else
            {
                SetBehaviourState(walking);
                state = BatState.Fly;
                flyable.FlyingHeight = flyingHeight;
            }
        }

        private void Update()
        {
            // Below 30% health the multiplier becomes the health fraction, replacing the random
            // one from Start: 20 of 100 health gives 0.2.
            if (CurrentHealth < MaxHealth * 0.3f)
            {
                moving.Multiplier = (CurrentHealth / MaxHealth);
            }
            if (CurrentState == sleeping)
            {
                if (state == BatState.LiingDown)
                {
                    // Descends by 1.5 × Speed per second, lowering the transform by the same
                    // amount so the sprite and flying height stay in step, until the height
                    // reaches zero.
                    if (flyable.FlyingHeight > 0)
                    {
                        float difference = moving.Speed * Time.deltaTime * 1.5f;
                        flyable.FlyingHeight -= difference;
                        mobTransform.position -= new Vector3(0, difference);
                    }
                    else
                    {
                        state = BatState.Sleep;
                    }
                }
                if (state == BatState.WakingUp)
                {
                    // Climbs at 2 × Speed until above flyingHeight, then looks for prey, which
                    // also leaves the sleeping state.
                    if (flyable.FlyingHeight <= flyingHeight)
                    {
                        float difference = moving.Speed * Time.deltaTime * 2;
                        flyable.FlyingHeight += difference;
                        mobTransform.position += new Vector3(0, difference);
                    }
                    else
                    {
                        SelectNewEnemy();
                    }
                }

                // Set by damage during sleep; climbs faster (2.5 × Speed) and, once up, picks a
                // fresh escape point and starts flying there.
                if (state == BatState.WakeUpEscapingThreat)
                {
                    if (flyable.FlyingHeight <= flyingHeight)
                    {
                        float difference = moving.Speed * Time.deltaTime * 2.5f;
                        flyable.FlyingHeight += difference;
                        mobTransform.position += new Vector3(0, difference);
                    }
                    else
                    {
                        state = BatState.EscapingThreat;
                        // Each axis gets an offset of 10 to 20 with a random sign, since
                        // Random.Range(0, 2) returns 0 or 1 and ×2−1 maps that to −1 or +1: from x
                        // = 5, an offset of 12 with sign −1 gives x = −7.
                        flying.targetPoint = new(mobTransform.position.x + Random.Range(10f, 20f) * (Random.Range(0, 2) * 2 - 1), mobTransform.position.y + Random.Range(10f, 20f) * (Random.Range(0, 2) * 2 - 1));
                        SetBehaviourState(flying);
                    }
                }
            }
            if (CurrentState == walking)
            {
                // With a companion the wander zone tightens to 2 while health is below maximum and
                // widens to 8 when full; alone it is 10.
                if (rakeFriend != null)
                {
                    if (entityStats.Health.Value < entityStats.Health.MAX_VALUE)
                    {
                        walking.WalkZoneRange = 2;
                    }
                    else
                    {
                        walking.WalkZoneRange = 8;
                    }
                }
                else
                {
                    walking.WalkZoneRange = 10;
                }
            }
            if (CurrentState == flying)
            {
                if (state == BatState.Chase)
                {
                    if (target == null)
                    {
                        SetBehaviourState(walking);
                        state = BatState.Fly;
                    }
                    else
                    {
                        // Aims 1.5 units above the target and re-reads its position every frame,
                        // so the chase follows a moving target.
                        flying.targetPoint = new Vector2(target.position.x, target.position.y + 1.5f);
                        // Attack starts once within twice the movement's reaching error of that
                        // aim point.
                        if (Vector2.Distance(flying.targetPoint, mobTransform.position) <= moving.ReachingError * 2)
                        {
                            SetBehaviourState(attack);
                        }
                    }
                }
                if (state == BatState.EscapingThreat)
                {
                    // Reaching within 3 units of the companion at night ends the escape early and
                    // returns to hunting.
                    if (rakeFriend != null && !DayNightSwitcher.Instance.IsDay && Vector2.Distance(rakeFriend.position, mobTransform.position) <= 3f)
                    {
                        if (DayNightSwitcher.Instance.IsDay)
                        {
                            state = BatState.LiingDown;
                            SetBehaviourState(sleeping);
                        }
                        else
                        {
                            SelectNewEnemy();
                        }
                    }
                    if (flying.isPointReached)
                    {
                        if (DayNightSwitcher.Instance.IsDay)
                        {
                            state = BatState.LiingDown;
                            SetBehaviourState(sleeping);
                        }
                        else
                        {
                            SelectNewEnemy();
                        }
                    }
                }
            }
            if (CurrentState == attack)
            {
                if (target != null)
                {
                    // If the target moves beyond attack distance, chasing resumes with a stronger
                    // curve (2 to 5, random sign) than the 0.5 to 1.5 used when first engaging.
                    if (Vector2.Distance(mobTransform.position, target.position) > attack.AttackDistance)
                    {
                        flying.targetPoint = target.position;
                        SetBehaviourState(flying);
                        moving.ResetDirection();
                        state = BatState.Chase;
                        moving.Curveness = Random.Range(2f, 5f) * (Random.Range(0, 2) * 2 - 1);
                    }
                }
                else
                {
                    SetBehaviourState(walking);
                    state = BatState.Fly;
                }
            }
            // A dead bat drops to the ground at Speed per second.
            if (CurrentState == death && flyable.FlyingHeight > 0)
            {
                flyable.FlyingHeight -= moving.Speed * Time.deltaTime;
                mobTransform.position -= new Vector3(0, moving.Speed * Time.deltaTime);
            }
        }

        /// <summary>
        /// The parameter shadows the field of the same name, which is why the sub-state is written
        /// as this.state below.
        /// </summary>
        private void OnStateFinished(State state)
        {
            if (state == damaged)
            {
                // After a hit, below 40% health the bat flees: to a point within ±2 of the
                // companion if it has one, otherwise 10 to 20 units away on each axis.
                if (CurrentHealth < MaxHealth * 0.4f)
                {
                    if (rakeFriend != null)
                    {
                        flying.targetPoint = new(rakeFriend.position.x + Random.Range(-2f, 2f), rakeFriend.position.y + Random.Range(-2f, 2f));
                    }
                    else
                    {
                        flying.targetPoint = new(mobTransform.position.x + Random.Range(10f, 20f) * (Random.Range(0, 2) * 2 - 1), mobTransform.position.y + Random.Range(10f, 20f) * (Random.Range(0, 2) * 2 - 1));
                    }
                    this.state = BatState.EscapingThreat;
                    SetBehaviourState(flying);
                }
                else if (target != null)
                {
                    SetBehaviourState(attack);
                }
                else
                {
                    SelectNewEnemy();
                }
            }
            if (state == death)
            {
                base.Death();
            }
        }

        /// <summary>
        /// Takes the first entry in the detector's order that still has a transform, is not a
        /// threat and is not a RakeCyclope; with none, the bat goes back to wandering.
        /// </summary>
        private void SelectNewEnemy()
        {
            for (int i = 0; i < enemyDetector.Enemies.Length; i++)
            {
                if (enemyDetector.Enemies[i].EnemyTransform != null && enemyDetector.Enemies[i].EnemyType != EnemyDetector.EnemyType.Threat
                    && enemyDetector.Enemies[i].EnemyTransform.gameObject.GetComponent<RakeCyclope>() == null)
                {
                    target = enemyDetector.Enemies[i].EnemyTransform;
                    SetBehaviourState(flying);
                    moving.ResetDirection();
                    state = BatState.Chase;
                    moving.Curveness = Random.Range(0.5f, 1.5f) * (Random.Range(0, 2) * 2 - 1);
                    return;
                }
            }
            state = BatState.Fly;
            SetBehaviourState(walking);
        }

        private void OnDayStarted()
        {
            if (CurrentState != death)
            {
                // Adds a health rule for the day; the bat is also put into the lying-down
                // sub-state so Update lowers it to the ground.
                healthingStatRule = new(10, 1);
                entityStats.stats.GetIndicator("health").AddStatRule(healthingStatRule);
                SetBehaviourState(sleeping);
                state = BatState.LiingDown;
            }
        }

        private void OnNightStarted()
        {
            if (CurrentState != death)
            {
                entityStats.stats.GetIndicator("health").RemoveStatRule(healthingStatRule);
                SetBehaviourState(sleeping);
                // Stays in the sleeping behaviour while the WakingUp sub-state makes Update lift
                // the bat; hunting begins only once it is airborne.
                state = BatState.WakingUp;
            }
        }

        private void OnEnemyDetected(EnemyDetector.EnemyData enemyData)
        {
            // A RakeCyclope is recorded as companion and becomes the walking pivot; it is returned
            // early so it is never chased.
            if (enemyData.EnemyTransform.gameObject.GetComponent<RakeCyclope>() != null)
            {
                if (rakeFriend == null)
                {
                    rakeFriend = enemyData.EnemyTransform;
                    walking.SetPivot(rakeFriend);
                }
                return;
            }

            if (CurrentState == sleeping)
            {
                return;
            }

            if (enemyData.EnemyType == EnemyDetector.EnemyType.Threat)
            {
                return;
            }

            // && binds tighter than ||, so this reads (flying and not already chasing) or walking:
            // an escaping bat or a wandering one switches to the new enemy, while one already
            // chasing keeps its target.
            if (CurrentState == flying && state != BatState.Chase || CurrentState == walking)
            {
                SetBehaviourState(flying);
                moving.ResetDirection();
                target = enemyData.EnemyTransform;
                state = BatState.Chase;
                moving.Curveness = Random.Range(0.5f, 1.5f) * (Random.Range(0, 2) * 2 - 1);
            }
        }

        private void BatAttack()
        {
            if (target != null)
            {
                attack.Attack(target);
            }
            else
            {
                SelectNewEnemy();
            }
        }

        private void OnEnemyDisappeared(EnemyDetector.EnemyData enemyData)
        {
            if (enemyData.EnemyType == EnemyDetector.EnemyType.Threat)
            {
                return;
            }

            if (CurrentState == sleeping)
            {
                return;
            }
            // Only the loss of the current target triggers a new search; other enemies leaving are
            // ignored.
            if (target == enemyData.EnemyTransform)
            {
                target = null;
                SelectNewEnemy();
            }
        }

        private void OnPhysicsDamage(float value, GameObject enemy)
        {
            // A sleeping bat is not put into the damaged state; it keeps the sleeping behaviour
            // and Update handles the climb and the flight to this point.
            if (CurrentState == sleeping)
            {
                flying.targetPoint = new(mobTransform.position.x + Random.Range(10f, 20f) * (Random.Range(0, 2) * 2 - 1), mobTransform.position.y + Random.Range(10f, 20f) * (Random.Range(0, 2) * 2 - 1));
                state = BatState.WakeUpEscapingThreat;
                PlaySound(damagedAfterSleepingSound, false);
                return;
            }
            // The attacker becomes the target only if there is none, so an existing target is kept
            // after the hit.
            if (target == null)
            {
                target = enemy.transform;
            }
            // OnStateFinished is handed over with the damaged state, and that handler decides
            // whether to flee, attack or search afterwards.
            SetBehaviourState(damaged, 0.5f, OnStateFinished);
        }

        private void OnChemicalDamage(float value)
        {
            // Same wake-and-flee as physical damage while sleeping, but without the sound, and an
            // awake bat ignores chemical damage here.
            if (CurrentState == sleeping)
            {
                flying.targetPoint = new(mobTransform.position.x + Random.Range(10f, 20f) * (Random.Range(0, 2) * 2 - 1), mobTransform.position.y + Random.Range(10f, 20f) * (Random.Range(0, 2) * 2 - 1));
                state = BatState.WakeUpEscapingThreat;
            }
        }

        protected override void Death()
        {
            // base.Death is not called here; OnStateFinished calls it when the death state is
            // reported finished.
            SetBehaviourState(death, 2, OnStateFinished);
            StopStateMachine();
        }

        private void OnDestroy()
        {
            // Removes the day and night handlers registered in Start on the DayNightSwitcher
            // instance.
            DayNightSwitcher.Instance.RemoveOnDayStartedListener(OnDayStarted);
            DayNightSwitcher.Instance.RemoveOnNightStartedListener(OnNightStarted);
        }

        /// <summary>
        /// Sub-states layered on the behaviour states; Sleep, LiingDown, WakingUp and
        /// WakeUpEscapingThreat are used with sleeping, Chase and EscapingThreat with flying, Fly
        /// with walking.
        /// </summary>
        private enum BatState
        {
            Sleep,
            WakingUp,
            Fly,
            Chase,
            LiingDown,
            WakeUpEscapingThreat,
            EscapingThreat
        }
    }
}
