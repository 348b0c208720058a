/*
 * Names the Thing a seed produces, read through Product; the copy points to the same product
 * Thing.
 */
using UnityEngine;

namespace ThingEngine
{
    [CreateAssetMenu(fileName ="Seed",menuName ="Properties/Other/New seed property", order =0)]
    public class Seed : ThingProperty
    {
        [SerializeField] private Thing product;
        public Thing Product => product;
        public override ThingProperty GetCopy()
        {
            Seed copy = CreateInstance<Seed>();
            copy.product = product;
            return copy;
        }
    }
}
