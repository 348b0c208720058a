/*
 * A day-and-night creature that switches between serialized behaviour states in response to day
 * and night events, enemy detection, chemical damage and checks made every frame. Start subscribes
 * to the day/night switcher, the detector and the damage system, then picks a first state
 * depending on whether it is day. The `state` enum records which behaviour is active, and every
 * handler checks it before acting. By day the mob heads for a point beyond the world edge. By
 * night it walks, or chases an enemy that has positive health. Damage or low health leads to a
 * timed escape, and a finish callback returns the mob to chasing or walking.
 */
using UnityEngine;

namespace World.Mobs
{
    public class RakeCyclope : Mob
    {
        [CuriousAttributes.Tab("States"), SerializeField]
        private States.Walk walk;
        [CuriousAttributes.Tab("States"), SerializeField]
        private States.GoToPoint move;
        [CuriousAttributes.Tab("States"), SerializeField]
        private States.Chase chase;
        [CuriousAttributes.Tab("States"), SerializeField]
        private States.Damaged damaged;
        [CuriousAttributes.Tab("States"), SerializeField]
        private States.EscapeThreat escapeThreat;
        [CuriousAttributes.Tab("States"), SerializeField]
        private States.Death death;

        [CuriousAttributes.Tab("Components"), SerializeField]
        private DamageEngine.DamageApplySystem applySystem;
        [CuriousAttributes.Tab("Components"), SerializeField]
        private DetectionEngine.EnemyDetector detector;
        [CuriousAttributes.Tab("Components"), SerializeField]
        private MovingEngine.Moving moving;

        [CuriousAttributes.Tab("Values"), SerializeField]
        private Database.World.WorldSizeData worldSizeData;

        [CuriousAttributes.ExpandGroup("Audio"), SerializeField]
        private AudioSource rakeSoundsSource;
        [CuriousAttributes.ExpandGroup("Audio"), SerializeField]
        private AudioClip searchSound;
        [CuriousAttributes.ExpandGroup("Audio"), SerializeField]
        private AudioClip roarSound;
        [CuriousAttributes.ExpandGroup("Audio"), SerializeField]
        private AudioClip damagedSound;


        /// <summary>
        /// Always assigned just before the matching SetBehaviourState call. Handlers read it to
        /// ignore events while the mob is leaving the location, is outside it, or is dead.
        /// </summary>
        [SerializeField] private RakeState state;

        /// <summary>
        /// A null target means no enemy is being chased. damagableTarget is set alongside it, and
        /// Update reads its health only after short-circuiting on a null target.
        /// </summary>
        private Transform target;
        private IDamagable damagableTarget;

        /// <summary>
        /// The base Start runs first. Subscriptions are made before the initial state is chosen, so
        /// the mob reacts to day/night and detection events from this frame on.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            Nature.DayNightSwitcher.Instance.AddOnDayStartedListener(OnDayStarted);
            Nature.DayNightSwitcher.Instance.AddOnNightStartedListener(OnNightStarted);
            detector.AddOnEnemyDetectedListener(OnEnemyDetected);
            detector.AddOnEnemyDisappearedListener(OnEnemyDisappeared);
            applySystem.AddOnChemicalDamageAppliedListener(OnChemicalDamage);

            // When the mob spawns during the day, it starts leaving the location immediately
            // instead of walking.
            if (Nature.DayNightSwitcher.Instance.IsDay) // если день
            {
                OnDayStarted();
            }
            else // если ночь
            {
                state = RakeState.Walk;
                SetBehaviourState(walk);
            }
        }

        private void Update()
        {
            // While chasing, the mob drops the chase when the target is gone or has no health
            // left. It then leaves the location if it is day, or walks if it is night.
            switch(state) // смена состояния при атаке
            {
                case RakeState.Chase:
                {
                    if (target == null || damagableTarget.HealthValue <= 0)
                    {
                        if (Nature.DayNightSwitcher.Instance.IsDay)
                        {
                            OnDayStarted();
                        }
                        else
                        {
                            state = RakeState.Walk;
                            SetBehaviourState(walk);
                        }
                    }

                    // This check still runs in the same case after the block above may have
                    // switched to Walk, so low health overrides that switch. With MAX_VALUE 100,
                    // any health below 20 starts the escape. The escape begins only once, because
                    // state is no longer Chase afterwards.
                    if (entityStats.Health.Value < entityStats.Health.MAX_VALUE * 0.2f)
                    {
                        state = RakeState.EscapeThreat;
                        if (target != null)
                        {
                            escapeThreat.threat = target;
                            SetBehaviourState(escapeThreat, 3, OnStateFinished);
                        }
                        else
                        {
                            escapeThreat.threat = null;
                            SetBehaviourState(escapeThreat, 3, OnStateFinished);
                        }
                    }
                    break;
                }
            }

            switch(state)
            {
                // Reaching the exit point only marks the mob as OutOfLocation, which blocks
                // detection handlers. No new behaviour is set until night calls OnNightStarted.
                case RakeState.EscapeLocation:
                {
                    if (move.isPointReached)
                    {
                        state = RakeState.OutOfLocation;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Also called from Update and OnEnemyDisappeared, and each call picks a new exit point. It
        /// is ignored once the mob is dead.
        /// </summary>
        private void OnDayStarted()
        {
            if (state != RakeState.Death)
            {
                state = RakeState.EscapeLocation;
                // The integer overload excludes its upper bound, so side is 1 to 4, one value per
                // world edge.
                int side = Random.Range(1, 5);
                Vector2 tagretPoint = Vector2.zero;
                    switch (side)
                    {
                        case 1:
                            // The point lies 21 units past the edge on one axis, shifted 3 units
                            // from the current position on the other axis. For example, with Size
                            // 100, side 1 aims at y = 71.
                            tagretPoint = new Vector2(mobTransform.position.x + 3, worldSizeData.Size / 2 + 21);
                            break;

                        case 2:
                            tagretPoint = new Vector2(mobTransform.position.x - 3, -worldSizeData.Size / 2 - 21);
                            break;

                        case 3:
                            tagretPoint = new Vector2(worldSizeData.Size / 2 + 21, mobTransform.position.y + 3);
                            break;

                        case 4:
                            tagretPoint = new Vector2(-worldSizeData.Size / 2 - 21, mobTransform.position.y - 3);
                            break;
                    }
                move.targetPoint = tagretPoint;  
                SetBehaviourState(move);
            }
        }

        /// <summary>
        /// A new night first tries to chase an enemy already in range. Only if there is none does
        /// the mob fall back to walking.
        /// </summary>
        private void OnNightStarted()
        {
            if (state == RakeState.Death)
                return;
            SelectEnemy();
            if (target == null)
            {
                state = RakeState.Walk;
                SetBehaviourState(walk);
            }
        }

        /// <summary>
        /// Takes the first enemy the detector lists. Unlike OnEnemyDetected, it does not check
        /// health or play the roar. When no enemy is found, damagableTarget keeps its old value.
        /// </summary>
        private void SelectEnemy()
        {
            target = null;
            if (detector.HasEnemies)
            {
                target = detector.Enemies[0].EnemyTransform;
                damagableTarget = detector.Enemies[0].EnemyTransform.gameObject.GetComponent<IDamagable>();
                state = RakeState.Chase;
                chase.target = target;
                SetBehaviourState(chase);
            }
        }

        /// <summary>
        /// A new enemy is taken only when there is no current target, and only if its IDamagable
        /// component reports health above zero.
        /// </summary>
        private void OnEnemyDetected(DetectionEngine.EnemyDetector.EnemyData enemyData)
        {
            if (state != RakeState.OutOfLocation && state != RakeState.EscapeLocation && state != RakeState.Death)
            {
                if (target == null)
                {
                    damagableTarget = enemyData.EnemyTransform.gameObject.GetComponent<IDamagable>();
                    if (damagableTarget.HealthValue > 0)
                    {
                        PlayRakeSound(roarSound);
                        target = enemyData.EnemyTransform;
                        chase.target = target;
                        state = RakeState.Chase;
                        SetBehaviourState(chase);
                    }
                }
            }
        }

        /// <summary>
        /// Only losing the current target matters. If no other enemy remains, the mob walks, unless
        /// it is escaping a threat; in that case the escape's finish callback picks the next state.
        /// </summary>
        private void OnEnemyDisappeared(DetectionEngine.EnemyDetector.EnemyData enemyData)
        {
            if (state != RakeState.OutOfLocation && state != RakeState.EscapeLocation && state != RakeState.Death)
            {
                if (target == enemyData.EnemyTransform)
                {
                    SelectEnemy();
                    if (target == null)
                    {
                        if (state != RakeState.EscapeThreat)
                        {
                            state = RakeState.Walk;
                            SetBehaviourState(walk);
                        }
                    }
                }
            }
            else
            {
                // This branch belongs to the outer check and runs while the mob is leaving,
                // outside the location, or dead. During EscapeLocation, a Player leaving detection
                // range makes the mob pick a new exit point.
                if (state == RakeState.EscapeLocation)
                {
                    if (enemyData.EnemyTransform.gameObject.CompareTag("Player"))
                        OnDayStarted();
                }
            }
        }

        /// <summary>
        /// Only hits above 4 count, and only while walking, chasing or attacking. Repeated hits
        /// during an escape therefore do not restart it.
        /// </summary>
        private void OnChemicalDamage(float damage)
        {
            if (damage > 4)
            {
                if (state == RakeState.Walk || state == RakeState.Chase || state == RakeState.Attack)
                {
                    PlayRakeSound(damagedSound);
                    state = RakeState.EscapeThreat;
                    SetBehaviourState(damaged, 1, OnStateFinished);
                }
            }
        }

        /// <summary>
        /// Chains the timed states: damaged leads to escapeThreat, which leads to chase or walk.
        /// Finishing the death state completes the base death.
        /// </summary>
        private void OnStateFinished(States.State finishedState)
        {
            if (finishedState == damaged)
            {
                if (target != null)
                {
                    escapeThreat.threat = target;
                    SetBehaviourState(escapeThreat, 3, OnStateFinished);
                }
                else
                {
                    escapeThreat.threat = null;
                    SetBehaviourState(escapeThreat, 3, OnStateFinished);
                }
            }
            else
            {
                if (finishedState == escapeThreat)
                {
                    // If the day started during the escape, the mob keeps heading for its exit
                    // instead of returning to the chase.
                    if (state != RakeState.OutOfLocation && state != RakeState.EscapeLocation)
                    {
                        if (target != null)
                        {
                            state = RakeState.Chase;
                            chase.target = target;
                            SetBehaviourState(chase);
                        }
                        else
                        {
                            state = RakeState.Walk;
                            SetBehaviourState(walk);
                        }
                    }
                }
                else
                {
                    if (finishedState == death)
                    {
                        base.Death();
                    }
                }
            }
        }

        /// <summary>
        /// The source is stopped first, so a new clip always interrupts the one currently playing.
        /// </summary>
        private void PlayRakeSound(AudioClip clip)
        {
            rakeSoundsSource.Stop();
            rakeSoundsSource.clip = clip;
            rakeSoundsSource.Play();
        }

        /// <summary>
        /// The state is set to Death before the death behaviour starts, so every event handler
        /// ignores later events. Base.Death runs later, from OnStateFinished, once the death state
        /// finishes.
        /// </summary>
        protected override void Death()
        {
            moving.StopMoving();
            state = RakeState.Death;
            SetBehaviourState(death, 3, OnStateFinished);
            StopStateMachine();
        }

        /// <summary>
        /// Unsubscribes from the switcher singleton, so its day and night events no longer call
        /// back into a destroyed mob.
        /// </summary>
        private void OnDestroy()
        {
            Nature.DayNightSwitcher.Instance.RemoveOnDayStartedListener(OnDayStarted);
            Nature.DayNightSwitcher.Instance.RemoveOnNightStartedListener(OnNightStarted);
        }

        private enum RakeState
        {
            OutOfLocation,
            Walk,
            Chase,
            Attack,
            Damaged,
            EscapeLocation,
            EscapeThreat,
            Death
        }
    }
}
