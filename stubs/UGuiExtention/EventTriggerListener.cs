// Stands in for the project's vendored EventTriggerListener (UGUI extension): the click event of a
// GameObject, raised by the player's click action.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UGuiExtention
{
    public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
    {
        public UnityEvent<PointerEventData> OnMouseClick = new UnityEvent<PointerEventData>();

        public void OnPointerClick(PointerEventData eventData) => OnMouseClick.Invoke(eventData);

        /// <summary>
        /// The object's listener, added on first use.
        /// </summary>
        public static EventTriggerListener Get(GameObject go)
        {
            var listener = go.GetComponent<EventTriggerListener>();
            return listener != null ? listener : go.AddComponent<EventTriggerListener>();
        }
    }
}
