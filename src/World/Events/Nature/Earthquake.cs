/*
 * Runs an endless cycle of earthquakes. Update starts a real-time countdown of timeLeft seconds,
 * the countdown starts Quake, and Quake ends by rolling a new pause and clearing isQuake so the
 * next Update begins the following cycle. Registered EarthquakeTarget components receive damage
 * once per second while a quake lasts. timeLeft is the only saved state and it falls every second,
 * so a save restores the remaining pause rather than a new one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SaveLoadEngine;
using CameraEngine;
using CustomEngine;

namespace World.Events.Nature
{
    [AddComponentMenu("World/Game events/Nature/Eartquake")]
    public class Earthquake : MonoBehaviour, ISaveable
    {
        /// <summary>
        /// Set in OnEnable; EarthquakeTarget reads it in Start and OnDestroy to register and
        /// unregister itself.
        /// </summary>
        private static Earthquake instance;

        [SerializeField] private CameraController cameraController;

        [SerializeField] private AudioSource audioSource;

        [SerializeField] [Min(0)] private int minPauseTime = 980;
        [SerializeField] [Min(0)] private int maxPauseTime = 1500;

        [SerializeField] [Min(0)] private float minQuakeTime = 20;

        private bool isQuake;

        private List<EarthquakeTarget> earthquakeTargets = new List<EarthquakeTarget>();

        private int timeLeft;

        public static Earthquake Instance
        {
            get => instance;
        }

        private void OnEnable()
        {
            instance = this;
        }

        private void Update()
        {
            if (isQuake == false)
            {
                isQuake = true;

                StartCoroutine(Countdown());
            }
        }

        public void AddEarthquakeTarget(EarthquakeTarget target)
        {
            earthquakeTargets.Add(target);
        }

        public void RemoveEarthquakeTarget(EarthquakeTarget target)
        {
            earthquakeTargets.Remove(target);
        }

        private IEnumerator Countdown()
        {
            // The loop bound is copied so timeLeft can fall each second for saving; when timeLeft
            // is 0 the quake starts at once.
            int time = timeLeft;
            for (int i = 0; i < time; i++)
            {
                timeLeft--;
                yield return new WaitForSecondsRealtime(1f);
            }

            timeLeft = 0;

            StartCoroutine(Quake());
        }

        private IEnumerator Quake()
        {
            int value = CalculateRandomQuakeValue();

            // For a value of 3 the shake intensity is 3 / 2 + 10 = 11.5.
            float cameraShackingIntesity = value / 2f + 10;
            cameraController.StartShacking(cameraShackingIntesity);

            audioSource.volume = 1;
            audioSource.Play();

            // The quake lasts minQuakeTime + value scaled seconds. With the defaults and a value
            // of 3 that is 23 ticks of 30 / 23 ≈ 1.3 damage, so the total comes to value * 10.
            for (int i = 0; i < minQuakeTime + value; i++)
            {
                for (int j = 0; j < earthquakeTargets.Count; j++)
                {
                    earthquakeTargets[j].AddEartquakeDamage((value * 10) / (minQuakeTime + value));
                }
                yield return new WaitForSeconds(1f);
            }

            // Fades the sound out in 100 steps of 0.02 seconds, about two seconds in all.
            for (int i = 0; i < 100; i++)
            {
                audioSource.volume = 1 - i / 100f;
                yield return new WaitForSeconds(0.02f);
            }
            audioSource.Stop();
            cameraController.StopShacking();


            // The integer Range excludes its upper bound, so the +1 lets maxPauseTime itself be
            // drawn.
            timeLeft = UnityEngine.Random.Range(minPauseTime, maxPauseTime + 1);
            isQuake = false;
        }

        private int CalculateRandomQuakeValue()
        {
            // Maps a roll of 1 to 100 onto bands that shrink by roughly 10 percent each step: 78
            // to 100 gives 1, 59 to 78 gives 2, 42 to 59 gives 3. A roll of 50 therefore returns
            // 3, and smaller rolls give larger values and stronger quakes.
            int value = UnityEngine.Random.Range(1, 101);
            int maxNumber = 100;
            int segment = 22;
            for (int i = 0; i < 10; i++)
            {
                if (value <= maxNumber && value >= maxNumber - segment)
                {
                    return i + 1;
                }
                maxNumber -= segment;
                segment = (int)(segment * 0.9f);
            }
            return 10;
        }


        #region Saving
        public string GetUniqueID()
        {
            return "eartqu";
        }

        public Dictionary<string, object> GetData()
        {
            var earthquakeData = new Dictionary<string, object>();
            earthquakeData.Add("time", timeLeft);
            return earthquakeData;
        }

        public void SetupLoadedData(DataContainer dataContainer)
        {
            timeLeft = (int)dataContainer.GetData("time", UnityEngine.Random.Range(minPauseTime, maxPauseTime + 1));
        }

        public void SetupDefaultData()
        {
            timeLeft = UnityEngine.Random.Range(minPauseTime, maxPauseTime + 1);
        }
        #endregion
    }
}
