// Stands in for UnityEngine.TextMesh: 3D text as plain data; nothing is drawn.
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        public string text { get; set; }
        public Color color { get; set; }
        public float characterSize { get; set; }
    }
}
