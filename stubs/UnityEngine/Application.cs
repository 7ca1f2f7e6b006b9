// Stands in for UnityEngine.Application: platform, data paths (under Host.DataFolder), URL and quit.
namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, WebGLPlayer = 17 }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
        public static string persistentDataPath => UnityStandIn.Host.DataFolder;
        public static void Quit() => UnityStandIn.Host.QuitRequested = true;
    }
}
