// Stands in for UnityEngine.EventSystems: the event system, pointer event data and the handler
// interfaces. Nothing is drawn, so no pointer is ever over a UI object and raycasts find nothing;
// the handlers are called by the player's click and hold actions (stubs/Player/Actions.cs).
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
        public GameObject pointerEnter { get; set; }
        public Camera enterEventCamera => null;
    }

    public struct RaycastResult { }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { }
    public interface IEndDragHandler { }
}
