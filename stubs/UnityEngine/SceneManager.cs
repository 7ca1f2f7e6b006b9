// Stands in for UnityEngine.SceneManagement: scenes are named by UnityStandIn.Host.BuildScenes and
// filled by Host.SceneBuilder; loads and unloads run at the end of a Host frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        internal readonly string name;
        internal readonly int buildIndex;
        internal readonly List<GameObject> roots = new List<GameObject>();

        internal SceneData(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }
    }

    public struct Scene
    {
        internal SceneData data;

        public string name => data?.name;
        public int buildIndex => data?.buildIndex ?? -1;
        public GameObject[] GetRootGameObjects() => data?.roots.ToArray() ?? new GameObject[0];
    }

    public static class SceneManager
    {
        static readonly List<SceneData> loaded = new List<SceneData>();
        static readonly List<(string name, LoadSceneMode mode, bool unload, AsyncOperation operation)> pending =
            new List<(string, LoadSceneMode, bool, AsyncOperation)>();
        static SceneData active;
        internal static readonly SceneData dontDestroyOnLoad = new SceneData("DontDestroyOnLoad", -1);

        // The scene new GameObjects go into (an untitled one until a scene is loaded).
        internal static SceneData activeScene
        {
            get
            {
                if (active == null) loaded.Add(active = new SceneData("", -1));
                return active;
            }
        }

        internal static IEnumerable<GameObject> AllRoots() => loaded.Append(dontDestroyOnLoad).SelectMany(s => s.roots.ToArray());

        public static Scene GetActiveScene() => new Scene { data = activeScene };

        public static Scene GetSceneByName(string name) => new Scene { data = loaded.FirstOrDefault(s => s.name == name) };

        public static bool SetActiveScene(Scene scene)
        {
            if (!loaded.Contains(scene.data)) return false;
            active = scene.data;
            return true;
        }

        public static void LoadScene(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex);

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) =>
            sceneBuildIndex >= 0 && sceneBuildIndex < Host.BuildScenes.Length ? LoadSceneAsync(Host.BuildScenes[sceneBuildIndex]) : Missing(sceneBuildIndex.ToString());

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!Host.BuildScenes.Contains(sceneName)) return Missing(sceneName);
            var operation = new AsyncOperation { progress = 0.9f };
            pending.Add((sceneName, mode, false, operation));
            return operation;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation();
            // Unity returns null for a scene that is not loaded and refuses to unload the last
            // loaded scene, but this stub queues any name: an unknown name is skipped at
            // RunPending, and the last scene can be unloaded.
            pending.Add((sceneName, LoadSceneMode.Additive, true, operation));
            return operation;
        }

        static AsyncOperation Missing(string scene)
        {
            Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings.");
            return null;
        }

        // Called by the host at the end of a frame; a load held back by allowSceneActivation waits.
        internal static void RunPending()
        {
            while (pending.Count > 0 && pending[0].operation.allowSceneActivation)
            {
                var next = pending[0];
                pending.RemoveAt(0);
                if (next.unload) Unload(loaded.FirstOrDefault(s => s.name == next.name));
                else Load(next.name, next.mode);
                next.operation.progress = 1f;
                next.operation.isDone = true;
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var scene in loaded.ToList()) Unload(scene);
            var previous = active;
            var data = new SceneData(name, Array.IndexOf(Host.BuildScenes, name));
            loaded.Add(data);
            active = data;
            Host.SceneBuilder?.Invoke(name);
            if (mode == LoadSceneMode.Additive && previous != null && loaded.Contains(previous)) active = previous;
        }

        static void Unload(SceneData scene)
        {
            if (scene == null) return;
            foreach (var root in scene.roots.ToList()) Object.DestroyImmediate(root);
            loaded.Remove(scene);
            if (active == scene) active = loaded.FirstOrDefault();
        }

        internal static void Clear()
        {
            loaded.Clear();
            pending.Clear();
            dontDestroyOnLoad.roots.Clear();
            active = null;
        }
    }
}
