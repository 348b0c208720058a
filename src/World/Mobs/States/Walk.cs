/*
 * Wandering state: picks points exactly walkZoneRange from a pivot and drives a Moving component
 * toward them. With makeStops, it alternates between an idle pause of random length and a walk
 * that ends when the point is reached or maxWalkingTime runs out. Without stops, reaching a point
 * picks a new random one at once, and a timeout turns the mob roughly around. StopWorking cancels
 * every coroutine, which ends any pause or timer in progress.
 */
using UnityEngine;
using System.Collections;
using World.Mobs.MovingEngine;


namespace World.Mobs.States
{
    [AddComponentMenu("World/Mobs/Behaviours states/Walk")]
    public class Walk : State
    {
        [SerializeField]
        private Moving moving;
        [SerializeField]
        [Min(0f)]
        private int idleStateValue = 0;
        [SerializeField]
        [Min(0f)]
        private int walkStateValue = 1;
        [SerializeField]
        [Min(0f)]
        private float minIdleTime = 3f;
        [SerializeField]
        [Min(0f)]
        private float maxIdleTime = 6f;
        [SerializeField]
        [Min(0f)]
        private float maxWalkingTime = 10f;
        [SerializeField]
        private float walkZoneRange = 8f;
        [SerializeField]
        private AudioClip idleSound;
        [SerializeField]
        private AudioClip walkSound;
        [SerializeField]
        private bool makeStops = true;

        private Transform pivot;

        private bool isPause;
        private bool isTimerLaunched;

        public float WalkZoneRange
        {
            get { return walkZoneRange; }
            set 
            {
                // The setter stores the absolute value, so -5 becomes 5.
                if(value > 0)
                    walkZoneRange = value;
                else
                {
                    walkZoneRange = -value;
                }
            }
        }

        private void Awake()
        {
            pivot = mob.MobTransform;
        }

        private void Update()
        {
            // A reached point disarms any pending Timer through isTimerLaunched. With stops,
            // isPause keeps the following frames from starting the pause again.
            if (IsWorking && moving.IsPointReached)
            {
                isTimerLaunched = false;
                if (makeStops)
                {
                    if (!isPause)
                    {
                        StopAllCoroutines();
                        isPause = true;
                        StartCoroutine(Pause());
                    }
                }
                else
                {
                    StopAllCoroutines();
                    SetRandomPoint();
                }
            }
        }

        public void SetPivot(Transform pivot)
        {
            this.pivot = pivot;
        }

        public void DeletePivot()
        {
            pivot = mob.MobTransform;
        }

        protected override void StartWorking()
        {
            if (makeStops)
            {
                StopAllCoroutines(); // Отменяем все работающие корутины, т. е. выходим из состояния паузы
                isPause = true;
                StartCoroutine(Pause());
            }
            else
            {
                // Without stops, walking starts at once, and Timer caps how long one leg can last.
                SetRandomPoint();
                moving.StartMoving();
                mob.PlayAnimation(walkStateValue);
                mob.PlaySound(walkSound, loop: true);
                StartCoroutine(Timer());
                isPause = false;
            }
        }

        protected override void StopWorking()
        {
            // Clearing both flags and all coroutines leaves no pause or timer to fire after the
            // state stops.
            isPause = false;
            isTimerLaunched = false;
            moving.StopMoving();
            StopAllCoroutines();
            mob.StopSound();
        }

        // Сопрограмма для останавливания обекта
        IEnumerator Pause()
        {
            moving.StopMoving();
            mob.PlayAnimation(idleStateValue);
            mob.PlaySound(idleSound, loop: true);
            // Real-time wait, so the pause ignores Time.timeScale.
            yield return new WaitForSecondsRealtime(Random.Range(minIdleTime, maxIdleTime));
            // The state may have stopped during the wait; in that case walking does not resume.
            if (IsWorking)
            {
                // Дальше идем
                mob.PlayAnimation(walkStateValue);
                mob.PlaySound(walkSound, loop: true);
                SetRandomPoint();
                moving.StartMoving();
                StartCoroutine(Timer());   
            }
            isPause = false;
        }

        IEnumerator Timer()
        {
            isTimerLaunched = true;
            yield return new WaitForSecondsRealtime(maxWalkingTime);
            // Does nothing if the point was reached in the meantime, because Update clears
            // isTimerLaunched.
            if (IsWorking && isTimerLaunched)
            {
                isTimerLaunched = false;
                if(makeStops)
                {
                    isPause = true;
                    StartCoroutine(Pause());
                }
                else
                {
                    // углу между позицией цели и позицией объекта
                    float angle = Mathf.Atan2(moving.Delta.y, moving.Delta.x) * Mathf.Rad2Deg + 180;
                    // Вычисляем случайный угол
                    float newAngle = Random.Range(angle - 60, angle + 60);
                    // The new point is measured from the pivot, not from the mob. A mob moving
                    // along +x (angle 180) gets an angle between 120° and 240°, i.e. roughly
                    // behind it.
                    SetPoint(newAngle * Mathf.Deg2Rad);
                    StartCoroutine(Timer());
                }
            }  
        }

        /// <summary>
        /// Метод вычисляет случайную точку для передвижения
        /// </summary>
        private void SetRandomPoint()
        {
            // Вычисляем случайный угол
            float angle = Random.Range(0f, 6.28f);
            // The range 0 to 6.28 radians covers roughly a full circle.
            SetPoint(angle);
        }

        /// <summary>
        /// Метод устанавливает точку для движения по заданному углу
        /// </summary>
        private void SetPoint(float angle)
        {
            // Вычисляем смещение
            float x = Mathf.Cos(angle) * walkZoneRange;
            float y = Mathf.Sin(angle) * walkZoneRange;

            // A destroyed or removed pivot falls back to the mob's own transform.
            if(pivot == null)
            {
                // Если мы удалили pivot и не пересоздали его, то делаем так, чтобы он стал совпадать с объектом
                pivot = mob.MobTransform;
            }
            // The target always lies exactly walkZoneRange from the pivot, on the circle around
            // it.
            moving.TargetPoint = pivot.position + new Vector3(x, y);
        }
    }

}
