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
        // The screen point in the rectangle's local space, taken as it is: the callers pass the
        // camera of a pointer event, which is none here (as over a screen-space overlay canvas).
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}
