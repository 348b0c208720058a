/*
 * Registers this object with any EnemyDetector whose trigger it enters, and unregisters it on
 * exit, passing the serialized transform together with itself. CanBeDetected is only stored here.
 * DetectionTransform is taken from this component's own transform on every OnEnable, so it is null
 * before the first enable.
 */
using UnityEngine;
using VitalStatsEngine;
using World.Mobs;
using World.Mobs.DetectionEngine;

namespace World
{
    /// <summary>
    /// Враг попадающий в зону действия обнаружения врагов противником
    /// </summary>
    [AddComponentMenu("World/Detectable enemy")]
    public class DetectableEnemy : MonoBehaviour
    {
        public const string PHYSICS_LAYER = "detectable enemy";

        [SerializeField]
        private Transform mytransform;

        private Transform detectionTransform;
        private bool canBeDetected = true;

        public Transform DetectionTransform
        {
            get
            {
                return detectionTransform;
            }
        }

        public bool CanBeDetected
        {
            get
            {
                return canBeDetected;
            }
            set
            {
                canBeDetected = value;
            }
        }

        private void OnEnable()
        {
            detectionTransform = transform;
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            EnemyDetector enemyDetector = collision.GetComponent<EnemyDetector>();
            if (enemyDetector != null)
            {
                // The detector receives mytransform, which may be a different transform from the
                // one carrying this component.
                enemyDetector.AddEnemy(mytransform, this);
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            EnemyDetector enemyDetector = collision.GetComponent<EnemyDetector>();
            if (enemyDetector != null)
            {
                enemyDetector.RemoveEnemy(mytransform, this);
            }
        }
    }
}
