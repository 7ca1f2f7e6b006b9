// Stands in for the Unity build of ZXing.Net: the non-generic BarcodeWriter/BarcodeReader on Color32
// pixels (rows bottom-up, as Unity's textures hold them), over the served ZXing.Net package.
using UnityEngine;

namespace ZXing
{
    public class BarcodeWriter : BarcodeWriterGeneric
    {
        public Color32[] Write(string contents)
        {
            var matrix = Encode(contents);
            var pixels = new Color32[matrix.Width * matrix.Height];
            for (int y = 0; y < matrix.Height; y++)
                for (int x = 0; x < matrix.Width; x++)
                    pixels[(matrix.Height - 1 - y) * matrix.Width + x] = matrix[x, y] ? new Color32(0, 0, 0, 255) : new Color32(255, 255, 255, 255);
            return pixels;
        }
    }

    public class BarcodeReader : BarcodeReaderGeneric
    {
        /// <summary>
        /// Null when no code is found.
        /// </summary>
        public Result Decode(Color32[] rawColor32, int width, int height)
        {
            var rgba = new byte[rawColor32.Length * 4];
            for (int i = 0; i < rawColor32.Length; i++)
            {
                int top = ((height - 1 - i / width) * width + i % width) * 4;
                rgba[top] = rawColor32[i].r;
                rgba[top + 1] = rawColor32[i].g;
                rgba[top + 2] = rawColor32[i].b;
                rgba[top + 3] = rawColor32[i].a;
            }
            return Decode(rgba, width, height, RGBLuminanceSource.BitmapFormat.RGBA32);
        }
    }
}
