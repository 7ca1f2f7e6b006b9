// Stands in for StrangeIoC's mediation (strange.extensions.mediation): a waking View registers with its
// context, which injects it and adds its bound Mediator (injected with the view, then OnRegister);
// a destroyed view removes its mediators (OnRemove).
using System;
using System.Collections.Generic;
using strange.extensions.context.impl;
using strange.extensions.injector.impl;
using UnityEngine;

namespace strange.extensions.mediation.impl
{
    public class View : MonoBehaviour
    {
        internal bool registeredWithContext;

        // Unity calls only the most derived Awake or Start; a view that hides one of them still
        // registers through the other, as in Strange.
        protected virtual void Awake()
        {
            RegisterWithContext(false);
        }

        protected virtual void Start()
        {
            RegisterWithContext(true);
        }

        private void RegisterWithContext(bool lastTry)
        {
            if (registeredWithContext)
            {
                return;
            }
            MVCSContext context = MVCSContext.Find(this, lastTry);
            if (context != null)
            {
                context.mediationBinder.Register(this);
            }
            else if (lastTry)
            {
                throw new InvalidOperationException("A view was added with no context: " + name);
            }
        }

        protected virtual void OnDestroy()
        {
            if (registeredWithContext)
            {
                foreach (Mediator mediator in gameObject.GetComponents<Mediator>())
                {
                    mediator.OnRemove();
                }
            }
        }
    }

    public class Mediator : MonoBehaviour
    {
        public virtual void OnRegister()
        {
        }

        public virtual void OnRemove()
        {
        }
    }

    public class MediationBinder
    {
        private readonly InjectionBinder injectionBinder;
        private readonly List<Type> views = new List<Type>();
        private readonly Dictionary<Type, Type> mediators = new Dictionary<Type, Type>();

        internal MediationBinder(InjectionBinder injectionBinder)
        {
            this.injectionBinder = injectionBinder;
        }

        /// <summary>The view types bound to a mediator, in bind order (a scene holds one view of each).</summary>
        public IEnumerable<Type> BoundViews => views;

        public MediationBinding Bind<T>() where T : View
        {
            return new MediationBinding(this, typeof(T));
        }

        internal void Map(Type view, Type mediator)
        {
            if (!mediators.ContainsKey(view))
            {
                views.Add(view);
            }
            mediators[view] = mediator;
        }

        /// <summary>Registers the view and the views below it (inactive ones too) that have not registered yet, deepest first.</summary>
        internal void Register(View view)
        {
            View[] children = view.GetComponentsInChildren<View>(true);
            for (int i = children.Length - 1; i >= 0; i--)
            {
                View child = children[i];
                if (child.registeredWithContext)
                {
                    continue;
                }
                child.registeredWithContext = true;
                injectionBinder.Inject(child, null);
                // A view whose object already carries its mediator (an Instantiate copy of a
                // registered view) gets no second one, as Strange's MediationBinder checks.
                if (mediators.TryGetValue(child.GetType(), out Type mediatorType)
                    && !Array.Exists(child.gameObject.GetComponents<Mediator>(), mediatorType.IsInstanceOfType))
                {
                    var mediator = (Mediator)child.gameObject.AddComponent(mediatorType);
                    injectionBinder.Inject(mediator, new Dictionary<Type, object> { { child.GetType(), child } });
                    mediator.OnRegister();
                }
            }
        }
    }

    public class MediationBinding
    {
        private readonly MediationBinder binder;
        private readonly Type view;

        internal MediationBinding(MediationBinder binder, Type view)
        {
            this.binder = binder;
            this.view = view;
        }

        public void To<T>() where T : Mediator
        {
            binder.Map(view, typeof(T));
        }
    }
}
