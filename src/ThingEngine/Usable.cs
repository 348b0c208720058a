/*
 * Base for properties that do something when the player uses an item. It offers start, continue
 * and end hooks that do nothing by default. Each hook gets a callback it can call to destroy the
 * item being used, so a property can consume its item without holding the inventory.
 */
using PlayerSystems;
namespace ThingEngine
{
	/// <summary>
	/// Base class for all usables properties of things.
	/// </summary>
	abstract public class Usable : SloteMovementDependProperty
	{
		/// <summary>
		/// A property consumes its item only if it calls this. Properties that skip the call leave
		/// the item in place.
		/// </summary>
		public delegate void DestroyItemCallback();

		/// <summary>
		/// Method that calls when player begin use thing of this property.
		/// </summary>
		/// <param name="destroyItemCallback"></param>
		public virtual void OnStartUse(DestroyItemCallback destroyItemCallback) { }


		/// <summary>
		/// Method that calls when player continue use thing of this property.
		/// </summary>
		/// <param name="destroyItemCallback"></param>
		public virtual void OnContinueUse(DestroyItemCallback destroyItemCallback) { }


		/// <summary>
		/// Method that calls when player ends use thing of this property.
		/// </summary>
		/// <param name="destroyItemCallback"></param>
		public virtual void OnEndUse(DestroyItemCallback destroyItemCallback) { }
	}
}
