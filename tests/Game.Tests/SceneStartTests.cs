using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Assets.Scripts.Comm;
using Assets.Scripts.Signals;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

/// <summary>Each scene starts through the player's own loading code, its start command runs, and
/// nothing it holds logs an exception.</summary>
public class SceneStartTests
{
    static ContextView Start(string scene)
    {
        World.Reset();
        var errors = new StringWriter();
        var stderr = Console.Error;
        Console.SetError(errors);
        try
        {
            Assert.True(Scenes.Load(scene));
            World.Frames(60);
        }
        finally
        {
            Console.SetError(stderr);
        }
        // An exception that reached the player is logged whole (its type first); errors the code
        // logs itself for a server's failure may stay.
        Assert.False(Regex.IsMatch(errors.ToString(), @"(?m)^[\w.]+Exception: "), errors.ToString());
        var view = UnityEngine.Object.FindObjectOfType<ContextView>();
        Assert.NotNull(view.context);
        return view;
    }

    /// <summary>The login and factory scenes bind their start signal to CCMainCommand once: the
    /// binding is gone when the command has run.</summary>
    static bool OnceCommandRan<TSignal>(ContextView view)
    {
        object signal = view.context.injectionBinder.GetInstance<TSignal>();
        var listener = typeof(TSignal).BaseType.GetField("commandListener", BindingFlags.Instance | BindingFlags.NonPublic)
            ?? typeof(TSignal).BaseType.BaseType.GetField("commandListener", BindingFlags.Instance | BindingFlags.NonPublic);
        return listener.GetValue(signal) == null;
    }

    [Fact]
    public void LoginSceneRunsItsStartCommand()
    {
        var view = Start("Scene_Login");
        Assert.IsType<CCLoginRoot>(view);
        Assert.True(OnceCommandRan<MS_Main_Init>(view));
    }

    [Fact]
    public void FactoryMainSceneRunsItsStartCommand()
    {
        // A factory login leaves the factory's server.
        VirtualCCHelper.ServerURL = "cc.example";
        VirtualCCHelper.ServerPath = "wincc";
        var view = Start("Scene_FactoryMain");
        Assert.IsType<CCMainRoot>(view);
        Assert.True(OnceCommandRan<MS_Main_Init>(view));
    }

    [Fact]
    public void HomeSceneRunsItsStartCommand()
    {
        VirtualCCHelper.FactoryInfoList = null;
        Start("Scene_Home");
        Assert.NotNull(VirtualCCHelper.FactoryInfoList);
    }

    [Fact]
    public void DrawSceneRunsItsStartCommand()
    {
        // A logged-in user starts a new drawing.
        VirtualCCHelper.PHPAccessToken = "token";
        VirtualCCHelper.JsonFileName = null;
        VirtualCCHelper.KJLData = false;
        VirtualCCHelper.undoList.Add(new object());
        Start("Scene_Draw");
        Assert.Empty(VirtualCCHelper.undoList);
        Assert.Equal(-1, VirtualCCHelper.DrawTree.Data);
    }

    [Fact]
    public void SunroomEditorRunsItsStartCommand()
    {
        Assert.Contains("CCSH InitCommand", Stage.Output(() => Start("DrawAnyFrameBootstrap")));
    }
}
