/*
 * Shows one recipe's result in the crafting list as a sprite and a name, and passes a press on the
 * slot to subscribers as the slot's ID. The image is scaled so the sprite keeps its aspect ratio.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using InventoryEngine;
using Database;
using GameGUI.Inventory;
using Recipes;
using VitalStatsEngine;

namespace GameGUI.Crafting
{
	public class RecipeSlote : MonoBehaviour, IPointerDownHandler
	{
		//Horizontal
		private const float IMAGE_SIZE_X = 1;
		//Vertical
		private const float IMAGE_SIZE_Y = 1; 

		public delegate void OnPressedDelegate(int recipeSloteID);

		public event OnPressedDelegate OnPressedEvent;

		[SerializeField] private Image ResultImage;
		[SerializeField] private Text ResultNameT;
		public Image BG;

		[CuriousAttributes.DisplayOnly] public int ID;

		/// <summary>
		/// Switches only the image, name and background children; the slot's own GameObject stays
		/// active.
		/// </summary>
		public void SetActive(bool active) {
			ResultImage.gameObject.SetActive (active);
			ResultNameT.gameObject.SetActive (active);
			BG.gameObject.SetActive (active);
		}

		/// <summary>
		/// Subscribers receive the ID field; if there are no subscribers, the press is ignored.
		/// </summary>
		public void OnPointerDown(PointerEventData eventData) {
			if (OnPressedEvent != null)
				OnPressedEvent (ID);
		}

		/// <summary>
		/// Needs a non-null sprite, since its rect is read. pixelsPerUnit cancels out, so the scale
		/// is just the ratio of the sides: a 64x32 sprite gets (1, 0.5), a 32x64 one gets (0.5, 1),
		/// and a square one takes the else branch and gets (1, 1).
		/// </summary>
		public void Display(Sprite resultImage, string resultName) {
			ResultImage.sprite = resultImage;
			
			if (resultImage.rect.width / resultImage.rect.height > 1) {
				ResultImage.rectTransform.localScale = new Vector2 (IMAGE_SIZE_X, resultImage.rect.height / resultImage.pixelsPerUnit 
					* (1 / (resultImage.rect.width / resultImage.pixelsPerUnit)));
			}
			else 
				ResultImage.rectTransform.localScale = new Vector2 (resultImage.rect.width / resultImage.pixelsPerUnit 
					* (1 / (resultImage.rect.height / resultImage.pixelsPerUnit)), IMAGE_SIZE_Y);
			
			ResultNameT.text = resultName;

		}
	}
}
