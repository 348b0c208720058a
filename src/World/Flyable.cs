using UnityEngine;

namespace World
{
    /// <summary>
    /// Описывает способность объекта взмывать над землей
    /// </summary>
    [AddComponentMenu("World/Flyable")]
    public class Flyable : MonoBehaviour
    {
        /// <summary>
        /// Делегат события на смену игрового состояния объекта
        /// </summary>
        /// <param name="flyableObject">Объект взмывающийся над землей</param>
        public delegate void OnObjectEvent(Flyable flyableObject);


        [SerializeField]
        private Transform objectTransform;
        [SerializeField]
        private RigidObject rigidObject;

        [SerializeField]
        [Min(0)]
        private float flyingHeight;
        [SerializeField]
        [Min(0)]
        private float groundingThreshold = 2f;

        /// <summary>
        /// Высота взлета
        /// </summary>
        public float FlyingHeight
        {
            get
            {
                return flyingHeight;
            }
            set
            {
                if(value >= 0f)
                {
                    flyingHeight = value;
                }
                else
                {
                    flyingHeight = 0f;
                }
            }
        }
        /// <summary>
        /// Коснулся ли объект земли
        /// </summary>
        public bool IsNearGround
        {
            get
            {
                return flyingHeight <= groundingThreshold;
            }
        }

        /// <summary>
        /// Точка касания с землей
        /// </summary>
        public Vector2 GroundPivot
        {
            get
            {
                return new Vector2(objectTransform.position.x, objectTransform.position.y - flyingHeight);
            }
        }

        /// <summary>
        /// Событие при касании земли обьекта
        /// </summary>
        private event OnObjectEvent OnObjectLandedEvent;
        /// <summary>
        /// Событие при взлете объекта
        /// </summary>
        private event OnObjectEvent OnObjectFlyedEvent;

        private bool wasLandingEventInvoked;
        private bool wasFlyingEventInvoked;

        /// <summary>
        /// Добавить слушателя в событие OnObjectLandedEvent 
        /// </summary>
        /// <param name="listener"></param>
        public void Add_OnObjectLanded_Listener(OnObjectEvent listener)
        {
            OnObjectLandedEvent += listener;
        }

        /// <summary>
        /// Удалить слушателя из события OnObjectLandedEvent
        /// </summary>
        /// <param name="listener"></param>
        public void Remove_OnObjectLanded_Listener(OnObjectEvent listener)
        {
            OnObjectLandedEvent -= listener;
        }

        /// <summary>
        /// Добавить слушателя в событие OnObjectFlyedEvent
        /// </summary>
        /// <param name="listener"></param>
        public void Add_OnObjectFlyed_Listener(OnObjectEvent listener)
        {
            OnObjectFlyedEvent += listener;
        }

        /// <summary>
        /// Удалить слушателя из события OnObjectFlyedEvent
        /// </summary>
        /// <param name="listener"></param>
        public void Remove_OnObjectFlyed_Listener(OnObjectEvent listener)
        {
            OnObjectFlyedEvent -= listener;
        }

        private void Update()
        {
            if (IsNearGround)
            {
                wasFlyingEventInvoked = false;
                if (!wasLandingEventInvoked)
                {
                    wasLandingEventInvoked = true;
                    rigidObject.IsGrounded = true;
                    OnObjectLandedEvent?.Invoke(this);
                }
            }
            else
            {
                wasLandingEventInvoked = false;
                if (!wasFlyingEventInvoked)
                {
                    wasFlyingEventInvoked = true;
                    rigidObject.IsGrounded = false;
                    OnObjectFlyedEvent?.Invoke(this);
                }
            }
        }
    }
}
