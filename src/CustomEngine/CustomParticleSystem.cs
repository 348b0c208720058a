/*
 * Emitter of particle objects, behind the worm's acid spit and the blowgun's smoke. From StartWork
 * to StopWork it instantiates its particle prefab at its own position once per emission interval
 * and sends each Particle along the emission direction, turned with the emitter about z and spread
 * by a random angle. The particles are not its children: they fly and expire on their own.
 */
using UnityEngine;

namespace CustomEngine
{
    [AddComponentMenu("CustomEngine/Custom particle system")]
    public class CustomParticleSystem : MonoBehaviour
    {
        [SerializeField] private GameObject particlePrefab;
        [SerializeField, Min(0.01f)] private float emissionInterval = 0.1f;
        /// <summary>
        /// Emission direction in the emitter's own space. The default, its left, faces the target
        /// when an attack turns the emitter to the target's angle plus 180 degrees.
        /// </summary>
        [SerializeField] private Vector2 localDirection = new Vector2(-1f, 0f);
        /// <summary>
        /// Largest random turn of a particle's direction, in degrees to either side.
        /// </summary>
        [SerializeField, Min(0f)] private float spreadAngle = 10f;

        private bool isWorking;
        private float timeToEmission;

        public void StartWork()
        {
            if (!isWorking)
            {
                isWorking = true;
                // The first particle comes out at once.
                timeToEmission = 0f;
            }
        }

        public void StopWork()
        {
            isWorking = false;
        }

        private void Update()
        {
            if (!isWorking || particlePrefab == null)
            {
                return;
            }
            timeToEmission -= Time.deltaTime;
            while (timeToEmission <= 0f)
            {
                Emit();
                timeToEmission += emissionInterval;
            }
        }

        private void Emit()
        {
            float angle = Mathf.Atan2(localDirection.y, localDirection.x) * Mathf.Rad2Deg
                + transform.rotation.eulerAngles.z
                + UnityEngine.Random.Range(-spreadAngle, spreadAngle);
            Vector2 direction = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
            GameObject newparticle = Instantiate(particlePrefab, transform.position, Quaternion.Euler(0f, 0f, angle));
            Particle particle = newparticle.GetComponent<Particle>();
            if (particle != null)
            {
                particle.SetDirection(direction);
            }
        }
    }
}
