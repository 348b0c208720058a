/*
 * Boots-slot equipment with no fields of its own; its copy is a blank instance that
 * Equipment.GetCopy fills with the shared values.
 */
using UnityEngine;
using VitalStatsEngine;
using PlayerSystems;

namespace ThingEngine
{
    [CreateAssetMenu(fileName ="BootsWear",menuName ="Properties/Equipment/New boots wear",order =3), System.Serializable]
    public class BootsWear : Equipment
    {
        protected override Equipment GetEquipmentCopy()
        {
            return CreateInstance<BootsWear>();
        }
    }
}
