/*
 * Runs a repeating day, evening, night and morning cycle as coroutines. Update starts one phase
 * whenever wasStarted is false. Each phase clears wasStarted when it ends, and Update then picks
 * the next phase from isDay and passedTime, flipping isDay and zeroing passedTime at each
 * boundary. Day and Night count passedTime in real seconds, while Evening and Morning fade the sun
 * light between 0 and MAX_INTESITY. passedTime and isDay are saved, so a loaded game resumes the
 * current phase with its elapsed time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SaveLoadEngine;

namespace World.Nature
{
    public class DayNightSwitcher : MonoBehaviour, ISaveable
    {
        public const float MAX_INTESITY = 1;
        public delegate void OnNightStartedDelegate();
        public delegate void OnDayStartedDelegate();

        /// <summary>
        /// Set in OnEnable; SimpleRain reads DayDuration through Instance.
        /// </summary>
        private static DayNightSwitcher dayNightSwitcher;

        [SerializeField] private Light SunLight;

        [SerializeField] [Min(1f)] private float morningEveningDuration = 30;

        [SerializeField] [Min(5)] private int dayDuration;
        [SerializeField] [Min(0.1f)] private float NightDurationProcent = 0.6f;
        private int passedTime;
        private bool isDay = true;

        private bool wasStarted;

        public static DayNightSwitcher Instance
        {
            get => dayNightSwitcher;
        }

        private void OnEnable()
        {
            dayNightSwitcher = this;
        }

        private event OnNightStartedDelegate OnNightStarted;

        public void AddOnNightStartedListener(OnNightStartedDelegate onNightStartedDelegate)
        {
            OnNightStarted += onNightStartedDelegate;
        }

        public void RemoveOnNightStartedListener(OnNightStartedDelegate onNightStartedDelegate)
        {
            OnNightStarted -= onNightStartedDelegate;
        }

        private event OnDayStartedDelegate OnDayStarted;

        public void AddOnDayStartedListener(OnDayStartedDelegate onNightStartedDelegate)
        {
            OnDayStarted += onNightStartedDelegate;
        }

        public void RemoveOnDayStartedListener(OnDayStartedDelegate onNightStartedDelegate)
        {
            OnDayStarted -= onNightStartedDelegate;
        }

        public float SunIntesity
        {
            get => SunLight.intensity;
        }

        public int DayDuration
        {
            get => dayDuration;
        }

        public int NightDuration
        {
            // For a 300-second day and the default 0.6, night lasts 180 seconds; the cast drops
            // any fraction.
            get => (int)(DayDuration * NightDurationProcent);
        }

        public bool IsDay
        {
            get => isDay;
        }

        private void Update()
        {
            if (wasStarted == false)
            {
                wasStarted = true;

                if (isDay)
                {
                    // A finished day flips to night and fades the light down; a day still in
                    // progress, including one resumed from a save, keeps counting.
                    if (passedTime >= DayDuration)
                    {
                        passedTime = 0;
                        isDay = false;
                        StartCoroutine(Evening());
                    }
                    else
                    {
                        StartCoroutine(Day());
                    }
                }
                else
                {
                    if (passedTime >= NightDuration)
                    {
                        passedTime = 0;
                        isDay = true;
                        StartCoroutine(Morning());
                    }
                    else
                    {
                        StartCoroutine(Night());
                    }
                }
            }
        }

        private IEnumerator Day()
        {
            // Raised every time a Day phase starts, so a game loaded in mid-day raises it again.
            OnDayStarted?.Invoke();

            // Counting only the remaining seconds lets a resumed day end at DayDuration rather
            // than run its full length again.
            int ticks = DayDuration - passedTime;
            for (int i = 0; i < ticks; i++)
            {
                passedTime++;
                yield return new WaitForSecondsRealtime(1);
            }
            wasStarted = false;
        }

        private IEnumerator Evening()
        {
            // Runs 300 steps of MAX_INTESITY / 300, each after morningEveningDuration / 300
            // seconds; with the default 30 the fade takes 30 seconds in 0.1-second steps.
            for (int i = 0; i < 300; i++)
            {
                SunLight.intensity -= MAX_INTESITY / 300;

                yield return new WaitForSecondsRealtime(morningEveningDuration / 300);
            }

            // Sets the exact end value so float rounding over 300 subtractions doesn't leave a
            // small remainder.
            SunLight.intensity = 0;
            wasStarted = false;
        }

        private IEnumerator Night()
        {
            // Raised only at the start of a fresh night, so resuming a loaded night with time
            // already passed doesn't raise it again.
            if (passedTime == 0)
            {
                OnNightStarted?.Invoke();
            }

            int ticks = NightDuration - passedTime;
            for (int i = 0; i < ticks; i++)
            {
                passedTime++;
                yield return new WaitForSecondsRealtime(1);
            }
            wasStarted = false;
        }

        private IEnumerator Morning()
        {
            for (int i = 0; i < 300; i++)
            {
                SunLight.intensity += MAX_INTESITY / 300;

                yield return new WaitForSecondsRealtime(morningEveningDuration / 300);
            }

            SunLight.intensity = MAX_INTESITY;
            wasStarted = false;
        }


        #region Saving
        public string GetUniqueID()
        {
            return "daynight";
        }

        public Dictionary<string, object> GetData()
        {
            var data = new Dictionary<string, object>();
            data.Add("time", passedTime);
            data.Add("isday", isDay);
            return data;
        }

        public void SetupLoadedData(DataContainer dataContainer)
        {
            // A save taken during the evening fade holds isDay false and passedTime 0, so it loads
            // straight into night with the light at 0. A save taken during the morning fade loads
            // into day at full light.
            passedTime = (int)dataContainer.GetData("time", 0);
            isDay = (bool)dataContainer.GetData("isday", true);

            if (isDay)
            {
                SunLight.intensity = MAX_INTESITY;
            }
            else
            {
                SunLight.intensity = 0;
            }
        }

        public void SetupDefaultData()
        {
            passedTime = 0;
            isDay = true;
            SunLight.intensity = MAX_INTESITY;
        }
        #endregion
    }
}
