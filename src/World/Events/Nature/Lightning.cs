/*
 * Plays lightning strikes at random intervals after StartWork has been called. Update launches one
 * Invoking coroutine at a time, and StopWork cancels it.
 */
using UnityEngine;
using System.Collections;
using CustomEngine;

namespace World.Events.Nature
{
    public class Lightning : MonoBehaviour
    {
        [SerializeField] private Transform relatedPoint;
        [SerializeField] private Transform lightning;
        [SerializeField] private ParticleSystem lightningSystem;
        [SerializeField] private AudioSource audioSource;

        [SerializeField] [Min(0)] private float minPauseTime = 10;
        [SerializeField] [Min(0)] private float maxPauseTime = 20;

        [SerializeField] [Min(0)] private float lightningSoundPause = 0.5f;

        [SerializeField] private float minXPosition;
        [SerializeField] private float maxXPosition;

        private bool isInvoke;

        private bool isWorking;

        private void Update()
        {
            if (isWorking)
            {
                if (isInvoke == false)
                {
                    isInvoke = true;
                    StartCoroutine(Invoking());
                }
            }
        }

        public void StartWork()
        {
            isWorking = true;
        }

        public void StopWork()
        {
            isWorking = false;
            // Clearing isInvoke together with StopAllCoroutines lets the next StartWork begin a
            // fresh wait instead of staying blocked by a cancelled cycle.
            isInvoke = false;
            StopAllCoroutines();
        }

        private IEnumerator Invoking()
        {
            yield return new WaitForSecondsRealtime(Random.Range(minPauseTime, maxPauseTime));

            // Rechecked after the wait, so a strike only happens while work is still switched on.
            if (isWorking)
            {
                // The strike is placed at the reference point's height, shifted sideways by a
                // random offset between minXPosition and maxXPosition.
                lightning.position = new Vector2(relatedPoint.position.x + Random.Range(minXPosition, maxXPosition), relatedPoint.position.y);
                lightningSystem.Play();

                // The sound follows the flash after lightningSoundPause real seconds.
                yield return new WaitForSecondsRealtime(lightningSoundPause);

                audioSource.Play();
            }

            isInvoke = false;
        }
    }
}
