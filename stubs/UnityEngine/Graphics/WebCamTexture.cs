// Stands in for UnityEngine.WebCamTexture: the player has one camera device, a placeholder whose
// texture shows blank frames of the requested size, or the picture the host holds before it
// (Host.CameraPicture), fitted whole into the frame.
using System;
using UnityStandIn;

namespace UnityEngine
{
    public struct WebCamDevice
    {
        public string name => "Camera";
    }

    public sealed class WebCamTexture : Texture
    {
        internal WebCamTexture() { }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
            : this(deviceName, requestedWidth, requestedHeight) { }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
        {
            width = requestedWidth;
            height = requestedHeight;
        }

        public static WebCamDevice[] devices => new WebCamDevice[1];

        public int videoRotationAngle => 0;
        public bool videoVerticallyMirrored => false;

        public void Play() { }
        public void Pause() { }
        public void Stop() { }

        // The picture as large as the frame holds it whole, at its centre (nearest pixels); blank around it.
        public Color32[] GetPixels32()
        {
            var frame = new Color32[width * height];
            var picture = Host.CameraPicture;
            if (picture == null) return frame;
            float scale = Math.Min((float)width / picture.width, (float)height / picture.height);
            int w = (int)(picture.width * scale), h = (int)(picture.height * scale);
            int left = (width - w) / 2, bottom = (height - h) / 2;
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                    frame[(bottom + y) * width + left + x] = picture.GetPixel((int)(x / scale), (int)(y / scale));
            return frame;
        }
    }
}
