/*
 * Moves a corpse through three states kept as strings (body, skeleton and destroy), driven by
 * changes in the attached loot inventory. When a body's loot is emptied, the sprite becomes a
 * skeleton and the loot is refilled with a random number of bones. Emptying it again marks it
 * destroy, and after that changes are ignored. Only the state string is saved, and loading any
 * state other than body restores the skeleton sprite.
 */
using InventoryEngine;
using SaveLoadEngine;
using System;
using System.Collections.Generic;
using ThingEngine;
using UnityEngine;

namespace World
{
    /// <summary>
    /// Мертвое тело
    /// </summary>
    [AddComponentMenu("World/Dead body")]
    public class DeadBody : MonoBehaviour, ISaveable
    {
        private string state = "body";
        [SerializeField]
        private LootObject lootObject;
        [SerializeField]
        private SpriteRenderer myrenderer;
        [SerializeField]
        private Sprite skeletonSprite;
        [SerializeField]
        private Thing bone;
        [SerializeField]
        [Min(0)]
        private int minBoneAmount;
        [SerializeField]
        [Min(1)]
        private int maxBoneAmount;

        private void Start()
        {
            // LootObject invokes a new listener at once if its inventory already exists, so a body
            // whose loot was set up first is checked right away.
            lootObject.AddListener(OnInventoryChanged);
        }

        private void OnInventoryChanged()
        {
            CheckIfIsEmpty();
        }

        /// <summary>
        /// Изменить состояние останков
        /// </summary>
        private void CheckIfIsEmpty()
        {
            if (state == "destroy")
            {
                return;
            }

            bool isEmpty = true;

            for (int i = 0; i < lootObject.Inventory.Size; i++)
            {
                if (!lootObject.Inventory.SloteAt(i).IsEmpty)
                {
                    isEmpty = false;
                    break;
                }
            }

            if (isEmpty)
            {
                if (state == "body")
                {
                    state = "skeleton";
                    myrenderer.sprite = skeletonSprite;
                    // The int overload of Random.Range excludes its upper bound, hence the +1:
                    // with min 2 and max 4 the bone count is 2, 3 or 4.
                    lootObject.Inventory.Add(Item.Create(bone), UnityEngine.Random.Range(minBoneAmount, maxBoneAmount + 1));
                }
                else if (state == "skeleton")
                {
                    state = "destroy";
                }
            }
        }

        public string GetUniqueID()
        {
            return "deadbody";
        }

        public Dictionary<string, object> GetData()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("state", state);
            return data;
        }

        public void SetupLoadedData(DataContainer dataContainer)
        {
            state = (string)dataContainer.GetData("state", "body");
            if(state != "body")
            {
                myrenderer.sprite = skeletonSprite;
            }
        }

        public void SetupDefaultData()
        {
            state = "body";
        }
    }
}
