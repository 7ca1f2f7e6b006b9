using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What several job tests set up alike: the parts the Unity scenes and prefabs hold and the
/// player's blank objects lack, and what the program wrote or sent.
/// </summary>
public static class Stage
{
    /// <summary>The object at path under parent (made where missing), with a T on it.</summary>
    public static T Child<T>(Component parent, string path) where T : Component => Child<T>(parent.gameObject, path);

    public static T Child<T>(GameObject parent, string path) where T : Component
    {
        var t = parent.transform;
        foreach (var name in path.Split('/'))
        {
            var next = t.Find(name);
            if (next == null)
            {
                next = new GameObject(name).transform;
                next.SetParent(t, false);
            }
            t = next;
        }
        return t.GetComponent<T>() ?? t.gameObject.AddComponent<T>();
    }

    public static GameObject Child(Component parent, string path) => Child<Transform>(parent, path).gameObject;

    /// <summary>The prefab the code loads from Resources at path, carrying T as the asset does.</summary>
    public static T Prefab<T>(string path) where T : Component =>
        ((GameObject)Resources.Load(path, typeof(GameObject))).AddComponent<T>();

    /// <summary>The loading overlays' prefabs, as their singletons expect them.</summary>
    public static void LoadingPrefabs()
    {
        var scenes = Prefab<AsyncSceneSingleton>("Prefab/Comm/AsyncSceneMgr");
        scenes.canvas = scenes.gameObject.AddComponent<Canvas>();
        scenes.circleOutline = scenes.gameObject.AddComponent<Image>();
        var loading = Prefab<AsyncLoadingSingleton>("Prefab/Comm/AsyncLoadingMgr");
        loading.canvas = loading.gameObject.AddComponent<Canvas>();
        loading.text = loading.gameObject.AddComponent<Text>();
    }

    /// <summary>The yes/no (or notice) dialog's prefab at path.</summary>
    public static void DialogPrefab(string path)
    {
        var dialog = Prefab<IdentifyConfirmManager>(path);
        dialog.button_Ok = Child<Button>(dialog, "Ok");
        dialog.button_Cancel = Child<Button>(dialog, "Cancel");
        dialog.infoLabel = Child<Text>(dialog, "Label");
    }

    /// <summary>What the program writes to standard output (Debug.Log, Application.OpenURL) while the action runs.</summary>
    public static string Output(Action action)
    {
        var output = new StringWriter();
        var stdout = Console.Out;
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(stdout);
        }
        return output.ToString();
    }

    /// <summary>The requests the fake web server had, of the method (any if null), whose unescaped address contains url.</summary>
    public static FakeWeb.Request[] Sent(string method = null, string url = "")
    {
        lock (FakeWeb.Requests)
            return FakeWeb.Requests.Where(r => (method == null || r.Method == method) && Uri.UnescapeDataString(r.Url).Contains(url)).ToArray();
    }
}
