// Stands in for UnityEngine.Object: the base of every engine object, with Unity's null semantics
// (a destroyed object compares equal to null), Destroy, Instantiate (a deep copy) and the finders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;

        public virtual string name { get; set; } = "";

        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        // Removes the object at the end of the frame (or t seconds later), as Unity does.
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj != null) UnityStandIn.Host.ScheduleDestroy(obj, Time.time + t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj != null) obj.DestroyNow();
        }

        internal virtual void DestroyNow() => destroyed = true;

        // The callers pass GameObjects.
        public static void DontDestroyOnLoad(Object target)
        {
            // A Component passed here is ignored by this stub, whereas Unity also keeps that
            // component's GameObject across scene loads.
            if (target is GameObject go) go.transform.rootTransform.gameObject.MoveToScene(SceneManager.dontDestroyOnLoad);
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Clone(original, null, t => t.SetPositionAndRotation(position, rotation));

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));

        // Objects of the type on active GameObjects of the loaded scenes (prefabs are in no scene).
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = GameObject.ActiveObjects()
                .SelectMany<GameObject, Object>(g => type == typeof(GameObject) ? new Object[] { g } : g.components.Where(type.IsInstanceOfType))
                .ToList();
            var result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }

        // ---- Instantiate: a deep copy of the hierarchy and its components ----

        static Object Clone(Object original, Transform parent, Action<Transform> place = null)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject root = CloneHierarchy(sourceGo, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
            root.name = sourceGo.name + "(Clone)";
            if (parent != null) root.transform.Attach(parent, false);
            else root.MoveToScene(SceneManager.activeScene);
            if (parent == null && sourceGo.transform.parent != null)
                root.transform.SetPositionAndRotation(sourceGo.transform.position, sourceGo.transform.rotation);
            place?.Invoke(root.transform);
            if (root.activeInHierarchy) root.Activate();
            return map[original];
        }

        static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, null) { tag = source.tag, placeholder = source.placeholder };
            go.SetActiveSilently(source.activeSelf);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components)
                if (!(c is Transform)) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in source.transform)
                CloneHierarchy(child.gameObject, map).transform.Attach(go.transform, false);
            return go;
        }

        // Engine types copy all their state; other types only what Unity serializes: public or
        // [SerializeField] fields of serializable types. Bookkeeping is [NonSerialized].
        static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            for (var t = source.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = IsEngine(t);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f, engine)) f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
            }
        }

        static bool IsEngine(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine");

        internal static bool IsSerialized(FieldInfo f, bool engine)
        {
            if (f.IsNotSerialized || f.IsInitOnly) return false;
            if (engine) return true;
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType);
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (IsEngine(t) && t.IsValueType) return true;
            return t.IsSerializable && !t.IsAbstract && !(t.Namespace ?? "").StartsWith("System");
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var copy) ? copy : o;
                case string _: return value;
                // An event field comes out of the copy as a new empty event in this stub, so
                // persistent listeners set on the original are dropped, while Unity copies them
                // into the clone.
                case UnityEventBase e: return Activator.CreateInstance(e.GetType());
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    return array;
            }
            var type = value.GetType();
            if (type.IsValueType) return value;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(CopyValue(item, map, depth));
                return list;
            }
            if (!type.IsSerializable || (type.Namespace ?? "").StartsWith("System")) return value;
            if (depth >= 10) return null;
            var instance = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, instance, map, depth + 1);
            return instance;
        }
    }
}
