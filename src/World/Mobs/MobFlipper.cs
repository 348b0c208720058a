/*
 * Turns a mob's sprite left or right every frame, after all Update calls. If a pivot is set, the
 * sprite faces the pivot. Otherwise it faces the direction of the Moving component's horizontal
 * delta. isRightDefault says whether the unflipped sprite is drawn facing right. A zero horizontal
 * difference leaves flipX as it was, so a mob that stops keeps its last facing.
 */
using UnityEngine;
using World.Mobs.MovingEngine;

namespace World.Mobs
{
    [AddComponentMenu("World/Mobs/Mob flipper")]
    public class MobFlipper : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer mobRenderer;
        [SerializeField] private Transform mobTransform;
        [SerializeField] private Moving moving;
        [SerializeField] private bool isRightDefault;

        private Transform pivot;

        private void LateUpdate()
        {
            if (pivot == null)
            {
                if (moving != null)
                {
                    // With isRightDefault true, a delta.x of 0.3 gives flipX false (drawn facing
                    // right), and -0.3 gives flipX true.
                    if(moving.Delta.x > 0)
                    {
                        mobRenderer.flipX = !isRightDefault;
                    }
                    else if (moving.Delta.x < 0)
                    {
                        mobRenderer.flipX = isRightDefault;
                    }
                }
            }
            else
            {
                // Compares the pivot's x with the mob's x; a positive difference means the pivot
                // is to the right.
                if (pivot.position.x - mobTransform.position.x > 0)
                {
                    mobRenderer.flipX = !isRightDefault;
                }
                else if (pivot.position.x - mobTransform.position.x < 0)
                {
                    mobRenderer.flipX = isRightDefault;
                }
            }
        }

        /// <summary>
        /// While a pivot is set, movement direction is ignored entirely until DeletePivot clears
        /// it.
        /// </summary>
        public void SetupPivot(Transform newPivot)
        {
            pivot = newPivot;
        }

        public void DeletePivot()
        {
            pivot = null;
        }
    }
}
