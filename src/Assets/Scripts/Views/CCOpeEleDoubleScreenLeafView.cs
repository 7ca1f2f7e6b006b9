/*
 * Turns a left-click inside a frame into a double screen leaf creation request. Pressing the
 * attached button selects this view's type as the shared command and highlights the button.
 * LateUpdate works only while the shared command equals this view's type and is
 * Create_DoubleScreenLeaf, and VirtualCCHelper.ObjectScript is not empty. On a left-button release
 * that hits no UI it searches ReleationMap for a frame containing the cursor. A match is packed
 * into a DoubleLeafParameter and dispatched through ClickSignal.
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
    public class CCOpeEleDoubleScreenLeafView : View
    {
        private Button button;
        //Fields
        public CommandType type;
        //Signals
        public Signal<DoubleLeafParameter> ClickSignal = new Signal<DoubleLeafParameter>();

        //Methods
        internal void Init()
        {

            button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(OnButtonClick);
            }
        }


        //Methods
        private void OnButtonClick()
        {
            // Selecting the command here is the only step in this view that makes its own
            // LateUpdate run.
            VirtualCCHelper.CmdType = type;
            // The search covers the parent itself and every active sibling, so only this button
            // keeps the highlight.
            Image[] images = gameObject.transform.parent.GetComponentsInChildren<Image>();
            for (int i = 0; i < images.Length; i++)
            {
                images[i].color = new Color(1.0f, 1.0f, 1.0f);
            }
            // GetComponentInParent starts with this GameObject, so its own Image, if present,
            // receives the highlight.
            gameObject.GetComponentInParent<Image>().color = new Color(252 / 255.0f, 124 / 255.0f, 76 / 255.0f);
        }

        /// <summary>
        /// Any UI graphic hit at the cursor position makes this return true.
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
            if (type != VirtualCCHelper.CmdType)
                return;

            // Nothing is placed while VirtualCCHelper.ObjectScript holds no entries.
            if (VirtualCCHelper.ObjectScript.Count == 0)
                return;

            if (VirtualCCHelper.CmdType == CommandType.Create_DoubleScreenLeaf)
            {
                // Clicks that land on UI are discarded before the mouse button is even checked.
                if (CheckGuiRaycastObjects())
                    return;

                if (VirtualCCHelper.IsOnUGUI())
                    return;

                // Fires on the release frame only, so holding the button does not repeat the
                // request.
                if (Input.GetMouseButtonUp(0))
                {
                    bool isInFrameObject = false;
                    var mainModel = new DoubleLeafParameter();
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    // Later matching frames overwrite earlier ones in mainModel; entries that are
                    // not a Frame are skipped even when CheckIn accepts the cursor.
                    foreach (var pair in VirtualCCHelper.ReleationMap)
                    {
                        if (pair.Value.CheckIn(Input.mousePosition))
                        {
                            Frame frame = pair.Value as Frame;
                            if (frame != null)
                            {
                                isInFrameObject = true;
                                mainModel.type = type;
                                mainModel.OwnID = pair.Key;
                                mainModel.OwnFrame = frame;
                                mainModel.MousePos = Input.mousePosition;
                                Vector3 mp = Input.mousePosition;
                                // The absolute z gap between the frame and the camera becomes the
                                // depth for ScreenToWorldPoint; for example, a camera at z -10 and
                                // a frame at z 0 give 10.
                                mp.z = System.Math.Abs(frame.AttachObject.transform.position.z - Camera.main.gameObject.transform.position.z);
                                Vector3 worldPoint = Camera.main.ScreenToWorldPoint(mp);
                                mainModel.WorldPos = worldPoint;
                            }
                        }
                    }

                    // The parameter is sent once per click, and only if some frame matched.
                    if (isInFrameObject)
                    {
                        ClickSignal.Dispatch(mainModel);
                    }
                }
            }

        }
    }
}
