// Stand-in for the Unity engine: an axis-aligned box collider (size 1 x 1 unless set).
using System;

namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_Size = new Vector2(1f, 1f);

        public Vector2 size
        {
            get => m_Size;
            set => m_Size = value;
        }

        /// <summary>
        /// The box here stays axis-aligned whatever the transform's rotation, unlike Unity, whose
        /// BoxCollider2D turns with its transform, so a rotated box gives different bounds, point
        /// tests and ray hits than in the engine.
        /// </summary>
        internal override void GetWorldBounds(out Vector2 min, out Vector2 max)
        {
            Vector3 scale = transform.lossyScale;
            float hx = Math.Abs(m_Size.x * scale.x) / 2f;
            float hy = Math.Abs(m_Size.y * scale.y) / 2f;
            Vector2 c = WorldCenter;
            min = new Vector2(c.x - hx, c.y - hy);
            max = new Vector2(c.x + hx, c.y + hy);
        }

        internal override bool ContainsPoint(Vector2 point)
        {
            GetWorldBounds(out Vector2 min, out Vector2 max);
            return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
        }

        internal override float RayDistance(Vector2 origin, Vector2 direction)
        {
            GetWorldBounds(out Vector2 min, out Vector2 max);
            if (ContainsPoint(origin)) return 0f;

            // Slabs: the ray is inside the box between the largest entry and the smallest exit.
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? origin.x : origin.y;
                float d = axis == 0 ? direction.x : direction.y;
                float lo = axis == 0 ? min.x : min.y;
                float hi = axis == 0 ? max.x : max.y;
                if (Math.Abs(d) < 1e-12f)
                {
                    if (o < lo || o > hi) return -1f;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > enter) enter = t1;
                if (t2 < exit) exit = t2;
            }
            if (enter > exit || exit < 0f || enter < 0f) return -1f;
            return enter;
        }
    }
}
