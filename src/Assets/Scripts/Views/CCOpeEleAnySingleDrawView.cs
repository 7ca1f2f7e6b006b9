/*
 * While its command is current, LateUpdate turns a left-button release into a pick on the frames
 * in GALSARENReleationMap. A button press writes type into the shared
 * VirtualSunHouseHelper.CmdType, which is what turns picking on. Releases over UI are ignored;
 * both a GraphicRaycaster test and IsOnUGUI check for this. Each FrameBase whose CheckIn accepts
 * the mouse position fills the parameter, and one GALSARENSingleDrawParameter goes out on
 * ClickSignal if any did.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using System;
using Assets.Scripts.Comm;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UniRx;
using DG.Tweening;

namespace Assets.Scripts.Views
{
    /// <summary>
    /// Button for a single-draw command. It sends the clicked point in frame coordinates as an
    /// GALSARENSingleDrawParameter.
    /// </summary>
    public class CCOpeEleAnySingleDrawView : View
    {
        //UI
        private Button button;
        /// <summary>
        /// Same default as CCOpeEleAnyGalsarenDrawBaseView. Set a distinct type in the inspector if both
        /// buttons are present.
        /// </summary>
        public SHCommandType type = SHCommandType.Create_AnyGlass;
        /// <summary>
        /// Dispatched at most once per mouse release.
        /// </summary>
        public Signal<GALSARENSingleDrawParameter> ClickSignal = new Signal<GALSARENSingleDrawParameter>();

        //Init
        internal void Init()
        {
            // With no Button on this object, the view never sets CmdType itself.
            button = gameObject.GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(OnButtonClick);
            }
        }

        //UI响应函数
        private void OnButtonClick()
        {
            VirtualSunHouseHelper.CmdType = type;
        }

        /// <summary>
        /// Any UI graphic under the cursor makes this true, which stops the frame pick.
        /// </summary>
        private bool CheckGuiRaycastObjects()
        {
            PointerEventData eventData = new PointerEventData(VirtualSunHouseHelper.UIEventSystem);
            eventData.pressPosition = Input.mousePosition;
            eventData.position = Input.mousePosition;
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

            // Gates on GALSARENObjectScript, while hits are tested against GALSARENReleationMap.
            if (VirtualSunHouseHelper.GALSARENObjectScript.Count == 0)
            {
                return;
            }

            if (CheckGuiRaycastObjects())
            {
                return;
            }
            if (VirtualSunHouseHelper.IsOnUGUI())//检测UI的优先级高于3d物体,当操控UI时不会操控3d物体
            {
                return;
            }
            // True only in the frame the left button comes up, so holding the button sends nothing
            // until it is released.
            if (Input.GetMouseButtonUp(0))
            {
                bool isHit = false;
                GALSARENSingleDrawParameter galsarenDrawWindow = new GALSARENSingleDrawParameter();

                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                // There is no break: overlapping frames each overwrite the parameter, and the last
                // match in enumeration order is sent.
                foreach (KeyValuePair<int, GALSARENBase> item in VirtualSunHouseHelper.GALSARENReleationMap)
                {
                    FrameBase frame = item.Value as FrameBase;//强转失败会返回null
                    // Unlike in the glass and sash views, CheckIn is called here without the
                    // command type.
                    if (frame != null && item.Value.CheckIn(Input.mousePosition))
                    {
                        isHit = true;
                        galsarenDrawWindow.cmdType = this.type;
                        galsarenDrawWindow.OwnID = item.Key;

                        galsarenDrawWindow.MousePos = Input.mousePosition;
                        //至此，barParam的基本信息已经添加
                        //之后计算HitPos
                        //用屏幕坐标 -> 摄像机坐标系 -> 世界坐标 -> 私有坐标
                        Vector3 hitPos = Input.mousePosition;
                        // Gives ScreenToWorldPoint the camera-to-frame distance along z; a frame
                        // at z 3 and a camera at z -7 yield 10.
                        hitPos.z = Math.Abs((frame.AttachObject.transform.position.z) - Camera.main.gameObject.transform.position.z);
                        Vector3 wordPos = Camera.main.ScreenToWorldPoint(hitPos);
                        Vector3d vec = new Vector3d(wordPos);
                        galsarenDrawWindow.WorldPosVector = frame.TransAbsoluteToVector(vec);
                    }
                }

                // If no frame contains the release point, ClickSignal stays silent.
                if (isHit)
                {
                    this.ClickSignal.Dispatch(galsarenDrawWindow);
                }
            }
        }
    }
}
