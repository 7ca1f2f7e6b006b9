// Stands in for UnityEngine.TextMesh: 3D text as plain data; nothing is drawn.
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        internal TextMesh() { }

        public string text { get; set; } = "Hello World";
        public Color color { get; set; } = Color.white;
        public float characterSize { get; set; } = 1f;
    }
}
