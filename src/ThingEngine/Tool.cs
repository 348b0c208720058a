/*
 * Puts the tool prefab into the player's hand when the system environment is given, instead of
 * when the item enters a slot. It sets the hand controller's IsUsing flag while use is in
 * progress, wears down the thing's Strength on each hit, and on destruction plays a sound and
 * clears the hand.
 */
using PlayerSystems;
using UnityEngine;
namespace ThingEngine
{
	/// <summary>
	/// Property that contains info about tool prefab that will be instantiated in player's hands when they will take this tool in inventory slote.
	/// </summary>
	[CreateAssetMenu(fileName = "Tool", menuName = "Properties/Usable/New tool property", order = 2)]
	[System.Serializable]
	public class Tool : Usable
	{
		/// <summary>
		/// Tool prefab that will be instantiated in player's hands.
		/// </summary>
		[SerializeField]
		private GameObject ToolPrefab;

		[SerializeField]
		private AudioClip destroyToolSound;

		/// <summary>
		/// Tool damage once.
		/// </summary>
		[SerializeField, Min(0)]
		private float onceToolDamage;

		/// <summary>
		/// This is set only in OnInitSystemsEnvironment, so InitSystemEnvironment must run before
		/// any use, removal or destruction hook.
		/// </summary>
		private HandController handController;

		///<inheritdoc/>
		protected override void OnInitSystemsEnvironment()
		{
			if (handController == null)
			{
				handController = systemsEnvironment.GetSystem<HandController>();
			}
			// The hand shows the tool as soon as the environment is set, and BePutInSlote below is
			// left empty.
			handController.PutToolInHand(ToolPrefab, this);
		}

		/// <summary>
		/// Dont instantiate tool prefab in hands when it has been placed in inventory slote..
		/// </summary>
		public override void BePutInSlote() { }

		///<inheritdoc/>
		public override void OnStartUse(DestroyItemCallback destroyItemCallback)
		{
			handController.IsUsing = true;
		}

		/// <summary>
		/// Calls when tool damages once.
		/// </summary>
		public void OnOnceUse()
		{
			// Each hit takes onceToolDamage from the shared Strength. For example, a strength of
			// 10 and damage of 2.5 leave 7.5 after one hit and 0 after four hits.
			mainProperty.Strength -= onceToolDamage;
		}

		///<inheritdoc/>
		public override void OnEndUse(DestroyItemCallback destroyItemCallback)
		{
			handController.IsUsing = false;
		}

		///<inheritdoc/>
		public override void BeRemovedFromSlote()
		{
			handController.RemoveToolFromHand();
		}

		public override void OnDestroyItem()
		{
			// The sound plays first, and then the tool is cleared from the hand just as on a
			// normal removal.
			systemsEnvironment.GetSystem<SoundsSource>().PlaySound(destroyToolSound);
			BeRemovedFromSlote();
		}

		///<inheritdoc/>
		public override ThingProperty GetCopy()
		{
			Tool newtools = ScriptableObject.CreateInstance<Tool>();
			newtools.ToolPrefab = ToolPrefab;
			newtools.onceToolDamage = onceToolDamage;
			newtools.destroyToolSound = destroyToolSound;
			return newtools;
		}
	}
}
