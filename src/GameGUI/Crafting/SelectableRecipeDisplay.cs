/*
 * Shows the selected recipe: each ingredient as held/needed, each product, and a craft button
 * tinted by whether the inventory covers every ingredient. It redraws when the player's inventory
 * reports a change, through a listener added when the panel is set and removed on destroy.
 * SelectableRecipeRightHalf must be assigned before Recipe, because Display reads the inventory
 * through it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using InventoryEngine;
using Database;
using GameGUI.Inventory;
using Recipes;
using VitalStatsEngine;

namespace GameGUI.Crafting
{
	public class SelectableRecipeDisplay : MonoBehaviour
	{
		[SerializeField] private ItemAmountDisplay[] elementsSlotes;
		[SerializeField] private ItemAmountDisplay[] productsSlotes;
		[SerializeField] private Image CraftButton;
		[SerializeField] private ColorPallete colorPallete;

		private SelectableRecipeRightHalf selectableRecipeRightHalf;

		public SelectableRecipeRightHalf SelectableRecipeRightHalf {
			get { return selectableRecipeRightHalf; }
			set { 
				// Only the first panel assigned is kept, and its inventory is listened to once.
				if (selectableRecipeRightHalf == null) {
					selectableRecipeRightHalf = value;
					selectableRecipeRightHalf.PlayerInventory.inventory.AddListener(OnInventoryChanged);
				}
			}
		}

		private Recipe recipe;
		public Recipe Recipe {
			get { return recipe; }
			set {
				// Keeps only the first recipe; later assignments just redraw the current one.
				if (recipe == null)
					recipe = value;
				
				if (recipe != null)
					Display ();
			}
		}

		void Display() {
			bool canCraft = true;

			// Example: a recipe needing 3 of an item while the inventory holds 2 shows "2/3" in
			// the Cancel color and tints the button Cancel. Ingredient slots past the recipe's
			// length are hidden.
			for (int i = 0; i < elementsSlotes.Length; i++) {
				if (recipe.Elements.Length > i) {
					CraftElement element = recipe.Elements [i];
					int has = selectableRecipeRightHalf.PlayerInventory.inventory.GetAmountOf (element.thing); 
					elementsSlotes [i].Display (element.thing.Image, has + "/" + element.Amount.ToString());
					if (has < element.Amount) {
						canCraft = false;
						elementsSlotes[i].TextColor = colorPallete.Cancel;
					}
					else 
						elementsSlotes[i].TextColor = colorPallete.Neutral;
				} else {
					elementsSlotes [i].Hide ();
				}
			}

			for (int i = 0; i < productsSlotes.Length; i++) {
				if (recipe.Products.Length > i) {
					CraftElement element = recipe.Products [i];
					// Building recipes show their BuildingIcon with a count of 1 instead of the
					// product's own image and amount.
					if (recipe.isBuilding) {
						productsSlotes [i].Display (((BuildingRecipe)recipe).BuildingIcon, 1);
					}
					else
						productsSlotes [i].Display (element.thing.Image, element.Amount);
				} else {
					productsSlotes [i].Hide ();
				}
			}

			if (canCraft)
				CraftButton.color = colorPallete.Apply;
			else
				CraftButton.color = colorPallete.Cancel;
		}

		public void TryCraft() {
			// The button color reflects only the inventory counts; whether crafting happens is
			// decided by CraftStation.CanCraft.
			if (selectableRecipeRightHalf.CraftStation.CanCraft(recipe)) {
				selectableRecipeRightHalf.CraftStation.Craft (recipe);
			}
		}

		void OnInventoryChanged() {
			Display ();
		}

		void OnDestroy() {
			selectableRecipeRightHalf.PlayerInventory.inventory.RemoveListener (OnInventoryChanged);
		}
	}
}
