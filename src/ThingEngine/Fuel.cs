/*
 * Holds a fixed, non-negative fuel amount for an item, read through FuelValue; copying passes the
 * amount to the new instance.
 */
using UnityEngine;

namespace ThingEngine
{
    [CreateAssetMenu(fileName ="Fuel",menuName ="Properties/Other/New fuel property",order =0), System.Serializable]
    public class Fuel : ThingProperty
    {
        [SerializeField, Min(0)] private int fuelvalue;

        public int FuelValue => fuelvalue;
        public override ThingProperty GetCopy()
        {
            Fuel copy= CreateInstance<Fuel>();
            copy.fuelvalue = fuelvalue;
            return copy;
        }
    }
}
