// Stands in for UnityEngine.Resources: the project's art is not here, so every load gives a blank
// placeholder (a placeholder GameObject prefab that is in no scene, one carrying the asked component,
// or a blank object of the asked type), the same one for the same path as Unity's cache does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        // Without a type, the folder tells what the asset is (Textures/, Materials/, else a prefab).
        public static Object Load(string path)
        {
            var folder = path.Split('/')[0];
            return Load(path, folder == "Textures" ? typeof(Texture2D) : folder == "Materials" ? typeof(Material) : typeof(GameObject));
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (loaded.TryGetValue((path, systemTypeInstance), out var asset) && asset != null) return asset;
            var name = path.Substring(path.LastIndexOf('/') + 1);
            if (systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                var prefab = new GameObject(name, null) { placeholder = true };
                asset = systemTypeInstance == typeof(GameObject) ? prefab : prefab.AddComponent(systemTypeInstance, true);
            }
            else asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
            asset.name = name;
            return loaded[(path, systemTypeInstance)] = asset;
        }

        internal static void Clear() => loaded.Clear();

        public static Object[] LoadAll(string path) => new Object[0];

        public static Object[] LoadAll(string path, Type systemTypeInstance) => (Object[])Array.CreateInstance(systemTypeInstance, 0);

        public static ResourceRequest LoadAsync<T>(string path) where T : Object =>
            new ResourceRequest { asset = Load<T>(path), isDone = true, progress = 1f };

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };
    }
}
