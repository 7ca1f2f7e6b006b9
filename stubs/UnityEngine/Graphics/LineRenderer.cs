// Stands in for UnityEngine.LineRenderer and AnimationCurve: the line's points and settings as plain
// data; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];

        internal LineRenderer() { }

        public int positionCount
        {
            get => m_Positions.Length;
            set => Array.Resize(ref m_Positions, Math.Max(value, 0));
        }

        [Obsolete("Use positionCount instead.")]
        public void SetVertexCount(int count) => positionCount = count;

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length) Debug.LogError("LineRenderer.SetPosition index out of bounds!");
            else m_Positions[index] = position;
        }

        // Sets as many points as the array and the current count both have.
        public void SetPositions(Vector3[] positions) =>
            Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length));

        public bool loop { get; set; }
        public bool useWorldSpace { get; set; } = true;
        public int numCornerVertices { get; set; }
        public float widthMultiplier { get; set; } = 1f;
        public AnimationCurve widthCurve { get; set; } = new AnimationCurve();
    }

    public class AnimationCurve
    {
        readonly List<Vector2> m_Keys = new List<Vector2>();

        // Adds a key in time order; the index of the key.
        public int AddKey(float time, float value)
        {
            int i = m_Keys.FindIndex(k => k.x > time);
            if (i < 0) i = m_Keys.Count;
            m_Keys.Insert(i, new Vector2(time, value));
            return i;
        }
    }
}
