// Stands in for UnityEngine.LineRenderer and AnimationCurve: the line's settings as plain data;
// nothing is drawn, so its points are not kept (only their count).
namespace UnityEngine
{
    public sealed class LineRenderer : Renderer
    {
        public int positionCount { get; set; }

        public void SetVertexCount(int count) => positionCount = count;

        public void SetPosition(int index, Vector3 position) { }

        public void SetPositions(Vector3[] positions) { }

        public bool loop { get; set; }
        public bool useWorldSpace { get; set; }
        public int numCornerVertices { get; set; }
        public float widthMultiplier { get; set; }
        public AnimationCurve widthCurve { get; set; }
    }

    // Only drawing reads a curve, so its keys are not kept.
    public class AnimationCurve
    {
        public void AddKey(float time, float value) { }
    }
}
