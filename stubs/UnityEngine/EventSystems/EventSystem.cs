// Stands in for UnityEngine.EventSystems: the event system, pointer event data and the handler
// interfaces. Nothing is drawn, so no pointer is ever over a UI object, raycasts find nothing and
// no handler is called.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        // A Unity scene holds an EventSystem; when none is enabled one is made in the active scene.
        public static EventSystem current =>
            systems.Find(s => s != null) ?? new GameObject("EventSystem").AddComponent<EventSystem>();

        void OnEnable() => systems.Add(this);
        void OnDisable() => systems.Remove(this);

        public bool IsPointerOverGameObject() => false;

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) => raycastResults.Clear();
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public GameObject pointerEnter => null;
        public Camera enterEventCamera => null;
    }

    public struct RaycastResult { }

    public interface IPointerClickHandler { }
    public interface IPointerDownHandler { }
    public interface IPointerUpHandler { }
    public interface IDragHandler { }
    public interface IEndDragHandler { }
}
