// Stands in for StrangeIoC's signals (strange.extensions.signal.impl): typed events whose Dispatch calls
// the listeners, each added once, in the order added (until removed), and then the commands bound to the signal.
using System;

namespace strange.extensions.signal.impl
{
    /// <summary>
    /// Keeps each signal's listeners in one multicast delegate; AddUnique skips a callback already
    /// in its invocation list, and Dispatch runs the listeners before passing the same arguments to
    /// the command binder's hook.
    /// </summary>
    public abstract class BaseSignal
    {
        internal readonly Type[] types;

        /// <summary>The command binder's hook: it gets the dispatch arguments after the listeners ran.</summary>
        internal Action<BaseSignal, object[]> commandListener;

        protected BaseSignal(params Type[] types)
        {
            this.types = types;
        }

        protected static TDelegate AddUnique<TDelegate>(TDelegate listeners, TDelegate callback) where TDelegate : Delegate
        {
            if (listeners != null && Array.IndexOf(listeners.GetInvocationList(), callback) >= 0)
            {
                return listeners;
            }
            return (TDelegate)Delegate.Combine(listeners, callback);
        }

        protected void DispatchToCommands(params object[] args)
        {
            commandListener?.Invoke(this, args);
        }
    }

    public class Signal : BaseSignal
    {
        private Action listener;

        public void AddListener(Action callback)
        {
            listener = AddUnique(listener, callback);
        }

        public void RemoveListener(Action callback)
        {
            listener = (Action)Delegate.Remove(listener, callback);
        }

        public void Dispatch()
        {
            listener?.Invoke();
            DispatchToCommands();
        }
    }

    public class Signal<T> : BaseSignal
    {
        private Action<T> listener;

        public Signal() : base(typeof(T))
        {
        }

        public void AddListener(Action<T> callback)
        {
            listener = AddUnique(listener, callback);
        }

        public void RemoveListener(Action<T> callback)
        {
            listener = (Action<T>)Delegate.Remove(listener, callback);
        }

        public void Dispatch(T type1)
        {
            listener?.Invoke(type1);
            DispatchToCommands(type1);
        }
    }

    public class Signal<T, U> : BaseSignal
    {
        private Action<T, U> listener;

        public Signal() : base(typeof(T), typeof(U))
        {
        }

        public void AddListener(Action<T, U> callback)
        {
            listener = AddUnique(listener, callback);
        }

        /// <summary>
        /// This stub's Signal&lt;T, U&gt; has no RemoveListener, unlike StrangeIoC's, which has
        /// one.
        /// </summary>
        public void Dispatch(T type1, U type2)
        {
            listener?.Invoke(type1, type2);
            DispatchToCommands(type1, type2);
        }
    }
}
