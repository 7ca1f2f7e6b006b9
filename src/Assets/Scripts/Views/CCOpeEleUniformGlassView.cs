/*
 * Makes a toolbar button into the uniform-glass tool, which splits one pane of a Frame into equal
 * panes. A click sets VirtualCCHelper.CmdType to Create_UniformGlass and shows the GUIUniformGlass
 * panel, whose OnGlassDetermined callback sets the split direction and pane count. When the left
 * button is released over a Normal glass, LateUpdate builds a bar template and a glass template
 * and starts SendUniformGlassSignal. That coroutine spaces the bars and pane centres evenly across
 * the glass's P1M–P2M span. It emits them through BarSignal and then GlassSignal, with a short
 * wait between items.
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
    public class CCOpeEleUniformGlassView : View
    {
        private Button button;
        /// <summary>
        /// Sends one bar per dividing line. Each message is a new copy of the template, so changing
        /// one message's WorldPos leaves the others untouched.
        /// </summary>
        public Signal<BarParameter> BarSignal = new Signal<BarParameter>();
        public GameObject GUIUniformGlass;
        /// <summary>
        /// Sends one glass per resulting pane, only after every bar has been sent.
        /// </summary>
        public Signal<GlassParameter> GlassSignal = new Signal<GlassParameter>();
        private CommandType type = CommandType.Create_UniformGlass;
        /// <summary>
        /// Direction chosen on the panel. Horizental places the panes side by side along x with
        /// vertical bars between them; Vertical stacks them along y with horizontal bars.
        /// </summary>
        private LineBarType barType = LineBarType.Horizental;
        /// <summary>
        /// Number of panes to produce; the number of bars is one less. It is 2 until the panel
        /// reports a choice.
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
                    if (type == CommandType.Create_UniformGlass)
                    {
                        barType = barArrow;
                        uniformCount = glassCount;
                    }
                };
            }

            if (canvasGroup != null)
            {
                // The panel fades to alpha 0 in 0.05 s and is then deactivated; without a
                // CanvasGroup it is deactivated at once. The zero alpha is where the 0.5 s fade-in
                // on click starts from.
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
            // Resets every Image under the parent to white, then tints the nearest Image from this
            // button upward, so only this tool shows as selected.
            Image[] images = transform.parent.GetComponentsInChildren<Image>();
            for (int i = 0; i < images.Length; i++)
            {
                images[i].color = new Color(1f, 1f, 1f);
            }
            GetComponentInParent<Image>().color = new Color(252f / 255f, 124f / 255f, 76f / 255f);

            if (type == CommandType.Create_UniformGlass)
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

            if (VirtualCCHelper.CmdType == CommandType.Create_UniformGlass)
            {
                // The only UI guard here is IsOnUGUI; there is no separate GraphicRaycaster check.
                if (VirtualCCHelper.IsOnUGUI())
                    return;

                if (Input.GetMouseButtonUp(0))
                {
                    //释放鼠标左键
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    // The first entry whose CheckIn contains the cursor ends the search with a
                    // return. This happens whether or not that entry is a Frame or holds a Normal
                    // glass, so at most one split starts per release.
                    foreach (var item in VirtualCCHelper.ReleationMap)
                    {
                        if (item.Value.CheckIn(Input.mousePosition))
                        {
                            Frame frame = item.Value as Frame;
                            if (frame != null)
                            {
                                var world = Input.mousePosition;
                                // Uses the camera-to-frame z distance as depth, so the world point
                                // lies in the frame's plane. Glass lookup needs that point.
                                world.z = Math.Abs(frame.AttachObject.transform.position.z - Camera.main.transform.position.z);
                                Vector3 wp = Camera.main.ScreenToWorldPoint(world);

                                Glass glass = frame.GetGlass(wp);
                                // A missing glass, or one whose type is not Normal, is left as it
                                // is.
                                if (glass != null && glass.GlassType == GlassTypeEnum.Normal)
                                {
                                    Vector2 p1m = glass.P1M;
                                    Vector2 p2m = glass.P2M;
                                    BarParameter barParameter = new BarParameter();
                                    barParameter.OwnID = item.Key;
                                    barParameter.OwnFrame = frame;
                                    barParameter.MousePos = Input.mousePosition;

                                    // The bar direction is the opposite of the panel direction:
                                    // Horizental gives vertical bars (Create_VBar), and Vertical
                                    // gives horizontal ones (Create_HBar). Any other value leaves
                                    // type and BarPosition at their defaults.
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
                                    // Only the two corners and MullionWidthM decide the layout;
                                    // the templates are copied for each emitted item.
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
            // Auto-adsorption stays off from the first bar until the last glass has been sent. It
            // is turned back on only after both loops finish.
            VirtualCCHelper.AutoAdsorptive = false;

            // Sends uniformCount - 1 bars. Pane width is the span minus all mullions, divided by
            // the pane count. Bar i sits after i+1 panes and i whole mullions, plus half a
            // mullion. Example: x from 0 to 1.0, mullion 0.1, count 3 gives width (1.0-0.2)/3 ≈
            // 0.267 and bars at ≈0.317 and ≈0.683.
            for (int i = 0; i < uniformCount - 1; i++)
            {
                Vector2 pos = p1m;
                if (barType == LineBarType.Horizental)
                {
                    float width = ((p2m.x - p1m.x) - mullionWidthM * (uniformCount - 1)) / uniformCount;
                    // The cross coordinate is the midpoint of the glass, and adding p1m.x makes
                    // the offset start at the glass's first corner.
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

                // A 0.01 s wait after each dispatch means the coroutine resumes no sooner than the
                // next frame, so each command is handled on its own.
                yield return new WaitForSeconds(0.01f);
            }

            // Sends one glass per pane, placed at the pane's centre: i panes and i mullions from
            // the start, plus half a pane. In the same example the centres are ≈0.133, 0.5 and
            // ≈0.867. With a count of 1, no bars are sent and a single glass goes to the middle of
            // the span.
            for (int i = 0; i < uniformCount; i++)
            {
                Vector2 pos = p1m;
                if (barType == LineBarType.Horizental)
                {
                    float width = ((p2m.x - p1m.x) - mullionWidthM * (uniformCount - 1)) / uniformCount;
                    pos = new Vector2(width * i + i * mullionWidthM + 0.5f * width, 0.5f * (p1m.y + p2m.y)) + new Vector2(p1m.x, 0f);
                }
                else if (barType == LineBarType.Vertical)
                {
                    float height = ((p2m.y - p1m.y) - mullionWidthM * (uniformCount - 1)) / uniformCount;
                    pos = new Vector2(0.5f * (p1m.x + p2m.x), height * i + i * mullionWidthM + 0.5f * height) + new Vector2(0, p1m.y);
                }

                GlassParameter _glassPara = new GlassParameter(glassParameter);
                // The z value is 0 here; the depth computed in LateUpdate is not used.
                _glassPara.WorldPos = new Vector3(pos.x, pos.y, 0);
                GlassSignal.Dispatch(_glassPara);

                yield return new WaitForSeconds(0.01f);
            }

            VirtualCCHelper.AutoAdsorptive = true;
        }
    }
}
