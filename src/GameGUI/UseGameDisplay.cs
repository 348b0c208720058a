/*
 * Links the first use slot to its display. The display redraws on every slot change and once at
 * start.
 */
using UnityEngine;
using UnityEngine.UI;
using InventoryEngine;
using PlayerSystems.InventorySystem;

namespace GameGUI
{
	public class UseGameDisplay : MonoBehaviour
	{
		[SerializeField]
		private UseSloteDisplay sloteDisplay;

		[SerializeField]
		private PlayerInventory playerInventory;

		void Start()
		{
			playerInventory.useslotesinventory.SloteAt(0).OnSloteChangedEvent += OnSloteChanged;
			OnSloteChanged(playerInventory.useslotesinventory.SloteAt(0));
		}

		private void OnSloteChanged(Slote slote)
		{
			sloteDisplay.SetContent(slote);
		}
	}
}
