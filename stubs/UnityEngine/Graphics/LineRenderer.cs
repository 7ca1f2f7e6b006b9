// Stands in for UnityEngine.LineRenderer and AnimationCurve: the line's settings and points as plain
// data; a camera rendering into a render texture draws it (see Camera.Render).
using System;

namespace UnityEngine
{
    public sealed class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];

        public int positionCount { get => m_Positions.Length; set => Array.Resize(ref m_Positions, value); }

        internal Vector3[] positions => m_Positions;

        public void SetVertexCount(int count) => positionCount = count;

        // An index out of range is left out (Unity logs it).
        public void SetPosition(int index, Vector3 position)
        {
            if (index >= 0 && index < m_Positions.Length) m_Positions[index] = position;
        }

        // As many as positionCount holds.
        public void SetPositions(Vector3[] positions) => Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length));

        public bool loop { get; set; }
        public bool useWorldSpace { get; set; } = true;
        public int numCornerVertices { get; set; }
        public float widthMultiplier { get; set; } = 1f;
        public AnimationCurve widthCurve { get; set; }
    }

    // Only drawing reads a curve, so its keys are not kept.
    public class AnimationCurve
    {
        public void AddKey(float time, float value) { }
    }
}
