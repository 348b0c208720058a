/*
 * Holds an inspector-set list of rectangular zones and picks a random zone or a random point from
 * them, every zone equally likely.
 */
using UnityEngine;


namespace CustomEngine
{
    [AddComponentMenu("CustomEngine/Areas data")]
    public class AreasData : MonoBehaviour
    {
        [SerializeField] Zone[] areas = new Zone[0];

        public Zone[] Areas
        {
            get
            {
                return areas;
            }
        }

        public Zone GetRandomArea()
        {
            if (areas.Length == 0) return null;
            // The integer overload of Random.Range excludes its maximum, so with 3 zones the index
            // is 0, 1 or 2.
            return areas[Random.Range(0, areas.Length)];
        }

        public Vector2 GetRandomPointInRandomArea()
        {
            if (areas.Length == 0) return Vector2.zero;
            return GetRandomArea().GetRandomPoint();
        }


    }

}
