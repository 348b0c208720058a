/*
 * Abstract base for placed structures that hold an armor value, show it through the informative
 * interface and take earthquake damage. All damage goes through the Health setter, which calls
 * DestroyBuilding once armor reaches zero or below. Subclasses can override DestroyBuilding and
 * the empty Start and Update hooks.
 */
using UnityEngine;
using PlayerSystems;
using InventoryEngine;
using ThingEngine;
using World.Events.Nature;
using CuriousAttributes;

namespace BuildingsEngine
{
    public abstract class Building : MonoBehaviour, IInformative, IEartquakeDamagable
    {

        [Tab("Values")]
        [SerializeField] protected string buildingName;
        [Tab("Values")]
        [SerializeField, Min(0)] protected float armor;
        [Tab("Values")]
        [SerializeField, Min(1)] protected float maxArmor;

        public float Health
        {
            get { return armor; }
            set
            {
                // The assigned value is not clamped to maxArmor or to zero. For example, armor 5
                // minus damage 8 stores -3 and then destroys the building.
                armor = value;
                if (armor <= 0)
                {
                    DestroyBuilding();
                }
            }
        }
        protected float MaxArmor { get { return maxArmor; } }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {

        }

        protected virtual void DestroyBuilding()
        {
            Destroy(gameObject);
        }

        public void AddEartquakeDamage(float damage)
        {
            Health -= damage;
        }

        public string Name { get { return buildingName; } }
        public float MaxHealth { get { return maxArmor; } }
        public float CurrentHealth { get { return armor; } }


    }
}
