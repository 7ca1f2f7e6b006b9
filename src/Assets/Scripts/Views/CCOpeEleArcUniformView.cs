/*
 * Places an arc pattern in the frame the user clicks. The panel taken from VirtualSunHouseHelper
 * is hidden at start, and the button only shows it. The panel's callback sets both this view's
 * type and the shared command, so the chosen pattern becomes the active tool. LateUpdate turns a
 * left-button release over a frame into one ClickSignal dispatch that carries the command, the
 * frame key and the click point in the frame's own coordinates.
 */
using Assets.Scripts.Comm;
using DG.Tweening;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace Assets.Scripts.Views
{
    public class CCOpeEleArcUniformView : View
    {

        private Button button;
        private GameObject GUIArcUniform;

        /// <summary>
        /// This is the default pattern until the panel reports another one. Clicks are handled only
        /// while the shared command equals this value.
        /// </summary>
        private SHCommandType type = SHCommandType.Create_AnyArcUniformFour;

        public Signal<GALSARENSingleDrawParameter> ClickSignal = new Signal<GALSARENSingleDrawParameter>();

        internal void Init()
        {
            GUIArcUniform = VirtualSunHouseHelper.GUIArcUniform;
            this.button = GetComponent<Button>();
            if (this.button != null)
            {
                this.button.onClick.AddListener(OnButtonClick);
            }
            var cg = GUIArcUniform.GetComponent<CanvasGroup>();
            var shGUIArcUniform = GUIArcUniform.GetComponent<SHGUIArcUniformMgr>();
            if (shGUIArcUniform != null)
            {
                // Storing the type and setting the shared command together keeps the LateUpdate
                // check true for the chosen pattern.
                shGUIArcUniform.OnArcUniformTypeDetermined += shCommandType =>
                {
                    type = shCommandType;
                    VirtualSunHouseHelper.CmdType = type;
                };
            }
            if (cg != null)
            {
                cg.DOFade(0f, 0.05f).OnComplete(() =>
                {
                    GUIArcUniform.SetActive(false);
                });
            }


        }
        /// <summary>
        /// Does not set the shared command. Drawing starts only once a pattern is chosen in the
        /// panel.
        /// </summary>
        private void OnButtonClick()
        {

            GUIArcUniform.SetActive(true);
            var cg = GUIArcUniform.GetComponent<CanvasGroup>();
            if (cg != null)
            {
                cg.DOFade(1f, 0.5f);
            }
        }

        /// <summary>
        /// Raycasts the UI graphics under the cursor through the shared raycaster and returns true
        /// if anything is hit, so clicks on panels are not treated as drawing.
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
            if(VirtualSunHouseHelper.IsOnUGUI())
            {
                return;
            }
            
            if (Input.GetMouseButtonUp(0))
            {
                bool isExists = false;
                var para = new GALSARENSingleDrawParameter();
                var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                // The loop does not break, so when several frames contain the cursor, the last one
                // in map order fills the parameter.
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
                        // Uses the camera-to-frame distance along z as depth, so
                        // ScreenToWorldPoint lands on the frame's plane before conversion to frame
                        // coordinates.
                        mousePos.z = Mathf.Abs(frame.AttachObject.transform.position.z - Camera.main.gameObject.transform.position.z);
                        Vector3 sPoint = Camera.main.ScreenToWorldPoint(mousePos);
                        para.WorldPosVector = frame.TransAbsoluteToVector(new Vector3d(sPoint));
                    }    
                }
                if(isExists)
                {
                    ClickSignal.Dispatch(para);
                }
            }
        }
    }
}
