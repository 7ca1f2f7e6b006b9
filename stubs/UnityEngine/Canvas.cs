// Stands in for UnityEngine.Canvas, CanvasGroup, RenderMode and RectTransformUtility: the UI root and
// its settings (nothing is drawn).
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceCamera }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public static class RectTransformUtility
    {
        // The screen point on the rectangle's plane, in its local space: seen through the camera,
        // or taken as it is without one (screen-space overlay).
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            var world = new Vector3(screenPoint.x, screenPoint.y, 0f);
            if (cam != null)
            {
                var ray = cam.ScreenPointToRay(world);
                if (!new Plane(rect.rotation * Vector3.back, rect.position).Raycast(ray, out float distance)) return false;
                world = ray.origin + ray.direction * distance;
            }
            var local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }
    }
}
