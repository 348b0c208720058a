/*
 * Legs-slot equipment with no fields of its own; its copy is a blank instance that
 * Equipment.GetCopy fills with the shared values.
 */
using UnityEngine;
using VitalStatsEngine;
using PlayerSystems;

namespace ThingEngine
{
    [CreateAssetMenu(fileName = "LegsWear", menuName = "Properties/Equipment/New legs wear", order = 2), System.Serializable]
    public class LegsWear : Equipment
    {
        protected override Equipment GetEquipmentCopy()
        {
            return CreateInstance<LegsWear>();
        }
    }
}
