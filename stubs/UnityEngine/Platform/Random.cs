// Stand-in for Unity's Random (the engine is not rebuilt here), over System.Random.
namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Draws come from System.Random, not Unity's generator.
        /// </summary>
        static readonly System.Random rng = new System.Random();

        public static float value { get { return Range(0f, 1f); } }
        // Unity's float Range includes max; the int Range excludes it.
        public static float Range(float min, float max) { return min + (max - min) * (float)(rng.Next(0, 1 << 24) / (double)((1 << 24) - 1)); }
        public static int Range(int min, int max) { return min < max ? rng.Next(min, max) : min > max ? max + 1 + rng.Next(0, min - max) : min; }
    }
}
