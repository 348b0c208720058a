/*
 * Interactable station that offers a fixed list of recipes through a selectable-recipe right half
 * of the inventory screen and hands the crafting itself to the player's PlayerCraft system. The
 * inventory display, PlayerCraft and PlayerInventory are each cached the first time the prompt is
 * shown. CanCraft, Craft and OnInteractionKeyHold therefore need ShowInteractionInfo to have run
 * first. The opened panel receives the recipes and a reference back to this station.
 */
using UnityEngine;
using Crafting;
using CuriousAttributes;
using GameGUI.Inventory;
using UnityEngine.UI;
using PlayerSystems;
using PlayerSystems.Crafting;
using PlayerSystems.InventorySystem;
using Recipes;
using InventoryEngine;
using ThingEngine;

namespace Crafting
{
    [AddComponentMenu("Crafting/Selectable recipe craft station")]
    public class SelectableRecipeCraftStation : MonoBehaviour, IInteractable
    {
        [SerializeField] Recipe[] recipes;

        [SerializeField] private RectTransform canvas;



        [SerializeField] protected Text InteractionInfoT;
        [SerializeField, Prefab] private GameObject SelectableRecipeRightHalf;

        private PlayerInventoryDisplay inventoryDisplay;

        PlayerCraft playerCraft;
        PlayerInventory playerInventory;

        /// <summary>
        /// Returns the cached player inventory, which is null until ShowInteractionInfo has run.
        /// </summary>
        public PlayerInventory PlayerInventory
        {
            get { return playerInventory; }
        }

        void Start()
        {
            HideInteractionInfo();
        }

        public void ShowInteractionInfo(string InteractionKey, Transform playertransform, PlayerSystemsEnvironment playerSystemsEnvironment)
        {
            if (inventoryDisplay == null)
            {
                inventoryDisplay = playerSystemsEnvironment.GetSystem<GUIDisplays>().InventoryDisplay;
            }
            if (playerCraft == null)
            {
                playerCraft = playerSystemsEnvironment.GetSystem<PlayerCraft>();
            }
            if (playerInventory == null)
            {
                playerInventory = playerSystemsEnvironment.GetSystem<PlayerInventory>();
            }
            InteractionInfoT.gameObject.SetActive(true);
            InteractionInfoT.text = "[" + InteractionKey + "] - open";
        }

        public void OnInteractionKeyHold()
        {
            if (!inventoryDisplay.IsOpened)
            {
                GameObject rightHalf = GameObject.Instantiate(SelectableRecipeRightHalf);

                // The local variable has the same name as the prefab field but is typed as the
                // SelectableRecipeRightHalf component fetched from the new instance.
                SelectableRecipeRightHalf selectableRecipeRightHalf = rightHalf.GetComponent<SelectableRecipeRightHalf>();
                selectableRecipeRightHalf.Recipes = recipes;
                selectableRecipeRightHalf.CraftStation = this;
                inventoryDisplay.OpenInventory(rightHalf);
            }
        }

        public void HideInteractionInfo()
        {
            InteractionInfoT.gameObject.SetActive(false);
        }

        public bool CanCraft(Recipe recipe)
        {
            return playerCraft.CanCraft(recipe);
        }

        /// <summary>
        /// Calls StartCrafting without checking CanCraft itself.
        /// </summary>
        public void Craft(Recipe recipe)
        {
            playerCraft.StartCrafting(recipe);
        }
    }
}
