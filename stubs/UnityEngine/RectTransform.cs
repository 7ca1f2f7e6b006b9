// Stands in for UnityEngine.RectTransform: the rectangle of a UI object, laid out against its
// parent's rectangle by anchors, pivot and sizeDelta (nothing is drawn).
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        // The code sizes the vertical axis only, from the bottom edge.
        public enum Axis { Vertical }
        public enum Edge { Bottom }

        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_SizeDelta = new Vector2(100f, 100f), m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }

        Vector2 ParentSize() => parent is RectTransform p ? p.rect.size : Vector2.zero;

        // A canvas at the root covers the screen (the code has screen-space canvases only).
        public Rect rect
        {
            get
            {
                var parentSize = ParentSize();
                var size = parent == null && gameObject.Held<Canvas>() != null ? new Vector2(Screen.width, Screen.height)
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

        public void SetSizeWithCurrentAnchors(Axis axis, float size) =>
            m_SizeDelta.y = size - ParentSize().y * (m_AnchorMax.y - m_AnchorMin.y);

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            var position = anchoredPosition;
            m_AnchorMin.y = m_AnchorMax.y = 0;
            m_SizeDelta.y = size;
            anchoredPosition = new Vector2(position.x, inset + size * m_Pivot.y);
        }
    }
}
