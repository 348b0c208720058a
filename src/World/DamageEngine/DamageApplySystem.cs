/*
 * Receives physical, chemical and radiation damage for one entity, reduces each by the matching
 * armor stat, subtracts the result from health and spawns a floating number at the entity. Each
 * damage kind has its own private event, which outside code subscribes to through an Add…Listener
 * method; the physical one also passes the attacker. A reduced value below zero is turned into
 * healing through AddHeal, and a zero value does nothing.
 */
using UnityEngine;
using CuriousAttributes;
using GameGUI.VisualEffects;
using VitalStatsEngine;

namespace World.DamageEngine
{
    [AddComponentMenu("World/Damage diller")]
    public class DamageApplySystem : MonoBehaviour, IDamagable
    {
        public delegate void OnPhysicsDamageAppliedDelegate(float damage, GameObject attacker);
        public delegate void OnDamageAppliedDelegate(float damage);

        /// <summary>
        /// The event is kept private so other classes can only add listeners, not raise or clear
        /// them.
        /// </summary>
        private event OnPhysicsDamageAppliedDelegate OnPhysicsDamageApplied;
        public void AddOnPhysicsDamageAppliedListener(OnPhysicsDamageAppliedDelegate listener)
        {
            OnPhysicsDamageApplied += listener;
        }
        private event OnDamageAppliedDelegate OnChemicalDamageApplied;
        public void AddOnChemicalDamageAppliedListener(OnDamageAppliedDelegate listener)
        {
            OnChemicalDamageApplied += listener;
        }
        private event OnDamageAppliedDelegate OnRadiationDamageApplied;
        public void AddOnRadiationDamageAppliedListener(OnDamageAppliedDelegate listener)
        {
            OnRadiationDamageApplied += listener;
        }

        [SerializeField] private EntityStats entityStats;
        [SerializeField] private Transform entityTransform;

        [SerializeField][Prefab] private GameObject damageDisplay;
        [SerializeField] private Database.ColorPallete colorPallete;

        /// <summary>
        /// Reads straight from the entity's stats, so it reflects every change made below.
        /// </summary>
        public float HealthValue => entityStats.Health.Value;

        public void AddPhysicsDamage(float damage, GameObject attacker)
        {
            // Armor is a percentage: damage 20 with armor 25 gives 20 * (1 - 0.25) = 15.
            float armor = entityStats.Armor.Value / 100f;
            float calculatedDamage = damage * (1 - armor);

            // A result of zero after armor, for example from armor 100, leaves health, the display
            // and the event untouched.
            if (calculatedDamage == 0)
                return;

            if (calculatedDamage > 0)
            {
                entityStats.Health.Value -= calculatedDamage;
                // Health has already changed at this point. The transform only decides whether the
                // number is shown and whether listeners are notified.
                if (entityTransform != null)
                {
                    GameObject display = Instantiate(damageDisplay);
                    display.transform.position = entityTransform.position;
                    display.GetComponent<DamageDisplay>().SetContent(calculatedDamage, colorPallete.Physical, DamageDisplay.DisplayType.Minus);

                    OnPhysicsDamageApplied?.Invoke(calculatedDamage, attacker);
                }
            }
            else AddHeal(-calculatedDamage);
        }
        public void AddChemicalDamage(float damage)
        {
            // Follows the same rule as physical damage but uses the chemical armor stat, and
            // listeners get only the amount.
            float armor = entityStats.ChemicalArmor.Value / 100f;
            float calculatedDamage = damage * (1 - armor);

            if (calculatedDamage == 0)
                return;

            if (calculatedDamage > 0)
            {
                entityStats.Health.Value -= calculatedDamage;
                if (entityTransform != null)
                {
                    GameObject display = Instantiate(damageDisplay);
                    display.transform.position = entityTransform.position;
                    display.GetComponent<DamageDisplay>().SetContent(calculatedDamage, colorPallete.Chemical, DamageDisplay.DisplayType.Minus);

                    OnChemicalDamageApplied?.Invoke(calculatedDamage);
                }
            }
            else AddHeal(-calculatedDamage);
        }
        public void AddRadiationDamage(float damage)
        {
            // Radiation uses its own armor stat in the same way.
            float armor = entityStats.RadiationArmor.Value / 100f;
            float calculatedDamage = damage * (1 - armor);

            if (calculatedDamage == 0)
                return;

            if (calculatedDamage > 0)
            {
                entityStats.Health.Value -= calculatedDamage;
                if (entityTransform != null)
                {
                    GameObject display = Instantiate(damageDisplay);
                    display.transform.position = entityTransform.position;
                    display.GetComponent<DamageDisplay>().SetContent(calculatedDamage, colorPallete.Radiation, DamageDisplay.DisplayType.Minus);

                    OnRadiationDamageApplied?.Invoke(calculatedDamage);
                }

            }
            else AddHeal(-calculatedDamage);
        }
        public void AddHeal(float healing)
        {
            // Healing is applied only while health is below MAX_VALUE. At or above it the call
            // does nothing, including no display.
            if (entityStats.Health.Value < entityStats.Health.MAX_VALUE)
            {
                entityStats.Health.Value += healing;

                if (entityTransform != null)
                {
                    GameObject display = Instantiate(damageDisplay);
                    display.transform.position = entityTransform.position;
                    // Heal numbers reuse the same display prefab with the Apply colour and the
                    // Plus type.
                    display.GetComponent<DamageDisplay>().SetContent(healing, colorPallete.Apply, DamageDisplay.DisplayType.Plus);
                }
            }
        }
    }
}
