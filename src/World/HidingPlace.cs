/*
 * Stores hiding spots as offsets from a reference transform and returns one in world space, either
 * a random spot or the first.
 */
using UnityEngine;

namespace World
{
    /// <summary>
    /// Укрытие
    /// </summary>
    [AddComponentMenu("World/Hiding place")]
    public class HidingPlace : MonoBehaviour
    {
        [SerializeField]
        private Transform objectTransform;

        [SerializeField]
        private Vector2[] localHidingPlaces;

        /// <summary>
        /// Получить случайное укрытие
        /// </summary>
        /// <returns>Позицию укрытия</returns>
        public Vector2 GetRandomHidingPlace()
        {
            // The offset is added to the current position, so the spots follow the object when it
            // moves. An empty array makes both methods fail on the index.
            return (Vector2)objectTransform.position + localHidingPlaces[Random.Range(0, localHidingPlaces.Length)];
        }

        /// <summary>
        /// Получить первое укрытие
        /// </summary>
        /// <returns></returns>
        public Vector2 GetFirstHidingPlace()
        {
            return (Vector2)objectTransform.position + localHidingPlaces[0];
        }
    }
}
