/*
 * Asset that describes one kind of thing: the name shown to the player, its image, how many fit in
 * one inventory slot, its size as an item lying in the world, whether its items have durability,
 * and the property templates that Item.Create copies into every new item. Things are compared by
 * reference, and ThingCollection finds them by their asset name.
 */
using UnityEngine;

namespace ThingEngine
{
	[CreateAssetMenu(fileName = "Thing", menuName = "Things/New thing", order = 0)]
	public class Thing : ScriptableObject
	{
		/// <summary>
		/// Name shown to the player; the asset name is used when it is empty.
		/// </summary>
		[SerializeField]
		private string thingName;

		[SerializeField]
		private Sprite image;

		[SerializeField, Min(1)]
		private int maxAmountInSlote = 1;

		/// <summary>
		/// Scale of the world item; an axis of 0 or less counts as 1.
		/// </summary>
		[SerializeField]
		private Vector2 worldItemSize = new Vector2(1f, 1f);

		/// <summary>
		/// Items of a static thing have no durability: their strength bar is hidden and they are
		/// never destroyed by losing strength.
		/// </summary>
		[SerializeField]
		private bool isStatic = true;

		/// <summary>
		/// Templates that every item of this thing gets its own copy of.
		/// </summary>
		[SerializeField]
		private ThingProperty[] properties = new ThingProperty[0];

		public string Name
		{
			get { return string.IsNullOrEmpty(thingName) ? name : thingName; }
		}

		public Sprite Image
		{
			get { return image; }
		}

		public int MaxAmountInSlote
		{
			get { return maxAmountInSlote > 0 ? maxAmountInSlote : 1; }
		}

		public Vector2 WorldItemSize
		{
			get { return worldItemSize; }
		}

		public bool IsStatic
		{
			get { return isStatic; }
		}

		public ThingProperty[] Properties
		{
			get { return properties; }
		}
	}
}
