/*
 * Interactable crafting station that opens the inventory screen with a craft-line right half bound
 * to this object's CraftLinesHandler. The inventory display is fetched from the player systems the
 * first time the prompt is shown, so OnInteractionKeyHold depends on ShowInteractionInfo having
 * run. A new right half is instantiated on each opening, and only while the display is closed.
 */
using UnityEngine;
using Crafting;
using GameGUI.Inventory;
using UnityEngine.UI;
using PlayerSystems;
using InventoryEngine;
using ThingEngine;

namespace Crafting
{
    [RequireComponent(typeof(CraftLinesHandler))]
    [AddComponentMenu("Crafting/Craft station")]
    public class CraftStation : MonoBehaviour, PlayerSystems.IInteractable
    {
        [SerializeField] private RectTransform canvas;



        [SerializeField] protected Text InteractionInfoT;
        [SerializeField] private GameObject craftHandlerRightHalfPrefab;

        [SerializeField] private CraftLinesHandler craftLinesHandler;

        private PlayerInventoryDisplay inventoryDisplay;

        void Start()
        {
            // The prompt stays hidden until the interaction system calls ShowInteractionInfo.
            HideInteractionInfo();
        }

        public void ShowInteractionInfo(string InteractionKey, Transform playertransform, PlayerSystemsEnvironment playerSystemsEnvironment)
        {
            if (inventoryDisplay == null)
            {
                inventoryDisplay = playerSystemsEnvironment.GetSystem<GUIDisplays>().InventoryDisplay;
            }
            InteractionInfoT.gameObject.SetActive(true);
            InteractionInfoT.text = "[" + InteractionKey + "] - open";
        }

        public void OnInteractionKeyHold()
        {
            if (!inventoryDisplay.IsOpened)
            {
                GameObject rightHalf = GameObject.Instantiate(craftHandlerRightHalfPrefab);

                // Every panel opened from this station gets this same handler instance.
                rightHalf.GetComponent<CraftLineHandlerRightHalf>().CraftLinesHandler = craftLinesHandler;
                inventoryDisplay.OpenInventory(rightHalf);
            }
        }

        public void HideInteractionInfo()
        {
            InteractionInfoT.gameObject.SetActive(false);
        }
    }
}
