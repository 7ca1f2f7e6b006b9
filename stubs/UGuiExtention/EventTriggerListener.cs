// Stands in for the project's vendored EventTriggerListener (UGUI extension): the click event of a
// GameObject, which no pointer raises here (nothing is drawn to click on).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UGuiExtention
{
    public class EventTriggerListener : MonoBehaviour
    {
        public UnityEvent<PointerEventData> OnMouseClick = new UnityEvent<PointerEventData>();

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
