/*
 * Applies an optional instant physics hit and then a freshly configured poisoning effect to each
 * target. The single-target call is routed through the array version.
 */
using UnityEngine;
using EffectsEngine;

namespace World.AttackEngine
{
    [AddComponentMenu("World/Attack engine/Poisoning attacker")]
    public class PoisoningAttacker : Attacker
    {
        [SerializeField] private bool usePhysicsDamage = true;
        [SerializeField] private PoisoningEffect effectPattern;
        [SerializeField] private float damageValuePerStep;
        [SerializeField][Min(0)] private int stepsCount;
        [SerializeField][Min(0)] private float deltaTime;

        public override void Attack(GameObject target, GameObject attacker)
        {
            // Wrapping the target in a one-element array keeps one code path for both overloads.
            Attack(new GameObject[] { target }, attacker);
        }

        public override void Attack(GameObject[] targets, GameObject attacker)
        {
            for (int i = 0; i < targets.Length; i++)
            {
                var damagableComponent = targets[i].GetComponent<IDamagable>();
                // Targets without an IDamagable component get neither the physics hit nor the
                // poison, even if they have an effect system.
                if (damagableComponent != null)
                {
                    if (usePhysicsDamage)
                        damagableComponent.AddPhysicsDamage(standartDamage, attacker);

                    var effectApplierComponent = targets[i].GetComponent<EffectApplySystem>();
                    if (effectApplierComponent != null)
                    {
                        // Each target gets the object returned by its own Create call, configured
                        // with this attacker's per-step value, interval and step count.
                        var effect = (PoisoningEffect)effectPattern.Create();
                        effect.ValuePerStep = damageValuePerStep;
                        effect.DeltaTime = deltaTime;
                        effect.StepsCount = stepsCount;

                        effectApplierComponent.AddEffect(effect);
                    }
                }
            }
        }
    }
}
