/*
 * Head-slot equipment with no fields of its own; its copy is a blank instance that
 * Equipment.GetCopy fills with the shared values.
 */
using UnityEngine;
using VitalStatsEngine;
using PlayerSystems;

namespace ThingEngine
{
    [CreateAssetMenu(fileName = "HeadWear", menuName = "Properties/Equipment/New head wear", order = 0), System.Serializable]
    public class HeadWear : Equipment
    {
        protected override Equipment GetEquipmentCopy()
        {
            return CreateInstance<HeadWear>();
        }
    }
}
