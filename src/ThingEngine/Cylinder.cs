/*
 * Ammunition property for smoke ammo; it carries the particle prefab that the blowgun instantiates
 * while this item sits in its ammo slot, and every copy points to the same prefab.
 */
using UnityEngine;

namespace ThingEngine
{
    [CreateAssetMenu(fileName ="Cylinder",menuName ="Properties/Bullets/New cylinder property")]
    public class Cylinder : Bullet
    {
        [SerializeField] private GameObject smokeSystemPrefab;

        public GameObject SmokeSystemPrefab => smokeSystemPrefab;
        public override ThingProperty GetCopy()
        {
            Cylinder copy=CreateInstance<Cylinder>();
            copy.smokeSystemPrefab = smokeSystemPrefab;
            return copy;
        }
    }
}
