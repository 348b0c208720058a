/*
 * Moves a fly along a chain of random cubic curves through CurveMoving, switching between flying
 * for 30–45 s and resting for 10–15 s. Update first measures the displacement since the last
 * frame, which picks a facing and feeds the animator. It then handles the state: on entry to a
 * phase, gated by wasInvoked, it starts or stops movement and sound and schedules
 * WaitAndSetNewState. That coroutine switches the state and clears wasInvoked. While the fly is in
 * the air, each finished curve is followed at once by a new one starting where the fly is.
 */
using System.Collections;
using AnimationEngine;
using UnityEngine;

namespace World.Mobs
{
    public class Fly : MonoBehaviour
    {
        /// <summary>
        /// Состояние
        /// </summary>
        private enum FlyState
        {
            /// <summary>
            /// UpdateAnimator multiplies the movement sign by these values, giving ±1 when idle and
            /// ±2 when flying.
            /// </summary>
            Idle = 1,
            Fly = 2
        }

        /// <summary>
        /// Трансформ объекта
        /// </summary>
        [SerializeField]
        private Transform mytransform;

        /// <summary>
        /// Перемещатор
        /// </summary>
        [SerializeField]
        private MovingEngine.CurveMoving moving;

        /// <summary>
        /// Аниматор
        /// </summary>
        [SerializeField]
        private BasicAnimator myanimator;

        /// <summary>
        /// Источник звука
        /// </summary>
        [SerializeField]
        private AudioSource audioSource;

        /// <summary>
        /// Рабочая область мухи
        /// </summary>
        [SerializeField]
        private float flyArea = 2.5f;

        /// <summary>
        /// Перемещение за один кадр
        /// </summary>
        private Vector2 deltaMove;

        /// <summary>
        /// Предыдущая позиция в прошлом кадре
        /// </summary>
        private Vector2 previousPosition;

        /// <summary>
        /// Направление (0-вниз, 1-вверх, 2-вправо, 3-влево)
        /// </summary>
        private int dir;

        /// <summary>
        /// Состояние
        /// </summary>
        private FlyState state = FlyState.Fly;

        /// <summary>
        /// Состояние
        /// </summary>
        private FlyState State
        {
            get
            {
                return state;
            }
            set
            {
                // Assigning through the property also refreshes the animator, which writing the
                // field directly does not.
                state = value;
                UpdateAnimator();
            }
        }

        /// <summary>
        /// Был ли вызов?
        /// </summary>
        private bool wasInvoked;

        /// <summary>
        /// Старт
        /// </summary>
        private void Start()
        {
            // Seeding previousPosition makes the first frame's displacement zero rather than the
            // whole distance from the origin.
            previousPosition = mytransform.position;
        }

        /// <summary>
        /// Обновление
        /// </summary>
        private void Update()
        {
            deltaMove = (Vector2)mytransform.position - previousPosition;
            int newDir = dir;
            if (Mathf.Abs(deltaMove.x) > Mathf.Abs(deltaMove.y))
            {
                // For horizontal movement the sign of x maps to 2 or 3: x = -0.1 gives (-1 + 1) /
                // 2 + 2 = 2, and x = 0.1 gives 3.
                newDir = (((int)(deltaMove.x / Mathf.Abs(deltaMove.x))) + 1) / 2 + 2;
            }
            else if (deltaMove.y != 0)
            {
                // Downward movement maps to 0 and upward to 1; ties between the axes land here,
                // and a zero displacement leaves dir unchanged.
                newDir = (((int)(deltaMove.y / Mathf.Abs(deltaMove.y))) + 1) / 2;
            }

            // dir serves only to detect a change of facing, so the animator is refreshed once per
            // change rather than every frame.
            if (newDir != dir)
            {
                dir = newDir;
                UpdateAnimator();
            }

            if (state == FlyState.Idle)
            {
                if (!wasInvoked)
                {
                    audioSource.Stop();
                    moving.StopMoving();
                    UpdateAnimator();
                    wasInvoked = true;
                    StartCoroutine(WaitAndSetNewState(FlyState.Fly, 10f, 15f));
                }
            }

            if (state == FlyState.Fly)
            {
                if (!wasInvoked)
                {
                    // Each control point is offset from the one before it, so the curve can end up
                    // to 3 × (0.5 + flyArea) from the start on each axis.
                    Vector2 moveFirst = mytransform.position;
                    Vector2 moveSecond = GetRandomControlPoint() + (Vector2)mytransform.position;
                    Vector2 moveThird = GetRandomControlPoint() + moveSecond;
                    Vector2 moveFourth = GetRandomControlPoint() + moveThird;

                    moving.FirstPoint = moveFirst;
                    moving.SecondPoint = moveSecond;
                    moving.ThirdPoint = moveThird;
                    moving.FourthPoint = moveFourth;
                    moving.TargetPoint = moveFourth;

                    moving.StartMoving(MovingEngine.CurveMoving.CurveTypes.Qubic);
                    // State is already Fly here; assigning it through the property is what
                    // refreshes the animator when a flight begins.
                    State = FlyState.Fly;
                    audioSource.Play();
                    wasInvoked = true;
                    // The flight timer is set only on entry; the follow-on curves below do not
                    // restart it.
                    StartCoroutine(WaitAndSetNewState(FlyState.Idle, 30f, 45f));
                }

                if (moving.IsPointReached)
                {
                    Vector2 moveFirst = mytransform.position;
                    // The new second point mirrors the old third point across the current
                    // position; for example a current position of (1, 1) and an old third point of
                    // (0, 2) give (2, 0).
                    Vector2 moveSecond = moveFirst * 2f - moving.ThirdPoint;
                    // Later segments use offsets of up to 5 units per axis, with no lower bound,
                    // unlike the first segment's offsets.
                    Vector2 moveThird = new Vector2(Random.Range(-5f, 5f), Random.Range(-5f, 5f)) + moveSecond;
                    Vector2 moveFourth = new Vector2(Random.Range(-5f, 5f), Random.Range(-5f, 5f)) + moveThird;

                    moving.FirstPoint = moveFirst;
                    moving.SecondPoint = moveSecond;
                    moving.ThirdPoint = moveThird;
                    moving.FourthPoint = moveFourth;
                    moving.TargetPoint = moveFourth;

                    moving.StartMoving(MovingEngine.CurveMoving.CurveTypes.Qubic);
                }
            }

            // Saving the position last means the next frame's deltaMove covers exactly one frame
            // of movement.
            previousPosition = mytransform.position;
        }

        /// <summary>
        /// Получить случайную контрольную точку
        /// </summary>
        private Vector2 GetRandomControlPoint()
        {
            // Each axis gets a size between 0.5 and 0.5 + flyArea with a random sign, so with the
            // default 2.5 each axis is offset by 0.5 to 3 in either direction.
            return new Vector2(Random.Range(0.5f, 0.5f + flyArea) * (Random.Range(0, 2) * 2 - 1), Random.Range(0.5f, 0.5f + flyArea) * (Random.Range(0, 2) * 2 - 1));
        }

        /// <summary>
        /// Обновить аниматор
        /// </summary>
        private void UpdateAnimator()
        {
            // With no movement the animator is left as it is, and the zero-by-zero division below
            // is never reached.
            if (deltaMove != Vector2.zero)
            {
                if (Mathf.Abs(deltaMove.x) > Mathf.Abs(deltaMove.y))
                {
                    // For example, moving left while flying passes -1 × 2 = -2.
                    myanimator.PlayOnXAxis((int)(deltaMove.x / Mathf.Abs(deltaMove.x)) * (int)state);
                }
                else
                {
                    myanimator.PlayOnYAxis((int)(deltaMove.y / Mathf.Abs(deltaMove.y)) * (int)state);
                }
            }
        }

        /// <summary>
        /// Грутина, меняющая состояние
        /// </summary>
        /// <param name="flyState">Состояние</param>
        /// <param name="min">Миниальное время</param>
        /// <param name="max">Максимальное время</param>
        private IEnumerator WaitAndSetNewState(FlyState flyState, float min, float max)
        {
            yield return new WaitForSecondsRealtime(Random.Range(min, max));
            // Setting State through the property refreshes the animator, and clearing wasInvoked
            // lets the next Update run the new state's entry setup.
            State = flyState;
            wasInvoked = false;
        }
    }
}
