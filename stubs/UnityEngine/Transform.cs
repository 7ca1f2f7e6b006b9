// Stands in for UnityEngine.Transform and RectTransform: local position, rotation and scale, the
// parent chain and children, and world values worked out through the chain as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Vector3 m_LocalPosition;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;
        [NonSerialized] Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => m_Parent != null ? m_Parent.TransformPoint(m_LocalPosition) : m_LocalPosition;
            set => m_LocalPosition = m_Parent != null ? m_Parent.InverseTransformPoint(value) : value;
        }

        public Quaternion rotation
        {
            get => m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation;
            set => m_LocalRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value;
        }

        public Vector3 lossyScale => m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, m_LocalScale) : m_LocalScale;

        public Vector3 forward => rotation * Vector3.forward;

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            var p = m_LocalRotation * Vector3.Scale(m_LocalScale, position) + m_LocalPosition;
            return m_Parent != null ? m_Parent.TransformPoint(p) : p;
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            var p = (m_Parent != null ? m_Parent.InverseTransformPoint(position) : position) - m_LocalPosition;
            return Divide(Quaternion.Inverse(m_LocalRotation) * p, m_LocalScale);
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void Translate(Vector3 translation) => position += TransformDirection(translation);

        static Vector3 Divide(Vector3 v, Vector3 scale) =>
            new Vector3(scale.x != 0 ? v.x / scale.x : 0, scale.y != 0 ? v.y / scale.y : 0, scale.z != 0 ? v.z / scale.z : 0);

        // ---- hierarchy ----

        public Transform parent { get => m_Parent; set => SetParent(value); }

        // Keeps the world position, rotation and (as far as it can) scale, as Unity does.
        public void SetParent(Transform parent) => SetParent(parent, true);

        // worldPositionStays false keeps the local values instead.
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (!worldPositionStays) { Attach(parent, true); return; }
            var worldPosition = position;
            var worldRotation = rotation;
            var worldScale = lossyScale;
            if (!Attach(parent, true)) return;
            position = worldPosition;
            rotation = worldRotation;
            var parentScale = m_Parent != null ? m_Parent.lossyScale : Vector3.one;
            m_LocalScale = Divide(worldScale, parentScale);
        }

        // Moves this object under the parent (or to the root of its scene); an object that becomes
        // active or inactive in the hierarchy gets its behaviours' messages.
        internal bool Attach(Transform parent, bool activate)
        {
            if (ReferenceEquals(parent, m_Parent)) return false;
            for (var p = parent; p is object; p = p.m_Parent)
                if (ReferenceEquals(p, this)) return false;
            bool was = gameObject.activeInHierarchy;
            var scene = rootTransform.gameObject.sceneData;
            Detach();
            if (parent != null)
            {
                gameObject.MoveToScene(null);
                m_Parent = parent;
                parent.children.Add(this);
            }
            else gameObject.MoveToScene(scene);
            if (activate && !was && gameObject.activeInHierarchy) gameObject.Activate();
            else if (activate && was && !gameObject.activeInHierarchy) gameObject.Deactivate();
            return true;
        }

        internal void Detach()
        {
            m_Parent?.children.Remove(this);
            m_Parent = null;
        }

        internal Transform rootTransform => m_Parent != null ? m_Parent.rootTransform : this;

        internal IEnumerable<Transform> SelfAndDescendants() =>
            new[] { this }.Concat(children.ToArray().SelectMany(c => c.SelfAndDescendants()));

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            while (gameObject.placeholder && index >= children.Count) Placeholder("Child" + children.Count);
            // An index past the end throws ArgumentOutOfRangeException from the list here, where
            // Unity throws UnityException; on a placeholder the loop above instead makes blank
            // placeholder children up to that index.
            return children[index];
        }

        public void SetAsFirstSibling()
        {
            var siblings = m_Parent != null ? m_Parent.children : null;
            // At the root this stub leaves the order unchanged, while Unity moves a root object to
            // the front of its scene's root list.
            if (siblings == null) return;
            siblings.Remove(this);
            siblings.Insert(0, this);
        }

        // A path of child names separated by '/'; inactive children count. A placeholder's missing
        // child is made (a placeholder too).
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part) ?? (t.gameObject.placeholder ? t.Placeholder(part) : null);
                if (t == null) return null;
            }
            return t;
        }

        Transform Placeholder(string name)
        {
            var child = new GameObject(name, null) { placeholder = true }.transform;
            child.Attach(this, true);
            return child;
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }
    }
}
