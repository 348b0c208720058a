/*
 * Loadable recipe asset that lists ingredient and product elements, a craft time, and tags for
 * equipment placement and sorting.
 */
using UnityEngine;
using Database.Assets;
using System.Collections.Generic;

namespace Recipes
{
    [System.Serializable]
    [CreateAssetMenu(fileName="New Recipe", menuName = "New recipe", order = 2)]
    public class Recipe : LoadableSO
    {
        /// <summary>
        /// none - undefined
        /// head - head protect gear
        /// body - body protect gear
        /// boots - protect gear for foot   
        /// legs - legs protection
        /// </summary>
        public enum PutTags { None, Head, Body, Legs, Boots, Use, Pocket, Gadget, Ammunition }

        public enum SortTags { None, Tool, Weapon, Equipment, Building }


        /// <summary>
        /// SimpleCraftLine compares this value with its counter, which goes up once per real-time
        /// second.
        /// </summary>
        [SerializeField, Min(0)] protected int Crafttime;
        [SerializeField] protected bool IsBuilding;
        [SerializeField] PutTags putTag;
        [SerializeField] protected SortTags sortTag;
        [SerializeField] protected List<CraftElement> elements = new List<CraftElement>();
        [SerializeField] List<CraftElement> products = new List<CraftElement>();

        public PutTags PutTag { get { return putTag; } }
        public SortTags SortTag { get { return sortTag; } }
        public int CraftTime { get { return Crafttime; } }
        public bool isBuilding { get { return IsBuilding; } }
        /// <summary>
        /// Each access builds a new array from the list, so replacing array entries does not change
        /// the recipe, and every access in a loop allocates again.
        /// </summary>
        public CraftElement[] Elements { get { return elements.ToArray(); } }
        public CraftElement[] Products { get { return products.ToArray(); } }
    }
}
