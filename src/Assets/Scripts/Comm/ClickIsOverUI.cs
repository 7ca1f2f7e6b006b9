using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// Touch test against the UI: EventSystem.IsPointerOverGameObject only knows the mouse, so a
    /// touch position is ray cast through the current EventSystem instead.
    /// </summary>
    public class ClickIsOverUI
    {
        public static readonly ClickIsOverUI Instance = new ClickIsOverUI();

        public bool IsPointerOverUIObject(Vector2 screenPosition)
        {
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = screenPosition;
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, results);
            return results.Count > 0;
        }
    }
}
