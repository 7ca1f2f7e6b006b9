/*
 * Turns a left-click inside a frame into a bar-creation request. Pressing the attached button
 * makes this view's type the shared current command in VirtualCCHelper and highlights the button.
 * Each LateUpdate acts only while that shared command equals this view's type and is Create_HBar
 * or Create_VBar. A mouse release that hits no UI is then tested against every entry in
 * ReleationMap. A frame hit fills a BarParameter with the frame, its key, the cursor in screen and
 * world space and the bar direction, and ClickSignal dispatches it.
 */
using System;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine.UI;
using UnityEngine;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Utils;
using Assets.Scripts.Utils.Custom;
using Assets.Scripts.Interface;
using strange.extensions.signal.impl;
using UnityEngine.EventSystems;



namespace Assets.Scripts.Views
{
    public class CCOpeEleBarView : View
    {
        UnityEngine.Object _barPrefab;
        UnityEngine.Object _hInfoLabelPrefab;
        UnityEngine.Object _vInfoLabelPrefab;
        private Button button;
        //Fields
        public CommandType type;
        //Signals
        public Signal<BarParameter> ClickSignal = new Signal<BarParameter>();

        //Methods
        internal void Init()
        {
            // Resources.Load returns null rather than throwing when nothing exists at the path, so
            // these prefab fields can be null after Init.
            _barPrefab = Resources.Load("Prefab/Bar", typeof(GameObject));
            _hInfoLabelPrefab = Resources.Load("Prefab/HInfo", typeof(GameObject));
            _vInfoLabelPrefab = Resources.Load("Prefab/VInfo", typeof(GameObject));

            button = GetComponent<Button>();
            // Without a Button on this GameObject no click listener is added, and this view then
            // never changes the shared command.
            if (button != null)
            {
                button.onClick.AddListener(OnButtonClick);
            }
        }

        
        //Methods
        private void OnButtonClick()
        {
            // GetComponentsInChildren on the parent also returns the parent's own Image and those
            // of every active sibling, so the whole button group is reset to white before this one
            // is tinted.
            Image[] images = gameObject.transform.parent.GetComponentsInChildren<Image>();
            for (int i = 0; i < images.Length; i++)
            {
                images[i].color = new Color(1.0f, 1.0f, 1.0f);
            }
            // GetComponentInParent searches this GameObject first, so its own Image is tinted if
            // it has one; otherwise the nearest ancestor's Image is tinted.
            gameObject.GetComponentInParent<Image>().color = new Color(252 / 255.0f, 124 / 255.0f, 76 / 255.0f);
            // Setting the shared command is what lets this view's LateUpdate pass its first guard,
            // while every other tool view that compares against a different type stops reacting.
            VirtualCCHelper.CmdType = type;
        }

        /// <summary>
        /// Raycasts UI graphics at the cursor through the shared GraphicRaycaster; any hit means
        /// the pointer is over UI and the method returns true.
        /// </summary>
        private bool CheckGuiRaycastObjects()
        {
            var eventData = new PointerEventData(VirtualCCHelper.EventSystem);
            eventData.pressPosition = Input.mousePosition;
            eventData.position = Input.mousePosition;
            var list = new List<RaycastResult>();
            VirtualCCHelper.GraphicRaycaster.Raycast(eventData, list);
            return list.Count > 0;
        }

        public void LateUpdate()
        {
            // Every tool view runs LateUpdate each frame; this guard leaves the work to the view
            // whose type is the selected command.
            if (type != VirtualCCHelper.CmdType)
                return;

            // With nothing registered in ReleationMap there is no frame that could receive a bar.
            if (VirtualCCHelper.ReleationMap.Count == 0)
                return;

            if (VirtualCCHelper.CmdType == CommandType.Create_HBar || VirtualCCHelper.CmdType == CommandType.Create_VBar)
            {
                // A click that lands on UI graphics is ignored so that toolbar clicks do not also
                // place a bar; IsOnUGUI below is a second such guard.
                if (CheckGuiRaycastObjects())
                    return;

                if (VirtualCCHelper.IsOnUGUI())
                    return;

                // GetMouseButtonUp is true only on the frame the left button is released, so one
                // click yields at most one dispatch.
                if (Input.GetMouseButtonUp(0))
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    bool isInFrameObject = false;
                    var paramterObj = new BarParameter();
                    // Every entry whose CheckIn accepts the cursor and is a Frame overwrites
                    // paramterObj, so with overlapping frames the last match in enumeration order
                    // is sent; entries that are not a Frame are skipped.
                    foreach (var pair in VirtualCCHelper.ReleationMap)
                    {
                        if (pair.Value.CheckIn(Input.mousePosition))
                        {
                            Frame frame = pair.Value as Frame;
                            if (frame != null)
                            {
                                isInFrameObject = true;
                                paramterObj.type = type;
                                paramterObj.OwnID = pair.Key;
                                paramterObj.OwnFrame = frame;
                                paramterObj.MousePos = Input.mousePosition;

                                // The enclosing check limits CmdType to the two bar commands, so
                                // one of the branches below always sets the final direction.
                                paramterObj.BarPosition = BarPosition.Horizental;
                                if (VirtualCCHelper.CmdType == CommandType.Create_HBar)
                                {
                                    paramterObj.BarPosition = BarPosition.Horizental;
                                }
                                else if (VirtualCCHelper.CmdType == CommandType.Create_VBar)
                                {
                                    paramterObj.BarPosition = BarPosition.Vertical;
                                }

                                Vector3 mp = Input.mousePosition;
                                // ScreenToWorldPoint reads z as distance from the camera; using
                                // the z gap between the frame object and the camera puts the point
                                // at the frame's depth. For example, a camera at z -10 and a frame
                                // at z 0 give mp.z 10 when the camera looks along the z axis.
                                mp.z = System.Math.Abs(frame.AttachObject.transform.position.z - Camera.main.gameObject.transform.position.z);
                                Vector3 worldPoint = Camera.main.ScreenToWorldPoint(mp);
                                if(VirtualCCHelper.CmdType == CommandType.Create_HBar)
                                {
                                    // For a horizontal bar only y is checked, against the frame's
                                    // P1M.y and P2M.y; when GetSpecialValue reports IsSpecial, y
                                    // is replaced by its Value and x stays at the cursor.
                                    var spcVal = VirtualCCHelper.GetSpecialValue(worldPoint.y, frame.P1M.y, frame.P2M.y);
                                    if(spcVal.IsSpecial)
                                    {
                                        worldPoint.y = spcVal.Value;
                                    }
                                }
                                else if(VirtualCCHelper.CmdType == CommandType.Create_VBar)
                                {
                                    // For a vertical bar the same check runs on x against P1M.x
                                    // and P2M.x, leaving y at the cursor.
                                    var spcVal = VirtualCCHelper.GetSpecialValue(worldPoint.x, frame.P1M.x, frame.P2M.x);
                                    if (spcVal.IsSpecial)
                                    {
                                        worldPoint.x = spcVal.Value;
                                    }
                                }

                                paramterObj.WorldPos = worldPoint;
                            }
                        }
                    }

                    if (isInFrameObject)
                    {
                        // Dispatched once after the loop, and only when some frame contained the
                        // cursor.
                        ClickSignal.Dispatch(paramterObj);
                    }
                }
            }

        }
    }
}
