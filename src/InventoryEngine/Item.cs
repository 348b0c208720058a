/*
 * One item: a Thing with its own MainProperty and its own copies of the Thing's properties. A
 * stack in a slot is one Item and an amount, and the item knows the slot it was last put in (see
 * Slote for a stack split between two slots), so DestroyItem takes one unit from there and the
 * rest of the stack keeps this same Item. The save data is a small [Serializable] record of the
 * thing's asset name and the strength; Create(object) finds the Thing again by that name through
 * ThingCollection.
 */
using System;
using System.Collections.Generic;
using ThingEngine;

namespace InventoryEngine
{
    public class Item
    {
        /// <summary>
        /// Save data of an item.
        /// </summary>
        [Serializable]
        private class ItemData
        {
            public string thingName;
            public float strength;
        }

        public Thing thing { get; private set; }
        public MainProperty MainProperty { get; private set; }

        /// <summary>
        /// The item's own copies of the thing's property templates.
        /// </summary>
        private ThingProperty[] properties;

        /// <summary>
        /// The slot this item was last put in; kept by Slote.
        /// </summary>
        internal Slote slote;

        /// <summary>
        /// True while the slot that last took this item still holds it.
        /// </summary>
        internal bool IsInSlote
        {
            get { return slote != null && slote.item == this; }
        }

        private Item() { }

        /// <summary>
        /// Creates a new item of the thing, or returns null for a null thing.
        /// </summary>
        public static Item Create(Thing thing)
        {
            if (thing == null)
            {
                return null;
            }

            Item item = new Item();
            item.thing = thing;
            item.MainProperty = new MainProperty(item, thing.IsStatic);
            List<ThingProperty> copies = new List<ThingProperty>();
            ThingProperty[] templates = thing.Properties;
            if (templates != null)
            {
                for (int i = 0; i < templates.Length; i++)
                {
                    if (templates[i] == null)
                    {
                        continue;
                    }
                    ThingProperty copy = templates[i].GetCopy();
                    if (copy != null)
                    {
                        // GetCopy leaves the copy without a main property.
                        copy.SetMainProperty(item.MainProperty);
                        copies.Add(copy);
                    }
                }
            }
            item.properties = copies.ToArray();
            return item;
        }

        /// <summary>
        /// Creates an item from the data of GetSerializedData. Returns null for data of another
        /// kind or when no Thing has the saved name.
        /// </summary>
        public static Item Create(object serializedData)
        {
            ItemData data = serializedData as ItemData;
            if (data == null || data.thingName == null)
            {
                return null;
            }

            Item item = Create(ThingCollection.Find(data.thingName));
            // A strength of 0 is never kept: such an item has been destroyed.
            if (item != null && data.strength > 0)
            {
                item.MainProperty.Strength = data.strength;
            }
            return item;
        }

        /// <summary>
        /// Data that BinaryFormatter can write, read back by Create(object).
        /// </summary>
        public object GetSerializedData()
        {
            ItemData data = new ItemData();
            data.thingName = thing.name;
            data.strength = MainProperty.Strength;
            return data;
        }

        /// <summary>
        /// The first property of type T (subclasses match too), or null.
        /// </summary>
        public T GetPropertyorNull<T>() where T : ThingProperty
        {
            for (int i = 0; i < properties.Length; i++)
            {
                if (properties[i] is T property)
                {
                    return property;
                }
            }
            return null;
        }

        /// <summary>
        /// All the properties of type T (subclasses match too); an empty array when there are none.
        /// </summary>
        public T[] GetPropertiesorNull<T>() where T : ThingProperty
        {
            List<T> found = new List<T>();
            for (int i = 0; i < properties.Length; i++)
            {
                if (properties[i] is T property)
                {
                    found.Add(property);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// Tells every IDestroyItemListener property, then takes one unit from the slot that holds
        /// this item.
        /// </summary>
        public void DestroyItem()
        {
            for (int i = 0; i < properties.Length; i++)
            {
                if (properties[i] is IDestroyItemListener listener)
                {
                    listener.OnDestroyItem();
                }
            }
            if (IsInSlote)
            {
                slote.Amount--;
            }
        }
    }
}
