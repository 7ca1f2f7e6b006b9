/*
 * Arms a sash-placing mode and reports clicks on frames together with the chosen sash type. A
 * button press sets the shared CmdType to type and opens a sash selection panel whose OnSashType
 * event updates sashType. While that command is current, LateUpdate takes a left-button release
 * that is not over UI and tests each FrameBase in GALSARENReleationMap. It then dispatches one
 * GALSARENDrawBaseParameter carrying the hit point and the latest sashType.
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
    public class CCOpeEleAnySashView : View
    {
        //UI
        private Button button;
        public SHCommandType type = SHCommandType.Create_AnyGlassSashs;
        public Signal<GALSARENDrawBaseParameter> ClickSignal = new Signal<GALSARENDrawBaseParameter>();

        /// <summary>
        /// This default is sent until the selection panel reports a type, and any reported value
        /// stays for later clicks and button presses.
        /// </summary>
        private string sashType = "00-11-220";

        //Init
        internal void Init()
        {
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

            // Each press creates a new panel instance with its own handler; whichever instance
            // reports last sets sashType.
            GameObject SashSelection = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/AnyFrame/GUI/GUI_Sash", typeof(GameObject)));
            SashTypeManager sashTypeManager = SashSelection.GetComponent<SashTypeManager>();
            if (sashTypeManager != null)
            {
                // The handler only stores the value, so a pick made after a frame click affects
                // the next click, not the one already sent.
                sashTypeManager.OnSashType += new Action<string>(delegate (string sashTypeValue)
                {
                    sashType = sashTypeValue;
                });
            }

        }

        /// <summary>
        /// Returns true when the UI GraphicRaycaster finds any graphic under the cursor, so clicks
        /// on UI do not also place a sash.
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
            if (Input.GetMouseButtonUp(0))
            {
                bool isHit = false;
                GALSARENDrawBaseParameter galsarenDrawBaseWindow = new GALSARENDrawBaseParameter();

                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                // Without a break, every matching frame rewrites the parameter, and the last match
                // in enumeration order is sent.
                foreach (KeyValuePair<int, GALSARENBase> item in VirtualSunHouseHelper.GALSARENReleationMap)
                {
                    FrameBase frame = item.Value as FrameBase;//强转失败会返回null
                    if (frame != null && item.Value.CheckIn(Input.mousePosition, type))
                    {
                        isHit = true;
                        galsarenDrawBaseWindow.cmdType = this.type;
                        galsarenDrawBaseWindow.OwnID = item.Key;

                        galsarenDrawBaseWindow.MousePos = Input.mousePosition;
                        //至此，barParam的基本信息已经添加
                        //之后计算HitPos
                        //用屏幕坐标 -> 摄像机坐标系 -> 世界坐标 -> 私有坐标
                        Vector3 hitPos = Input.mousePosition;
                        // ScreenToWorldPoint treats z as distance from the camera; for example, a
                        // frame object at z 0 and a camera at z -12 put the point 12 units out.
                        hitPos.z = Math.Abs((frame.AttachObject.transform.position.z) - Camera.main.gameObject.transform.position.z);
                        Vector3 wordPos = Camera.main.ScreenToWorldPoint(hitPos);
                        Vector3d vec = new Vector3d(wordPos);

                        galsarenDrawBaseWindow.WorldPosVector = frame.TransAbsoluteToVector(vec);

                        galsarenDrawBaseWindow.SashType = sashType;

                    }
                }

                if (isHit)
                {
                    this.ClickSignal.Dispatch(galsarenDrawBaseWindow);
                }
            }
        }
    }
}
