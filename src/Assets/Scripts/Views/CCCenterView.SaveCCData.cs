/*
 * Turns the window design held in VirtualCCHelper.ReleationMap into a JSON file. SaveCCData makes
 * four passes over that map. The first creates one JSON frame object for each frame model and
 * records the pairing in a dictionary. The second links neighbouring frames by guid through their
 * join and corner bars, and the third collects those bars into a separate top-level list. The
 * fourth files each bar, glass, leaf, screen, sash and security frame under the JSON frame of its
 * OwnFrame. The later passes look frames up in the dictionary the first pass fills, so the order
 * of the passes matters. Last, each frame is serialized to its own string tagged with its frame
 * type, and the container is written as UTF-8 to a file.
 */
using System.Collections.Generic;
using Assets.Scripts.Comm;
using Assets.Scripts.Controller.Command;
using Assets.Scripts.Controller.SignalKeys;
using Assets.Scripts.Events;
using Assets.Scripts.Factory;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using Assets.Scripts.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System;
using IO.Swagger.Model;
using DG.Tweening;
using System.Linq;
using Assets.Scripts.Models.ProJsonData;
using UniRx;
using System.Text;

namespace Assets.Scripts.Views
{
    public partial class CCCenterView:View
    {
/// <summary>
/// Writes to _path + _fileName + "CCData". When undoList is empty it only logs and writes nothing.
/// If the file cannot be created it throws after all the JSON objects have already been built in
/// memory; nothing reaches disk before the final step.
/// </summary>
private void SaveCCData(string _path, string _fileName)
{
    // undoList is used here only as an emptiness guard and its contents are never read, so the
    // saved data come entirely from ReleationMap.
    if (undoList.Count == 0)
    {
        Debug.Log("UndoList is null");

        return;
    }
    // These working variables are reused across iterations. Each loop body assigns a fresh object
    // before using one, so a value reaches the output only through the list it was added to.
    JsonFrame jsonFrame;
    JsonFrameUC jsonFrameUC;
    JsonFrameA jsonFrameA;
    JsonFrameTF JsonFrameTF;
    JsonFrameBEW jsonFrameUBEW;
    JsonFrameCA jsonFrameCA;
    JsonFrameSA jsonFrameSA;
    JsonFrameTR jsonFrameTR;
    JsonFrameCAS jsonFrameCAS;
    JsonBar jsonBar;
    JsonGlass jsonGlass;
    JsonLeaves jsonLeaves;
    JsonFlyScreen jsonFlyScreen;
    JsonScreenLeave jsonScreenLeave;
    JsonDoubleLeaves jsonDoubleLeaves;
    JsonDoubleScreenLeaves jsonDoubleScreenLeaves;
    JsonGlassSashs jsonGlassSashs;
    JsonScreenSashs jsonScreenSashs;
    JsonFoldLeaf jsonFoldLeaf;
    JsonJoinBar jsonJoinBar;

    // Holds frames in the order ReleationMap yields them, and that is the order they take in the
    // saved file.
    List<BaseJsonFrame> json_BaseFrameList = new List<BaseJsonFrame>();
            //给joinBar的结构体增加连接关系
            Dictionary<CCBase, BaseJsonFrame> CCBaseList = new Dictionary<CCBase, BaseJsonFrame>();

            // Holds the join and corner bars saved at top level beside the frames; each names the
            // frames on its sides by their guid strings.
            List<JsonJoinBar> joinBarList = new List<JsonJoinBar>();
            #region 保存窗型
            // Pass 1: the TypeName string, not the runtime type, picks the branch. A model whose
            // TypeName matches none of the nine frame names gets no JSON frame. Its components are
            // then dropped in pass 4 and it is left out of the guid linking.
            foreach (KeyValuePair<int, CCBase> item in VirtualCCHelper.ReleationMap)
            {
                if (item.Value.TypeName == "Frame")
                {
                    Frame tmp = item.Value as Frame;
                    // If the cast fails despite a matching TypeName, the item is skipped without
                    // any message.
                    if (tmp != null)
                    {
                        // These lists start empty and are filled in pass 4 through the frame's
                        // list properties such as Mullions, Glasses and Leaves.
                        List<JsonLeaves> leafList = new List<JsonLeaves>();
                        List<JsonBar> barList = new List<JsonBar>();
                        List<JsonGlass> glassList = new List<JsonGlass>();
                        List<JsonFlyScreen> flyScreenList = new List<JsonFlyScreen>();
                        List<JsonScreenLeave> screenLeaveList = new List<JsonScreenLeave>();
                        List<JsonDoubleLeaves> doubleLeavesList = new List<JsonDoubleLeaves>();
                        List<JsonDoubleScreenLeaves> doubleScreenLeavesList = new List<JsonDoubleScreenLeaves>();
                        List<JsonGlassSashs> glassSashsList = new List<JsonGlassSashs>();
                        List<JsonScreenSashs> screenSashsList = new List<JsonScreenSashs>();
                        List<JsonFoldLeaf> foldLeafList = new List<JsonFoldLeaf>();
                        List<JsonSecurityFrame> securityFrameList = new List<JsonSecurityFrame>();

                        jsonFrame = new JsonFrame(tmp.Guid.ToString(), tmp.P1MM, tmp.P2MM, tmp.FrameType, tmp.ProductID, tmp.FrameBarJoinType, leafList, barList, glassList, flyScreenList, screenLeaveList, doubleLeavesList, doubleScreenLeavesList, glassSashsList, screenSashsList, foldLeafList, securityFrameList);
                        json_BaseFrameList.Add(jsonFrame);
                        // Dictionary.Add throws ArgumentException when the same model object is
                        // already a key, so each frame object may appear under only one entry of
                        // ReleationMap.
                        CCBaseList.Add(item.Value, jsonFrame);

                    }
                }
                else if (item.Value.TypeName == "FrameUC")
                {
                    FrameUC tmp = item.Value as FrameUC;
                    if (tmp != null)
                    {
                        List<JsonLeaves> leafList = new List<JsonLeaves>();
                        List<JsonBar> barList = new List<JsonBar>();
                        List<JsonGlass> glassList = new List<JsonGlass>();
                        List<JsonFlyScreen> flyScreenList = new List<JsonFlyScreen>();
                        List<JsonScreenLeave> screenLeaveList = new List<JsonScreenLeave>();
                        List<JsonDoubleLeaves> doubleLeavesList = new List<JsonDoubleLeaves>();
                        List<JsonDoubleScreenLeaves> doubleScreenLeavesList = new List<JsonDoubleScreenLeaves>();
                        List<JsonGlassSashs> glassSashsList = new List<JsonGlassSashs>();
                        List<JsonScreenSashs> screenSashsList = new List<JsonScreenSashs>();
                        List<JsonFoldLeaf> foldLeafList = new List<JsonFoldLeaf>();
                        List<JsonUnfilledCornerStruct> unfilledCornerStructs = new List<JsonUnfilledCornerStruct>();
                        List<JsonSecurityFrame> securityFrameList = new List<JsonSecurityFrame>();
                        //增加对sunfilled Corner数据的添加操作

                        if (tmp.uCorner0 != null && tmp.uCorner0.unfilledCornerType == UnfilledCornerType.Rectangle) unfilledCornerStructs.Add(new JsonUnfilledCornerStruct(1, tmp.uCorner0.WidthMM, tmp.uCorner0.HeightMM));
                        // Only Rectangle corners are written; a null corner or any other corner
                        // type leaves no entry. The saved index does not follow the field number:
                        // uCorner0 becomes 1, uCorner1 becomes 4, uCorner2 becomes 2 and uCorner3
                        // becomes 3. For example, rectangles at uCorner1 and uCorner3 give a
                        // two-entry list with indices 4 then 3.
                        if (tmp.uCorner1 != null && tmp.uCorner1.unfilledCornerType == UnfilledCornerType.Rectangle) unfilledCornerStructs.Add(new JsonUnfilledCornerStruct(4, tmp.uCorner1.WidthMM, tmp.uCorner1.HeightMM));
                        if (tmp.uCorner2 != null && tmp.uCorner2.unfilledCornerType == UnfilledCornerType.Rectangle) unfilledCornerStructs.Add(new JsonUnfilledCornerStruct(2, tmp.uCorner2.WidthMM, tmp.uCorner2.HeightMM));
                        if (tmp.uCorner3 != null && tmp.uCorner3.unfilledCornerType == UnfilledCornerType.Rectangle) unfilledCornerStructs.Add(new JsonUnfilledCornerStruct(3, tmp.uCorner3.WidthMM, tmp.uCorner3.HeightMM));

                        // FrameUC is the only frame kind here whose constructor takes a corner
                        // list, passed just before securityFrameList.
                        jsonFrameUC = new JsonFrameUC(tmp.Guid.ToString(), tmp.P1MM, tmp.P2MM, tmp.FrameType, tmp.ProductID, tmp.FrameBarJoinType, leafList, barList, glassList, flyScreenList, screenLeaveList, doubleLeavesList, doubleScreenLeavesList, glassSashsList, screenSashsList, foldLeafList, unfilledCornerStructs, securityFrameList);

                        json_BaseFrameList.Add(jsonFrameUC);
                        CCBaseList.Add(item.Value, jsonFrameUC);

                    }
                }
                else if (item.Value.TypeName == "FrameBEW")
                {
                    FrameBEW tmp = item.Value as FrameBEW;
                    if (tmp != null)
                    {
                        List<JsonLeaves> leafList = new List<JsonLeaves>();
                        List<JsonBar> barList = new List<JsonBar>();
                        List<JsonGlass> glassList = new List<JsonGlass>();
                        List<JsonFlyScreen> flyScreenList = new List<JsonFlyScreen>();
                        List<JsonScreenLeave> screenLeaveList = new List<JsonScreenLeave>();
                        List<JsonDoubleLeaves> doubleLeavesList = new List<JsonDoubleLeaves>();
                        List<JsonDoubleScreenLeaves> doubleScreenLeavesList = new List<JsonDoubleScreenLeaves>();
                        List<JsonGlassSashs> glassSashsList = new List<JsonGlassSashs>();
                        List<JsonScreenSashs> screenSashsList = new List<JsonScreenSashs>();
                        List<JsonFoldLeaf> foldLeafList = new List<JsonFoldLeaf>();
                        List<JsonSecurityFrame> securityFrameList = new List<JsonSecurityFrame>();
                        // Unlike the plain frame, this constructor takes FrameBarJoinType before
                        // ProductID and FrameType after the size values. It also saves
                        // QuaDrangleBarJoinType, BEWWidthMM and the left and right heights.
                        jsonFrameUBEW = new JsonFrameBEW(tmp.Guid.ToString(), tmp.P1MM, tmp.P2MM, tmp.FrameBarJoinType, tmp.ProductID, tmp.QuaDrangleBarJoinType, tmp.BEWWidthMM, tmp.LeftHeightMM, tmp.RightHeightMM, tmp.FrameType, leafList, barList, glassList, flyScreenList, screenLeaveList, doubleLeavesList, doubleScreenLeavesList, glassSashsList, screenSashsList, foldLeafList, securityFrameList);
                        json_BaseFrameList.Add(jsonFrameUBEW);
                        CCBaseList.Add(item.Value, jsonFrameUBEW);
                    }
                }
                else if (item.Value.TypeName == "FrameCA")
                {
                    FrameCA tmp = item.Value as FrameCA;
                    if (tmp != null)
                    {
                        List<JsonLeaves> leafList = new List<JsonLeaves>();
                        List<JsonBar> barList = new List<JsonBar>();
                        List<JsonGlass> glassList = new List<JsonGlass>();
                        List<JsonFlyScreen> flyScreenList = new List<JsonFlyScreen>();
                        List<JsonScreenLeave> screenLeaveList = new List<JsonScreenLeave>();
                        List<JsonDoubleLeaves> doubleLeavesList = new List<JsonDoubleLeaves>();
                        List<JsonDoubleScreenLeaves> doubleScreenLeavesList = new List<JsonDoubleScreenLeaves>();
                        List<JsonGlassSashs> glassSashsList = new List<JsonGlassSashs>();
                        List<JsonScreenSashs> screenSashsList = new List<JsonScreenSashs>();
                        List<JsonFoldLeaf> foldLeafList = new List<JsonFoldLeaf>();
                        List<JsonSecurityFrame> securityFrameList = new List<JsonSecurityFrame>();
                        // The arched frame also saves its overall width, height and arch height.
                        jsonFrameCA = new JsonFrameCA(tmp.Guid.ToString(), tmp.P1MM, tmp.P2MM, tmp.FrameBarJoinType,
                            tmp.ProductID, tmp.WidthMM, tmp.HeightMM, tmp.ArcHeightMM,
                            tmp.FrameType, leafList, barList, glassList, flyScreenList, screenLeaveList,
                             doubleLeavesList, doubleScreenLeavesList, glassSashsList,
                             screenSashsList, foldLeafList, securityFrameList);
                        json_BaseFrameList.Add(jsonFrameCA);
                        CCBaseList.Add(item.Value, jsonFrameCA);
                    }
                }
                else if (item.Value.TypeName == "FrameA")
                {
                    FrameA tmp = item.Value as FrameA;
                    if (tmp != null)
                    {
                        List<JsonLeaves> leafList = new List<JsonLeaves>();
                        List<JsonBar> barList = new List<JsonBar>();
                        List<JsonGlass> glassList = new List<JsonGlass>();
                        List<JsonFlyScreen> flyScreenList = new List<JsonFlyScreen>();
                        List<JsonScreenLeave> screenLeaveList = new List<JsonScreenLeave>();
                        List<JsonDoubleLeaves> doubleLeavesList = new List<JsonDoubleLeaves>();
                        List<JsonDoubleScreenLeaves> doubleScreenLeavesList = new List<JsonDoubleScreenLeaves>();
                        List<JsonGlassSashs> glassSashsList = new List<JsonGlassSashs>();
                        List<JsonScreenSashs> screenSashsList = new List<JsonScreenSashs>();
                        List<JsonFoldLeaf> foldLeafList = new List<JsonFoldLeaf>();
                        List<JsonSecurityFrame> securityFrameList = new List<JsonSecurityFrame>();

                        // FrameA always saves BarJoinType.Straight45 and FrameType.ArcFrame,
                        // whatever the model's own join and frame type are. Its arc count,
                        // second-arc values and HasJoinBar come from the model.
                        jsonFrameA = new JsonFrameA(tmp.Guid.ToString(), tmp.P1MM, tmp.P2MM,BarJoinType.Straight45,
                            tmp.ProductID,  tmp.ArcCount, tmp.SecondArc,
                            tmp.SArcWidthMM, tmp.SArcHeightMM, tmp.HasJoinBar, FrameType.ArcFrame,
                            leafList, barList, glassList, flyScreenList, screenLeaveList,
                             doubleLeavesList, doubleScreenLeavesList, glassSashsList,
                             screenSashsList, foldLeafList, securityFrameList);
                        json_BaseFrameList.Add(jsonFrameA);
                        CCBaseList.Add(item.Value, jsonFrameA);
                    }
                }
                else if (item.Value.TypeName == "FrameTF")
                {
                    FrameTF tmp = item.Value as FrameTF;
                    if (tmp != null)
                    {
                        List<JsonLeaves> leafList = new List<JsonLeaves>();
                        List<JsonBar> barList = new List<JsonBar>();
                        List<JsonGlass> glassList = new List<JsonGlass>();
                        List<JsonFlyScreen> flyScreenList = new List<JsonFlyScreen>();
                        List<JsonScreenLeave> screenLeaveList = new List<JsonScreenLeave>();
                        List<JsonDoubleLeaves> doubleLeavesList = new List<JsonDoubleLeaves>();
                        List<JsonDoubleScreenLeaves> doubleScreenLeavesList = new List<JsonDoubleScreenLeaves>();
                        List<JsonGlassSashs> glassSashsList = new List<JsonGlassSashs>();
                        List<JsonScreenSashs> screenSashsList = new List<JsonScreenSashs>();
                        List<JsonFoldLeaf> foldLeafList = new List<JsonFoldLeaf>();
                        List<JsonSecurityFrame> securityFrameList = new List<JsonSecurityFrame>();
                        // As with FrameA, the join type is fixed to Straight45 and the frame type
                        // to TriangleFrame. DivideCount and Width1MM come from the model.
                        JsonFrameTF = new JsonFrameTF(tmp.Guid.ToString(), tmp.P1MM, tmp.P2MM, BarJoinType.Straight45,
                            tmp.ProductID, tmp.DivideCount, tmp.Width1MM,FrameType.TriangleFrame,
                            leafList, barList, glassList, flyScreenList, screenLeaveList,
                             doubleLeavesList, doubleScreenLeavesList, glassSashsList,
                             screenSashsList, foldLeafList, securityFrameList);
                        json_BaseFrameList.Add(JsonFrameTF);
                        CCBaseList.Add(item.Value, JsonFrameTF);
                    }
                }
                else if (item.Value.TypeName == "FrameSA")
                {
                    FrameSA tmp = item.Value as FrameSA;
                    if (tmp != null)
                    {
                        List<JsonLeaves> leafList = new List<JsonLeaves>();
                        List<JsonBar> barList = new List<JsonBar>();
                        List<JsonGlass> glassList = new List<JsonGlass>();
                        List<JsonFlyScreen> flyScreenList = new List<JsonFlyScreen>();
                        List<JsonScreenLeave> screenLeaveList = new List<JsonScreenLeave>();
                        List<JsonDoubleLeaves> doubleLeavesList = new List<JsonDoubleLeaves>();
                        List<JsonDoubleScreenLeaves> doubleScreenLeavesList = new List<JsonDoubleScreenLeaves>();
                        List<JsonGlassSashs> glassSashsList = new List<JsonGlassSashs>();
                        List<JsonScreenSashs> screenSashsList = new List<JsonScreenSashs>();
                        List<JsonFoldLeaf> foldLeafList = new List<JsonFoldLeaf>();
                        List<JsonSecurityFrame> securityFrameList = new List<JsonSecurityFrame>();
                        // Uses the same argument layout as FrameCA.
                        jsonFrameSA = new JsonFrameSA(tmp.Guid.ToString(), tmp.P1MM, tmp.P2MM, tmp.FrameBarJoinType,
                            tmp.ProductID, tmp.WidthMM, tmp.HeightMM, tmp.ArcHeightMM,
                            tmp.FrameType, leafList, barList, glassList, flyScreenList, screenLeaveList,
                             doubleLeavesList, doubleScreenLeavesList, glassSashsList,
                             screenSashsList, foldLeafList, securityFrameList);
                        json_BaseFrameList.Add(jsonFrameSA);
                        CCBaseList.Add(item.Value, jsonFrameSA);
                    }
                }
                else if (item.Value.TypeName == "FrameTR")
                {
                    FrameTR tmp = item.Value as FrameTR;
                    if (tmp != null)
                    {
                        List<JsonLeaves> leafList = new List<JsonLeaves>();
                        List<JsonBar> barList = new List<JsonBar>();
                        List<JsonGlass> glassList = new List<JsonGlass>();
                        List<JsonFlyScreen> flyScreenList = new List<JsonFlyScreen>();
                        List<JsonScreenLeave> screenLeaveList = new List<JsonScreenLeave>();
                        List<JsonDoubleLeaves> doubleLeavesList = new List<JsonDoubleLeaves>();
                        List<JsonDoubleScreenLeaves> doubleScreenLeavesList = new List<JsonDoubleScreenLeaves>();
                        List<JsonGlassSashs> glassSashsList = new List<JsonGlassSashs>();
                        List<JsonScreenSashs> screenSashsList = new List<JsonScreenSashs>();
                        List<JsonFoldLeaf> foldLeafList = new List<JsonFoldLeaf>();
                        List<JsonSecurityFrame> securityFrameList = new List<JsonSecurityFrame>();
                        // TriagnelHeightMM takes the place that arch height has in FrameCA.
                        jsonFrameTR = new JsonFrameTR(tmp.Guid.ToString(), tmp.P1MM, tmp.P2MM, tmp.FrameBarJoinType,
                            tmp.ProductID, tmp.WidthMM, tmp.HeightMM, tmp.TriagnelHeightMM,
                            tmp.FrameType, leafList, barList, glassList, flyScreenList, screenLeaveList,
                             doubleLeavesList, doubleScreenLeavesList, glassSashsList,
                             screenSashsList, foldLeafList, securityFrameList);
                        json_BaseFrameList.Add(jsonFrameTR);
                        CCBaseList.Add(item.Value, jsonFrameTR);
                    }
                }
                else if (item.Value.TypeName == "FrameCAS")
                {
                    FrameCAS tmp = item.Value as FrameCAS;
                    if (tmp != null)
                    {
                        List<JsonLeaves> leafList = new List<JsonLeaves>();
                        List<JsonBar> barList = new List<JsonBar>();
                        List<JsonGlass> glassList = new List<JsonGlass>();
                        List<JsonFlyScreen> flyScreenList = new List<JsonFlyScreen>();
                        List<JsonScreenLeave> screenLeaveList = new List<JsonScreenLeave>();
                        List<JsonDoubleLeaves> doubleLeavesList = new List<JsonDoubleLeaves>();
                        List<JsonDoubleScreenLeaves> doubleScreenLeavesList = new List<JsonDoubleScreenLeaves>();
                        List<JsonGlassSashs> glassSashsList = new List<JsonGlassSashs>();
                        List<JsonScreenSashs> screenSashsList = new List<JsonScreenSashs>();
                        List<JsonFoldLeaf> foldLeafList = new List<JsonFoldLeaf>();
                        List<JsonSecurityFrame> securityFrameList = new List<JsonSecurityFrame>();
                        // Saves ArcInSDisMM, ArcInSFrameDisMM and UniformCount in addition to the
                        // FrameCA values.
                        jsonFrameCAS = new JsonFrameCAS(tmp.Guid.ToString(), tmp.P1MM, tmp.P2MM, tmp.FrameBarJoinType,
                            tmp.ProductID, tmp.WidthMM, tmp.HeightMM, tmp.ArcHeightMM,
                            tmp.ArcInSDisMM, tmp.ArcInSFrameDisMM, tmp.UniformCount,
                            tmp.FrameType, leafList, barList, glassList, flyScreenList, screenLeaveList,
                             doubleLeavesList, doubleScreenLeavesList, glassSashsList,
                             screenSashsList, foldLeafList, securityFrameList);
                        json_BaseFrameList.Add(jsonFrameCAS);
                        CCBaseList.Add(item.Value, jsonFrameCAS);
                    }
                }
            }
            //给每一个窗型添加连接的连接窗型
            foreach (KeyValuePair<int, CCBase> pair in VirtualCCHelper.ReleationMap)
            {
                // Pass 2 links frames that touch. Pass 1 must be complete first, because both this
                // frame's JSON object and each neighbour's are looked up in CCBaseList.
                if (pair.Value.TypeName == "Frame" || pair.Value.TypeName == "FrameUC" ||
                    pair.Value.TypeName == "FrameBEW" || pair.Value.TypeName == "FrameCA"
                    || pair.Value.TypeName == "FrameSA" || pair.Value.TypeName == "FrameTR"
                    || pair.Value.TypeName == "FrameCAS" || pair.Value.TypeName == "FrameA"
                    || pair.Value.TypeName == "FrameTF")
                {
                    // All nine frame kinds are cast to Frame. A kind that does not derive from
                    // Frame yields null here and gets no links.
                    Frame _frm = pair.Value as Frame;
                    if (_frm != null)
                    {
                        BaseJsonFrame jsonBaseFrame = null;
                        // A frame whose cast failed in pass 1 has no dictionary entry, so
                        // jsonBaseFrame stays null and the frame is skipped.
                        CCBaseList.TryGetValue(pair.Value, out jsonBaseFrame);
                        if (jsonBaseFrame != null)
                        {

                            // For each frame on every left join bar, the neighbour's guid goes
                            // into this frame's LeftGuidGroup and this frame's guid into the
                            // neighbour's RightGuidGroup. The neighbour's guid is added even when
                            // the neighbour has no JSON frame; only the mirrored entry needs the
                            // lookup to succeed. Example: with B on A's left join bar,
                            // A.LeftGuidGroup gets B and B.RightGuidGroup gets A.
                            _frm.JoinBarLeftList.ForEach(item => item.FrameList.ForEach(fram =>
                            {
                                jsonBaseFrame.LeftGuidGroup.Add(fram.GuidString);
                                BaseJsonFrame anotherFrame = null;
                                CCBaseList.TryGetValue(fram, out anotherFrame);
                                if (anotherFrame != null)
                                {
                                    anotherFrame.RightGuidGroup.Add(_frm.GuidString);
                                }
                            }
                            ));
                            // Corner bars fill the same Left and Right groups as join bars, so
                            // these groups do not show whether a neighbour joins straight or at a
                            // corner. That detail is kept only in joinBarList from pass 3.
                            _frm.CornerBarLeftList.ForEach(item => item.FrameList.ForEach(fram => {
                                jsonBaseFrame.LeftGuidGroup.Add(fram.GuidString);
                                BaseJsonFrame anotherFrame = null;
                                CCBaseList.TryGetValue(fram, out anotherFrame);
                                if (anotherFrame != null)
                                {
                                    anotherFrame.RightGuidGroup.Add(_frm.GuidString);
                                }
                            }
                            ));
                            // This mirrors the left case: neighbours go into RightGuidGroup and
                            // this frame into each neighbour's LeftGuidGroup.
                            _frm.JoinBarRightList.ForEach(item => item.FrameList.ForEach(fram => {
                                jsonBaseFrame.RightGuidGroup.Add(fram.GuidString);
                                BaseJsonFrame anotherFrame = null;
                                CCBaseList.TryGetValue(fram, out anotherFrame);
                                if (anotherFrame != null)
                                {
                                    anotherFrame.LeftGuidGroup.Add(_frm.GuidString);
                                }
                            }
                            ));
                            _frm.CornerBarRightList.ForEach(item => item.FrameList.ForEach(fram=> {
                                jsonBaseFrame.RightGuidGroup.Add(fram.GuidString);
                                BaseJsonFrame anotherFrame = null;
                                CCBaseList.TryGetValue(fram, out anotherFrame);
                                if (anotherFrame != null)
                                {
                                    anotherFrame.LeftGuidGroup.Add(_frm.GuidString);
                                }
                            }
                            ));
                            // Only Up lists are read, never Down lists. A frame's DownGuidGroup is
                            // therefore filled only when a frame below it lists it on that lower
                            // frame's up bars.
                            _frm.JoinBarUpList.ForEach(item => item.FrameList.ForEach(fram=> {
                                jsonBaseFrame.UpGuidGroup.Add(fram.GuidString);
                                BaseJsonFrame anotherFrame = null;
                                CCBaseList.TryGetValue(fram, out anotherFrame);
                                if (anotherFrame != null)
                                {
                                    anotherFrame.DownGuidGroup.Add(_frm.GuidString);
                                }
                            }
                            ));
                            _frm.CornerBarUpList.ForEach(item => item.FrameList.ForEach(fram => {
                                jsonBaseFrame.UpGuidGroup.Add(fram.GuidString);
                                BaseJsonFrame anotherFrame = null;
                                CCBaseList.TryGetValue(fram, out anotherFrame);
                                if (anotherFrame != null)
                                {
                                    anotherFrame.DownGuidGroup.Add(_frm.GuidString);
                                }
                            }
                            ));

                        }
                    }

                }
            }
            #endregion 保存窗型
            //窗型连接
            #region 保存连接窗骨架信息
            foreach (KeyValuePair<int, CCBase> pair in VirtualCCHelper.ReleationMap)
            {
                //窗型连接条
                if (pair.Value.TypeName == "Frame" || pair.Value.TypeName == "FrameBEW"
                    || pair.Value.TypeName == "FrameTR" || pair.Value.TypeName == "FrameCA"
                    || pair.Value.TypeName == "FrameCAS" || pair.Value.TypeName == "FrameUC")
                {
                    // Pass 3 builds the top-level bar list. Its type filter is narrower than pass
                    // 2's: FrameSA, FrameA and FrameTF frames add no bars of their own, though
                    // they can still appear as neighbours inside other frames' bars.
                    Frame _frm = pair.Value as Frame;
                    if (_frm != null)
                    {
                        // Each corner bar becomes one JsonJoinBar with its own JoinType and
                        // CornerAngle, with this frame on its right side and the bar's frames on
                        // its left. jsonJoinBar is the shared local declared above. List.ForEach
                        // runs the inner loop before the next reassignment, so each entry gets its
                        // own frames.
                        _frm.CornerBarLeftList.ForEach(item =>
                        {
                            jsonJoinBar = new JsonJoinBar(item.P1MM, item.P2MM, (int)item.JoinType, item.CornerAngle);
                            jsonJoinBar.RightGuidGroup.Add(_frm.GuidString);
                            item.FrameList.ForEach(x => {
                                jsonJoinBar.LeftGuidGroup.Add(x.GuidString);
                            });

                            joinBarList.Add(jsonJoinBar);

                        });
                        // Right corner bars are the mirror case: this frame goes on the Left side
                        // and the bar's frames on the Right.
                        _frm.CornerBarRightList.ForEach(item =>
                        {
                            jsonJoinBar = new JsonJoinBar(item.P1MM, item.P2MM, (int)item.JoinType, item.CornerAngle);
                            jsonJoinBar.LeftGuidGroup.Add(_frm.GuidString);
                            item.FrameList.ForEach(x => {
                                jsonJoinBar.RightGuidGroup.Add(x.GuidString);
                            });

                            joinBarList.Add(jsonJoinBar);

                        });
                        // Join bars are saved only for the SeparationWithJoin and MiddleInFrame
                        // join types. Other types leave no top-level entry, although pass 2 still
                        // linked the frames. The angle is always written as 0.
                        _frm.JoinBarLeftList.ForEach(item =>
                        {
                            if (item.JoinType == FrameJoinType.SeparationWithJoin ||
                            item.JoinType == FrameJoinType.MiddleInFrame)
                            {
                                // A join bar that touches any FrameA is left out entirely, even
                                // when its other frames are of other kinds.
                                bool flagFrameNumber = item.FrameList.Any(frmItem => frmItem.TypeName == "FrameA");
                                if (!flagFrameNumber)
                                {
                                    jsonJoinBar = new JsonJoinBar(item.P1MM, item.P2MM, (int)item.JoinType, 0);
                                    jsonJoinBar.RightGuidGroup.Add(_frm.GuidString);
                                    item.FrameList.ForEach(x => jsonJoinBar.LeftGuidGroup.Add(x.GuidString));
                                    joinBarList.Add(jsonJoinBar);
                                }
                            }
                        });
                        // This mirrors the left join case: this frame goes on the Left side and
                        // the bar's frames on the Right.
                        _frm.JoinBarRightList.ForEach(item =>
                        {
                            if (item.JoinType == FrameJoinType.SeparationWithJoin ||
                            item.JoinType == FrameJoinType.MiddleInFrame)
                            {
                                bool flagFrameNumber = item.FrameList.Any(frmItem => frmItem.TypeName == "FrameA");
                                if (!flagFrameNumber)
                                {
                                    jsonJoinBar = new JsonJoinBar(item.P1MM, item.P2MM, (int)item.JoinType, 0);
                                    jsonJoinBar.LeftGuidGroup.Add(_frm.GuidString);
                                    item.FrameList.ForEach(x => jsonJoinBar.RightGuidGroup.Add(x.GuidString));
                                    joinBarList.Add(jsonJoinBar);

                                }
                            }
                        });
                        // There are no down lists here either, so vertical joins come only from a
                        // lower frame's up bars. The lower frame is placed in DownGuidGroup and
                        // the frames above it in UpGuidGroup.
                        _frm.JoinBarUpList.ForEach(item =>
                        {
                            if (item.JoinType == FrameJoinType.SeparationWithJoin ||
                            item.JoinType == FrameJoinType.MiddleInFrame)
                            {
                                bool flagFrameNumber = item.FrameList.Any(frmItem => frmItem.TypeName == "FrameA");
                                if (!flagFrameNumber)
                                {
                                    jsonJoinBar = new JsonJoinBar(item.P1MM, item.P2MM, (int)item.JoinType, 0);
                                    jsonJoinBar.DownGuidGroup.Add(_frm.GuidString);
                                    item.FrameList.ForEach(x => jsonJoinBar.UpGuidGroup.Add(x.GuidString));
                                    joinBarList.Add(jsonJoinBar);

                                }
                            }
                        });
                    }

                }//窗型连接条

            }
            #endregion 保存连接窗骨架信息

            #region 保存主体结构信息
            // Pass 4 puts each component into the JSON frame of its OwnFrame. The type checks are
            // separate ifs rather than else-ifs, so an object that is an instance of more than one
            // of these classes is written to every matching list. A component whose owner has no
            // JSON frame is dropped without any message.
            foreach (KeyValuePair<int, CCBase> item in VirtualCCHelper.ReleationMap)
            {
                if (item.Value is Bar)
                {
                    Bar tmp = item.Value as Bar;
                    if (tmp != null)
                    {
                        // Mullion bars save P1MMCC and P2MMCC, not the P1MM and P2MM pair every
                        // other component saves.
                        jsonBar = new JsonBar(tmp.P1MMCC, tmp.P2MMCC);
                        BaseJsonFrame frame = null;
                        //获得该横连的窗型
                        foreach (var t in CCBaseList)
                        {
                            // Searches all saved frames linearly for the owner using ==, which
                            // costs one pass over the frames per component. The loop does not stop
                            // at a match, so if several keys matched, the last one would win.
                            if (t.Key == item.Value.OwnFrame)
                            {
                                frame = t.Value;
                            }
                        }
                        if (frame != null)
                        {
                            frame.Mullions.Add(jsonBar);
                        }
                    }
                }
                if (item.Value is Glass)
                {
                    Glass tmp = item.Value as Glass;
                    if (tmp != null)
                    {
                        // Each rectangular and circular hole is copied into a JSON struct together
                        // with its attach point and offset. A glass without holes saves two empty
                        // lists.
                        List<JsonRectHoleStruct> rectHoleList = new List<JsonRectHoleStruct>();
                        List<JsonCircleHoleStruct> circleHoleList = new List<JsonCircleHoleStruct>();
                        tmp.RectHoleList.ForEach(x => rectHoleList.Add(new JsonRectHoleStruct(x.AttachPt, x.OffsetMM, x.WidthMM, x.HeightMM)));
                        tmp.CircleHoleList.ForEach(x => circleHoleList.Add(new JsonCircleHoleStruct(x.AttachPt, x.OffsetMM, x.RadiusMM)));
                        // CurrentCCGTIndex and the horizontal and vertical NormalCount values are
                        // saved unchanged, with no mapping.
                        jsonGlass = new JsonGlass(tmp.P1MM, tmp.P2MM, rectHoleList, circleHoleList, tmp.CurrentCCGTIndex, tmp.HGT_NormalCount, tmp.VGT_NormalCount);
                        //将其放到窗型结构体中
                        BaseJsonFrame frame = null;
                        foreach (var t in CCBaseList)
                        {
                            if (t.Key == item.Value.OwnFrame)
                            {
                                frame = t.Value;
                            }
                        }

                        if (frame != null)
                        {
                            frame.Glasses.Add(jsonGlass);
                        }
                    }
                }
                if (item.Value is GlassLeaf)
                {
                    GlassLeaf tmp = item.Value as GlassLeaf;
                    if (tmp != null)
                    {
                        // The leaf's open way is mapped to the saved value through
                        // GALSARENToCCLeafOpenWay. Double leaves and fold leaves below store the raw
                        // int of their own enum with no mapping, so renumbering those enums
                        // changes the saved values.
                        jsonLeaves = new JsonLeaves(tmp.P1MM, tmp.P2MM, VirtualCCHelper.GALSARENToCCLeafOpenWay((int)tmp.LeafOpenWay), tmp.BarJoinType);
                        // The doorTORMENEX fields are not constructor arguments. They must be set here
                        // or they keep their defaults.
                        jsonLeaves.doorTORMENEX = tmp.DoorTORMENEX;
                        jsonLeaves.doorTORMENEX_ZymValueMM = tmp.DoorTORMENEX_ZymValueMM;
                        //将其放到窗型结构体中
                        BaseJsonFrame frame = null;
                        foreach (var t in CCBaseList)
                        {
                            if (t.Key == item.Value.OwnFrame)
                            {
                                frame = t.Value;
                            }
                        }

                        if (frame != null)
                        {
                            frame.Leaves.Add(jsonLeaves);
                        }
                    }
                }
                if (item.Value is SecurityFrame)
                {
                    //增加防盗框
                    SecurityFrame tmp = item.Value as SecurityFrame;
                    if (tmp != null)
                    {
                        // SecurityFrameCount is saved with the two points. Security frames go to
                        // the SecurityFrames list, which every frame kind received in pass 1.
                        JsonSecurityFrame jsonSecurityFrame = new JsonSecurityFrame(tmp.P1MM, tmp.P2MM, tmp.SecurityFrameCount);
                        //将其放到窗型结构体中
                        BaseJsonFrame frame = null;
                        foreach (var t in CCBaseList)
                        {
                            if (t.Key == item.Value.OwnFrame)
                            {
                                frame = t.Value;
                            }
                        }

                        if (frame != null)
                        {
                            frame.SecurityFrames.Add(jsonSecurityFrame);
                        }
                    }
                }
                if (item.Value is FlyScreen)
                {
                    FlyScreen tmp = item.Value as FlyScreen;
                    if (tmp != null)
                    {
                        // A fly screen saves only its two points.
                        jsonFlyScreen = new JsonFlyScreen(tmp.P1MM, tmp.P2MM);
                        //将其放到窗型结构体中
                        BaseJsonFrame frame = null;
                        foreach (var t in CCBaseList)
                        {
                            if (t.Key == item.Value.OwnFrame)
                            {
                                frame = t.Value;
                            }
                        }

                        if (frame != null)
                        {
                            frame.FlyScreens.Add(jsonFlyScreen);
                        }
                    }
                }
                if (item.Value is ScreenLeaf)
                {
                    ScreenLeaf tmp = item.Value as ScreenLeaf;
                    if (tmp != null)
                    {
                        // Screen leaves map their open way through GALSARENToCCLeafOpenWay as
                        // glass leaves do, but they save no doorTORMENEX values.
                        jsonScreenLeave = new JsonScreenLeave(tmp.P1MM, tmp.P2MM, VirtualCCHelper.GALSARENToCCLeafOpenWay((int)tmp.LeafOpenWay), tmp.BarJoinType);
                        //将其放到窗型结构体中
                        BaseJsonFrame frame = null;
                        foreach (var t in CCBaseList)
                        {
                            if (t.Key == item.Value.OwnFrame)
                            {
                                frame = t.Value;
                            }
                        }

                        if (frame != null)
                        {
                            frame.ScreenLeaves.Add(jsonScreenLeave);
                        }
                    }
                }
                if (item.Value is DoubleGlassLeaf)
                {
                    DoubleGlassLeaf tmp = item.Value as DoubleGlassLeaf;
                    if (tmp != null)
                    {
                        jsonDoubleLeaves = new JsonDoubleLeaves(tmp.P1MM, tmp.P2MM, (int)tmp._OpenMethod, tmp.BarJoinType);
                        jsonDoubleLeaves.doorTORMENEX = tmp.DoorTORMENEX;
                        jsonDoubleLeaves.doorTORMENEX_ZymValueMM = tmp.DoorTORMENEX_ZymValueMM;
                        //将其放到窗型结构体中
                        BaseJsonFrame frame = null;
                        foreach (var t in CCBaseList)
                        {
                            if (t.Key == item.Value.OwnFrame)
                            {
                                frame = t.Value;
                            }
                        }

                        if (frame != null)
                        {
                            frame.DoubleLeaves.Add(jsonDoubleLeaves);
                        }
                    }
                }
                if (item.Value is DoubleScreenLeaf)
                {
                    DoubleScreenLeaf tmp = item.Value as DoubleScreenLeaf;
                    if (tmp != null)
                    {
                        // Like double glass leaves, this stores _OpenMethod as a raw int, but it
                        // does not copy the door values.
                        jsonDoubleScreenLeaves = new JsonDoubleScreenLeaves(tmp.P1MM, tmp.P2MM, (int)tmp._OpenMethod, tmp.BarJoinType);
                        //将其放到窗型结构体中
                        BaseJsonFrame frame = null;
                        foreach (var t in CCBaseList)
                        {
                            if (t.Key == item.Value.OwnFrame)
                            {
                                frame = t.Value;
                            }
                        }

                        if (frame != null)
                        {
                            frame.DoubleScreenLeaves.Add(jsonDoubleScreenLeaves);
                        }
                    }
                }
                if (item.Value is GlassSash)
                {
                    GlassSash tmp = item.Value as GlassSash;
                    if (tmp != null)
                    {
                        // The path way goes through GALSARENToCCSashPathWay; Count is stored unchanged.
                        jsonGlassSashs = new JsonGlassSashs(tmp.P1MM, tmp.P2MM, tmp.Count, VirtualCCHelper.GALSARENToCCSashPathWay(tmp._pathWayType), tmp.BarJoinType);
                        //将其放到窗型结构体中
                        BaseJsonFrame frame = null;
                        foreach (var t in CCBaseList)
                        {
                            if (t.Key == item.Value.OwnFrame)
                            {
                                frame = t.Value;
                            }
                        }

                        if (frame != null)
                        {
                            frame.Sashs.Add(jsonGlassSashs);
                        }
                    }
                }
                if (item.Value is ScreenSash)
                {
                    ScreenSash tmp = item.Value as ScreenSash;
                    if (tmp != null)
                    {
                        // Uses the same mapping and fields as glass sashes, but adds to the
                        // ScreenSashs list.
                        jsonScreenSashs = new JsonScreenSashs(tmp.P1MM, tmp.P2MM, tmp.Count, VirtualCCHelper.GALSARENToCCSashPathWay(tmp._pathWayType), tmp.BarJoinType);
                        //将其放到窗型结构体中
                        BaseJsonFrame frame = null;
                        foreach (var t in CCBaseList)
                        {
                            if (t.Key == item.Value.OwnFrame)
                            {
                                frame = t.Value;
                            }
                        }

                        if (frame != null)
                        {
                            frame.ScreenSashs.Add(jsonScreenSashs);
                        }
                    }
                }
                if (item.Value is FoldLeaf)
                {
                    FoldLeaf tmp = item.Value as FoldLeaf;
                    if (tmp != null)
                    {
                        // LeftCount and RightCount are saved unchanged, and the open method is
                        // saved as a raw int.
                        jsonFoldLeaf = new JsonFoldLeaf(tmp.P1MM, tmp.P2MM, tmp.LeftCount, tmp.RightCount, (int)tmp.LeafOpenMethod, tmp.BarJoinType);
                        //将其放到窗型结构体中
                        BaseJsonFrame frame = null;
                        foreach (var t in CCBaseList)
                        {
                            if (t.Key == item.Value.OwnFrame)
                            {
                                frame = t.Value;
                            }
                        }

                        if (frame != null)
                        {
                            frame.FoldLeafs.Add(jsonFoldLeaf);
                        }
                    }
                }
            }
            #endregion 保存主体结构信息
            #region 保存
            // Each frame is serialized separately, so the file holds, for every frame, its
            // FrameType name and a nested JSON string of that frame.
            List<JsonFrameStruct> frameStructList = new List<JsonFrameStruct>();
            json_BaseFrameList.ForEach(baseJsonFrame =>
            {
                // JsonUtility.ToJson serializes the object passed in by its runtime class, so the
                // string keeps the fields of the derived frame class. The FrameType name stored
                // beside it lets a reader choose which class to parse that string into.
                JsonFrameStruct frameStruct = new JsonFrameStruct(baseJsonFrame.FrameType.ToString(), JsonUtility.ToJson(baseJsonFrame));
                frameStructList.Add(frameStruct);
            });

            // The container holds frames as strings and join bars as objects, so each frame's JSON
            // ends up escaped inside the outer JSON.
            JsonMobileCCData container = new JsonMobileCCData(frameStructList, joinBarList);
            string _jsonStr = JsonUtility.ToJson(container);
            // Logs the whole document, which grows with the number of frames and components.
            Debug.Log("Json Data: " + _jsonStr);
            // Encoding.UTF8.GetBytes writes no byte order mark.
            byte[] data = Encoding.UTF8.GetBytes(_jsonStr);
            // The parts are joined with no separator and no extension. A _path of "D:/save/" with
            // _fileName "w1" gives "D:/save/w1CCData", but a _path of "D:/save" gives
            // "D:/savew1CCData".
            string filePtah = _path + _fileName + "CCData";
            // FileMode.Create replaces an existing file's content or creates a new file. A missing
            // directory makes this constructor throw before the try, so no stream is left open.
            FileStream fs = new FileStream(filePtah, FileMode.Create);
            try
            {
                fs.Write(data, 0, data.Length);
            }
            finally
            {
                // fs is always set here, because the constructor either returned a stream or threw
                // before the try. Close runs even when Write throws.
                if (fs != null)
                {
                    fs.Close();
                }
            }
            #endregion 保存
        }
    }
}
