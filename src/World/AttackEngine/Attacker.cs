/*
 * Base for attack components: subclasses implement single- and multi-target Attack and share one
 * physics damage value, which the property keeps non-negative.
 */
using UnityEngine;

namespace World.AttackEngine
{
    public abstract class Attacker : MonoBehaviour
    {
        public float PhysicsDamage 
        {
            get => standartDamage;
            set
            {
                // Negative input is clamped, so setting -5 stores 0.
                if (value < 0f)
                {
                    standartDamage = 0f;
                    return;
                }
                standartDamage = value;
            }
        }

        [SerializeField][Min(0)] protected float standartDamage = 0;
    
        public abstract void Attack(GameObject target, GameObject attacker);
        public abstract void Attack(GameObject[] targets, GameObject attacker);
    }
}
