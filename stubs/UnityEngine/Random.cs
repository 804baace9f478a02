// Stand-in for the Unity engine: random numbers. Range(int, int) leaves out the upper bound, as in Unity.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }
    }
}
