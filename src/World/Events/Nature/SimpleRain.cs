/*
 * Cycles between dry pauses and rain showers. Update starts Countdown, which waits timeLeft real
 * seconds and then starts Raining. Raining plays the rain particles and sound for rainTimeLeft
 * seconds, optionally runs Lightning, fades out, and rolls both timers for the next cycle before
 * clearing isRain. Both counters fall each second and are saved, so a save taken during a shower
 * has timeLeft at 0 and loads straight back into rain for the remaining time. The pause is
 * measured in days from DayNightSwitcher, whose Instance must exist when the timers are rolled.
 */
using UnityEngine;
using CustomEngine;
using CuriousAttributes;
using System.Collections;
using System.Collections.Generic;
using SaveLoadEngine;
using World.Nature;

namespace World.Events.Nature
{
    public class SimpleRain : MonoBehaviour, ISaveable
    {
        [SerializeField] private ParticleSystem[] rainParticleSystems;
        [SerializeField] private Lightning lightning;
        [SerializeField] private AudioSource audioSource;

        [SerializeField] private bool randomizeLightnings;

        [SerializeField] [Min(0)] private float minDaysPause = 4f;
        [SerializeField] [Min(0)] private float maxDaysPause = 6;

        [SerializeField] [Min(0)] private int minRainTime = 20;
        [SerializeField] [DisplayOnly] private int maxRainTime = 120;

        private int timeLeft;
        private int rainTimeLeft;

        private bool isRain;

        private void Update()
        {
            if (isRain == false)
            {
                isRain = true;

                StartCoroutine(Countdown());
            }
        }

        private IEnumerator Countdown()
        {
            int time = timeLeft;
            for (int i = 0; i < time; i++)
            {
                timeLeft--;
                yield return new WaitForSecondsRealtime(1f);
            }

            timeLeft = 0;

            StartCoroutine(Raining());
        }

        private IEnumerator Raining()
        {
            audioSource.volume = 1;
            audioSource.Play();

            // Without randomizeLightnings, lightning always runs; with it, a roll of 0 to 100 must
            // reach 50 or more, which is 51 chances in 101.
            int lightningChance = 100;

            if (randomizeLightnings)
            {
                lightningChance = UnityEngine.Random.Range(0, 101);
            }

            if (lightningChance >= 50)
            {
                lightning.StartWork();
            }

            for (int i = 0; i < rainParticleSystems.Length; i++)
            {
                var pstemMain = rainParticleSystems[i].main;
                // Loop is switched on while it rains and off afterwards, so the systems finish
                // their current cycle instead of stopping abruptly.
                pstemMain.loop = true;
                rainParticleSystems[i].Play();
            }

            int time = rainTimeLeft;
            for (int i = 0; i < time; i++)
            {
                rainTimeLeft--;
                yield return new WaitForSecondsRealtime(1f);
            }
            rainTimeLeft = 0;

            for (int i = 0; i < 100; i++)
            {
                // 100 steps of 0.01, each after 0.02 real seconds, take the volume from 1 to about
                // 0 in two seconds.
                audioSource.volume -= 0.01f;
                yield return new WaitForSecondsRealtime(0.02f);
            }
            audioSource.Stop();

            lightning.StopWork();

            for (int i = 0; i < rainParticleSystems.Length; i++)
            {
                var pstemMain = rainParticleSystems[i].main;
                pstemMain.loop = false;
            }

            int dayTime = DayNightSwitcher.Instance.DayDuration;
            // With a 300-second day and the default 4 to 6 days, the pause is drawn from 1200 to
            // 1800 seconds.
            timeLeft = UnityEngine.Random.Range((int)(minDaysPause * dayTime), (int)(maxDaysPause * dayTime) + 1);
            // The integer Range excludes its upper bound, so with the defaults a shower lasts 20
            // to 119 seconds.
            rainTimeLeft = UnityEngine.Random.Range(minRainTime, maxRainTime);

            isRain = false;
        }

        #region Saving
        public string GetUniqueID()
        {
            return "simrain";
        }

        public Dictionary<string, object> GetData()
        {
            var rainData = new Dictionary<string, object>();
            rainData.Add("timeleft", timeLeft);
            rainData.Add("raintimeleft", rainTimeLeft);
            return rainData;
        }

        public void SetupLoadedData(DataContainer dataContainer)
        {
            int dayTime = DayNightSwitcher.Instance.DayDuration;
            timeLeft = (int)dataContainer.GetData("timeleft", UnityEngine.Random.Range((int)(minDaysPause * dayTime), (int)(maxDaysPause * dayTime) + 1));
            rainTimeLeft = (int)dataContainer.GetData("raintimeleft", UnityEngine.Random.Range(minRainTime, maxRainTime));
        }

        public void SetupDefaultData()
        {
            int dayTime = DayNightSwitcher.Instance.DayDuration;
            timeLeft = UnityEngine.Random.Range((int)(minDaysPause * dayTime), (int)(maxDaysPause * dayTime) + 1);
            rainTimeLeft = UnityEngine.Random.Range(minRainTime, maxRainTime);
        }
        #endregion
    }
}
