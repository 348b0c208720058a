/*
 * Plays one clip at a time on its AudioSource. Each PlaySound call stops whatever is playing,
 * swaps the clip and starts it once, since looping is turned off at start.
 */
using UnityEngine;

namespace PlayerSystems
{
    public class SoundsSource : PlayerSystem
    {
        [SerializeField] private AudioSource audioSource;

        void Start()
        {
            audioSource.playOnAwake = false;
            audioSource.loop = false;
        }


        void Update()
        {

        }

        public void PlaySound(AudioClip clip)
        {
            audioSource.Stop();
            audioSource.clip = clip;
            audioSource.Play();
        }
    }
}
