/*
 * Lets the player interact with whatever SimpleVision currently sees. When that object has an
 * IInteractable and lies within InteractionDistance, its info is shown once with the key E, and
 * holding E calls its hold handler every frame. Moving out of range hides the info again.
 */
using UnityEngine;
using CuriousAttributes;
using InventoryEngine;

namespace PlayerSystems
{
    public class Interaction : PlayerSystem
    {
        #region Settings
        [SerializeField] private PlayerSystemsEnvironment systemsEnvironment;
        [SerializeField, Min(0)] private float InteractionDistance;
        [SerializeField] private Transform playertransform;
        [SerializeField] private SimpleVision vision;
        #endregion

        #region Properties
        private IInteractable interactable;
        /// <summary>
        /// Acts as a latch so that ShowInteractionInfo and HideInteractionInfo run once per entry
        /// into or exit from range, not every frame.
        /// </summary>
        private bool wasshowninfo;
        #endregion

        void Start()
        {
            vision.OnNewObjectDetectedEvent += OnNewVisibleObjectDetected;
        }

        void Update()
        {
            // Casting to UnityEngine.Object applies Unity's null check, so a destroyed
            // interactable counts as null.
            if (interactable as Object != null)
            {
                if (vision.Distance <= InteractionDistance)
                {
                    if (!wasshowninfo)
                    {
                        wasshowninfo = true;
                        interactable?.ShowInteractionInfo("E", playertransform, systemsEnvironment);
                    }
                    if (Input.GetKey(KeyCode.E))
                    {
                        interactable?.OnInteractionKeyHold();
                    }
                }
                else
                {
                    if (wasshowninfo)
                    {
                        wasshowninfo = false;
                        interactable?.HideInteractionInfo();
                    }
                }
            }
        }


        private void OnNewVisibleObjectDetected(GameObject newobject)
        {
            // The previous target's info is hidden before the new target is chosen.
            if (interactable != null)
            {
                interactable.HideInteractionInfo();
            }
            if (newobject != null)
            {
                IInteractable newinteractableobj = newobject.GetComponent<IInteractable>();
                if (newinteractableobj != null)
                {
                    wasshowninfo = false;
                    interactable = newinteractableobj;
                }
                else
                    interactable = null;
            }
            else
                interactable = null;
        }
    }
}
