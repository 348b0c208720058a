/*
 * Death state: on start it sets the death animation, plays the death sound and rolls item drops
 * once. Each configured DropItem has its own percent chance and amount range. Each successful roll
 * spawns a copy of the worldItem prefab at this component's position and fills its WorldItem with
 * a new Item of that thing and a random amount. Stopping the state does nothing, so spawned items
 * stay in the world.
 */
using CuriousAttributes;
using UnityEngine;

namespace World.Mobs.States
{
    [AddComponentMenu("World/Mobs/Behaviours states/Death state")]
    public class Death : State
    {
        [SerializeField]
        private AudioClip deathSound;

        [SerializeField]
        [MinAttribute(0f)]
        private int deathStateValue = 0;

        /// <summary>
        /// Designer-set drop entry: which thing, the chance in percent (0 to 100), and an inclusive
        /// amount range.
        /// </summary>
        [System.Serializable]
        private class DropItem
        {
            [SerializeField]
            private ThingEngine.Thing thing;
            public ThingEngine.Thing Thing
            {
                get
                {
                    return thing;
                }
            }
            [SerializeField][Range(0, 100)]
            private int dropChance = 100;
            public int DropChance
            {
                get
                {
                    return dropChance;
                }
            }
            [SerializeField]
            [MinAttribute(0f)]
            private int minAmount = 1;
            public int MinAmount
            {
                get
                {
                    return minAmount;
                }
            }
            [SerializeField]
            [MinAttribute(0f)]
            private int maxAmount = 3;
            public int MaxAmount
            {
                get
                {
                    return maxAmount;
                }
            }
        }
        [SerializeField][Prefab]
        private GameObject worldItem;
        [SerializeField]
        private DropItem[] items;

        protected override void StartWorking()
        {
            mob.PlayAnimation(deathStateValue);
            mob.PlaySound(deathSound, false);
            DropItems();
        }

        private void DropItems()
        {
            for(int i = 0; i < items.Length; i++)
            {
                // The int overload of Random.Range excludes its upper bound, so the roll is 0 to
                // 99. A chance of 100 always drops, 0 never drops, and 30 drops on rolls 0 to 29.
                if(Random.Range(0, 100) < items[i].DropChance)
                {
                    GameObject instObj = Instantiate(worldItem);
                    // Uses this state component's own position, not mobTransform.
                    instObj.transform.position = transform.position;
                    WorldItem wItem = instObj.GetComponent<WorldItem>();
                    wItem.Item = InventoryEngine.Item.Create(items[i].Thing);
                    // The +1 makes the maximum inclusive: min 1 and max 3 give 1, 2 or 3.
                    wItem.Amount = Random.Range(items[i].MinAmount, items[i].MaxAmount + 1);
                }
            }
        }

        protected override void StopWorking()
        {

        }

        public Death()
        {

        }
    }
}
