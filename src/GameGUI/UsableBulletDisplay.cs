/*
 * Shows the first slot of the bullet inventory as a slot icon with a durability bar. It redraws on
 * inventory change events and refreshes the bar every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using InventoryEngine;
using PlayerSystems.InventorySystem;

namespace GameGUI
{
	public class UsableBulletDisplay : MonoBehaviour
	{
		[SerializeField]
		private PlayerInventory playerInventory;
		[SerializeField]
		private GameObject slote;
		[SerializeField]
		private ItemAmountDisplay itemAmountDisplay;
		[SerializeField]
		private Slider strengthSl;
		
		void Start()
		{ 
			playerInventory.bulletinventory.AddListener(OnBulletInventoryChanged);
			// This direct call draws the current state before any change event arrives.
			OnBulletInventoryChanged();
		}

		void Update()
		{
			if (!playerInventory.bulletinventory.SloteAt(0).IsEmpty)
			{
				// The bar treats Strength as ranging from 0 to 100.
				strengthSl.maxValue = 100;
				strengthSl.value = playerInventory.bulletinventory.SloteAt(0).item.MainProperty.Strength;
			}
		}

		private void OnBulletInventoryChanged()
		{
			if (playerInventory.bulletinventory.SloteAt(0).IsEmpty)
			{
				slote.SetActive(false);
			}
			else
			{
				slote.SetActive(true);
				itemAmountDisplay.Display(playerInventory.bulletinventory.SloteAt(0));
				// The bar is hidden for static items, though Update still sets its value.
				strengthSl.gameObject.SetActive(!playerInventory.bulletinventory.SloteAt(0).item.MainProperty.IsStatic);
			}
		}
	}
}
