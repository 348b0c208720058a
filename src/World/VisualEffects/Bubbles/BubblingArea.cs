using CustomEngine;
using UnityEngine;

namespace World.VisualEffects.Bubbles
{
    /// <summary>
    /// Класс, описывающий область, в которой спавнятся пузыри
    /// </summary>
    [AddComponentMenu("World/Visual effects/Bubbling area")]
    public class BubblingArea : MonoBehaviour
    {
        /// <summary>
        /// Трансформ объекта
        /// </summary>
        [SerializeField]
        private Transform mytransform;

        /// <summary>
        /// Зоны
        /// </summary>
        [SerializeField]
        private AreasData areasData;

        /// <summary>
        /// Пузыри
        /// </summary>
        [SerializeField]
        private GameObject[] bubblesPrefabs;

        /// <summary>
        /// Минимальное количество пузырей в зоне
        /// </summary>
        [SerializeField]
        [Min(0)]
        private int minBubblesAmountinZone;

        /// <summary>
        /// Максимальное количество пузырей в зоне
        /// </summary>
        [SerializeField]
        [Min(0)]
        private int maxBubblesAmountinZone;

        /// <summary>
        /// Старт
        /// </summary>
        private void Start()
        {
            int amount = Random.Range(minBubblesAmountinZone, maxBubblesAmountinZone + 1);
            for (int i = 0; i < areasData.Areas.Length; i++)
            {
                for (int j = 0; j < amount; j++)
                {
                    SpawnBubble(areasData.Areas[i]);
                }
            }
        }

        /// <summary>
        /// Заспавнить объект
        /// </summary>
        private void SpawnBubble(Zone zone)
        {
            Vector3 randomPoint = zone.GetRandomPoint();
            Instantiate(bubblesPrefabs[Random.Range(0, bubblesPrefabs.Length)], mytransform.position + randomPoint, Quaternion.identity);
        }
    }
}
