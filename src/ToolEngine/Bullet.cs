/*
 * Moves a fired projectile forward through its Rigidbody2D until its range is spent, and applies
 * damage on trigger contact with anything but its shooter. The range comes from the Strength
 * setter, so the firer sets Strength after spawning; otherwise the projectile moves one step and
 * stops. On an IDamagable it attacks through the Attacker and destroys itself. On a Building it
 * stops, and damages the building only if damageBuildings is set. A stopped projectile can be
 * picked up as an item through ICollectable when canBeCollectedAfterShooting is set.
 */
using UnityEngine;
using ThingEngine;
using InventoryEngine;
using World.AttackEngine;
using BuildingsEngine;

namespace ToolEngine
{
    [AddComponentMenu("Tools/Bullet")]
    public class Bullet : MonoBehaviour, ICollectable
    {
        [SerializeField] private Transform bulletTransform;
        [SerializeField] private Rigidbody2D bulletRigidbody;
        [SerializeField, Min(0)] private float speed;
        [SerializeField, Min(0)] private float maxFlyDistance=10f;
        [SerializeField] private Attacker attacker;
        [SerializeField] private bool damageBuildings = false;
        [SerializeField] private bool isDamageDependsOnDistance = false;
        [SerializeField] private bool canBeCollectedAfterShooting = false;
        [SerializeField] private Thing thingBullet;
        private float strength;
        /// <summary>
        /// The attacker's damage before the distance scaling, kept at the first contact, so that a
        /// later contact scales it and not the damage that an earlier one scaled.
        /// </summary>
        private float fullDamage = -1f;
        /// <summary>
        /// Remaining distance in world units; it counts down each physics step, and movement stops
        /// when it reaches zero.
        /// </summary>
        private float flyDistance;
        private int amount = 1;
        [CuriousAttributes.DisplayOnly] public GameObject shooter;
        private bool isMoving = true;
        public float Strength
        {
            set
            {
                // Both clamps and sets the range: with maxFlyDistance 10, a value of 0.6 gives a 6
                // unit flight, and 1.5 is clamped to 1 for 10 units.
                strength = Mathf.Clamp(value, 0f, 1f);
                flyDistance = maxFlyDistance * strength;
            }
            get
            {
                return strength;
            }
        }
        public int Amount
        {
            set
            {
                // Setting zero or less destroys the projectile; the getter always reports 1.
                if (value <= 0)
                {
                    Destroy(gameObject);
                }
                else
                {
                    amount = value;
                }
            }
            get
            {
                return 1;
            }
        }
        public bool CanCollect => canBeCollectedAfterShooting && !isMoving;

        private void FixedUpdate()
        {
            if (isMoving)
            {
                // Time.deltaTime inside FixedUpdate is the fixed step, so the projectile travels
                // speed units per second along the transform's up axis.
                Vector2 deltaDistance = bulletTransform.up * speed * Time.deltaTime;
                bulletRigidbody.MovePosition((Vector2)bulletTransform.position + deltaDistance);
                flyDistance -= deltaDistance.magnitude;
                if (flyDistance <= 0f)
                {
                    isMoving = false;
                }
            }
        }
        public Item GetItem()
        {
            return Item.Create(thingBullet);
        }
        public void SetRotation(float z)
        {
            bulletTransform.rotation = Quaternion.Euler(0f, 0f, z);
        }
        private void OnTriggerEnter2D(Collider2D collision)
        {
            // A stopped projectile deals no damage, so one lying on the ground does nothing on
            // contact.
            if (!isMoving)
            {
                return;
            }
            if (collision.gameObject != shooter)
            {
                if (isDamageDependsOnDistance)
                {
                    // Scales damage by the share of range left: the argument is remaining range
                    // over initial range, 1 just after firing and 0 at the end.
                    if (fullDamage < 0f)
                    {
                        fullDamage = attacker.PhysicsDamage;
                    }
                    attacker.PhysicsDamage = Mathf.Clamp01(DistanceDamageFunction(flyDistance / (maxFlyDistance * strength))) * fullDamage;
                }
                IDamagable damagableObject = collision.gameObject.GetComponent<IDamagable>();
                if (damagableObject != null)
                {
                    attacker.Attack(collision.gameObject,shooter);
                    isMoving = false;
                    Destroy(gameObject);
                }
                else
                {
                    Building building = collision.gameObject.GetComponent<Building>();
                    if (building != null)
                    {
                        if (damageBuildings)
                        {
                            building.Health -= attacker.PhysicsDamage;
                        }
                        // A building always stops the projectile, whether or not it takes damage;
                        // colliders with neither component are passed through.
                        isMoving = false;
                    }
                }
            }
        }
        private float DistanceDamageFunction(float x)
        {
            // 1 - (x - 1)^10 stays near full until the end of the range: x = 1 gives 1, x = 0.5
            // about 0.999, x = 0.2 about 0.89, and x = 0 gives 0.
            return -Mathf.Pow(x - 1f, 10f) +  1f;
        }
    }
}
