/*
 * Base for panels in the right half of the inventory screen that bind one or more inventories to
 * rows of slot components. Subclasses register each binding in InitDisplays through
 * AddDisplayInfo. OnOpened stores the player's systems environment, runs the subclass hook, then
 * hands the environment to every binding and redraws it. Each binding redraws when its inventory
 * reports a change, moves items to the player inventory when one of its slots is clicked, and
 * accepts items offered from elsewhere through OnSloteContentExchanging. OnClosed detaches every
 * binding from its inventory and resets the slot borders.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using ThingEngine;
using InventoryEngine;
using PlayerSystems.InventorySystem;
using PlayerSystems.Crafting;
using Crafting;
using System.Linq;
using System;
using PlayerSystems;

namespace GameGUI.Inventory
{
    /// <summary>
    /// Parent class for all the GameObjects that display all the content of a certain inventory in the right half of the screen.
    /// </summary>
    public abstract class RightHalfInventory : MonoBehaviour
    {
        /// <summary>
        /// Contains useful information about one of the displays of an inventory.
        /// </summary>
        protected interface IDisplayInfo
        {
            void DisplayAll();
            bool IsFittingInventoryType(Thing thing);
            void OnContentExchanging(InventoryEngine.Slote anotherslote, Slote.ClickType clickType);
            void UnsubscribeFromInventory();
            PlayerSystemsEnvironment SystemsEnvironment { set; get; }
            bool AvoidContentExchange { set; get; }
            void Close();
        }

        /// <summary>
        /// Custom class derived from IDisplayInfo that specifies the type of the inventory (e.g. Usable, Craftable, Buildable).
        /// </summary>
        protected class InventoryDisplayInfo<Type> : IDisplayInfo where Type : ThingProperty
        {
            /// <summary>
            /// Setting the inventory moves the change listener from the old inventory to the new
            /// one, so a binding listens to at most one inventory. Setting null just detaches it.
            /// </summary>
            Inventory<Type> inventory;
            public Inventory<Type> Inventory
            {
                get
                {
                    return inventory;
                }
                set
                {
                    if (inventory != null)
                    {
                        inventory.RemoveListener(OnInventoryChanged);
                    }
                    inventory = value;
                    if(inventory != null)
                    {
                        inventory.AddListener(OnInventoryChanged);
                    }
                }
            }

            /// <summary>
            /// Setting the slots unhooks the press handler from the old array and hooks the new
            /// one. Each slot is numbered by its array index, which DisplayAll and OnSlotePressed
            /// treat as the inventory slot index.
            /// </summary>
            Slote[] slotes;
            public Slote[] Slotes
            {
                get
                {
                    return slotes;
                }
                set
                {
                    if(slotes != null)
                    {
                        for (int i = 0; i < slotes.Length; i++)
                        {
                            slotes[i].OnPressedEvent -= OnSlotePressed;
                        }
                    }

                    slotes = value;
                    if (slotes != null)
                    {
                        for (int i = 0; i < slotes.Length; i++)
                        {
                            slotes[i].OnPressedEvent += OnSlotePressed;
                            slotes[i].ID = i;
                        }
                    }
                }
            }

            /// <summary>
            /// Filled only through the interface SystemsEnvironment setter, which OnOpened calls.
            /// OnSlotePressed moves items into it, so a binding handles clicks only after the panel
            /// has been opened.
            /// </summary>
            public PlayerInventory playerInventory;

            public PlayerSystemsEnvironment systemsEnvironment;
            PlayerSystemsEnvironment IDisplayInfo.SystemsEnvironment
            {
                get
                {
                    return systemsEnvironment;
                }
                set
                {
                    systemsEnvironment = value;
                    playerInventory = systemsEnvironment.GetSystem<PlayerInventory>();
                }
            }

            /// <summary>
            /// When true, OnSloteContentExchanging skips this binding even if the item's type fits.
            /// </summary>
            public bool AvoidContentExchange
            {
                get;
                set;
            }

            void OnInventoryChanged()
            {
                DisplayAll();
            }
            public void DisplayAll()
            {
                // Slots past the inventory's size are given null, which the slot draws as a
                // dimmed, empty frame. With no inventory, nothing is redrawn.
                if(inventory != null)
                {
                    for (int i = 0; i < slotes.Length; i++)
                    {
                        if (i < inventory.Size)
                        {
                            slotes[i].DisplayedSlote = inventory.SloteAt(i);
                        }
                        else
                        {
                            slotes[i].DisplayedSlote = null;
                        }
                    }
                }
            }
            public bool IsFittingInventoryType(Thing thing)
            {
                return inventory.IsFittingTheType(thing);
            }

            /// <summary>
            /// Callers check the result for both null and an empty array.
            /// </summary>
            SloteMovementDependProperty[] GetSloteMovementDependProperties(Item item)
            {
                return item.GetPropertiesorNull<SloteMovementDependProperty>();
            }

            public void OnContentExchanging(InventoryEngine.Slote anotherslote, Slote.ClickType clickType)
            {
                // The offered slot's amount is split by click type. Left click offers all of it;
                // right click offers half, rounded down, or 1 when the slot holds a single item.
                // For 7 items a right click offers 3 and holds back 4. Any other click type does
                // nothing.
                int anotheramount = anotherslote.Amount;
                int exchangedamount = 0;
                int non_exchangedamount = 0;
                if(clickType == Slote.ClickType.Default)
                {
                    exchangedamount = anotherslote.Amount;
                }else if(clickType == Slote.ClickType.Alternate)
                {
                    if (anotherslote.Amount > 1)
                    {
                        exchangedamount = anotherslote.Amount / 2;
                    }
                    else
                    {
                        exchangedamount = 1;
                    }
                }
                else
                {
                    return;
                }
                non_exchangedamount = anotheramount - exchangedamount;
                var aitem = anotherslote.item;
                // The result of Add is used as the part that did not fit. The offered slot is set
                // to that part plus the part held back: if 3 are offered from 7 and all fit, the
                // slot drops to 4.
                var leftamount = inventory.Add(anotherslote.item, exchangedamount);
                anotherslote.Amount = leftamount + non_exchangedamount;
                exchangedamount = leftamount;
                // The slot shrank, so something moved. Items whose properties depend on slot
                // movement are told they were placed, and handling ends.
                if(anotheramount > anotherslote.Amount)
                {
                    // These hooks run only when this binding's property type is
                    // SloteMovementDependProperty or derives from it.
                    if (typeof(SloteMovementDependProperty).IsAssignableFrom(typeof(Type)))
                    {
                        var properties = GetSloteMovementDependProperties(aitem);
                        if(properties != null && properties.Length != 0)
                        {
                            for (int i = 0; i < properties.Length; i++)
                            {
                                properties[i].InitSystemEnvironment(systemsEnvironment);
                                properties[i].BePutInSlote();
                            }
                        }
                    }
                    return;
                }
                // Nothing fit. Only when the inventory has no empty slot does the code fall back
                // to its first slot.
                var emptyslote = inventory.GetFirstEmptySlote();
                if (emptyslote == null)
                {
                    emptyslote = inventory.SloteAt(0);
                    // A different thing, or a thing that holds one item per slot, is swapped with
                    // the first slot's content. The same stackable thing instead gets another Add
                    // of its full amount.
                    if (anotherslote.item.thing != emptyslote.item.thing || anotherslote.item.thing.MaxAmountInSlote == 1)
                    {
                        if (typeof(SloteMovementDependProperty).IsAssignableFrom(typeof(Type)))
                        {
                            var properties = GetSloteMovementDependProperties(emptyslote.item);
                            if (properties != null && properties.Length != 0)
                            {
                                // The swap is cancelled if any property of the displaced item
                                // refuses removal. Otherwise all of those properties are removed
                                // before the incoming item's properties are initialised and
                                // placed.
                                for (int i = 0; i < properties.Length; i++)
                                {
                                    if (properties[i].CanBeRemoved() == false)
                                    {
                                        return;
                                    }
                                }
                                for (int i = 0; i < properties.Length; i++)
                                {
                                    properties[i].BeRemovedFromSlote();
                                }
                            }

                            properties = GetSloteMovementDependProperties(anotherslote.item);
                            if (properties != null && properties.Length != 0)
                            {
                                for (int i = 0; i < properties.Length; i++)
                                {
                                    properties[i].InitSystemEnvironment(systemsEnvironment);
                                    properties[i].BePutInSlote();
                                }
                            }
                        }

                        anotherslote.ExchangeInfoWithAnotherSlote(emptyslote);
                    }
                    else
                    {
                        anotherslote.Amount = inventory.Add(anotherslote.item, anotherslote.Amount);
                    }
                }
            }

            void OnSlotePressed(int sloteid, Slote.ClickType clickType)
            {
                if(inventory != null)
                {
                    // Clicks on slots beyond the inventory size or on empty slots are ignored. So
                    // are items whose properties refuse removal.
                    if (sloteid < inventory.Size && !inventory.SloteAt(sloteid).IsEmpty)
                    {
                        if (typeof(SloteMovementDependProperty).IsAssignableFrom(typeof(Type)))
                        {
                            var properties = GetSloteMovementDependProperties(inventory.SloteAt(sloteid).item);
                            if (properties != null && properties.Length != 0)
                            {
                                for (int i = 0; i < properties.Length; i++)
                                {
                                    if (properties[i].CanBeRemoved() == false)
                                    {
                                        return;
                                    }
                                }
                            }
                        }
                        int amount = 0;
                        // The clicked amount is offered to the player inventory, and amount
                        // becomes what stays here. Left click sends everything. Right click sends
                        // a single item whole, or otherwise half rounded down while keeping the
                        // larger half. With 7 items, 3 are sent and 4 kept, so amount is 4 if all
                        // 3 fit.
                        if (clickType == Slote.ClickType.Default)
                        {
                            amount = playerInventory.inventory.Add(inventory.SloteAt(sloteid).item, inventory.SloteAt(sloteid).Amount);
                        }
                        else if (clickType == Slote.ClickType.Alternate)
                        {
                            if (inventory.SloteAt(sloteid).Amount == 1)
                            {
                                amount = playerInventory.inventory.Add(inventory.SloteAt(sloteid).item, inventory.SloteAt(sloteid).Amount);
                            }
                            else
                            {
                                var keptamount = inventory.SloteAt(sloteid).Amount - inventory.SloteAt(sloteid).Amount / 2;
                                amount = playerInventory.inventory.Add(inventory.SloteAt(sloteid).item, inventory.SloteAt(sloteid).Amount / 2) + keptamount;
                            }
                        }
                        else
                        {
                            return;
                        }
                        // The removal hooks run only when the slot is fully emptied.
                        if (amount == 0 && typeof(SloteMovementDependProperty).IsAssignableFrom(typeof(Type)))
                        {
                            var properties = GetSloteMovementDependProperties(inventory.SloteAt(sloteid).item);
                            if (properties != null && properties.Length != 0)
                            {
                                for (int i = 0; i < properties.Length; i++)
                                {
                                    properties[i].BeRemovedFromSlote();
                                }
                            }
                        }
                        // The slot keeps whatever did not move; 0 empties it.
                        inventory.SloteAt(sloteid).Amount = amount;
                    }
                }
            }

            public void UnsubscribeFromInventory()
            {
                Inventory = null;
            }

            /// <summary>
            /// Resets every slot's border highlight and leaves the slot contents as drawn.
            /// </summary>
            public void Close()
            {
                for (int i = 0; i < slotes.Length; i++)
                {
                    slotes[i].Close();
                }
            }
        }

        List<IDisplayInfo> infos = new List<IDisplayInfo>();
        protected List<IDisplayInfo> DisplayInfos
        {
            get
            {
                return infos;
            }
        }

        /// <summary>
        /// All the AddDisplayInfo overloads end in the last one. A binding may start without an
        /// inventory and have one set later.
        /// </summary>
        protected InventoryDisplayInfo<NewT> AddDisplayInfo<NewT>(Slote newslote) where NewT : ThingProperty
        {
            return AddDisplayInfo<NewT>(new Slote[] { newslote });
        }

        protected InventoryDisplayInfo<NewT> AddDisplayInfo<NewT>(Inventory<NewT> newinventory, Slote newslote) where NewT : ThingProperty
        {
            return AddDisplayInfo<NewT>(newinventory, new Slote[] { newslote });
        }

        protected InventoryDisplayInfo<NewT> AddDisplayInfo<NewT>(Slote[] newslotes) where NewT : ThingProperty
        {
            return AddDisplayInfo<NewT>(null, newslotes);
        }

        protected InventoryDisplayInfo<NewT> AddDisplayInfo<NewT>(Inventory<NewT> newinventory, Slote[] newslotes) where NewT : ThingProperty
        {
            InventoryDisplayInfo<NewT> info = new InventoryDisplayInfo<NewT>();
            info.Inventory = newinventory;
            info.Slotes = newslotes;
            // The field is written directly, so the binding's playerInventory stays unset until
            // OnOpened goes through the interface setter.
            info.systemsEnvironment = this.systemsEnvironment;
            infos.Add(info);
            return info;
        }

        public void OnOpened(PlayerSystemsEnvironment playerSystemsEnvironment)
        {
            systemsEnvironment = playerSystemsEnvironment;
            playerInventory = playerSystemsEnvironment.GetSystem<PlayerInventory>();
            // The subclass hook runs before the bindings receive the environment and are redrawn,
            // so inventories it assigns are drawn in the same pass.
            _OnOpened();
            for (int i = 0; i < infos.Count; i++)
            {
                infos[i].SystemsEnvironment = this.systemsEnvironment;
                infos[i].DisplayAll();
            }
        }

        protected PlayerInventory playerInventory;
        protected PlayerSystemsEnvironment systemsEnvironment;

        public abstract void InitDisplays();

        public virtual void OnSloteContentExchanging(InventoryEngine.Slote anotherslote, Slote.ClickType clickType)
        {
            for (int i = 0; i < infos.Count; i++)
            {
                // The first fitting binding in registration order takes the whole exchange. The
                // order of the AddDisplayInfo calls therefore decides which inventory receives an
                // item that fits several of them.
                if (infos[i].IsFittingInventoryType(anotherslote.item.thing) && !infos[i].AvoidContentExchange)
                {
                    infos[i].OnContentExchanging(anotherslote, clickType);
                    return;
                }
            }
        }

        protected abstract void _OnOpened();

        public virtual void OnClosed()
        {
            // Detaching sets each binding's inventory to null. A binding then stops redrawing on
            // later opens unless its inventory is assigned again.
            UnsubscribeFromAllInventories();
            CloseAllDisplays();
        }

        void UnsubscribeFromAllInventories()
        {
            for (int i = 0; i < infos.Count; i++)
            {
                infos[i].UnsubscribeFromInventory();
            }
        }

        protected void CloseAllDisplays()
        {
            for (int i = 0; i < infos.Count; i++)
            {
                infos[i].Close();
            }
        }
    }
}
