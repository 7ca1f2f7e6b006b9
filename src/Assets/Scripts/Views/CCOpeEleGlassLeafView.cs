/*
 * Selects the command in type when its button is clicked and highlights that button among its
 * siblings. Each LateUpdate, while CmdType equals type and is Create_GlassLeaf, and ObjectScript
 * is not empty, it ignores pointers over UI. Otherwise, on a left-button release, it searches
 * ReleationMap for a Frame containing the mouse and dispatches ClickSignal with the frame, its
 * key, the screen position and the world position on that frame's depth.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.Scripts.Views
{
    public class CCOpeEleGlassLeafView : strange.extensions.mediation.impl.View
    {
        private UnityEngine.UI.Button button;

        /// <summary>
        /// Copied into CmdType on click; LateUpdate acts only when this equals both CmdType and
        /// Create_GlassLeaf.
        /// </summary>
        public CommandType type;

        public Signal<LeafParameter> ClickSignal =
            new strange.extensions.signal.impl.Signal<LeafParameter>();

        internal void Init()
        {
            button = gameObject.GetComponent<UnityEngine.UI.Button>();
            if (button != null)
            {
                button.onClick.AddListener(OnButtonClick);
            }
        }

        private void OnButtonClick()
        {
            VirtualCCHelper.CmdType = type;
            // Resetting every sibling Image to white first means only this button's nearest Image
            // keeps the highlight colour.
            var children = gameObject.transform.parent.GetComponentsInChildren<UnityEngine.UI.Image>();
            foreach (UnityEngine.UI.Image child in children)
            {
                child.color = new Color(1f, 1f, 1f);
            }
            gameObject.GetComponentInParent<UnityEngine.UI.Image>().color =
                new Color(253f / 255f, 124f / 255f, 76f / 255f);
        }

        /// <summary>
        /// Raycasts the UI at the mouse position; any result means the pointer is over UI.
        /// </summary>
        bool CheckGuiRaycastObjects()
        {
            UnityEngine.EventSystems.PointerEventData eventData = new UnityEngine.EventSystems.PointerEventData(VirtualCCHelper.EventSystem);
            eventData.pressPosition = Input.mousePosition;
            eventData.position = Input.mousePosition;

            System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult> list = new System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult>();
            VirtualCCHelper.GraphicRaycaster.Raycast(eventData, list);
            return list.Count > 0;
        }

        public void LateUpdate()
        {
            if (type != VirtualCCHelper.CmdType)
            {
                return;
            }
            // Nothing is done until at least one object exists in ObjectScript.
            if (VirtualCCHelper.ObjectScript.Count == 0)
            {
                return;
            }
            if (VirtualCCHelper.CmdType != CommandType.Create_GlassLeaf)
            {
                return;
            }
            //判断是否在UGUI上
            if (CheckGuiRaycastObjects())
            {
                return;
            }
            // A second UI test via IsOnUGUI; either check returning true skips the click.
            if (VirtualCCHelper.IsOnUGUI())
            {
                return;
            }

            //判断鼠标是否抬起
            if (Input.GetMouseButtonUp(0))
            {
                bool isInFrameObject = false;
                LeafParameter leafParameter = new LeafParameter();
                Ray ray = Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);

                // There is no break, so when frames overlap, the parameter holds the last matching
                // frame in map iteration order.
                foreach (var item in VirtualCCHelper.ReleationMap)
                {
                    if (item.Value.CheckIn(Input.mousePosition))
                    {
                        Frame temframe = item.Value as Frame;
                        if (temframe != null)
                        {
                            isInFrameObject = true;
                            leafParameter.type = type;
                            leafParameter.OwnID = item.Key;
                            leafParameter.OwnFrame = temframe;
                            leafParameter.MousePos = Input.mousePosition;
                            Vector3 uguipos = Input.mousePosition;
                            // The depth is the absolute z distance from camera to frame, so
                            // ScreenToWorldPoint returns a point on the frame's plane. For
                            // example, camera z -10 and frame z 2 give 12.
                            uguipos.z = System.Math.Abs(temframe.AttachObject.transform.position.z - Camera.main.gameObject.transform.position.z);
                            Vector3 pos_t = Camera.main.ScreenToWorldPoint(uguipos);
                            leafParameter.WorldPos = pos_t;
                        }
                    }
                }

                //是否调用委托
                if (isInFrameObject)
                {
                    // Sent only when the release fell inside at least one Frame.
                    ClickSignal.Dispatch(leafParameter);
                }
            }
        }
    }
}
