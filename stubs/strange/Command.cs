// Stands in for StrangeIoC's commands (strange.extensions.command): a signal bound to a command class
// builds, injects (dispatch arguments by the signal's types, then the context's bindings) and executes it.
using System;
using System.Collections.Generic;
using System.Reflection;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.injector.impl;
using strange.extensions.signal.impl;

namespace strange.extensions.command.api
{
    public interface ICommandBinder
    {
        CommandBinding Bind<T>();
    }
}

namespace strange.extensions.command.impl
{
    public abstract class Command
    {
        public abstract void Execute();

        /// <summary>
        /// Strange keeps a retained command out of its pool until Release. Commands are not pooled
        /// here: a command lives as long as the callbacks that hold it.
        /// </summary>
        public void Retain()
        {
        }

        /// <summary>Ends a retained command; with no pool there is nothing to give back.</summary>
        public void Release()
        {
        }
    }

    public class CommandBinding
    {
        internal Type command;
        internal bool once;

        public CommandBinding To<T>() where T : Command
        {
            command = typeof(T);
            return this;
        }

        /// <summary>The binding goes after its first dispatch.</summary>
        public CommandBinding Once()
        {
            once = true;
            return this;
        }
    }

    public class CommandBinder
    {
        /// <summary>Runs a drawing command object (anything with a public Execute()) at once.</summary>
        public static void ExecuteCommand(object command)
        {
            command.GetType().GetMethod("Execute", Type.EmptyTypes)
                .Invoke(command, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class SignalCommandBinder : CommandBinder, ICommandBinder
    {
        [Inject]
        public InjectionBinder injectionBinder { get; set; }

        /// <summary>T is a signal type; an unbound signal becomes a singleton, so every injection of it shares the instance bound here.</summary>
        public CommandBinding Bind<T>()
        {
            if (!injectionBinder.IsBound(typeof(T)))
            {
                injectionBinder.Bind<T>().ToSingleton();
            }
            var signal = (BaseSignal)(object)injectionBinder.GetInstance<T>();
            var binding = new CommandBinding();
            signal.commandListener = (s, args) => ReactTo(s, binding, args);
            return binding;
        }

        private void ReactTo(BaseSignal signal, CommandBinding binding, object[] args)
        {
            if (binding.once)
            {
                signal.commandListener = null;
            }
            var values = new Dictionary<Type, object>();
            for (int i = 0; i < args.Length; i++)
            {
                values[signal.types[i]] = args[i];
            }
            var command = (Command)Activator.CreateInstance(binding.command);
            injectionBinder.Inject(command, values);
            command.Execute();
        }
    }
}
