/*
 * A row of slots that takes only items whose Thing has a property of type T (an
 * Inventory<ThingProperty> takes every item). Add fills the slots of the same Thing up to
 * MaxAmountInSlote, then empty slots, and returns what did not fit. Things compare by reference.
 * SloteAt gives the same Slote objects for the inventory's whole life: removed slots are kept and
 * come back, emptied, when slots are added again. Listeners are told of every change, also of
 * direct slot edits; a change made by one of the inventory's own methods is told once at its end,
 * and a listener may change the inventory while being told. The save data holds the slot count
 * and, per slot, the item's data and the amount.
 */
using System;
using System.Collections.Generic;
using ThingEngine;

namespace InventoryEngine
{
    /// <summary>
    /// Save data of an inventory.
    /// </summary>
    [Serializable]
    internal class InventoryData
    {
        public int size;
        public object[] items;
        public int[] amounts;
    }

    public class Inventory<T> : IInventory where T : ThingProperty
    {
        /// <summary>
        /// Every slot ever made; the first <c>size</c> of them are the inventory's slots.
        /// </summary>
        private List<Slote> slotes = new List<Slote>();
        private int size;

        private List<ObservingData.OnChangedDelegate> listeners = new List<ObservingData.OnChangedDelegate>();
        /// <summary>
        /// Above 0 while one of this inventory's methods changes it; listeners are told at its end.
        /// </summary>
        private int changingDepth;
        private bool hasChanged;
        private bool isTellingListeners;

        public Inventory(int slotesCount)
        {
            AddSlotes(slotesCount);
            hasChanged = false;
        }

        public int Size
        {
            get { return size; }
        }

        public Slote SloteAt(int index)
        {
            if (index < 0 || index >= size)
            {
                throw new ArgumentOutOfRangeException(nameof(index), $"Inventory has {size} slotes, index is {index}");
            }
            return slotes[index];
        }

        #region Listeners
        public void AddListener(ObservingData.OnChangedDelegate listener)
        {
            if (listener != null && !listeners.Contains(listener))
            {
                listeners.Add(listener);
            }
        }

        public void RemoveListener(ObservingData.OnChangedDelegate listener)
        {
            listeners.Remove(listener);
        }

        private void OnSloteChanged()
        {
            hasChanged = true;
            if (changingDepth == 0)
            {
                TellListeners();
            }
        }

        private void BeginChanging()
        {
            changingDepth++;
        }

        private void EndChanging()
        {
            changingDepth--;
            if (changingDepth == 0 && hasChanged)
            {
                TellListeners();
            }
        }

        private void TellListeners()
        {
            // A change made by a listener is told in a new round once this one ends.
            if (isTellingListeners)
            {
                return;
            }
            isTellingListeners = true;
            try
            {
                while (hasChanged)
                {
                    hasChanged = false;
                    ObservingData.OnChangedDelegate[] current = listeners.ToArray();
                    for (int i = 0; i < current.Length; i++)
                    {
                        // A listener removed by an earlier one in this round is not told.
                        if (listeners.Contains(current[i]))
                        {
                            current[i]();
                        }
                    }
                }
            }
            finally
            {
                isTellingListeners = false;
            }
        }
        #endregion

        /// <summary>
        /// True if the thing has a property of type T; every thing fits an Inventory<ThingProperty>.
        /// </summary>
        public bool IsFittingTheType(Thing thing)
        {
            if (thing == null)
            {
                return false;
            }
            if (typeof(T) == typeof(ThingProperty))
            {
                return true;
            }
            ThingProperty[] templates = thing.Properties;
            if (templates != null)
            {
                for (int i = 0; i < templates.Length; i++)
                {
                    if (templates[i] is T)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Adds the item and returns the amount that was not added. The first empty slot filled
        /// takes the item itself, any further one a new item of the same thing and strength.
        /// </summary>
        public int Add(Item item, int amount)
        {
            if (amount <= 0)
            {
                return 0;
            }
            if (item == null || !IsFittingTheType(item.thing))
            {
                return amount;
            }

            Thing thing = item.thing;
            int maxAmount = Math.Max(1, thing.MaxAmountInSlote);
            BeginChanging();
            try
            {
                for (int i = 0; i < size && amount > 0; i++)
                {
                    Slote slote = slotes[i];
                    if (!slote.IsEmpty && slote.item.thing == thing && slote.Amount < maxAmount)
                    {
                        int put = Math.Min(maxAmount - slote.Amount, amount);
                        slote.Amount += put;
                        amount -= put;
                    }
                }

                bool isItemPut = false;
                for (int i = 0; i < size && amount > 0; i++)
                {
                    Slote slote = slotes[i];
                    if (slote.IsEmpty)
                    {
                        int put = Math.Min(maxAmount, amount);
                        Item putItem = item;
                        if (isItemPut)
                        {
                            putItem = Item.Create(thing);
                            if (item.MainProperty.Strength > 0)
                            {
                                putItem.MainProperty.Strength = item.MainProperty.Strength;
                            }
                        }
                        slote.SetItem(putItem, put);
                        isItemPut = true;
                        amount -= put;
                    }
                }
            }
            finally
            {
                EndChanging();
            }
            return amount;
        }

        /// <summary>
        /// True if all the things, each with its amount, fit at once.
        /// </summary>
        public bool CanAdd(Dictionary<Thing, int> things)
        {
            if (things == null)
            {
                return true;
            }

            Thing[] sloteThings = new Thing[size];
            int[] sloteAmounts = new int[size];
            for (int i = 0; i < size; i++)
            {
                if (!slotes[i].IsEmpty)
                {
                    sloteThings[i] = slotes[i].item.thing;
                    sloteAmounts[i] = slotes[i].Amount;
                }
            }

            foreach (KeyValuePair<Thing, int> pair in things)
            {
                int amount = pair.Value;
                if (amount <= 0)
                {
                    continue;
                }
                if (!IsFittingTheType(pair.Key))
                {
                    return false;
                }
                int maxAmount = Math.Max(1, pair.Key.MaxAmountInSlote);
                for (int i = 0; i < size && amount > 0; i++)
                {
                    if (sloteThings[i] == pair.Key && sloteAmounts[i] < maxAmount)
                    {
                        int put = Math.Min(maxAmount - sloteAmounts[i], amount);
                        sloteAmounts[i] += put;
                        amount -= put;
                    }
                }
                for (int i = 0; i < size && amount > 0; i++)
                {
                    if (sloteThings[i] == null)
                    {
                        int put = Math.Min(maxAmount, amount);
                        sloteThings[i] = pair.Key;
                        sloteAmounts[i] = put;
                        amount -= put;
                    }
                }
                if (amount > 0)
                {
                    return false;
                }
            }
            return true;
        }

        public bool Contains(Thing thing, int amount)
        {
            return GetAmountOf(thing) >= amount;
        }

        public int GetAmountOf(Thing thing)
        {
            int amount = 0;
            if (thing == null)
            {
                return amount;
            }
            for (int i = 0; i < size; i++)
            {
                if (!slotes[i].IsEmpty && slotes[i].item.thing == thing)
                {
                    amount += slotes[i].Amount;
                }
            }
            return amount;
        }

        /// <summary>
        /// Removes up to the amount of the thing, starting with the last slots.
        /// </summary>
        public void Remove(Thing thing, int amount)
        {
            if (thing == null || amount <= 0)
            {
                return;
            }

            BeginChanging();
            try
            {
                for (int i = size - 1; i >= 0 && amount > 0; i--)
                {
                    Slote slote = slotes[i];
                    if (!slote.IsEmpty && slote.item.thing == thing)
                    {
                        int taken = Math.Min(slote.Amount, amount);
                        slote.Amount -= taken;
                        amount -= taken;
                    }
                }
            }
            finally
            {
                EndChanging();
            }
        }

        /// <summary>
        /// The first empty slot, or null when there is none.
        /// </summary>
        public Slote GetFirstEmptySlote()
        {
            for (int i = 0; i < size; i++)
            {
                if (slotes[i].IsEmpty)
                {
                    return slotes[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Adds slots at the end.
        /// </summary>
        public void AddSlotes(int count)
        {
            if (count <= 0)
            {
                return;
            }

            BeginChanging();
            try
            {
                for (int i = 0; i < count; i++)
                {
                    if (size == slotes.Count)
                    {
                        slotes.Add(new Slote());
                    }
                    Slote slote = slotes[size];
                    size++;
                    slote.SetItem(null, 0);
                    slote.ownerChanged = OnSloteChanged;
                    slote.isTyped = typeof(T) != typeof(ThingProperty);
                }
                hasChanged = true;
            }
            finally
            {
                EndChanging();
            }
        }

        /// <summary>
        /// Removes the last slots; what they held is lost.
        /// </summary>
        public void RemoveSlotes(int count)
        {
            count = Math.Min(count, size);
            if (count <= 0)
            {
                return;
            }

            BeginChanging();
            try
            {
                for (int i = 0; i < count; i++)
                {
                    Slote slote = slotes[size - 1];
                    slote.SetItem(null, 0);
                    slote.ownerChanged = null;
                    size--;
                }
                hasChanged = true;
            }
            finally
            {
                EndChanging();
            }
        }

        /// <summary>
        /// Empties every slot; the slot count stays.
        /// </summary>
        public void ClearAll()
        {
            BeginChanging();
            try
            {
                for (int i = 0; i < size; i++)
                {
                    slotes[i].SetItem(null, 0);
                }
            }
            finally
            {
                EndChanging();
            }
        }

        /// <summary>
        /// Data that BinaryFormatter can write: the slot count and each slot's item and amount.
        /// </summary>
        public object GetSerializedData()
        {
            InventoryData data = new InventoryData();
            data.size = size;
            data.items = new object[size];
            data.amounts = new int[size];
            for (int i = 0; i < size; i++)
            {
                if (!slotes[i].IsEmpty)
                {
                    data.items[i] = slotes[i].item.GetSerializedData();
                    data.amounts[i] = slotes[i].Amount;
                }
            }
            return data;
        }

        /// <summary>
        /// Restores the data of GetSerializedData, slot count included. Null or data of another
        /// kind leaves the inventory as it is. An item whose Thing is no longer found is dropped.
        /// </summary>
        public void SetSerializedData(object serializedData)
        {
            InventoryData data = serializedData as InventoryData;
            if (data == null)
            {
                return;
            }

            BeginChanging();
            try
            {
                if (data.size > size)
                {
                    AddSlotes(data.size - size);
                }
                else if (data.size < size)
                {
                    RemoveSlotes(size - data.size);
                }
                for (int i = 0; i < size; i++)
                {
                    Item item = null;
                    int amount = 0;
                    if (data.items != null && i < data.items.Length && data.amounts != null && i < data.amounts.Length)
                    {
                        item = Item.Create(data.items[i]);
                        amount = data.amounts[i];
                    }
                    slotes[i].SetItem(item, amount);
                }
                hasChanged = true;
            }
            finally
            {
                EndChanging();
            }
        }
    }
}
