// Stands in for UnityEngine.RectTransform: the rectangle of a UI object, laid out against its
// parent's rectangle by anchors, pivot and sizeDelta (nothing is drawn).
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public enum Edge { Left, Right, Top, Bottom }

        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_SizeDelta = new Vector2(100f, 100f), m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }

        Vector2 ParentSize() => parent is RectTransform p ? p.rect.size : Vector2.zero;

        // A screen-space canvas at the root covers the screen.
        public Rect rect
        {
            get
            {
                var canvas = parent == null ? gameObject.GetComponent<Canvas>() : null;
                var parentSize = ParentSize();
                var size = canvas != null && canvas.renderMode != RenderMode.WorldSpace ? new Vector2(Screen.width, Screen.height)
                    : new Vector2(m_SizeDelta.x + parentSize.x * (m_AnchorMax.x - m_AnchorMin.x), m_SizeDelta.y + parentSize.y * (m_AnchorMax.y - m_AnchorMin.y));
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        // The pivot's offset from the anchor reference point in the parent's rectangle.
        public Vector2 anchoredPosition
        {
            get
            {
                var r = AnchorReference();
                return new Vector2(localPosition.x - r.x, localPosition.y - r.y);
            }
            set
            {
                var r = AnchorReference();
                localPosition = new Vector3(value.x + r.x, value.y + r.y, localPosition.z);
            }
        }

        Vector2 AnchorReference()
        {
            if (!(parent is RectTransform p)) return Vector2.zero;
            var pr = p.rect;
            return new Vector2(pr.x + pr.width * (m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x),
                pr.y + pr.height * (m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y));
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            m_SizeDelta = With(m_SizeDelta, i, size - Get(ParentSize(), i) * (Get(m_AnchorMax, i) - Get(m_AnchorMin, i)));
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int i = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            var position = anchoredPosition;
            m_AnchorMin = With(m_AnchorMin, i, end ? 1 : 0);
            m_AnchorMax = With(m_AnchorMax, i, end ? 1 : 0);
            m_SizeDelta = With(m_SizeDelta, i, size);
            anchoredPosition = With(position, i, end ? -inset - size * (1 - Get(m_Pivot, i)) : inset + size * Get(m_Pivot, i));
        }

        static float Get(Vector2 v, int i) => i == 0 ? v.x : v.y;
        static Vector2 With(Vector2 v, int i, float value) => i == 0 ? new Vector2(value, v.y) : new Vector2(v.x, value);
    }
}
