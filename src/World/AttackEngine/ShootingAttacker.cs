/*
 * Fires one bullet prefab from a shooting point toward a target, aiming it in the XY plane and
 * tagging the bullet with its shooter.
 */
using UnityEngine;
using ToolEngine;
using CuriousAttributes;

namespace World.AttackEngine
{
    [AddComponentMenu("World/Attack engine/Shooting attacker")]
    public class ShootingAttacker : Attacker
    {
        [SerializeField] private Transform shootingPoint;
        [SerializeField][Prefab] private GameObject bullet;
        [SerializeField] private float deltaAddingBulletRotation;
    
        public override void Attack(GameObject target, GameObject attacker)
        {
            GameObject bulletObj = Instantiate(bullet);
            bulletObj.transform.position = shootingPoint.position;
            var direction = (Vector2)target.transform.position - (Vector2)shootingPoint.position;
            // Atan2 gives the direction's angle from +x. Subtracting 90 makes a target straight
            // above give 0 and one straight to the right give -90, and then the configured extra
            // rotation is added.
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f + deltaAddingBulletRotation;
            var bulletComponent = bulletObj.GetComponent<Bullet>();
            bulletComponent.SetRotation(angle);
            bulletComponent.shooter = attacker;
            bulletComponent.Strength = 1f;
        }
        public override void Attack(GameObject[] targets, GameObject attacker)
        {
            // Only the first element of the array is shot at.
            Attack(targets[0], attacker);
        }
    }
}
