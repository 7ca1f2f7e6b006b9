// Stands in for UnityEngine.GameObject: a node of a scene holding components; activation runs
// Awake/OnEnable/OnDisable of its behaviours as in Unity. A placeholder (what the player makes for a
// missing scene or prefab asset) holds what is looked up on it: GetComponent of a concrete type it
// lacks adds that type (a renderer with a blank material; a behaviour gets its inspector references
// first, then wakes).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal SceneData sceneData;   // the scene of a root object; null for a prefab
        [NonSerialized] bool activeFlag = true;
        [NonSerialized] internal bool placeholder;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, SceneManager.activeScene) { }

        // Every GameObject carries a RectTransform, so UI code finds one on any object.
        internal GameObject(string name, SceneData scene)
        {
            this.name = name;
            transform = (Transform)Attach(new RectTransform());
            MoveToScene(scene);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => activeFlag;
        public bool active => activeInHierarchy;
        public bool activeInHierarchy =>
            activeFlag && (transform.parent != null ? transform.parent.gameObject.activeInHierarchy : sceneData != null);

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            if (!was && activeInHierarchy) Activate();
            else if (was && !activeInHierarchy) Deactivate();
        }

        internal void SetActiveSilently(bool value) => activeFlag = value;

        internal void MoveToScene(SceneData scene)
        {
            sceneData?.roots.Remove(this);
            sceneData = scene;
            scene?.roots.Add(this);
        }

        internal Component Attach(Component component)
        {
            component.go = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour) UnityStandIn.Host.behaviours.Add(behaviour);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType) => AddComponent(componentType, false);

        internal Component AddComponent(Type componentType, bool asset)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return transform;
            var component = Attach((Component)Activator.CreateInstance(componentType, true));
            if (asset && component is Renderer renderer) renderer.material = new Material { name = name };
            if (asset && component is MonoBehaviour filled) UnityStandIn.Host.FillReferences?.Invoke(filled);
            if (activeInHierarchy && component is MonoBehaviour behaviour) behaviour.WakeUp();
            return component;
        }

        public T GetComponent<T>()
        {
            var found = Held<T>();
            return found != null || !placeholder || !typeof(Component).IsAssignableFrom(typeof(T)) || typeof(T).IsAbstract
                ? found : (T)(object)AddComponent(typeof(T), true);
        }

        // The component of the type this object holds, without a placeholder's adding.
        internal T Held<T>()
        {
            foreach (var c in components)
                if (c is T found && !c.destroyed) return found;
            return default;
        }

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var found = GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
            return found != null || !placeholder ? found : GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                var found = t.gameObject.Held<T>();
                if (found != null) return found;
            }
            return placeholder ? GetComponent<T>() : default;
        }

        // The callers give plain names, no paths. A name no object has is a missing scene object:
        // a placeholder root in the active scene.
        public static GameObject Find(string name) =>
            ActiveObjects().FirstOrDefault(g => g.name == name)
            ?? (SceneManager.AllRoots().SelectMany(r => r.transform.SelfAndDescendants()).Any(t => t.name == name)
                ? null : UnityStandIn.Host.Placeholder(name));

        // Calls the named method taking the value on each behaviour, as SendMessage does.
        internal void SendMessage(string methodName, object value)
        {
            foreach (var behaviour in GetComponents<MonoBehaviour>())
                behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { value.GetType() }, null)
                    ?.Invoke(behaviour, new[] { value });
        }

        public static GameObject FindWithTag(string tag) => ActiveObjects().FirstOrDefault(g => g.tag == tag);

        internal static IEnumerable<GameObject> ActiveObjects() =>
            SceneManager.AllRoots().SelectMany(r => r.transform.SelfAndDescendants()).Select(t => t.gameObject)
                .Where(g => g.activeInHierarchy);

        // Awake and OnEnable of each behaviour, then the active children, depth first.
        internal void Activate()
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour behaviour && !c.destroyed && activeInHierarchy) behaviour.WakeUp();
            foreach (var child in transform.children.ToArray())
                if (child.gameObject.activeFlag && activeInHierarchy) child.gameObject.Activate();
        }

        internal void Deactivate()
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour behaviour) behaviour.Sleep();
            foreach (var child in transform.children.ToArray())
                if (child.gameObject.activeFlag) child.gameObject.Deactivate();
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) Deactivate();
            DestroyTree();
            transform.Detach();
            MoveToScene(null);
        }

        void DestroyTree()
        {
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyTree();
            foreach (var c in components.ToArray())
            {
                (c as MonoBehaviour)?.Retire();
                c.destroyed = true;
            }
            destroyed = true;
        }
    }
}
