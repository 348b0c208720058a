/*
 * Sets a Light's intensity every frame from an on/off flag and, optionally, from the sun. When
 * off, the light gets 0. When on, it gets the configured intensity, dimmed as DayNightSwitcher
 * reports more sun.
 */
using World.Nature;
using UnityEngine;

namespace Lightning
{
    [AddComponentMenu("Light/Light source handler")]
    public class LightSourceHandler : MonoBehaviour
    {
        [SerializeField]
        private Light source;
        [SerializeField, Min(0)]
        private float intensity = 1;
        [SerializeField]
        private bool dependOnSun = true;
        [SerializeField]
        private bool isTurnedOn = true;

        public Light Source
        {
            get
            {
                return source;
            }
        }

        public float Instensity
        {
            get
            {
                return intensity;
            }
        }

        void Update()
        {
            if (isTurnedOn)
            {
                if(dependOnSun)
                {
                    // Equals intensity * (1 - SunIntesity). With intensity 2 and SunIntesity 0.75
                    // the light gets 0.5, and at SunIntesity 1 it goes dark.
                    source.intensity = intensity - intensity / DayNightSwitcher.MAX_INTESITY * DayNightSwitcher.Instance.SunIntesity;
                }
                else
                {
                    source.intensity = intensity;
                }
            }
            else
                source.intensity = 0;
        }

        /// <summary>
        /// Takes effect on the next Update, as does TurnOff.
        /// </summary>
        public void TurnOn()
        {
            isTurnedOn = true;
        }
        public void TurnOff()
        {
            isTurnedOn = false;
        }
    }
}
