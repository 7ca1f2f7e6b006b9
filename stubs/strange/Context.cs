// Stands in for StrangeIoC's MVCS context (strange.extensions.context): built by its ContextView, it
// makes the binders, maps the bindings and launches; views reach it through their ContextView.
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.context.api
{
    public enum ContextKeys
    {
        /// <summary>Names the GameObject of the context's ContextView.</summary>
        CONTEXT_VIEW
    }
}

namespace strange.extensions.context.impl
{
    /// <summary>The root behaviour of a scene; it builds its context in Awake.</summary>
    public class ContextView : MonoBehaviour
    {
        public MVCSContext context;
    }

    public class MVCSContext
    {
        /// <summary>Contexts in the order they were built; a view outside any ContextView joins the first one still alive.</summary>
        private static readonly List<MVCSContext> contexts = new List<MVCSContext>();

        private readonly MonoBehaviour contextView;

        public InjectionBinder injectionBinder;
        public ICommandBinder commandBinder;
        public MediationBinder mediationBinder;

        public MVCSContext(MonoBehaviour view)
        {
            contextView = view;
            contexts.Add(this);
            injectionBinder = new InjectionBinder();
            mediationBinder = new MediationBinder(injectionBinder);
            addCoreComponents();
            commandBinder = injectionBinder.GetInstance<ICommandBinder>();
            mapBindings();
            Launch();
        }

        protected virtual void addCoreComponents()
        {
            injectionBinder.Bind<InjectionBinder>().ToValue(injectionBinder);
            injectionBinder.Bind<GameObject>().ToValue(contextView.gameObject).ToName(ContextKeys.CONTEXT_VIEW);
            injectionBinder.Bind<ICommandBinder>().To<SignalCommandBinder>().ToSingleton();
        }

        protected virtual void mapBindings()
        {
        }

        public virtual void Launch()
        {
        }

        /// <summary>
        /// The context a view belongs to: that of the nearest ContextView above it that has one, or
        /// when lastTry, the first live context.
        /// </summary>
        internal static MVCSContext Find(View view, bool lastTry)
        {
            for (Transform parent = view.transform.parent; parent != null; parent = parent.parent)
            {
                var root = parent.gameObject.Held<ContextView>();
                if (root != null && root.context != null)
                {
                    return root.context;
                }
            }
            contexts.RemoveAll(c => c.contextView == null);
            return lastTry && contexts.Count > 0 ? contexts[0] : null;
        }
    }
}
