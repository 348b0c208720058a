/*
 * Marker property for ammunition; ammo inventories are typed by it, and its copy carries no data.
 */
using UnityEngine;

namespace ThingEngine
{
    [CreateAssetMenu(fileName ="Bullet",menuName ="Properties/Bullets/New bullet property")]
    public class Bullet : ThingProperty
    {
        public override ThingProperty GetCopy()
        {
            return CreateInstance<Bullet>();
        }
    }
}
