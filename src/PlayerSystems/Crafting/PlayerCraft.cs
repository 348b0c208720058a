/*
 * Keeps the player's list of unlocked recipes and turns recipes into items. CanCraft checks each
 * ingredient against the main inventory. StartCrafting hands building recipes to the BuildSystem
 * and crafts other recipes at once, taking ingredients only when the destination can hold every
 * product. Building ingredients are taken later, through CompleteBuilding. As an ISaveable under
 * the key "plcraft", it saves unlocked recipes as an array of IDs and rebuilds the list from
 * startRecipes plus those IDs on load.
 */
using Database.Assets;
using GameGUI.Inventory;
using InventoryEngine;
using PlayerSystems.InventorySystem;
using Recipes;
using SaveLoadEngine;
using System.Collections.Generic;
using ThingEngine;
using UnityEngine;


namespace PlayerSystems.Crafting 
{
    public class PlayerCraft : PlayerSystem, ISaveable
    {
        #region Settings
        [SerializeField] private PlayerInventory playerInventory;
        [SerializeField] private SOManager recipiesManager;
        [SerializeField] private BuildSystem buildSystem;
        [SerializeField] private PlayerEquipmentHalf equipmentHalf;
        #endregion

        #region Properties
        /// <summary>
        /// Holds unlocked recipes in unlock order. The int overloads of CanCraft and StartCrafting
        /// index into this list, so an index is only valid for the list as it currently stands.
        /// </summary>
        public List<Recipe> openedrecipes { get; private set; } = new List<Recipe>();
        /// <summary>
        /// Both SetupDefaultData and SetupLoadedData seed openedrecipes with these before anything
        /// else.
        /// </summary>
        [SerializeField] private Recipe[] startRecipes = new Recipe[0];
        #endregion



        #region Methods
        public void AddNewOpenedRecipe(Recipe newrecipe)
        {
            // Duplicates are ignored, so the message is logged only the first time a recipe is
            // unlocked.
            if (!openedrecipes.Contains(newrecipe))
            {
                openedrecipes.Add(newrecipe);
                GameGUI.MessageDisplay.Instance.Log("New recipe: " + newrecipe.name);
            }
        }

        public bool CanCraft(int recipeindex)
        {
            return CanCraft(openedrecipes[recipeindex]);
        }
        public bool CanCraft(Recipe recipe)
        {
            // Every ingredient must be in the main inventory in its full amount. An empty Elements
            // array makes the recipe craftable.
            for(int i = 0; i < recipe.Elements.Length; i++)
            {
                if (!playerInventory.inventory.Contains(recipe.Elements[i].thing, recipe.Elements[i].Amount))
                    return false;
            }
            return true;
        }
        public void StartCrafting(int recipeindex)
        {
            StartCrafting(openedrecipes[recipeindex]);
        }
        public void StartCrafting(Recipe recipe)
        {
            // The cast requires any recipe flagged isBuilding to be a BuildingRecipe. No
            // ingredients are taken on this path.
            if (recipe.isBuilding)
            {
                buildSystem.StartBuild((BuildingRecipe)recipe);
            }
            else
            {
                CraftSimpleThing(recipe);
            }
        }
        private void CraftSimpleThing(Recipe recipe)
        {
            // Products go into one dictionary so that CanAdd can test them all together. If a
            // recipe lists the same thing twice, Dictionary.Add throws before any ingredient is
            // taken.
            Dictionary<Thing, int> craftResult = new Dictionary<Thing, int>();
            for (int i = 0; i < recipe.Products.Length; i++)
            {
                craftResult.Add(recipe.Products[i].thing, recipe.Products[i].Amount);
            }
            // The main inventory is the destination for PutTags.None and for any tag not handled
            // by the switch.
            IInventory putInventory = playerInventory.inventory;
            switch (recipe.PutTag)
            {
                case Recipe.PutTags.Head: putInventory = playerInventory.headwearinventory; break;
                case Recipe.PutTags.Body: putInventory = playerInventory.bodywearinventory; break;
                case Recipe.PutTags.Legs: putInventory = playerInventory.legswearinventory; break;
                case Recipe.PutTags.Boots: putInventory = playerInventory.bootswearinventory; break;
                case Recipe.PutTags.Use: putInventory = playerInventory.useslotesinventory; break;
                case Recipe.PutTags.Pocket: putInventory = playerInventory.pocketinventory; break;
                case Recipe.PutTags.Gadget: putInventory = playerInventory.gadgetinventory; break;
                case Recipe.PutTags.Ammunition: putInventory = playerInventory.bulletinventory; break;
            }
            // Ingredients are removed only after the destination has room, so a failed craft
            // leaves the inventory as it was.
            if (putInventory.CanAdd(craftResult))
            {
                TakeResources(recipe);
                for (int i = 0; i < recipe.Products.Length; i++)
                {
                    if (recipe.PutTag != Recipe.PutTags.None)
                    {
                        InventoryEngine.Slote addingSlote = new InventoryEngine.Slote();
                        addingSlote.SetItem(InventoryEngine.Item.Create(recipe.Products[i].thing), recipe.Products[i].Amount);
                        // Tagged products are not added to the slot inventory directly. Each one
                        // goes to the equipment half as a default click, inside a fresh slot that
                        // holds the new item.
                        equipmentHalf.OnSloteContentExchanging(addingSlote, GameGUI.Inventory.Slote.ClickType.Default);
                    }
                    else
                    {
                        putInventory.Add(InventoryEngine.Item.Create(recipe.Products[i].thing), recipe.Products[i].Amount);
                    }
                }
            }
            else
            {
                if(recipe.PutTag == Recipe.PutTags.None)
                {
                    GameGUI.MessageDisplay.Instance.Log_NotEnoughInventorySpace();
                }
                else
                {
                    // When the tagged slot is full, the products fall back to the main inventory.
                    // For example, a head recipe with the head slot occupied puts its product into
                    // the main inventory if there is room there.
                    if(playerInventory.inventory.CanAdd(craftResult))
                    {
                        TakeResources(recipe);
                        for (int i = 0; i < recipe.Products.Length; i++)
                        {
                               playerInventory.inventory.Add(InventoryEngine.Item.Create(recipe.Products[i].thing), recipe.Products[i].Amount);
                        }
                    }
                    else
                    {
                        GameGUI.MessageDisplay.Instance.Log_NotEnoughInventorySpace();
                    }
                }
            }
        }
        /// <summary>
        /// Takes the ingredients for building recipes, which StartCrafting leaves in place.
        /// </summary>
        public void CompleteBuilding(Recipe recipe)
        {
            TakeResources(recipe);
        }

        private void TakeResources(Recipe recipe)
        {
            for (int i = 0; i < recipe.Elements.Length; i++)
            {
                // An ingredient with too little stock is skipped rather than partly removed, and
                // the other ingredients are still taken.
                if (playerInventory.inventory.GetAmountOf(recipe.Elements[i].thing) >= recipe.Elements[i].Amount)
                    playerInventory.inventory.Remove(recipe.Elements[i].thing, recipe.Elements[i].Amount);
            }
        }

        #endregion


        public string GetUniqueID()
        {
            return "plcraft";
        }

        public Dictionary<string, object> GetData()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            // Only recipe IDs are saved. For example, two unlocked recipes with IDs 4 and 9 are
            // stored as [4, 9] under "recids".
            int[] openedrecids = new int[openedrecipes.Count];
            for(int i = 0; i < openedrecipes.Count; i++)
            {
                openedrecids[i] = openedrecipes[i].ID;
            }
            data.Add("recids", openedrecids);
            return data;
        }

        public void SetupLoadedData(DataContainer dataContainer)
        {
            // Start recipes always come back, even if the save lacks them. For example,
            // startRecipes [A] with saved IDs of A and B gives [A, B], because A is skipped as
            // already present. IDs whose path loads nothing are dropped.
            openedrecipes = new List<Recipe>();
            openedrecipes.AddRange(startRecipes);
            int[] openedrecids = (int[])dataContainer.GetData("recids", new int[0]);
            
            for(int i = 0; i < openedrecids.Length; i++)
            {
                Recipe recipe = (Recipe)UnityEngine.Resources.Load(recipiesManager.GetScriptableObjectPath(openedrecids[i]));

                if(recipe != null && !openedrecipes.Contains(recipe))
                    openedrecipes.Add(recipe);
            }
        }

        public void SetupDefaultData()
        {
            openedrecipes = new List<Recipe>();
            openedrecipes.AddRange(startRecipes);
        }
    }

}
