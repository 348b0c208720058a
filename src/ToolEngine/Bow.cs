/*
 * Charges and fires arrows for a bow tool. StartUsing starts the draw animation and a coroutine
 * that raises targetingStrength from 0 toward 1 over targetingTime real seconds. StopUsing stops
 * that coroutine, spawns the arrow chosen by ShootingWeaponData at bowTransform, passes it the
 * charge and the shooter, and spends one bullet. The ammunition comes from the player's bullet
 * inventory, which Start hands to shootingData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PlayerSystems.InventorySystem;
using InventoryEngine;
using ThingEngine;

namespace ToolEngine
{
    public class Bow : Tool
    {
        [SerializeField, Min(0)] private float targetingTime = 1f;
        [SerializeField] private Transform bowTransform;
        [SerializeField] private Animator bowAnimator;
        /// <summary>
        /// Degrees added to the bow's z rotation when aiming the arrow; with the bow at 30 degrees
        /// and the default 45, the arrow is set to 75.
        /// </summary>
        [SerializeField] private float arrowAddingRotation=45f;
        [SerializeField] private ShootingWeaponData shootingData;
        [SerializeField, CuriousAttributes.ExpandGroup("Audio clips")] private AudioClip targetingSound;
        [SerializeField, CuriousAttributes.ExpandGroup("Audio clips")] private AudioClip shootingSound;
        private float targetingStrength;
        private bool isTargeting;
        private void Start()
        {
            shootingData.Inventory = SystemsEnvironment.GetSystem<PlayerInventory>().bulletinventory;
        }
        public override void StartUsing()
        {
            isTargeting = true;
            bowAnimator.SetInteger("state",1);
            StartCoroutine(Targeting());
            PlaySound(targetingSound);
        }
        public override void StopUsing()
        {
            // Only a release that follows a StartUsing fires; any other release just clears the
            // flag.
            if (isTargeting)
            {
                bowAnimator.SetInteger("state", 0);
                // Stops the charging coroutine, which freezes targetingStrength at its current
                // value for this shot.
                StopAllCoroutines();
                PlaySound(shootingSound);
                // With no matching ammo type selected, the shot sound still plays and a use is
                // still counted, but no arrow is spawned or spent.
                if (shootingData.SelectedBulletType != null)
                {
                    GameObject arrow = Instantiate(shootingData.SelectedBulletType.Prefab);
                    arrow.transform.position = bowTransform.position;
                    Bullet arrowBullet = arrow.GetComponent<Bullet>();
                    arrowBullet.SetRotation(bowTransform.rotation.eulerAngles.z + arrowAddingRotation);
                    arrowBullet.shooter = HandController.Player;
                    // Bullet clamps this to 0..1 and scales its flight range by it.
                    arrowBullet.Strength = targetingStrength;
                    shootingData.DeleteOneCurrentBullet();
                }
                targetingStrength = 0f;
                OnOnceUsing();
            }
            isTargeting = false;
        }
        protected override void OnNewVisibleObjectDetected(GameObject newobject)
        {
        }
        private IEnumerator Targeting()
        {
            // 100 steps of 0.01, spaced targetingTime/100 real seconds apart; with targetingTime
            // 1, a release after 0.5 seconds gives about 0.5, and holding longer caps near 1.0.
            for (int i = 0; i < 100; i++)
            {
                targetingStrength += 0.01f;
                yield return new WaitForSecondsRealtime(targetingTime / 100f);
            }
        }
    }
}
