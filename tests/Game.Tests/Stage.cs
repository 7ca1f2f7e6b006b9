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
    /// Asks the player for Scene_Draw, with the drawing state the earlier scenes leave cleared. In the
    /// next frame the login scene's start-up helpers set the folders in this test's data folder,
    /// and the scene loads at its end.
    /// </summary>
    public static void DrawScene()
    {
        VirtualCCHelper.LocalDBFolderPath = null;
        VirtualCCHelper.LoadCorner = false;
        VirtualCCHelper.CurrentGameObject = null;
        VirtualCCHelper.CmdType = CommandType.None;
        VirtualCCHelper.GALSARENShowMode = ShowMode.None;
        Assert.True(Scenes.Load("Scene_Draw"));
    }
}
