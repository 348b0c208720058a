/*
 * Draws one inventory slot: the item image and amount, a strength bar for non-static items, and a
 * border that dims when no slot is bound and highlights under the pointer. Pointer presses are
 * turned into a click type and raised with the slot's ID, which the owning panel assigns. While
 * bound to a non-empty slot, it listens to the item's main property so that strength changes
 * redraw it, and it detaches on rebinding or destruction.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ThingEngine;
using Database;
using InventoryEngine;
using CuriousAttributes;

namespace GameGUI.Inventory
{
	public class Slote : MonoBehaviour , IPointerDownHandler, IEventSystemHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public delegate void OnPressedDelegate(int id, ClickType clickType);
		public event OnPressedDelegate OnPressedEvent;

        public delegate void OnMousePositionChanged(int id);
        public event OnMousePositionChanged OnMouseEnterEvent;
        public event OnMousePositionChanged OnMouseExitEvent;

        InventoryEngine.Slote inventorySlote;

        public InventoryEngine.Slote DisplayedSlote
        {
            get
            {
                return inventorySlote;
            }
            set
            {
                // The strength listener moves from the old item to the new one before the redraw,
                // so one component does not listen to two items.
                if (inventorySlote != null && !inventorySlote.IsEmpty)
                {
					inventorySlote.item.MainProperty.OnStrengthChanged -= OnStrengthChanged;
                }
                inventorySlote = value;
                if (inventorySlote != null && !inventorySlote.IsEmpty)
				{
					inventorySlote.item.MainProperty.OnStrengthChanged += OnStrengthChanged;
				}
                UpdateView();
            }
        }

        void UpdateView()
        {
            if (inventorySlote != null)
            {
                // An item is drawn unless the slot is empty or its non-static main property has
                // reached strength 0. Both of those cases draw an empty frame at full opacity.
                if (!inventorySlote.IsEmpty && !(!inventorySlote.IsEmpty && !inventorySlote.item.MainProperty.IsStatic && inventorySlote.item.MainProperty.Strength == 0))
                {
                    border.color = new Color(border.color.r, border.color.g, border.color.b, 1);
                    itemAmountDisplay.Display(inventorySlote.item.thing.Image, inventorySlote.Amount);
                    UpdateStrength();
                }
                else
                {
                    border.color = new Color(border.color.r, border.color.g, border.color.b, 1);
                    border.gameObject.SetActive(true);
                    itemAmountDisplay.Hide();
                    slider.gameObject.SetActive(false);
                }
            }
            else
            {
                // A null binding, which DisplayAll gives to slots past the inventory size, draws
                // the border at 30% opacity.
                border.color = new Color(border.color.r, border.color.g, border.color.b, 0.3f);
                border.gameObject.SetActive(true);
                itemAmountDisplay.Hide();
                slider.gameObject.SetActive(false);
            }
        }

        void UpdateStrength()
        {
            if (!inventorySlote.IsEmpty)
            {
                var mainproperty = inventorySlote.item.MainProperty;
                if (mainproperty != null && !mainproperty.IsStatic)
                {
                    slider.gameObject.SetActive(true);
                    // Strength is shown on a fixed 0–100 scale. Static properties show no bar.
                    slider.maxValue = 100;
                    slider.value = mainproperty.Strength;
                }
                else
                {
                    slider.gameObject.SetActive(false);
                }
            }
        }

        [SerializeField]
        [ExpandGroup("Graphics")]
        Sprite NormalBorder;
        [SerializeField]
        [ExpandGroup("Graphics")]
        Sprite HighlightedBorder;

        [SerializeField]
        ItemAmountDisplay itemAmountDisplay;
        [SerializeField]
        GameObject SloteObject;
        [SerializeField]
        Image border;
        [SerializeField]
        Slider slider;

        [DisplayOnly]
        public int ID;

        public enum ClickType
        {
            Default,
            Alternate,
            Unknown
        }
        public void OnPointerDown(PointerEventData eventData)
        {
            // The left button maps to Default and the right to Alternate. Any other button stays
            // Unknown, which the inventory handlers ignore.
            ClickType clickType = ClickType.Unknown;
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                clickType = ClickType.Default;
            }else if(eventData.button == PointerEventData.InputButton.Right)
            {
                clickType = ClickType.Alternate;
            }
            OnPressedEvent?.Invoke(ID,clickType);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            border.sprite = HighlightedBorder;
            OnMouseEnterEvent?.Invoke(ID);
        }
        public void OnPointerExit(PointerEventData eventData)
        {
            border.sprite = NormalBorder;
            OnMouseExitEvent?.Invoke(ID);
        }

        /// <summary>
        /// Drops the hover highlight without raising the exit event.
        /// </summary>
        public void Close()
        {
            border.sprite = NormalBorder;
        }

		void OnStrengthChanged(float newvalue)
		{
            // Redraws the whole slot, not just the bar, so an item reaching strength 0 switches to
            // the empty frame.
            if(slider != null)
            {
                UpdateView();
            }
		}

        void OnDestroy()
        {
            // Removes the strength listener so the item stops calling into a destroyed component.
            if (inventorySlote != null && !inventorySlote.IsEmpty)
            {
                inventorySlote.item.MainProperty.OnStrengthChanged -= OnStrengthChanged;
            }
        }
	}
}
