/*
 * Move stores a delta and flags it for the next physics step. FixedUpdate then moves the rigidbody
 * by delta times speed times the step time, sets the facing from the delta and plays Walk. A
 * flagged zero delta turns Walk back into Idle. The delta is cleared after every physics step, so
 * each Move call drives at most one step.
 */
using CuriousAttributes;
using UnityEngine;

namespace PlayerSystems
{
    public class PlayerMovement : MonoBehaviour
    {
        [SerializeField]
        [Tab("Components")]
        private Rigidbody2D myrigidbody;

        [SerializeField]
        [Tab("Components")]
        private Transform mytransform;

        [SerializeField]
        [Tab("Components")]
        private PlayerAnimator playerAnimator;

        [SerializeField]
        [Tab("Parameters")]
        private float MovementSpeed = 1;

        private bool isNextFrame;
        private Vector2 currentMovementDelta = Vector2.zero;

        private void Start()
        {
            playerAnimator.Animation = PlayerAnimator.Animation_State.Idle;
            playerAnimator.AnimationDirection = PlayerAnimator.Animation_Direction.Down;
        }

        private void FixedUpdate()
        {
            // If Move was not called since the last step, nothing changes, and a Walk animation
            // keeps playing until a zero delta arrives.
            if (isNextFrame)
            {
                isNextFrame = false;
                if (currentMovementDelta != Vector2.zero)
                {
                    myrigidbody.MovePosition(mytransform.position +
                                             (Vector3) currentMovementDelta * MovementSpeed * Time.deltaTime);
                    var direction = PlayerAnimator.Animation_Direction.Down;
                    if (currentMovementDelta.y != 0)
                    {
                        if (currentMovementDelta.y > 0)
                        {
                            direction = PlayerAnimator.Animation_Direction.Up;
                        }
                        else
                        {
                            direction = PlayerAnimator.Animation_Direction.Down;
                        }
                    }

                    // Horizontal is checked after vertical, so a diagonal such as (1, 1) faces
                    // Right.
                    if (currentMovementDelta.x != 0)
                    {
                        if (currentMovementDelta.x > 0)
                        {
                            direction = PlayerAnimator.Animation_Direction.Right;
                        }
                        else
                        {
                            direction = PlayerAnimator.Animation_Direction.Left;
                        }
                    }

                    playerAnimator.AnimationDirection = direction;
                    playerAnimator.Animation = PlayerAnimator.Animation_State.Walk;
                }
                else if (playerAnimator.Animation == PlayerAnimator.Animation_State.Walk)
                {
                    playerAnimator.Animation = PlayerAnimator.Animation_State.Idle;
                }
            }

            currentMovementDelta = Vector2.zero;
        }

        /// <summary>
        /// Calls within one physics step overwrite each other, and only the last delta is used.
        /// </summary>
        public void Move(Vector2 delta)
        {
            isNextFrame = true;
            currentMovementDelta = delta;
        }
    }
}
