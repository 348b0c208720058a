// Stand-in for the Unity engine: 2D ray queries and the physics step (bodies move, trigger
// overlaps begin and end).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        // Trigger pairs that overlapped at the last step, in the order they began.
        private static readonly List<Pair> contacts = new List<Pair>();
        private static readonly HashSet<Pair> contactSet = new HashSet<Pair>();

        /// <summary>The nearest collider on the ray (distance 0 for one holding the origin), or a false hit.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance,
            int layerMask)
        {
            List<RaycastHit2D> hits = Cast(origin, direction, distance, layerMask);
            return hits.Count > 0 ? hits[0] : default;
        }

        /// <summary>Every collider on the ray, nearest first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance,
            int layerMask)
        {
            return Cast(origin, direction, distance, layerMask).ToArray();
        }

        private static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            var order = new List<long>();
            Vector2 dir = direction.normalized;
            if (float.IsNaN(distance) || distance < 0f) distance = 0f;
            foreach (Collider2D c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t;
                if (dir == Vector2.zero)
                {
                    // No direction: only a collider holding the origin is met.
                    if (!c.ContainsPoint(origin)) continue;
                    t = 0f;
                }
                else
                {
                    t = c.RayDistance(origin, dir);
                    if (t < 0f || t > distance) continue;
                }
                hits.Add(new RaycastHit2D(c, t));
                order.Add(c.physicsId);
            }
            // Nearest first; equal distances in creation order.
            var index = new int[hits.Count];
            for (int i = 0; i < index.Length; i++) index[i] = i;
            Array.Sort(index, (a, b) =>
            {
                int byDistance = hits[a].distance.CompareTo(hits[b].distance);
                return byDistance != 0 ? byDistance : order[a].CompareTo(order[b]);
            });
            var sorted = new List<RaycastHit2D>(hits.Count);
            foreach (int i in index) sorted.Add(hits[i]);
            return sorted;
        }

        /// <summary>Enabled colliders on scene objects that are active in the hierarchy.</summary>
        private static List<Collider2D> LiveColliders()
        {
            var result = new List<Collider2D>();
            foreach (GameObject go in EngineLoop.SceneObjects)
            {
                if (go == null || !go.activeInHierarchy) continue;
                foreach (Component component in go.components)
                {
                    if (component is Collider2D c && c != null && c.enabled) result.Add(c);
                }
            }
            return result;
        }

        /// <summary>
        /// One physics step, run by the loop after FixedUpdate: bodies move, then trigger overlaps
        /// that ended get OnTriggerExit2D and new ones OnTriggerEnter2D, on both sides.
        /// </summary>
        internal static void Step()
        {
            float dt = Time.deltaTime;
            var objects = new List<GameObject>(EngineLoop.SceneObjects);

            foreach (GameObject go in objects)
            {
                if (go == null || !go.activeInHierarchy) continue;
                foreach (Component component in go.components.ToArray())
                {
                    if (component is Rigidbody2D body && body != null) body.Simulate(dt);
                }
            }

            List<Pair> now = FindTriggerPairs();
            var nowSet = new HashSet<Pair>(now);

            var ended = new List<Pair>();
            foreach (Pair p in contacts)
            {
                if (!nowSet.Contains(p)) ended.Add(p);
            }
            var begun = new List<Pair>();
            foreach (Pair p in now)
            {
                if (!contactSet.Contains(p)) begun.Add(p);
            }

            foreach (Pair p in ended)
            {
                contactSet.Remove(p);
                contacts.Remove(p);
            }
            foreach (Pair p in ended)
            {
                Send(p.A, "OnTriggerExit2D", p.B);
                Send(p.B, "OnTriggerExit2D", p.A);
            }

            foreach (Pair p in begun)
            {
                // A message before this one may have turned a side off: then the overlap has not begun.
                if (!p.A.IsLive || !p.B.IsLive) continue;
                contacts.Add(p);
                contactSet.Add(p);
                Send(p.A, "OnTriggerEnter2D", p.B);
                Send(p.B, "OnTriggerEnter2D", p.A);
            }
        }

        private static void Send(Collider2D receiver, string method, Collider2D other)
        {
            // A destroyed side hears nothing; the other side still does.
            if (receiver == null) return;
            GameObject go = receiver.gameObject;
            if (go == null) return;
            go.SendMessageInternal(method, other);
        }

        /// <summary>Overlapping pairs where one side is a trigger and one side moves (has a non-static Rigidbody2D).</summary>
        private static List<Pair> FindTriggerPairs()
        {
            List<Collider2D> colliders = LiveColliders();
            int n = colliders.Count;
            var entries = new Entry[n];
            for (int i = 0; i < n; i++)
            {
                Collider2D c = colliders[i];
                c.GetWorldBounds(out Vector2 min, out Vector2 max);
                entries[i] = new Entry { Collider = c, Body = c.attachedRigidbody, Min = min, Max = max };
            }
            // Sweep along x: only boxes whose x ranges meet are tested.
            Array.Sort(entries, (a, b) =>
            {
                int byX = a.Min.x.CompareTo(b.Min.x);
                return byX != 0 ? byX : a.Collider.physicsId.CompareTo(b.Collider.physicsId);
            });

            var pairs = new List<Pair>();
            for (int i = 0; i < n; i++)
            {
                Entry a = entries[i];
                for (int j = i + 1; j < n && entries[j].Min.x <= a.Max.x; j++)
                {
                    Entry b = entries[j];
                    if (!a.Collider.isTrigger && !b.Collider.isTrigger) continue;
                    if (!Moves(a.Body) && !Moves(b.Body)) continue;
                    if (a.Body != null && ReferenceEquals(a.Body, b.Body)) continue;
                    if (a.Max.y < b.Min.y || b.Max.y < a.Min.y) continue;
                    if (!Collider2D.Overlap(a.Collider, b.Collider)) continue;
                    pairs.Add(Pair.Of(a.Collider, b.Collider));
                }
            }
            return pairs;
        }

        private static bool Moves(Rigidbody2D body) => body != null && body.bodyType != RigidbodyType2D.Static;

        private struct Entry
        {
            public Collider2D Collider;
            public Rigidbody2D Body;
            public Vector2 Min;
            public Vector2 Max;
        }

        /// <summary>Two colliders, the older first.</summary>
        private readonly struct Pair : IEquatable<Pair>
        {
            public readonly Collider2D A;
            public readonly Collider2D B;

            private Pair(Collider2D a, Collider2D b)
            {
                A = a;
                B = b;
            }

            public static Pair Of(Collider2D a, Collider2D b) =>
                a.physicsId < b.physicsId ? new Pair(a, b) : new Pair(b, a);

            public bool Equals(Pair other) => ReferenceEquals(A, other.A) && ReferenceEquals(B, other.B);
            public override bool Equals(object obj) => obj is Pair other && Equals(other);
            public override int GetHashCode() => HashCode.Combine(A.physicsId, B.physicsId);
        }
    }
}
