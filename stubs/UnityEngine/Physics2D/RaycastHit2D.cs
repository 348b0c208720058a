// Stand-in for the Unity engine: what a 2D ray met; true when it met a collider.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        private Collider2D m_Collider;
        private float m_Distance;

        internal RaycastHit2D(Collider2D collider, float distance)
        {
            m_Collider = collider;
            m_Distance = distance;
        }

        public Collider2D collider => m_Collider;
        public float distance => m_Distance;
        public Transform transform => m_Collider != null ? m_Collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.m_Collider != null;
    }
}
