/*
 * Moves an object toward a target along a chain of short Bezier segments, either quadratic or
 * cubic, rather than in a straight line. StartMoving builds a first segment from the current
 * position, and Update advances the curve parameter t by a per-slice step from the deltaTs table
 * and places the object at curve.CalculatePosition(t). When t reaches 1, Update builds the next
 * segment from wherever the object now stands. With usePhysicsMovement, Update only computes
 * nextFrameTargetPos; FixedUpdate moves the rigidbody there, and a coroutine advances t after the
 * physics step. If the object ends up more than maxDeflectionLevel away from its planned spot,
 * ResetDirection rebuilds the path from its current position.
 */
using System.Collections;
using UnityEngine;

namespace World.Mobs.MovingEngine
{
    [AddComponentMenu("World/Moving/Curve moving")]
    public class CurveMoving : Moving
    {
        public enum CurveTypes
        {
            Qubic,
            Quandrant
        }

        /// <summary>
        /// Number of slices that t in [0,1] is split into for the deltaTs table; a slice is picked
        /// as (int)(t * SEGMENTS_COUNT), so t = 0.37 reads slice 37.
        /// </summary>
        private const int SEGMENTS_COUNT = 100;

        [SerializeField]
        protected float speed;
        [SerializeField]
        protected float multiplier = 1;
        [SerializeField]
        private bool usePhysicsMovement;
        [SerializeField]
        private CurveTypes curveType;
        [SerializeField]
        private float curveness = 1;
        /// <summary>
        /// A segment spans at most stepLength * 2 world units, and a rebuilt segment's second
        /// control point sits stepLength * 1.1 from its start.
        /// </summary>
        [SerializeField]
        private float stepLength = 2;
        [SerializeField]
        [Tooltip("Defines the maximum deflection of object from the curve, when the curve will be rebuilt")]
        [Min(0f)]
        private float maxDeflectionLevel = 0.01f;

        private Curve curve;

        private bool isMoving;

        private Vector2 deltaMove;

        private Vector2 point;
        /// <summary>
        /// Parameter on the current segment, kept in [0,1]; reaching 1 makes the next Update build
        /// a new segment and reset it to 0.
        /// </summary>
        private float t;
        /// <summary>
        /// Per-slice factors for advancing t, rebuilt by CalculateDeltaT whenever the control
        /// points change.
        /// </summary>
        private float[] deltaTs;

        private Vector2 previousPos; // PHYSICS_ONLY!
        // Некоторые расчеты нужно производить не в Update, а в FixedUpdate, но Update частота кадров величина плавающая, поэтому нужно использовать промежуточный вектор
        private Vector2 nextFrameTargetPos;

        // PERFORMANCE_UP
        private WaitForFixedUpdate fixedUpdateWaiter = new WaitForFixedUpdate();
        // PERFORMANCE_UP

        public float Curveness
        {
            get { return curveness; }
            set { curveness = value; }
        }

        public CurveTypes CurveType
        {
            get { return curveType; }
            set
            {
                // Only a real change swaps the curve object. The new curve starts with default
                // control points, so the old segment's points are lost until the next segment is
                // built, and t restarts at 0.
                if (value != curveType)
                {
                    curveType = value;
                    InstantiateCurve();
                    CalculateDeltaT();
                    t = 0;
                }
            }
        }

        public Vector2 FirstPoint
        {
            // All four point properties write straight into the curve object, which stays null
            // until OnEnable or the CurveType setter calls InstantiateCurve.
            get { return curve.firstPoint; }
            set { curve.firstPoint = value; }
        }

        public Vector2 SecondPoint
        {
            get { return curve.secondPoint; }
            set { curve.secondPoint = value; }
        }

        public Vector2 ThirdPoint
        {
            get { return curve.thirdPoint; }
            set { curve.thirdPoint = value; }
        }

        public Vector2 FourthPoint
        {
            get { return curve.fourthPoint; }
            set { curve.fourthPoint = value; }
        }

        /// <summary>
        /// Displacement over the last frame or physics step; zero while not moving.
        /// </summary>
        public override Vector2 Delta { get { return deltaMove; } }

        public override float Speed
        {
            get
            {
                return speed;
            }

            set
            {
                speed = value;
                // Пересчитываем кривую
                CalculateDeltaT();
            }
        }

        public override float Multiplier
        {
            get
            {
                return multiplier;
            }

            set
            {
                // Пересчитываем кривую
                multiplier = value;
                CalculateDeltaT();
            }
        }

        public override Vector2 TargetPoint
        {
            get
            {
                return point;
            }

            set
            {
                // While a segment is already running, the new target is picked up only when that
                // segment ends, because the rebuild in Update reads point.
                point = value;
                if (!isMoving)
                {
                    StartMoving();
                }
            }
        }

        #region Unity_methods
        /// <summary>
        /// Syncing previousPos and nextFrameTargetPos with the current position makes the first
        /// deviation check pass and the first Delta zero.
        /// </summary>
        private void OnEnable()
        {
            // Создаем массив, хранящий в себе deltaT
            deltaTs = new float[SEGMENTS_COUNT];

            InstantiateCurve();

            // PHYSICS_ONLY!
            previousPos = mytransform.position;
            nextFrameTargetPos = mytransform.position;
            // PHYSICS_ONLY!
        }

        private void Update()
        {
            if (isMoving)
            {
                // Учитывая особенности unity физики, нужно перехватывать все нужные операции с объектом на FixedUpdate 
                if (t >= 1)
                {
                    // Объект на месте.
                    // Пересчитываем траллекторию.
                    isMoving = false;
                    // Segment finished: the next one starts from the object's current position and
                    // heads toward point.
                    t = 0;
                    Vector2 lastDelta = Vector2.zero;
                    bool isStopMoving = false;
                    // Near the target, the last segment ends exactly on it. With stepLength 2 and
                    // the target 3 units away, lastDelta is the full 3-unit offset; at 10 units
                    // away it is a 4-unit step in the target's direction.
                    if (Vector2.Distance(mytransform.position, point) < stepLength * 2)
                    {
                        isStopMoving = true;
                        lastDelta = point - (Vector2)mytransform.position;
                    }
                    else
                    {
                        lastDelta = ((point - (Vector2)mytransform.position).normalized) * stepLength * 2;
                    }
                    if (CurveType == CurveTypes.Quandrant)
                    {
                        // Присваиваем значения точкам кривой 
                        FirstPoint = mytransform.position;
                        // FirstPoint is assigned first, and the right-hand SecondPoint is still
                        // the previous segment's value, so the new control point lies on the line
                        // from the old second point through the new start, extended stepLength *
                        // 1.1 past it.
                        SecondPoint = FirstPoint + (FirstPoint - SecondPoint).normalized * stepLength * 1.1f;
                        ThirdPoint = FirstPoint + lastDelta;
                        if (!isStopMoving)
                        {
                            // A segment that does not finish at the target gets its end pushed one
                            // unit sideways, perpendicular to lastDelta, so the path wanders
                            // instead of running straight.
                            ThirdPoint += new Vector2(-lastDelta.y, lastDelta.x).normalized;
                        }
                    }
                    else if (CurveType == CurveTypes.Qubic)
                    {
                        // Присваиваем значения точкам кривой 
                        FirstPoint = mytransform.position;
                        SecondPoint = (FirstPoint + (FirstPoint - SecondPoint).normalized * stepLength * 1.1f);
                        // Two thirds along lastDelta plus lastDelta rotated clockwise and scaled
                        // by a third: with lastDelta (3,0), this point is FirstPoint + (2,-1).
                        ThirdPoint = FirstPoint + (lastDelta) / 3 * 2 + new Vector2(-lastDelta.y, lastDelta.x) / -3;
                        FourthPoint = FirstPoint + lastDelta;
                        if (!isStopMoving)
                        {
                            FourthPoint += new Vector2(-lastDelta.y, lastDelta.x).normalized;
                        }
                    }

                    // Начинаем движение
                    isMoving = true;
                    // The table must be refilled because the control points just changed.
                    CalculateDeltaT();
                }
                else if (t < 0)
                {
                    // A negative t ends the movement.
                    isMoving = false;
                    t = 0;
                }
                // Движение будет невидимым если юзать физику
                if (!usePhysicsMovement)
                {
                    // t advances only while the object is still where it was placed last frame.
                    // Otherwise something else moved it, and the path is rebuilt from the spot it
                    // now occupies.
                    if (Mathf.Abs(mytransform.position.x - nextFrameTargetPos.x) <= maxDeflectionLevel &&
                        Mathf.Abs(mytransform.position.y - nextFrameTargetPos.y) <= maxDeflectionLevel)
                    {
                        // The step scales with the slice factor, speed, multiplier and frame time:
                        // factor 2.5, speed 4, multiplier 1 and deltaTime 0.02 give 2.5 * 4 * 0.02
                        // * 0.0625 = 0.0125. Here t is below 1, so the index stays within 0..99.
                        t += deltaTs[(int)(t * SEGMENTS_COUNT)] * speed * multiplier * Time.deltaTime * 0.0625f;
                    }
                    else
                    {
                        // The rebuild resets t to 0 and nextFrameTargetPos to the current
                        // position, so the next check passes.
                        ResetDirection();
                    }
                }

                // Недопущение выхода за границы кривой
                if (t >= 1)
                {
                    // Clamping keeps the position on the segment: at t = 1 the object lands on the
                    // segment's end, and the next frame builds a new segment.
                    t = 1;
                }

                if (!usePhysicsMovement)
                {
                    // Нужно, чтобы где-то вычислить delta
                    deltaMove = (Vector2)mytransform.position - previousPos;
                    // Delta is taken before this frame's move, so it shows the step made on the
                    // previous frame.
                    previousPos = mytransform.position;
                }

                // Вычисляем следующую позицию
                nextFrameTargetPos = curve.CalculatePosition(t);

                // Т.к.физика может мешать послойному передвижению, то есть смысл именно тут передвигать объект на расчетные позиции 
                if (!usePhysicsMovement)
                {
                    mytransform.position = nextFrameTargetPos;
                }
            }
            else
            {
                // Idle frames report no movement.
                deltaMove = Vector2.zero;
            }
        }

        // PHYSICS_ONLY!
        private void FixedUpdate()
        {
            // Every physics step starts its own coroutine, so t advances once per step, after the
            // rigidbody has moved.
            if (isMoving && usePhysicsMovement)
            {
                // Вычисляем delta на предыдущем кадре
                previousPos = mytransform.position;

                // Указываем новую позицию
                myrigidbody.MovePosition(nextFrameTargetPos);
                StartCoroutine(PhysicsDependCalculation());
            }
        }

        // Просчитываем особенности физики после того, как отрисуется кадр
        // Если это не сделать, то на медленном таймфрэйме может не правильно считаться delta
        private IEnumerator PhysicsDependCalculation() //PHYSICS_ONLY!
        {
            // Waiting for the end of the physics step means the coroutine reads the position that
            // MovePosition produced.
            yield return fixedUpdateWaiter;

            deltaMove = (Vector2)mytransform.position - previousPos;

            // Если объект прошел через заранее назначенную нами точку, то мы пересчитываем путь
            if (Mathf.Abs(mytransform.position.x - nextFrameTargetPos.x) <= maxDeflectionLevel &&
                    Mathf.Abs(mytransform.position.y - nextFrameTargetPos.y) <= maxDeflectionLevel)
            {
                int index = (int)(t * SEGMENTS_COUNT);
                // In physics mode t can already sit at 1 here, which would give index 100; at that
                // value t is simply not advanced.
                if (index < deltaTs.Length)
                {
                    // No frame time appears here; the fixed step rate sets the pace instead, e.g.
                    // factor 2.5 and speed 4 add 0.01 per step.
                    t += deltaTs[index] * speed * multiplier * 0.001f;
                }
            }
            else
            {
                ResetDirection();
            }

            // Недопущение выхода за границы кривой
            if (t >= 1)
            {
                t = 1;
            }
            else if (t < 0)
            {
                // A negative t ends the movement, as in Update.
                isMoving = false;
                t = 0;
            }
        }

        /// <summary>
        /// The new curve has default control points; callers set them or start a new segment
        /// afterwards.
        /// </summary>
        private void InstantiateCurve()
        {
            switch (curveType)
            {
                case CurveTypes.Qubic:
                    curve = new QubicCurve();
                    break;
                case CurveTypes.Quandrant:
                    curve = new QuadrantCurve();
                    break;
            }
        }

        private void CalculateDeltaT()
        {
            // Refills the table from the curve's current control points.
            deltaTs = curve.CalculateDeltaT(speed * multiplier, SEGMENTS_COUNT);
        }

        /// <summary>
        /// Restarts from the current position toward the same point, with t back at 0.
        /// </summary>
        public void ResetDirection()
        {
            Debug.Log("Reset direction");
            StopMoving();
            StartMoving();
        }

        public override void StartMoving()
        {
            StartMoving(CurveType);
        }

        /// <summary>
        /// The first segment always spans stepLength * 2 toward point, even when the target is
        /// closer. Writing the curveType field directly keeps the existing curve object.
        /// </summary>
        public void StartMoving(CurveTypes newcurveType)
        {
            t = 0;
            curveType = newcurveType;
            isMoving = true;
            // Starting the planned position at the current one lets the first deviation check
            // pass.
            nextFrameTargetPos = mytransform.position;

            if (CurveType == CurveTypes.Quandrant)
            {
                Vector2 lastDelta = ((point - (Vector2)mytransform.position).normalized) * stepLength * 2;

                // Присваиваем значения точкам кривой 
                FirstPoint = mytransform.position;
                // Quadratic start: the middle control point sits halfway along the step and pushed
                // sideways by half of it; lastDelta (4,0) gives points at +(0,0), +(2,2) and
                // +(4,0).
                SecondPoint = FirstPoint + lastDelta / 2 +
                    new Vector2(-lastDelta.y, lastDelta.x) / 2;
                ThirdPoint = FirstPoint + lastDelta;
            }
            else if (CurveType == CurveTypes.Qubic)
            {
                Vector2 lastDelta = ((point - (Vector2)mytransform.position).normalized) * stepLength * 2;

                // Присваиваем значения точкам кривой 
                FirstPoint = mytransform.position;
                // Cubic start: the two inner points lie on opposite sides of the step, giving an S
                // shape; lastDelta (3,0) gives +(1,1), +(2,-1) and +(3,0).
                SecondPoint = FirstPoint + lastDelta / 3 +
                    new Vector2(-lastDelta.y, lastDelta.x) / 3;
                ThirdPoint = FirstPoint + (lastDelta) / 3 * 2 +
                    new Vector2(lastDelta.y, -lastDelta.x) / 3;
                FourthPoint = FirstPoint + lastDelta;
            }

            CalculateDeltaT();
        }

        /// <summary>
        /// When idle, the TargetPoint setter already starts moving; the explicit call then rebuilds
        /// the segment again, so movement restarts even if it was already running.
        /// </summary>
        public override void StartMoving(Vector2 target)
        {
            TargetPoint = target;
            StartMoving(CurveType);
        }

        public override void StopMoving()
        {
            // Only the flag is cleared; t and the control points stay, and StartMoving rebuilds
            // them anyway.
            isMoving = false;
        }
        #endregion

        /// <summary>
        /// Holds four control points; the quadratic curve uses only the first three.
        /// </summary>
        private abstract class Curve
        {
            public Vector2 firstPoint;
            public Vector2 secondPoint;
            public Vector2 thirdPoint;
            public Vector2 fourthPoint;

            /// <summary>
            /// Возвращает позицию на кривой для t от 0 до 1
            /// </summary>
            public abstract Vector2 CalculatePosition(float t);

            /// <summary>
            /// Вычисляем растояние между точками, не повторяя частоту кадров
            /// </summary>
            public float[] CalculateDeltaT(float speed, int segmentCount)
            {
                // Samples one chord per slice; a slice spanning a longer stretch of path gets a
                // smaller factor, so t moves more slowly there and the object's speed stays
                // roughly even.
                float[] deltaTs = new float[segmentCount];

                float maxDeltaT = -1;
                // Шаг для прохода от 0 до 1
                float step = 1f / segmentCount;

                for (int i = 0; i < deltaTs.Length; i++)
                {
                    deltaTs[i] = Vector2.Distance(CalculatePosition(i * step), CalculatePosition((i + 1) * step));
                    if (deltaTs[i] > maxDeltaT)
                    {
                        maxDeltaT = deltaTs[i];
                    }
                }

                for (int i = 0; i < deltaTs.Length; i++)
                {
                    // The factor is the inverse of ten times the chord length: a chord of 0.05
                    // gives 1 / 0.5 = 2.
                    deltaTs[i] = (1 / (deltaTs[i] * 10));
                }
                return deltaTs;
            }

            public abstract Vector2 LastPoint { get; set; }
        }

        /// <summary>
        /// Класс опсывает кривую Безье 3-й степени
        /// </summary>
        private class QubicCurve : Curve
        {
            public override Vector2 LastPoint
            {
                get { return fourthPoint; }
                set { fourthPoint = value; }
            }

            //B(t) = (1-t)^3 * P0 + 3(1-t)^2 * t * P1 + 3(1 - t) * t^2 * P2 + t^3 * P3;

            public override Vector2 CalculatePosition(float t)
            {
                // At t = 0.5 the weights are 1/8, 3/8, 3/8 and 1/8; t = 0 gives firstPoint and t =
                // 1 gives fourthPoint.
                return (Mathf.Pow(1 - t, 3) * firstPoint) + (3 * Mathf.Pow(1 - t, 2) * t * secondPoint) + 3 * (1 - t) * Mathf.Pow(t, 2) * thirdPoint + Mathf.Pow(t, 3) * fourthPoint;
            }
        }

        /// <summary>
        /// Класс опсывает кривую Безье 2-й степени
        /// </summary>
        private class QuadrantCurve : Curve
        {
            public override Vector2 LastPoint
            {
                get { return thirdPoint; }
                set { thirdPoint = value; }
            }

            // B(t) = (1-t)^2 * P0 + 2t * (1 - t) * P1 + t * t * p2;

            public override Vector2 CalculatePosition(float t)
            {
                // At t = 0.5 the weights are 1/4, 1/2 and 1/4; the curve starts at firstPoint and
                // ends at thirdPoint.
                return (Mathf.Pow(1 - t, 2) * firstPoint + 2 * t * (1 - t) * secondPoint + t * t * thirdPoint);
            }
        }
    }

}
