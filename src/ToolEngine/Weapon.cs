/*
 * Base for tools that damage on contact: while the hand is using the tool, an entered 2D trigger
 * whose object has an IDamagable takes damage and counts as one tool use.
 */
using UnityEngine;

namespace ToolEngine
{
    public abstract class Weapon : Tool
    {
        [SerializeField]
        [Min(0)]
        protected int Damage;

        protected virtual void OnTriggerEnter2D(Collider2D collision)
        {
            if (HandController.IsUsing)
            {
                var damagable = collision.gameObject.GetComponent<IDamagable>();
                if (damagable != null)
                {
                    ToDamage(damagable);
                    OnOnceUsing();
                }
            }
        }

        /// <summary>
        /// Override to change how damage is dealt; the hand's player is passed as the damage
        /// source.
        /// </summary>
        protected virtual void ToDamage(IDamagable damagable)
        {
            damagable.AddPhysicsDamage(Damage, HandController.Player);
        }
    }
}
