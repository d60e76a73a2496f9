// Plain stand-in for the Unity engine: Random (a seeded System.Random; the host reseeds it on Reset).
namespace UnityEngine
{
    public static class Random
    {
        internal const int DefaultSeed = 12345;
        private static System.Random s_Rng = new System.Random(DefaultSeed);

        public static void InitState(int seed)
        {
            s_Rng = new System.Random(seed);
        }

        // Max excluded; a range with max <= min gives min.
        public static int Range(int min, int max) => max <= min ? min : s_Rng.Next(min, max);
        public static float Range(float min, float max) => min + (float)s_Rng.NextDouble() * (max - min);

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f)
                    {
                        return v;
                    }
                }
            }
        }
    }
}
