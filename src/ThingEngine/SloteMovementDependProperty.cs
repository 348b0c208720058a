/*
 * Base for properties that react to an item entering or leaving an inventory slot. Callers pass a
 * PlayerSystemsEnvironment to InitSystemEnvironment, which stores it before firing the
 * OnInitSystemsEnvironment hook, so subclasses can resolve systems from it there. The slot hooks
 * do nothing by default, and CanBeRemoved allows removal.
 */
using PlayerSystems;
using UnityEngine;

namespace ThingEngine
{
	// Base class for all properties that depends on movements to/from
	// inventory slote.
	public abstract class SloteMovementDependProperty : ThingProperty, IDestroyItemListener
	{
		private PlayerSystemsEnvironment systemsenvironment;
		protected PlayerSystemsEnvironment systemsEnvironment
		{
			get { return systemsenvironment; }
		}

		/// <summary>
		/// This must run before any hook that reads systemsEnvironment, because the field stays
		/// null until it is set here.
		/// </summary>
		public void InitSystemEnvironment(PlayerSystemsEnvironment newsystemEnvironment)
		{
			systemsenvironment = newsystemEnvironment;
			OnInitSystemsEnvironment();
		}

		protected virtual void OnInitSystemsEnvironment() { }

		/// <summary>
		/// Method that calls when this thing has been taken in inventory slote..
		/// </summary>
		public virtual void BePutInSlote() { }



		/// <summary>
		/// Returns true if this thing can be removed from inventory slote.
		/// </summary>
		/// <returns></returns>
		public virtual bool CanBeRemoved()
		{
			return true;
		}

		/// <summary>
		/// Method that calls when this thing has been removed from inventory slote.
		/// </summary>
		public virtual void BeRemovedFromSlote() { }

		///<inheritdoc/>
		public virtual void OnDestroyItem()
		{
			BeRemovedFromSlote();
		}
	}
}
