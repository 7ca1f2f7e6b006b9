using System;
using System.IO;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Views;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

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

    /// <summary>
    /// A behaviour of a scene on a new object under parent (the scene's context view), its inspector
    /// fields filled before it wakes, so it joins the context and its mediator starts it.
    /// </summary>
    public static T Wake<T>(GameObject parent, Action<T> fill) where T : MonoBehaviour
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        var behaviour = go.AddComponent<T>();
        fill(behaviour);
        go.SetActive(true);
        return behaviour;
    }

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

    /// <summary>
    /// Starts Scene_Draw through the player and gives it what the real scene holds: the prefabs the
    /// builders instantiate carry their meshes (a double leaf its two leaves, a sliding leaf its
    /// opening arrow first), the drawing root the DesignCanvas and the exporter, and the 2D camera is
    /// the orthographic main camera facing a 1500 x 1200 frame. The frame that builds the scene has run.
    /// </summary>
    public static ContextView DrawScene()
    {
        VirtualCCHelper.LoadCorner = false;
        VirtualCCHelper.CurrentGameObject = null;
        VirtualCCHelper.CmdType = CommandType.None;
        VirtualCCHelper.GALSARENShowMode = ShowMode.None;
        foreach (var path in new[] { "Bar", "JoinBar", "BrickWall", "Glass", "LinePress", "FlyScreen", "GlassLeaf", "ScreenLeaf",
            "LeafInLeaf", "DoubleGlassLeaf", "DoubleScreenLeaf", "GlassSashGroup", "GlassSashLeaf", "ScreenSashLeaf", "Wall",
            "LockGroup/Lock", "LockGroup/Hinger" })
        {
            Mesh((GameObject)Resources.Load("Prefab/" + path, typeof(GameObject)));
        }
        foreach (var part in new[] { "DoubleGlassLeaf/LeftGlassLeaf", "DoubleGlassLeaf/RightGlassLeaf", "DoubleScreenLeaf/LeftScreenLeaf",
            "DoubleScreenLeaf/RightScreenLeaf", "GlassSashLeaf/Arrow", "ScreenSashLeaf/Arrow" })
        {
            var names = part.Split('/');
            Mesh(Child(((GameObject)Resources.Load("Prefab/" + names[0], typeof(GameObject))).transform, names[1]));
        }
        Assert.True(Scenes.Load("Scene_Draw"));
        World.Frames(1);
        var camera = VirtualCCHelper.Camera2DObject;
        camera.AddComponent<Camera>().orthographic = true;
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0.75f, 0.6f, -10f);
        var root = UnityEngine.Object.FindObjectOfType<CCCenterView>().gameObject;
        root.AddComponent(typeof(CCCenterView).Assembly.GetType("DesignCanvas"));
        root.AddComponent<ComExport>();
        VirtualCCHelper.RootGroupObject = root;
        return UnityEngine.Object.FindObjectOfType<ContextView>();
    }

    static void Mesh(GameObject go)
    {
        go.AddComponent<MeshFilter>();
        go.AddComponent<MeshRenderer>().material = (Material)Resources.Load("Materials/Bar", typeof(Material));
        go.AddComponent<SelfManager>();
    }
}
