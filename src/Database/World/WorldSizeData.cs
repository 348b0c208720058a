/*
 * Describes a square world of side Size centred on the origin, giving its corners and a random
 * point within it.
 */
using UnityEngine;

namespace Database.World
{
    public class WorldSizeData : ScriptableObject
    {
        [SerializeField, Min(0)] private float size;

        public float Size => size;
        /// <summary>
        /// With size 40 the corners are (-20, -20) and (20, 20).
        /// </summary>
        public Vector2 LeftDownCorner => new Vector2(-size / 2, -size / 2);
        public Vector2 RightUpCorner => new Vector2(size / 2, size / 2);

        public Vector2 GenerateRandomPosition() => new Vector2(Random.Range(-size / 2, size / 2), Random.Range(-size / 2, size / 2));
    }
}
