// Stand-in for the Unity engine: a particle system that emits nothing; it keeps whether it plays
// and its main module's settings.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField] private bool m_Loop = true;
        [SerializeField] private float m_Duration = 5f;

        private bool playing;
        private float playStartTime;

        /// <summary>A view of the system's main settings; writing through a copy changes the system.</summary>
        public MainModule main => new MainModule(this);

        /// <summary>Playing from Play until Stop; a system that does not loop stops after its duration.</summary>
        public bool isPlaying
        {
            get
            {
                if (!playing || !gameObject.activeInHierarchy) return false;
                if (!m_Loop && Time.time - playStartTime >= m_Duration)
                {
                    playing = false;
                    return false;
                }
                return true;
            }
        }

        public void Play()
        {
            playing = true;
            playStartTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool loop
            {
                get => system.m_Loop;
                set => system.m_Loop = value;
            }
        }
    }
}
