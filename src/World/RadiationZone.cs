/*
 * Repeatedly doses entities inside its trigger with radiation poisoning. Entities are tracked on
 * enter when they carry both an EffectApplySystem and EntityStats. They are dropped on exit or
 * once either component is destroyed. Update keeps one cooldown coroutine running: it waits
 * cooldownEffectApply real seconds, gives a fresh effect to each tracked entity whose radiation
 * armor is not exactly 100, then clears the flag so the next frame starts another cycle.
 */
using EffectsEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VitalStatsEngine;

namespace World
{
    /// <summary>
    /// Радиоактивная зона 
    /// </summary>
    [AddComponentMenu("World/Zones/Radiation zone")]
    public class RadiationZone : MonoBehaviour
    {
        /// <summary>
        /// Данные сущностей
        /// </summary>
        private class EntityData
        {
            public EffectApplySystem applySystem;
            public EntityStats entityStats;

            public  EntityData(EffectApplySystem newapplySystem, EntityStats newentityStats)
            {
                applySystem = newapplySystem;
                entityStats = newentityStats;
            }
        }

        [SerializeField]
        private Effect radiationEffectPattern;

        [SerializeField]
        [Min(0)]
        private float cooldownEffectApply = 3;

        [SerializeField]
        private float damagePerStep = 0.1f;
        [SerializeField]
        [Min(0)]
        private float deltaTime = 0.2f;
        [SerializeField]
        [Min(0)]
        private int stepsCount = 20;

        private bool isCountdown;
        private List<EntityData> entitiesData = new List<EntityData>();

        private void Update()
        {
            if(!isCountdown)
            {
                isCountdown = true;
                StartCoroutine(Cooldown());
            }
        }

        private void OnDisable()
        {
            // If the flag were not reset, a coroutine stopped here would leave isCountdown true,
            // and Update would never start a new cycle after the zone is enabled again.
            StopAllCoroutines();
            isCountdown = false;
        }

        private IEnumerator Cooldown()
        {
            yield return new WaitForSecondsRealtime(cooldownEffectApply);
            ApplyEffects();
            isCountdown = false;
        }

        private void ApplyEffects()
        {
            for (int i = 0; i < entitiesData.Count; i++)
            {
                // Unity's null check also catches destroyed components. Stepping i back after
                // RemoveAt keeps the loop from skipping the entry that moved into slot i.
                if(entitiesData[i].applySystem == null || entitiesData[i].entityStats == null)
                {
                    entitiesData.RemoveAt(i);
                    i--;
                }
                else
                {
                    if(entitiesData[i].entityStats.RadiationArmor.Value != 100)
                    {
                        // The cast requires the pattern to create a RadiationPoisoningEffect. Each
                        // entity gets its own instance, configured from damagePerStep, deltaTime
                        // and stepsCount.
                        RadiationPoisoningEffect newEffect = (RadiationPoisoningEffect)(radiationEffectPattern.Create());
                        newEffect.ValuePerStep = damagePerStep;
                        newEffect.DeltaTime = deltaTime;
                        newEffect.StepsCount = stepsCount;
                        entitiesData[i].applySystem.AddEffect(newEffect);
                    }
                }
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            EffectApplySystem newApplySystem = collision.gameObject.GetComponent<EffectApplySystem>();
            if(newApplySystem != null)
            {
                EntityStats newEntityStats = collision.gameObject.GetComponent<EntityStats>();
                if(newEntityStats != null)
                {
                    entitiesData.Add(new EntityData(newApplySystem, newEntityStats));
                }
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            EntityStats newEntityStats = collision.gameObject.GetComponent<EntityStats>();
            if (newEntityStats != null)
            {
                for (int i = 0; i < entitiesData.Count; i++)
                {
                    // Only the first entry for these stats is removed, so an entity that entered
                    // through two colliders keeps one entry until its second exit.
                    if(entitiesData[i].entityStats == newEntityStats)
                    {
                        entitiesData.RemoveAt(i);
                        return;
                    }
                }
            }
        }
    }
}
