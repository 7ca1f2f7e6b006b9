// Stands in for UnityEngine.Camera: the projection between world and screen (perspective or
// orthographic, screen origin at the bottom left) and the main camera lookup. Render draws only
// into a render texture, and only the line renderers.
using System;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        // The first enabled camera on an active GameObject tagged "MainCamera".
        public static Camera main =>
            FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; } = 0.3f;
        public float depth { get; set; }
        public RenderTexture targetTexture { get; set; }

        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

        // Width over height of the target.
        public float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;

        // Draws the scene in Unity. Here it draws into the target texture the enabled line renderers
        // in view (as a signature's strokes), each an opaque white line of its width (Unity's line
        // colour where the material's is not kept), on a clear texture; nothing else is drawn.
        public void Render()
        {
            if (targetTexture == null) return;
            var pixels = targetTexture.pixels = new Color[pixelWidth * pixelHeight];
            foreach (var line in FindObjectsOfType<LineRenderer>().Where(l => l.enabled))
            {
                var points = line.positions.Select(p => WorldToScreenPoint(line.useWorldSpace ? p : line.transform.TransformPoint(p))).ToArray();
                for (int i = 1; i < points.Length; i++)
                    if (points[i - 1].z > 0 && points[i].z > 0)
                        Stroke(pixels, points[i - 1], points[i], line.widthMultiplier * pixelHeight / (4f * HalfExtent(points[i].z).y));
            }
        }

        // The pixels within half a width of the segment, at least the ones it passes through.
        void Stroke(Color[] pixels, Vector3 a, Vector3 b, float half)
        {
            half = Math.Max(half, 0.5f);
            Vector2 ab = new Vector2(b.x - a.x, b.y - a.y);
            float length2 = ab.x * ab.x + ab.y * ab.y;
            for (int y = Math.Max(0, (int)(Math.Min(a.y, b.y) - half)); y < Math.Min(pixelHeight, Math.Max(a.y, b.y) + half); y++)
                for (int x = Math.Max(0, (int)(Math.Min(a.x, b.x) - half)); x < Math.Min(pixelWidth, Math.Max(a.x, b.x) + half); x++)
                {
                    float px = x + 0.5f - a.x, py = y + 0.5f - a.y;
                    float t = length2 > 0 ? Mathf.Clamp01((px * ab.x + py * ab.y) / length2) : 0f;
                    float dx = px - t * ab.x, dy = py - t * ab.y;
                    if (dx * dx + dy * dy <= half * half) pixels[y * pixelWidth + x] = Color.white;
                }
        }

        // Half the view's height and width at distance 1 (perspective) or in world units (orthographic).
        Vector2 HalfExtent(float distance)
        {
            float half = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5) * distance;
            return new Vector2(half * aspect, half);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            Vector2 half = HalfExtent(local.z);
            return new Vector3((local.x / half.x + 1f) * 0.5f * pixelWidth, (local.y / half.y + 1f) * 0.5f * pixelHeight, local.z);
        }

        // position.z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            Vector2 half = HalfExtent(position.z);
            var local = new Vector3((position.x / pixelWidth * 2f - 1f) * half.x, (position.y / pixelHeight * 2f - 1f) * half.y, position.z);
            return t.position + t.rotation * local;
        }

        // A ray from the near plane through the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 direction = orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, direction);
        }
    }
}
