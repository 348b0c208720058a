/*
 * Turns a held tool into a mining tool. The object reported by Vision is cached as an IMineable,
 * or null if it has none. StartUsing and StopUsing toggle isUsing and the tool sprite. Update maps
 * that flag and the player's facing onto the animator's "state" parameter every frame. OnToolKick
 * subtracts MineDamage from the target's Strength only while the hand is using the tool, the
 * target's mine type matches this tool's, and the target is within useDistance.
 */
using ThingEngine;
using PlayerSystems;
using UnityEngine;

namespace ToolEngine
{
    [AddComponentMenu("Tools/ Mine tool")]
    public class MineTool : Tool
    {
        public enum MineType
        {
            Axe,
            Pick,
            Shovel
        }

        /// <summary>
        /// Values of the animator's "state" parameter.
        /// </summary>
        public enum Direction
        {
            DownIdle,
            UpInle,
            DownUsing,
            UpUsing
        }

        [SerializeField]
        protected Transform toolTransform;

        [SerializeField]
        private Animator myanimator;

        [SerializeField]
        private SpriteRenderer spriteRenderer;

        [SerializeField]
        [Min(0)]
        protected int MineDamage;

        [SerializeField]
        [Min(0)]
        private float useDistance = 1;

        [SerializeField]
        protected MineType mineType;

        public MineType ToolMineType
        {
            get
            {
                return mineType;
            }
        }

        private IMineable mineable;

        private bool isUsing;

        private void Start()
        {
            spriteRenderer.enabled = false;
            // Reads the object already in view so mineable is set before any detection event
            // arrives; Vision must be assigned before Start runs.
            OnNewVisibleObjectDetected(Vision.VisibleObject);
        }

        private void Update()
        {
            if (!isUsing)
            {
                // Facing Up or Left selects the Down* states and any other facing selects the Up*
                // ones; the using branch below repeats the same split.
                if (PlayerAnimator.AnimationDirection == PlayerAnimator.Animation_Direction.Up ||
                    PlayerAnimator.AnimationDirection == PlayerAnimator.Animation_Direction.Left)
                {
                    myanimator.SetInteger("state", (int)Direction.DownIdle);
                }
                else
                {
                    myanimator.SetInteger("state", (int)Direction.UpInle);
                }
            }
            else
            {
                if (PlayerAnimator.AnimationDirection == PlayerAnimator.Animation_Direction.Up ||
                    PlayerAnimator.AnimationDirection == PlayerAnimator.Animation_Direction.Left)
                {
                    myanimator.SetInteger("state", (int)Direction.DownUsing);
                }
                else
                {
                    myanimator.SetInteger("state", (int)Direction.UpUsing);
                }
            }
        }

        protected override void OnNewVisibleObjectDetected(GameObject newobject)
        {
            if (newobject != null)
            {
                // Null when the object has no IMineable component, which makes StartUsing and
                // OnToolKick skip it.
                mineable = newobject.GetComponent<IMineable>();
            }
            else
            {
                mineable = null;
            }
        }

        public override void StartUsing()
        {
            // The sprite is shown at the target only for a mineable with Strength left; isUsing is
            // set either way.
            if (mineable != null && mineable.Strength > 0)
            {
                toolTransform.position = Vision.VisibleObject.transform.position;
                spriteRenderer.enabled = true;
            }
            PlayerAnimator.Animation = PlayerAnimator.Animation_State.Idle;
            isUsing = true;
        }

        public override void StopUsing()
        {
            isUsing = false;
            PlayerAnimator.Animation = PlayerAnimator.Animation_State.Idle;
            spriteRenderer.enabled = false;
        }

        private void OnToolKick()
        {
            // Example: Strength 10 and MineDamage 4 give 6, then 2, then -2, after which the
            // Strength > 0 check blocks further hits.
            if (HandController.IsUsing && mineable != null && mineable.MineType == mineType && mineable.Strength > 0 && Vision.Distance <= useDistance)
            {
                mineable.Strength -= MineDamage;
                OnOnceUsing();
            }
        }
    }
}
