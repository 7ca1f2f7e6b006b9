/*
 * Works out where a new bar or glass pane would fit inside a frame split into three columns, and
 * dispatches add requests to the column under the mouse. The columns are a left strip from P1M.x +
 * _frameWidthM to P1M.x + arcInSFrameDis, a centre strip between the inner bars offset by
 * _mullionWidthM, and a mirrored right strip. Each Grow method starts from that column's frame
 * limits and default bounding bars. It then scans that column's own vertical and horizontal bar
 * lists to pull the limits in to the nearest bars around the mouse. The results go back through
 * ref points and out bars. The Add overrides test the mouse x against the same three ranges and
 * call the column-specific or base implementation.
 */
using System;
using System.Linq;
using Assets.Scripts.Helper;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    public partial class FrameCAS : Frame
    {
        /// <summary>
        /// Computes the preview extent of a bar dropped in the centre column. _barP1 receives the
        /// lower-left corner and _barP2 the upper-right corner. minBar and maxBar receive the bars
        /// it would butt against: left/right for a Horizental bar, bottom/top for a Vertical one.
        /// The long axis is clamped between the nearest crossing bars on each side of the mouse.
        /// The short axis is the mullion thickness centred on the mouse, or on a nearby parallel
        /// bar when auto-adsorption is on.
        /// </summary>
        public void GrowBarCenter(ref Vector2 _barP1, ref Vector2 _barP2, out Bar minBar, out Bar maxBar, LineBarType _barType, Vector3 mousePosition)
        {
            var worldPos = mousePosition;
            // The outs start null so that, for any bar type other than Horizental or Vertical,
            // both stay null and the ref points are left untouched by the empty else branch.
            minBar = null;
            maxBar = null;
            if (_barType == LineBarType.Horizental)
            {
                // Starting limits are the inner edges of the centre column. Example: P1M.x 0,
                // WidthM 3, arcInSFrameDis 0.8, _mullionWidthM 0.08 gives 0.88 to 2.12, unless a
                // vertical bar sits closer to the mouse.
                float x1Max = P1M.x + arcInSFrameDis + _mullionWidthM;
                float x2Min = P1M.x + WidthM - arcInSFrameDis - _mullionWidthM;
                // These defaults are reported as the butting bars when no vertical bar in VBarList
                // narrows the limits.
                var _attachLeftBar = inLeftBar;
                var _attachRightBar = inRightBar;

                // Only vertical bars whose y span strictly contains the mouse y can stop a
                // horizontal bar, so bars above or below the cursor are ignored.
                VBarList.ForEach(x =>
                {
                    if (x.P1M.y < worldPos.y && x.P2M.y > worldPos.y)
                    {
                        // A bar wholly left of the mouse is a left stop. Its right edge replaces
                        // x1Max only when it is further right, so the nearest one wins.
                        if (x.P2M.x < worldPos.x)
                        {
                            if (x.P2M.x > x1Max)
                            {
                                x1Max = x.P2M.x;
                                _attachLeftBar = x;
                            }
                        }
                        // A bar whose right edge is right of the mouse is a right stop, measured
                        // at its left edge P1M.x. Example: mouse x 1.5 with bars at P1M.x 1.8 and
                        // 2.0 gives x2Min 1.8.
                        if (x.P2M.x > worldPos.x)
                        {
                            if (x.P1M.x < x2Min)
                            {
                                x2Min = x.P1M.x;
                                _attachRightBar = x;
                            }
                        }
                    }
                });
                // The bar spans the gap between the chosen stops, from the right edge of the left
                // stop to the left edge of the right stop.
                _barP1.x = x1Max;
                _barP2.x = x2Min;

                // Thickness is centred on the cursor. With HalfMullionWidthM 0.04 and mouse y 1.0
                // the bar covers y 0.96 to 1.04.
                _barP1.y = worldPos.y - HalfMullionWidthM;
                _barP2.y = worldPos.y + HalfMullionWidthM;
                // When adsorption is on, the bar's y is moved onto an existing horizontal bar
                // close to the cursor, so the new bar lines up with it.
                if (VirtualCCHelper.AutoAdsorptive)
                {
                    // Candidates are the horizontal bars whose scene transform y is strictly
                    // within BarAdsorptiveValue of the mouse y, and the closest one is picked. If
                    // none qualifies, the cursor-centred y from above is kept.
                    var _attachBar = HBarList.Where(x => Math.Abs(x.AttachObject.transform.position.y - worldPos.y) <
                                                         VirtualCCHelper.ParaConfig.BarAdsorptiveValue).OrderBy(
                                                             x => Math.Abs(x.AttachObject.transform.position.y - worldPos.y)).ToList().FirstOrDefault();
                    if (_attachBar != null)
                    {
                        // The thickness is re-centred on the matched bar's transform position,
                        // using half of _mullionWidthM on each side.
                        _barP1.y = _attachBar.AttachObject
                    .transform.position.y - _mullionWidthM * 0.5f;
                        _barP2.y = _attachBar.AttachObject
                    .transform.position.y + _mullionWidthM * 0.5f;
                    }
                }
                // The butting bars are reported from the x scan only; adsorption changes just the
                // y placement.
                minBar = _attachLeftBar;
                maxBar = _attachRightBar;

            }
            else if (_barType == LineBarType.Vertical)
            {
                // The bottom limit is the inside of the frame's bottom profile. The top limit is
                // the centre column's height adjusted by inArcOutYOffset, minus one mullion width,
                // with arcInBar as the default top neighbour.
                float y1Max = P1M.y + _frameWidthM;
                float y2Min = P1M.y + HeightM + inArcOutYOffset - _mullionWidthM;
                var _attachBottomBar = bottomBar;
                Bar _attachTopBar = arcInBar;

                // This mirrors the horizontal case with axes swapped. Only horizontal bars whose x
                // span strictly contains the mouse x can cap a vertical bar.
                HBarList.ForEach(x =>
                {
                    if (x.P1M.x < worldPos.x && x.P2M.x > worldPos.x)
                    {
                        // A bar below the mouse raises the bottom limit to its top edge P2M.y,
                        // keeping the highest such edge.
                        if (x.P2M.y < worldPos.y)
                        {
                            if (x.P2M.y > y1Max)
                            {
                                y1Max = x.P2M.y;
                                _attachBottomBar = x;
                            }
                        }
                        // A bar whose top is above the mouse lowers the top limit to its bottom
                        // edge P1M.y, keeping the lowest such edge.
                        if (x.P2M.y > worldPos.y)
                        {
                            if (x.P1M.y < y2Min)
                            {
                                y2Min = x.P1M.y;
                                _attachTopBar = x;
                            }
                        }
                    }
                });
                _barP1.y = y1Max;
                _barP2.y = y2Min;

                // Thickness is centred on the mouse x, giving a width of twice HalfMullionWidthM.
                _barP1.x = worldPos.x - HalfMullionWidthM;
                _barP2.x = worldPos.x + HalfMullionWidthM;

                // Adsorption snaps the vertical bar's x onto the nearest vertical bar of the
                // centre column within BarAdsorptiveValue.
                if (VirtualCCHelper.AutoAdsorptive)
                {
                    var _attachBar = VBarList.Where(x => Math.Abs(x.AttachObject.transform.position.x - worldPos.x) <
                                                         VirtualCCHelper.ParaConfig.BarAdsorptiveValue).OrderBy(
                                                             x => Math.Abs(x.AttachObject.transform.position.x - worldPos.x)).ToList().FirstOrDefault();
                    if (_attachBar != null)
                    {
                        _barP1.x = _attachBar.AttachObject
                    .transform.position.x - _mullionWidthM * 0.5f;
                        _barP2.x = _attachBar.AttachObject
                    .transform.position.x + _mullionWidthM * 0.5f;
                    }
                }
                // The bottom and top butting bars come from the HBarList scan, or are the frame
                // defaults if nothing closer was found.
                minBar = _attachBottomBar;
                maxBar = _attachTopBar;
            }
            else
            {

            }
        }
        /// <summary>
        /// Same extent calculation as GrowBarCenter, but confined to the left column and its own
        /// bar lists VBarListCASLeft and HBarListCASLeft. A bar drawn here never reaches into the
        /// centre column.
        /// </summary>
        public void GrowBarLeft(ref Vector2 _barP1, ref Vector2 _barP2, out Bar minBar, out Bar maxBar, LineBarType _barType, Vector3 mousePosition)
        {
            var worldPos = mousePosition;
            minBar = null;
            maxBar = null;
            if (_barType == LineBarType.Horizental)
            {
                // The left column runs from the inside of the frame's left profile to
                // arcInSFrameDis. By default leftBar bounds it on the left and inLeftBar on the
                // right. Example: _frameWidthM 0.06 and arcInSFrameDis 0.8 with P1M.x 0 gives 0.06
                // to 0.8.
                float x1Max = P1M.x + _frameWidthM;
                float x2Min = P1M.x + arcInSFrameDis;
                var _attachLeftBar = leftBar;
                var _attachRightBar = inLeftBar;

                // Only this column's vertical bars are scanned, so bars in the centre or right
                // column cannot stop a bar placed here.
                VBarListCASLeft.ForEach(x =>
                {
                    if (x.P1M.y < worldPos.y && x.P2M.y > worldPos.y)
                    {
                        if (x.P2M.x < worldPos.x)
                        {
                            if (x.P2M.x > x1Max)
                            {
                                x1Max = x.P2M.x;
                                _attachLeftBar = x;
                            }
                        }
                        if (x.P2M.x > worldPos.x)
                        {
                            if (x.P1M.x < x2Min)
                            {
                                x2Min = x.P1M.x;
                                _attachRightBar = x;
                            }
                        }
                    }
                });
                _barP1.x = x1Max;
                _barP2.x = x2Min;

                _barP1.y = worldPos.y - HalfMullionWidthM;
                _barP2.y = worldPos.y + HalfMullionWidthM;
                if (VirtualCCHelper.AutoAdsorptive)
                {
                    // Adsorption here only considers horizontal bars of the left column.
                    var _attachBar = HBarListCASLeft.Where(x => Math.Abs(x.AttachObject.transform.position.y - worldPos.y) <
                                                                VirtualCCHelper.ParaConfig.BarAdsorptiveValue).OrderBy(
                                                                    x => Math.Abs(x.AttachObject.transform.position.y - worldPos.y)).ToList().FirstOrDefault();
                    if (_attachBar != null)
                    {
                        _barP1.y = _attachBar.AttachObject
                    .transform.position.y - _mullionWidthM * 0.5f;
                        _barP2.y = _attachBar.AttachObject
                    .transform.position.y + _mullionWidthM * 0.5f;
                    }
                }
                minBar = _attachLeftBar;
                maxBar = _attachRightBar;

            }
            else if (_barType == LineBarType.Vertical)
            {

                float y1Max = P1M.y + _frameWidthM;
                // The top limit is the larger of HeightM and HeightM + inArcOutYOffset. Example:
                // HeightM 2 and offset -0.3 keeps P1M.y + 2, while offset 0.3 gives P1M.y + 2.3.
                // No mullion width is subtracted here.
                float y2Min = Math.Max(P1M.y+HeightM,P1M.y + HeightM + inArcOutYOffset);
                var _attachBottomBar = bottomBar;
                // inLeftTopBar is the default top neighbour for a vertical bar in the left column
                // when no horizontal bar lies between the mouse and the top.
                var _attachTopBar = inLeftTopBar;

                HBarListCASLeft.ForEach(x =>
                {
                    if (x.P1M.x < worldPos.x && x.P2M.x > worldPos.x)
                    {
                        if (x.P2M.y < worldPos.y)
                        {
                            if (x.P2M.y > y1Max)
                            {
                                y1Max = x.P2M.y;
                                _attachBottomBar = x;
                            }
                        }
                        if (x.P2M.y > worldPos.y)
                        {
                            if (x.P1M.y < y2Min)
                            {
                                y2Min = x.P1M.y;
                                _attachTopBar = x;
                            }
                        }
                    }
                });
                _barP1.y = y1Max;
                _barP2.y = y2Min;

                _barP1.x = worldPos.x - HalfMullionWidthM;
                _barP2.x = worldPos.x + HalfMullionWidthM;
                if (VirtualCCHelper.AutoAdsorptive)
                {
                    // Vertical adsorption in the left column only looks at VBarListCASLeft.
                    var _attachBar = VBarListCASLeft.Where(x => Math.Abs(x.AttachObject.transform.position.x - worldPos.x) <
                                                                VirtualCCHelper.ParaConfig.BarAdsorptiveValue).OrderBy(
                                                                    x => Math.Abs(x.AttachObject.transform.position.x - worldPos.x)).ToList().FirstOrDefault();
                    if (_attachBar != null)
                    {
                        _barP1.x = _attachBar.AttachObject
                    .transform.position.x - _mullionWidthM * 0.5f;
                        _barP2.x = _attachBar.AttachObject
                    .transform.position.x + _mullionWidthM * 0.5f;
                    }
                }

                minBar = _attachBottomBar;
                maxBar = _attachTopBar;
            }
            else
            {

            }
        }
        /// <summary>
        /// Right-column counterpart of GrowBarLeft. It uses VBarListCASRight and HBarListCASRight
        /// with inRightBar and rightBar as the default side neighbours.
        /// </summary>
        public void GrowBarRight(ref Vector2 _barP1, ref Vector2 _barP2, out Bar minBar, out Bar maxBar, LineBarType _barType, Vector3 mousePosition)
        {
            var worldPos = mousePosition;
            minBar = null;
            maxBar = null;
            if (_barType == LineBarType.Horizental)
            {
                // The right column runs from WidthM - arcInSFrameDis to the inside of the right
                // profile. Example: P1M.x 0, WidthM 3, arcInSFrameDis 0.8, _frameWidthM 0.06 gives
                // 2.2 to 2.94.
                float x1Max = P1M.x + WidthM - arcInSFrameDis;
                float x2Min = P1M.x + WidthM - _frameWidthM;
                var _attachLeftBar = inRightBar;
                var _attachRightBar = rightBar;

                VBarListCASRight.ForEach(x =>
                {
                    if (x.P1M.y < worldPos.y && x.P2M.y > worldPos.y)
                    {
                        if (x.P2M.x < worldPos.x)
                        {
                            if (x.P2M.x > x1Max)
                            {
                                x1Max = x.P2M.x;
                                _attachLeftBar = x;
                            }
                        }
                        if (x.P2M.x > worldPos.x)
                        {
                            if (x.P1M.x < x2Min)
                            {
                                x2Min = x.P1M.x;
                                _attachRightBar = x;
                            }
                        }
                    }
                });
                _barP1.x = x1Max;
                _barP2.x = x2Min;

                _barP1.y = worldPos.y - HalfMullionWidthM;
                _barP2.y = worldPos.y + HalfMullionWidthM;
                if (VirtualCCHelper.AutoAdsorptive)
                {
                    var _attachBar = HBarListCASRight.Where(x => Math.Abs(x.AttachObject.transform.position.y - worldPos.y) <
                                                                VirtualCCHelper.ParaConfig.BarAdsorptiveValue).OrderBy(
                                                                    x => Math.Abs(x.AttachObject.transform.position.y - worldPos.y)).ToList().FirstOrDefault();
                    if (_attachBar != null)
                    {
                        _barP1.y = _attachBar.AttachObject
                    .transform.position.y - _mullionWidthM * 0.5f;
                        _barP2.y = _attachBar.AttachObject
                    .transform.position.y + _mullionWidthM * 0.5f;
                    }
                }
                minBar = _attachLeftBar;
                maxBar = _attachRightBar;

            }
            else if (_barType == LineBarType.Vertical)
            {
                float y1Max = P1M.y + _frameWidthM;
                // As in the left column, the top limit never drops below P1M.y + HeightM when
                // inArcOutYOffset is negative.
                float y2Min =Math.Max(P1M.y+HeightM,P1M.y + HeightM + inArcOutYOffset);
                var _attachBottomBar = bottomBar;
                // inRightTopBar is the default top neighbour for vertical bars placed in the right
                // column.
                var _attachTopBar = inRightTopBar;

                HBarListCASRight.ForEach(x =>
                {
                    if (x.P1M.x < worldPos.x && x.P2M.x > worldPos.x)
                    {
                        if (x.P2M.y < worldPos.y)
                        {
                            if (x.P2M.y > y1Max)
                            {
                                y1Max = x.P2M.y;
                                _attachBottomBar = x;
                            }
                        }
                        if (x.P2M.y > worldPos.y)
                        {
                            if (x.P1M.y < y2Min)
                            {
                                y2Min = x.P1M.y;
                                _attachTopBar = x;
                            }
                        }
                    }
                });
                _barP1.y = y1Max;
                _barP2.y = y2Min;

                _barP1.x = worldPos.x - HalfMullionWidthM;
                _barP2.x = worldPos.x + HalfMullionWidthM;
                if (VirtualCCHelper.AutoAdsorptive)
                {
                    var _attachBar = VBarListCASRight.Where(x => Math.Abs(x.AttachObject.transform.position.x - worldPos.x) <
                                                                VirtualCCHelper.ParaConfig.BarAdsorptiveValue).OrderBy(
                                                                    x => Math.Abs(x.AttachObject.transform.position.x - worldPos.x)).ToList().FirstOrDefault();
                    if (_attachBar != null)
                    {
                        _barP1.x = _attachBar.AttachObject
                    .transform.position.x - _mullionWidthM * 0.5f;
                        _barP2.x = _attachBar.AttachObject
                    .transform.position.x + _mullionWidthM * 0.5f;
                    }
                }
                minBar = _attachBottomBar;
                maxBar = _attachTopBar;
            }
            else
            {

            }
        }
        /// <summary>
        /// Picks the column from the mouse x, using ranges shrunk by HalfMullionWidthM at each
        /// column edge. Example: P1M.x 0, WidthM 3, _frameWidthM 0.06, arcInSFrameDis 0.8,
        /// _mullionWidthM 0.08, HalfMullionWidthM 0.04 gives centre 0.92 to 2.08, left 0.10 to 0.76
        /// and right 2.24 to 2.90.
        /// </summary>
        public override void GrowGlass(ref Vector2 _barP1, ref Vector2 _barP2, Vector3 mousePosition,
            out Bar leftObj, out Bar rightObj, out Bar upObj, out Bar downObj)
        {
            if (mousePosition.x >= P1M.x + arcInSFrameDis + _mullionWidthM + HalfMullionWidthM &&
                mousePosition.x <= P1M.x + WidthM - arcInSFrameDis - _mullionWidthM - HalfMullionWidthM)
            {
                GrowGlassCenter(ref _barP1, ref _barP2, mousePosition,
                    out leftObj, out rightObj, out upObj, out downObj);
            }
            else if (mousePosition.x >= P1M.x + _frameWidthM + HalfMullionWidthM &&
                mousePosition.x <= P1M.x + arcInSFrameDis - HalfMullionWidthM)
            {
                GrowGlassLeft(ref _barP1, ref _barP2, mousePosition,
                    out leftObj, out rightObj, out upObj, out downObj);
            }
            else if (mousePosition.x >= P1M.x + WidthM - arcInSFrameDis + HalfMullionWidthM &&
                     mousePosition.x <= P1M.x + WidthM - _frameWidthM - HalfMullionWidthM)
            {
                GrowGlassRight(ref _barP1, ref _barP2, mousePosition,
                    out leftObj, out rightObj, out upObj, out downObj);
            }
            else
            {
                // Any x outside the three ranges falls back to the left column, e.g. x 0.85 above.
                // Unlike AddBar, the out bars are therefore always assigned.
                GrowGlassLeft(ref _barP1, ref _barP2, mousePosition,
                    out leftObj, out rightObj, out upObj, out downObj);
            }
        }

        /// <summary>
        /// Finds the rectangle of a glass pane in the centre column at the mouse. The x limits come
        /// from the nearest vertical bars and the y limits from the nearest horizontal bars. The
        /// four bounding bars come back as leftObj, rightObj, upObj and downObj, falling back to
        /// the inner bars, arcInBar and bottomBar.
        /// </summary>
        public void GrowGlassCenter(ref Vector2 _barP1, ref Vector2 _barP2, Vector3 mousePosition,
            out Bar leftObj, out Bar rightObj, out Bar upObj, out Bar downObj)
        {
            var worldPos = mousePosition;
            float x1Max = P1M.x + arcInSFrameDis + _mullionWidthM;
            // The right limit is measured from P2M.x rather than P1M.x + WidthM.
            float x2Min = P2M.x - arcInSFrameDis - _mullionWidthM;
            var left = inLeftBar;
            var right = inRightBar;
            Bar up = arcInBar;
            var down = bottomBar;
            VBarList.ForEach(x =>
            {
                // When the mouse is at or above P1M.y + HeightM, only vertical bars reaching that
                // height can bound the pane sideways, whatever their lower end. Lower down, a bar
                // must span the mouse y.
                if (worldPos.y >= HeightM + P1M.y)
                {
                    if (x.P2M.y >= HeightM + P1M.y)
                    {
                        if (x.P2M.x < worldPos.x)
                        {
                            if (x.P2M.x > x1Max)
                            {
                                x1Max = x.P2M.x;
                                left = x;
                            }
                        }
                        if (x.P2M.x > worldPos.x)
                        {
                            if (x.P1M.x < x2Min)
                            {
                                x2Min = x.P1M.x;
                                right = x;
                            }
                        }
                    }

                }
                else if (x.P1M.y < worldPos.y && x.P2M.y > worldPos.y)
                {
                    // Same nearest-stop rule as the bar growers: the greatest right edge left of
                    // the mouse and the smallest left edge of any bar reaching right of it.
                    if (x.P2M.x < worldPos.x)
                    {
                        if (x.P2M.x > x1Max)
                        {
                            x1Max = x.P2M.x;
                            left = x;
                        }
                    }
                    if (x.P2M.x > worldPos.x)
                    {
                        if (x.P1M.x < x2Min)
                        {
                            x2Min = x.P1M.x;
                            right = x;
                        }
                    }
                }
            });
            // The x extent is final here; the horizontal scan that follows only sets y.
            _barP1.x = x1Max;
            _barP2.x = x2Min;

            // The y limits start at the frame's bottom profile and P1M.y + HeightM. Since the scan
            // only lowers y2Min, the pane top never exceeds P1M.y + HeightM.
            float y1Max = P1M.y + _frameWidthM;
            float y2Min = P1M.y + HeightM;

            // Horizontal bars crossing the mouse x narrow the pane vertically. The highest top
            // edge below the mouse becomes the floor, and the lowest bottom edge above becomes the
            // ceiling.
            HBarList.ForEach(x =>
            {
                if (x.P1M.x < worldPos.x && x.P2M.x > worldPos.x)
                {
                    if (x.P2M.y < worldPos.y)
                    {
                        if (x.P2M.y > y1Max)
                        {
                            y1Max = x.P2M.y;
                            down = x;
                        }
                    }
                    if (x.P2M.y > worldPos.y)
                    {
                        if (x.P1M.y < y2Min)
                        {
                            y2Min = x.P1M.y;
                            up = x;
                        }
                    }
                }
            });
            _barP1.y = y1Max;
            _barP2.y = y2Min;
            // All four out bars are always assigned, holding either a scanned bar or the column
            // default.
            leftObj = left;
            rightObj = right;
            upObj = up;
            downObj = down;
        }

        /// <summary>
        /// Left-column version of GrowGlassCenter. It uses VBarListCASLeft and HBarListCASLeft,
        /// with leftBar, inLeftBar, inLeftTopBar and bottomBar as defaults.
        /// </summary>
        public void GrowGlassLeft(ref Vector2 _barP1, ref Vector2 _barP2, Vector3 mousePosition,
            out Bar leftObj, out Bar rightObj, out Bar upObj, out Bar downObj)
        {
            var worldPos = mousePosition;
            float x1Max = P1M.x + _frameWidthM;
            float x2Min = P1M.x + arcInSFrameDis;
            var left = leftBar;
            var right = inLeftBar;
            var up = inLeftTopBar;
            var down = bottomBar;
            VBarListCASLeft.ForEach(x =>
            {
                // The "above the body" test includes inArcOutYOffset here, unlike the centre
                // column which uses HeightM alone.
                if (worldPos.y >= HeightM + P1M.y + inArcOutYOffset)
                {
                    if (x.P2M.y >= HeightM + P1M.y + inArcOutYOffset)
                    {
                        if (x.P2M.x < worldPos.x)
                        {
                            if (x.P2M.x > x1Max)
                            {
                                x1Max = x.P2M.x;
                                left = x;
                            }
                        }
                        if (x.P2M.x > worldPos.x)
                        {
                            if (x.P1M.x < x2Min)
                            {
                                x2Min = x.P1M.x;
                                right = x;
                            }
                        }
                    }

                }
                else if (x.P1M.y < worldPos.y && x.P2M.y > worldPos.y)
                {
                    if (x.P2M.x < worldPos.x)
                    {
                        if (x.P2M.x > x1Max)
                        {
                            x1Max = x.P2M.x;
                            left = x;
                        }
                    }
                    if (x.P2M.x > worldPos.x)
                    {
                        if (x.P1M.x < x2Min)
                        {
                            x2Min = x.P1M.x;
                            right = x;
                        }
                    }
                }
            });
            _barP1.x = x1Max;
            _barP2.x = x2Min;

            // The vertical range starts at P1M.y + HeightM without inArcOutYOffset, so the pane
            // top is capped there even when the offset is positive.
            float y1Max = P1M.y + _frameWidthM;
            float y2Min = P1M.y + HeightM;
            HBarListCASLeft.ForEach(x =>
            {
                if (x.P1M.x < worldPos.x && x.P2M.x > worldPos.x)
                {
                    if (x.P2M.y < worldPos.y)
                    {
                        if (x.P2M.y > y1Max)
                        {
                            y1Max = x.P2M.y;
                            down = x;
                        }
                    }
                    if (x.P2M.y > worldPos.y)
                    {
                        if (x.P1M.y < y2Min)
                        {
                            y2Min = x.P1M.y;
                            up = x;
                        }
                    }
                }
            });
            _barP1.y = y1Max;
            _barP2.y = y2Min;
            leftObj = left;
            rightObj = right;
            upObj = up;
            downObj = down;
        }
        /// <summary>
        /// Right-column version of GrowGlassCenter. It uses VBarListCASRight and HBarListCASRight
        /// with inRightBar, rightBar, inRightTopBar and bottomBar as defaults.
        /// </summary>
        public void GrowGlassRight(ref Vector2 _barP1, ref Vector2 _barP2, Vector3 mousePosition,
            out Bar leftObj, out Bar rightObj, out Bar upObj, out Bar downObj)
        {
            var worldPos = mousePosition;
            // The x limits span the right column from WidthM - arcInSFrameDis to the inside of the
            // right profile.
            float x1Max = P1M.x + WidthM - arcInSFrameDis;
            float x2Min = P1M.x + WidthM - _frameWidthM;
            var left = inRightBar;
            var right = rightBar;
            var up = inRightTopBar;
            var down = bottomBar;
            VBarListCASRight.ForEach(x =>
            {
                // Above P1M.y + HeightM + inArcOutYOffset, only vertical bars whose top reaches
                // that height are considered.
                if (worldPos.y >= HeightM + P1M.y + inArcOutYOffset)
                {
                    if (x.P2M.y >= HeightM + P1M.y + inArcOutYOffset)
                    {
                        if (x.P2M.x < worldPos.x)
                        {
                            if (x.P2M.x > x1Max)
                            {
                                x1Max = x.P2M.x;
                                left = x;
                            }
                        }
                        if (x.P2M.x > worldPos.x)
                        {
                            if (x.P1M.x < x2Min)
                            {
                                x2Min = x.P1M.x;
                                right = x;
                            }
                        }
                    }

                }
                else if (x.P1M.y < worldPos.y && x.P2M.y > worldPos.y)
                {
                    if (x.P2M.x < worldPos.x)
                    {
                        if (x.P2M.x > x1Max)
                        {
                            x1Max = x.P2M.x;
                            left = x;
                        }
                    }
                    if (x.P2M.x > worldPos.x)
                    {
                        if (x.P1M.x < x2Min)
                        {
                            x2Min = x.P1M.x;
                            right = x;
                        }
                    }
                }
            });
            _barP1.x = x1Max;
            _barP2.x = x2Min;

            float y1Max = P1M.y + _frameWidthM;
            float y2Min = P1M.y + HeightM;
            HBarListCASRight.ForEach(x =>
            {
                if (x.P1M.x < worldPos.x && x.P2M.x > worldPos.x)
                {

                    if (x.P2M.y < worldPos.y)
                    {
                        if (x.P2M.y > y1Max)
                        {
                            y1Max = x.P2M.y;
                            down = x;
                        }
                    }
                    if (x.P2M.y > worldPos.y)
                    {
                        if (x.P1M.y < y2Min)
                        {
                            y2Min = x.P1M.y;
                            up = x;
                        }
                    }
                }
            });
            _barP1.y = y1Max;
            _barP2.y = y2Min;
            leftObj = left;
            rightObj = right;
            upObj = up;
            downObj = down;
        }




        /// <summary>
        /// Adds a bar in whichever column contains the mouse x, using the same three ranges as
        /// GrowGlass.
        /// </summary>
        public override BarStruct AddBar(
            Vector3 mousePosition, BarPosition barType
            )
        {
            if (mousePosition.x >= P1M.x + arcInSFrameDis + _mullionWidthM + HalfMullionWidthM &&
                mousePosition.x <= P1M.x + WidthM - arcInSFrameDis - _mullionWidthM - HalfMullionWidthM)
            {
                return AddBarCenter(mousePosition, barType);
            }
            else if (mousePosition.x >= P1M.x + _frameWidthM + HalfMullionWidthM &&
                     mousePosition.x <= P1M.x + arcInSFrameDis - HalfMullionWidthM)
            {
                return AddBarLeft(mousePosition, barType);
            }
            else if (mousePosition.x >= P1M.x + WidthM - arcInSFrameDis + HalfMullionWidthM &&
                     mousePosition.x <= P1M.x + WidthM - _frameWidthM - HalfMullionWidthM)
            {
                return AddBarRight(mousePosition, barType);
            }
            // Positions outside every range, such as over a column's boundary mullion or the frame
            // profile, add nothing and return null.
            return null;
        }

        #region Add



        /// <summary>
        /// Places glass through the column-specific adder. The centre also uses this class's own
        /// AddGlassCenter rather than the base implementation.
        /// </summary>
        public override CCBaseStruct AddGlass(Vector3 mousePosition)
        {
            if (mousePosition.x >= P1M.x + arcInSFrameDis + _mullionWidthM + HalfMullionWidthM &&
                mousePosition.x <= P1M.x + WidthM - arcInSFrameDis - _mullionWidthM - HalfMullionWidthM)
            {
                return AddGlassCenter(mousePosition);
            }
            if (mousePosition.x >= P1M.x  + _frameWidthM + HalfMullionWidthM &&
               mousePosition.x <= P1M.x + arcInSFrameDis - HalfMullionWidthM)
            {
                return AddGlassLeft(mousePosition);
            }
            if (mousePosition.x >= P1M.x + WidthM - arcInSFrameDis + HalfMullionWidthM &&
                    mousePosition.x <= P1M.x + WidthM - _frameWidthM - HalfMullionWidthM)
            {
                return AddGlassRight(mousePosition);
            }
            return null;
        }

        /// <summary>
        /// The centre column defers to the base Frame behaviour, and the side columns use their own
        /// adders. A mouse x outside all three ranges returns null.
        /// </summary>
        public override CCBaseStruct AddGlassLeaf(Vector3 mousePosition)
        {
            if (mousePosition.x >= P1M.x + arcInSFrameDis + _mullionWidthM + HalfMullionWidthM &&
                mousePosition.x <= P1M.x + WidthM - arcInSFrameDis - _mullionWidthM - HalfMullionWidthM)
            {
                return base.AddGlassLeaf(mousePosition);
            }
            if (mousePosition.x >= P1M.x + _frameWidthM + HalfMullionWidthM &&
               mousePosition.x <= P1M.x + arcInSFrameDis - HalfMullionWidthM)
            {
                return AddGlassLeafLeft(mousePosition);
            }
            if (mousePosition.x >= P1M.x + WidthM - arcInSFrameDis + HalfMullionWidthM &&
                    mousePosition.x <= P1M.x + WidthM - _frameWidthM - HalfMullionWidthM)
            {
                return AddGlassLeafRight(mousePosition);
            }
            return null;
        }

        /// <summary>
        /// Same column dispatch as AddGlassLeaf: base behaviour in the centre, side-specific adders
        /// left and right, and null elsewhere.
        /// </summary>
        public override CCBaseStruct AddScreenLeaf(Vector3 mousePosition)
        {
            if (mousePosition.x >= P1M.x + arcInSFrameDis + _mullionWidthM + HalfMullionWidthM &&
                mousePosition.x <= P1M.x + WidthM - arcInSFrameDis - _mullionWidthM - HalfMullionWidthM)
            {
                return base.AddScreenLeaf(mousePosition);
            }

            if (mousePosition.x >= P1M.x + _frameWidthM + HalfMullionWidthM &&
               mousePosition.x <= P1M.x + arcInSFrameDis - HalfMullionWidthM)
            {
                return AddScreenLeafLeft(mousePosition);
            }
            if (mousePosition.x >= P1M.x + WidthM - arcInSFrameDis + HalfMullionWidthM &&
                    mousePosition.x <= P1M.x + WidthM - _frameWidthM - HalfMullionWidthM)
            {
                return AddScreenLeafRight(mousePosition);
            }
            return null;
        }


        /// <summary>
        /// Column dispatch for a leaf inside a leaf. The centre goes to the base Frame behaviour,
        /// and outside the ranges the result is null.
        /// </summary>
        public override CCBaseStruct AddLeafInLeaf(Vector3 mousePosition)
        {
            if (mousePosition.x >= P1M.x + arcInSFrameDis + _mullionWidthM + HalfMullionWidthM &&
               mousePosition.x <= P1M.x + WidthM - arcInSFrameDis - _mullionWidthM - HalfMullionWidthM)
            {
                return base.AddLeafInLeaf(mousePosition);
            }
            if (mousePosition.x >= P1M.x + _frameWidthM + HalfMullionWidthM &&
                mousePosition.x <= P1M.x + arcInSFrameDis - HalfMullionWidthM)
            {
                return AddLeafInLeafLeft(mousePosition);
            }
            if (mousePosition.x >= P1M.x  + WidthM - arcInSFrameDis + HalfMullionWidthM &&
                        mousePosition.x <= P1M.x + WidthM - _frameWidthM - HalfMullionWidthM)
            {
                return AddLeafInLeafRight(mousePosition);
            }
            return null;
        }
        /// <summary>
        /// Column dispatch for a fly screen, following the same ranges and null fallback as the
        /// other Add overrides.
        /// </summary>
        public override CCBaseStruct AddFlyScreen(Vector3 mousePosition)
        {
            if (mousePosition.x >= P1M.x + arcInSFrameDis + _mullionWidthM + HalfMullionWidthM &&
               mousePosition.x <= P1M.x + WidthM - arcInSFrameDis - _mullionWidthM - HalfMullionWidthM)
            {
                return base.AddFlyScreen(mousePosition);
            }
            if (mousePosition.x >= P1M.x + _frameWidthM + HalfMullionWidthM &&
               mousePosition.x <= P1M.x + arcInSFrameDis - HalfMullionWidthM)
            {
                return AddFlyScreenLeft(mousePosition);
            }
            if (mousePosition.x >= P1M.x + WidthM - arcInSFrameDis + HalfMullionWidthM &&
                       mousePosition.x <= P1M.x + WidthM - _frameWidthM - HalfMullionWidthM)
            {
                return AddFlyScreenRight(mousePosition);
            }
            return null;
        }

        /// <summary>
        /// Column dispatch for a double glass leaf. The centre uses the base behaviour and the
        /// sides use left and right adders.
        /// </summary>
        public override CCBaseStruct AddDoubleGlassLeaf(Vector3 mousePosition)
        {
            if (mousePosition.x >= P1M.x + arcInSFrameDis + _mullionWidthM + HalfMullionWidthM &&
              mousePosition.x <= P1M.x + WidthM - arcInSFrameDis - _mullionWidthM - HalfMullionWidthM)
            {
                return base.AddDoubleGlassLeaf(mousePosition);
            }
            if (mousePosition.x >= P1M.x + _frameWidthM + HalfMullionWidthM &&
               mousePosition.x <= P1M.x + arcInSFrameDis - HalfMullionWidthM)
            {
                return AddDoubleGlassLeafLeft(mousePosition);
            }
            if (mousePosition.x >= P1M.x + WidthM - arcInSFrameDis + HalfMullionWidthM &&
                       mousePosition.x <= P1M.x + WidthM - _frameWidthM - HalfMullionWidthM)
            {
                return AddDoubleGlassLeafRight(mousePosition);
            }
            return null;
        }

        /// <summary>
        /// Column dispatch for a double screen leaf. A mouse x over a boundary mullion or the frame
        /// profile yields null.
        /// </summary>
        public override CCBaseStruct AddDoubleScreenLeaf(Vector3 mousePosition)
        {
            if (mousePosition.x >= P1M.x + arcInSFrameDis + _mullionWidthM + HalfMullionWidthM &&
               mousePosition.x <= P1M.x + WidthM - arcInSFrameDis - _mullionWidthM - HalfMullionWidthM)
            {
                return base.AddDoubleScreenLeaf(mousePosition);
            }
            if (mousePosition.x >= P1M.x + _frameWidthM + HalfMullionWidthM &&
               mousePosition.x <= P1M.x + arcInSFrameDis - HalfMullionWidthM)
            {
                return AddDoubleScreenLeafLeft(mousePosition);
            }
            if (mousePosition.x >= P1M.x + WidthM - arcInSFrameDis + HalfMullionWidthM &&
                       mousePosition.x <= P1M.x + WidthM - _frameWidthM - HalfMullionWidthM)
            {
                return AddDoubleScreenLeafRight(mousePosition);
            }
            return null;
        }

        #endregion
    }
}
