/*
 * Base component for hand tools whose collaborators are injected through set-once properties:
 * systems environment, hand controller, vision and inventory item. Subclasses react to the object
 * in view through OnNewVisibleObjectDetected and implement StartUsing and StopUsing. Vision's
 * detection event is subscribed when Vision is assigned and removed on destroy. Each completed use
 * is reported through OnOnceUsing.
 */
using UnityEngine;
using ThingEngine;
using PlayerSystems;

namespace ToolEngine
{
    public abstract class Tool : MonoBehaviour
    {
        public bool PutToolInHand
        {
            get
            {
                return putToolInHand;
            }
        }
        [SerializeField]
        protected AudioSource audioSource;

        [SerializeField]
        protected bool putToolInHand;

        private PlayerSystemsEnvironment systemsEnvironment;
        public PlayerSystemsEnvironment SystemsEnvironment
        {
            get
            {
                return systemsEnvironment;
            }
            set
            {
                // Set-once rule: null is ignored, and once a value is held later assignments are
                // ignored too; the other setters follow the same rule.
                if (value != null && systemsEnvironment == null)
                    systemsEnvironment = value;
            }
        }

        private HandController handController;
        public HandController HandController
        {
            get
            {
                return handController;
            }
            set
            {
                if (value != null && handController == null)
                    handController = value;
            }
        }

        private PlayerAnimator playerAnimator;
        public PlayerAnimator PlayerAnimator
        {
            get
            {
                if (playerAnimator == null)
                    playerAnimator = systemsEnvironment.GetSystem<PlayerAnimator>();
                return playerAnimator;
            }
        }

        private SimpleVision vision;
        public SimpleVision Vision
        {
            get { return vision; }
            set
            {
                if (vision == null && value != null)
                {
                    vision = value;
                    // Subscribing only inside the set-once branch keeps the handler from being
                    // attached twice.
                    vision.OnNewObjectDetectedEvent += OnNewVisibleObjectDetected;
                }
            }
        }

        private ThingEngine.Tool inventoryTool;
        public ThingEngine.Tool InventoryTool
        {
            get
            {
                return inventoryTool;
            }
            set
            {
                if (value != null && inventoryTool == null)
                    inventoryTool = value;
            }
        }

        protected void OnOnceUsing()
        {
            // Reports one use to the inventory item and plays whatever clip audioSource currently
            // holds; InventoryTool must be set first.
            inventoryTool.OnOnceUse();
            audioSource.Play();
        }

        protected abstract void OnNewVisibleObjectDetected(GameObject newobject);

        public abstract void StartUsing();

        public abstract void StopUsing();

        private void OnDestroy()
        {
            if (vision != null)
                vision.OnNewObjectDetectedEvent -= OnNewVisibleObjectDetected;
        }

        protected void PlaySound(AudioClip clip)
        {
            // Stopping first means the new clip replaces any sound in progress and plays from its
            // start.
            audioSource.Stop();
            audioSource.clip = clip;
            audioSource.Play();
        }
    }
}
