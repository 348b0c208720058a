/*
 * Holds the player's animation state and facing, and plays the matching clip on BasicAnimator
 * whenever either one really changes. Up and Down play on the Y axis, and Right and Left on the X
 * axis, using the state's number, negated for Down and Left. While transitions are blocked, both
 * setters ignore new values.
 */
using AnimationEngine;
using UnityEngine;
using CuriousAttributes;

namespace PlayerSystems
{
    public class PlayerAnimator : PlayerSystem
    {
        
        [SerializeField]
        private BasicAnimator myanimator;

        public enum Animation_Direction
        {
            Left = 3,
            Up = 1,
            Down = 2,
            Right = 4
        }

        public enum Animation_State
        {
            Idle = 1,
            Walk = 2,
            Mine = 3,
            Hold = 4
        }


        private bool isBlocked;

        public Animation_State Animation
        {
            get { return currentAnimationstate; }
            set
            {
                if (value != currentAnimationstate && !isBlocked)
                {
                    currentAnimationstate = value;
                    SetDirectedAnimation();
                }
            }
        }

        public Animation_Direction AnimationDirection
        {
            get { return animationDirection; }
            set
            {
                if (value != animationDirection && !isBlocked)
                {
                    animationDirection = value;
                    SetDirectedAnimation();
                }
            }
        }

        public bool IsAnimationTransitionBlocked
        {
            get { return isBlocked; }
            set
            {
                if (value)
                {
                    // Idle is set before isBlocked turns true; in the other order the setter would
                    // ignore it.
                    Animation = Animation_State.Idle;
                }

                isBlocked = value;
            }
        }

        /// <summary>
        /// The animator is not told about these starting values; the first clip plays only when a
        /// setter receives a different value.
        /// </summary>
        private Animation_State currentAnimationstate=Animation_State.Idle;
        private Animation_Direction animationDirection=Animation_Direction.Down;


        /// <summary>
        /// The sign picks the side and the magnitude picks the state; for example, Walk (2) facing
        /// Left plays PlayOnXAxis(-2).
        /// </summary>
        private void SetDirectedAnimation()
        {
            switch (animationDirection)
            {
                case Animation_Direction.Up:
                    myanimator.PlayOnYAxis((int) currentAnimationstate);
                    return;
                case Animation_Direction.Down:
                    myanimator.PlayOnYAxis(-(int) currentAnimationstate);
                    return;
                case Animation_Direction.Right:
                    myanimator.PlayOnXAxis((int) currentAnimationstate);
                    return;
                case Animation_Direction.Left:
                    myanimator.PlayOnXAxis(-(int) currentAnimationstate);
                    return;
            }
        }
    }
}
