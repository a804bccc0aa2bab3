// Stands in for the Unity engine's maths types: Random, on System.Random (InitState seeds it).
using System;

namespace UnityEngine
{
    public static partial class Random
    {
        static System.Random s_Rng = new System.Random();

        /// <summary>
        /// A seed repeats this stub's sequence, but not the numbers Unity's own generator gives for
        /// that seed.
        /// </summary>
        public static void InitState(int seed) { s_Rng = new System.Random(seed); }

        public static float value { get { return (float)(s_Rng.Next() / (double)(int.MaxValue - 1)); } }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive > minInclusive ? s_Rng.Next(minInclusive, maxExclusive) : minInclusive;
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }
    }
}
