// Stand-in for Unity's Random (engine not available here): one seeded generator for the whole game.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }
        // The top is excluded; an empty range gives min.
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
        // Both ends included.
        public static float Range(float min, float max) => min + (max - min) * (float)(rng.Next(0, 16777217) / 16777216.0);
    }
}
