// Stands in for UnityEngine.Time: the clock that UnityStandIn.Host advances each frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float seconds)
        {
            frameCount++;
            deltaTime = seconds;
            time += seconds;
            // Follows host frame steps here, not wall-clock time as in Unity.
            realtimeSinceStartup += seconds;
        }

        internal static void Reset()
        {
            deltaTime = time = realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }
}
