// Stands in for UnityEngine.Random: Range with Unity's bounds (float: inclusive, int: max exclusive).
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static float Range(float minInclusive, float maxInclusive)
        {
            lock (generator) return minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive) return minInclusive;
            lock (generator) return generator.Next(minInclusive, maxExclusive);
        }
    }
}
