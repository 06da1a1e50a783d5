// Plain stand-in for the engine: the shared pseudo-random number source, seeded the same way every run.
namespace UnityEngine
{
    /// <summary>Pseudo-random numbers from one shared generator. It starts from a fixed seed, so runs repeat.</summary>
    public static class Random
    {
        private const int StartSeed = 12345;
        private static int s_seed = StartSeed;
        private static System.Random s_rng = new System.Random(StartSeed);

        /// <summary>The seed last given; setting it restarts the sequence from that seed.</summary>
        public static int seed
        {
            get => s_seed;
            set { s_seed = value; s_rng = new System.Random(value); }
        }

        // Uniform in 0..1 with both ends included.
        private static float Unit() => (float)(s_rng.Next() / (double)(int.MaxValue - 1));

        /// <summary>A number in 0..1, both ends included.</summary>
        public static float value => Unit();

        /// <summary>A float in min..max, both ends included.</summary>
        public static float Range(float min, float max) => min + (max - min) * Unit();

        /// <summary>An int from min up to but not including max; min when they are equal; when max is below min, one in (max, min].</summary>
        public static int Range(int min, int max)
        {
            if (min < max) return s_rng.Next(min, max);
            if (min == max) return min;
            return s_rng.Next(max + 1, min + 1);
        }
    }
}
