/*
 * Makes a toolbar button into the security-frame tool. A click sets VirtualCCHelper.CmdType to
 * Create_SecurityFrame, highlights the button and shows the GUISecurityFrameCreate panel, and that
 * panel's OnSecurityFrameDetermined callback stores the chosen count. While that command stays
 * selected, LateUpdate waits for a left-button release that is not over any UI. It then finds the
 * Frame under the cursor in VirtualCCHelper.ReleationMap and sends a SecurityParameter through
 * ClickSignal. Init must run first, because it wires the button and the panel callback and hides
 * the panel.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using DG.Tweening;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCOpeEleSecurityFrameView : View
    {
        private Button button;
        /// <summary>
        /// Raised at most once per mouse release, and only when the release lands inside a Frame;
        /// it carries that frame's key, the frame, the screen and world positions, and the count.
        /// </summary>
        public Signal<SecurityParameter> ClickSignal = new Signal<SecurityParameter>();
        public GameObject GUISecurityFrameCreate;
        private CommandType type = CommandType.Create_SecurityFrame;
        private LineBarType barType = LineBarType.Horizental;
        /// <summary>
        /// Sent as SecurityParameter.Count; it stays 2 until the panel reports a choice.
        /// </summary>
        private int securityFrameCount = 2;

        internal void Init()
        {
            button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(OnButtonClick);
            }
            CanvasGroup canvasGroup = GUISecurityFrameCreate.GetComponent<CanvasGroup>();

            GUISecurityFrameCreate ccGuiParameter = GUISecurityFrameCreate.GetComponent<GUISecurityFrameCreate>();
            if (ccGuiParameter != null)
            {
                // Takes the direction and count picked on the panel; of the two, only the count
                // reaches the parameter that gets sent.
                ccGuiParameter.OnSecurityFrameDetermined += (barArrow, _securityFrameCount) =>
                {
                    if (type == CommandType.Create_SecurityFrame)
                    {
                        barType = barArrow;
                        securityFrameCount = _securityFrameCount;
                    }
                };
            }

            // The panel is hidden with a 0.05 s fade to alpha 0, then SetActive(false). Without a
            // CanvasGroup it is switched off at once. Because alpha is left at 0, the fade-in in
            // OnButtonClick starts from fully transparent.
            if (canvasGroup != null)
            {
                canvasGroup.DOFade(0f, 0.05f).OnComplete(() =>
                    {
                        GUISecurityFrameCreate.SetActive(false);
                    }
                );
            }
            else
            {
                GUISecurityFrameCreate.SetActive(false);
            }
        }

        private void OnButtonClick()
        {
            // Setting the shared CmdType turns on LateUpdate in this view. It also turns off the
            // tool views that compare their own type against CmdType.
            VirtualCCHelper.CmdType = type;
            // Every Image under the parent is reset to white, this button's own included. Then the
            // nearest Image from this object upward is tinted (252,124,76 on a 0–255 scale), so
            // only the last-clicked tool looks selected.
            Image[] images = transform.parent.GetComponentsInChildren<Image>();
            for (int i = 0; i < images.Length; i++)
            {
                images[i].color = new Color(1f, 1f, 1f);
            }
            GetComponentInParent<Image>().color = new Color(252f / 255f, 124f / 255f, 76f / 255f);

            if (type == CommandType.Create_SecurityFrame)
            {
                GUISecurityFrameCreate.SetActive(true);
                CanvasGroup canvasGroup = GUISecurityFrameCreate.GetComponent<CanvasGroup>();
                if (canvasGroup != null)
                {
                    canvasGroup.DOFade(1f, 0.5f);
                }
            }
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
            if (VirtualCCHelper.ObjectScript.Count == 0)
                return;

            if (VirtualCCHelper.CmdType == CommandType.Create_SecurityFrame)
            {
                // These are two separate UI checks: a GraphicRaycaster hit under the cursor, then
                // IsOnUGUI. If either is true, the release belongs to the interface and is
                // ignored.
                if (CheckGuiRaycastObjects())
                    return;
                if (VirtualCCHelper.IsOnUGUI())
                    return;
                if (Input.GetMouseButtonUp(0))
                {
                    //释放鼠标左键
                    bool isIn = false;
                    var frameParameter = new SecurityParameter();
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    // The loop does not stop at a hit. If several Frames contain the cursor, the
                    // last one enumerated overwrites the parameter. Entries whose value is not a
                    // Frame are skipped.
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
                                    frameParameter.type = type;
                                    frameParameter.OwnID = item.Key;
                                    frameParameter.OwnFrame = frame;
                                    frameParameter.MousePos = Input.mousePosition;
                                    var world = Input.mousePosition;
                                    // The depth given to ScreenToWorldPoint is the z distance
                                    // between camera and frame, so the world point lies on the
                                    // frame's plane. For example, a camera at z -10 and a frame at
                                    // z 0 give 10.
                                    world.z = Math.Abs(frame.AttachObject.transform.position.z - Camera.main.transform.position.z);
                                    Vector3 wp = Camera.main.ScreenToWorldPoint(world);
                                    frameParameter.WorldPos = wp;
                                    frameParameter.Count = securityFrameCount;
                                }
                            }
                        }
                    }
                    // A release that hits no Frame sends nothing.
                    if (isIn)
                    {
                        ClickSignal.Dispatch(frameParameter);
                    }
                }
            }
        }
    }
}
