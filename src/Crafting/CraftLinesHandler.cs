/*
 * Runs a crafting station: a number of lines, each pairing a resource slot with a result slot,
 * advanced once per real second while fuel lasts. Update starts at most one one-second coroutine
 * per line that has a recipe and one fuel-burning coroutine, with flags that keep them from
 * stacking. Fuel burns one unit per second, taken from the fuel inventory one item at a time; with
 * zero fuel slots the station always counts as fueled. SetupDefaultData or SetupLoadedData must
 * run before Update so the inventories and lines exist; loading also replays the seconds that
 * passed since saving.
 */
using UnityEngine;
using InventoryEngine;
using SaveLoadEngine;
using System.Collections;
using System.Collections.Generic;
using Recipes;
using ThingEngine;

namespace Crafting
{

    [AddComponentMenu("Crafting/Craft lines handler")]
    public class CraftLinesHandler : MonoBehaviour, ISaveable
    {

        /// <summary>
        /// Realtime waits ignore Time.timeScale; a wait keeps its end time, so this one serves only
        /// the single fuel coroutine and each line's coroutine yields a wait of its own.
        /// </summary>
        WaitForSecondsRealtime fuelSecondEnum = new WaitForSecondsRealtime(1f);

        [SerializeField, Min(1)] int linesCount;
        [SerializeField] Recipe[] recipies;
        [SerializeField, Min(0)] int fuelSlotes;

        Inventory<ThingProperty> resourceInventory;
        Inventory<ThingProperty> resultInventory;
        Inventory<Fuel> fuelInventory;

        /// <summary>
        /// Units left in the fuel item now burning; maxFuelValue is that item's full FuelValue.
        /// </summary>
        int currentFuelValue;
        int maxFuelValue;
        CraftLineInfo[] craftLinesInfo;
        bool isFuelBurning;

        public int LinesCount
        {
            get
            {
                return linesCount;
            }
        }
        public Inventory<ThingProperty> ResourceInventory
        {
            get
            {
                return resourceInventory;
            }
        }
        public Inventory<ThingProperty> ResultInventory
        {
            get
            {
                return resultInventory;
            }
        }
        public Inventory<Fuel> FuelInventory
        {
            get
            {
                return fuelInventory;
            }
        }
        public int currentFuel
        {
            get
            {
                return currentFuelValue;
            }
        }
        public int maxFuel
        {
            get
            {
                return maxFuelValue;
            }
        }
        public CraftLineInfo[] CraftLinesInfo
        {
            get
            {
                return craftLinesInfo;
            }
        }

        void Update()
        {
            if (HasFuel())
            {
                for (int i = 0; i < craftLinesInfo.Length; i++)
                {
                    if (craftLinesInfo[i].CurrentRecipe != null)
                    {
                        // wasInvoked stays true until the coroutine for that line finishes, so
                        // only one tick per second is scheduled per line.
                        if (!craftLinesInfo[i].wasInvoked)
                        {
                            craftLinesInfo[i].wasInvoked = true;
                            StartCoroutine(Second(i));
                        }
                    }
                    else
                    {
                        craftLinesInfo[i].wasInvoked = false;
                    }
                }
            }

            if (fuelSlotes > 0)
            {
                if (currentFuelValue > 0)
                {
                    // isFuelBurning plays the same role for the single fuel coroutine.
                    if (!isFuelBurning)
                    {
                        isFuelBurning = true;
                        StartCoroutine(FuelBurning());
                    }
                }
                else
                {
                    isFuelBurning = false;
                }
            }
        }

        void CreateCraftLinesInfo()
        {
            craftLinesInfo = new CraftLineInfo[linesCount];
            for (int i = 0; i < linesCount; i++)
            {
                // Grows both inventories one slot at a time when they hold fewer slots than lines,
                // so line i always has slot i in each.
                if (i >= resourceInventory.Size)
                {
                    resourceInventory.AddSlotes(1);
                    resultInventory.AddSlotes(1);
                }
                craftLinesInfo[i] = new CraftLineInfo(recipies, resourceInventory.SloteAt(i), resultInventory.SloteAt(i));
            }
        }

        IEnumerator Second(int id)
        {
            yield return new WaitForSecondsRealtime(1f);
            // Fuel is checked again after the wait, so a line whose fuel ran out during the second
            // does not advance.
            if (HasFuel())
            {
                craftLinesInfo[id].IncrementTimeCraftPassed();
            }
            craftLinesInfo[id].wasInvoked = false;
        }

        IEnumerator FuelBurning()
        {
            yield return fuelSecondEnum;
            currentFuelValue--;
            // At zero the next fuel item is loaded at once, so burning goes on without a gap while
            // items remain.
            if (currentFuelValue <= 0) SetupFuel();
            isFuelBurning = false;
        }

        bool HasFuel()
        {
            return fuelSlotes == 0 || currentFuelValue > 0;
        }

        void SetupFuel()
        {
            // Loads a new item only when the current one is spent, so adding fuel never replaces a
            // burning item.
            if (currentFuelValue <= 0)
            {
                currentFuelValue = 0;
                for (int i = 0; i < fuelInventory.Size; i++)
                {
                    if (!fuelInventory.SloteAt(i).IsEmpty)
                    {
                        // Example: slot 0 empty and slot 1 holding 3 items of FuelValue 10 gives
                        // current and max 10 and leaves 2 items in slot 1.
                        currentFuelValue = fuelInventory.SloteAt(i).item.GetPropertyorNull<Fuel>().FuelValue;
                        maxFuelValue = currentFuelValue;
                        fuelInventory.SloteAt(i).Amount--;
                        break;
                    }
                }
            }
        }
        void OnFuelInventoryChanged()
        {
            // Registered on the fuel inventory, so adding fuel to a burnt-out station lights it
            // straight away.
            SetupFuel();
        }

        public string GetUniqueID()
        {
            return "craftlnhandler";
        }

        public Dictionary<string, object> GetData()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("resinv", resourceInventory.GetSerializedData());
            data.Add("resultinv", resultInventory.GetSerializedData());
            data.Add("fuelinv", fuelInventory.GetSerializedData());
            data.Add("currfuel", currentFuelValue);
            data.Add("maxfuel", maxFuelValue);
            data.Add("gametime", System.DateTime.UtcNow.Ticks);
            for (int i = 0; i < craftLinesInfo.Length; i++)
            {
                // Each line's data is stored under its index as a string key, "0", "1" and so on,
                // which SetupLoadedData reads back the same way.
                data.Add($"{i}", craftLinesInfo[i].GetSerializedData());
            }
            return data;
        }

        public void SetupLoadedData(DataContainer dataContainer)
        {
            CreateInventories();
            resourceInventory.SetSerializedData(dataContainer.GetData("resinv", null));
            resultInventory.SetSerializedData(dataContainer.GetData("resultinv", null));
            currentFuelValue = (int)dataContainer.GetData("currfuel", 0);
            maxFuelValue = (int)dataContainer.GetData("maxfuel", 0);
            fuelInventory.SetSerializedData(dataContainer.GetData("fuelinv", null));
            SetupFuel();
            // Lines are built after the inventories are restored, so each line's constructor sees
            // the loaded resource and selects its recipe.
            CreateCraftLinesInfo();
            for (int i = 0; i < craftLinesInfo.Length; i++)
            {
                craftLinesInfo[i].SetSerializedData(new DataContainer((Dictionary<string, object>)dataContainer.GetData($"{i}", new Dictionary<string, object>())));

            }
            long time = (long)dataContainer.GetData("gametime", 0L);
            // Whole seconds between the saved and the current wall clock, also across sessions; for
            // example 100.7 s saved and 104.2 s now give 3 seconds to replay.
            int passedTime = (int)((System.DateTime.UtcNow.Ticks - time) / System.TimeSpan.TicksPerSecond);
            for (int t = 0; t < passedTime; t++)
            {
                if (HasFuel())
                {
                    bool isRecipeSelected = false;
                    for (int i = 0; i < craftLinesInfo.Length; i++)
                    {
                        // Lines tick before fuel is spent for the same second, so the last fuel
                        // unit still powers one tick.
                        craftLinesInfo[i].IncrementTimeCraftPassed();
                        if (craftLinesInfo[i].CurrentRecipe != null) isRecipeSelected = true;
                    }
                    // Without fuel slots, once no line has a recipe no further tick can craft, so
                    // the replay stops early.
                    if (fuelSlotes == 0 && !isRecipeSelected) break;
                }
                if (fuelSlotes > 0)
                {
                    currentFuelValue--;
                    if (currentFuelValue <= 0)
                    {
                        SetupFuel();
                        // Stops when no fuel item is left to load, as the lines cannot run any
                        // further.
                        if (currentFuelValue <= 0) break;
                    }
                }
            }
        }

        public void SetupDefaultData()
        {
            CreateInventories();
            CreateCraftLinesInfo();
        }

        void CreateInventories()
        {
            // The null check lets SetupLoadedData and SetupDefaultData both call this without
            // creating inventories or listeners twice.
            if (resourceInventory == null)
            {
                resourceInventory = new Inventory<ThingProperty>(linesCount);
                resultInventory = new Inventory<ThingProperty>(linesCount);
                fuelInventory = new Inventory<Fuel>(fuelSlotes);
                fuelInventory.AddListener(OnFuelInventoryChanged);
            }
        }

    }

}
