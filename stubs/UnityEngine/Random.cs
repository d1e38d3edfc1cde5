// Stand-in for the Unity engine (UnityEngine): seedable random numbers (one System.Random).
namespace UnityEngine
{
    public static class Random
    {
        internal const int DefaultSeed = 12345;
        private static System.Random generator = new System.Random(DefaultSeed);

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // min inclusive, max exclusive (returns min when they are equal).
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive) return generator.Next(minInclusive, maxExclusive);
            // Reversed bounds, as Unity: a number in (max, min].
            return minInclusive - generator.Next(0, minInclusive - maxExclusive);
        }

        // A float between min and max (both inclusive); works with reversed bounds.
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * (float)generator.NextDouble();
    }
}
