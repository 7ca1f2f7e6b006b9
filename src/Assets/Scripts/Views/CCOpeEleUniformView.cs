/*
 * Makes a toolbar button into the uniform-split tool, which divides one pane of a Frame with
 * evenly spaced bars. A click sets VirtualCCHelper.CmdType to Create_Uniform and shows the
 * GUIUniformGlass panel; its OnGlassDetermined callback sets the direction and count. When the
 * left button is released over a Normal glass, LateUpdate builds a bar template and starts
 * SendUniformGlassSignal. That coroutine emits uniformCount - 1 bars through BarSignal, with a
 * short wait between them. Unlike the uniform-glass tool, this one sends no glass parameters; the
 * bars alone mark the split.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using DG.Tweening;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCOpeEleUniformView : View
    {
        private Button button;
        /// <summary>
        /// Each dispatch is its own copy of the template, carrying one bar's position.
        /// </summary>
        public Signal<BarParameter> BarSignal = new Signal<BarParameter>();
        public GameObject GUIUniformGlass;
        private CommandType type = CommandType.Create_Uniform;
        /// <summary>
        /// Horizental splits along x with vertical bars; Vertical splits along y with horizontal
        /// bars.
        /// </summary>
        private LineBarType barType = LineBarType.Horizental;
        /// <summary>
        /// Number of equal parts; bars are one fewer, so the default of 2 gives a single bar.
        /// </summary>
        private int uniformCount = 2;

        internal void Init()
        {
            button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(OnButtonClick);
            }
            CanvasGroup canvasGroup = GUIUniformGlass.GetComponent<CanvasGroup>();

            GUIUniformGlassCreate ccGuiParameter = GUIUniformGlass.GetComponent<GUIUniformGlassCreate>();
            if (ccGuiParameter != null)
            {
                ccGuiParameter.OnGlassDetermined += (barArrow, glassCount) =>
                {
                    if (type == CommandType.Create_Uniform)
                    {
                        barType = barArrow;
                        uniformCount = glassCount;
                    }
                };
            }

            // Hides the panel with a quick 0.05 s fade to alpha 0, or immediately if there is no
            // CanvasGroup. The fade-in on click then starts from transparent.
            if (canvasGroup != null)
            {
                canvasGroup.DOFade(0f, 0.05f).OnComplete(() =>
                    {
                        GUIUniformGlass.SetActive(false);
                    }
                );
            }
            else
            {
                GUIUniformGlass.SetActive(false);
            }
        }

        private void OnButtonClick()
        {
            VirtualCCHelper.CmdType = type;
            // Every Image under the parent goes back to white before the nearest Image above this
            // button is tinted orange, so exactly this tool looks active.
            Image[] images = transform.parent.GetComponentsInChildren<Image>();
            for (int i = 0; i < images.Length; i++)
            {
                images[i].color = new Color(1f, 1f, 1f);
            }
            GetComponentInParent<Image>().color = new Color(252f / 255f, 124f / 255f, 76f / 255f);

            if (type == CommandType.Create_Uniform)
            {
                GUIUniformGlass.SetActive(true);
                CanvasGroup canvasGroup = GUIUniformGlass.GetComponent<CanvasGroup>();
                if (canvasGroup != null)
                {
                    canvasGroup.DOFade(1f, 0.5f);
                }
            }
        }

        public void LateUpdate()
        {
            if (type != VirtualCCHelper.CmdType)
                return;
            if (VirtualCCHelper.ObjectScript.Count == 0)
                return;

            if (VirtualCCHelper.CmdType == CommandType.Create_Uniform)
            {
                // A release over the interface is ignored; IsOnUGUI is the only UI check in this
                // view.
                if (VirtualCCHelper.IsOnUGUI())
                    return;

                if (Input.GetMouseButtonUp(0))
                {
                    //释放鼠标左键
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    // Returns on the first entry that contains the cursor, even if it is not a
                    // Frame or has no Normal glass at that point. So at most one split starts per
                    // release.
                    foreach (var item in VirtualCCHelper.ReleationMap)
                    {
                        if (item.Value.CheckIn(Input.mousePosition))
                        {
                            Frame frame = item.Value as Frame;
                            if (frame != null)
                            {
                                var world = Input.mousePosition;
                                // The depth is the z gap between camera and frame, so the world
                                // point falls on the frame's plane before the pane is looked up.
                                world.z = Math.Abs(frame.AttachObject.transform.position.z - Camera.main.transform.position.z);
                                Vector3 wp = Camera.main.ScreenToWorldPoint(world);

                                Glass glass = frame.GetGlass(wp);
                                // Only an existing glass of type Normal is split.
                                if (glass != null && glass.GlassType == GlassTypeEnum.Normal)
                                {
                                    Vector2 p1m = glass.P1M;
                                    Vector2 p2m = glass.P2M;
                                    BarParameter barParameter = new BarParameter();
                                    barParameter.OwnID = item.Key;
                                    barParameter.OwnFrame = frame;
                                    barParameter.MousePos = Input.mousePosition;

                                    // The panel direction is turned into the opposite bar
                                    // orientation: Horizental gives Create_VBar, Vertical gives
                                    // Create_HBar. Other values leave the defaults.
                                    if (barType == LineBarType.Horizental)
                                    {
                                        barParameter.type = CommandType.Create_VBar;
                                        barParameter.BarPosition = BarPosition.Vertical;
                                    }
                                    else if (barType == LineBarType.Vertical)
                                    {
                                        barParameter.type = CommandType.Create_HBar;
                                        barParameter.BarPosition = BarPosition.Horizental;
                                    }

                                    GlassParameter glassParameter = new GlassParameter();
                                    glassParameter.type = CommandType.Create_Glass;
                                    glassParameter.OwnID = item.Key;
                                    glassParameter.OwnFrame = frame;
                                    glassParameter.MousePos = Input.mousePosition;
                                    StartCoroutine(SendUniformGlassSignal(barParameter, glassParameter, glass.P1M, glass.P2M, frame.MullionWidthM, world.z));
                                }
                            }
                            return;
                        }
                    }
                }
            }
        }

        private IEnumerator SendUniformGlassSignal(BarParameter barParameter, GlassParameter glassParameter, Vector2 p1m, Vector2 p2m, float mullionWidthM, float valueZ)
        {
            // Auto-adsorption is off for the whole run of bars and comes back on only after the
            // last one.
            VirtualCCHelper.AutoAdsorptive = false;

            // Bar i is placed after i+1 equal panes and i mullions, at the centre of its own
            // mullion. Example: y from 0 to 2.0, mullion 0.2, count 2 gives height (2.0-0.2)/2 =
            // 0.9 and one bar at 1.0.
            for (int i = 0; i < uniformCount - 1; i++)
            {
                Vector2 pos = p1m;
                if (barType == LineBarType.Horizental)
                {
                    float width = ((p2m.x - p1m.x) - mullionWidthM * (uniformCount - 1)) / uniformCount;
                    // The cross coordinate is the glass midpoint; adding p1m.x puts the offset
                    // relative to the glass's first corner.
                    pos = new Vector2(width * (i + 1) + i * mullionWidthM + 0.5f * mullionWidthM, 0.5f * (p1m.y + p2m.y)) + new Vector2(p1m.x, 0f);
                }
                else if (barType == LineBarType.Vertical)
                {
                    float height = ((p2m.y - p1m.y) - mullionWidthM * (uniformCount - 1)) / uniformCount;
                    pos = new Vector2(0.5f * (p1m.x + p2m.x), height * (i + 1) + i * mullionWidthM + 0.5f * mullionWidthM) + new Vector2(0, p1m.y);
                }

                BarParameter _barPara = new BarParameter(barParameter);
                _barPara.WorldPos = pos;
                BarSignal.Dispatch(_barPara);

                // Waits 0.01 s after each bar, so each bar is sent on a later frame than the one
                // before.
                yield return new WaitForSeconds(0.01f);
            }

            VirtualCCHelper.AutoAdsorptive = true;
        }
    }
}
