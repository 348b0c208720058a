/*
 * Represents an item lying in the world: an Item plus a stack count, both collectable and
 * saveable. Setting Item copies the item's Thing and applies its image and world size to the
 * sprite and transform. ResourcePoint creates these objects by setting Item and then Amount. For
 * saving, GetData stores the item's serialized data and the amount. SetupLoadedData rebuilds both
 * through the same setters and destroys the object when no item data was saved.
 */
using System.Collections.Generic;
using CustomEngine;
using InventoryEngine;
using SaveLoadEngine;
using ThingEngine;
using UnityEngine;

namespace World
{
    /// <summary>
    /// Вещь в мире
    /// </summary>
    [AddComponentMenu("World/World item")]
    public class WorldItem : MonoBehaviour, ICollectable, ISaveable
    {
        /// <summary>
        /// Трансформ объекта
        /// </summary>
        [SerializeField]
        private Transform mytransform;

        /// <summary>
        /// Исходный спрайт
        /// </summary>
        [SerializeField]
        private SpriteRenderer spriteRenderer;

        /// <summary>
        /// Вещь
        /// </summary>
        private Thing thing;

        /// <summary>
        /// Количество
        /// </summary>
        [SerializeField]
        [Min(1)]
        private int amount = 1;

        /// <summary>
        /// Предмет
        /// </summary>
        private Item item;

        /// <summary>
        /// Предмет
        /// </summary>
        public Item Item
        {
            get
            {
                return item;
            }
            set
            {
                // A null value is ignored, so the previous item, sprite and scale stay in place.
                if (value != null)
                {
                    item = value;
                    thing = item.thing;
                    spriteRenderer.sprite = thing.Image;
                    float scaleX = thing.WorldItemSize.x;
                    // A non-positive size on either axis falls back to 1; for example a
                    // WorldItemSize of (0, 0.5) gives a scale of (1, 0.5, 1).
                    if (scaleX <= 0f)
                    {
                        scaleX = 1f;
                    }

                    float scaleY = thing.WorldItemSize.y;
                    if (scaleY <= 0f)
                    {
                        scaleY = 1f;
                    }

                    mytransform.localScale = new Vector3(scaleX, scaleY, 1f);
                }
            }
        }

        /// <summary>
        /// Получить предмет
        /// </summary>
        public Item GetItem()
        {
            // Returns the same field as the Item getter.
            return item;
        }

        /// <summary>
        /// Количество
        /// </summary>
        public int Amount
        {
            get
            {
                return amount;
            }
            set
            {
                // Negative values are clamped to 0, so -3 becomes 0; the Min(1) attribute only
                // limits the inspector, so 0 is accepted here.
                if (value >= 0)
                {
                    amount = value;
                }
                else
                {
                    amount = 0;
                }
            }
        }

        /// <summary>
        /// Может ли быть подобрано?
        /// </summary>
        public bool CanCollect
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Задать данные по умолчанию
        /// </summary>
        public void SetupDefaultData()
        {
            // Only the sprite is reapplied and the scale is left as it was; before an item has
            // been set, nothing happens.
            if (thing != null)
            {
                spriteRenderer.sprite = thing.Image;
            }
        }

        /// <summary>
        /// Получить уникальный ID
        /// </summary>
        public string GetUniqueID()
        {
            // Every world item returns this same ID.
            return "item";
        }

        /// <summary>
        /// Получить данные
        /// </summary>
        public Dictionary<string, object> GetData()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            Debug.Log(string.Format("Saving world item data, data: {0}", item != null));
            // Without an item the dictionary stays empty, and on load SetupLoadedData destroys the
            // object because of that.
            if (item != null)
            {
                data.Add("itemData", item.GetSerializedData());
                data.Add("amount", amount);
            }

            return data;
        }

        /// <summary>
        /// Изменить данные
        /// </summary>
        public void SetupLoadedData(DataContainer dataContainer)
        {
            object itemData = dataContainer.GetData("itemData", null);
            Debug.Log(string.Format("Loaded world item data: {0}", itemData != null));
            if (itemData != null)
            {
                Item = InventoryEngine.Item.Create(itemData);
                // The amount is read with 1 as the fallback and unboxed as an int, then goes
                // through the clamping setter.
                Amount = (int)dataContainer.GetData("amount", 1);
            }
            else
            {
                // An entry saved without an item is removed instead of being left as an empty
                // pickup.
                Destroy(gameObject);
            }
        }
    }
}
