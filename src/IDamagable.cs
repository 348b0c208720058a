/*
 * Contract for objects with health that take physical, chemical or radiation damage and healing;
 * only physical damage is given the attacker.
 */
using UnityEngine;
public interface IDamagable
{
    float HealthValue { get; }
    void AddPhysicsDamage(float damage, GameObject attacker);
    void AddChemicalDamage(float damage);
    void AddRadiationDamage(float damage);
    void AddHeal(float healing);
}
