/*
 * Plays footstep sound while the animator is in the walk state. The clip comes from the
 * highest-priority SoundSurface trigger the player is inside. Surfaces are kept in a list sorted
 * by descending priority as triggers are entered and left, and the first entry decides the clip.
 */
using SoundsEngine;
using System.Collections.Generic;
using UnityEngine;

namespace PlayerSystems
{
    public class StepsSoundSystem : MonoBehaviour
    {
        [SerializeField] private AudioSource stepsAudioSource;
        [SerializeField] private PlayerAnimator playerAnimator;
        /// <summary>
        /// Records whether steps should be playing. It stays true while walking even when no clip
        /// is set, so a clip assigned later starts at once.
        /// </summary>
        private bool isPlayingSound;

        private List<SoundSurface> currentSurfaces = new List<SoundSurface>();

        void Update()
        {
            if(playerAnimator.Animation == PlayerAnimator.Animation_State.Walk)
            {
                if(!isPlayingSound)
                {
                    isPlayingSound = true;
                    stepsAudioSource.Play();
                }
            }
            else
            {
                if(isPlayingSound)
                {
                    isPlayingSound = false;
                    stepsAudioSource.Stop();
                }
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            SoundSurface surface = collision.gameObject.GetComponent<SoundSurface>();
            if(surface != null)
            {
                if(currentSurfaces.Count > 0)
                {
                    bool inserted = false;
                    for (int i = 0; i < currentSurfaces.Count; i++)
                    {
                        // A new surface goes before the first one of equal or lower priority, so
                        // the newest wins among equals. For example, [5, 3] plus a new 3 becomes
                        // [5, 3new, 3old], while a new 7 goes to the front and changes the clip.
                        if (surface.Priority >= currentSurfaces[i].Priority)
                        {
                            currentSurfaces.Insert(i, surface);
                            inserted = true;
                            break;
                        }
                    }
                    if (!inserted)
                        currentSurfaces.Add(surface);
                }
                else
                    currentSurfaces.Add(surface);
                SetupStepsSound(currentSurfaces[0].StepsSound);
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            SoundSurface surface = collision.gameObject.GetComponent<SoundSurface>();
            if(surface != null)
            {
                // Remove drops one occurrence. The clip then falls back to the next highest
                // surface, or to none.
                currentSurfaces.Remove(surface);
                if(currentSurfaces.Count > 0)
                    SetupStepsSound(currentSurfaces[0].StepsSound);
                else
                    SetupStepsSound(null);
            }
        }


        private void SetupStepsSound(AudioClip clip)
        {
            // Keeping the same clip avoids restarting a sound that is already playing.
            if (clip == stepsAudioSource.clip)
                return;

            if (clip == null)
            {
                stepsAudioSource.Stop();
                stepsAudioSource.clip = null;
            }
            else
            {
                stepsAudioSource.Stop();
                stepsAudioSource.clip = clip;
                if(isPlayingSound)
                    stepsAudioSource.Play();
            }
        }
    }
}
