/*
 * Raises OnDetected with the game object of each collider that enters its trigger, without
 * filtering, so listeners decide which objects matter.
 */
using UnityEngine;

namespace World.Mobs.DetectionEngine
{
    [AddComponentMenu("World/Object detector")]
    public class ObjectDetector : MonoBehaviour
    {
        public delegate void OnObjectDetectedDelegate(GameObject someobject);

        private event OnObjectDetectedDelegate OnDetected;

        /// <summary>
        /// Добавить слушателя в ивент OnDetected
        /// </summary>
        /// <param name="listener">Слушатель</param>
        public void AddListener(OnObjectDetectedDelegate listener)
        {
            OnDetected += listener;
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            OnDetected?.Invoke(collision.gameObject);
        }
    }
}
