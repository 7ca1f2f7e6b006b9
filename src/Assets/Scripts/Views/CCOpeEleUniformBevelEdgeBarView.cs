/*
 * Places a triangle roof pattern in the frame the user clicks. The button makes this view's type
 * the shared command. While it stays active, LateUpdate skips clicks over UI and turns a
 * left-button release over a frame into one ClickSignal dispatch. That dispatch carries the
 * command, the frame key and the click point in the frame's own coordinates.
 */
using Assets.Scripts.Comm;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCOpeEleUniformBevelEdgeBarView : View
    {
        private Button button;

        /// <summary>
        /// Public, so each button instance can carry its own command. Clicks are handled only while
        /// the shared command equals it.
        /// </summary>
        public SHCommandType type = SHCommandType.Create_AnyTriangleRoofUniformFour;

        public Signal<GALSARENSingleDrawParameter> ClickSignal = new Signal<GALSARENSingleDrawParameter>();

        internal void Init()
        {

            this.button = GetComponent<Button>();
            if (this.button != null)
            {
                this.button.onClick.AddListener(OnButtonClick);
            }
        }
        /// <summary>
        /// Only selects the tool. Nothing is drawn until the next click over a frame.
        /// </summary>
        private void OnButtonClick()
        {
            VirtualSunHouseHelper.CmdType = this.type;

        }

        /// <summary>
        /// Returns true when any UI graphic lies under the cursor, so clicks on panels never reach
        /// the frames.
        /// </summary>
        private bool CheckGuiRaycastObjects()
        {
            PointerEventData eventData = new PointerEventData(VirtualSunHouseHelper.UIEventSystem)
            {
                pressPosition = Input.mousePosition,
                position = Input.mousePosition
            };

            List<RaycastResult> list = new List<RaycastResult>();

            VirtualSunHouseHelper.UIGraphicRaycaster.Raycast(eventData, list);
            return list.Count > 0;
        }

        public void LateUpdate()
        {
            if (type != VirtualSunHouseHelper.CmdType)
            {
                return;
            }

            if (VirtualSunHouseHelper.GALSARENObjectScript.Count == 0)
            {
                return;
            }
            if (CheckGuiRaycastObjects())
            {
                return;
            }
            if (VirtualSunHouseHelper.IsOnUGUI())
            {
                return;
            }

            if (Input.GetMouseButtonUp(0))
            {
                bool isExists = false;
                var para = new GALSARENSingleDrawParameter();
                var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                // The loop does not break, so the last frame in map order that contains the cursor
                // decides the parameter.
                foreach (var item in VirtualSunHouseHelper.GALSARENReleationMap)
                {
                    var frame = item.Value as FrameBase;
                    if (frame != null && item.Value.CheckIn(Input.mousePosition))
                    {
                        isExists = true;
                        para.cmdType = type;
                        para.OwnID = item.Key;
                        para.MousePos = Input.mousePosition;
                        var mousePos = Input.mousePosition;
                        // The camera-to-frame distance along z is the depth that puts the world
                        // point on the frame's plane.
                        mousePos.z = Mathf.Abs(frame.AttachObject.transform.position.z - Camera.main.gameObject.transform.position.z);
                        Vector3 sPoint = Camera.main.ScreenToWorldPoint(mousePos);
                        para.WorldPosVector = frame.TransAbsoluteToVector(new Vector3d(sPoint));
                    }
                }
                if (isExists)
                {
                    ClickSignal.Dispatch(para);
                }
            }
        }
    }
}
