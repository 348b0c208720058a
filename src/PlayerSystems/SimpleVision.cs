/*
 * Tracks what the player is looking at. Each frame it moves and turns the view point to match the
 * facing direction and casts a 2D ray from it. It stores the hit distance and raises an event
 * whenever the hit object changes, including a change to nothing. Interaction and
 * ShowingInfoSystem subscribe to that event and read Distance.
 */
using UnityEngine;

namespace PlayerSystems
{
    public class SimpleVision : PlayerSystem
    {
        public delegate void OnNewObjectDetectedDelegate(GameObject newobject);
        public event OnNewObjectDetectedDelegate OnNewObjectDetectedEvent;

        #region Settings

        [SerializeField] private Transform ViewPoint;
        [SerializeField] private GameObject visibleobject;
        [SerializeField] private PlayerAnimator playerAnimator;


        [SerializeField] private Vector2 RightVisionPos;
        [SerializeField] private Vector2 LeftVisionPos;
        [SerializeField] private Vector2 UpVisionPos;
        [SerializeField] private Vector2 DownVisionPos;

        [SerializeField] private LayerMask exceptions;
        #endregion

        #region Properties
        [HideInInspector] public float Distance { get; private set; }
        private LayerMask layerMask;
        #endregion

        public GameObject VisibleObject { get { return visibleobject; } }

        void Start()
        {
            // Inverting the exceptions gives a mask of all other layers. It is computed once, so
            // later edits to exceptions have no effect.
            layerMask = ~exceptions;
        }

        void Update()
        {
            DirectVisionPoint();
            RaycastHit2D hit = Physics2D.Raycast(ViewPoint.position, ViewPoint.up, 300, layerMask);
            // With no hit, the default RaycastHit2D has a distance of 0.
            Distance = hit.distance;
            if (hit.collider != null)
            {
                // The event fires only on a change, so listeners are not called every frame while
                // the same object stays in view.
                if (hit.collider.gameObject != visibleobject)
                {
                    visibleobject = hit.collider.gameObject;
                    OnNewObjectDetectedEvent?.Invoke(visibleobject);
                }
            }
            else
            {
                if(visibleobject != null)
                {
                    visibleobject = null;
                    OnNewObjectDetectedEvent?.Invoke(visibleobject);
                }
            }
        }

        /// <summary>
        /// Переводит точку обзора в сторону, куда направлен игрок
        /// </summary>
        private void DirectVisionPoint()
        {
            Vector2 result = Vector2.zero;
            float euler = 0f;
            switch(playerAnimator.AnimationDirection)
            {
                case PlayerAnimator.Animation_Direction.Up: result = UpVisionPos; break;
                case PlayerAnimator.Animation_Direction.Down: result = DownVisionPos; euler = 180f; break;
                // A Z rotation of -90 turns the view point's up axis to +X, so the ray points
                // right. A rotation of 90 points it left and 180 points it down. A direction not
                // listed keeps the zero offset and 0 degrees.
                case PlayerAnimator.Animation_Direction.Right: result = RightVisionPos; euler = -90f; break;
                case PlayerAnimator.Animation_Direction.Left: result = LeftVisionPos; euler = 90f; break;
            }
            ViewPoint.localPosition = result;
            ViewPoint.rotation = Quaternion.Euler(0, 0, euler);
        }
    }
}
