/*
 * ScriptableObject base that keeps a back reference to the MainProperty of its thing. Each GetCopy
 * override here builds a new instance and copies only the serialized fields, so callers must set
 * mainProperty on a copy again with SetMainProperty.
 */
using UnityEngine;
namespace ThingEngine
{
	/// <summary>
	/// Base class for all thing properties.
	/// </summary>
	public abstract class ThingProperty : ScriptableObject
	{
		/// <summary>
		/// Main property of the thing that has this property.
		/// </summary>
		public MainProperty mainProperty { get; protected set; }

		public void SetMainProperty(MainProperty newmainProperty)
		{
			mainProperty = newmainProperty;
		}

		/// <summary>
		/// Gets copy of this thing property.
		/// </summary>
		/// <returns></returns>
		abstract public ThingProperty GetCopy();
	}
}
