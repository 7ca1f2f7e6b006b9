// Stands in for UniRx's MainThreadDispatcher and main-thread scheduler: a hidden behaviour whose Update
// runs the work posted from any thread once its game-time delay is over, and ticks EveryUpdate.
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using UnityEngine;

namespace UniRx
{
    internal sealed class MainThreadDispatcher : MonoBehaviour
    {
        private static MainThreadDispatcher instance;

        private readonly List<(float due, Action action)> queue = new List<(float, Action)>();
        internal readonly Subject<long> everyUpdate = new Subject<long>();

        /// <summary>The live dispatcher, made on first use (again after a reset destroyed it).</summary>
        internal static MainThreadDispatcher Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("MainThreadDispatcher");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<MainThreadDispatcher>();
                }
                return instance;
            }
        }

        internal void Post(TimeSpan delay, Action action)
        {
            // Time is read only for a delay: work posted from a pool thread comes with none.
            float due = delay > TimeSpan.Zero ? Time.time + (float)delay.TotalSeconds : float.NegativeInfinity;
            lock (queue)
            {
                queue.Add((due, action));
            }
        }

        private void Update()
        {
            everyUpdate.OnNext(Time.frameCount);
            var ready = new List<Action>();
            lock (queue)
            {
                queue.RemoveAll(item =>
                {
                    if (item.due > Time.time)
                    {
                        return false;
                    }
                    ready.Add(item.action);
                    return true;
                });
            }
            foreach (Action action in ready)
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
        }
    }

    internal sealed class MainThreadScheduler : LocalScheduler
    {
        public override IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            var work = new SingleAssignmentDisposable();
            MainThreadDispatcher.Instance.Post(dueTime, () =>
            {
                if (!work.IsDisposed)
                {
                    work.Disposable = action(this, state);
                }
            });
            return work;
        }
    }
}
