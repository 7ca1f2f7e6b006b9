/*
 * Decides whether a screen-space touch point lands where the current command may place a new part
 * on this arched frame, and builds vertex lists that trace the arched top. CheckIn projects world
 * points through Camera.main and tests three regions in turn: the centre column (plus, for glass
 * and vertical-bar commands, the arc above it), then the left side column, then the right one.
 * Within a region, a hit on a bar or on an existing component rejects the touch unless the command
 * and that component's type may overlap. The command is read from the shared
 * VirtualCCHelper.CmdType, so it must be set before CheckIn runs. GetGlassList and
 * GetGlassPartList cut the arc into 28 equal angular steps and append four points per step to the
 * caller's list, and GrowBar picks the centre, left or right bar-growing routine from the mouse's
 * x position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;

namespace Assets.Scripts.Comm
{
    public partial class FrameCAS : Frame
    {
        //检测一个点是否点击到墙体
        public override bool CheckIn(Vector3 touchPt)
        {
            // The centre column is the frame inset by arcInSFrameDis plus 1.5 mullion widths on
            // each side and 1.5 mullion widths at the bottom. For example, with P1M3 at the
            // origin, arcInSFrameDis 0.8 and _mullionWidthM 0.06, the lower-left corner is (0.89,
            // 0.09) in world units before projection. touchPt is compared against these projected
            // points, so it must already be in screen coordinates.
            Vector3 screenStartInPt = Camera.main.WorldToScreenPoint(P1M3 + new Vector3(arcInSFrameDis + _mullionWidthM * 1.5f, _mullionWidthM * 1.5f, 0));
            // The top is also lowered by the absolute value of inArcOutYOffset, so the rectangle
            // stays below the arc whichever sign the offset has. With P2M3 at (3, 2), the values
            // above and an offset of -0.3, the upper-right corner is (2.11, 1.61).
            Vector3 screenEndInPt = Camera.main.WorldToScreenPoint(P2M3 - new Vector3(arcInSFrameDis + _mullionWidthM * 1.5f, Math.Abs(inArcOutYOffset) + _mullionWidthM * 1.5f, 0));

            //判断是否在墙体内
            if (touchPt.x > screenStartInPt.x && touchPt.x < screenEndInPt.x)
            {
                // Unity screen y grows upward, so this band lies between the projected bottom
                // inset and the projected top inset.
                if (touchPt.y > screenStartInPt.y
                    && touchPt.y < screenEndInPt.y)
                {
                    // Horizontal bars are widened by HalfMullionWidthM above and below their end
                    // points, so a touch on the drawn thickness of a bar is rejected, not only a
                    // touch on its centre line.
                    foreach (var item in HBarList)//判断是否在横向竖筋里面//除去这些区域，只在这些区域外画虚线框，并且不能跨区域划虚线框
                    {
                        // The two widened bar ends are passed to CheckPtIn together with the touch
                        // point, and any hit ends the check with false.
                        Vector3 lp1 = Camera.main.WorldToScreenPoint(item.P1M3 - new Vector3(0, HalfMullionWidthM, 0));
                        Vector3 lp2 = Camera.main.WorldToScreenPoint(item.P2M3 + new Vector3(0, HalfMullionWidthM, 0));
                        if (VirtualCCHelper.CheckPtIn(lp1, lp2, touchPt))
                        {
                            return false;
                        }
                    }
                    // Vertical bars are widened sideways by HalfMullionWidthM for the same reason.
                    foreach (var item in VBarList)//判断是否在竖向竖筋里面//除去这些区域，只在这些区域外画虚线框，并且不能跨区域划虚线框
                    {
                        Vector3 lp1 = Camera.main.WorldToScreenPoint(item.P1M3 - new Vector3(HalfMullionWidthM, 0, 0));
                        Vector3 lp2 = Camera.main.WorldToScreenPoint(item.P2M3 + new Vector3(HalfMullionWidthM, 0, 0));
                        if (VirtualCCHelper.CheckPtIn(lp1, lp2, touchPt))
                        {
                            return false;
                        }
                    }
                    // Existing components are tested with their own end points, unwidened. Only
                    // components that contain the touch affect the result.
                    foreach (var item in CCBaseList)
                    {
                        Vector3 lp1 = Camera.main.WorldToScreenPoint(item.P1M3);
                        Vector3 lp2 = Camera.main.WorldToScreenPoint(item.P2M3);
                        if (VirtualCCHelper.CheckPtIn(lp1, lp2, touchPt))
                        {
                            // For each leaf or frame command, a hit is tolerated only when the
                            // component under the touch is one of the other two kinds. For
                            // example, creating a GlassLeaf over a ScreenLeaf or SecurityFrame
                            // passes, but over any other component it fails.
                            if (VirtualCCHelper.CmdType == CommandType.Create_GlassLeaf)
                            {
                                // The casts return null for other types, so both being null means
                                // the component is not one of the allowed kinds.
                                ScreenLeaf tempBar = item as ScreenLeaf;
                                SecurityFrame tempSF = item as SecurityFrame;
                                if (tempBar == null && tempSF == null)
                                {
                                    return false;
                                }
                            }
                            else if (VirtualCCHelper.CmdType == CommandType.Create_ScreenLeaf)
                            {
                                // Creating a ScreenLeaf may overlap only a GlassLeaf or a
                                // SecurityFrame.
                                GlassLeaf tempBar = item as GlassLeaf;
                                SecurityFrame tempSF = item as SecurityFrame;
                                if (tempBar == null && tempSF == null)
                                {
                                    return false;
                                }
                            }
                            else if (VirtualCCHelper.CmdType == CommandType.Create_SecurityFrame)
                            {
                                // Creating a SecurityFrame may overlap only a GlassLeaf or a
                                // ScreenLeaf.
                                GlassLeaf tempBar = item as GlassLeaf;
                                ScreenLeaf tempSL = item as ScreenLeaf;
                                if (tempBar == null && tempSL == null)
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                // Every other command is rejected as soon as the touch falls on
                                // any existing component.
                                return false;
                            }
                        }
                    }
                    // The touch passed every bar and component test inside the centre rectangle.
                    return true;
                }
                else
                {
                    //设定弧形窗台打田字就是打的弧的内部
                    if (VirtualCCHelper.CmdType == CommandType.Create_Glass || VirtualCCHelper.CmdType == CommandType.Create_VBar)
                    {
                        // Only touches above the rectangle's top reach the arc test. A touch below
                        // the bottom inset, or from another command, skips to the side-column
                        // tests further down.
                        if (touchPt.y > screenEndInPt.y)
                        {
                            // The arc centre is arcInBar's ArcCenterPt offset by its CenterPtM,
                            // projected with z forced to 0.
                            ArcBar tempArcBar = arcInBar;
                            Vector3 arcCenterInPt = Camera.main.WorldToScreenPoint(new Vector3((tempArcBar.ArcCenterPt + tempArcBar.CenterPtM).x, (tempArcBar.ArcCenterPt + tempArcBar.CenterPtM).y, 0));
                            //计算弧形窗台的外边界
                            Vector3 screenArcInPt = Camera.main.WorldToScreenPoint(P2M + new Vector2(-arcInSFrameDis - _mullionWidthM, inArcOutYOffset - _mullionWidthM));
                            // The radius is the screen distance from the arc centre to a point
                            // just inside the arc's inner edge at the right end of the centre
                            // column. Vector2.Distance uses only x and y of the projected points,
                            // so depth plays no part. A touch farther out than this radius lies on
                            // or beyond the arc and is rejected.
                            if (Vector2.Distance(touchPt, arcCenterInPt) > Vector2.Distance(screenArcInPt, arcCenterInPt))
                            {
                                return false;
                            }
                            // Inside the arc, the same bar and component rules as in the rectangle
                            // apply.
                            foreach (var item in HBarList)//判断是否在横向竖筋里面//除去这些区域，只在这些区域外画虚线框，并且不能跨区域划虚线框
                            {
                                Vector3 lp1 = Camera.main.WorldToScreenPoint(item.P1M3 - new Vector3(0, HalfMullionWidthM, 0));
                                Vector3 lp2 = Camera.main.WorldToScreenPoint(item.P2M3 + new Vector3(0, HalfMullionWidthM, 0));
                                if (VirtualCCHelper.CheckPtIn(lp1, lp2, touchPt))
                                {
                                    return false;
                                }
                            }
                            foreach (var item in VBarList)//判断是否在竖向竖筋里面//除去这些区域，只在这些区域外画虚线框，并且不能跨区域划虚线框
                            {
                                Vector3 lp1 = Camera.main.WorldToScreenPoint(item.P1M3 - new Vector3(HalfMullionWidthM, 0, 0));
                                Vector3 lp2 = Camera.main.WorldToScreenPoint(item.P2M3 + new Vector3(HalfMullionWidthM, 0, 0));
                                if (VirtualCCHelper.CheckPtIn(lp1, lp2, touchPt))
                                {
                                    return false;
                                }
                            }
                            foreach (var item in CCBaseList)
                            {
                                Vector3 lp1 = Camera.main.WorldToScreenPoint(item.P1M3);
                                Vector3 lp2 = Camera.main.WorldToScreenPoint(item.P2M3);
                                if (VirtualCCHelper.CheckPtIn(lp1, lp2, touchPt))
                                {
                                    if (VirtualCCHelper.CmdType == CommandType.Create_GlassLeaf)
                                    {
                                        ScreenLeaf tempBar = item as ScreenLeaf;
                                        SecurityFrame tempSF = item as SecurityFrame;
                                        if (tempBar == null && tempSF == null)
                                        {
                                            return false;
                                        }
                                    }
                                    else if (VirtualCCHelper.CmdType == CommandType.Create_ScreenLeaf)
                                    {
                                        GlassLeaf tempBar = item as GlassLeaf;
                                        SecurityFrame tempSF = item as SecurityFrame;
                                        if (tempBar == null && tempSF == null)
                                        {
                                            return false;
                                        }
                                    }
                                    else if (VirtualCCHelper.CmdType == CommandType.Create_SecurityFrame)
                                    {
                                        GlassLeaf tempBar = item as GlassLeaf;
                                        ScreenLeaf tempSL = item as ScreenLeaf;
                                        if (tempBar == null && tempSL == null)
                                        {
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                            }
                            // The touch lies inside the arc and clear of every bar and conflicting
                            // component.
                            return true;
                        }
                    }
                }
            }

            // Left column corners in local offsets from P1M3: lp1 and lp2 are the bottom corners,
            // running from just inside the frame to half a mullion short of arcInSFrameDis. lp3
            // and lp4 are candidate top-left corners, and lp5 and lp6 are candidate top-right
            // corners.
            Vector3 lp1Screen = Camera.main.WorldToScreenPoint(P1M3 + new Vector3(_frameWidthM + HalfMullionWidthM, _frameWidthM + HalfMullionWidthM, 0));
            Vector3 lp2Screen = Camera.main.WorldToScreenPoint(P1M3 + new Vector3(arcInSFrameDis - 0.5f * _mullionWidthM, _frameWidthM + HalfMullionWidthM, 0));
            Vector3 lp3Screen = Camera.main.WorldToScreenPoint(P1M3 + new Vector3(_frameWidthM + HalfMullionWidthM, HeightM + inArcOutYOffset - HalfMullionWidthM, 0));
            Vector3 lp4Screen = Camera.main.WorldToScreenPoint(P1M3 + new Vector3(_frameWidthM + HalfMullionWidthM, HeightM - _frameWidthM - HalfMullionWidthM, 0));
            Vector3 lp5Screen = Camera.main.WorldToScreenPoint(P1M3 + new Vector3(arcInSFrameDis - HalfMullionWidthM, HeightM + inArcOutYOffset - HalfMullionWidthM, 0));
            // When inArcOutYOffset is not positive, the top-right corner of both polygons sits at
            // HeightM + inArcOutYOffset - HalfMullionWidthM. For example, with HeightM 2, offset
            // -0.3 and half mullion 0.02, that is 1.68, while lp4 stays at HeightM - _frameWidthM
            // - HalfMullionWidthM.
            Vector3 lp6Screen = lp5Screen;
            //矩形窗上
            if (inArcOutYOffset > 0)
            {
                // When the offset is positive, both top-left corners and lp5 drop to HeightM -
                // _frameWidthM - HalfMullionWidthM, and only lp6 rises to HeightM + offset -
                // HalfMullionWidthM. With _frameWidthM 0.06 and offset 0.3, those heights are 1.92
                // and 2.28.
                lp3Screen = Camera.main.WorldToScreenPoint(P1M3 + new Vector3(_frameWidthM + HalfMullionWidthM, HeightM - _frameWidthM - HalfMullionWidthM, 0));
                lp4Screen = lp3Screen;
                lp5Screen = Camera.main.WorldToScreenPoint(P1M3 + new Vector3(arcInSFrameDis - HalfMullionWidthM, HeightM - _frameWidthM - HalfMullionWidthM, 0));
                lp6Screen = Camera.main.WorldToScreenPoint(P1M3 + new Vector3(arcInSFrameDis - HalfMullionWidthM, HeightM + inArcOutYOffset - HalfMullionWidthM, 0));
            }
            // The first polygon uses the corners in order bottom-left, bottom-right, top-right,
            // top-left. Keeping this order keeps the quadrilateral from crossing itself. With a
            // positive offset it is a rectangle topped at the frame's inner edge.
            var MagicPolygon = new List<Vector2>();
            MagicPolygon.Add(lp1Screen);
            MagicPolygon.Add(lp2Screen);
            MagicPolygon.Add(lp5Screen);
            MagicPolygon.Add(lp3Screen);
            var contains = VirtualCCHelper.IsInPolygon(new Vector2(touchPt.x, touchPt.y), MagicPolygon);

            // The second polygon has the same bottom but takes lp6 and lp4 as its top, so one top
            // corner can be higher than the other. For a positive offset its right edge reaches
            // the raised arc line.
            var MagicPolygon2 = new List<Vector2>();
            MagicPolygon2.Add(lp1Screen);
            MagicPolygon2.Add(lp2Screen);
            MagicPolygon2.Add(lp6Screen);
            MagicPolygon2.Add(lp4Screen);
            var contains2 = VirtualCCHelper.IsInPolygon(new Vector2(touchPt.x, touchPt.y), MagicPolygon2);
            // Glass and bar commands use the second, taller polygon. If the touch misses it, the
            // left column's first polygon is not tried for these commands and control goes to the
            // right column.
            if (VirtualCCHelper.CmdType == CommandType.Create_Glass || VirtualCCHelper.CmdType == CommandType.Create_VBar || VirtualCCHelper.CmdType == CommandType.Create_HBar)
            {
                if (contains2)
                {
                    // The left column keeps its own bar and component lists, the CASLeft lists,
                    // and these are checked with the same widening and type rules as the centre.
                    foreach (var item in HBarListCASLeft)//判断是否在横向竖筋里面//除去这些区域，只在这些区域外画虚线框，并且不能跨区域划虚线框
                    {
                        Vector3 lp1 = Camera.main.WorldToScreenPoint(item.P1M3 - new Vector3(0, HalfMullionWidthM, 0));
                        Vector3 lp2 = Camera.main.WorldToScreenPoint(item.P2M3 + new Vector3(0, HalfMullionWidthM, 0));
                        if (VirtualCCHelper.CheckPtIn(lp1, lp2, touchPt))
                        {
                            return false;
                        }
                    }
                    foreach (var item in VBarListCASLeft)//判断是否在竖向竖筋里面//除去这些区域，只在这些区域外画虚线框，并且不能跨区域划虚线框
                    {
                        Vector3 lp1 = Camera.main.WorldToScreenPoint(item.P1M3 - new Vector3(HalfMullionWidthM, 0, 0));
                        Vector3 lp2 = Camera.main.WorldToScreenPoint(item.P2M3 + new Vector3(HalfMullionWidthM, 0, 0));
                        if (VirtualCCHelper.CheckPtIn(lp1, lp2, touchPt))
                        {
                            return false;
                        }
                    }
                    foreach (var item in CCBaseListCASLeft)
                    {
                        Vector3 lp1 = Camera.main.WorldToScreenPoint(item.P1M3);
                        Vector3 lp2 = Camera.main.WorldToScreenPoint(item.P2M3);
                        if (VirtualCCHelper.CheckPtIn(lp1, lp2, touchPt))
                        {
                            if (VirtualCCHelper.CmdType == CommandType.Create_GlassLeaf)
                            {
                                ScreenLeaf tempBar = item as ScreenLeaf;
                                SecurityFrame tempSF = item as SecurityFrame;
                                if (tempBar == null && tempSF == null)
                                {
                                    return false;
                                }
                            }
                            else if (VirtualCCHelper.CmdType == CommandType.Create_ScreenLeaf)
                            {
                                GlassLeaf tempBar = item as GlassLeaf;
                                SecurityFrame tempSF = item as SecurityFrame;
                                if (tempBar == null && tempSF == null)
                                {
                                    return false;
                                }
                            }
                            else if (VirtualCCHelper.CmdType == CommandType.Create_SecurityFrame)
                            {
                                GlassLeaf tempBar = item as GlassLeaf;
                                ScreenLeaf tempSL = item as ScreenLeaf;
                                if (tempBar == null && tempSL == null)
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                    // Accepted in the left column's taller region.
                    return true;
                }
            }
            else if (contains)
            {
                // Leaf and frame commands use the first polygon, which with a positive offset
                // stays below the frame's top inner edge.
                foreach (var item in HBarListCASLeft)//判断是否在横向竖筋里面//除去这些区域，只在这些区域外画虚线框，并且不能跨区域划虚线框
                {
                    Vector3 lp1 = Camera.main.WorldToScreenPoint(item.P1M3 - new Vector3(0, HalfMullionWidthM, 0));
                    Vector3 lp2 = Camera.main.WorldToScreenPoint(item.P2M3 + new Vector3(0, HalfMullionWidthM, 0));
                    if (VirtualCCHelper.CheckPtIn(lp1, lp2, touchPt))
                    {
                        return false;
                    }
                }
                foreach (var item in VBarListCASLeft)//判断是否在竖向竖筋里面//除去这些区域，只在这些区域外画虚线框，并且不能跨区域划虚线框
                {
                    Vector3 lp1 = Camera.main.WorldToScreenPoint(item.P1M3 - new Vector3(HalfMullionWidthM, 0, 0));
                    Vector3 lp2 = Camera.main.WorldToScreenPoint(item.P2M3 + new Vector3(HalfMullionWidthM, 0, 0));
                    if (VirtualCCHelper.CheckPtIn(lp1, lp2, touchPt))
                    {
                        return false;
                    }
                }
                foreach (var item in CCBaseListCASLeft)
                {
                    Vector3 lp1 = Camera.main.WorldToScreenPoint(item.P1M3);
                    Vector3 lp2 = Camera.main.WorldToScreenPoint(item.P2M3);
                    if (VirtualCCHelper.CheckPtIn(lp1, lp2, touchPt))
                    {
                        if (VirtualCCHelper.CmdType == CommandType.Create_GlassLeaf)
                        {
                            ScreenLeaf tempBar = item as ScreenLeaf;
                            SecurityFrame tempSF = item as SecurityFrame;
                            if (tempBar == null && tempSF == null)
                            {
                                return false;
                            }
                        }
                        else if (VirtualCCHelper.CmdType == CommandType.Create_ScreenLeaf)
                        {
                            GlassLeaf tempBar = item as GlassLeaf;
                            SecurityFrame tempSF = item as SecurityFrame;
                            if (tempBar == null && tempSF == null)
                            {
                                return false;
                            }
                        }
                        else if (VirtualCCHelper.CmdType == CommandType.Create_SecurityFrame)
                        {
                            GlassLeaf tempBar = item as GlassLeaf;
                            ScreenLeaf tempSL = item as ScreenLeaf;
                            if (tempBar == null && tempSL == null)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                // Accepted in the left column's lower region.
                return true;
            }

            // Right column corners mirror the left: rp1 and rp2 span from half a mullion past
            // WidthM - arcInSFrameDis out to just inside the right frame. The side that borders
            // the centre column (rp3 and rp4) is the one that follows HeightM + inArcOutYOffset.
            Vector3 rp1Screen = Camera.main.WorldToScreenPoint(P1M3 + new Vector3(WidthM - arcInSFrameDis + HalfMullionWidthM, _frameWidthM + HalfMullionWidthM, 0));
            Vector3 rp2Screen = Camera.main.WorldToScreenPoint(P1M3 + new Vector3(WidthM - _frameWidthM - HalfMullionWidthM, _frameWidthM + HalfMullionWidthM, 0));
            Vector3 rp3Screen = Camera.main.WorldToScreenPoint(P1M3 + new Vector3(WidthM - arcInSFrameDis + HalfMullionWidthM, HeightM + inArcOutYOffset - HalfMullionWidthM, 0));
            // When the offset is not positive, the top-left corner is at HeightM + inArcOutYOffset
            // - HalfMullionWidthM for both polygons. rp6 keeps the outer top corner at the frame's
            // inner edge.
            Vector3 rp4Screen = rp3Screen;
            Vector3 rp5Screen = Camera.main.WorldToScreenPoint(P1M3 + new Vector3(WidthM - _frameWidthM - HalfMullionWidthM, HeightM + inArcOutYOffset - HalfMullionWidthM, 0));
            Vector3 rp6Screen = Camera.main.WorldToScreenPoint(P1M3 + new Vector3(WidthM - _frameWidthM - HalfMullionWidthM, HeightM - _frameWidthM - HalfMullionWidthM, 0));
            //矩形窗台上
            if (inArcOutYOffset > 0)
            {
                // When the offset is positive, rp3, rp5 and rp6 sit at the frame's inner top edge,
                // and only rp4 rises to the arc line at the inner side.
                rp3Screen = Camera.main.WorldToScreenPoint(P1M3 + new Vector3(WidthM - arcInSFrameDis + HalfMullionWidthM, HeightM - _frameWidthM - HalfMullionWidthM, 0));
                rp4Screen = Camera.main.WorldToScreenPoint(P1M3 + new Vector3(WidthM - arcInSFrameDis + HalfMullionWidthM, HeightM + inArcOutYOffset - HalfMullionWidthM, 0));
                rp5Screen = Camera.main.WorldToScreenPoint(P1M3 + new Vector3(WidthM - _frameWidthM - HalfMullionWidthM, HeightM - _frameWidthM - HalfMullionWidthM, 0));
                rp6Screen = rp5Screen;
            }
            // The third polygon uses the order bottom-left, bottom-right, top-right, top-left,
            // like the first.
            var MagicPolygon3 = new List<Vector2>();
            MagicPolygon3.Add(rp1Screen);
            MagicPolygon3.Add(rp2Screen);
            MagicPolygon3.Add(rp5Screen);
            MagicPolygon3.Add(rp3Screen);
            var contains3 = VirtualCCHelper.IsInPolygon(new Vector2(touchPt.x, touchPt.y), MagicPolygon3);

            // The fourth polygon swaps in rp6 and rp4 as its top corners, so its inner edge can
            // rise higher than its outer edge.
            var MagicPolygon4 = new List<Vector2>();
            MagicPolygon4.Add(rp1Screen);
            MagicPolygon4.Add(rp2Screen);
            MagicPolygon4.Add(rp6Screen);
            MagicPolygon4.Add(rp4Screen);
            var contains4 = VirtualCCHelper.IsInPolygon(new Vector2(touchPt.x, touchPt.y), MagicPolygon4);
            // As on the left, glass and bar commands use only the taller polygon, and a miss falls
            // through to the final false.
            if (VirtualCCHelper.CmdType == CommandType.Create_Glass || VirtualCCHelper.CmdType == CommandType.Create_VBar || VirtualCCHelper.CmdType == CommandType.Create_HBar)
            {
                if (contains4)
                {
                    // The right column uses its own CASRight lists, with the same widening and
                    // type rules.
                    foreach (var item in HBarListCASRight)//判断是否在横向竖筋里面//除去这些区域，只在这些区域外画虚线框，并且不能跨区域划虚线框
                    {
                        Vector3 lp1 = Camera.main.WorldToScreenPoint(item.P1M3 - new Vector3(0, HalfMullionWidthM, 0));
                        Vector3 lp2 = Camera.main.WorldToScreenPoint(item.P2M3 + new Vector3(0, HalfMullionWidthM, 0));
                        if (VirtualCCHelper.CheckPtIn(lp1, lp2, touchPt))
                        {
                            return false;
                        }
                    }
                    foreach (var item in VBarListCASRight)//判断是否在竖向竖筋里面//除去这些区域，只在这些区域外画虚线框，并且不能跨区域划虚线框
                    {
                        Vector3 lp1 = Camera.main.WorldToScreenPoint(item.P1M3 - new Vector3(HalfMullionWidthM, 0, 0));
                        Vector3 lp2 = Camera.main.WorldToScreenPoint(item.P2M3 + new Vector3(HalfMullionWidthM, 0, 0));
                        if (VirtualCCHelper.CheckPtIn(lp1, lp2, touchPt))
                        {
                            return false;
                        }
                    }
                    foreach (var item in CCBaseListCASRight)
                    {
                        Vector3 lp1 = Camera.main.WorldToScreenPoint(item.P1M3);
                        Vector3 lp2 = Camera.main.WorldToScreenPoint(item.P2M3);
                        if (VirtualCCHelper.CheckPtIn(lp1, lp2, touchPt))
                        {
                            if (VirtualCCHelper.CmdType == CommandType.Create_GlassLeaf)
                            {
                                ScreenLeaf tempBar = item as ScreenLeaf;
                                SecurityFrame tempSF = item as SecurityFrame;
                                if (tempBar == null && tempSF == null)
                                {
                                    return false;
                                }
                            }
                            else if (VirtualCCHelper.CmdType == CommandType.Create_ScreenLeaf)
                            {
                                GlassLeaf tempBar = item as GlassLeaf;
                                SecurityFrame tempSF = item as SecurityFrame;
                                if (tempBar == null && tempSF == null)
                                {
                                    return false;
                                }
                            }
                            else if (VirtualCCHelper.CmdType == CommandType.Create_SecurityFrame)
                            {
                                GlassLeaf tempBar = item as GlassLeaf;
                                ScreenLeaf tempSL = item as ScreenLeaf;
                                if (tempBar == null && tempSL == null)
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                    // Accepted in the right column's taller region.
                    return true;
                }
            }
            else if (contains3)
            {
                // Leaf and frame commands are tested against the third polygon.
                foreach (var item in HBarListCASRight)//判断是否在横向竖筋里面//除去这些区域，只在这些区域外画虚线框，并且不能跨区域划虚线框
                {
                    Vector3 lp1 = Camera.main.WorldToScreenPoint(item.P1M3 - new Vector3(0, HalfMullionWidthM, 0));
                    Vector3 lp2 = Camera.main.WorldToScreenPoint(item.P2M3 + new Vector3(0, HalfMullionWidthM, 0));
                    if (VirtualCCHelper.CheckPtIn(lp1, lp2, touchPt))
                    {
                        return false;
                    }
                }
                foreach (var item in VBarListCASRight)//判断是否在竖向竖筋里面//除去这些区域，只在这些区域外画虚线框，并且不能跨区域划虚线框
                {
                    Vector3 lp1 = Camera.main.WorldToScreenPoint(item.P1M3 - new Vector3(HalfMullionWidthM, 0, 0));
                    Vector3 lp2 = Camera.main.WorldToScreenPoint(item.P2M3 + new Vector3(HalfMullionWidthM, 0, 0));
                    if (VirtualCCHelper.CheckPtIn(lp1, lp2, touchPt))
                    {
                        return false;
                    }
                }
                foreach (var item in CCBaseListCASRight)
                {
                    Vector3 lp1 = Camera.main.WorldToScreenPoint(item.P1M3);
                    Vector3 lp2 = Camera.main.WorldToScreenPoint(item.P2M3);
                    if (VirtualCCHelper.CheckPtIn(lp1, lp2, touchPt))
                    {
                        if (VirtualCCHelper.CmdType == CommandType.Create_GlassLeaf)
                        {
                            ScreenLeaf tempBar = item as ScreenLeaf;
                            SecurityFrame tempSF = item as SecurityFrame;
                            if (tempBar == null && tempSF == null)
                            {
                                return false;
                            }
                        }
                        else if (VirtualCCHelper.CmdType == CommandType.Create_ScreenLeaf)
                        {
                            GlassLeaf tempBar = item as GlassLeaf;
                            SecurityFrame tempSF = item as SecurityFrame;
                            if (tempBar == null && tempSF == null)
                            {
                                return false;
                            }
                        }
                        else if (VirtualCCHelper.CmdType == CommandType.Create_SecurityFrame)
                        {
                            GlassLeaf tempBar = item as GlassLeaf;
                            ScreenLeaf tempSL = item as ScreenLeaf;
                            if (tempBar == null && tempSL == null)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                // Accepted in the right column's lower region.
                return true;
            }
            // The touch is in none of the regions, or it is in a region the current command does
            // not test.
            return false;
        }

        /// <summary>
        /// Appends 28 fan slices that approximate the glass under the arc, each with four points: a
        /// point 0.001 to the left of the top-centre point, an arc point, the top-centre point
        /// itself, and the next arc point. The apex appears twice, so each slice's four vertices
        /// are distinct. Arc points below HeightM are replaced by the intersections of the
        /// left-right chord with the circle, so the shape is clipped to that chord. The list is
        /// appended to, not cleared, so the caller decides whether it starts empty.
        /// </summary>
        protected void GetGlassList(ref List<Vector2> glassList, Vector2 arcPt1, Vector2 arcPt2, Vector2 arcPt3, Vector2 leftPt, Vector2 rightPt)
        {
            // Splitting into 28 steps gives 112 points per call.
            int precision = 28;
            // The circle centre comes from the three arc points, and the radius is the distance
            // from that centre to arcPt2.
            var center = VirtualCCHelper.GetArcCenterPt(arcPt1, arcPt2, arcPt3);
            // centerUp is the horizontal midpoint of the frame at P2M's height, and every slice
            // fans out from it.
            Vector2 centerUp = new Vector2(0.5f * (P1M.x + P2M.x), P2M.y);
            //分成28等份
            var glassArc = Vector2.Distance(center, arcPt2);

            Vector2 l1 = leftPt - center;
            Vector2 l2 = rightPt - center;
            Vector2 vX = new Vector2(1, 0);
            // The angles of leftPt and rightPt are measured from the +x axis. They are converted
            // with ConvertDegreesToRadians below, so they are treated as degrees.
            float leftArc = VirtualCCHelper.AngleBetween(vX, l1);
            float rightArc = VirtualCCHelper.AngleBetween(vX, l2);
            //左到右弧度的差值
            float deltaArc = Math.Abs(leftArc - rightArc);
            // Each step spans an equal part of the angular gap. For example, a 90 degree gap gives
            // steps of about 3.214 degrees.
            float partArc = deltaArc / precision;
            Vector2 inesP1 = Vector2.zero;
            Vector2 inesP2 = Vector2.zero;
            // inesP1 and inesP2 hold where the line through leftPt and rightPt meets the circle.
            // The squared radius is passed as the last size argument, and the clipping below uses
            // these two points.
            bool isInter = VirtualCCHelper.LineInterCircle(leftPt, rightPt, center, glassArc * glassArc, ref inesP1, ref inesP2);
            // Counting i down from 28 to 1 sweeps from rightArc + deltaArc back to rightArc. For
            // example, the first slice spans rightArc + 90 to rightArc + 86.79 degrees when the
            // gap is 90.
            for (int i = precision; i > 0; --i)
            {
                float startInArc = VirtualCCHelper.ConvertDegreesToRadians(rightArc + i * partArc);
                float endInArc = VirtualCCHelper.ConvertDegreesToRadians(rightArc + (i - 1) * partArc);

                // Both slice ends are points on the circle, at the radius from the centre.
                Vector2 m1 = new Vector2((float)(glassArc * Math.Cos(startInArc)), (float)(glassArc * Math.Sin(startInArc))) + center;
                Vector2 m2 = new Vector2((float)(glassArc * Math.Cos(endInArc)), (float)(glassArc * Math.Sin(endInArc))) + center;

                // The first 14 slices (i from 28 to 15) clip to inesP1 and the last 14 clip to
                // inesP2, so each half of the sweep snaps to its own intersection point.
                if (i > 0.5f * precision)
                {
                    // Only a point whose y is below HeightM is replaced, and the comparison uses
                    // HeightM directly as a y value.
                    if (m1.y < HeightM)
                    {
                        m1 = inesP1;
                    }
                    if (m2.y < HeightM)
                    {
                        m2 = inesP1;
                    }
                }
                else
                {
                    if (m1.y < HeightM)
                    {
                        m1 = inesP2;
                    }
                    if (m2.y < HeightM)
                    {
                        m2 = inesP2;
                    }
                }


                // The four points per slice are added in the order apex-left, start, apex, end.
                glassList.Add(centerUp - new Vector2(0.001f, 0));
                glassList.Add(m1);
                glassList.Add(centerUp);
                glassList.Add(m2);
            }
        }

        /// <summary>
        /// Appends 28 vertical strips under the same arc, each with four points: the foot of the
        /// start point at yPos, the start point on the arc, the foot of the end point at yPos, and
        /// the end point. Unlike GetGlassList, there is no clipping to a chord, so the strips
        /// follow the full arc between leftPt and rightPt and reach down to whatever yPos the
        /// caller gives.
        /// </summary>
        protected void GetGlassPartList(ref List<Vector2> glassList, Vector2 arcPt1, Vector2 arcPt2, Vector2 arcPt3, Vector2 leftPt, Vector2 rightPt, float yPos)
        {
            int precision = 28;
            var center = VirtualCCHelper.GetArcCenterPt(arcPt1, arcPt2, arcPt3);
            //分成28等份
            var glassArc = Vector2.Distance(center, arcPt2);

            Vector2 l1 = leftPt - center;
            Vector2 l2 = rightPt - center;
            Vector2 vX = new Vector2(1, 0);
            float leftArc = VirtualCCHelper.AngleBetween(vX, l1);
            float rightArc = VirtualCCHelper.AngleBetween(vX, l2);
            //左到右弧度的差值
            float deltaArc = Math.Abs(leftArc - rightArc);
            // Each step is one twenty-eighth of the angular gap between the two end points, taken
            // as a positive amount.
            float partArc = deltaArc / precision;

            // The sweep runs from rightArc + deltaArc down to rightArc, as in GetGlassList.
            for (int i = precision; i > 0; --i)
            {
                float startInArc = VirtualCCHelper.ConvertDegreesToRadians(rightArc + i * partArc);
                float endInArc = VirtualCCHelper.ConvertDegreesToRadians(rightArc + (i - 1) * partArc);

                Vector2 m1 = new Vector2((float)(glassArc * Math.Cos(startInArc)), (float)(glassArc * Math.Sin(startInArc))) + center;
                Vector2 m2 = new Vector2((float)(glassArc * Math.Cos(endInArc)), (float)(glassArc * Math.Sin(endInArc))) + center;

                // Each strip's base shares its x with the arc point above it, so the strip's sides
                // are vertical.
                glassList.Add(new Vector2(m1.x, yPos));
                glassList.Add(m1);
                glassList.Add(new Vector2(m2.x, yPos));
                glassList.Add(m2);
            }
        }

        /// <summary>
        /// Chooses which bar-growing routine handles the mouse position by testing its x against
        /// three column ranges measured from P1M.x. For example, with P1M.x 0, WidthM 3,
        /// arcInSFrameDis 0.8, _mullionWidthM 0.06, HalfMullionWidthM 0.03 and _frameWidthM 0.05,
        /// the centre range is 0.89 to 2.11, the left range 0.08 to 0.77 and the right range 2.23
        /// to 2.92.
        /// </summary>
        public override void GrowBar(ref Vector2 hp1, ref Vector2 hp2, out Bar minBar, out Bar maxBar, LineBarType _barType, Vector3 mousePosition)
        {
            // The centre range excludes a mullion and a half on each side of the arc columns'
            // inner edges. The comparisons are inclusive at both ends.
            if (mousePosition.x >= P1M.x + arcInSFrameDis + _mullionWidthM + HalfMullionWidthM && mousePosition.x <= P1M.x + WidthM - arcInSFrameDis - _mullionWidthM - HalfMullionWidthM)
            {
                GrowBarCenter(ref hp1, ref hp2, out minBar, out maxBar, _barType, mousePosition);
            }
            else if (mousePosition.x >= P1M.x + _frameWidthM + HalfMullionWidthM && mousePosition.x <= P1M.x + arcInSFrameDis - HalfMullionWidthM)
            {
                // The left range runs from just inside the frame to half a mullion short of
                // arcInSFrameDis.
                GrowBarLeft(ref hp1, ref hp2, out minBar, out maxBar, _barType, mousePosition);
            }
            else if (mousePosition.x >= P1M.x + WidthM - arcInSFrameDis + HalfMullionWidthM && mousePosition.x <= P1M.x + WidthM - _frameWidthM - HalfMullionWidthM)
            {
                // The right range mirrors the left, measured back from WidthM.
                GrowBarRight(ref hp1, ref hp2, out minBar, out maxBar, _barType, mousePosition);
            }
            else
            {
                // Any x outside the three ranges goes to GrowBarLeft, including gaps over the
                // mullions and points beyond the frame. For example, x = 0.8 with the values above
                // lands here.
                GrowBarLeft(ref hp1, ref hp2, out minBar, out maxBar, _barType, mousePosition);
            }
        }
    }
}
