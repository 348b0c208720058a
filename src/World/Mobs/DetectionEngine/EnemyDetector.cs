/*
 * Tracks enemies around a mob in two lists. The enemies list holds those currently detected, and
 * potentialEnemies holds known ones that are out of sight or, when detectLandedEnemiesOnly is set,
 * in the air. AddEnemy and RemoveEnemy handle objects arriving and leaving. Flyable landing and
 * take-off callbacks move entries between the lists at once, and Update rechecks both lists every
 * few frames. Listeners hear through OnNewEnemyDetected when an entry becomes detected and through
 * OnEnemyDisappeared when one is lost or removed.
 */
using UnityEngine;
using System.Collections.Generic;
using SaveLoadEngine;

namespace World.Mobs.DetectionEngine
{
    [AddComponentMenu("World/Mobs/Enemy detector")]
    public class EnemyDetector : MonoBehaviour
    {
        private event OnEnemyDelegate OnNewEnemyDetected;
        private event OnEnemyDelegate OnEnemyDisappeared;
        public void AddOnEnemyDetectedListener(OnEnemyDelegate listener)
        {
            OnNewEnemyDetected += listener;
        }

        public void AddOnEnemyDisappearedListener(OnEnemyDelegate listener)
        {
            OnEnemyDisappeared += listener;
        }

        [SerializeField] private bool detectLandedEnemiesOnly = true;

        public EnemyData[] Enemies
        {
            // Returns a new array, so callers can't change the list through it.
            get => enemies.ToArray();
        }

        public bool HasEnemies
        {
            get => enemies.Count > 0;
        }

        private const int FRAME_COUNT_UPDATE = 5;

        private List<EnemyData> potentialEnemies = new List<EnemyData>();
        private List<EnemyData> enemies = new List<EnemyData>();

        [SerializeField] private Mob thisMob;

        [SerializeField] private SaveableEntity[] mobThreats;
        [SerializeField] private SaveableEntity[] friendlyMobs;
        [SerializeField] private bool addFriendEnemiesToList;

        /// <summary>
        /// Counts frames for Update. Starting from 1, the promotion pass runs on the fifth call,
        /// and the counter then wraps from 10 to 0, giving one promotion pass and one demotion pass
        /// every 11 frames.
        /// </summary>
        private int framesCount = 1;

        [SerializeField] private bool useVision;
        [SerializeField] private MobVision vision;
        private void Update()
        {
            // On values 0 to 9 the counter is simply incremented, except at exactly 5. At 5,
            // potential enemies that are visible and on the ground (or any of them, when landing
            // doesn't matter) move into enemies. At 10 the counter resets and detected enemies
            // that vision can no longer see are demoted.
            if (framesCount < FRAME_COUNT_UPDATE * 2)
            {
                if (framesCount != FRAME_COUNT_UPDATE)
                {
                    framesCount++;
                }
                else
                {
                    for (int i = 0; i < potentialEnemies.Count; i++)
                    {
                        // Entries without a Flyable are always eligible; flying ones count only
                        // when near the ground, unless detectLandedEnemiesOnly is off.
                        if (potentialEnemies[i].Flyable == null || (potentialEnemies[i].Flyable.IsNearGround || !detectLandedEnemiesOnly))
                        {
                            bool isVisible = !useVision || vision.IsVisible(potentialEnemies[i].Detection.DetectionTransform);
                            if (isVisible)
                            {
                                enemies.Add(potentialEnemies[i]);
                                potentialEnemies.RemoveAt(i);

                                // The moved entry is now the last element of enemies, and i--
                                // keeps the loop from skipping the element that shifted into slot
                                // i.
                                OnNewEnemyDetected?.Invoke(enemies[enemies.Count - 1]);
                                i--;
                            }
                        }
                    }
                    framesCount++;
                }
            }
            else
            {
                framesCount = 0;
                for (int i = 0; i < enemies.Count; i++)
                {
                    // Airborne entries are left in place here; when detectLandedEnemiesOnly is
                    // set, OnEnemyFlyed is what moves them out.
                    if (enemies[i].Flyable == null || (enemies[i].Flyable.IsNearGround || !detectLandedEnemiesOnly))
                    {
                        bool isVisible = !useVision || vision.IsVisible(enemies[i].Detection.DetectionTransform);
                        if (isVisible == false)
                        {
                            potentialEnemies.Add(enemies[i]);
                            enemies.RemoveAt(i);

                            OnEnemyDisappeared?.Invoke(potentialEnemies[potentialEnemies.Count - 1]);
                            i--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds the references gathered when an enemy was added. One instance is created per
        /// AddEnemy call, and that same instance moves between the two lists and is passed to
        /// listeners.
        /// </summary>
        public class EnemyData
        {
            public EnemyData(Transform newEnemyTransform, DetectableEnemy detectableEnemy, Flyable newFlyable, EnemyType newType)
            {
                enemyTransform = newEnemyTransform;
                this.detectableEnemy = detectableEnemy;
                flyable = newFlyable;
                type = newType;
            }

            private Transform enemyTransform;
            private DetectableEnemy detectableEnemy;
            private Flyable flyable;
            private EnemyType type;
            public Transform EnemyTransform
            {
                get => enemyTransform;
            }

            public DetectableEnemy Detection
            {
                get => detectableEnemy;
            }

            public Flyable Flyable
            {
                get => flyable;
            }

            public EnemyType EnemyType
            {
                get => type;
            }
        }

        public enum EnemyType
        {
            Aggressive,
            Threat,
            Friend
        }

        public delegate void OnEnemyDelegate(EnemyData enemy);

        /// <summary>
        /// Ignores objects whose Mob shares this mob's Name. Otherwise the type starts as
        /// Aggressive and becomes Threat on an ID match in mobThreats. Only if it is not a threat
        /// can it become Friend on a match in friendlyMobs, so an ID listed in both counts as
        /// Threat.
        /// </summary>
        public void AddEnemy(Transform enemy, DetectableEnemy detectableEnemy)
        {
            Mob mobScript = enemy.gameObject.GetComponent<Mob>();
            if (mobScript == null || (mobScript != null && mobScript.Name != thisMob.Name))
            {
                bool isVisible = true;
                if (useVision)
                {
                    isVisible = vision.IsVisible(detectableEnemy.DetectionTransform);
                }

                EnemyType type = EnemyType.Aggressive;

                SaveableEntity saveable = enemy.gameObject.GetComponent<SaveableEntity>();


                for (int i = 0; i < mobThreats.Length; i++)
                {
                    if (saveable.ID == mobThreats[i].ID)
                    {
                        type = EnemyType.Threat;
                        break;
                    }
                }
                if (type == EnemyType.Aggressive)
                {
                    for (int i = 0; i < friendlyMobs.Length; i++)
                    {
                        if (saveable.ID == friendlyMobs[i].ID)
                        {
                            type = EnemyType.Friend;
                            break;
                        }
                    }
                }

                Flyable flyable = enemy.gameObject.GetComponent<Flyable>();
                // Landing callbacks are subscribed only in this mode, which is why RemoveEnemy
                // unsubscribes only when detectLandedEnemiesOnly is set.
                if (flyable != null && detectLandedEnemiesOnly)
                {
                    flyable.Add_OnObjectLanded_Listener(OnEnemyLanded);
                    flyable.Add_OnObjectFlyed_Listener(OnEnemyFlyed);

                    // An enemy still in the air is kept as potential, with no event and no vision
                    // check; OnEnemyLanded or the periodic pass promotes it later.
                    if (flyable.IsNearGround == false)
                    {
                        EnemyData newEnemy = new EnemyData(enemy, detectableEnemy, flyable, type);
                        // Friends are kept out of both lists unless addFriendEnemiesToList is set.
                        if (!(type == EnemyType.Friend && addFriendEnemiesToList == false))
                            potentialEnemies.Add(newEnemy);
                        return;
                    }
                }

                EnemyData newEnemyD = new EnemyData(enemy, detectableEnemy, flyable, type);
                if (!(type == EnemyType.Friend && addFriendEnemiesToList == false))
                {
                    if (isVisible)
                    {
                        enemies.Add(newEnemyD);
                    }
                    else
                    {
                        potentialEnemies.Add(newEnemyD);
                    }
                }
                // The detection event fires for any visible new entry, including a friend that was
                // kept out of the lists.
                if (isVisible)
                {
                    OnNewEnemyDetected?.Invoke(newEnemyD);
                }
            }
        }

        /// <summary>
        /// Removes the first entry matching the transform from each list. OnEnemyDisappeared fires
        /// only for a match in enemies; a match in potentialEnemies is dropped without an event.
        /// </summary>
        public void RemoveEnemy(Transform enemy, DetectableEnemy detectableEnemy)
        {
            if (detectLandedEnemiesOnly)
            {
                for (int i = 0; i < enemies.Count; i++)
                {
                    if (enemies[i].EnemyTransform == enemy)
                    {
                        EnemyData enemyData = enemies[i];
                        enemies.RemoveAt(i);

                        if (enemyData.Flyable != null)
                        {
                            enemyData.Flyable.Remove_OnObjectLanded_Listener(OnEnemyLanded);
                            enemyData.Flyable.Remove_OnObjectFlyed_Listener(OnEnemyFlyed);
                        }

                        OnEnemyDisappeared?.Invoke(enemyData);
                        break;
                    }
                }

                for (int i = 0; i < potentialEnemies.Count; i++)
                {
                    if (potentialEnemies[i].EnemyTransform == enemy)
                    {
                        EnemyData enemyData = potentialEnemies[i];
                        potentialEnemies.RemoveAt(i);

                        if (enemyData.Flyable != null)
                        {
                            enemyData.Flyable.Remove_OnObjectLanded_Listener(OnEnemyLanded);
                            enemyData.Flyable.Remove_OnObjectFlyed_Listener(OnEnemyFlyed);
                        }
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < enemies.Count; i++)
                {
                    if (enemies[i].EnemyTransform == enemy)
                    {
                        EnemyData enemyData = enemies[i];
                        enemies.RemoveAt(i);

                        OnEnemyDisappeared?.Invoke(enemyData);
                        break;
                    }
                }

                for (int i = 0; i < potentialEnemies.Count; i++)
                {
                    if (potentialEnemies[i].EnemyTransform == enemy)
                    {
                        potentialEnemies.RemoveAt(i);
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Promotes the landed enemy only if vision sees it; otherwise it stays potential and the
        /// periodic pass in Update retries.
        /// </summary>
        private void OnEnemyLanded(Flyable flyable)
        {
            if (detectLandedEnemiesOnly)
            {
                for (int i = 0; i < potentialEnemies.Count; i++)
                {
                    if (potentialEnemies[i].Flyable == flyable)
                    {
                        bool isVisible = !useVision || vision.IsVisible(potentialEnemies[i].Detection.DetectionTransform);
                        if (isVisible)
                        {
                            enemies.Add(potentialEnemies[i]);
                            potentialEnemies.RemoveAt(i);
                            OnNewEnemyDetected?.Invoke(enemies[enemies.Count - 1]);
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Take-off demotes the enemy at once, with no vision check, and reports it as gone.
        /// </summary>
        private void OnEnemyFlyed(Flyable flyable)
        {
            if (detectLandedEnemiesOnly)
            {
                for (int i = 0; i < enemies.Count; i++)
                {
                    if (enemies[i].Flyable == flyable)
                    {
                        potentialEnemies.Add(enemies[i]);
                        enemies.RemoveAt(i);

                        OnEnemyDisappeared?.Invoke(potentialEnemies[potentialEnemies.Count - 1]);
                        break;
                    }
                }
            }
        }
    }
}
