/*
 * Sends a fixed damage amount to the assigned DamageApplySystem through three methods tagged with
 * Button labels, one per damage kind. Each does nothing when system is unassigned, and only
 * physics damage passes the player object.
 */
using UnityEngine;
using World.DamageEngine;
using CuriousAttributes;

public class DamageChecker : MonoBehaviour
{
    [SerializeField]private DamageApplySystem system;
    [SerializeField] private int damage = 5;
    [SerializeField] private GameObject player;

    
    [Button("Physics damage")]
    void AddPhysicsDamage()
    {
        if (system != null)
        {
            system.AddPhysicsDamage(damage, player.gameObject);
        }
    }

    [Button("Chemical damage")]
    void AddChemicalDamage()
    {
        if (system != null)
        {
            system.AddChemicalDamage(damage);
        }
    }

    [Button("Radiation damage")]
    void AddRadiationDamage()
    {
        if (system != null)
        {
            system.AddRadiationDamage(damage);
        }
    }
}
