/*
 * Trader NPC that shows a "talk" prompt when the player is near and opens a trade panel on the
 * interaction key. It offers a changing subset of its recipes. availableOffers is filled from
 * tradeOffers in rotating order by AddOffer. A successful Exchange removes the input items, adds
 * the products, drops the used offer and adds the next recipe not already on offer. The rotation
 * index and the available offer IDs are saved; a fresh game starts with the first three recipes.
 */
using UnityEngine;
using UnityEngine.UI;
using InventoryEngine;
using PlayerSystems.InventorySystem;
using GameGUI.Trade;
using Recipes;
using SaveLoadEngine;
using System.Collections.Generic;
using System;

namespace World
{
    [AddComponentMenu("World/Trader")]
    public class Trader : MonoBehaviour, PlayerSystems.IInteractable, ISaveable
    {
        [SerializeField] private GameObject rightHalfPrefab;
        [SerializeField] private GameObject mycanvas;
        [SerializeField] private Text interactionInfoT;
        [SerializeField] private Recipe[] tradeOffers;

        /// <summary>
        /// Recipes currently offered; AddOffer only appends recipes not already present.
        /// </summary>
        private List<Recipe> availableOffers = new List<Recipe>();

        /// <summary>
        /// -1 means nothing is selected. It is reset after every successful exchange because
        /// removing an offer shifts the indices of later ones. It is not saved.
        /// </summary>
        private int currentOfferID = -1;
        /// <summary>
        /// Index in tradeOffers where AddOffer starts looking; it wraps to 0 at the end of the
        /// array.
        /// </summary>
        private int lastOfferID;

        private PlayerSystems.GUIDisplays guiDisplays;
        private PlayerInventory playerInventory;

        private Transform playerTransform;

        public Recipe[] AvailableTradeOffers
        {
            get
            {
                return availableOffers.ToArray();
            }
        }

        public PlayerInventory PlayerInventory
        {
            get
            {
                return playerInventory;
            }
        }

        private void Start()
        {
            HideInteractionInfo();
        }

        private void Update()
        {
            if (playerTransform != null)
            {
                // Keeps the prompt canvas at the same z rotation as the player.
                mycanvas.transform.rotation = Quaternion.Euler(0, 0, playerTransform.rotation.eulerAngles.z);
            }
        }

        /// <summary>
        /// Caches the GUI and inventory systems on the first call. OnInteractionKeyHold and
        /// Exchange use them, so this must have run before either.
        /// </summary>
        public void ShowInteractionInfo(string InteractionKey, Transform playertransform, PlayerSystems.PlayerSystemsEnvironment playerSystemsEnvironment)
        {
            if (guiDisplays == null)
                guiDisplays = playerSystemsEnvironment.GetSystem<PlayerSystems.GUIDisplays>();
            if (playerInventory == null)
                playerInventory = playerSystemsEnvironment.GetSystem<PlayerSystems.InventorySystem.PlayerInventory>();
            playerTransform = playertransform;
            interactionInfoT.text = "Press \"" + InteractionKey + "\" to talk";
            mycanvas.SetActive(true);
        }

        public void OnInteractionKeyHold()
        {
            // Each call builds a new panel and passes it this trader before handing it to the
            // inventory display.
            GameObject rightside = Instantiate(rightHalfPrefab);
            rightside.GetComponent<TraderRightHalf>().Trader = this;
            guiDisplays.InventoryDisplay.OpenInventory(rightside);
        }

        public void HideInteractionInfo()
        {
            mycanvas.SetActive(false);
        }

        public void SelectNewOffer(int id)
        {
            // Out-of-range ids are ignored and the previous selection is kept.
            if(id >= 0 && id < availableOffers.Count)
                currentOfferID = id;
        }

        public bool CanExchange()
        {
            // True only for a valid selection where the inventory holds every input in its full
            // amount; a recipe with no inputs passes.
            if (currentOfferID != -1 && currentOfferID < availableOffers.Count)
            {
                Recipe offer = availableOffers[currentOfferID];
                for (int i = 0; i < offer.Elements.Length; i++)
                {
                    if (!playerInventory.inventory.Contains(offer.Elements[i].thing, offer.Elements[i].Amount))
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        public void Exchange()
        {
            if(currentOfferID != -1 && currentOfferID < availableOffers.Count)
            {
                if (CanExchange())
                {
                    Recipe offer = availableOffers[currentOfferID];
                    // Dictionary.Add throws if a recipe lists the same product thing twice.
                    Dictionary<ThingEngine.Thing, int> products = new Dictionary<ThingEngine.Thing, int>();
                    for (int i = 0; i < offer.Products.Length; i++)
                    {
                        products.Add(offer.Products[i].thing, offer.Products[i].Amount);
                    }
                    // Space is checked before anything is removed, so a full inventory loses
                    // nothing and only gets the message.
                    if (playerInventory.inventory.CanAdd(products))
                    {
                        for (int i = 0; i < offer.Elements.Length; i++)
                        {
                            playerInventory.inventory.Remove(offer.Elements[i].thing, offer.Elements[i].Amount);
                        }
                        for (int i = 0; i < offer.Products.Length; i++)
                        {
                            playerInventory.inventory.Add(Item.Create(offer.Products[i].thing), offer.Products[i].Amount);
                        }
                        // The traded offer is removed before AddOffer runs, so it can be added
                        // straight back if it is next in the rotation.
                        availableOffers.RemoveAt(currentOfferID);
                        AddOffer();
                        currentOfferID = -1;
                    }
                    else
                    {
                        GameGUI.MessageDisplay.Instance.Log_NotEnoughInventorySpace();
                    }
                }
            }
        }

        /// <summary>
        /// Walks tradeOffers from lastOfferID and appends the first recipe not already offered,
        /// leaving lastOfferID just past it. With recipes A, B, C, D, A to C offered and
        /// lastOfferID 3, D is added and the index wraps to 0. If every recipe is already offered,
        /// the loop advances the index the length of the array, ending where it started, and adds
        /// nothing.
        /// </summary>
        private void AddOffer()
        {
            for (int i = 0; i < tradeOffers.Length; i++)
            {
                if (availableOffers.Contains(tradeOffers[lastOfferID]))
                {
                    lastOfferID++;
                    if (lastOfferID >= tradeOffers.Length)
                    {
                        lastOfferID = 0;
                    }
                }
                else
                {
                    availableOffers.Add(tradeOffers[lastOfferID]);
                    lastOfferID++;
                    if (lastOfferID >= tradeOffers.Length)
                        lastOfferID = 0;
                    break;
                }
            }
        }

        #region ISaveable
        public string GetUniqueID()
        {
            return "trader";
        }

        public Dictionary<string, object> GetData()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            // "curid" holds the rotation index and "avoff" the recipe IDs in list order; the
            // current selection is not stored.
            data.Add("curid", lastOfferID);
            int[] offers = new int[availableOffers.Count];
            for(int i = 0; i < offers.Length; i++)
            {
                offers[i] = availableOffers[i].ID;
            }
            data.Add("avoff", offers);

            return data;
        }

        public void SetupLoadedData(DataContainer dataContainer)
        {
            // Missing keys give index 0 and no offers. Stored IDs with no matching recipe are
            // skipped, and matches are appended to whatever the list already holds.
            lastOfferID = (int)dataContainer.GetData("curid", 0);
            int[] offers = (int[])dataContainer.GetData("avoff", new int[] { });
            for(int i = 0; i < offers.Length; i++)
            {
                for(int j = 0; j < tradeOffers.Length; j++)
                {
                    if(tradeOffers[j].ID == offers[i])
                    {
                        availableOffers.Add(tradeOffers[j]);
                        break;
                    }
                }
            }
        }

        public void SetupDefaultData()
        {
            // Three AddOffer calls from index 0 offer the first three recipes in array order, or
            // fewer if there are fewer recipes.
            lastOfferID = 0;
            for(int i = 0; i < 3; i++)
            {
                AddOffer();
            }
        }
        #endregion
    }
}
