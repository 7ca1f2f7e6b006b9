// Stands in for UnityEngine.Texture and RenderTexture: size and sampling settings; a render texture
// holds what a camera last rendered into it (see Camera.Render).
namespace UnityEngine
{
    public enum TextureWrapMode { Repeat }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public static RenderTexture active { get; set; }

        // Row 0 at the bottom; null until a camera renders into it.
        internal Color[] pixels;
    }
}
