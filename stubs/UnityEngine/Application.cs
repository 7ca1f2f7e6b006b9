// Stands in for UnityEngine.Application: the platform is the host's setting (a Windows player unless
// set); data paths under UnityStandIn.Host.DataFolder, the desktop install (a new one gets the files the
// build installs, LocalDB/); OpenURL is logged, Quit sets Host.QuitRequested.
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
            // A new install gets the files the build installs beside its data folder.
            if (name == "Game_Data" && !Directory.Exists(path)) Install(Path.Combine(System.AppContext.BaseDirectory, "LocalDB"), Path.Combine(Host.DataFolder, "LocalDB"));
            Directory.CreateDirectory(path);
            return path.Replace('\\', '/');
        }

        static void Install(string from, string to)
        {
            foreach (var file in Directory.Exists(from) ? Directory.GetFiles(from, "*", SearchOption.AllDirectories) : new string[0])
            {
                var target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                if (!File.Exists(target)) File.Copy(file, target);
            }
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
