/*
 * Describes an axis-aligned rectangle by its lower-left and upper-right corners, set in the
 * inspector, and derives a random point, the center and the area from them.
 */
using UnityEngine;
using System;

namespace CustomEngine
{
    [Serializable()]
    public class Zone
    {

        public Vector2 LeftDownCorner { get { return leftdowncorner; } }

        public Vector2 RightUpCorner { get { return rightupcorner; } }

        [SerializeField]
        Vector2 leftdowncorner;

        [SerializeField]
        Vector2 rightupcorner;

        public Vector2 GetRandomPoint()
        {
            // The float overload of Random.Range includes both ends, so points on the edges can
            // come back.
            return new Vector2(
                UnityEngine.Random.Range(leftdowncorner.x, rightupcorner.x),
                UnityEngine.Random.Range(leftdowncorner.y, rightupcorner.y));
        }

        public Vector2 center
        {
            get
            {
                return (leftdowncorner + rightupcorner) / 2f;
            }
        }

        /// <summary>
        /// Example: corners (0,0) and (4,2) give area 4 × 2 = 8 and center (2,1).
        /// </summary>
        public float area
        {
            get
            {
                return (rightupcorner.x - leftdowncorner.x) * (rightupcorner.y - leftdowncorner.y);
            }
        }
    }

}
