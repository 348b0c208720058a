/*
 * Builds the workshop side of the inventory window from a CraftLinesHandler, which must be
 * assigned before InitDisplays runs. InitDisplays hides every row, then turns on a centred block
 * of rows equal to the handler's line count. It binds the handler's resource, result and fuel
 * inventories to the visible slots. The row indices it picks are kept in activatedLinesID, which
 * Update uses each frame to drive the per-line progress sliders and the shared fuel slider. Clicks
 * on the player's own slots call OnSloteContentExchanging, which moves items into the fuel or
 * resource inventory.
 */
using UnityEngine;
using UnityEngine.UI;
using Crafting;
using System.Collections.Generic;
using ThingEngine;
using InventoryEngine;

namespace GameGUI.Inventory
{
    public class CraftLineHandlerRightHalf : RightHalfInventory
    {
        /// <summary>
        /// Panel capacity; every serialized slot and slider array is indexed up to this count, so
        /// each must hold at least this many entries.
        /// </summary>
        [SerializeField, Min(1f)] private int totalLinesCount = 5; //столько слотов будет для предметов отводиться в окне взаимодействия при открытии мастерской

        [SerializeField] private Slote[] resourceSlotes;
        [SerializeField] private Slider[] processSliders;
        [SerializeField] private Slote[] resultSlotes;
        [SerializeField] private Slote[] fuelSlotes;
        [SerializeField] private Slider fuelSlider;

        private CraftLinesHandler handler;
        public CraftLinesHandler CraftLinesHandler
        {
            get => handler;
            set
            {   
                // Null and the same handler are ignored, so the property can only switch to a
                // different, non-null handler.
                if(value != null && handler != value)
                {
                    handler = value;
                }
            }
        }

        /// <summary>
        /// Maps a craft line number to the panel row that shows it; filled by InitDisplays and read
        /// in Update.
        /// </summary>
        private int[] activatedLinesID; //неиспользуемые слоты для верстака в окне взаимодействия отключаются

        public override void InitDisplays()
        {
            // Every row starts hidden so rows left on from a previous workshop with more lines do
            // not stay visible.
            for(int i = 0; i < totalLinesCount; i++)
            {
                resourceSlotes[i].gameObject.SetActive(false);
                resultSlotes[i].gameObject.SetActive(false);
                processSliders[i].gameObject.SetActive(false);
            }
            activatedLinesID = ActivateCraftLines();

            // Packed arrays where entry i is the slot of craft line i, so inventory slot i lines
            // up with the row at activatedLinesID[i].
            Slote[] resources = new Slote[handler.LinesCount];
            Slote[] results = new Slote[handler.LinesCount];

            for (int i = 0; i < activatedLinesID.Length; i++)
            {
                resources[i] = resourceSlotes[activatedLinesID[i]];
                results[i] = resultSlotes[activatedLinesID[i]];
            }

            // Fuel slots are shown and bound only when the workshop's fuel inventory has room;
            // otherwise they are all hidden.
            if(handler.FuelInventory.Size > 0)
            {
                for (int i = 0; i < fuelSlotes.Length; i++)
                {
                    fuelSlotes[i].gameObject.SetActive(true);
                }
                AddDisplayInfo(handler.FuelInventory, fuelSlotes);
            }
            else
            {
                for (int i = 0; i < fuelSlotes.Length; i++)
                {
                    fuelSlotes[i].gameObject.SetActive(false);
                }
            }
            AddDisplayInfo(handler.ResourceInventory, resources);
            // Only the result display gets AvoidContentExchange; the resource and fuel displays
            // keep the default.
            AddDisplayInfo(handler.ResultInventory, results).AvoidContentExchange = true;
        }

        protected override void _OnOpened()
        {
           
        }

        private void Update()
        {
            // Craft line i is drawn on row activatedLinesID[i]; its slider shows only while the
            // line has a recipe, filled as timeCraftPassed out of CraftTime.
            for (int i = 0; i < CraftLinesHandler.LinesCount; i++)
            {
                CraftLineInfo info = CraftLinesHandler.CraftLinesInfo[i];
                if(info.CurrentRecipe != null)
                {
                    processSliders[activatedLinesID[i]].gameObject.SetActive(true);
                    processSliders[activatedLinesID[i]].maxValue = info.CurrentRecipe.CraftTime;
                    processSliders[activatedLinesID[i]].value = info.timeCraftPassed;
                }
                else
                {
                    processSliders[activatedLinesID[i]].gameObject.SetActive(false);
                }
            }

            fuelSlider.maxValue = handler.maxFuel;
            fuelSlider.value = handler.currentFuel;
            // The fuel bar hides once currentFuel drops to zero or below.
            fuelSlider.gameObject.SetActive(handler.currentFuel > 0);
        }

        public override void OnSloteContentExchanging(InventoryEngine.Slote anotherslote, Slote.ClickType clickType)
        {
            int transferable = 0; //сколько перемещаем
            // Default moves the whole stack. Alternate moves half, rounded down, or one item from
            // a stack of one: a stack of 7 moves 3 and keeps 4. Any other click type does nothing.
            if (clickType == Slote.ClickType.Default) //по умолчанию вместе стаки для обычной сортировки
            {
                transferable = anotherslote.Amount;
            }
            else if (clickType == Slote.ClickType.Alternate) //переносит половину стака или один предмет
            {
                if (anotherslote.Amount > 1)
                {
                    transferable = anotherslote.Amount / 2;
                }
                else
                {
                    transferable = 1;
                }
            }
            else
            {
                return;
            }

            int remaining = anotherslote.Amount - transferable; //будет остаток

            if(handler.FuelInventory.Size > 0)
            {
                // Items with a Fuel property go to the fuel inventory only when the workshop has
                // fuel slots; otherwise everything goes to resources.
                if (anotherslote.item.GetPropertyorNull<Fuel>() != null )
                {
                    // Whatever Add returns is kept in the player's slot together with the part
                    // that was never offered.
                    anotherslote.Amount = handler.FuelInventory.Add(anotherslote.item, transferable) + remaining;
                }
                else
                {
                    anotherslote.Amount = handler.ResourceInventory.Add(anotherslote.item, transferable) + remaining;
                }
            }
            else
            {
                anotherslote.Amount = handler.ResourceInventory.Add(anotherslote.item, transferable) + remaining;
            }
        }

        /// <summary>
        /// Picks a run of rows centred on the middle row. With 5 rows and 3 lines, minid 1 and
        /// maxid 3 give rows 1, 2 and 3. With 2 lines the range is also 1 to 3, but the middle row
        /// is skipped, giving rows 1 and 3.
        /// </summary>
        private int[] ActivateCraftLines()
        {
            List<int> slotesID = new List<int>();

            int minid = (totalLinesCount / 2) - (handler.LinesCount / 2);
            int maxid = (totalLinesCount / 2) + (handler.LinesCount / 2);
            for (int i = 0; i < totalLinesCount; i++)
            {
                if (i != totalLinesCount / 2)
                {
                    if (i >= minid && i <= maxid)
                    {
                        ActivateCraftLine(i);
                        slotesID.Add(i);
                    }
                }
                else
                {
                    // The middle row is used only when the line count is odd, i.e. when
                    // LinesCount/2f has a fractional part.
                    if (handler.LinesCount / 2f - (handler.LinesCount / 2) != 0f)
                    {
                        ActivateCraftLine(i);
                        slotesID.Add(i);
                    }
                }
            }

            return slotesID.ToArray();
        }

        /// <summary>
        /// Only the resource and result slots are shown here; progress sliders are left to Update.
        /// </summary>
        private void ActivateCraftLine(int index)
        {
            resourceSlotes[index].gameObject.SetActive(true);
            resultSlotes[index].gameObject.SetActive(true);
        }
    }
}
