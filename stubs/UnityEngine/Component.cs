// Stands in for UnityEngine.Component and UnityEngine.Behaviour: what is attached to a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        [System.NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public T GetComponent<T>() => go != null ? go.GetComponent<T>() : default;
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && go != null && go.activeInHierarchy;
    }
}
