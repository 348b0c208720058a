/*
 * Right-half panel that lists a fixed set of recipes from a craft station, creating one recipe
 * display per recipe and registering no inventory bindings.
 */
using UnityEngine;
using Recipes;
using Crafting;
using ThingEngine;
using PlayerSystems.InventorySystem;
using GameGUI.Crafting;
using CuriousAttributes;

namespace GameGUI.Inventory
{
	public class SelectableRecipeRightHalf : RightHalfInventory
	{
		[SerializeField]
		[Prefab]
		GameObject RecipeDisplay;
		[SerializeField]
		RectTransform RecipesDisplaysParent;

        Recipe[] recipes;

        SelectableRecipeCraftStation craftStation;

        public Recipe[] Recipes
        {
            get
            {
                return recipes;
            }
            set
            {
                // Only the first assignment counts: once recipes is set, later values are ignored.
                // CraftStation follows the same rule.
                if(recipes == null)
                    recipes = value;
            }
        }


        public SelectableRecipeCraftStation CraftStation
        {
            get
            {
                return craftStation;
            }
            set
            {
                if (craftStation == null)
                    craftStation = value;
            }
        }

        public PlayerInventory PlayerInventory
        {
            get
            {
                // Reads through the craft station, so CraftStation must be set before this
                // property is used.
                return craftStation.PlayerInventory;
            }
        }

        public override void InitDisplays()
		{
            // Requires Recipes to be set first. Each display's local scale is reset to one after
            // parenting, because SetParent keeps world scale by default and would otherwise leave
            // the prefab resized under the parent.
            for (int i = 0; i < recipes.Length; i++)
            {
                GameObject recipeObject = GameObject.Instantiate(RecipeDisplay);
                recipeObject.GetComponent<RectTransform>().SetParent(RecipesDisplaysParent);
                recipeObject.GetComponent<RectTransform>().localScale = Vector3.one;
                SelectableRecipeDisplay sRecipeDisplay = recipeObject.GetComponent<SelectableRecipeDisplay>();
                sRecipeDisplay.SelectableRecipeRightHalf = this;
                sRecipeDisplay.Recipe = recipes[i];
            }
        }

		protected override void _OnOpened()
		{

		}

        /// <summary>
        /// Empty override, so items offered from the player's side are ignored by this panel
        /// instead of being routed to bindings.
        /// </summary>
        public override void OnSloteContentExchanging(InventoryEngine.Slote anotherslote, Slote.ClickType clickType)
        {

        }
	}
}
