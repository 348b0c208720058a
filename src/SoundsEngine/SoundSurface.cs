/*
 * Holds a steps clip and an integer priority set in the inspector, and exposes both read-only.
 */
using UnityEngine;

namespace SoundsEngine
{
	[AddComponentMenu("Sound/Sound surface")]
	public class SoundSurface : MonoBehaviour
	{
		[SerializeField]
		private AudioClip stepsSound;
		public AudioClip StepsSound { get { return stepsSound; } }

		[SerializeField]
		private int priority;
		public int Priority { get { return priority; } }
	}
}
