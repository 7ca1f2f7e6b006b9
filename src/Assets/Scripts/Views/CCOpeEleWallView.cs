/*
 * Makes a toolbar button into the wall tool. A click only sets VirtualCCHelper.CmdType to the type
 * set in the Inspector; there is no panel and no highlight. While that type is selected and equals
 * Create_Wall, LateUpdate waits for a left-button release that is not over any UI. It then finds
 * the Frame under the cursor in VirtualCCHelper.ReleationMap and sends a WallParameter through
 * ClickSignal. The parameter holds the frame, its key and the cursor in screen and world space.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCOpeEleWallView : View
    {
        private Button button;
        public Signal<WallParameter> ClickSignal = new Signal<WallParameter>();
        public CommandType type;

        internal void Init()
        {
            button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(OnButtonClick);
            }
        }

        private void OnButtonClick()
        {
            VirtualCCHelper.CmdType = type;
        }

        private bool CheckGuiRaycastObjects()
        {
            PointerEventData eventData = new PointerEventData(VirtualCCHelper.EventSystem);
            eventData.pressPosition = Input.mousePosition;
            eventData.position = Input.mousePosition;

            List<RaycastResult> list = new List<RaycastResult>();
            VirtualCCHelper.GraphicRaycaster.Raycast(eventData, list);
            return list.Count > 0;
        }

        public void LateUpdate()
        {
            if (type != VirtualCCHelper.CmdType)
                return;
            // With no entries in ReleationMap there is nothing to hit, so the frame's update ends
            // here.
            if (VirtualCCHelper.ReleationMap.Count == 0)
                return;

            // Because type is public, this branch runs only when it is set to Create_Wall. Any
            // other value still selects the command on click but never sends anything.
            if (VirtualCCHelper.CmdType == CommandType.Create_Wall)
            {
                // The release is ignored if a GraphicRaycaster hit or IsOnUGUI shows the cursor is
                // over the interface.
                if (CheckGuiRaycastObjects())
                    return;
                if (VirtualCCHelper.IsOnUGUI())
                    return;
                if (Input.GetMouseButtonUp(0))
                {
                    //释放鼠标左键
                    bool isIn = false;
                    var wallParameter = new WallParameter();
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    // The loop has no break. If several Frames contain the cursor, the last one
                    // enumerated fills the parameter.
                    foreach (var item in VirtualCCHelper.ReleationMap)
                    {
                        if (item.Value.CheckIn(Input.mousePosition))
                        {
                            Frame frame = item.Value as Frame;
                            if (frame != null)
                            {
                                {
                                    //在范围内
                                    isIn = true;
                                    wallParameter.type = type;
                                    wallParameter.OwnID = item.Key;
                                    wallParameter.OwnFrame = frame;
                                    wallParameter.MousePos = Input.mousePosition;
                                    var world = Input.mousePosition;
                                    // The depth is the camera-to-frame z distance, so
                                    // ScreenToWorldPoint returns a point on the frame's plane.
                                    world.z = Math.Abs(frame.AttachObject.transform.position.z - Camera.main.transform.position.z);
                                    Vector3 wp = Camera.main.ScreenToWorldPoint(world);
                                    wallParameter.WorldPos = wp;
                                }
                            }
                        }
                    }
                    // A release outside every Frame sends nothing.
                    if (isIn)
                    {
                        ClickSignal.Dispatch(wallParameter);
                    }
                }
            }
        }
    }
}
