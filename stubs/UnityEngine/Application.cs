// Stands in for UnityEngine.Application: the platform is the host's setting (a Windows player unless
// set); data paths under UnityStandIn.Host.DataFolder; OpenURL is logged, Quit sets Host.QuitRequested.
using System.IO;
using System.Net.NetworkInformation;
using UnityStandIn;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, WebGLPlayer = 17 }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public enum UserAuthorization { WebCam }

    public static class Application
    {
        public static RuntimePlatform platform => Host.Platform;
        public static bool isEditor => false;
        public static string version => "1.0.0";

        public static string dataPath => Folder("Game_Data");
        public static string persistentDataPath => Folder("PersistentData");

        static string Folder(string name)
        {
            var path = Path.Combine(Host.DataFolder, name);
            Directory.CreateDirectory(path);
            return path.Replace('\\', '/');
        }

        public static NetworkReachability internetReachability =>
            NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        public static void Quit() => Host.QuitRequested = true;

        // A desktop player needs no permission.
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) => new AsyncOperation { isDone = true, progress = 1f };
        public static bool HasUserAuthorization(UserAuthorization mode) => true;
    }
}
