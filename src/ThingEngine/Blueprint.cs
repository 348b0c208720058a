/*
 * When used, adds the stored recipe to the player's opened recipes in PlayerCraft and then
 * consumes the item through the callback.
 */
using PlayerSystems.Crafting;
using Recipes;
using UnityEngine;

namespace ThingEngine
{
	/// <summary>
	/// Usable property that unlocks basic or usual recipe for crafting when you use this usable thing.
	/// </summary>
	[CreateAssetMenu(fileName = "Blueprint", menuName = "Properties/Usable/New blueprint", order = 1)]
	[System.Serializable]
	public class Blueprint : Usable
	{
		[SerializeField]
		private Recipe lockedrecipe;

		public override void OnStartUse(DestroyItemCallback destroyItemCallback)
		{
			systemsEnvironment.GetSystem<PlayerCraft>().AddNewOpenedRecipe(lockedrecipe);
			destroyItemCallback();
		}

		public override ThingProperty GetCopy()
		{
			Blueprint newbluprint = ScriptableObject.CreateInstance<Blueprint>();
			// The copy shares the same Recipe reference rather than a duplicate of it.
			newbluprint.lockedrecipe = lockedrecipe;
			return newbluprint;
		}
	}
}
