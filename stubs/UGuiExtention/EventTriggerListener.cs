// Stands in for the project's vendored EventTriggerListener (UGUI extension): an EventTrigger that
// raises OnMouseClick when the pointer clicks its GameObject.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UGuiExtention
{
    public class EventTriggerListener : EventTrigger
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

        public override void OnPointerClick(PointerEventData eventData)
        {
            OnMouseClick.Invoke(eventData);
        }
    }
}
