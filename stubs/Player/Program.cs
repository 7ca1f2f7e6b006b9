// The start: plays Unity's part for this program. Unity loads a scene and calls the scripts in it;
// the scenes are not in the repo, so Scenes.cs names the behaviours each one holds.
// Usage: Player <scene name or build index> [--frames N] [--data <folder>] [--platform <RuntimePlatform name>] [< actions (Actions.cs)]
using System;
using UnityStandIn;
using UnityEngine.SceneManagement;

public static class Program
{
    public const float FrameTime = 1f / 30f;

    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : Scenes.BuildScenes[0];
        int frames = 150;
        Host.DataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "PlayerData");
        for (int i = 1; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--frames") frames = int.Parse(args[i + 1]);
            else if (args[i] == "--data") Host.DataFolder = args[i + 1];
            else if (args[i] == "--platform") Host.Platform = Enum.Parse<UnityEngine.RuntimePlatform>(args[i + 1]);
        }
        // The business's servers are stood in for on this machine, their data kept in the data folder.
        ServersStandIn.Servers.Start(System.IO.Path.Combine(Host.DataFolder, "Servers"));
        if (!Scenes.Load(scene))
        {
            Console.Error.WriteLine("No such scene: " + scene);
            return 1;
        }
        if (Console.IsInputRedirected) Actions.Play(Console.In);
        Run(frames);
        return 0;
    }

    /// <summary>Runs frames, at most 30 a second as Unity does, until the count is reached or the program quits.</summary>
    public static void Run(int frames)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        for (int i = 0; i < frames && !Host.QuitRequested; i++)
        {
            Host.Tick(FrameTime);
            int ahead = (int)((i + 1) * FrameTime * 1000 - clock.ElapsedMilliseconds);
            if (ahead > 0) System.Threading.Thread.Sleep(ahead);
        }
    }
}
