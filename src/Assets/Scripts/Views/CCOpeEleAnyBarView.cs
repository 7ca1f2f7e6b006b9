/*
 * Lets a bar-creation button arm a click-to-place mode and reports where the user clicks on a
 * frame. Init wires the button so a press writes this view's type into the shared
 * VirtualSunHouseHelper.CmdType. LateUpdate acts only while CmdType equals that type and is one of
 * the two bar commands. On a left-button release that is not over UI, it takes the first FrameBase
 * in GALSARENReleationMap whose CheckIn accepts the mouse position, fills a GALSARENBarParameter
 * and dispatches it on ClickSignal.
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
    public class CCOpeEleAnyBarView : View
    {
        //UI
        private Button button;
        /// <summary>
        /// Has no initializer, so each instance must be set to Create_AnyHBar or Create_AnyVBar;
        /// with any other value LateUpdate returns before picking.
        /// </summary>
        public SHCommandType type;
        /// <summary>
        /// Fires at most once per mouse release, with the frame key, mouse position, bar
        /// orientation and converted hit point.
        /// </summary>
        public Signal<GALSARENBarParameter> ClickSignal = new Signal<GALSARENBarParameter>();

        //Init
        internal void Init()
        {
            button = gameObject.GetComponent<Button>();
            // Without a Button component this view never sets CmdType itself.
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
        /// Any UI graphic that the GraphicRaycaster finds under the cursor returns true, so a click
        /// on a panel is not also taken as a frame pick.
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

            // An empty map means there are no frames to hit, so picking is skipped.
            if (VirtualSunHouseHelper.GALSARENReleationMap.Count == 0)//mcc关系集合里有没有数据
            {
                return;
            }

            if (VirtualSunHouseHelper.CmdType == SHCommandType.Create_AnyHBar
                || VirtualSunHouseHelper.CmdType == SHCommandType.Create_AnyVBar)
            {
                if (CheckGuiRaycastObjects())
                {
                    return;
                }
                if (VirtualSunHouseHelper.IsOnUGUI())//检测UI的优先级高于3d物体,当操控UI时不会操控3d物体
                {
                    return;
                }
                // True only in the frame the left button is released, so one click yields one
                // dispatch.
                if (Input.GetMouseButtonUp(0))
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                    //如果命中，遍历VirtualSunHouseHelper.GALSARENReleationMap

                    bool isHit = false;
                    GALSARENBarParameter barParam = new GALSARENBarParameter();
                    // The loop stops at the first match, so when frames overlap, the earliest
                    // entry in enumeration order wins.
                    foreach (KeyValuePair<int, GALSARENBase> item in VirtualSunHouseHelper.GALSARENReleationMap)
                    {
                        FrameBase frame = item.Value as FrameBase;//强转失败会返回null
                        if (frame != null)
                        {
                            if (item.Value.CheckIn(Input.mousePosition))
                            {
                                isHit = true;
                                barParam.cmdType = this.type;
                                barParam.OwnID = item.Key;

                                barParam.MousePos = Input.mousePosition;

                                // The outer check already limits CmdType to the two bar commands,
                                // so one of the branches below always replaces this default.
                                barParam.BarPosition = AnyBarType.Horizental;      //记录一下穿条的信息
                                if (VirtualSunHouseHelper.CmdType == SHCommandType.Create_AnyHBar)
                                {
                                    barParam.BarPosition = AnyBarType.Horizental;
                                }
                                else if (VirtualSunHouseHelper.CmdType == SHCommandType.Create_AnyVBar)
                                {
                                    barParam.BarPosition = AnyBarType.Vertical;
                                }
                                else
                                { }

                                //至此，barParam的基本信息已经添加
                                //之后计算HitPos
                                //用屏幕坐标 -> 摄像机坐标系 -> 世界坐标 -> 私有坐标
                                Vector3 hitPos = Input.mousePosition;
                                // ScreenToWorldPoint reads z as distance from the camera, so this
                                // uses the z gap between the frame's object and the camera; for
                                // example, a frame at z 5 and a camera at z -10 give 15.
                                hitPos.z = Math.Abs((frame.AttachObject.transform.position.z) - Camera.main.gameObject.transform.position.z);
                                Vector3 wordPos = Camera.main.ScreenToWorldPoint(hitPos);
                                Vector3d vec = new Vector3d(wordPos);
                                barParam.WorldPosVector = frame.TransAbsoluteToVector(vec);  //世界坐标到私有坐标

                                //BarPosition为穿的是     被穿窗扇的 水平条还是垂直条 这个无关屏幕的方向 而是条在屏幕方向上的类型
                                //break的时候此时barParam的参数要么被重置，要么就是包含AttachOjbect的信息
                                break;
                            }
                        }
                    }

                    if (isHit)
                    {
                        this.ClickSignal.Dispatch(barParam);
                    }
                }
            }
        }

    }
}
