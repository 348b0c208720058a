// Stand-in for the Unity engine: plays clips silently. It keeps what plays and for how long:
// isPlaying holds from Play until Stop, until a non-looping clip's length has passed (in real
// time), or until the source is disabled or its GameObject deactivated. With playOnAwake it
// plays its clip whenever it becomes enabled.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Loop;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_PlayOnAwake = true;

        private bool playing;
        private float playStartTime;

        public AudioClip clip
        {
            get => m_Clip;
            set => m_Clip = value;
        }

        public bool loop
        {
            get => m_Loop;
            set => m_Loop = value;
        }

        /// <summary>0 to 1.</summary>
        public float volume
        {
            get => m_Volume;
            set => m_Volume = Mathf.Clamp01(value);
        }

        public bool playOnAwake
        {
            get => m_PlayOnAwake;
            set => m_PlayOnAwake = value;
        }

        public bool isPlaying
        {
            get
            {
                if (!playing) return false;
                if (m_Clip == null || !enabled || !gameObject.activeInHierarchy)
                {
                    playing = false;
                    return false;
                }
                if (!m_Loop && Time.realtimeSinceStartup - playStartTime >= m_Clip.length)
                {
                    playing = false;
                    return false;
                }
                return true;
            }
        }

        /// <summary>Plays the clip from its start; nothing without a clip or while disabled.</summary>
        public void Play()
        {
            if (m_Clip == null || !enabled || !gameObject.activeInHierarchy) return;
            playing = true;
            playStartTime = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            playing = false;
        }

        private void OnEnable()
        {
            if (m_PlayOnAwake) Play();
        }

        private void OnDisable()
        {
            playing = false;
        }
    }
}
