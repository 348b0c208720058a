/*
 * Single-slot crafting line. It watches slot 0 of a resource inventory and picks the first recipe
 * whose first ingredient matches the thing there. Once per real-time second it advances a timer
 * and tries to put that recipe's first product into slot 0 of a result inventory. Assigning
 * resourceinventory registers OnResourceChanged, which reselects the recipe and resets the timer
 * when the resource changes type and drops the recipe when the slot empties.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Recipes;
using ThingEngine;
using InventoryEngine;

namespace Crafting
{
    public class SimpleCraftLine : MonoBehaviour
    {
        [SerializeField] Recipe[] recipes;
        Recipe currentRecipe;
        public Recipe CurrentRecipe { get { return currentRecipe; } }
        public bool hasRecipetoCraft { get { return currentRecipe != null; } }

        int timeCraftPassed;

        public int TimeCraftPassed { get { return timeCraftPassed; } }

        Inventory<ThingProperty> resourceInventory;
        Inventory<ThingProperty> resultInventory;

        public Inventory<ThingProperty> resourceinventory
        {
            get { return resourceInventory; }
            set
            {
                if (value != null)
                {
                    resourceInventory = value;
                    resourceinventory.AddListener(OnResourceChanged);
                }
            }
        }
        public Inventory<ThingProperty> resultinventory
        {
            get { return resultInventory; }
            set
            {
                if (value != null)
                {
                    resultInventory = value;
                }
            }
        }

        private void Update()
        {
            if (currentRecipe != null)
            {
                // wasInvoked is cleared only after the one-second wait, so coroutines cannot stack
                // and there is at most one tick per second.
                if (!wasInvoked)
                {
                    wasInvoked = true;

                    StartCoroutine(Second());
                }
            }
        }


        bool wasInvoked;
        IEnumerator Second()
        {
            // The wait is in real time, so the craft timer ignores Time.timeScale.
            yield return new WaitForSecondsRealtime(1);
            IncrementTimeCraftPassed();
            TryToCraft();

            wasInvoked = false;
        }

        public void IncrementTimeCraftPassed()
        {
            timeCraftPassed++;
        }

        void SelectCurrentRecipe()
        {
            currentRecipe = null;
            for (int i = 0; i < recipes.Length; i++)
            {
                // Matches only on the thing Name of each recipe's first element against slot 0,
                // and the first match in array order wins. If nothing matches, currentRecipe stays
                // null.
                if (recipes[i].Elements[0].thing.Name == resourceinventory.SloteAt(0).item.thing.Name)
                {
                    currentRecipe = recipes[i];
                    break;
                }
            }
        }

        public void TryToCraft()
        {
            if (currentRecipe != null)
            {
                // For example, with CraftTime 5, an element Amount of 2 and 3 in the slot, the
                // craft happens on the fifth tick, leaves 1 and resets the timer.
                if (timeCraftPassed >= currentRecipe.CraftTime && currentRecipe.Elements[0].Amount <= resourceInventory.SloteAt(0).Amount)
                {
                    if (resultinventory.SloteAt(0).IsEmpty)
                    {
                        resultinventory.Add(Item.Create(currentRecipe.Products[0].thing), currentRecipe.Products[0].Amount);
                    }
                    else if (currentRecipe.Products[0].thing.Name == resultinventory.SloteAt(0).item.thing.Name)
                    {
                        resultinventory.Add(Item.Create(currentRecipe.Products[0].thing), currentRecipe.Products[0].Amount);
                    }
                    else return;

                    resourceInventory.SloteAt(0).Amount -= currentRecipe.Elements[0].Amount;
                    timeCraftPassed = 0;
                }
            }
        }

        private void OnCraftCallback()
        {

        }

        // Вызывается при изменении слотта в инвентаре
        private void OnResourceChanged()
        {
            if (currentRecipe == null)
            {
                if (!resourceInventory.SloteAt(0).IsEmpty)
                {
                    timeCraftPassed = 0;
                    SelectCurrentRecipe();
                }
            }
            else
            {
                if (!resourceInventory.SloteAt(0).IsEmpty)
                {
                    if (currentRecipe.Elements[0].thing.name != resourceInventory.SloteAt(0).item.thing.name)
                    {
                        timeCraftPassed = 0;
                        SelectCurrentRecipe();
                    }
                }
                else
                {
                    // Emptying the slot drops the recipe. The timer is reset only when a new
                    // recipe is selected.
                    currentRecipe = null;
                }
            }
        }
    }
}
