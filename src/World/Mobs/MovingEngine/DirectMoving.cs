/*
 * Drives a Rigidbody2D straight toward targetPoint. While working, Update computes a direction
 * with Move, and the next FixedUpdate applies it once through MovePosition. isNextFrame makes sure
 * a physics step moves the body only after an Update has produced a fresh direction. Every physics
 * step then clears delta, so Delta reads zero until the next Update.
 */
using UnityEngine;

namespace World.Mobs.MovingEngine
{
    [AddComponentMenu("World/Moving/Direct moving")]
    [RequireComponent(typeof(Rigidbody2D))]
    public class DirectMoving : Moving
    {

        [SerializeField]
        protected float speed;
        [SerializeField]
        protected float multiplier = 1;

        private Vector2 targetPoint;
        private Vector2 delta = Vector2.zero;

        private bool isNextFrame;
        private bool isWorking;

        public override Vector2 Delta
        {
            get
            {
                return delta;
            }
        }

        public override float Speed
        {
            get
            {
                return speed;
            }

            set
            {
                speed = value;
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
                multiplier = value;
            }
        }

        public override Vector2 TargetPoint
        {
            get
            {
                return targetPoint;
            }

            set
            {
                targetPoint = value;
            }
        }

        #region Unity_methods
        private void Start()
        {
            // Overwrites the serialized mytransform with this object's own transform.
            mytransform = transform;
        }

        private void Update()
        {
            if(isWorking)
            {
                Move(targetPoint - (Vector2)mytransform.position);
            }
        }

        private void FixedUpdate()
        {
            if (isNextFrame && isWorking)
            {
                isNextFrame = false;
                if (delta != Vector2.zero)
                    myrigidbody.MovePosition((Vector2)mytransform.position + delta * speed * Multiplier * Time.deltaTime);
            }
            // Cleared on every physics step, even when idle, so the same direction is never
            // applied twice.
            delta = Vector3.zero;
        }

        private void Move(Vector2 newDirection)
        {
            isNextFrame = true;
            // Если объект достаточно далеко, то высчитываем нормализированный вектор, иначе двигаем объект
            if (newDirection.sqrMagnitude >= this.speed * this.speed * Multiplier * Multiplier * Time.deltaTime * Time.deltaTime)
            {
                delta = newDirection.normalized;
            }
            else
            {
                delta = newDirection / (this.speed * Multiplier * Time.deltaTime);
            }
        }

        public override void StartMoving(Vector2 target)
        {
            targetPoint = target;
            isWorking = true;
        }

        public override void StartMoving()
        {
            StartMoving(targetPoint);
        }

        public override void StopMoving()
        {
            isWorking = false;
            isNextFrame = false;
            delta = Vector2.zero;
        }
        #endregion
    }
}
