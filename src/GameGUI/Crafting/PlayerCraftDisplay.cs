/*
 * Shows the player's crafting window. The C key toggles it while the menu is on the Game or Craft
 * page, and Esc closes it. Opening switches input to cursor mode, blocks animation transitions and
 * fills a lazily grown pool of recipe slots from the player's opened recipes. Pressing a slot
 * sends its index to DisplayCraftInfo, which draws the selected recipe's ingredients against the
 * player's inventory and tints the craft button. OnCraft starts crafting through PlayerCraft and
 * then redraws the counts, closing the window first for building recipes; the key, Esc and craft
 * paths all share the isopened flag.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using MenuEngine;
using UnityEngine.UI;
using PlayerSystems.Crafting;
using PlayerSystems;
using PlayerSystems.InventorySystem;
using ThingEngine;
using Recipes;
using CuriousAttributes;

namespace GameGUI.Crafting
{
	public class PlayerCraftDisplay : MonoBehaviour
    {
		[SerializeField]
		PlayerCraft playerCraft;

		/// <summary>
		/// Pool of slot components, indexed like playerCraft.openedrecipes. It only grows, so a
		/// slot made for index i keeps ID i for the lifetime of this object.
		/// </summary>
		List<RecipeSlote> recipeSlotes = new List<RecipeSlote>();
		[Prefab]
		[Tab("Recipe slotes")]
		[SerializeField]
		public GameObject recipeSlote;
		[Tab("Recipe slotes")]
		[SerializeField]
		RecipeSlote SelectedSloteDisplayer;

		[SerializeField]
        [Tab("Controllers")]
		MenuController menuController;
		[SerializeField]
        [Tab("Controllers")]
		PCInput PCinput;
		[SerializeField]
        [Tab("Controllers")]
		PlayerInventory playerInventory;
		[SerializeField]
        [Tab("Controllers")]
		PlayerAnimator playerAnimator;

		[SerializeField]
        [Tab("GUI")]
		RectTransform recipeSlotesParentObject;
		[Tab("GUI")]
		[SerializeField]
		Database.ColorPallete colorPallete;
		[Tab("GUI")]
		[SerializeField]
		Image CraftButton;

		[Tab("GUI")]
		[Min(0)]
		[SerializeField]
		float ElementImageSize;
		public const float ELEMENT_IMAGE_SIZE = 0.92f;

		[Tab("Craft info")]
		[SerializeField]
		public List<ItemAmountDisplay> elementsDisplayers = new List<ItemAmountDisplay>();
		[Tab("Craft info")]
		[SerializeField]
		public List<ItemAmountDisplay> productsDisplayers = new List<ItemAmountDisplay>();

		/// <summary>
		/// Index of the recipe shown in the info panel. -1 means none is selected, which hides the
		/// panel.
		/// </summary>
		int selectedRecipeID = -1;

		/// <summary>
		/// Tracks whether the window is open. Every path that closes the window must clear it,
		/// because Update toggles on it.
		/// </summary>
		bool isopened = false;
		void Start()
        {
			PCInput.Instance.Add_OnEscButtonPressed_Listener(OnEscButtonPressed);
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.C))
            {
                if (menuController.CurrentPage == "Game" || menuController.CurrentPage == "Craft")
                {
                    if (!isopened)
                    {
                        // Input is frozen while the cursor is freed and shown, so gameplay keys
                        // stop acting while the window takes mouse clicks. CloseCraftWindow undoes
                        // this through ReturntoDefaultInputState.
                        PCinput.FreezeCursor = false;
                        PCinput.FreezeInput = true;
                        PCinput.HideCursor = false;
                        menuController.SetPage("Craft");
                        playerAnimator.IsAnimationTransitionBlocked = true;
                        DisplayAll();
                    }
                    else
                    {
                        CloseCraftWindow();
                    }
                    // Toggled after either branch, so the next C press does the opposite.
                    isopened = !isopened;
                }
            }
        }

        public void DisplayAll()
        {
            for (int i = 0; i < playerCraft.openedrecipes.Count; i++)
            {
                // A slot is created only when the recipe list has grown past the pool, and its
                // press handler is attached once at creation, so repeated opens do not stack
                // subscriptions. With 3 slots and 5 recipes, indices 3 and 4 get new slots.
                if (i >= recipeSlotes.Count)
                {
                    RectTransform newobject = GameObject.Instantiate(recipeSlote).GetComponent<RectTransform>();
                    newobject.SetParent(recipeSlotesParentObject);
                    RecipeSlote newslote = newobject.GetComponent<RecipeSlote>();
                    newslote.SetActive(true);
                    recipeSlotes.Add(newslote);
                    recipeSlotes[i].ID = i;
                    recipeSlotes[i].OnPressedEvent += OnSlotePressed;
                }
                var recipe = playerCraft.openedrecipes[i];
                // Building recipes carry their own icon and name; other recipes are shown by their
                // first product.
                if (recipe.isBuilding)
                {
                    var buildingrecipe = (BuildingRecipe)recipe;
                    recipeSlotes[i].Display(buildingrecipe.BuildingIcon, buildingrecipe.BuildingName);
                }
                else
                {
                    var thing = playerCraft.openedrecipes[i].Products[0].thing;
                    recipeSlotes[i].Display(thing.Image, thing.Name);
                }
            }
            // Redraws the previously selected recipe so its counts match the inventory at the
            // moment of opening.
            DisplayCraftInfo(selectedRecipeID);
        }
        void OnSlotePressed(int recipeSloteID)
        {
            DisplayCraftInfo(recipeSloteID);
        }

        void DisplayCraftInfo(int recipeSloteID)
        {
            // Any index past the end, or -1, hides the whole panel and returns without changing
            // selectedRecipeID. With 4 recipes, ID 4 gives 3 < 4 and is hidden.
            if (playerCraft.openedrecipes.Count - 1 < recipeSloteID || recipeSloteID == -1)
            {
                SelectedSloteDisplayer.SetActive(false);
                for (int i = 0; i < elementsDisplayers.Count; i++)
                {
                    elementsDisplayers[i].Hide();
                }
                for (int i = 0; i < productsDisplayers.Count; i++)
                {
                    productsDisplayers[i].Hide();
                }
                return;
            }
            var recipe = playerCraft.openedrecipes[recipeSloteID];
            SelectedSloteDisplayer.SetActive(true);
            // Recorded only after the range check, so OnCraft acts on an index that was valid when
            // it was drawn.
            selectedRecipeID = recipeSloteID;
            if (recipe.isBuilding)
            {
                SelectedSloteDisplayer.Display(((BuildingRecipe)recipe).BuildingIcon, ((BuildingRecipe)recipe).BuildingName);
            }
            else
            {
                SelectedSloteDisplayer.Display(recipe.Products[0].thing.Image, recipe.Products[0].thing.Name);
            }

            bool canCraft = true;

            // Each displayer shows owned/needed for the matching ingredient. With 3 owned of 5
            // needed it reads 3/5 in the Cancel colour and marks the recipe uncraftable.
            // Displayers past the ingredient count are hidden.
            for (int i = 0; i < elementsDisplayers.Count; i++)
            {
                if (recipe.Elements.Length > i)
                {
                    var element = recipe.Elements[i];
                    var amountinplayerinventory = playerInventory.inventory.GetAmountOf(element.thing);
                    elementsDisplayers[i].Display(element.thing.Image, amountinplayerinventory + "/" + element.Amount.ToString());
                    if (amountinplayerinventory < element.Amount)
                    {
                        elementsDisplayers[i].TextColor = colorPallete.Cancel;
                        canCraft = false;
                    }
					else
					{
                        elementsDisplayers[i].TextColor = colorPallete.Neutral;
					}
                }
                else
                {
                    elementsDisplayers[i].Hide();
                }
            }
            // Building products are shown as the building icon with amount 1, whatever the
            // product's own amount is.
            for (int i = 0; i < productsDisplayers.Count; i++)
            {
                if (recipe.Products.Length > i)
                {
                    var product = playerCraft.openedrecipes[selectedRecipeID].Products[i];
                    if (recipe.isBuilding)
                    {
                        productsDisplayers[i].Display(((BuildingRecipe)recipe).BuildingIcon, 1);
                    }
                    else
                    {
                        productsDisplayers[i].Display(product.thing.Image, product.Amount.ToString());
                    }
                }
                else
                {
                    productsDisplayers[i].Hide();
                }
            }
            // The button colour only reflects the inventory check above; OnCraft asks PlayerCraft
            // again before crafting.
            if (canCraft)
            {
                CraftButton.color = colorPallete.Apply;
            }
			else
			{
                CraftButton.color = colorPallete.Cancel;
			}
        }

        public void OnCraft()
        {
            if(selectedRecipeID != -1)
            {
                // CanCraft is checked here instead of trusting the button colour, so a press on a
                // red button only logs the not-enough-resources message.
                if (playerCraft.CanCraft(selectedRecipeID))
                {
                    playerCraft.StartCrafting(selectedRecipeID);

                    // A started building closes the window and clears isopened so that the next C
                    // press opens it again. The info is still redrawn afterwards so the ingredient
                    // counts show what crafting took.
                    if (playerCraft.openedrecipes[selectedRecipeID].isBuilding)
                    {
                        CloseCraftWindow();
                        isopened = false;
                    }
                    DisplayCraftInfo(selectedRecipeID);
                }
                else
                {
                    MessageDisplay.Instance.Log_NotEnoughResources();
                }
            }
        }

        /// <summary>
        /// Registered in Start. Does nothing while the window is closed.
        /// </summary>
        void OnEscButtonPressed()
        {
            if (isopened == true)
            {
                CloseCraftWindow();
                isopened = false;
            }
        }
        /// <summary>
        /// Returns to the Game page and restores default input and animation transitions. Callers
        /// clear isopened themselves.
        /// </summary>
        void CloseCraftWindow()
        {
            menuController.SetPage("Game");
            PCinput.ReturntoDefaultInputState();
            playerAnimator.IsAnimationTransitionBlocked = false;
        }
    }
}
