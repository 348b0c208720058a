/*
 * Trade panel for a Trader, which must be assigned before the panel opens. Opening lists the
 * trader's offers by their first product and clears the selection. Pressing an offer stores it and
 * tells the trader, then shows the required elements against what the player owns, plus the
 * products. OnExchange asks the trader to trade and refreshes the panel. Clicks on the player's
 * own slots do nothing here.
 */
using UnityEngine;
using UnityEngine.UI;
using World;
using World.Mobs;
using Database;
using CuriousAttributes;
using Recipes;
using ThingEngine;
using GameGUI.Inventory;
using InventoryEngine;

namespace GameGUI.Trade
{
    public class TraderRightHalf : RightHalfInventory
    {
        [SerializeField] private ColorPallete colorPallete;
        [SerializeField] private OfferSlote[] offerSlotes;
        [SerializeField] private ItemAmountDisplay[] elementsSlotes;
        [SerializeField] private ItemAmountDisplay[] resultsSlotes;
        [SerializeField] private Image exchangeBtImg;

        private Trader trader;
        public Trader Trader
        {
            get => trader;
            set
            {
                // Null is ignored, so an existing trader stays set.
                if (value != null)
                {
                    trader = value;
                }
            }
        }

        /// <summary>
        /// Local copy of the selected offer, kept alongside the trader's own selection from
        /// SelectNewOffer; null means nothing is selected.
        /// </summary>
        private Recipe currentOffer;

        private void Start()
        {
            for (int i = 0; i < offerSlotes.Length; i++)
            {
                offerSlotes[i].ID = i;
                offerSlotes[i].AddListener(OnOfferPressed);
            }
        }

        private void Update()
        {

        }

        public override void InitDisplays()
        {
            
        }

        protected override void _OnOpened()
        {
            DisplayOffers();

            currentOffer = null;
            DisplaySelectedOffer();
        }

        private void DisplayOffers()
        {
            for (int i = 0; i < offerSlotes.Length; i++)
            {
                if (i < trader.AvailableTradeOffers.Length)
                {
                    // Only the first product of each offer is shown on its button; slots past the
                    // offer count are hidden.
                    offerSlotes[i].SetContent(trader.AvailableTradeOffers[i].Products[0].thing.Image, 
                        trader.AvailableTradeOffers[i].Products[0].Amount);
                }
                else
                {
                    offerSlotes[i].SetContent(null, 0);
                }
            }
        }

        private void DisplaySelectedOffer()
        {
            if (currentOffer != null)
            {
                for (int i = 0; i < elementsSlotes.Length; i++)
                {
                    if (i < currentOffer.Elements.Length)
                    {
                        int amnt = trader.PlayerInventory.inventory.GetAmountOf(currentOffer.Elements[i].thing);
                        // Shown as owned, slash, required: owning 3 of 5 gives "3/ 5" in the
                        // Cancel colour, owning 5 or more gives the Neutral colour.
                        elementsSlotes[i].Display(
                            currentOffer.Elements[i].thing.Image,
                            string.Format("{0}/ ", amnt) + string.Format("{0}", currentOffer.Elements[i].Amount));

                        if (amnt < currentOffer.Elements[i].Amount)
                            elementsSlotes[i].TextColor = colorPallete.Cancel;
                        else
                            elementsSlotes[i].TextColor = colorPallete.Neutral;
                    }
                    else
                    {
                        elementsSlotes[i].Hide();
                    }
                }

                for (int i = 0; i < resultsSlotes.Length; i++)
                {
                    if (i < currentOffer.Products.Length)
                    {
                        resultsSlotes[i].Display(
                            currentOffer.Products[i].thing.Image,
                            currentOffer.Products[i].Amount.ToString());
                    }
                    else
                    {
                        resultsSlotes[i].Hide();
                    }
                }
            }
            else
            {
                for (int i = 0; i < elementsSlotes.Length; i++)
                {
                    elementsSlotes[i].Hide();
                }

                for (int i = 0; i < resultsSlotes.Length; i++)
                {
                    resultsSlotes[i].Hide();
                }
            }

            // The exchange button shows only with a selection, and its colour follows
            // trader.CanExchange rather than the panel's own counts.
            exchangeBtImg.gameObject.SetActive(currentOffer != null);
            if(trader.CanExchange())
                exchangeBtImg.color = colorPallete.Apply;
            else
                exchangeBtImg.color = colorPallete.Cancel;
        }

        public override void OnSloteContentExchanging(InventoryEngine.Slote anotherslote, GameGUI.Inventory.Slote.ClickType clickType)
        {
            
        }

        public void OnOfferPressed(int id)
        {
            // Ids past the trader's current offer list are ignored.
            if(id < trader.AvailableTradeOffers.Length)
            {
                currentOffer = trader.AvailableTradeOffers[id];
                trader.SelectNewOffer(id);
                DisplaySelectedOffer();
            }
        }

        public void OnExchange()
        {
            if (trader.CanExchange())
            {
                trader.Exchange();

                // After a trade the selection is cleared and the offers redrawn, since the
                // trader's offer list is read again.
                currentOffer = null;
                DisplayOffers();
                DisplaySelectedOffer();
            }
            else
            {
                MessageDisplay.Instance.Log_NotEnoughResources();
            }
        }
    }
}
