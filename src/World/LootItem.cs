/*
 * Serializable entry for one possible loot drop: which thing, how many, and with what percent
 * chance, exposed through read-only properties.
 */
using System;
using ThingEngine;
using UnityEngine;

namespace World
{
    [Serializable]
    public class LootItem
    {
        [SerializeField]
        private Thing thing;
        [SerializeField]
        private int minAmount;
        /// <summary>
        /// Inclusive upper bound; callers add 1 before passing it to Random.Range.
        /// </summary>
        [SerializeField]
        private int maxAmount;
        /// <summary>
        /// A percentage. LootObject rolls 1 to 100 and adds the item when the roll is at most this
        /// value, so 100 always adds it and 0 never does.
        /// </summary>
        [SerializeField]
        [Range(0, 100)]
        private int chance = 100;

        /// <summary>
        /// Предмет
        /// </summary>
        public Thing Thing
        {
            get
            {
                return thing;
            }
        }
        /// <summary>
        /// Шанс добавления предмета в инвентарь объекта
        /// </summary>
        public int Chance
        {
            get
            {
                return chance;
            }
        }

        /// <summary>
        /// Минимальное количество предмета
        /// </summary>
        public int MinAmount
        {
            get
            {
                return minAmount;
            }
        }

        /// <summary>
        /// Максимальное количество предмета
        /// </summary>
        public int MaxAmount
        {
            get
            {
                return maxAmount;
            }
        }

    }
}
