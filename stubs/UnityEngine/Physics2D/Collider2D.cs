// Stand-in for the Unity engine: the base of the 2D colliders. Shapes are axis-aligned, placed at
// the offset in the transform's space (so a turning transform carries it round), and scaled by the
// transform's lossyScale.
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        private static long nextPhysicsId;

        [SerializeField] private bool m_IsTrigger;
        [SerializeField] private Vector2 m_Offset;

        // Creation order: a stable order for pairs and for messages.
        internal readonly long physicsId = System.Threading.Interlocked.Increment(ref nextPhysicsId);

        public bool isTrigger
        {
            get => m_IsTrigger;
            set => m_IsTrigger = value;
        }

        public Vector2 offset
        {
            get => m_Offset;
            set => m_Offset = value;
        }

        /// <summary>The Rigidbody2D on this GameObject or the nearest parent that has one; null if none.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                Transform t = transform;
                while (t != null)
                {
                    Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                    t = t.parent;
                }
                return null;
            }
        }

        /// <summary>The shape's centre in the world.</summary>
        internal Vector2 WorldCenter => transform.TransformPoint(m_Offset);

        /// <summary>Enabled and on a GameObject that is active in the hierarchy.</summary>
        internal bool IsLive => this != null && enabled && gameObject.activeInHierarchy;

        /// <summary>The world box around the shape: min corner and max corner.</summary>
        internal abstract void GetWorldBounds(out Vector2 min, out Vector2 max);

        /// <summary>Whether the point lies inside the shape (the border included).</summary>
        internal abstract bool ContainsPoint(Vector2 point);

        /// <summary>
        /// Where a ray from origin along the unit direction first meets the shape, as a distance
        /// along the ray (0 when the origin is inside), or a negative value when it never does.
        /// </summary>
        internal abstract float RayDistance(Vector2 origin, Vector2 direction);

        /// <summary>Whether the two shapes share an area (merely touching borders do not overlap).</summary>
        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
            {
                float r = ca.WorldRadius + cb.WorldRadius;
                return (ca.WorldCenter - cb.WorldCenter).sqrMagnitude < r * r;
            }
            if (a is CircleCollider2D c1) return CircleBoxOverlap(c1, b);
            if (b is CircleCollider2D c2) return CircleBoxOverlap(c2, a);
            a.GetWorldBounds(out Vector2 amin, out Vector2 amax);
            b.GetWorldBounds(out Vector2 bmin, out Vector2 bmax);
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y;
        }

        private static bool CircleBoxOverlap(CircleCollider2D circle, Collider2D box)
        {
            box.GetWorldBounds(out Vector2 min, out Vector2 max);
            Vector2 c = circle.WorldCenter;
            float r = circle.WorldRadius;
            float nx = Mathf.Clamp(c.x, min.x, max.x);
            float ny = Mathf.Clamp(c.y, min.y, max.y);
            float dx = c.x - nx, dy = c.y - ny;
            return dx * dx + dy * dy < r * r;
        }
    }
}
