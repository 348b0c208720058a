/*
 * Plays a looping ambience chosen by time of day. At start it picks a random day or night clip of
 * the current sector's location and plays it at once. It then listens for day and night changes,
 * picks a random clip from the matching set, and fades to it if it differs from the clip now
 * playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using World;
using World.Nature;

namespace SoundsEngine
{
	/// <summary>
	/// System that plays ambient sounds depends on current time.
	/// </summary>
	public class EnvironmentSoundsSystem : MonoBehaviour
	{
		/// <summary>
		/// Audio source that plays sounds.
		/// </summary>
		[SerializeField]
		private AudioSource audioSource;

		/// <summary>
		/// Current location.
		/// </summary>
		[SerializeField]
		private SectorController sectorController;

		/// <summary>
		/// Day and night switcher.
		/// </summary>
		[SerializeField]
		private DayNightSwitcher dayNightSwitcher;

		private void Start()
		{
			AudioClip[] sounds;
			if(dayNightSwitcher.IsDay)
			{
				sounds = sectorController.GetCurrentLocation().DayEnvironmentSounds;
			}
			else
			{
				sounds = sectorController.GetCurrentLocation().NightEnvironmentSounds;
			}

			// Random.Range with int arguments excludes the upper bound, so the index runs from 0
			// to Length minus 1. The array must not be empty.
			SetSound(sounds[Random.Range(0, sounds.Length)]);

			// The listeners are registered only after the first clip is set, so a change fired
			// earlier is not handled here.
			dayNightSwitcher.AddOnNightStartedListener(OnNightStarted);
			dayNightSwitcher.AddOnDayStartedListener(OnDayStarted);
		}

		/// <summary>
		/// Calls when night will start.
		/// </summary>
		private void OnNightStarted()
		{
			AudioClip[] sounds = sectorController.GetCurrentLocation().NightEnvironmentSounds;
			AudioClip clip = sounds[Random.Range(0, sounds.Length)];
			// If the random pick equals the current clip, nothing happens and the current clip
			// keeps playing.
			if (clip != audioSource.clip)
			{
				SetSoundWithSmoothTransition(clip);
			}
		}

		/// <summary>
		/// Calls when day will start.
		/// </summary>
		private void OnDayStarted()
		{
			AudioClip[] sounds = sectorController.GetCurrentLocation().DayEnvironmentSounds;
			AudioClip clip = sounds[Random.Range(0, sounds.Length)];
			if(clip!=audioSource.clip)
			{
				SetSoundWithSmoothTransition(clip);
			}
		}

		/// <summary>
		/// Set environment sound.
		/// </summary>
		/// <param name="clip"></param>
		private void SetSound(AudioClip clip)
		{
			// Stopping first means the new clip always starts from its beginning.
			audioSource.Stop();
			audioSource.clip = clip;
			audioSource.Play();
		}

		/// <summary>
		/// Set environment sound without hard transition.
		/// </summary>
		/// <param name="clip"></param>
		private void SetSoundWithSmoothTransition(AudioClip clip)
		{
			StartCoroutine(TransitClip(clip));
		}

		/// <summary>
		/// Coroutine that transit from one environment sound to another.
		/// </summary>
		/// <param name="clip"></param>
		/// <returns></returns>
		private IEnumerator TransitClip(AudioClip clip)
		{
			// Fades out in 100 steps of 0.01 from volume 1. The starting volume is always 1,
			// whatever the current volume is.
			for (int i = 0; i < 100; i++)
			{
				audioSource.volume = 1f - (i / 100f);
				// Realtime waits ignore Time.timeScale, so the fade runs even while the game is
				// paused. Each wait takes at least 0.01 s, so each fade lasts at least about one
				// second.
				yield return new WaitForSecondsRealtime(0.01f);
			}

			audioSource.volume = 0;
			audioSource.Stop();
			audioSource.clip = clip;
			audioSource.Play();

			for (int i = 0; i < 100; i++)
			{
				// Volume rises from 0 to 0.99 in steps of 0.01.
				audioSource.volume = i / 100f;
				yield return new WaitForSecondsRealtime(0.01f);
			}
		}
	}
}
