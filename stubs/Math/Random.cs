// Stand-in for UnityEngine.Random (Unity engine): deterministic generator with Unity's Range rules.
namespace UnityEngine
{
    public static class Random
    {
        static int s_Seed = 0;
        static System.Random s_Rng = new System.Random(0);

        public static void InitState(int seed) { s_Seed = seed; s_Rng = new System.Random(seed); }

        public static int seed { get => s_Seed; set => InitState(value); }

        // In [0, 1], both ends included.
        public static float value => (float)(s_Rng.Next(0, 16777217) / 16777216.0);

        // Both ends included; works with min > max.
        public static float Range(float min, float max) => min + (max - min) * value;

        // max excluded; min when min >= max.
        public static int Range(int min, int max) => min >= max ? min : s_Rng.Next(min, max);
    }
}
