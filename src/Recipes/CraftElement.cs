/*
 * Pairs a Thing with an amount, for recipe ingredients and products.
 */
using UnityEngine;
using ThingEngine;

namespace Recipes
{
    [System.Serializable]
    public class CraftElement
    {
        public Thing thing;
        public int Amount;
    }
}
