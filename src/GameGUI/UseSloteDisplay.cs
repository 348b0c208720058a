/*
 * Draws one inventory slot: icon, count and a 0–100 durability bar that is refreshed every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using InventoryEngine;

namespace GameGUI
{
	public class UseSloteDisplay : MonoBehaviour
	{
		[SerializeField]
		private ItemAmountDisplay itemAmountDisplay;
		[SerializeField]
		private Slider strengthSl;

		private Slote currentSlote;

		void Start()
		{
			
		}

		void Update()
		{
			// Reads currentSlote each frame, so SetContent must run before the first Update.
			if (!currentSlote.IsEmpty)
			{
				strengthSl.maxValue = 100;
				strengthSl.value = currentSlote.item.MainProperty.Strength;
			}
		}

		private void Show()
		{
			gameObject.SetActive(true);
		}

		private void Hide()
		{
			// Deactivating the object also stops Update until Show runs again.
			gameObject.SetActive(false);
		}

		//	Устанавливаем состояние слота отображения
		public void SetContent(Slote slote)
		{
			currentSlote = slote;

			if (slote.IsEmpty)
			{
				Hide();
			}
			else
			{
				Show();
				itemAmountDisplay.Display(slote.item.thing.Image, slote.Amount);
				strengthSl.gameObject.SetActive(!slote.item.MainProperty.IsStatic);
			}
		}
	}
}
