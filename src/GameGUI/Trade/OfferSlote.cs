/*
 * Trade offer button that shows an item image and amount, and reports its ID to listeners when
 * pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Recipes;
using ThingEngine;

namespace GameGUI.Trade
{
    public class OfferSlote : MonoBehaviour, IPointerDownHandler
    {
        [SerializeField] private Image image;
        [SerializeField] private Text amountT;

        public delegate void OnPressedDelegate(int id);

        private OnPressedDelegate OnPressed;

        private int id = -1;
        public int ID
        {
            get => id;
            set
            {
                // The ID can be assigned once; later writes are ignored while it is not -1.
                if(id == -1)
                    id = value;
            }
        }

        public void AddListener(OnPressedDelegate pressedDelegate)
        {
            OnPressed += pressedDelegate;
        }

        public void SetContent(Sprite sprite, int amount)
        {
            image.sprite = sprite;
            amountT.text = amount.ToString();

            // A null sprite hides the slot, which is how unused offer slots are cleared.
            gameObject.SetActive(sprite != null);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            OnPressed?.Invoke(id);
        }
    }
}
