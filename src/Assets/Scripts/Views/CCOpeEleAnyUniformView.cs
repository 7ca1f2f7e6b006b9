/*
 * Splits one four-corner opening of a frame into equal panes by placing evenly spaced bars. The
 * option panel reports the split direction and pane count through its callback, and a button click
 * makes Create_AnyUniform the shared command and shows the panel. While that command is active,
 * LateUpdate turns a left-button release over a frame's opening into a SendUniformGlassSignal run.
 * That coroutine dispatches one bar parameter per divider on BarSignal, with auto adsorption off
 * until the last bar.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using System.Linq;
using Assets.Scripts.Comm;
using System.Collections.Generic;

namespace Assets.Scripts.Views
{
    public class CCOpeEleAnyUniformView : View
    {
        private Button button;
        public GameObject GUIUniformGlass;
        private SHCommandType type = SHCommandType.Create_AnyUniform;
        public Signal<GALSARENBarParameter> BarSignal = new Signal<GALSARENBarParameter>();

        /// <summary>
        /// With these defaults, Horizental and 2, a click places a single vertical bar at the
        /// middle of the opening.
        /// </summary>
        private LineBarType barType = LineBarType.Horizental;
        private int uniformCount = 2;

        internal void Init()
        {
            this.button = GetComponent<Button>();
            if (this.button != null)
            {
                this.button.onClick.AddListener(OnButtonClick);
            }
            var cg = GUIUniformGlass.GetComponent<CanvasGroup>();
            var guiUniformGlassCreate = GUIUniformGlass.GetComponent<SHGUIUniformGlassCreate>();
            if (guiUniformGlassCreate != null)
            {
                // The panel reports its choice here, and later clicks and the coroutine read the
                // stored direction and count.
                guiUniformGlassCreate.OnGlassDetermined += (barArrow, glassCount) =>
                {
                    if (this.type == SHCommandType.Create_AnyUniform)
                    {
                        barType = barArrow;
                        uniformCount = glassCount;
                    }
                };
            }
            // Hides the panel at start with a 0.05 s fade to transparent and then deactivation.
            // Without a CanvasGroup it is deactivated at once.
            if (cg != null)
            {
                cg.DOFade(0f, 0.05f).OnComplete(() =>
                {
                    GUIUniformGlass.SetActive(false);
                });
            }
            else
            {
                GUIUniformGlass.SetActive(false);
            }
        }
        private void OnButtonClick()
        {
            VirtualSunHouseHelper.CmdType = this.type;
            if (this.type == SHCommandType.Create_AnyUniform)
            {
                GUIUniformGlass.SetActive(true);
                var cg = GUIUniformGlass.GetComponent<CanvasGroup>();
                if (cg != null)
                {
                    cg.DOFade(1f, 0.5f);
                }
            }
        }

        /// <summary>
        /// Acts only when the shared command is this view's, at least one object exists, the cursor
        /// is not over UI and the left button was released this frame.
        /// </summary>
        public void LateUpdate()
        {
            if (this.type != VirtualSunHouseHelper.CmdType)
            {
                return;
            }

            if (VirtualSunHouseHelper.GALSARENObjectScript.Count == 0)
            {
                return;
            }

            if (VirtualSunHouseHelper.CmdType == SHCommandType.Create_AnyUniform)
            {
                if (VirtualSunHouseHelper.IsOnUGUI())
                {
                    return;
                }
                if (Input.GetMouseButtonUp(0))
                {
                    var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    // Takes the first frame whose CheckIn contains the cursor.
                    foreach(var item in VirtualSunHouseHelper.GALSARENReleationMap)
                    {
                        if (item.Value is FrameBase && item.Value.CheckIn(Input.mousePosition))
                        {
                            var frame = item.Value as FrameBase;
                            if (frame != null)
                            {
                                var mousePos = Input.mousePosition;
                                mousePos.z = Mathf.Abs(frame.AttachObject.transform.position.z - Camera.main.gameObject.transform.position.z);
                                Vector3 sPoint = Camera.main.ScreenToWorldPoint(mousePos);

                                // A negative index means no opening lies under the cursor, and the
                                // whole click is dropped.
                                int index = frame.GetHoleIndexByMousePos((Vector3d)Input.mousePosition);
                                if (index < 0)
                                {
                                    return;
                                }
                                var hole = frame.HoleInfoGroup[index];
                                if (hole.PtList.Count != 4)
                                {
                                    return;
                                }
                                // The corners nearest to and farthest from the origin serve as the
                                // opposite corners p1m and p2m that bound the spacing.
                                var p1m = hole.PtList.OrderBy(item1 => item1.magnitude).FirstOrDefault();
                                var p2m = hole.PtList.OrderBy(item1 => item1.magnitude).LastOrDefault();
                                var barParameter = new GALSARENBarParameter();
                                barParameter.OwnID = item.Key;
                                barParameter.MousePos = Input.mousePosition;

                                // Horizental spreads the bars along x, so they are vertical bars.
                                // Vertical spreads them along y as horizontal bars.
                                if (barType == LineBarType.Horizental)
                                {
                                    barParameter.cmdType = SHCommandType.Create_AnyVBar;
                                    barParameter.BarPosition = AnyBarType.Vertical;
                                    
                                }else if (barType == LineBarType.Vertical)
                                {
                                    barParameter.cmdType = SHCommandType.Create_AnyHBar;
                                    barParameter.BarPosition = AnyBarType.Horizental;
                                }

                                var glassParameter = new GALSARENSingleDrawParameter();
                                glassParameter.cmdType = SHCommandType.Create_AnyGlass;
                                glassParameter.OwnID = item.Key;
                                glassParameter.MousePos = Input.mousePosition;
                                StartCoroutine(SendUniformGlassSignal(frame, barParameter, glassParameter, p1m, p2m, frame.MullionWidthM, mousePos.z));
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places uniformCount - 1 bars so the panes between them are equal: pane = (span - mullion
        /// * bars) / uniformCount, and bar i is centered at p1m + pane * (i + 1) + mullion * (i +
        /// 0.5), with the other axis at the opening's middle. Example: x from 0 to 1.0, mullion
        /// 0.05 and count 3 give pane 0.3 and centers 0.325 and 0.675. A count of 1 or less
        /// dispatches nothing.
        /// </summary>
        private IEnumerator SendUniformGlassSignal(FrameBase frm, GALSARENBarParameter barParameter, GALSARENSingleDrawParameter glassParameter, Vector2d p1m, Vector2d p2m , double mullionWidthM, double valueZ)
        {
            // Auto adsorption stays off for the whole batch and is switched back on after the last
            // bar.
            VirtualSunHouseHelper.AutoAdsorptive = false;
            for (int i = 0; i < uniformCount - 1; i++)
            {
                var pos = p1m;
                if (barType == LineBarType.Horizental)
                {
                    double dl = (p2m.x - p1m.x - mullionWidthM * (uniformCount - 1)) / (float)uniformCount;
                    pos = new Vector2d(dl * (i + 1) + i * mullionWidthM + 0.5 * mullionWidthM, 0.5 * (p1m.y + p2m.y)) + new Vector2d(p1m.x, 0);
                }
                else if(barType == LineBarType.Vertical)
                {
                    double dw = (p2m.y - p1m.y - mullionWidthM * (uniformCount - 1)) / (float)uniformCount;
                    pos = new Vector2d(0.5 * (p1m.x + p2m.x), dw * (i + 1) + i * mullionWidthM + 0.5 * mullionWidthM) + new Vector2d(0, p1m.y);
                }
                GALSARENBarParameter _barPara = new GALSARENBarParameter(barParameter);
                _barPara.WorldPosVector = frm.TransAbsoluteToVector(pos);
                BarSignal.Dispatch(_barPara);
                // Waits at least 0.01 s, so each further bar is dispatched on a later frame.
                yield return new WaitForSeconds(0.01f);
            }
            VirtualSunHouseHelper.AutoAdsorptive = true;
        }
    }
}
