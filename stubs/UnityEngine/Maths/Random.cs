// Stand-in for the Unity engine: the global random number source. Range(int, int) excludes its
// maximum; Range(float, float) and value include both ends.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random source = new System.Random();

        /// <summary>A whole number from min (included) to max (excluded); min when max is not above it.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive) return minInclusive;
            return source.Next(minInclusive, maxExclusive);
        }

        /// <summary>A number from min to max, both included.</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            return minInclusive + (maxInclusive - minInclusive) * t;
        }

        /// <summary>A number from 0 to 1, both included.</summary>
        public static float value
        {
            get
            {
                // Integer steps over [0, 2^24] so both ends can come out.
                const int steps = 1 << 24;
                return source.Next(steps + 1) / (float)steps;
            }
        }
    }
}
