/*
 * Tracks one crafting line: a resource slot, a result slot and a timer counted in ticks. The line
 * listens to its resource slot and picks the first recipe whose first element matches the slot's
 * item; the owner calls IncrementTimeCraftPassed once per tick, and when the timer reaches the
 * recipe's craft time with enough resource, one batch moves from resource to result. Only the
 * first element and first product of a recipe are used.
 */
using UnityEngine;
using InventoryEngine;
using SaveLoadEngine;
using System.Collections.Generic;
using Recipes;

namespace Crafting
{
    public class CraftLineInfo
    {

        Recipe[] recipies;
        public Recipe CurrentRecipe;
        public int timeCraftPassed;
        public bool wasInvoked;

        Slote resourceSlote;
        Slote resultSlote;

        public CraftLineInfo(Recipe[] recipiescollection, Slote resourceslote, Slote resultslote)
        {
            recipies = recipiescollection;
            resourceSlote = resourceslote;
            resourceSlote.OnSloteChangedEvent += OnResourceChanged;
            resultSlote = resultslote;
            // Runs the change handler once by hand so a slot that already holds items gets its
            // recipe at construction.
            OnResourceChanged(resourceslote);
        }

        public int TimeCraftPassed
        {
            get
            {
                return timeCraftPassed;
            }
        }


        public void IncrementTimeCraftPassed()
        {
            timeCraftPassed++;
            if (CurrentRecipe != null)
            {
                // Example: CraftTime 5, element amount 2, resource 3: the fifth tick crafts,
                // leaving 1 and timer 0; the next tick finds 1 < 2 and keeps the timer at 0.
                if (CurrentRecipe.Elements[0].Amount <= resourceSlote.Amount)
                {
                    if (timeCraftPassed >= CurrentRecipe.CraftTime)
                    {
                        TryToCraft();
                    }
                }
                else
                {
                    timeCraftPassed = 0;
                }
            }
        }

        void SelectCurrentRecipe()
        {
            CurrentRecipe = null;
            for (int i = 0; i < recipies.Length; i++)
            {
                // Matches by thing name and stops at the first hit, so recipe order decides
                // between recipes that share a first element.
                if (recipies[i].Elements[0].thing.Name == resourceSlote.item.thing.Name)
                {
                    CurrentRecipe = recipies[i];
                    return;
                }
            }
        }

        public void TryToCraft()
        {
            if (CurrentRecipe != null)
            {
                // An empty result slot gets a new item; a slot already holding the same product
                // grows by the product amount; a slot holding another item keeps the resource.
                if (resultSlote.IsEmpty)
                {
                    resultSlote.SetItem(Item.Create(CurrentRecipe.Products[0].thing), CurrentRecipe.Products[0].Amount);
                }
                else if (CurrentRecipe.Products[0].thing.Name == resultSlote.item.thing.Name)
                {
                    resultSlote.Amount += CurrentRecipe.Products[0].Amount;
                }
                else return;
                resourceSlote.Amount -= CurrentRecipe.Elements[0].Amount;
                timeCraftPassed = 0;
            }
        }

        void OnResourceChanged(Slote slote)
        {
            if (CurrentRecipe == null)
            {
                if (!resourceSlote.IsEmpty)
                {
                    timeCraftPassed = 0;
                    SelectCurrentRecipe();
                }
            }
            else if (!resourceSlote.IsEmpty)
            {
                // Topping up with the same item keeps the recipe and the progress; a different
                // item restarts the timer.
                if (CurrentRecipe.Elements[0].thing.Name != resourceSlote.item.thing.Name)
                {
                    timeCraftPassed = 0;
                    SelectCurrentRecipe();
                }
            }
            else CurrentRecipe = null;

        }

        public Dictionary<string, object> GetSerializedData()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("timecraftpassed", timeCraftPassed);
            data.Add("gametime", System.DateTime.UtcNow.Ticks);

            return data;
        }
        public void SetSerializedData(DataContainer data)
        {
            timeCraftPassed = (int)data.GetData("timecraftpassed", 0);
            long time = (long)data.GetData("gametime", 0L);
        }



    }

}
