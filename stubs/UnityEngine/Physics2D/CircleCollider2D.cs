// Stand-in for the Unity engine: a circle collider (radius 0.5 unless set).
using System;

namespace UnityEngine
{
    public class CircleCollider2D : Collider2D
    {
        [SerializeField] private float m_Radius = 0.5f;

        public float radius
        {
            get => m_Radius;
            set => m_Radius = value;
        }

        /// <summary>The radius in the world: scaled by the larger of the x and y scales.</summary>
        internal float WorldRadius
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return Math.Abs(m_Radius) * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            }
        }

        internal override void GetWorldBounds(out Vector2 min, out Vector2 max)
        {
            float r = WorldRadius;
            Vector2 c = WorldCenter;
            min = new Vector2(c.x - r, c.y - r);
            max = new Vector2(c.x + r, c.y + r);
        }

        internal override bool ContainsPoint(Vector2 point)
        {
            float r = WorldRadius;
            return (point - WorldCenter).sqrMagnitude <= r * r;
        }

        internal override float RayDistance(Vector2 origin, Vector2 direction)
        {
            if (ContainsPoint(origin)) return 0f;
            Vector2 c = WorldCenter;
            float r = WorldRadius;
            // |origin + t * direction - c|^2 = r^2 with a unit direction.
            Vector2 m = origin - c;
            float b = Vector2.Dot(m, direction);
            float cc = m.sqrMagnitude - r * r;
            float disc = b * b - cc;
            if (disc < 0f) return -1f;
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0f) return -1f;
            return t;
        }
    }
}
