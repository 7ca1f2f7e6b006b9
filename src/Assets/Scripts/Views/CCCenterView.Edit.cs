/*
 * Records editing history for the central design view and redraws frames and their dimension
 * labels after each change. Create, Delete and Redo execute command objects and append them to
 * undoList. Undo steps back through that list using the shared index current, which must stay
 * equal to undoList's count. After a redo or undo that is not a group edit, UpdateFrame or
 * UndoUpdateFrame moves a frame's children by the change in its width and height, and keeps each
 * step on the frame's offset stacks so it can be reversed. UpdateBar then saves every object's
 * current geometry into its Pre fields, recalculates it and rebuilds the labels between bars
 * through CreateBarInfo. OnDel and OnDelUndo replay chosen parts of the history, by index, for a
 * set of objects and the commands related to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using Assets.Scripts.Comm;
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace Assets.Scripts.Views
{
    /// <summary>
    /// 中间主View控制器
    /// </summary>
    public partial class CCCenterView : View
    {
        /// <summary>
        /// 更新Frame
        /// </summary>
        /// <param name="_ccBase"></param>
        internal void UpdateFrame(CCBase _ccBase)
        {
            if (_ccBase == null)
            {
                return;
            }
            // Only the six frame kinds listed here are handled. Any other TypeName leaves frm
            // null, and the method returns without pushing onto either offset stack.
            Frame frm = null;
            if (_ccBase.TypeName == nameof(Frame))
            {
                frm = _ccBase as Frame;
            }
            else if (_ccBase.TypeName == nameof(FrameBEW))
            {
                frm = _ccBase as FrameBEW;
            }
            else if (_ccBase.TypeName == nameof(FrameTR))
            {
                frm = _ccBase as FrameTR;
            }
            else if (_ccBase.TypeName == nameof(FrameSA))
            {
                frm = _ccBase as FrameSA;
            }
            else if (_ccBase.TypeName == nameof(FrameCA))
            {
                frm = _ccBase as FrameCA;
            }
            else if (_ccBase.TypeName == nameof(FrameCAS))
            {
                frm = _ccBase as FrameCAS;
            }
            if (frm == null)
            {
                return;
            }
            // The object with ID 0 is the reference frame. Whether this frame's left edge lies at
            // or to the right of that frame's left edge decides which way a width change is
            // applied.
            var mainFrame = VirtualCCHelper.GetCCBaseByID(0) as Frame;
            // xOffset is the old width minus the new width. Example: old corners at x 0 and 1000
            // and new corners at x 0 and 1200 give 1000 - 1200 = -200, so the frame grew by 200.
            float xOffset = frm.P2MPre.x - frm.P1MPre.x - (frm.P2M.x - frm.P1M.x);
            // Only the top edge is compared, so a change at the bottom edge alone gives no
            // vertical offset. It is taken before the X step, because the left-growing branch
            // overwrites P2MPre.
            float yOffset = frm.P2M.y - frm.P2MPre.y;
            if (Math.Abs(xOffset) > VirtualCCHelper.FloatEpsilon)
            {
                // The frame starts at or to the right of the main frame's left edge, within
                // epsilon, so it grows to the right. The children move by the growth, +200 in the
                // example, and that same value is stored so that undo can take it back.
                if (frm.P1M.x - mainFrame.P1M.x >= -VirtualCCHelper.FloatEpsilon)
                {
                    frm.XOffsetStack.Push(-xOffset);
                    UpdateChildRight(frm, -xOffset);
                }
                else
                {
                    // The frame starts left of the main frame, so it grows to the left. The
                    // children move by xOffset, and the old corners become the Pre values. Both
                    // corners then shift by xOffset, which keeps the width but moves the frame:
                    // 0..1200 becomes -200..1000. The game object is reset to the origin before
                    // ReCalHorizontalOffset recomputes its placement.
                    frm.XOffsetStack.Push(xOffset);
                    UpdateChildLeft(frm, xOffset);
                    frm.AttachObject.transform.position = Vector3.zero;
                    frm.P1MPre = frm.P1M;
                    frm.P2MPre = frm.P2M;
                    frm.P1M += new Vector2(xOffset, 0);
                    frm.P2M += new Vector2(xOffset, 0);
                    frm.ReCalHorizontalOffset();
                }
            }
            else
            {
                // A zero is still pushed so that every call adds exactly one entry to each stack.
                // UndoUpdateFrame relies on this when it pops one entry from each.
                frm.XOffsetStack.Push(0);
            }
            if (Math.Abs(yOffset) > VirtualCCHelper.FloatEpsilon)
            {
                // yOffset is the new top minus the old top. A top moving from 800 to 900 stores
                // +100 and moves the children up by 100.
                frm.YOffsetStack.Push(yOffset);
                UpdateChildTop(frm, yOffset);
            }
            else
            {
                frm.YOffsetStack.Push(0);
            }
        }


        /// <summary>
        /// Reverses a frame's most recent UpdateFrame step. It pops one value from each offset
        /// stack and applies it with the opposite sign. Undo calls it before the command itself is
        /// undone, so each pop must match a push made earlier by UpdateFrame for the same frame.
        /// </summary>
        internal void UndoUpdateFrame(CCBase _ccBase)
        {
            if (_ccBase == null)
            {
                return;
            }
            // This is the same type filter as in UpdateFrame. An unhandled type returns before
            // anything is popped.
            Frame frm = null;
            if (_ccBase.TypeName == nameof(Frame))
            {
                frm = _ccBase as Frame;
            }
            else if (_ccBase.TypeName == nameof(FrameBEW))
            {
                frm = _ccBase as FrameBEW;
            }
            else if (_ccBase.TypeName == nameof(FrameTR))
            {
                frm = _ccBase as FrameTR;
            }
            else if (_ccBase.TypeName == nameof(FrameSA))
            {
                frm = _ccBase as FrameSA;
            }
            else if (_ccBase.TypeName == nameof(FrameCA))
            {
                frm = _ccBase as FrameCA;
            }
            else if (_ccBase.TypeName == nameof(FrameCAS))
            {
                frm = _ccBase as FrameCAS;
            }
            if (frm == null)
            {
                return;
            }
            var mainFrame = VirtualCCHelper.GetCCBaseByID(0) as Frame;
            // The branch is chosen again from the frame's present left edge, not from the one
            // UpdateFrame saw when it pushed the value.
            float offset_x = frm.XOffsetStack.Pop();
            if (Math.Abs(offset_x) > VirtualCCHelper.FloatEpsilon)
            {
                if (frm.P1M.x - mainFrame.P1M.x >= -VirtualCCHelper.FloatEpsilon)
                {
                    // The right-growing case stored -xOffset, so passing its negative moves the
                    // children back by the original xOffset: a stored +200 becomes -200.
                    UpdateChildRight(frm, -offset_x);
                }
                else
                {
                    // The left-growing case stored xOffset itself, so the children and both
                    // corners shift by its negative. A stored -200 moves -200..1000 back to
                    // 0..1200, and the shifted-from corners become the Pre values.
                    UpdateChildLeft(frm, -offset_x);
                    frm.AttachObject.transform.position = Vector3.zero;
                    frm.P1MPre = frm.P1M;
                    frm.P2MPre = frm.P2M;
                    frm.P1M += new Vector2(-offset_x, 0);
                    frm.P2M += new Vector2(-offset_x, 0);
                    frm.ReCalHorizontalOffset();
                }
            }
            // The Y value lives on its own stack, so popping it after X keeps each stack in step
            // with its pushes. A stored zero leaves the children where they are.
            float offset_y = frm.YOffsetStack.Pop();
            if (Math.Abs(offset_y) > VirtualCCHelper.FloatEpsilon)
            {
                UpdateChildTop(frm, -offset_y);
            }
        }




        /// <summary>
        /// Walks every entry in ReleationMap and, for each TypeName, copies the current
        /// measurements into the matching Pre fields before calling ReCal. The Pre fields therefore
        /// hold the values as they were just before the recalculation. The checks are separate ifs
        /// rather than an else chain, so an entry runs every block whose name it matches, including
        /// the label block at the end.
        /// </summary>
        internal void UpdateBar()
        {
            foreach (KeyValuePair<int, CCBase> entry in VirtualCCHelper.ReleationMap)
            {
                if (entry.Value.TypeName == nameof(FrameBEW))
                {
                    var bew = entry.Value as FrameBEW;
                    bew.BEWWidthMPre = bew.BEWWidthM;
                    bew.LeftHeightMPre = bew.LeftHeightM;
                    bew.RightHeightMPre = bew.RightHeightM;
                    bew.WallHeightMPre = bew.WallHeightM;
                    bew.P1MMPre = bew.P1MM;
                    bew.P2MMPre = bew.P2MM;
                    bew.ReCal();
                }
                if (entry.Value.TypeName == nameof(FrameTR))
                {
                    var tr = entry.Value as FrameTR;
                    tr.WallHeightMMPre = tr.WallHeightMM;
                    tr.P1MMPre = tr.P1MM;
                    tr.P2MMPre = tr.P2MM;
                    tr.TriagnelHeightMMPre = tr.TriagnelHeightMM;
                    tr.ReCal();
                }
                if (entry.Value.TypeName == nameof(FrameSA))
                {
                    var sa = entry.Value as FrameSA;
                    sa.WallHeightMMPre = sa.WallHeightMM;
                    sa.P1MMPre = sa.P1MM;
                    sa.P2MMPre = sa.P2MM;
                    sa.ArcHeightMMPre = sa.ArcHeightMM;
                    sa.ReCal();
                }
                if (entry.Value.TypeName == nameof(FrameCA))
                {
                    var ca = entry.Value as FrameCA;
                    ca.WallHeightMMPre = ca.WallHeightMM;
                    ca.P1MMPre = ca.P1MM;
                    ca.P2MMPre = ca.P2MM;
                    ca.ArcHeightMMPre = ca.ArcHeightMM;
                    ca.ReCal();
                }
                if (entry.Value.TypeName == nameof(FrameCAS))
                {
                    var cas = entry.Value as FrameCAS;
                    cas.WallHeightMMPre = cas.WallHeightMM;
                    cas.P1MMPre = cas.P1MM;
                    cas.P2MMPre = cas.P2MM;
                    cas.ArcHeightMMPre = cas.ArcHeightMM;
                    cas.UniformCountPre = cas.UniformCount;
                    cas.ArcInSDisMMPre = cas.ArcInSDisMM;
                    cas.ArcInSFrameDisMMPre = cas.ArcInSFrameDisMM;
                    // The object's DesignCanvas entries are cleared before ReCal and added back
                    // after it. ReCalArcOutIn runs only once they are restored.
                    VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanFrameCASVariable(cas);
                    cas.ReCal();
                    VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddFrameCASVariable(cas);
                    cas.ReCalArcOutIn();
                }
                if (entry.Value.TypeName == nameof(FrameA))
                {
                    // FrameA saves only its two corner points before recalculating, unlike
                    // FrameCAS.
                    var cas = entry.Value as FrameA;
                    cas.P1MMPre = cas.P1MM;
                    cas.P2MMPre = cas.P2MM;
                    VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanFrameAVariable(cas);
                    cas.ReCal();
                    VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddFrameAVariable(cas);
                    cas.ReCalArcOutIn();
                }
                if (entry.Value.TypeName == nameof(FrameTF))
                {
                    var tf = entry.Value as FrameTF;
                    tf.P1MMPre = tf.P1MM;
                    tf.P2MMPre = tf.P2MM;
                    // FrameTF follows the same clear, recalculate and re-add order as the others,
                    // with no extra step afterwards.
                    VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanFrameTFVariable(tf);
                    tf.ReCal();
                    VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddFrameTFVariable(tf);
                }
                if (entry.Value.TypeName == nameof(FrameUC))
                {
                    var uc = entry.Value as FrameUC;
                    uc.WallHeightMMPre = uc.WallHeightMM;
                    uc.P1MMPre = uc.P1MM;
                    uc.P2MMPre = uc.P2MM;
                    // ReUC runs only after the canvas entries for the recalculated object have
                    // been added back.
                    VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanFrameUCVariable(uc);
                    uc.ReCal();
                    VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddFrameUCVariable(uc);
                    uc.ReUC();
                }
                if (entry.Value.TypeName == nameof(Frame))
                {
                    var frm = entry.Value as Frame;
                    frm.WallHeightMMPre = frm.WallHeightMM;
                    frm.P1MMPre = frm.P1MM;
                    frm.P2MMPre = frm.P2MM;
                    frm.ReCal();
                }
                if (entry.Value.TypeName == nameof(JoinBar))
                {
                    var jb = entry.Value as JoinBar;
                    // A JoinBar is recalculated without saving any previous values.
                    jb.ReCal();
                }
                #region 绘制信息
                // Only these six kinds get dimension labels. FrameSA, FrameA and FrameTF are
                // recalculated above but get no labels here. The as-cast gives null for a type
                // that does not derive from Frame, and CreateBarInfo ignores a null frame.
                if (entry.Value.TypeName == nameof(Frame) || entry.Value.TypeName == nameof(FrameUC) || entry.Value.TypeName == nameof(FrameBEW) || entry.Value.TypeName == nameof(FrameTR) || entry.Value.TypeName == nameof(FrameCA) || entry.Value.TypeName == nameof(FrameCAS))
                {
                    var frm = entry.Value as Frame;
                    CreateBarInfo(frm);
                }
                #endregion
            }
        }
        /// <summary>
        /// Rebuilds the frame's dimension labels from scratch. The old label objects are destroyed
        /// and both lists emptied first, so repeated calls replace labels instead of adding to
        /// them. One horizontal label is made for each gap between neighbouring vertical bars, and
        /// one vertical label for each gap between neighbouring horizontal bars, with the frame's
        /// own edge bars counted. UpdateInfo runs at the end.
        /// </summary>
        private void CreateBarInfo(Frame frm)
        {
            if (frm == null)
                return;
            #region 横梁信息
            frm.VBarInfoList.ForEach(x =>
            {
                UnityEngine.GameObject.Destroy(x.AttachObject);
            });
            frm.VBarInfoList.Clear();
            // With no vertical bars inside the frame, no horizontal labels are made. Mode None
            // turns them off as well.
            if (frm.VBarList != null && frm.VBarList.Count > 0)
            {
                if (frm.VBarInfoMode != VBarInfoModeEnum.None)
                {
                    // The frame's left and right bars bound the list, and sorting by P1M.x puts
                    // all bars in left-to-right order so that neighbours sit next to each other.
                    // Example: a left bar at 0, a mullion at 600 and a right bar at 1500 give two
                    // labels, spanning 0 to 600 and 600 to 1500.
                    List<Bar> VList = new List<Bar>();
                    VList.Add(frm.leftBar);
                    frm.VBarList.ForEach(x =>
                    {
                        VList.Add(x);
                    });
                    VList.Add(frm.rightBar);
                    VList = VList.OrderBy(x => x.P1M.x).ToList();
                    for (int i = 0; i < VList.Count - 1; i++)
                    {
                        if (VList.Count == 2)
                            break;
                        // A label sits on the frame's top edge by default and moves to the bottom
                        // edge when the mode is Down. The same prefab is used in both cases.
                        InfoLabel t_vl = new InfoLabel(new Vector2(VList[i].AlignPM.x, frm.P2M.y), new Vector2(VList[i + 1].AlignPM.x, frm.P2M.y), InfoLabelType.Level1, InfoLabelDirection.HorizentalUp);
                        if (frm.VBarInfoMode == VBarInfoModeEnum.Down)
                        {
                            t_vl = new InfoLabel(new Vector2(VList[i].AlignPM.x, frm.P1M.y), new Vector2(VList[i + 1].AlignPM.x, frm.P1M.y), InfoLabelType.Level1, InfoLabelDirection.HorizentalDown);
                        }
                        var t_Obj = _hUpInfoLabelPrefab;
                        var goT = UnityEngine.Object.Instantiate(t_Obj) as GameObject;
                        // BarAncillaryData records the two bars that bound this gap. The top and
                        // bottom slots stay empty for a horizontal label.
                        var Tbad = goT.AddComponent<BarAncillaryData>();
                        Tbad.TopBar = null;
                        Tbad.DownBar = null;
                        Tbad.LeftBar = VList[i];
                        Tbad.RightBar = VList[i + 1];
                        goT.name = "HInfo" + i.ToString();
                        goT.transform.SetParent(frm.AttachObject.transform);
                        // The prefab's children are matched by name. A child whose expected
                        // LineRenderer or TextMesh is missing is skipped.
                        for (int j = 0; j < goT.transform.childCount; j++)
                        {
                            if (goT.transform.GetChild(j).name == "LLine")
                            {
                                //左Line
                                var lLine = goT.transform.GetChild(j).GetComponent<LineRenderer>();
                                if (lLine != null)
                                {
                                    lLine.SetPositions(t_vl.LLineArray);
                                }
                            }
                            else if (goT.transform.GetChild(j).name == "RLine")
                            {
                                //右Line
                                var rLine = goT.transform.GetChild(j).GetComponent<LineRenderer>();
                                if (rLine != null)
                                {
                                    rLine.SetPositions(t_vl.RLineArray);
                                }
                            }
                            else if (goT.transform.GetChild(j).name == "CValue")
                            {
                                //值
                                goT.transform.GetChild(j).transform.position = t_vl.CenterPos;
                                float value = 0f;
                                if (t_vl._infoDir == InfoLabelDirection.HorizentalDown || t_vl._infoDir == InfoLabelDirection.HorizentalUp)
                                {
                                    // A horizontal label shows the difference between its MM x
                                    // coordinates.
                                    value = t_vl.P2MM.x - t_vl.P1MM.x;
                                }
                                else if (t_vl._infoDir == InfoLabelDirection.VerticalLeft || t_vl._infoDir == InfoLabelDirection.VerticalRight)
                                {
                                    value = t_vl.P2MM.y - t_vl.P1MM.y;
                                }
                                else
                                {
                                    value = t_vl.P2MM.x - t_vl.P1MM.x;
                                }
                                var lLineCValue = goT.transform.GetChild(j).GetComponent<TextMesh>();
                                if (lLineCValue != null)
                                {
                                    lLineCValue.text = value.ToString(VirtualCCHelper.MMAccuracy);
                                    VirtualCCHelper.UpdateTextSize(lLineCValue, t_vl._infoType);
                                    // A span below 50 hides the whole label object. It is still
                                    // kept in the list, so the next rebuild destroys it like the
                                    // others.
                                    goT.SetActive(value < 50 ? false : true);
                                }
                            }
                        }
                        t_vl.AttachObject = goT;
                        frm.VBarInfoList.Add(t_vl);
                    }

                }
            }

            #endregion

            #region 竖梁信息
            frm.HBarInfoList.ForEach(x =>
            {
                UnityEngine.GameObject.Destroy(x.AttachObject);
            });
            frm.HBarInfoList.Clear();
            // The vertical labels follow the same pattern: no inner horizontal bars, or mode None,
            // means no labels.
            if (frm.HBarList != null && frm.HBarList.Count > 0)
            {
                if (frm.HBarInfoMode != HBarInfoModeEnum.None)
                {
                    // The bottom and top bars bound the list, and sorting by P1M.y orders the bars
                    // from bottom to top. Labels go on the left edge at P1M.x, or on the right
                    // edge at P2M.x when the mode is Right.
                    List<Bar> HList = new List<Bar>();
                    HList.Add(frm.bottomBar);
                    foreach (var item in frm.HBarList)
                    {
                        HList.Add(item);
                    }
                    HList.Add(frm.topBar);
                    HList = HList.OrderBy(x => x.P1M.y).ToList();
                    for (int i = 0; i < HList.Count - 1; i++)
                    {
                        if (HList.Count == 2)
                            break;
                        InfoLabel t_hr = new InfoLabel(new Vector2(frm.P1M.x, HList[i].AlignPM.y), new Vector2(frm.P1M.x, HList[i + 1].AlignPM.y), InfoLabelType.Level1, InfoLabelDirection.VerticalLeft);
                        if (frm.HBarInfoMode == HBarInfoModeEnum.Right)
                        {
                            t_hr = new InfoLabel(new Vector2(frm.P2M.x, HList[i].AlignPM.y), new Vector2(frm.P2M.x, HList[i + 1].AlignPM.y), InfoLabelType.Level1, InfoLabelDirection.VerticalRight);
                        }
                        var t_Obj = _vRightInfoLabelPrefab;
                        var goH = UnityEngine.Object.Instantiate(t_Obj) as GameObject;
                        var Hbad = goH.AddComponent<BarAncillaryData>();
                        // For a vertical label, TopBar is the upper neighbour of the gap and
                        // DownBar the lower one. The left and right slots stay empty.
                        Hbad.TopBar = HList[i + 1];
                        Hbad.DownBar = HList[i];
                        Hbad.LeftBar = null;
                        Hbad.RightBar = null;
                        goH.name = "VInfo" + i.ToString();
                        goH.transform.SetParent(frm.AttachObject.transform);
                        for (int j = 0; j < goH.transform.childCount; j++)
                        {
                            if (goH.transform.GetChild(j).name == "TLine")
                            {
                                //上Line
                                var tLine = goH.transform.GetChild(j).GetComponent<LineRenderer>();
                                if (tLine != null)
                                {
                                    tLine.SetPositions(t_hr.TLineArray);
                                }
                            }
                            else if (goH.transform.GetChild(j).name == "BLine")
                            {
                                //下Line
                                var bLine = goH.transform.GetChild(j).GetComponent<LineRenderer>();
                                if (bLine != null)
                                {
                                    bLine.SetPositions(t_hr.BLineArray);
                                }
                            }
                            else if (goH.transform.GetChild(j).name == "CValue")
                            {
                                //值
                                goH.transform.GetChild(j).transform.position = t_hr.CenterPos;
                                float value = 0f;
                                if (t_hr._infoDir == InfoLabelDirection.HorizentalDown || t_hr._infoDir == InfoLabelDirection.HorizentalUp)
                                {
                                    value = t_hr.P2MM.x - t_hr.P1MM.x;
                                }
                                else if (t_hr._infoDir == InfoLabelDirection.VerticalLeft || t_hr._infoDir == InfoLabelDirection.VerticalRight)
                                {
                                    // A vertical label shows the difference between its MM y
                                    // coordinates.
                                    value = t_hr.P2MM.y - t_hr.P1MM.y;
                                }
                                else
                                {
                                    value = t_hr.P2MM.x - t_hr.P1MM.x;
                                }
                                var lLineCValue = goH.transform.GetChild(j).GetComponent<TextMesh>();
                                if (lLineCValue != null)
                                {
                                    lLineCValue.text = value.ToString(VirtualCCHelper.MMAccuracy);
                                    VirtualCCHelper.UpdateTextSize(lLineCValue, t_hr._infoType);
                                    // The same threshold of 50 hides short vertical spans.
                                    goH.SetActive(value < 50 ? false : true);
                                }
                            }
                        }
                        t_hr.AttachObject = goH;
                        frm.HBarInfoList.Add(t_hr);
                    }

                }
            }
            #endregion
            // UpdateInfo runs even when no labels were made or the modes are None.
            frm.UpdateInfo();
        }



        /// <summary>
        /// Deletes the object whose game object is currently selected. A negative ID means no
        /// object was found, and nothing is run or recorded. The command takes the current history
        /// index and is appended to undoList. The redo list is cleared because a new action starts
        /// a new branch, and UpdateBar then refreshes all geometry and labels.
        /// </summary>
        public void Delete()
        {
            int targetid = VirtualCCHelper.GetIDByCCGameObject(VirtualCCHelper.CurrentGameObject);
            if (targetid >= 0)
            {
                ICmd cmd = new DeleteCommand(current, targetid, this.gameObject);
                cmd.Execute();
                undoList.Add(cmd);
                Debug.Log("总命令数为：" + undoList.Count);
                current++;
                redoList.Clear();
                UpdateBar();
            }
        }

        /// <summary>
        /// Undoes, latest first, the commands found for _boTreeList and those targeting IDs in
        /// _boTree. Only create commands (from Create_Frame up to Edit_Frame) and delete commands
        /// (from Delete_Frame up to Other_Command) are undone; edits stay in place. The related
        /// delete commands are then executed again, oldest first. No command is removed from
        /// undoList here.
        /// </summary>
        public void OnDel(List<int> _boTreeList,List<int> _boTree)
        {
            var selfCmdList = GetCmdList(_boTreeList,true);
            var releationCmdList = GetCurrentReleationCmdList(_boTree,true);
            // Union drops indices found by both lookups, and descending order undoes later
            // commands before earlier ones. Example: self [5, 3] and related [4, 3] give 5, 4, 3.
            var allCmdList = selfCmdList.Union(releationCmdList).ToList().OrderByDescending(x => x).ToList();
            allCmdList.ForEach(x =>
            {
                ICmd cmd = undoList[x] as ICmd;
                var cmdID = cmd.GetCmdID();
                // These checks rely on the numeric values of CommandType, with the create kinds
                // and the delete kinds each forming one range.
                if (cmdID >= (int)CommandType.Create_Frame &&
                    cmdID < (int)CommandType.Edit_Frame)
                {
                    cmd.Undo();
                }
                else if (cmdID >= (int)CommandType.Delete_Frame &&
                        cmdID < (int)CommandType.Other_Command)
                {
                    cmd.Undo();
                }
            });
            // Ascending order re-executes the related deletions in the order they were first made.
            var reci = releationCmdList.OrderBy(x => x).ToList();
            reci.ForEach(x =>
            {
                ICmd cmd = undoList[x] as ICmd;
                var cmdID = cmd.GetCmdID();
                if (cmdID >= (int)CommandType.Delete_Frame &&
                        cmdID < (int)CommandType.Other_Command)
                {
                    cmd.Execute();
                }
            });
        }

        /// <summary>
        /// Undoes the related delete commands first, latest first. It then passes every index from
        /// both lookups to ctn, in ascending order. The self list is gathered ascending here, but
        /// the sort on the union decides the final order anyway.
        /// </summary>
        public void OnDelUndo(List<int> _boTreeList, List<int> _contionRelIDList)
        {
            var selfCmdList = GetCmdList(_boTreeList,false);
            var releationCmdList = GetCurrentReleationCmdList(_contionRelIDList, true);
            var reError = releationCmdList.OrderByDescending(x=>x).ToList();
            var allCmdList = selfCmdList.Union(releationCmdList).ToList().OrderBy(x => x).ToList();
            reError.ForEach(x =>
            {
                ICmd cmd = undoList[x] as ICmd;
                var cmdID = cmd.GetCmdID();
                if (cmdID >= (int)CommandType.Delete_Frame &&
                        cmdID < (int)CommandType.Other_Command)
                {
                    cmd.Undo();
                }
            });
            allCmdList.ForEach(ctn);
        }

        /// <summary>
        /// Each value in idList is added as a history index in its own right. undoList is then
        /// scanned, from the smallest value onward, for commands whose target ID is in idList.
        /// idList must not be empty, since Min throws on an empty sequence, and its smallest value
        /// is used as an index, so it must not be negative. Duplicates are skipped, and the result
        /// is sorted as the flag asks.
        /// </summary>
        private List<int> GetCmdList(List<int> idList,bool descending=false)
        {
            var cmdList = new List<int>();
            idList.ForEach(x =>
            {
                if (!cmdList.Contains(x))
                {
                    cmdList.Add(x);
                }
            });
            for (int i = idList.Min(); i < undoList.Count; i++)
            {
                ICmd cmd = undoList[i] as ICmd;
                // A negative target ID never matches, so commands without a target are left out.
                if (cmd.GetTargetID()>=0&&idList.Contains(cmd.GetTargetID()))
                {
                    if (!cmdList.Contains(i))
                    {
                        cmdList.Add(i);
                    }
                }
            }
            if (descending)
            {
                cmdList = cmdList.OrderByDescending(x => x).ToList();
            }
            else
            {
                cmdList = cmdList.OrderBy(x => x).ToList();
            }
            return cmdList;
        }

        /// <summary>
        /// Unlike GetCmdList, this scans the whole history from index 0 and adds only the indices
        /// whose command targets a listed ID. An empty list gives an empty result.
        /// </summary>
        private List<int> GetCurrentReleationCmdList(List<int> _conRelList,bool descending=false)
        {
            var cmdList = new List<int>();
            List<int> idList = _conRelList;
            for (int i = 0; i < undoList.Count; i++)
            {
                ICmd cmd = undoList[i] as ICmd;
                if (cmd.GetTargetID() >= 0 && idList.Contains(cmd.GetTargetID()))
                {
                    if (!cmdList.Contains(i))
                    {
                        cmdList.Add(i);
                    }
                }
            }
            if (descending)
            {
                cmdList = cmdList.OrderByDescending(x => x).ToList();
            }
            else
            {
                cmdList = cmdList.OrderBy(x => x).ToList();
            }
            return cmdList;
        }


        /// <summary>
        /// Maps the requested type to a command. Horizontal and vertical bars share CreateCmd_Bar,
        /// screen leaves reuse CreateCmd_GlassLeaf, and glass and screen sashes share
        /// CreateCmd_Sashs. Any other type leaves cmd null, and nothing is executed or recorded.
        /// </summary>
        public void Create(BaseParameter _paramterObj)
        {
            ICmd cmd = null;
            if (_paramterObj.type == CommandType.Create_Frame)
            {
                cmd = new CreateCmd_Frame(current, _paramterObj);
            }
            else if (_paramterObj.type == CommandType.Create_HBar)
            {
                cmd = new CreateCmd_Bar(current, _paramterObj);
            }
            else if (_paramterObj.type == CommandType.Create_VBar)
            {
                cmd = new CreateCmd_Bar(current, _paramterObj);
            }
            else if (_paramterObj.type == CommandType.Create_FlyScreen)
            {
                cmd = new CreateCmd_FlyScreen(current, _paramterObj);
            }
            else if (_paramterObj.type == CommandType.Create_Glass)
            {
                cmd = new CreateCmd_Glass(current, _paramterObj);
            }
            else if (_paramterObj.type == CommandType.Create_GlassLeaf)
            {
                cmd = new CreateCmd_GlassLeaf(current, _paramterObj);
            }
            else if (_paramterObj.type == CommandType.Create_LeafInLeaf)
            {
                cmd = new CreateCmd_LeafInLeaf(current, _paramterObj);
            }
            else if (_paramterObj.type == CommandType.Create_ScreenLeaf)
            {
                cmd = new CreateCmd_GlassLeaf(current, _paramterObj);
            }
            else if (_paramterObj.type == CommandType.Create_DoubleGlassLeaf)
            {
                cmd = new CreateCmd_DoubleGlassLeaf(current, _paramterObj);
            }
            else if (_paramterObj.type == CommandType.Create_DoubleScreenLeaf)
            {
                cmd = new CreateCmd_DoubleScreenLeaf(current, _paramterObj);
            }
            else if (_paramterObj.type == CommandType.Create_GlassSashs)
            {
                cmd = new CreateCmd_Sashs(current, _paramterObj);
            }
            else if (_paramterObj.type == CommandType.Create_ScreenSashs)
            {
                cmd = new CreateCmd_Sashs(current, _paramterObj);
            }
            else if (_paramterObj.type == CommandType.Create_FoldLeaf)
            {
                cmd = new CreateCmd_FoldLeaf(current, _paramterObj);
            }
            else if (_paramterObj.type == CommandType.Create_JoinBar)
            {
                cmd = new CreateCmd_JoinBar(current, _paramterObj);
            }
            else if (_paramterObj.type == CommandType.Create_CornerBar)
            {
                cmd = new CreateCmd_CornerBar(current, _paramterObj);
            }
            else if (_paramterObj.type == CommandType.Create_Wall)
            {
                cmd = new CreateCmd_Wall(current, _paramterObj);
            }
            else if (_paramterObj.type == CommandType.Create_SecurityFrame)
            {
                cmd = new CreateCmd_SecurityFrame(current,_paramterObj);
            }
            // The command is executed, appended at position current, and the redo branch is
            // dropped. Unlike Delete, no UpdateBar call follows here.
            if (cmd != null)
            {
                cmd.Execute();
                undoList.Add(cmd);
                current++;
                redoList.Clear();
            }
        }

        /// <summary>
        /// Re-executes the most recently undone command. redoList works as a stack: its last entry
        /// is the last one Undo added. After Execute, UpdateFrame records the frame's offsets again
        /// (group edits skip this), and UpdateBar refreshes everything. An empty redo list only
        /// logs a message.
        /// </summary>
        public void Redo()
        {
            ICmd cmd = null;
            if (redoList.Count > 0)
            {
                int start = current;
                current++;
                cmd = (ICmd)redoList[redoList.Count - 1];

                Debug.Log("上一步的下标:" + start + ",当前下标：" + current);
                cmd.Execute();
                redoList.Remove(cmd);
                undoList.Add(cmd);
                if (cmd.GetCmdID() != (int)CommandType.Edit_Group)
                {
                    UpdateFrame(cmd.GetCCBase());
                }
                UpdateBar();
            }
            else
            {
                Debug.Log("Redo 当前没有前置行为");
            }
        }


        /// <summary>
        /// 撤消操作
        /// （下标  ==   undoList中命令个数）
        /// </summary>
        public void Undo()
        {
            // current is decremented first and then used as the index, so it must equal undoList's
            // count. With three commands, current 3 becomes 2 and undoList[2], the last command,
            // is undone.
            ICmd cmd = null;
            if (undoList.Count > 0)
            {
                int start = current;
                current--;
                cmd = (ICmd)undoList[current];
                Debug.Log("上一步的下标:" + start + ",当前下标：" + current);

                redoList.Add(cmd);
                // The frame offsets are reversed before cmd.Undo runs, the mirror of Redo, which
                // executes first and records offsets afterwards. Group edits skip this step in
                // both directions.
                if (cmd.GetCmdID() != (int)CommandType.Edit_Group)
                {
                    UndoUpdateFrame(cmd.GetCCBase());
                }
                cmd.Undo();
                // The command is moved out of the history, and everything is redrawn before
                // FinishUndoSignal tells listeners the undo is finished.
                undoList.Remove(cmd);
                UpdateBar();
                Debug.Log("Finish cmd="+cmd.GetCmdID());
                FinishUndoSignal.Dispatch();
            }
            else
            {
                Debug.Log("Undo 当前没有前置行为");
            }
        }
    }
}
