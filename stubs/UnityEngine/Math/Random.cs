// Stand-in for the engine's Random number source (UnityEngine.Random): shared pseudo-random generator backed by System.Random.
namespace UnityEngine
{
    /// <summary>Static pseudo-random numbers.</summary>
    public static class Random
    {
        private static readonly object s_Lock = new object();
        private static System.Random s_Generator = new System.Random();

        /// <summary>Random float in [0, 1] (both ends inclusive).</summary>
        public static float value
        {
            get
            {
                lock (s_Lock)
                {
                    return (float)(s_Generator.Next(0x1000001) / (double)0x1000000);
                }
            }
        }

        /// <summary>Random float in [minInclusive, maxInclusive].</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            return minInclusive + (maxInclusive - minInclusive) * t;
        }

        /// <summary>Random int in [minInclusive, maxExclusive); returns min when both are equal.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            lock (s_Lock)
            {
                if (maxExclusive > minInclusive)
                {
                    return (int)s_Generator.NextInt64(minInclusive, maxExclusive);
                }
                if (maxExclusive < minInclusive)
                {
                    return (int)s_Generator.NextInt64(maxExclusive + 1L, minInclusive + 1L);
                }
                return minInclusive;
            }
        }
    }
}
