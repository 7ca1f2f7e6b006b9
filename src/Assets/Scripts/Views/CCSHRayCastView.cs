/*
 * Handles left clicks in the scene. A click that misses the UI is ray cast into the physics world,
 * highlights what it hits and records it as the current selection; a quick second click on the
 * selected object raises a double-click signal instead. Highlighting works on LineRenderer
 * outlines: the whole root group is first reset to black and pushed back, then the selection and
 * its children are coloured red and brought forward. A hit on one of three value labels also sends
 * the label's name on the auto-modify signal. Init must run first so the root group and UI
 * references are set.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Assets.Scripts.Comm;

namespace Assets.Scripts.Views
{
    public class CCSHRayCastView : View
    {
        public Signal<string> AudoModiSignal = new Signal<string>();

        public Signal DoubleSignal = new Signal();

        private GameObject rootGameObject;

        private GameObject backgroundPanel;
        
        private EventSystem eventSystem;

        private GraphicRaycaster graphicRaycaster;
        
        /// <summary>
        /// Time of the last single click; it starts at 0, so a click in the first 0.25 s after
        /// startup is already tested as a possible double.
        /// </summary>
        private float t1 ;
        
        private float t2 ;

        internal void Init() {
            eventSystem = VirtualSunHouseHelper.UIEventSystem;
            graphicRaycaster = VirtualSunHouseHelper.UIGraphicRaycaster;
            rootGameObject = VirtualSunHouseHelper.RootGroup;
            backgroundPanel =  VirtualSunHouseHelper.BackgroundPanel;
        }

        private bool CheckGuiRaycastObjects()
        {
            PointerEventData eventData = new PointerEventData(eventSystem);
            eventData.pressPosition = Input.mousePosition;
            eventData.position = Input.mousePosition;
 
            List<RaycastResult> list = new List<RaycastResult>();
            graphicRaycaster.Raycast(eventData, list);
            return list.Count > 0;
        }

        private void Update() {
           
            if (Input.GetMouseButtonDown(0)) {
                if (VirtualSunHouseHelper.IsOnUGUI()) {
                    return;
                }
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    //双击检测
                    t2 = Time.realtimeSinceStartup;   //获取从开始到现在的时间
                    if (t2 - t1 < 0.25f)//判断双击操作是否小于0.25秒，如果是则为双击操作
                    {
                        // The hit object is resolved to its AnyBarSelfMgr OwnGameObject, as the
                        // stored selection is, before the comparison. A
                        // fast second click on any other object is treated as a new single click
                        // below.
                        var tempgameObj = hit.transform.gameObject;
                        var tempBarMgr = tempgameObj.GetComponent<AnyBarSelfMgr>();
                        if (tempBarMgr != null)
                        {
                            tempgameObj = tempBarMgr.OwnGameObject;
                        }
                        if (VirtualSunHouseHelper.CurrentGameObject == tempgameObj)
                        {
                            // t1 is not updated on a double click, so a third click within 0.25 s
                            // of the first also counts as a double.
                            DoubleSignal.Dispatch();
                            return;
                        } 
                    }
                    t1 = t2;//把这一次的时间记录到前一次的时间变量里，在下一次点击的时候进行逻辑判断

                    // The selection starts as the hit object itself and is replaced below by its
                    // owner when it carries AnyBarSelfMgr, matching the resolution done in the
                    // double-click test.
                    VirtualSunHouseHelper.CurrentGameObject = hit.transform.gameObject;
                    // Resetting the whole root tree before highlighting leaves only the new
                    // selection red.
                    ResetGameObject(rootGameObject);
                    var setGameObj = hit.transform.gameObject;
                    
                    //查找父属性
                    var tempgameParObj = VirtualSunHouseHelper.CurrentGameObject.GetComponent<AnyBarSelfMgr>();
                    if (tempgameParObj != null)
                    {
                        setGameObj = tempgameParObj.OwnGameObject;
                        VirtualSunHouseHelper.CurrentGameObject = setGameObj;
                    }

                    SetGameObject(setGameObj);
                    // The name test uses the object actually hit, not its owner, so only hits on
                    // these value labels trigger auto-modify.
                    if (hit.transform.gameObject.name == "BarValue"
                        || hit.transform.gameObject.name == "ArcBarValue"
                        || hit.transform.gameObject.name == "FrameValue")
                    {
                        AudoModiSignal.Dispatch(hit.transform.gameObject.name); 
                    }
                } else {
                    // A click that hits nothing clears every highlight but leaves
                    // CurrentGameObject as it was.
                    ResetGameObject(rootGameObject);
                }
            }
        }

        /// <summary>
        /// Walks the whole subtree depth first. Each object with a LineRenderer gets a black
        /// material colour and sorting order 1, and its local z is set to OutLineOffset while x and
        /// y are kept.
        /// </summary>
        private void ResetGameObject(GameObject parentGameObject)
        {
            var lineRenderer =  parentGameObject.GetComponent<LineRenderer>();
            if (lineRenderer != null) {
                var mat = lineRenderer.material;
                if (mat != null) {
                    mat.SetColor("_Color",Color.black);
                }
                lineRenderer.sortingOrder = 1;
                var poschange = parentGameObject.transform.localPosition;
                parentGameObject.transform.localPosition = new Vector3(poschange.x,poschange.y,VirtualSunHouseHelper.OutLineOffset);
            }
            foreach (Transform childGameObject in parentGameObject.transform) {
                ResetGameObject(childGameObject.gameObject);
            }
        }

        /// <summary>
        /// Mirrors ResetGameObject with red, sorting order 10 and OutLineOffsetPop as z. It does
        /// not descend into children named CornerGroup or JoinBar, so those parts and everything
        /// under them keep their reset look.
        /// </summary>
        private void SetGameObject(GameObject targetObj) {
            var lineRenderer = targetObj.GetComponent<LineRenderer>();
            if (lineRenderer != null) {
                var mat = lineRenderer.material;
                if (mat != null) {
                    mat.SetColor("_Color",Color.red);
                }
                lineRenderer.sortingOrder = 10;
                var poschange = targetObj.transform.localPosition;
                targetObj.transform.localPosition = new Vector3(poschange.x,poschange.y,VirtualSunHouseHelper.OutLineOffsetPop);
            }

            foreach (Transform childGameObject in targetObj.transform) {
                if(childGameObject.gameObject.name != "CornerGroup"
                   && childGameObject.gameObject.name != "JoinBar"){
                    SetGameObject(childGameObject.gameObject);
                }

            }
        }

    }
}
