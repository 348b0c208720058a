/*
 * Lets the player use items in the use-slot inventory by key: the key at index i in
 * useSlotesKeyCodes drives slot i. Each slot's Usable properties are cached in a UseSloteInfo and
 * refreshed when the slot raises OnSloteChangedEvent. On press, hold and release the system calls
 * OnStartUse, OnContinueUse and OnEndUse. A usable asks for its item to be destroyed through a
 * callback that only sets a flag, and the item is destroyed once all usables of that slot have run
 * for that phase. PlayerInventory's use inventory must already exist when Start runs.
 */
using UnityEngine;

using InventoryEngine;
using ThingEngine;

namespace PlayerSystems.InventorySystem
{
    public class UseSystem : PlayerSystem
    {
        [SerializeField]
        private PlayerInventory playerInventory;
        [SerializeField]
        KeyCode[] useSlotesKeyCodes;
        /// <summary>
        /// One entry per use slot, at the same index as the slot.
        /// </summary>
        private UseSloteInfo[] sloteInfos;

        void Start()
        {
            sloteInfos = new UseSloteInfo[playerInventory.useslotesinventory.Size];
            for (int i = 0; i < playerInventory.useslotesinventory.Size; i++)
            {
                // Subscribing and then calling the handler once seeds each cache with the item
                // already in the slot. A held key then works even for items that were present
                // before any change event.
                playerInventory.useslotesinventory.SloteAt(i).OnSloteChangedEvent += OnUseSloteContentChanged;
                sloteInfos[i] = new UseSloteInfo();
                OnUseSloteContentChanged(playerInventory.useslotesinventory.SloteAt(i));
            }
        }

        void Update()
        {
            for (int i = 0; i < useSlotesKeyCodes.Length; i++)
            {
                
                if (Input.GetKeyDown(useSlotesKeyCodes[i]))
                {
                    if (!playerInventory.useslotesinventory.SloteAt(i).IsEmpty)
                    {
                        // A press always re-reads the Usable properties, so the cache matches the
                        // current item even if no change event arrived.
                        sloteInfos[i].usable = playerInventory.useslotesinventory.SloteAt(i).item.GetPropertiesorNull<Usable>();


                        for (int j = 0; j < sloteInfos[i].usable.Length; j++)
                        {
                            sloteInfos[i].usable[j].OnStartUse(sloteInfos[i].DestroyItemCallBack);
                        }

                        // Destruction waits until every usable has run. The flag is cleared first
                        // so it does not carry over to the next item.
                        if (sloteInfos[i].destroyitem)
                        {
                            sloteInfos[i].destroyitem = false;
                            playerInventory.useslotesinventory.SloteAt(i).item.DestroyItem();
                        }
                    }
                }

                // GetKey is also true on the press frame, so OnContinueUse runs right after
                // OnStartUse in that same frame.
                if (Input.GetKey(useSlotesKeyCodes[i]))
                {
                    if ( sloteInfos[i].usable != null)
                    {
                        for (int j = 0; j < sloteInfos[i].usable.Length; j++)
                        {
                            sloteInfos[i].usable[j].OnContinueUse(sloteInfos[i].DestroyItemCallBack);
                        }

                        if (sloteInfos[i].destroyitem)
                        {
                            sloteInfos[i].destroyitem = false;
                            playerInventory.useslotesinventory.SloteAt(i).item.DestroyItem();
                        }
                    }
                }

                if (Input.GetKeyUp(useSlotesKeyCodes[i]))
                {
                    if (sloteInfos[i].usable != null)
                    {
                        for (int j = 0; j < sloteInfos[i].usable.Length; j++)
                        {
                            sloteInfos[i].usable[j].OnEndUse(sloteInfos[i].DestroyItemCallBack);

                            // OnUseSloteContentChanged sets usable to null when the slot's item
                            // changes. If that happens during an OnEndUse call, the loop stops
                            // instead of indexing the cleared cache.
                            if (sloteInfos[i].usable == null)
                                break;
                        }

                        if (sloteInfos[i].destroyitem)
                        {
                            sloteInfos[i].destroyitem = false;
                            playerInventory.useslotesinventory.SloteAt(i).item.DestroyItem();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the slot's index by reference. If the cached usables belong to the item now in the
        /// slot, the cache and its pending destroy flag are kept. Otherwise both are reset, and an
        /// empty slot leaves usable null so hold and release do nothing.
        /// </summary>
        void OnUseSloteContentChanged(Slote slote)
        {
            for (int i = 0; i < playerInventory.useslotesinventory.Size; i++)
            {
                if(playerInventory.useslotesinventory.SloteAt(i) == slote)
                {
                    if (sloteInfos[i].usable != null && slote.item == sloteInfos[i].usable[0].mainProperty.Item)
                        return;

                    sloteInfos[i].destroyitem = false;
                    sloteInfos[i].usable = null;

                    if (slote.item != null)
                    {
                        sloteInfos[i].usable = slote.item.GetPropertiesorNull<Usable>();
                        sloteInfos[i].destroyitem = false;
                    }                   
                }
            }
        }

        private class UseSloteInfo
        {
            public Usable[] usable;
            public bool destroyitem;

            /// <summary>
            /// Passed to each usable as its callback. It only records the request and leaves the
            /// actual DestroyItem to Update.
            /// </summary>
            public void DestroyItemCallBack()
            {
                destroyitem = true;
            }
        }
    }
}
