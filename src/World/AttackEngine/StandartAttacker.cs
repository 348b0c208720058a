/*
 * Deals the attacker's physics damage value to each target that has an IDamagable component and
 * skips the rest. A single target goes through the array overload.
 */
using UnityEngine;

namespace World.AttackEngine
{
    [AddComponentMenu("World/Attack engine/Default attacker")]
    public class StandartAttacker : Attacker
    {
        public override void Attack(GameObject target, GameObject attacker)
        {
            Attack(new GameObject[] { target }, attacker);
        }

        public override void Attack(GameObject[] targets, GameObject attacker)
        {
            for (int i = 0; i < targets.Length; i++)
            {
                var damagableComponent = targets[i].GetComponent<IDamagable>();
                if (damagableComponent != null)
                    damagableComponent.AddPhysicsDamage(standartDamage, attacker);
            }
        }
    }
}
