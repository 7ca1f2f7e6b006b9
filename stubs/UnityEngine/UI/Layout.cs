// Stands in for UnityEngine.UI's layout helpers and GraphicRaycaster: they keep their settings;
// there is no layout pass, and the raycaster finds nothing since nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GridLayoutGroup : UIBehaviour
    {
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
    }

    public class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode { None, EnvelopeParent }

        public AspectMode aspectMode { get; set; }
        public float aspectRatio { get; set; }
    }

    public class GraphicRaycaster : UIBehaviour
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) { }
    }
}
