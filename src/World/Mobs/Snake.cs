/*
 * A mob that wanders until its object detector reports a HidingPlace, then walks there and waits,
 * chases the nearest detected enemy or attacker, and runs far off when it takes chemical or
 * radiation damage. The detector and damage callbacks registered in Start switch the SnakeState
 * field, and Update reads that field every frame to move between states and to choose the
 * behaviour state and its targets. The single GoToPoint state, moving, serves wandering, hiding
 * and escaping, so its targetPoint is rewritten for whichever of these is active. Death plays the
 * death state and calls base.Death only once that state reports it has finished.
 */
using UnityEngine;
using World.Mobs.DetectionEngine;

namespace World.Mobs
{
    public class Snake : Mob
    {
        [SerializeField] [CuriousAttributes.Tab("Components")]
        private SpriteRenderer mobRenderer;
        [SerializeField] [CuriousAttributes.Tab("Components")]
        private MobFlipper flipper;
        [SerializeField] [CuriousAttributes.Tab("Components")]
        private DamageEngine.DamageApplySystem damageApplySystem;

        [SerializeField] [CuriousAttributes.Tab("States")]
        private States.Idle idle;
        [SerializeField] [CuriousAttributes.Tab("States")]
        private States.GoToPoint moving;
        [SerializeField] [CuriousAttributes.Tab("States")]
        private States.Chase chase;
        [SerializeField] [CuriousAttributes.Tab("States")]
        private States.Death death;

        [SerializeField] [CuriousAttributes.Tab("Detectors")]
        DetectionEngine.EnemyDetector enemyDetector;
        [SerializeField] [CuriousAttributes.Tab("Detectors")]
        ObjectDetector objectDetector;

        /// <summary>
        /// In Chase with a hiding place known, an enemy farther than this sends the snake to hide.
        /// </summary>
        [SerializeField] [CuriousAttributes.Tab("Values")] [Min(0)]
        private float enemyVisibilityDistance = 7;

        /// <summary>
        /// Holds the snake's own mode, apart from the behaviour state given to SetBehaviourState.
        /// It starts as SearchingPlace, the enum's first member and so the default value.
        /// </summary>
        [CuriousAttributes.DisplayOnly] [SerializeField]
        private SnakeState state;
        /// <summary>
        /// The current target, set by detection or by physics damage. It is kept after it
        /// disappears when a hiding place is known.
        /// </summary>
        private Transform enemy;
        /// <summary>
        /// Assigned only in OnObjectDetected and never cleared in this class, so the first hiding
        /// place found is used for the snake's whole life.
        /// </summary>
        private HidingPlace hidePoint;

        protected override void Start()
        {
            base.Start();
            enemyDetector.AddOnEnemyDetectedListener(OnEnemyDetected);
            enemyDetector.AddOnEnemyDisappearedListener(OnEnemyDisappeared);
            objectDetector.AddListener(OnObjectDetected);
            damageApplySystem.AddOnPhysicsDamageAppliedListener(OnPhysicsDamageApplied);
            damageApplySystem.AddOnChemicalDamageAppliedListener(OnChemicalDamageApplied);
            damageApplySystem.AddOnRadiationDamageAppliedListener(OnRadiationDamageApplied);

            // The state is still SearchingPlace here, so Update gives a new wander point each time
            // this one is reached.
            SetBehaviourState(moving);

            // Random.Range(0, 2) gives 0 or 1, so the sign factor is -1 or +1. Each axis therefore
            // moves 3 to 4 units in a random direction, e.g. 3.5 * -1 = -3.5.
            float rndX = Random.Range(3f, 4f) * (Random.Range(0, 2) * 2 - 1);
            float rndY = Random.Range(3f, 4f) * (Random.Range(0, 2) * 2 - 1);
            moving.targetPoint = new Vector2(mobTransform.position.x + rndX, mobTransform.position.y + rndY);
        }

        private void Update()
        {
            // The flipper stops following a known enemy while the snake hides or searches. In
            // every other case it is given the enemy, which may be null.
            if (enemy != null && (state == SnakeState.Hiding || state == SnakeState.SearchingPlace))
                flipper.DeletePivot();
            else
                flipper.SetupPivot(enemy);

            if (state == SnakeState.SearchingPlace && moving.isPointReached)
            {
                float rndX = Random.Range(3f, 4f) * (Random.Range(0, 2) * 2 - 1);
                float rndY = Random.Range(3f, 4f) * (Random.Range(0, 2) * 2 - 1);
                moving.targetPoint = new Vector2(mobTransform.position.x + rndX, mobTransform.position.y + rndY);
            }

            if (state == SnakeState.Hiding)
            {
                if (hidePoint != null)
                {
                    // The target is read again every frame from the hiding place. Once it is
                    // reached the snake waits idle, and Update has no branch for Waiting, so only
                    // the detector and damage callbacks move it on.
                    moving.targetPoint = hidePoint.GetFirstHidingPlace();

                    if (moving.isPointReached)
                    {
                        state = SnakeState.Waiting;
                        SetBehaviourState(idle);
                    }
                }
                else
                    state = SnakeState.SearchingPlace;
            }

            // With no hiding place known the chase goes on at any distance. With one, the snake
            // goes to hide once the enemy is past the smaller of the two limits: for
            // AttackDistance 1 and a visibility distance of 7, that happens beyond 3.5.
            if (state == SnakeState.Chase)
            {
                if (enemy != null)
                {
                    chase.target = enemy;

                    if (hidePoint != null)
                    {
                        if (Vector2.Distance(mobTransform.position, enemy.position) > enemyVisibilityDistance)
                        {
                            state = SnakeState.Hiding;
                            SetBehaviourState(moving);
                        }
                        else if (Vector2.Distance(mobTransform.position, enemy.position) > chase.AttackDistance * 3.5f)
                        {
                            state = SnakeState.Hiding;
                            SetBehaviourState(moving);
                        }
                    }
                }
                else
                {
                    if (hidePoint != null)
                    {
                        state = SnakeState.Hiding;
                        SetBehaviourState(moving);
                    }
                    else
                    {
                        state = SnakeState.SearchingPlace;
                        SetBehaviourState(moving);
                    }
                }
            }

            // The escape runs until its far point is reached, then the snake hides, or searches
            // when it has no hiding place.
            if (state == SnakeState.EscapingThreat && moving.isPointReached)
            {
                if (hidePoint != null)
                {
                    state = SnakeState.Hiding;
                    SetBehaviourState(moving);
                }
                else
                {
                    state = SnakeState.SearchingPlace;
                    SetBehaviourState(moving);
                }
            }
        }

        /// <summary>
        /// The snake takes the first enemy seen and switches only to a closer one. Seeing the
        /// current enemy again restarts the chase from any state, including Waiting and Hiding.
        /// </summary>
        private void OnEnemyDetected(DetectionEngine.EnemyDetector.EnemyData enemyData)
        {
            if (enemy == null)
            {
                enemy = enemyData.EnemyTransform;
                state = SnakeState.Chase;
                SetBehaviourState(chase);
            }
            else if (enemy != enemyData.EnemyTransform)
            {
                if (Vector2.Distance(mobTransform.position, enemy.position) >
                    Vector2.Distance(mobTransform.position, enemyData.EnemyTransform.position))
                {
                    enemy = enemyData.EnemyTransform;
                    state = SnakeState.Chase;
                    SetBehaviourState(chase);
                }
            }
            else
            {
                state = SnakeState.Chase;
                SetBehaviourState(chase);
            }
        }

        private void OnEnemyDisappeared(DetectionEngine.EnemyDetector.EnemyData enemyData)
        {
            if (enemy == enemyData.EnemyTransform)
            {
                // The next enemy is taken in the detector's order, not by distance.
                if (enemyDetector.Enemies.Length > 0)
                {
                    enemy = enemyDetector.Enemies[0].EnemyTransform;
                }
                else
                {
                    // When a hiding place is known, the lost enemy is kept, so Chase's distance
                    // checks can still send the snake to hide.
                    if (hidePoint == null)
                        enemy = null;
                }
            }
        }

        /// <summary>
        /// This follows the same rule as OnEnemyDetected, with the attacker in place of the
        /// detected enemy.
        /// </summary>
        private void OnPhysicsDamageApplied(float damage, GameObject attacker)
        {
            if (enemy == null)
            {
                enemy = attacker.transform;
                state = SnakeState.Chase;
                SetBehaviourState(chase);
            }
            else if (enemy != attacker.transform)
            {
                if (Vector2.Distance(mobTransform.position, enemy.position) >
                    Vector2.Distance(mobTransform.position, attacker.transform.position))
                {
                    enemy = attacker.transform;
                    state = SnakeState.Chase;
                    SetBehaviourState(chase);
                }
            }
            else
            {
                state = SnakeState.Chase;
                SetBehaviourState(chase);
            }
        }

        private void OnChemicalDamageApplied(float damage)
        {
            // The escape point is 10 to 20 units away on each axis, with a random sign per axis,
            // about five times the wander distance.
            moving.targetPoint = new Vector2(mobTransform.position.x + Random.Range(10f, 20f) * (Random.Range(0, 2) * 2 - 1),
            mobTransform.position.y + Random.Range(10f, 20f) * (Random.Range(0, 2) * 2 - 1));

            state = SnakeState.EscapingThreat;
            SetBehaviourState(moving);
        }

        private void OnRadiationDamageApplied(float damage)
        {
            moving.targetPoint = new Vector2(mobTransform.position.x + Random.Range(10f, 20f) * (Random.Range(0, 2) * 2 - 1),
            mobTransform.position.y + Random.Range(10f, 20f) * (Random.Range(0, 2) * 2 - 1));

            state = SnakeState.EscapingThreat;
            SetBehaviourState(moving);
        }

        private void OnObjectDetected(GameObject someobject)
        {
            // Detections are ignored in every state except SearchingPlace.
            if (state == SnakeState.SearchingPlace)
            {
                if (hidePoint == null)
                {
                    // Only objects with a HidingPlace component are taken.
                    HidingPlace newhidePoint = someobject.GetComponent<HidingPlace>();

                    if (newhidePoint != null)
                    {
                        hidePoint = newhidePoint;
                        state = SnakeState.Hiding;
                        SetBehaviourState(moving);
                    }
                }
                else
                {
                    state = SnakeState.Hiding;
                    SetBehaviourState(moving);
                }
            }
        }

        private void OnStateFinished(States.State finishedState)
        {
            // Only the end of the death state completes the death.
            if (finishedState == death)
                base.Death();
        }

        protected override void Death()
        {
            // The base Death is not called here. It is left to OnStateFinished, which runs when
            // the death state ends.
            SetBehaviourState(death, 2, OnStateFinished);
            StopStateMachine();
        }

        private enum SnakeState
        {
            SearchingPlace,
            Waiting,
            Chase,
            Hiding,
            EscapingThreat,
            Death
        }
    }
}
