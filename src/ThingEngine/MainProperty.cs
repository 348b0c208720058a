/*
 * State shared by all the properties of one item: its Strength (durability, 0 to 100) and whether
 * it has durability at all. OnStrengthChanged is raised only on a real change. When the Strength
 * of a non-static item falls to 0 the item is destroyed; if more of its stack is left in the slot,
 * the next unit starts at full strength.
 */
using InventoryEngine;

namespace ThingEngine
{
	public class MainProperty
	{
		private const float MAX_STRENGTH = 100f;

		public delegate void OnStrengthChangedDelegate(float newvalue);
		public event OnStrengthChangedDelegate OnStrengthChanged;

		/// <summary>
		/// The item that has this main property.
		/// </summary>
		public Item Item { get; private set; }

		/// <summary>
		/// True for items without durability.
		/// </summary>
		public bool IsStatic { get; private set; }

		private float strength = MAX_STRENGTH;
		public float Strength
		{
			get { return strength; }
			set
			{
				float newstrength = value;
				if (newstrength < 0f || float.IsNaN(newstrength))
				{
					newstrength = 0f;
				}
				else if (newstrength > MAX_STRENGTH)
				{
					newstrength = MAX_STRENGTH;
				}
				if (newstrength == strength)
				{
					return;
				}

				strength = newstrength;
				OnStrengthChanged?.Invoke(strength);
				if (strength == 0f && !IsStatic && Item != null)
				{
					Item.DestroyItem();
					// The rest of the stack keeps this item, so the next unit is a whole one.
					if (Item.IsInSlote)
					{
						strength = MAX_STRENGTH;
						OnStrengthChanged?.Invoke(strength);
					}
				}
			}
		}

		public MainProperty(Item item, bool isStatic)
		{
			Item = item;
			IsStatic = isStatic;
		}
	}
}
