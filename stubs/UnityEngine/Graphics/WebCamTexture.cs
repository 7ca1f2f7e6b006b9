// Stands in for UnityEngine.WebCamTexture: the player has one camera device, a placeholder whose
// texture shows blank frames of the requested size, or what the host puts before it (Host.CameraFrame).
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

        public Color32[] GetPixels32() => Host.CameraFrame?.Length == width * height ? Host.CameraFrame : new Color32[width * height];
    }
}
