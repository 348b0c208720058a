// Stand-in for the Unity engine: a component that can be enabled and disabled. The loop keeps its
// life-cycle state here: Awake once when its GameObject first becomes active in the scene,
// OnEnable/OnDisable as it becomes active-and-enabled or stops being so, Start once before its
// first Update (see Lifecycle).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        internal bool awoken;        // Awake has run
        internal bool enabledCalled; // OnEnable has run and OnDisable not since: it is live and enabled
        internal bool started;       // Start has run
        internal bool startQueued;   // waiting in the loop's Start queue
        private MessageSet messages;

        internal MessageSet Messages => messages ??= MessageSet.For(GetType());

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (gameObject != null && !destroyed) Lifecycle.Refresh(this);
            }
        }
    }
}
