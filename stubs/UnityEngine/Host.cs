// The host side of the Unity stand-in: what the player (or a test) calls to play Unity's part.
namespace UnityStandIn
{
    public static class Host
    {
        public static string[] BuildScenes = new string[0];
        public static System.Action<string> SceneBuilder;
        public static bool QuitRequested;
        public static string DataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "UnityStandIn");
        public static void Tick(float deltaTime) { }
        public static void Reset() { }
    }
}
