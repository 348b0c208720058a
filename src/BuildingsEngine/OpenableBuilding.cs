/*
 * Base for buildings the player can open into the split inventory screen. When the prompt is
 * shown, it stores the player's transform and inventory display. Holding the key then instantiates
 * RightHalfPrefab, lets the subclass bind it through OnInventoryHalfInit and passes it to the
 * display, but only while the display is closed. Once a player has been seen, Update keeps the
 * building's canvas rotated to that player's z angle.
 */
using UnityEngine;
using InventoryEngine;
using ThingEngine;
using PlayerSystems;
using UnityEngine.UI;
using GameGUI.Inventory;
using CuriousAttributes;

namespace BuildingsEngine
{
    public abstract class OpenableBuilding : Building, IInteractable
    {
        [Tab("GUI")] [SerializeField] protected RectTransform MyCanvas;
        [Tab("GUI")] [SerializeField] protected Text InteractionInfoT;

        PlayerInventoryDisplay playerinventoryDisplay;
        Transform playerTransform;

        [SerializeField] protected GameObject RightHalfPrefab;

        protected abstract void OnInventoryHalfInit(RightHalfInventory rightHalf);

        protected override void Start()
        {
            HideInteractionInfo();

            InteractionInfoT.text = "";
        }

        protected override void Update()
        {
            base.Update();

            if (playerTransform != null)
            {
                MyCanvas.rotation = Quaternion.Euler(0,0,playerTransform.rotation.eulerAngles.z);
            }
        }

        public void ShowInteractionInfo(string InteractionKey, Transform playertransform, PlayerSystemsEnvironment playerSystemsEnvironment)
        {
            playerTransform = playertransform;

            InteractionInfoT.gameObject.SetActive(true);
            InteractionInfoT.text = "[" + InteractionKey + "] - open";

            playerinventoryDisplay = playerSystemsEnvironment.GetSystem<GUIDisplays>().InventoryDisplay;
        }

        public void OnInteractionKeyHold()
        {
            // playerinventoryDisplay is set only in ShowInteractionInfo, so that method must have
            // run before this one.
            if (!playerinventoryDisplay.IsOpened)
            {
                GameObject rightHalf = GameObject.Instantiate(RightHalfPrefab);

                OnInventoryHalfInit(rightHalf.GetComponent<RightHalfInventory>());

                playerinventoryDisplay.OpenInventory(rightHalf);
            }
        }

        public void HideInteractionInfo()
        {
            InteractionInfoT.gameObject.SetActive(false);
        }


    }

}
