/*
 * Runs a melee swing: StartUsing shows the weapon and sets the animator to the attack value, and
 * StopUsing hides it and restores the idle value. Damage is dealt only inside the window that
 * OnAnimationAttackRangeStarted opens and OnAnimationAttackRangeFinished closes. Inside it, any
 * IDamagable that the KickingDetector reports while the hand is in use is attacked.
 */
using UnityEngine;
using World.AttackEngine;


namespace ToolEngine
{
    [AddComponentMenu("Tools/Simple kick weapon")]
    public class SimpleKickWeapon : Weapon
    {
        [SerializeField, CuriousAttributes.ExpandGroup("Animation")] private string stateVariableName="state";
        [SerializeField, CuriousAttributes.ExpandGroup("Animation")] private int attackStateVariableValue=1;
        [SerializeField] private SpriteRenderer weaponRenderer;
        [SerializeField] private KickingDetector kickingDetector;
        [SerializeField] private Attacker attacker;
        [SerializeField, CuriousAttributes.ExpandGroup("Animation")] private Animator weaponAnimator;
        [SerializeField, CuriousAttributes.ExpandGroup("Animation")]private int idleStateVariableValue;
        private bool isAttacking;
        private void Start()
        {
            // The weapon stays hidden until a swing starts; the detector listener is registered
            // once and never removed.
            weaponRenderer.enabled = false;
            kickingDetector.AddListener(OnKicked);
        }


        protected override void OnNewVisibleObjectDetected(GameObject newobject)
        {
        }

        public void OnKicked(GameObject someObject)
        {
            if (isAttacking&&HandController.IsUsing)
            {
                // Every damageable object touched counts as one use, so one swing through two
                // targets reports two uses.
                if (someObject.GetComponent<IDamagable>()!=null)
                {
                    attacker.Attack(someObject,HandController.Player);
                    OnOnceUsing();
                }
            }
        }

        private void OnAnimationAttackRangeStarted()
        {
            isAttacking = true;
        }
        private void OnAnimationAttackRangeFinished()
        {
            isAttacking = false;
        }

        public override void StartUsing()
        {
            weaponRenderer.enabled = true;
            weaponAnimator.SetInteger(stateVariableName,attackStateVariableValue);
        }

        public override void StopUsing()
        {
            weaponRenderer.enabled = false;
            weaponAnimator.SetInteger(stateVariableName, idleStateVariableValue);
            // Closing the window here stops hits from landing if a swing is cut short before the
            // finish method runs.
            isAttacking = false;
        }
    }
    
}
