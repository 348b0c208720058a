/*
 * Runs a smoke weapon that burns through the cylinder held in slot 0 of the player's bullet
 * inventory. Start subscribes to that inventory, and OnAmmunitionChanged creates or destroys the
 * smoke particle system under blowingPoint whenever the slot changes. While the hand is in use and
 * a cylinder is loaded, Update keeps one drain coroutine and one wear coroutine running at a time.
 * StartUsing and StopUsing only switch the smoke and sounds on and off. The smoke object is
 * created by this component and destroyed with it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PlayerSystems.InventorySystem;
using InventoryEngine;
using ThingEngine;
using CustomEngine;

namespace ToolEngine
{
    public class Blowgun : Tool
    {
        /// <summary>
        /// Real-time seconds between each one-point drop in the cylinder's Strength; at 1 second,
        /// ten seconds of firing takes about 10 points.
        /// </summary>
        [SerializeField, Min(0)] private float timePerCylinderUsage = 1f;
        /// <summary>
        /// Real-time seconds between wear reports on the blowgun itself; at 5 seconds, ten seconds
        /// of firing reports about two uses.
        /// </summary>
        [SerializeField, Min(0)] private float timePerBlowgunUsage = 5f;
        [SerializeField] private Transform blowingPoint;
        [SerializeField] private AudioSource cockAudioSource;
        private Cylinder cylinderProp;
        private CustomParticleSystem smokeSystem;
        private Inventory<ThingEngine.Bullet> inventory;
        /// <summary>
        /// These flags keep at most one of each coroutine alive; each coroutine clears its flag
        /// when it ends, so Update can start the next cycle.
        /// </summary>
        private bool isUsingCylinder = false;
        private bool isUsingBlowgun = false;
        private void Start()
        {
            inventory = SystemsEnvironment.GetSystem<PlayerInventory>().bulletinventory;
            inventory.AddListener(OnAmmunitionChanged);
            // Called once here so that a cylinder already in slot 0 gets its smoke system before
            // any inventory change fires the listener.
            OnAmmunitionChanged();
        }
        private void Update()
        {
            // Both timers start only while the hand is in use and a cylinder is loaded; a release
            // in mid-cycle still lets a running coroutine finish its tick.
            if (HandController.IsUsing && cylinderProp != null)
            {
                if (!isUsingCylinder)
                {
                    isUsingCylinder = true;
                    StartCoroutine(UsingCylinder());
                }
                if (!isUsingBlowgun)
                {
                    isUsingBlowgun = true;
                    StartCoroutine(UsingWeapon());
                }
            }
        }
        public override void StartUsing()
        {
            if (smokeSystem != null)
            {
                smokeSystem.StartWork();
            }
            if (cylinderProp != null)
            {
                // The looping audio plays only with a cylinder loaded, while the cock sound plays
                // on every press.
                audioSource.Play();
            }
            cockAudioSource.Play();
        }
        public override void StopUsing()
        {
            if (smokeSystem != null)
            {
                smokeSystem.StopWork();
            }
            audioSource.Stop();
        }
        private IEnumerator UsingCylinder()
        {
            // WaitForSecondsRealtime ignores Time.timeScale, so the drain keeps the same pace when
            // game time is slowed.
            yield return new WaitForSecondsRealtime(timePerCylinderUsage);
            if (cylinderProp != null)
            {
                cylinderProp.mainProperty.Strength--;
            }
            // An emptied slot ends the firing: the cylinder reference is dropped, so Update stops
            // starting new cycles, and the smoke object and sound are removed.
            if (inventory.SloteAt(0).IsEmpty)
            {
                cylinderProp = null;
                // The listener may have destroyed the smoke object already, when the slot was
                // emptied during the wait.
                if (smokeSystem != null)
                {
                    smokeSystem.StopWork();
                    Destroy(smokeSystem.gameObject);
                }
                audioSource.Stop();
            }
            isUsingCylinder = false;
        }
        private IEnumerator UsingWeapon()
        {
            yield return new WaitForSecondsRealtime(timePerBlowgunUsage);
            InventoryTool.OnOnceUse();
            isUsingBlowgun = false;
        }
        private void OnAmmunitionChanged()
        {
            if (!inventory.SloteAt(0).IsEmpty)
            {
                // Only an item carrying a Cylinder property counts as smoke ammo; this local is
                // copied into the field after the null check.
                Cylinder cylinderProp = inventory.SloteAt(0).item.GetPropertyorNull<Cylinder>();
                if (cylinderProp != null)
                {
                    this.cylinderProp = cylinderProp;
                    // A new smoke system is instantiated, unless one is there already (the slot
                    // changed within a stack of cylinders), and parented to blowingPoint, so it
                    // follows the muzzle's position and rotation.
                    if (smokeSystem == null)
                    {
                        smokeSystem = Instantiate(cylinderProp.SmokeSystemPrefab).GetComponent<CustomParticleSystem>();
                        Transform systemTransform = smokeSystem.gameObject.transform;
                        systemTransform.position = blowingPoint.position;
                        systemTransform.rotation = blowingPoint.rotation;
                        systemTransform.SetParent(blowingPoint);
                    }
                }
                else
                {
                    // Ammo without a Cylinder property, like an empty slot below, disarms the
                    // weapon and removes any smoke object.
                    this.cylinderProp = null;
                    if (smokeSystem != null)
                    {
                        Destroy(smokeSystem.gameObject);
                    }
                }
            }
            else
            {
                cylinderProp = null;
                if (smokeSystem != null)
                {
                    Destroy(smokeSystem.gameObject);
                }
            }
        }
        protected override void OnNewVisibleObjectDetected(GameObject newobject)
        {
        }
        private void OnDestroy()
        {
            // Unsubscribes from the shared inventory so it no longer calls into a destroyed
            // component, and destroys the smoke object this component created.
            if (inventory != null)
            {
                inventory.RemoveListener(OnAmmunitionChanged);
            }
            if (smokeSystem != null)
            {
                Destroy(smokeSystem.gameObject);
            }
        }
    }
}
