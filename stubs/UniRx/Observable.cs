// Stands in for UniRx (namespace UniRx) on top of System.Reactive: UniRx's own observable type, Unit,
// the factories and operators src/ calls, with time and main-thread work run in the player's frame loop.
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using UnityEngine.UI;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    /// <summary>
    /// UniRx's observable. Every UniRx factory and operator returns it, so its own Subscribe and
    /// operators are picked over System.Reactive's in files that import both System and UniRx.
    /// </summary>
    public interface IObservable<T> : System.IObservable<T>
    {
    }

    public struct Unit
    {
    }

    public static class Scheduler
    {
        private static readonly IScheduler mainThread = new MainThreadScheduler();

        /// <summary>Runs work in the player's frame loop; delays count game time (Time.time).</summary>
        public static IScheduler MainThread
        {
            get
            {
                // Made here, on the main thread, before a pool thread can post to it.
                _ = MainThreadDispatcher.Instance;
                return mainThread;
            }
        }
    }

    public static class Observable
    {
        /// <summary>Runs the function on a pool thread; the value arrives on that thread.</summary>
        public static IObservable<T> Start<T>(Func<T> function)
        {
            return Rx.Start(function, TaskPoolScheduler.Default).AsUniRx();
        }

        public static IObservable<T> Start<T>(Func<T> function, IScheduler scheduler)
        {
            return Rx.Start(function, scheduler).AsUniRx();
        }

        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return Rx.Timer(dueTime, Scheduler.MainThread).AsUniRx();
        }

        /// <summary>The last value of each source, in source order, once all of them completed.</summary>
        public static IObservable<T[]> WhenAll<T>(params IObservable<T>[] sources)
        {
            System.IObservable<T>[] lasts = Array.ConvertAll(sources, source => Rx.LastAsync(source));
            return Rx.Select(Rx.Zip(lasts), values => System.Linq.Enumerable.ToArray(values)).AsUniRx();
        }

        /// <summary>Ticks once a player frame with the frame count.</summary>
        public static IObservable<long> EveryUpdate()
        {
            return MainThreadDispatcher.Instance.everyUpdate.AsUniRx();
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Rx.Where(source, predicate).AsUniRx();
        }

        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector)
        {
            return Rx.Select(source, selector).AsUniRx();
        }

        public static IObservable<TResult> OfType<T, TResult>(this IObservable<T> source)
        {
            return Rx.OfType<TResult>(Rx.Select(source, x => (object)x)).AsUniRx();
        }

        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext)
        {
            return Rx.Do(source, onNext).AsUniRx();
        }

        /// <summary>Collects the values until the closing observable fires, then sends them as one list.</summary>
        public static IObservable<IList<T>> Buffer<T, TClose>(this IObservable<T> source, System.IObservable<TClose> closings)
        {
            return Rx.Buffer(source, closings).AsUniRx();
        }

        public static IObservable<T> Throttle<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return Rx.Throttle(source, dueTime, Scheduler.MainThread).AsUniRx();
        }

        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            // Each value waits its own main-thread timer, so the delay counts game time like the rest.
            return Rx.SelectMany(source, x => Rx.Select(Timer(dueTime), _ => x)).AsUniRx();
        }

        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source)
        {
            return Rx.ObserveOn(source, Scheduler.MainThread).AsUniRx();
        }

        internal static IObservable<T> AsUniRx<T>(this System.IObservable<T> source)
        {
            return source as IObservable<T> ?? new UniRxObservable<T>(source);
        }

        private sealed class UniRxObservable<T> : IObservable<T>
        {
            private readonly System.IObservable<T> source;

            public UniRxObservable(System.IObservable<T> source)
            {
                this.source = source;
            }

            public IDisposable Subscribe(IObserver<T> observer)
            {
                return source.Subscribe(observer);
            }
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return System.ObservableExtensions.Subscribe(source, onNext);
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted)
        {
            return System.ObservableExtensions.Subscribe(source, onNext, onCompleted);
        }

        public static IDisposable SubscribeToText(this IObservable<string> source, Text text)
        {
            return source.Subscribe(x => text.text = x);
        }
    }
}
