// Stand-in for UnityEngine.Random: a shared pseudo-random source with Unity's ranges.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random s_Source = new System.Random();

        // In [0, 1], both ends included.
        public static float value
        {
            get { return s_Source.Next(0, (1 << 24) + 1) / (float)(1 << 24); }
        }

        // min inclusive, max exclusive; min when they are equal, (max, min] when swapped.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return (int)s_Source.NextInt64(minInclusive, maxExclusive);
            }
            if (minInclusive > maxExclusive)
            {
                return (int)s_Source.NextInt64((long)maxExclusive + 1, (long)minInclusive + 1);
            }
            return minInclusive;
        }

        // Both ends included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // Uniform over the disc of radius 1.
        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = s_Source.NextDouble() * 2.0 * Math.PI;
                double radius = Math.Sqrt(s_Source.NextDouble());
                return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
            }
        }
    }
}
