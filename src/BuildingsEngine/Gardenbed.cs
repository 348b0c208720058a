/*
 * Informative object for a garden bed that reports a fixed name and zero for both health values.
 */
using UnityEngine;
using PlayerSystems;

namespace BuildingsEngine
{
    [AddComponentMenu("Buildings/Gardenbed")]
    public class Gardenbed : MonoBehaviour, IInformative
    {
        public string Name { get { return "gardenbed"; } }

        public float MaxHealth { get { return 0; } }

        public float CurrentHealth { get { return 0; } }
    }
}
