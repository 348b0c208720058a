/*
 * Shows an item sprite with a count label. A slot is reduced to its sprite and amount, and the
 * amount is reduced to text. An empty slot hides both parts.
 */
using UnityEngine;
using UnityEngine.UI;
using InventoryEngine;

namespace GameGUI
{
	[AddComponentMenu("GUI/Game/Item and amount display")]
	public class ItemAmountDisplay : MonoBehaviour
	{
		[SerializeField]
		private Image image;
		[SerializeField]
		private Text amountT;

		[SerializeField]
		[Min(0)]
		private float maxImageSize = 1f;

		public Color TextColor
		{
			set
			{
				amountT.color = value;
			}

			get
			{
				return amountT.color;
			}
		}

		public void Display(Slote slote)
		{
			if (!slote.IsEmpty)
			{
				Display(slote.item.thing.Image, slote.Amount);
			}
			else
			{
				Hide();
			}
		}

		public void Display(Sprite sprite, int amount)
		{
			// A count of 1 or less shows no number.
			if (amount > 1)
			{
				Display(sprite, amount.ToString());
			}
			else
			{
				Display(sprite, "");
			}
		}

		public void Display(Sprite sprite, string info)
		{
			image.gameObject.SetActive(true);
			amountT.gameObject.SetActive(true);

			image.sprite = sprite;

			//	Устанавливаем размер для спрайта предмета
			if ((sprite.rect.width / sprite.rect.height) > 1)
			{
				// The longer side of the sprite gets maxImageSize and the other side keeps the
				// aspect ratio. For example, a 64×32 sprite at 32 pixels per unit with max 1 gives
				// a scale of (1, 0.5). A square sprite takes the else branch.
				image.rectTransform.localScale = new Vector2(maxImageSize, (sprite.rect.height / sprite.pixelsPerUnit) * (maxImageSize / (sprite.rect.width / sprite.pixelsPerUnit)));
			}
			else
			{
				image.rectTransform.localScale = new Vector2((sprite.rect.width / sprite.pixelsPerUnit) * (maxImageSize / (sprite.rect.height / sprite.pixelsPerUnit)), maxImageSize);
			}

			amountT.text = info;
		}

		public void Hide()
		{
			image.gameObject.SetActive(false);
			amountT.gameObject.SetActive(false);
		}
	}
}
