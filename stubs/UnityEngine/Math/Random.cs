// Stand-in for Unity's UnityEngine.Random, written for this project.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        // Driving member: a test makes the sequence repeatable.
        public static void InitState(int seed) { rng = new System.Random(seed); }

        // In [0, 1], both ends included.
        public static float value { get { return rng.Next(0, 16777217) / 16777216f; } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        // The int form excludes max; with max < min it answers in (max, min].
        public static int Range(int min, int max)
        {
            if (max > min) return min + rng.Next(max - min);
            if (max < min) return max + 1 + rng.Next(min - max);
            return min;
        }
    }
}
