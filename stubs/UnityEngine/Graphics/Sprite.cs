// Stands in for UnityEngine.Sprite: an image made from a texture for the UI; nothing is drawn.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
    }
}
