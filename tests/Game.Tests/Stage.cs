using System;
using System.IO;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Xunit;

/// <summary>
/// What several job tests share: the draw scene's start, and what the program writes to its output.
/// </summary>
public static class Stage
{
    /// <summary>Plays the user's input lines as the player reads them; returns what it printed. Every line must play.</summary>
    public static string Play(params string[] lines)
    {
        var errors = new StringWriter();
        var stderr = Console.Error;
        Console.SetError(errors);
        string shown;
        try
        {
            shown = Output(() => Actions.Play(new StringReader(string.Join("\n", lines))));
        }
        finally
        {
            Console.SetError(stderr);
        }
        Assert.DoesNotContain("Can't play", errors.ToString());
        return shown;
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
        VirtualCCHelper.ExportMode = "fbx";
        Assert.True(Scenes.Load("Scene_Draw"));
    }
}
