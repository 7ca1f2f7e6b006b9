/*
 * Turns a left-click inside a frame into a fly screen creation request. Pressing the attached
 * button sets the shared command in VirtualCCHelper to this view's type and highlights the button.
 * LateUpdate acts only while that command equals this view's type and is Create_FlyScreen, and
 * ReleationMap is not empty. A left-button release over no UI is then tested against each
 * ReleationMap entry. A frame hit fills a FlyScreenParameter and dispatches it through
 * ClickSignal.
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
    public class CCOpeEleFlyScreenView : View
    {
        private Button button;
        //Fields
        public CommandType type;
        //Signals
        public Signal<FlyScreenParameter> ClickSignal = new Signal<FlyScreenParameter>();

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
            // Without this assignment the first guard in LateUpdate would keep the view idle.
            VirtualCCHelper.CmdType = type;
            // Resets the parent's Image and every active sibling's Image to white before this
            // button is highlighted.
            Image[] images = gameObject.transform.parent.GetComponentsInChildren<Image>();
            for (int i = 0; i < images.Length; i++)
            {
                images[i].color = new Color(1.0f, 1.0f, 1.0f);
            }
            // The highlight goes to this GameObject's own Image when it has one, since
            // GetComponentInParent checks it first.
            gameObject.GetComponentInParent<Image>().color = new Color(252 / 255.0f, 124 / 255.0f, 76 / 255.0f);
        }

        /// <summary>
        /// True when any UI graphic lies under the cursor according to the shared GraphicRaycaster.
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

            // An empty ReleationMap leaves no frame for the fly screen.
            if (VirtualCCHelper.ReleationMap.Count == 0)
                return;

            if (VirtualCCHelper.CmdType == CommandType.Create_FlyScreen)
            {
                // UI clicks are filtered out so that toolbar interaction never places a fly
                // screen.
                if (CheckGuiRaycastObjects())
                    return;

                if (VirtualCCHelper.IsOnUGUI())
                    return;

                // Only the release frame of the left button counts, so each click dispatches at
                // most once.
                if (Input.GetMouseButtonUp(0))
                {
                    bool isInFrameObject = false;
                    var mainModel = new FlyScreenParameter();
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    // With overlapping frames the last Frame match in enumeration order ends up in
                    // mainModel.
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
                                // This gives ScreenToWorldPoint the camera-to-frame depth; for
                                // example, a camera at z -10 and a frame at z 0 give 10.
                                mp.z = System.Math.Abs(frame.AttachObject.transform.position.z - Camera.main.gameObject.transform.position.z);
                                Vector3 worldPoint = Camera.main.ScreenToWorldPoint(mp);
                                mainModel.WorldPos = worldPoint;
                            }
                        }
                    }

                    // Nothing is dispatched unless a frame contained the cursor.
                    if (isInFrameObject)
                    {
                        ClickSignal.Dispatch(mainModel);
                    }
                }
            }

        }
    }
}
