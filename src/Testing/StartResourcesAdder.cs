/*
 * At scene start, adds each listed Element's thing to the player's inventory as a newly created
 * item, in the amount set on the Element.
 */
using InventoryEngine;
using PlayerSystems.InventorySystem;
using System.Collections.Generic;
using ThingEngine;
using UnityEngine;

namespace Testing
{
	public class StartResourcesAdder : MonoBehaviour
	{
		[SerializeField]
		private List<Element> startresources = new List<Element>();

		[SerializeField]
		private PlayerInventory playerInventory;

		private void Start()
		{
			for (int i = 0; i < startresources.Count; i++)
			{
				playerInventory.inventory.Add(Item.Create(startresources[i].thing), startresources[i].amount);
			}
		}
	}
	[System.Serializable]
	public class Element
	{
		public Thing thing;
		/// <summary>
		/// New entries in the inspector list start with 20.
		/// </summary>
		public int amount = 20;
	}
}
