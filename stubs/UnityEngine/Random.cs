// Stand-in for the Unity engine: the seedable random number source.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Random = new System.Random();

        public static void InitState(int seed)
        {
            s_Random = new System.Random(seed);
        }

        public static float value => (float)s_Random.NextDouble();

        /// <summary>max is exclusive; returns min when max is not above it.</summary>
        public static int Range(int min, int max) => max > min ? s_Random.Next(min, max) : min;

        /// <summary>Both ends inclusive.</summary>
        public static float Range(float min, float max) => min + (max - min) * (float)s_Random.NextDouble();
    }
}
