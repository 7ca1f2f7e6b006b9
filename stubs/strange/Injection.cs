// Stands in for StrangeIoC's injection binder (strange.extensions.injector): type (and optional name)
// to class, singleton or value bindings, and [Inject] fields and properties filled on the objects it builds.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace strange.extensions.injector.impl
{
    public class InjectionBinder
    {
        private readonly Dictionary<(Type, object), InjectionBinding> bindings = new Dictionary<(Type, object), InjectionBinding>();

        public InjectionBinding Bind<T>()
        {
            return Bind(typeof(T));
        }

        public InjectionBinding Bind(Type type)
        {
            var binding = new InjectionBinding(this, type);
            bindings[(type, null)] = binding;
            return binding;
        }

        public void Unbind<T>()
        {
            bindings.Remove((typeof(T), null));
        }

        public T GetInstance<T>()
        {
            return (T)GetInstance(typeof(T), null);
        }

        internal bool IsBound(Type type)
        {
            return bindings.ContainsKey((type, null));
        }

        internal void Rename(InjectionBinding binding, object name)
        {
            bindings.Remove((binding.type, binding.name));
            bindings[(binding.type, name)] = binding;
        }

        internal object GetInstance(Type type, object name)
        {
            if (!bindings.TryGetValue((type, name), out var binding))
            {
                throw new InvalidOperationException("No injection binding for " + type + (name == null ? "" : " named " + name));
            }
            if (binding.value != null)
            {
                return binding.value;
            }
            object instance = Activator.CreateInstance(binding.concrete ?? type);
            if (binding.singleton)
            {
                binding.value = instance;
            }
            Inject(instance, null);
            return instance;
        }

        /// <summary>Fills the [Inject] members of target; extras (by exact type) come before the bindings.</summary>
        internal void Inject(object target, IDictionary<Type, object> extras)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (MemberInfo member in t.GetMembers(flags))
                {
                    var inject = member.GetCustomAttribute<global::Inject>();
                    if (inject == null)
                    {
                        continue;
                    }
                    var property = member as PropertyInfo;
                    var field = member as FieldInfo;
                    Type type = property != null ? property.PropertyType : field.FieldType;
                    object value = inject.name == null && extras != null && extras.TryGetValue(type, out var extra)
                        ? extra
                        : GetInstance(type, inject.name);
                    if (property != null)
                    {
                        property.SetValue(target, value);
                    }
                    else
                    {
                        field.SetValue(target, value);
                    }
                }
            }
        }
    }

    public class InjectionBinding
    {
        private readonly InjectionBinder binder;
        internal readonly Type type;
        internal object name;
        internal Type concrete;
        internal bool singleton;
        internal object value;

        internal InjectionBinding(InjectionBinder binder, Type type)
        {
            this.binder = binder;
            this.type = type;
        }

        public InjectionBinding To<T>()
        {
            concrete = typeof(T);
            return this;
        }

        public InjectionBinding ToSingleton()
        {
            singleton = true;
            return this;
        }

        public InjectionBinding ToValue(object value)
        {
            this.value = value;
            return this;
        }

        public InjectionBinding ToName(object name)
        {
            binder.Rename(this, name);
            this.name = name;
            return this;
        }
    }
}
