// Stands in for Loom (the community main-thread dispatcher): a behaviour on a DontDestroyOnLoad
// GameObject whose Update runs, on the player's main thread, the actions other threads queued.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Loom : MonoBehaviour
{
    static Loom current;
    static readonly List<Action> queued = new List<Action>();
    readonly List<Action> running = new List<Action>();

    /// <summary>
    /// Call on the main thread; makes the dispatcher again if it was destroyed.
    /// </summary>
    public static void Initialize()
    {
        if (current != null)
            return;
        var go = new GameObject("Loom");
        DontDestroyOnLoad(go);
        current = go.AddComponent<Loom>();
    }

    public static void QueueOnMainThread(Action action)
    {
        lock (queued)
            queued.Add(action);
    }

    void Update()
    {
        lock (queued)
        {
            running.AddRange(queued);
            queued.Clear();
        }
        foreach (var action in running)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        running.Clear();
    }
}
