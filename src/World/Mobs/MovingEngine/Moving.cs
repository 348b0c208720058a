using UnityEngine;

namespace World.Mobs.MovingEngine
{
    public abstract class Moving : MonoBehaviour
    {
        [SerializeField]
        protected Rigidbody2D myrigidbody;
        [SerializeField]
        protected Transform mytransform;
        [SerializeField]
        [Min(0f)]
        protected float reachingError = 0.05f;

        public abstract float Speed
        {
            set;
            get;
        }

        public abstract float Multiplier
        {
            set;
            get;
        }

        public abstract Vector2 TargetPoint
        {
            set;
            get;
        }

        /// <summary>
        /// Вычисляет вектор, указывающий, в какую сторону движется объект
        /// </summary>
        public abstract Vector2 Delta { get; }

        public abstract void StartMoving(Vector2 target);
        public abstract void StartMoving();
        public abstract void StopMoving();
        /// <summary>
        /// Вычисляет с какой точностью объект достигнет точки
        /// </summary>
        public float ReachingError { get => reachingError; }

        /// <summary>
        /// Вычисляет, достигнул ли объект точки
        /// </summary>
        public virtual bool IsPointReached { get => Vector2.Distance(mytransform.position, TargetPoint) <= reachingError; }
    }
}
