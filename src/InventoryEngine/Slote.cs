/*
 * One inventory slot: an item and its amount. An empty slot holds no item and amount 0, and an
 * amount of 0 or less empties it. Every real change raises OnSloteChangedEvent and then tells the
 * inventory that owns the slot. The slot also tells the item where it lies, so that
 * Item.DestroyItem can take one unit from here; when a stack is split between a slot of a typed
 * inventory (use slot, wear, bullets) and another one, the typed slot keeps the item, since that is
 * where it is used up. GameGUI.Inventory.Slote is the view of this class.
 */
namespace InventoryEngine
{
    public class Slote
    {
        public delegate void OnSloteChangedDelegate(Slote slote);
        public event OnSloteChangedDelegate OnSloteChangedEvent;

        /// <summary>
        /// Set by the inventory that owns this slot; null for a free slot.
        /// </summary>
        internal ObservingData.OnChangedDelegate ownerChanged;

        /// <summary>
        /// Set by an inventory that takes only one property type.
        /// </summary>
        internal bool isTyped;

        private Item sloteItem;
        private int amount;

        /// <summary>
        /// The item of the slot, null when the slot is empty.
        /// </summary>
        public Item item
        {
            get { return sloteItem; }
        }

        /// <summary>
        /// Setting 0 or less empties the slot; setting an amount on an empty slot changes nothing.
        /// </summary>
        public int Amount
        {
            get { return amount; }
            set { SetItem(sloteItem, value); }
        }

        public bool IsEmpty
        {
            get { return sloteItem == null; }
        }

        /// <summary>
        /// Puts the item with the amount in the slot; a null item or an amount of 0 or less
        /// empties it.
        /// </summary>
        public void SetItem(Item newitem, int newamount)
        {
            if (newitem == null || newamount <= 0)
            {
                newitem = null;
                newamount = 0;
            }
            if (newitem == sloteItem && newamount == amount)
            {
                return;
            }

            Item olditem = sloteItem;
            sloteItem = newitem;
            amount = newamount;
            if (olditem != null && olditem != newitem && olditem.slote == this)
            {
                olditem.slote = null;
            }
            if (newitem != null && (isTyped || !newitem.IsInSlote || !newitem.slote.isTyped))
            {
                newitem.slote = this;
            }
            OnChanged();
        }

        /// <summary>
        /// Swaps item and amount with another slot.
        /// </summary>
        public void ExchangeInfoWithAnotherSlote(Slote anotherslote)
        {
            if (anotherslote == null || anotherslote == this)
            {
                return;
            }

            Item myitem = sloteItem;
            int myamount = amount;
            sloteItem = anotherslote.sloteItem;
            amount = anotherslote.amount;
            anotherslote.sloteItem = myitem;
            anotherslote.amount = myamount;
            if (sloteItem != null)
            {
                sloteItem.slote = this;
            }
            if (anotherslote.sloteItem != null)
            {
                anotherslote.sloteItem.slote = anotherslote;
            }
            OnChanged();
            anotherslote.OnChanged();
        }

        private void OnChanged()
        {
            OnSloteChangedEvent?.Invoke(this);
            ownerChanged?.Invoke();
        }
    }
}
