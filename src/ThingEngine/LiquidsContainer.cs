/*
 * Marker property with no data that tags an item as a liquids container; its copy is a blank
 * instance.
 */
using UnityEngine;

namespace ThingEngine
{
    [CreateAssetMenu(fileName ="LiquidsContainer",menuName ="Properties/Other/New liquidscontainer property", order =1)]
    public class LiquidsContainer : ThingProperty
    {
        public override ThingProperty GetCopy()
        {
            return CreateInstance<LiquidsContainer>();
        }
    }
}
