/*
 * Spins a weapon around its z axis while the hand is in use, and snaps it back to its starting
 * local rotation when use stops. StartUsing also sets the player's animation to the Mine state.
 */
using UnityEngine;

namespace ToolEngine
{
    public class Sline : Weapon
    {
        [SerializeField] private float RotationSpeed;

        private Transform mytransform;
        private Quaternion StartRotation;
        // Start is called before the first frame update
        void Start()
        {
            mytransform = gameObject.GetComponent<Transform>();
            StartRotation = mytransform.localRotation;
        }

        // Update is called once per frame
        void Update()
        {
            if (HandController.IsUsing == true)
            {
                // RotationSpeed is in degrees per second; at 360 the weapon makes one full turn
                // per second at any frame rate.
                mytransform.Rotate(0, 0, RotationSpeed * Time.deltaTime);
            }
        }

        protected override void OnNewVisibleObjectDetected(GameObject newobject)
        {
            
        }

        public override void StartUsing()
        {
            PlayerAnimator.Animation = PlayerSystems.PlayerAnimator.Animation_State.Mine;

        }

        public override void StopUsing()
        {
            mytransform.localRotation = StartRotation;
        }
    }
}
