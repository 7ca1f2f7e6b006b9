/*
 * Turns stored window designs into frame commands by two routes. TransCCDataToCmd parses a saved
 * CC JSON file and writes each frame and its parts to a text file as numbered create and update
 * commands. LoadKJLData reads a parameter-model JSON and runs the matching commands at once,
 * inside a coroutine that spreads the work over several frames. On both routes, leaf and sash
 * updates name the create made just before them through TargetID, so each create is listed or run
 * before its update. The rest of the class dispatches a render request, syncs the data stores held
 * on VirtualCCHelper, captures the screen through captureCamera, starts the same load on a key
 * press, and replays undoList entries by id range. Paths, flags and shared data all live in static
 * fields of VirtualCCHelper and VirtualKJLHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using Newtonsoft.Json;
using strange.extensions.command.api;
using strange.extensions.context.api;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Views
{
    public partial class CCCenterView : View
    {
        /// <summary>
        /// 根据读取的cc数据转换为cmd数据
        /// </summary>
        private void TransCCDataToCmd()
        {
            // filePath stays null when type is 1 and no project category is set. The
            // concatenations below then treat null as an empty string, so the read path becomes
            // just "CCData" and the write path just "CCData1".
            string filePath = null;

            // Type 1 keeps its data in a subfolder per project category under LocalDBFolderPath,
            // and any other type reads straight from LocalDBFolderPath. JsonFileName ends the base
            // path in both cases, and the suffixes added later pick the actual file.
            if (VirtualCCHelper.type == 1)
            {
                if (VirtualCCHelper.currentProjectCategory != null)
                {
                    filePath = VirtualCCHelper.LocalDBFolderPath + VirtualCCHelper.currentProjectCategory.getSubDirName() +
                               "/" + VirtualCCHelper.JsonFileName;
                }
            }
            else
            {
                filePath = VirtualCCHelper.LocalDBFolderPath + VirtualCCHelper.JsonFileName;
            }

            // The input is the base path plus "CCData". The output written at the end is the same
            // base plus "CCData1", so this method reads one file and writes another.
            string path = filePath + "CCData";

            // The loop below reads mobileCCData.FrameList without a check, so the loaded text must
            // parse to an object whose FrameList is present.
            string jsonValue = VirtualCCHelper.LoadFile(path);

            Debug.Log("TransCCDataToCmd Value:" + jsonValue);

            // JsonUtility maps fields by name onto JsonMobileCCData, and fields missing from the
            // text keep their default values.
            JsonMobileCCData mobileCCData = JsonUtility.FromJson<JsonMobileCCData>(jsonValue);

            // The ArrayList holds the commands as plain objects in creation order, and the writer
            // casts each one back with as ICmd. The order matters because each update refers to
            // the create added just before it.
            ArrayList list = new ArrayList();

            // cmdID numbers every command in the output from 0 upward, across all frames. Each
            // command takes the next id, and each update's TargetID is cmdID - 1. For a first
            // frame with one mullion the ids are frame create 0, frame update 1 and bar 2.
            int cmdID = 0;

            // k indexes the whole FrameList, including entries that are not Normal and are
            // skipped. The child commands pass k as their owning frame, so a skipped entry still
            // uses up an index.
            for (int k = 0; k < mobileCCData.FrameList.Count; k++)
            {
                // Both sides are lowercased, so "NORMAL" or "normal" also match. Any other
                // typeName produces no commands at all.
                if (mobileCCData.FrameList[k].typeName.ToLower() == ("Normal".ToLower()))
                {
                    // Each frame's own details are a second JSON string inside its list entry,
                    // which is parsed separately into BaseJsonFrame.
                    BaseJsonFrame baseFrame =
                        JsonUtility.FromJson<BaseJsonFrame>(mobileCCData.FrameList[k].jsonData);

                    //添加框起始点
                    FrameParameter createFrameParameter =
                        new FrameParameter(baseFrame.p1, baseFrame.p2.x - baseFrame.p1.x,
                            baseFrame.p2.y - baseFrame.p1.y, FrameJoinType.Null, FrameJoinPos.Null,
                            Models.FrameType.Normal, DoorWindowType.Null, -1, -1);

                    // The frame keeps P1 unscaled and takes its width and height as P2 - P1. For
                    // P1 = (0, 0) and P2 = (1200, 1500) that gives 1200 by 1500. The child parts
                    // below are scaled by 0.001 instead.
                    ICmd CreateCmdFrame = new CreateCmd_Frame(cmdID++, createFrameParameter);

                    list.Add(CreateCmdFrame);

                    // The update carries PreData and CurrentData with identical values: zero wall
                    // height, Right and Down bar info modes, and the stored bar join type and
                    // points. Frame is left null, and only TargetID names the frame.
                    UIFrameParameter UpdateFrameParameter = new UIFrameParameter();

                    UpdateFrameParameter.type = Models.CommandType.Update_Frame;
                    UpdateFrameParameter.Frame = null;
                    UpdateFrameParameter.PreData.BarJonType = baseFrame.BarJoinType;
                    UpdateFrameParameter.PreData.WallHeightMM = 0;
                    UpdateFrameParameter.PreData.P1MM = baseFrame.p1;
                    UpdateFrameParameter.PreData.P2MM = baseFrame.p2;
                    UpdateFrameParameter.PreData.hBarInfoModeEnum = HBarInfoModeEnum.Right;
                    UpdateFrameParameter.PreData.vBarInfoModeEnum = VBarInfoModeEnum.Down;

                    UpdateFrameParameter.CurrentData.BarJonType = baseFrame.BarJoinType;
                    UpdateFrameParameter.CurrentData.WallHeightMM = 0;
                    UpdateFrameParameter.CurrentData.P1MM = baseFrame.p1;
                    UpdateFrameParameter.CurrentData.P2MM = baseFrame.p2;
                    UpdateFrameParameter.CurrentData.hBarInfoModeEnum = HBarInfoModeEnum.Right;
                    UpdateFrameParameter.CurrentData.vBarInfoModeEnum = VBarInfoModeEnum.Down;

                    // cmdID - 1 is the id just given to CreateCmdFrame, because nothing else was
                    // numbered in between.
                    UpdateFrameParameter.TargetID = cmdID - 1;

                    ICmd UpdateCmdFrame = new UpdateCmd_Frame(cmdID++, UpdateFrameParameter);

                    list.Add(UpdateCmdFrame);

                    //添加竖框

                    for (int i = 0; i < baseFrame.Mullions.Count; i++)
                    {
                        // Mullion ends are scaled by 0.001, the same factor as every child part
                        // below. For p1 = (600, 0) and p2 = (600, 1500) the scaled ends are (0.6,
                        // 0) and (0.6, 1.5), and the center is (0.6, 0.75).
                        Vector2 p11 = baseFrame.Mullions[i].p1 * 0.001f;
                        Vector2 p22 = baseFrame.Mullions[i].p2 * 0.001f;

                        //求取中心点
                        Vector2 p = (float) 0.5 * (p11 + p22);

                        // createCmdBar is set in exactly one of the two branches below, so each
                        // mullion adds exactly one bar command.
                        ICmd createCmdBar = null;

                        // A mullion counts as vertical when its scaled ends share x within
                        // FloatEpsilon. Every other mullion, a slanted one included, becomes a
                        // horizontal bar. In the example above the x difference is 0, so a
                        // Create_VBar command is made.
                        if (Math.Abs(p11.x - p22.x) < VirtualCCHelper.FloatEpsilon)
                        {
                            // Both points of the bar parameter are the center, and the owner is
                            // the frame index k. Bars get no update command, so each mullion uses
                            // a single id.
                            BarParameter createVBarParameter = new BarParameter(CommandType.Create_VBar, k, null, p,
                                p, BarPosition.Vertical);
                            createCmdBar = new CreateCmd_Bar(cmdID++, createVBarParameter);
                        }
                        //添加横框
                        else
                        {
                            BarParameter createHBarParameter = new BarParameter(CommandType.Create_HBar, k, null, p,
                                p, BarPosition.Horizental);
                            createCmdBar = new CreateCmd_Bar(cmdID++, createHBarParameter);
                        }

                        list.Add(createCmdBar);
                    }


                    //添加玻璃

                    for (int i = 0; i < baseFrame.Glasses.Count; i++)
                    {
                        // Glass, fly screen, leaf, sash and fold leaf centers all use this form:
                        // each end is scaled by 0.001, then the two are averaged. P1 = (0, 0) and
                        // P2 = (600, 1500) give (0.3, 0.75).
                        Vector2 p = 0.5f * (0.001f * baseFrame.Glasses[i].p1 +
                                            0.001f * baseFrame.Glasses[i].p2);

                        GlassParameter createGlassParameter =
                            new GlassParameter(CommandType.Create_Glass, k, null, p, p);
                        // Glass ids come from the shared counter. A frame with two mullions and
                        // one glass gives frame 0, update 1, bars 2 and 3, and glass 4. Glass and
                        // fly screens get only a create command.
                        ICmd createCmdGlass = new CreateCmd_Glass(cmdID++, createGlassParameter);
                        list.Add(createCmdGlass);
                    }

                    //添加纱窗

                    for (int i = 0; i < baseFrame.FlyScreens.Count; i++)
                    {
                        Vector2 p = 0.5f * (0.001f * baseFrame.FlyScreens[i].p1 +
                                            0.001f * baseFrame.FlyScreens[i].p2);

                        FlyScreenParameter createFlyScreenParameter =
                            new FlyScreenParameter(CommandType.Create_FlyScreen, k, null, p, p);

                        ICmd createCmdFlyScreen = new CreateCmd_FlyScreen(cmdID++, createFlyScreenParameter);

                        list.Add(createCmdFlyScreen);
                    }

                    //添加玻璃平开窗

                    for (int i = 0; i < baseFrame.Leaves.Count; i++)
                    {
                        Vector2 p = 0.5f * (0.001f * baseFrame.Leaves[i].p1 +
                                            0.001f * baseFrame.Leaves[i].p2);

                        // Each glass leaf gets a create and an update, so it advances cmdID by
                        // two.
                        LeafParameter createLeafParameter = new LeafParameter(CommandType.Create_GlassLeaf, k,
                            null, p, p);

                        ICmd createCmdGlassLeaf = new CreateCmd_GlassLeaf(cmdID++, createLeafParameter);

                        list.Add(createCmdGlassLeaf);

                        UIGlassLeafParameter UpdateLeafParameter = new UIGlassLeafParameter();

                        UpdateLeafParameter.type = Models.CommandType.Update_GlassLeaf;
                        UpdateLeafParameter.GlassLeaf = null;
                        UpdateLeafParameter.PreData._angle = 0;
                        // The stored open way passes through CCToGALSARENLeafOpenWay and the
                        // result is cast to LeafOpenWay, so the helper must return a valid value
                        // of that enum. The angle starts at 0 in both PreData and CurrentData.
                        UpdateLeafParameter.PreData._leafOpenWay = (LeafOpenWay) VirtualCCHelper
                            .CCToGALSARENLeafOpenWay(baseFrame.Leaves[i].openWay);
                        UpdateLeafParameter.PreData._frameJoinType = baseFrame.Leaves[i].barJoinType;

                        UpdateLeafParameter.CurrentData._angle = 0;
                        UpdateLeafParameter.CurrentData._leafOpenWay = (LeafOpenWay) VirtualCCHelper
                            .CCToGALSARENLeafOpenWay(baseFrame.Leaves[i].openWay);
                        UpdateLeafParameter.CurrentData._frameJoinType = baseFrame.Leaves[i].barJoinType;

                        // TargetID is the leaf create's id, because that create took the last
                        // cmdID.
                        UpdateLeafParameter.TargetID = cmdID - 1;

                        ICmd UpdateCmdGlassLeaf = new UpdateCmd_GlassLeaf(cmdID++, UpdateLeafParameter);

                        list.Add(UpdateCmdGlassLeaf);
                    }


                    //添加纱窗平开窗

                    for (int i = 0; i < baseFrame.ScreenLeaves.Count; i++)
                    {
                        Vector2 p = 0.5f * (0.001f * baseFrame.ScreenLeaves[i].p1 +
                                            0.001f * baseFrame.ScreenLeaves[i].p2);

                        LeafParameter createLeafParameter = new LeafParameter(CommandType.Create_ScreenLeaf, k,
                            null, p, p);

                        // Screen leaves reuse CreateCmd_GlassLeaf and UpdateCmd_GlassLeaf. Only
                        // the Create_ScreenLeaf type in the parameter tells them apart from glass
                        // leaves.
                        ICmd createCmdGlassLeaf = new CreateCmd_GlassLeaf(cmdID++, createLeafParameter);

                        list.Add(createCmdGlassLeaf);

                        UIGlassLeafParameter UpdateLeafParameter = new UIGlassLeafParameter();

                        UpdateLeafParameter.type = Models.CommandType.Update_GlassLeaf;
                        UpdateLeafParameter.GlassLeaf = null;
                        UpdateLeafParameter.PreData._angle = 0;
                        UpdateLeafParameter.PreData._leafOpenWay = (LeafOpenWay) VirtualCCHelper
                            .CCToGALSARENLeafOpenWay(baseFrame.ScreenLeaves[i].openWay);
                        UpdateLeafParameter.PreData._frameJoinType = baseFrame.ScreenLeaves[i].barJoinType;

                        UpdateLeafParameter.CurrentData._angle = 0;
                        UpdateLeafParameter.CurrentData._leafOpenWay = (LeafOpenWay) VirtualCCHelper
                            .CCToGALSARENLeafOpenWay(baseFrame.ScreenLeaves[i].openWay);
                        UpdateLeafParameter.CurrentData._frameJoinType = baseFrame.ScreenLeaves[i].barJoinType;

                        UpdateLeafParameter.TargetID = cmdID - 1;

                        ICmd UpdateCmdGlassLeaf = new UpdateCmd_GlassLeaf(cmdID++, UpdateLeafParameter);

                        list.Add(UpdateCmdGlassLeaf);
                    }

                    //添加双玻璃平开窗

                    for (int i = 0; i < baseFrame.DoubleLeaves.Count; i++)
                    {
                        Vector2 p = 0.5f * (0.001f * baseFrame.DoubleLeaves[i].p1 +
                                            0.001f * baseFrame.DoubleLeaves[i].p2);

                        DoubleLeafParameter createDoubleLeafParameter = new DoubleLeafParameter(
                            CommandType.Create_DoubleGlassLeaf, k,
                            null, p, p);

                        // Double glass leaves use CreateCmd_DoubleGlassLeaf and
                        // UpdateCmd_DoubleLeaf, each with its own id, so every double leaf
                        // advances cmdID by two.
                        ICmd createDoubleCmdLeaf = new CreateCmd_DoubleGlassLeaf(cmdID++, createDoubleLeafParameter);

                        list.Add(createDoubleCmdLeaf);

                        UIDoubleLeafParameter UpdateDoubleLeafParameter = new UIDoubleLeafParameter();

                        UpdateDoubleLeafParameter.type = CommandType.Update_DoubleLeaf;
                        UpdateDoubleLeafParameter.DoubleLeaf = null;
                        UpdateDoubleLeafParameter.PreData._angle = 0;

                        // openMethod is cast straight to LeafOpenMethod without a helper, so the
                        // stored integer has to match the enum's numeric values. Single leaves go
                        // through CCToGALSARENLeafOpenWay instead.
                        UpdateDoubleLeafParameter.PreData._leafOpenMethod =
                            (LeafOpenMethod) baseFrame.DoubleLeaves[i].openMethod;
                        UpdateDoubleLeafParameter.PreData._frameJoinType = baseFrame.DoubleLeaves[i].barJoinType;

                        UpdateDoubleLeafParameter.CurrentData._angle = 0;

                        UpdateDoubleLeafParameter.CurrentData._leafOpenMethod =
                            (LeafOpenMethod) baseFrame.DoubleLeaves[i].openMethod;
                        UpdateDoubleLeafParameter.CurrentData._frameJoinType = baseFrame.DoubleLeaves[i].barJoinType;

                        UpdateDoubleLeafParameter.TargetID = cmdID - 1;

                        ICmd UpdateCmdGlassLeaf = new UpdateCmd_DoubleLeaf(cmdID++, UpdateDoubleLeafParameter);

                        list.Add(UpdateCmdGlassLeaf);
                    }

                    //添加双纱窗平开窗

                    for (int i = 0; i < baseFrame.DoubleScreenLeaves.Count; i++)
                    {
                        Vector2 p = 0.5f * (0.001f * baseFrame.DoubleScreenLeaves[i].p1 +
                                            0.001f * baseFrame.DoubleScreenLeaves[i].p2);

                        DoubleLeafParameter createDoubleLeafParameter = new DoubleLeafParameter(
                            CommandType.Create_DoubleScreenLeaf, k, null, p, p);

                        // Double screen leaves share Update_DoubleLeaf and UpdateCmd_DoubleLeaf
                        // with double glass leaves. Only the create command and its
                        // Create_DoubleScreenLeaf type differ.
                        ICmd createDoubleCmdLeaf = new CreateCmd_DoubleScreenLeaf(cmdID++, createDoubleLeafParameter);

                        list.Add(createDoubleCmdLeaf);

                        UIDoubleLeafParameter UpdateDoubleLeafParameter = new UIDoubleLeafParameter();

                        UpdateDoubleLeafParameter.type = CommandType.Update_DoubleLeaf;
                        UpdateDoubleLeafParameter.DoubleLeaf = null;
                        UpdateDoubleLeafParameter.PreData._angle = 0;

                        UpdateDoubleLeafParameter.PreData._leafOpenMethod =
                            (LeafOpenMethod) baseFrame.DoubleScreenLeaves[i].openMethod;
                        UpdateDoubleLeafParameter.PreData._frameJoinType =
                            baseFrame.DoubleScreenLeaves[i].barJoinType;

                        UpdateDoubleLeafParameter.CurrentData._angle = 0;

                        UpdateDoubleLeafParameter.CurrentData._leafOpenMethod =
                            (LeafOpenMethod) baseFrame.DoubleScreenLeaves[i].openMethod;
                        UpdateDoubleLeafParameter.CurrentData._frameJoinType =
                            baseFrame.DoubleScreenLeaves[i].barJoinType;
                        UpdateDoubleLeafParameter.TargetID = cmdID - 1;

                        ICmd UpdateCmdGlassLeaf = new UpdateCmd_DoubleLeaf(cmdID++, UpdateDoubleLeafParameter);

                        list.Add(UpdateCmdGlassLeaf);
                    }

                    //添加推拉窗

                    for (int i = 0; i < baseFrame.Sashs.Count; i++)
                    {
                        Vector2 p = 0.5f * (0.001f * baseFrame.Sashs[i].p1 +
                                            0.001f * baseFrame.Sashs[i].p2);

                        SashParameter SashParameter = new SashParameter(CommandType.Create_GlassSashs,
                            k, null, p, p);

                        // Glass sashes and screen sashes are both created with CreateCmd_Sashs.
                        // The command type in SashParameter selects which kind is made.
                        ICmd create_ScreenSashParameter = new CreateCmd_Sashs(cmdID++, SashParameter);

                        list.Add(create_ScreenSashParameter);

                        UIBaseSashParameter UpdateBaseSashParameter = new UIBaseSashParameter();

                        UpdateBaseSashParameter.type = CommandType.Update_Sash;
                        UpdateBaseSashParameter.BaseSash = null;
                        // count comes straight from the stored sash. The path way string is
                        // openPath mapped through CCToGALSARENSashPathWay, and both PreData and
                        // CurrentData get the same value.
                        UpdateBaseSashParameter.PreData.count = baseFrame.Sashs[i].count;
                        UpdateBaseSashParameter.PreData.pathWayType =
                            VirtualCCHelper.CCToGALSARENSashPathWay(baseFrame.Sashs[i].openPath);
                        UpdateBaseSashParameter.PreData.frameJoinType = baseFrame.Sashs[i].barJoinType;
                        // leafOpenWay is fixed at InwardLeft for every sash, because the stored
                        // sash carries no open way.
                        UpdateBaseSashParameter.PreData.leafOpenWay = LeafOpenWay.InwardLeft;

                        UpdateBaseSashParameter.CurrentData.count = baseFrame.Sashs[i].count;
                        UpdateBaseSashParameter.CurrentData.pathWayType =
                            VirtualCCHelper.CCToGALSARENSashPathWay(baseFrame.Sashs[i].openPath);
                        UpdateBaseSashParameter.CurrentData.frameJoinType = baseFrame.Sashs[i].barJoinType;
                        UpdateBaseSashParameter.CurrentData.leafOpenWay = LeafOpenWay.InwardLeft;


                        // The sash update points back to its create with cmdID - 1, the same
                        // pairing used for frames and leaves.
                        UpdateBaseSashParameter.TargetID = cmdID - 1;

                        ICmd UpdateCmdBaseSashParameter =
                            new UpdateCmd_Sash(cmdID++, UpdateBaseSashParameter);

                        list.Add(UpdateCmdBaseSashParameter);
                    }

                    //添加纱窗推拉窗


                    for (int i = 0; i < baseFrame.ScreenSashs.Count; i++)
                    {
                        Vector2 p = 0.5f * (0.001f * baseFrame.ScreenSashs[i].p1 +
                                            0.001f * baseFrame.ScreenSashs[i].p2);

                        // Screen sashes differ from glass sashes only in the Create_ScreenSashs
                        // type. Their update is built the same way.
                        SashParameter create_ScreenSashParameter = new SashParameter(
                            CommandType.Create_ScreenSashs, k,
                            null, p, p);

                        ICmd create_ScreenSashCmd = new CreateCmd_Sashs(cmdID++, create_ScreenSashParameter);

                        list.Add(create_ScreenSashCmd);

                        UIBaseSashParameter UpdateBaseSashParameter = new UIBaseSashParameter();

                        UpdateBaseSashParameter.type = CommandType.Update_Sash;
                        UpdateBaseSashParameter.BaseSash = null;
                        UpdateBaseSashParameter.PreData.count = baseFrame.ScreenSashs[i].count;
                        UpdateBaseSashParameter.PreData.pathWayType =
                            VirtualCCHelper.CCToGALSARENSashPathWay(baseFrame.ScreenSashs[i].openPath);
                        UpdateBaseSashParameter.PreData.frameJoinType = baseFrame.ScreenSashs[i].barJoinType;
                        UpdateBaseSashParameter.PreData.leafOpenWay = LeafOpenWay.InwardLeft;

                        UpdateBaseSashParameter.CurrentData.count = baseFrame.ScreenSashs[i].count;
                        UpdateBaseSashParameter.CurrentData.pathWayType =
                            VirtualCCHelper.CCToGALSARENSashPathWay(baseFrame.ScreenSashs[i].openPath);
                        UpdateBaseSashParameter.CurrentData.frameJoinType = baseFrame.ScreenSashs[i].barJoinType;
                        UpdateBaseSashParameter.CurrentData.leafOpenWay = LeafOpenWay.InwardLeft;

                        UpdateBaseSashParameter.TargetID = cmdID - 1;

                        ICmd UpdateCmdBaseSashParameter =
                            new UpdateCmd_Sash(cmdID++, UpdateBaseSashParameter);

                        list.Add(UpdateCmdBaseSashParameter);
                    }

                    //添加折叠窗

                    for (int i = 0; i < baseFrame.FoldLeafs.Count; i++)
                    {
                        Vector2 p = 0.5f * (0.001f * baseFrame.FoldLeafs[i].p1 +
                                            0.001f * baseFrame.FoldLeafs[i].p2);
                        FoldLeafParameter createFoldLeafParameter =
                            new FoldLeafParameter(CommandType.Create_FoldLeaf, k, null,
                                p, p);

                        // Each fold leaf gets a create and an update, like the leaves above, so it
                        // advances cmdID by two.
                        var CreateFoldLeafCmd =
                            new CreateCmd_FoldLeaf(cmdID++, createFoldLeafParameter);

                        list.Add(CreateFoldLeafCmd);

                        UIFoldLeafParameter UpdateFoldLeafParameter = new UIFoldLeafParameter();

                        UpdateFoldLeafParameter.type = CommandType.Update_FoldLeaf;
                        UpdateFoldLeafParameter.FoldLeaf = null;
                        // Fold leaves keep separate left and right leaf counts and write
                        // existJointBar as false. openMethod is cast straight to LeafOpenMethod,
                        // as it is for double leaves.
                        UpdateFoldLeafParameter.PreData.leftCount =
                            baseFrame.FoldLeafs[i].leftCount;
                        UpdateFoldLeafParameter.PreData.rightCount =
                            baseFrame.FoldLeafs[i].rightCount;
                        UpdateFoldLeafParameter.PreData.existJointBar = false;
                        UpdateFoldLeafParameter.PreData.barJoinType =
                            baseFrame.FoldLeafs[i].barJoinType;
                        UpdateFoldLeafParameter.PreData.leafOpenMethod =
                            (LeafOpenMethod) baseFrame.FoldLeafs[i].openMethod;

                        UpdateFoldLeafParameter.CurrentData.leftCount =
                            baseFrame.FoldLeafs[i].leftCount;
                        UpdateFoldLeafParameter.CurrentData.rightCount =
                            baseFrame.FoldLeafs[i].rightCount;
                        UpdateFoldLeafParameter.CurrentData.existJointBar = false;
                        UpdateFoldLeafParameter.CurrentData.barJoinType =
                            baseFrame.FoldLeafs[i].barJoinType;
                        UpdateFoldLeafParameter.CurrentData.leafOpenMethod =
                            (LeafOpenMethod) baseFrame.FoldLeafs[i].openMethod;

                        UpdateFoldLeafParameter.TargetID = cmdID - 1;

                        ICmd UpdateCmdFoldLeaf = new UpdateCmd_FoldLeaf(cmdID++, UpdateFoldLeafParameter);

                        list.Add(UpdateCmdFoldLeaf);
                    }
                }
            }


            // The output goes next to the input, with "CCData1" appended to the same base path.
            string writePath = filePath + "CCData1";

            // FileMode.Create makes a new file or truncates an existing one, so each run replaces
            // the previous output.
            FileStream file = new FileStream(writePath, FileMode.Create);

            string value = string.Empty;

            // Each command becomes one line "id---text", built from GetCmdID and SaveToString.
            // Lines are joined with "\n" and nothing follows the last, so two commands give
            // "0---a\n1---b". An empty list writes an empty file.
            for (int i = 0; i < list.Count; i++)
            {
                value = value + (list[i] as ICmd).GetCmdID() + "---" + (list[i] as ICmd).SaveToString();
                if (i < list.Count - 1)
                {
                    value = value + "\n";
                }
            }
            // Encoding.UTF8.GetBytes gives plain UTF-8 bytes with no byte order mark in front.
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            file.Write(bytes, 0, bytes.Length);
            if (file != null)
            {
                file.Close();
            }

            Debug.Log("Save Trans");
        }


        /// <summary>
        /// Runs the load only while VirtualCCHelper.KJLData is set. The file at KJLDataPath is read
        /// as UTF-8 and deserialized into Root by Json.NET.
        /// </summary>
        public void LoadKJLData()
        {
            if (!VirtualCCHelper.KJLData) return;
            // The flag is cleared before the file is read, so a second call does nothing until
            // something sets the flag again, even if this load fails.
            VirtualCCHelper.KJLData = false;
            string path = VirtualCCHelper.KJLDataPath;
            var txt = new StreamReader(path, Encoding.UTF8).ReadToEnd();
            var m_data = JsonConvert.DeserializeObject<Root>(txt, new JsonSerializerSettings
            {
                StringEscapeHandling = StringEscapeHandling.EscapeNonAscii
            });
            // Only the last ParamModel entry is built. When the list is empty, LastOrDefault gives
            // null and that null is passed to the coroutine.
            var _model = m_data.ParamModel.LastOrDefault();
            // The build runs as a coroutine so it can pause between stages, which means this
            // method returns before the build is done.
            StartCoroutine(LoadKJLData(_model));
        }

        /// <summary>
        /// Builds every Normal submodel of one model by running create and update commands right
        /// away. Each Normal submodel pauses twice with yield return null, which spreads its stages
        /// over three frames. Ids come from a fixed formula per block rather than from a running
        /// counter as in TransCCDataToCmd.
        /// </summary>
        IEnumerator LoadKJLData(ParamModelItem _model)
        {
            // realtimeSinceStartup is in seconds and keeps counting across the frames this
            // coroutine waits, so the time logged at the end includes those waits.
            float startTime = Time.realtimeSinceStartup;
            ///////处理类型名：Normal////////


            var submodels = _model.SubModels.FindAll((item) => item.SubModelType.Contains("Normal"));

            // Contains is a substring test, so any type containing "Normal" counts. Each match
            // builds its own frame with ids starting at 0, so a second Normal submodel is numbered
            // the same way as the first.
            foreach (var sub_normal in submodels)
            {
                // Unlike the mullion points, P1 and the extent P2 - P1 are used here without the
                // 0.001 scale. The frame stands alone and is a FrameBEW, which the update below
                // sets.
                FrameParameter frameParameter = new FrameParameter(
                    (Vector2) sub_normal.SubModelP1,
                    (float) sub_normal.SubModelP2.x - (float) sub_normal.SubModelP1.x,
                    (float) sub_normal.SubModelP2.y - (float) sub_normal.SubModelP1.y,
                    FrameJoinType.Null, FrameJoinPos.Null, FrameType.BevelEdgeWindow, DoorWindowType.Null, -1);

                //////处理当前命令Cmd_CreateFrame
                UIFrameBEWParameter UpdateFrameBEWParameter;

                // f is one KJLFrameBEW per Normal submodel. The frame update, every mullion update
                // and every water bar update below set its BarJonType and pass it as both PreData
                // and CurrentData.
                KJLFrameBEW f = new KJLFrameBEW();
                // Find returns null when no parameter has that name, and reading ParamterValue
                // then throws. BarJoinType must therefore be present in both the pre list and the
                // current list.
                ParametersItem pre_param =
                    sub_normal.SubModelPreParams.Find((item) => item.ParamterName == "BarJoinType");
                ParametersItem currrent_param =
                    sub_normal.SubModelCurrentParams.Find((item) => item.ParamterName == "BarJoinType");

                // The pre value goes through KJLToGALSARENFrameBarJonType here. After PreData is
                // assigned, BarJonType is set again from the current value before CurrentData is
                // assigned.
                f.BarJonType =
                    VirtualKJLHelper.KJLToGALSARENFrameBarJonType((int) pre_param.ParamterValue);

                // barInfoModeEnum comes from the shared VirtualKJLHelper setting, not from the
                // file.
                f.barInfoModeEnum = VirtualKJLHelper.BarInfoModeEnum;

                f.p1 = sub_normal.SubModelP1;
                f.p2 = sub_normal.SubModelP2;
                // All part lists start empty, and nothing in this method adds to them.
                f.Bers = new List<Bar>();
                f.Glsses = new List<Glass>();
                f.FlyScreens = new List<FlyScreen>();
                f.GlassLeaves = new List<GlassLeaf>();
                f.DoubleGlassLeaves = new List<DoubleGlassLeaf>();
                f.DoubleScreenLeaves = new List<DoubleScreenLeaf>();
                f.BaseSashs = new List<BaseSash>();
                f.ScreenSashs = new List<BaseSash>();
                f.ScreenLeaves = new List<GlassLeaf>();
                f.FoldLeaves = new List<FoldLeaf>();
                f.WaterBars = new List<Bar>();
                f.hBarInfoModeEnum = HBarInfoModeEnum.Right;
                f.vBarInfoModeEnum = VBarInfoModeEnum.Down;

                //给当前命令Cmd_CreateFrame赋值参数
                CreateCmd_Frame create_NormalFrame =
                    new CreateCmd_Frame(0, frameParameter);

                //实时渲染出来的命令Cmd_UpdateFrame增加传递参数(PreData、CurrentData)
                UpdateFrameBEWParameter =
                    new UIFrameBEWParameter();
                UpdateFrameBEWParameter.type = CommandType.Update_FrameBEW;
                UpdateFrameBEWParameter.FrameBEW = null;
                UpdateFrameBEWParameter.PreData = f;

                f.BarJonType =
                    VirtualKJLHelper.KJLToGALSARENFrameBarJonType((int) currrent_param.ParamterValue);
                UpdateFrameBEWParameter.CurrentData = f;

                //给UpdateCmd_FrameBEW赋值参数
                UpdateCmd_FrameBEW update_NormalFrame =
                    new UpdateCmd_FrameBEW(1, UpdateFrameBEWParameter);

                // The frame create runs before its update, in the same order as their ids 0 and 1.
                // Both run through Execute directly, while the mullion blocks use
                // CommandBinder.ExecuteCommand.
                create_NormalFrame.Execute();
                update_NormalFrame.Execute();

                //处理类型名:Mullion joinType:Vertical 竖窗
                SubModelsItem item_subVertical;
                FrameParameter create_verticalFrameParameter;
                UIFrameBEWParameter UpdateFrameBEWParameter_vertical;
                float vx, vy;
                {
                    // Vertical mullions are the Mullion submodels whose BarJoinType parameter
                    // equals 27, and horizontal ones below use 26. A Mullion without that
                    // parameter makes Find return null, and the filter then throws.
                    var subVerticals = sub_normal.SubModels.FindAll((item) =>
                        item.SubModelType.Contains("Mullion") &&
                        item.SubModelParams.Find((x) => x.ParamterName == "BarJoinType").ParamterValue == 27);

                    for (int j = 0; j < subVerticals.Count; j++)
                    {
                        item_subVertical = subVerticals[j];
                        // Only P1 is used, scaled by 0.001, as the point of a frame with zero
                        // width and height. P2 of the mullion is not read. P1 = (600, 0) gives
                        // (0.6, 0).
                        vx = (float) item_subVertical.SubModelP1.x * 0.001f;
                        vy = (float) item_subVertical.SubModelP1.y * 0.001f;
                        create_verticalFrameParameter = new FrameParameter(new Vector2(vx, vy), 0, 0,
                            FrameJoinType.Null, FrameJoinPos.Null);

                        //////处理当前命令Cmd_CreateFrame
                        //给当前命令Cmd_CreateFrame赋值参数
                        CreateCmd_Frame create_verticalFrame =
                            new CreateCmd_Frame(3 * j + 2, create_verticalFrameParameter);

                        //实时渲染出来的命令Cmd_UpdateFrame增加传递参数(PreData、CurrentData)
                        UpdateFrameBEWParameter_vertical =
                            new UIFrameBEWParameter();
                        UpdateFrameBEWParameter_vertical.type = CommandType.Update_FrameBEW;
                        UpdateFrameBEWParameter_vertical.FrameBEW = null;

                        // BarJoinType.Vertical is cast to FrameBarJonType by its numeric value, so
                        // both enums must give that value the same meaning. The same f is set
                        // again for every mullion.
                        f.BarJonType = (FrameBarJonType) BarJoinType.Vertical;
                        UpdateFrameBEWParameter_vertical.PreData = f;

                        f.BarJonType = (FrameBarJonType) BarJoinType.Vertical;
                        UpdateFrameBEWParameter_vertical.CurrentData = f;


                        UpdateCmd_FrameBEW update_verticalFrame =
                            new UpdateCmd_FrameBEW(3 * j + 3, UpdateFrameBEWParameter_vertical);

                        //////处理当前命令Cmd_CreateBarFramejoinType
                        //给当前命令Cmd_CreateFrame赋值参数
                        BarParameter pragram_Vertical = new BarParameter(CommandType.Create_VBar,
                            3 * j + 2,
                            null, new Vector2(0, 0), new Vector2(0, 0), BarPosition.Vertical);

                        // Ids follow 3j + 2 for the frame and for the bar's owner, and 3j + 3 for
                        // the update and the bar. j = 0 gives 2 and 3, and j = 1 gives 5 and 6.
                        // The bar names its frame through that owner id, and both of its points
                        // are (0, 0).
                        CreateCmd_Bar create_bar_Vertical =
                            new CreateCmd_Bar(3 * j + 3, pragram_Vertical);

                        // The three commands run in order: the frame, then its update, then the
                        // bar that names the frame by owner id.
                        strange.extensions.command.impl.CommandBinder.ExecuteCommand(create_verticalFrame);

                        strange.extensions.command.impl.CommandBinder.ExecuteCommand(update_verticalFrame);

                        strange.extensions.command.impl.CommandBinder.ExecuteCommand(create_bar_Vertical);
                    }
                }


                //处理类型名:Mullion joinType:Horizental 横窗
                SubModelsItem item_subHorizental;
                FrameParameter create_horizentalFrameParameter;
                UIFrameBEWParameter UpdateFrameBEWParameter_horizental;
                float x1, y1;
                {
                    // Horizontal mullions are picked the same way, with a BarJoinType value of 26.
                    var subHorizentals = sub_normal.SubModels.FindAll((item) =>
                        item.SubModelType.Contains("Mullion") &&
                        item.SubModelParams.Find((x) => x.ParamterName == "BarJoinType").ParamterValue == 26);

                    for (int j = 0; j < subHorizentals.Count; j++)
                    {
                        item_subHorizental = subHorizentals[j];
                        x1 = (float) item_subHorizental.SubModelP1.x * 0.001f;
                        y1 = (float) item_subHorizental.SubModelP1.y * 0.001f;
                        create_horizentalFrameParameter =
                            new FrameParameter(new Vector2(x1, y1), 0, 0, FrameJoinType.Null,
                                FrameJoinPos.Null);

                        //////处理当前命令Cmd_CreateFrame
                        //给当前命令Cmd_CreateFrame赋值参数
                        CreateCmd_Frame create_horizentalFrame =
                            new CreateCmd_Frame(3 * j + 2, create_horizentalFrameParameter);

                        //实时渲染出来的命令Cmd_UpdateFrame增加传递参数(PreData、CurrentData)
                        UpdateFrameBEWParameter_horizental =
                            new UIFrameBEWParameter();
                        UpdateFrameBEWParameter_horizental.type = CommandType.Update_FrameBEW;
                        UpdateFrameBEWParameter_horizental.FrameBEW = null;

                        // f is switched to Horizental before this update is built.
                        f.BarJonType = (FrameBarJonType) BarJoinType.Horizental;
                        UpdateFrameBEWParameter_horizental.PreData = f;

                        f.BarJonType = (FrameBarJonType) BarJoinType.Horizental;
                        UpdateFrameBEWParameter_horizental.CurrentData = f;

                        UpdateCmd_FrameBEW update_verticalFrame =
                            new UpdateCmd_FrameBEW(3 * j + 3, UpdateFrameBEWParameter_horizental);

                        //////处理当前命令Cmd_CreateBarFramejoinType
                        //给当前命令Cmd_CreateFrame赋值参数
                        BarParameter pragram_horizental = new BarParameter(CommandType.Create_HBar,
                            3 * j + 2,
                            null, new Vector2(0.001325f, -0.0001f), new Vector2(0f, 0f),
                            BarPosition.Horizental);

                        // This block also numbers from 3j + 2 and 3j + 3, so j = 0 gives 2 and 3.
                        // The bar's first point is fixed at (0.001325, -0.0001) rather than (0,
                        // 0).
                        CreateCmd_Bar create_bar_horizental =
                            new CreateCmd_Bar(3 * j + 3, pragram_horizental);

                        // Frame, update and bar run through CommandBinder.ExecuteCommand in that
                        // order, as in the vertical block.
                        strange.extensions.command.impl.CommandBinder.ExecuteCommand(create_horizentalFrame);

                        strange.extensions.command.impl.CommandBinder.ExecuteCommand(update_verticalFrame);

                        strange.extensions.command.impl.CommandBinder.ExecuteCommand(create_bar_horizental);
                    }
                }


                //GlassDoubleCasement
                SubModelsItem item_GlassDoubleCasement;
                Vector2 GlassDoubleCasementCenter;
                {
                    var GlassDoubleCasements = sub_normal.SubModels.FindAll((item) =>
                        item.SubModelType.Contains("GlassDoubleCasement"));

                    for (int j = 0; j < GlassDoubleCasements.Count; j++)
                    {
                        {
                            item_GlassDoubleCasement = GlassDoubleCasements[j];
                            // The center is the midpoint of P1 and P2 in metres. For P1 = (100, 0)
                            // and P2 = (300, 200) it is (0.2, 0.1). The single casement, screen
                            // casement, glass, sash, fixed leaf and fly screen blocks below use the
                            // same formula.
                            GlassDoubleCasementCenter =
                                0.0005f *
                                ((Vector2) item_GlassDoubleCasement.SubModelP2 +
                                 (Vector2) item_GlassDoubleCasement.SubModelP1);
                        }
                        //创建实体
                        {
                            // This double leaf's parameter names the Normal frame's id 0 as its
                            // owner, its create command takes 4j + 5 and its update 4j + 6, whose
                            // TargetID is the create's id. The other blocks below pair their ids
                            // the same way.
                            DoubleLeafParameter pragram_glassDoubleCasement = new DoubleLeafParameter(
                                CommandType.Create_DoubleGlassLeaf, 0,
                                null, GlassDoubleCasementCenter, GlassDoubleCasementCenter);

                            CreateCmd_DoubleGlassLeaf create_DoubleGlassLeafCasement =
                                new CreateCmd_DoubleGlassLeaf(4 * j + 5, pragram_glassDoubleCasement);

                            //给UpdateCmd_DoubleLeaf赋值参数
                            UIDoubleLeafParameter UpdateDoubleGlassLeafParameter =
                                new UIDoubleLeafParameter();
                            UpdateDoubleGlassLeafParameter.type = CommandType.Update_DoubleLeaf;
                            UpdateDoubleGlassLeafParameter.DoubleLeaf = null;

                            //给UpdateCmd_DoubleLeaf赋值角度
                            UpdateDoubleGlassLeafParameter.PreData._angle = 0;
                            UpdateDoubleGlassLeafParameter.CurrentData._angle = 0;


                            //设置开窗方向
                            LeafOpenWay dirtoct = LeafOpenWay.HoldRight;

                            // DoubleCasementType selects the open way. 11 and 12 give HoldLeft and
                            // HoldRight, 13 and 14 OutLeft and OutRight, 15 InwardRight and 16
                            // InwardLeft. Any other value keeps the default HoldRight, and a
                            // missing parameter makes Find return null so reading its value
                            // throws.
                            switch ((int) item_GlassDoubleCasement.SubModelPreParams.Find((x) =>
                                x.ParamterName == ("DoubleCasementType")).ParamterValue)
                            {
                                case 11: //向左开窗
                                    dirtoct = LeafOpenWay.HoldLeft;
                                    break;
                                case 12: //向右开窗
                                    dirtoct = LeafOpenWay.HoldRight;
                                    break;
                                case 13: //向左向外开窗
                                    dirtoct = LeafOpenWay.OutLeft;
                                    break;
                                case 14: //向右向外开窗
                                    dirtoct = LeafOpenWay.OutRight;
                                    break;
                                case 15: //向左向内开窗
                                    dirtoct = LeafOpenWay.InwardRight;
                                    break;
                                case 16: //向右向内开窗
                                    dirtoct = LeafOpenWay.InwardLeft;
                                    break;
                            }

                            // Double leaves store an open method (inward or outward), while single
                            // leaves store the open way itself.
                            UpdateDoubleGlassLeafParameter.PreData._leafOpenMethod =
                                VirtualKJLHelper.KJLToGALSARENLeafOpenMethod(dirtoct);


                            //"1":上部对齐
                            //"2":中部对齐
                            //"3":下部对齐
                            FrameJoinType jointype = FrameJoinType.Null;
                            // VerticalAlign 1, 2 and 3 give Up, Middle and Down, and any other
                            // value leaves Null. This parameter must exist as well, or reading its
                            // value throws.
                            switch ((int) item_GlassDoubleCasement.SubModelPreParams.Find((x) =>
                                x.ParamterName == ("VerticalAlign")).ParamterValue)
                            {
                                case 1: //上部对齐
                                    jointype = FrameJoinType.Up;
                                    break;
                                case 2: //中部对齐
                                    jointype = FrameJoinType.Middle;
                                    break;
                                case 3: //下部对齐
                                    jointype = FrameJoinType.Down;
                                    break;
                            }


                            // FrameJoinType is cast to BarJoinType by numeric value, so the two
                            // enums must line up for Null, Up, Middle and Down.
                            UpdateDoubleGlassLeafParameter.PreData._frameJoinType = (BarJoinType) jointype;
                            // CurrentData takes PreData's value, so both carry the same open
                            // method, alignment and zero angle.
                            UpdateDoubleGlassLeafParameter.CurrentData =
                                UpdateDoubleGlassLeafParameter.PreData;
                            UpdateDoubleGlassLeafParameter.TargetID = 4 * j + 5;

                            //给UpdateCmd_DoubleLeaf赋值参数
                            UpdateCmd_DoubleLeaf UpdateCmdDoubleLeaf =
                                new UpdateCmd_DoubleLeaf(4 * j + 6, UpdateDoubleGlassLeafParameter);


                            // Each double leaf's create runs before its update, whose TargetID is
                            // 4j + 5.
                            create_DoubleGlassLeafCasement.Execute();
                            UpdateCmdDoubleLeaf.Execute();
                        }
                    }
                }

                //GlassSingleCasement
                SubModelsItem item_GlassSingleCasement;
                Vector2 GlassSingleCasementCenter;
                {
                    var GlassSingleCasements = sub_normal.SubModels.FindAll((item) =>
                        item.SubModelType.Contains("GlassSingleCasement"));

                    for (int j = 0; j < GlassSingleCasements.Count; j++)
                    {
                        {
                            item_GlassSingleCasement = GlassSingleCasements[j];
                            GlassSingleCasementCenter =
                                0.0005f *
                                ((Vector2) item_GlassSingleCasement.SubModelP2 +
                                 (Vector2) item_GlassSingleCasement.SubModelP1);
                        }
                        //创建实体
                        {
                            LeafParameter pragram_glassSingleCasement = new LeafParameter(
                                CommandType.Create_GlassLeaf, 0,
                                null, GlassSingleCasementCenter, GlassSingleCasementCenter);

                            // Single glass casements take 4j + 8 for the create and 4j + 9 for the
                            // update, so j = 1 gives 12 and 13.
                            CreateCmd_GlassLeaf create_GlassLeafCasement =
                                new CreateCmd_GlassLeaf(4 * j + 8, pragram_glassSingleCasement);

                            //给UpdateCmd_GlassLeaf赋值参数
                            UIGlassLeafParameter UpdateGlassLeafParameter = new UIGlassLeafParameter();
                            UpdateGlassLeafParameter.type = CommandType.Update_GlassLeaf;
                            UpdateGlassLeafParameter.GlassLeaf = null;

                            //给UpdateCmd_GlassLeaf赋值角度
                            UpdateGlassLeafParameter.PreData._angle = 0;
                            UpdateGlassLeafParameter.CurrentData._angle = 0;


                            //设置开窗方向
                            LeafOpenWay dirtoct = LeafOpenWay.HoldRight;

                            // SingleCasementType uses 5 to 10 in the same pattern as the double
                            // casement's 11 to 16. Any other value keeps HoldRight.
                            switch ((int) item_GlassSingleCasement.SubModelPreParams.Find((x) =>
                                x.ParamterName == ("SingleCasementType")).ParamterValue)
                            {
                                case 5: //向左开窗
                                    dirtoct = LeafOpenWay.HoldLeft;
                                    break;
                                case 6: //向右开窗
                                    dirtoct = LeafOpenWay.HoldRight;
                                    break;
                                case 7: //向左向外开窗
                                    dirtoct = LeafOpenWay.OutLeft;
                                    break;
                                case 8: //向右向外开窗
                                    dirtoct = LeafOpenWay.OutRight;
                                    break;
                                case 9: //向左向内开窗
                                    dirtoct = LeafOpenWay.InwardRight;
                                    break;
                                case 10: //向右向内开窗
                                    dirtoct = LeafOpenWay.InwardLeft;
                                    break;
                            }

                            // Single leaves go through KJLToGALSARENLeafOpenDirection and keep an
                            // open way, not an open method.
                            UpdateGlassLeafParameter.PreData._leafOpenWay =
                                VirtualKJLHelper.KJLToGALSARENLeafOpenDirection(dirtoct);


                            //"1":上部对齐
                            //"2":中部对齐
                            //"3":下部对齐
                            FrameJoinType jointype = FrameJoinType.Null;
                            switch ((int) item_GlassSingleCasement.SubModelPreParams.Find((x) =>
                                x.ParamterName == ("VerticalAlign")).ParamterValue)
                            {
                                case 1: //上部对齐
                                    jointype = FrameJoinType.Up;
                                    break;
                                case 2: //中部对齐
                                    jointype = FrameJoinType.Middle;
                                    break;
                                case 3: //下部对齐
                                    jointype = FrameJoinType.Down;
                                    break;
                            }


                            UpdateGlassLeafParameter.PreData._frameJoinType = (BarJoinType) jointype;
                            UpdateGlassLeafParameter.CurrentData =
                                UpdateGlassLeafParameter.PreData;
                            UpdateGlassLeafParameter.TargetID = 4 * j + 8;

                            //给UpdateCmd_GlassLeaf赋值参数
                            UpdateCmd_GlassLeaf updateCmdGlassLeaf =
                                new UpdateCmd_GlassLeaf(4 * j + 9, UpdateGlassLeafParameter);


                            create_GlassLeafCasement.Execute();
                            updateCmdGlassLeaf.Execute();
                        }
                    }
                }

                //ScreenDoubleCasement
                SubModelsItem item_ScreenDoubleCasement;
                Vector2 ScreenDoubleCasementCenter;
                {
                    var ScreenDoubleCasements = sub_normal.SubModels.FindAll((item) =>
                        item.SubModelType.Contains("ScreenDoubleCasement"));

                    for (int j = 0; j < ScreenDoubleCasements.Count; j++)
                    {
                        {
                            item_ScreenDoubleCasement = ScreenDoubleCasements[j];
                            ScreenDoubleCasementCenter =
                                0.0005f *
                                ((Vector2) item_ScreenDoubleCasement.SubModelP2 +
                                 (Vector2) item_ScreenDoubleCasement.SubModelP1);
                        }
                        //创建实体
                        {
                            DoubleLeafParameter pragram_ScreenDoubleCasement = new DoubleLeafParameter(
                                CommandType.Create_DoubleScreenLeaf, 0,
                                null, ScreenDoubleCasementCenter, ScreenDoubleCasementCenter);

                            // Screen double casements use ids 4j + 11 and 4j + 12, with
                            // Create_DoubleScreenLeaf and the shared UpdateCmd_DoubleLeaf.
                            CreateCmd_DoubleScreenLeaf create_DoubleScreenLeafCasement =
                                new CreateCmd_DoubleScreenLeaf(4 * j + 11, pragram_ScreenDoubleCasement);

                            //给UpdateCmd_DoubleLeaf赋值参数
                            UIDoubleLeafParameter UpdateDoubleScreenLeafParameter =
                                new UIDoubleLeafParameter();
                            UpdateDoubleScreenLeafParameter.type = CommandType.Update_DoubleLeaf;
                            UpdateDoubleScreenLeafParameter.DoubleLeaf = null;

                            //给UpdateCmd_DoubleLeaf赋值角度
                            UpdateDoubleScreenLeafParameter.PreData._angle = 0;
                            UpdateDoubleScreenLeafParameter.CurrentData._angle = 0;


                            //设置开窗方向
                            LeafOpenWay dirtoct = LeafOpenWay.HoldRight;

                            switch ((int) item_ScreenDoubleCasement.SubModelPreParams.Find((x) =>
                                x.ParamterName == ("DoubleCasementType")).ParamterValue)
                            {
                                case 11: //向左开窗
                                    dirtoct = LeafOpenWay.HoldLeft;
                                    break;
                                case 12: //向右开窗
                                    dirtoct = LeafOpenWay.HoldRight;
                                    break;
                                case 13: //向左向外开窗
                                    dirtoct = LeafOpenWay.OutLeft;
                                    break;
                                case 14: //向右向外开窗
                                    dirtoct = LeafOpenWay.OutRight;
                                    break;
                                case 15: //向左向内开窗
                                    dirtoct = LeafOpenWay.InwardRight;
                                    break;
                                case 16: //向右向内开窗
                                    dirtoct = LeafOpenWay.InwardLeft;
                                    break;
                            }

                            UpdateDoubleScreenLeafParameter.PreData._leafOpenMethod =
                                VirtualKJLHelper.KJLToGALSARENLeafOpenMethod(dirtoct);


                            //"1":上部对齐
                            //"2":中部对齐
                            //"3":下部对齐
                            FrameJoinType jointype = FrameJoinType.Null;
                            switch ((int) item_ScreenDoubleCasement.SubModelPreParams.Find((x) =>
                                x.ParamterName == ("VerticalAlign")).ParamterValue)
                            {
                                case 1: //上部对齐
                                    jointype = FrameJoinType.Up;
                                    break;
                                case 2: //中部对齐
                                    jointype = FrameJoinType.Middle;
                                    break;
                                case 3: //下部对齐
                                    jointype = FrameJoinType.Down;
                                    break;
                            }


                            UpdateDoubleScreenLeafParameter.PreData._frameJoinType = (BarJoinType) jointype;
                            UpdateDoubleScreenLeafParameter.CurrentData =
                                UpdateDoubleScreenLeafParameter.PreData;
                            UpdateDoubleScreenLeafParameter.TargetID = 4 * j + 11;

                            //给UpdateCmd_DoubleLeaf赋值参数
                            UpdateCmd_DoubleLeaf UpdateCmdDoubleLeaf =
                                new UpdateCmd_DoubleLeaf(4 * j + 12, UpdateDoubleScreenLeafParameter);


                            create_DoubleScreenLeafCasement.Execute();
                            UpdateCmdDoubleLeaf.Execute();
                        }
                    }
                }

                //ScreenSingleCasement
                SubModelsItem item_ScreenSingleCasement;
                Vector2 ScreenSingleCasementCenter;
                {
                    var ScreenSingleCasements = sub_normal.SubModels.FindAll((item) =>
                        item.SubModelType.Contains("ScreenSingleCasement"));

                    for (int j = 0; j < ScreenSingleCasements.Count; j++)
                    {
                        {
                            item_ScreenSingleCasement = ScreenSingleCasements[j];
                            ScreenSingleCasementCenter =
                                0.0005f *
                                ((Vector2) item_ScreenSingleCasement.SubModelP2 +
                                 (Vector2) item_ScreenSingleCasement.SubModelP1);
                        }
                        //创建实体
                        {
                            LeafParameter pragram_glassSingleCasement = new LeafParameter(
                                CommandType.Create_ScreenLeaf, 0,
                                null, ScreenSingleCasementCenter, ScreenSingleCasementCenter);

                            // Screen single casements use CreateCmd_GlassLeaf with type
                            // Create_ScreenLeaf, and take ids 4j + 14 and 4j + 15.
                            CreateCmd_GlassLeaf create_ScreenLeafCasement =
                                new CreateCmd_GlassLeaf(4 * j + 14, pragram_glassSingleCasement);

                            //给UpdateCmd_GlassLeaf赋值参数
                            UIGlassLeafParameter UpdateGlassLeafParameter = new UIGlassLeafParameter();
                            UpdateGlassLeafParameter.type = CommandType.Update_GlassLeaf;
                            UpdateGlassLeafParameter.GlassLeaf = null;

                            //给UpdateCmd_GlassLeaf赋值角度
                            UpdateGlassLeafParameter.PreData._angle = 0;
                            UpdateGlassLeafParameter.CurrentData._angle = 0;


                            //设置开窗方向
                            LeafOpenWay dirtoct = LeafOpenWay.HoldRight;

                            switch ((int) item_ScreenSingleCasement.SubModelPreParams.Find((x) =>
                                x.ParamterName == ("SingleCasementType")).ParamterValue)
                            {
                                case 5: //向左开窗
                                    dirtoct = LeafOpenWay.HoldLeft;
                                    break;
                                case 6: //向右开窗
                                    dirtoct = LeafOpenWay.HoldRight;
                                    break;
                                case 7: //向左向外开窗
                                    dirtoct = LeafOpenWay.OutLeft;
                                    break;
                                case 8: //向右向外开窗
                                    dirtoct = LeafOpenWay.OutRight;
                                    break;
                                case 9: //向左向内开窗
                                    dirtoct = LeafOpenWay.InwardRight;
                                    break;
                                case 10: //向右向内开窗
                                    dirtoct = LeafOpenWay.InwardLeft;
                                    break;
                            }

                            UpdateGlassLeafParameter.PreData._leafOpenWay =
                                VirtualKJLHelper.KJLToGALSARENLeafOpenDirection(dirtoct);


                            //"1":上部对齐
                            //"2":中部对齐
                            //"3":下部对齐
                            FrameJoinType jointype = FrameJoinType.Null;
                            switch ((int) item_ScreenSingleCasement.SubModelPreParams.Find((x) =>
                                x.ParamterName == ("VerticalAlign")).ParamterValue)
                            {
                                case 1: //上部对齐
                                    jointype = FrameJoinType.Up;
                                    break;
                                case 2: //中部对齐
                                    jointype = FrameJoinType.Middle;
                                    break;
                                case 3: //下部对齐
                                    jointype = FrameJoinType.Down;
                                    break;
                            }


                            UpdateGlassLeafParameter.PreData._frameJoinType = (BarJoinType) jointype;
                            UpdateGlassLeafParameter.CurrentData =
                                UpdateGlassLeafParameter.PreData;
                            UpdateGlassLeafParameter.TargetID = 4 * j + 14;

                            //给UpdateCmd_GlassLeaf赋值参数
                            UpdateCmd_GlassLeaf updateCmdGlassLeaf =
                                new UpdateCmd_GlassLeaf(4 * j + 15, UpdateGlassLeafParameter);


                            create_ScreenLeafCasement.Execute();
                            updateCmdGlassLeaf.Execute();
                        }
                    }
                }


                // yield return null hands control back to Unity until the next frame, so the
                // casements above and the glass and sash parts below are built in separate frames.
                yield return null;


                //Glass
                SubModelsItem item_Glass;
                Vector2 GlassCenter;
                {
                    //glass
                    var Glasss = sub_normal.SubModels.FindAll((item) => item.SubModelType.Contains("Glass")
                                                                        && !item.SubModelType.Contains(
                                                                            "GlassDoubleCasement")
                                                                        && !item.SubModelType.Contains(
                                                                            "GlassSingleCasement")
                                                                        && !item.SubModelType.Contains(
                                                                            "FixedGlassLeaf")
                                                                        && !item.SubModelType.Contains(
                                                                            "GlassSlidingSash"));

                    // Contains is a substring test. The four excluded types also contain "Glass",
                    // and each of them is built in its own block.
                    for (int j = 0; j < Glasss.Count; j++)
                    {
                        {
                            item_Glass = Glasss[j];
                            GlassCenter =
                                0.0005f *
                                ((Vector2) item_Glass.SubModelP2 + (Vector2) item_Glass.SubModelP1);
                        }
                        //创建实体
                        {
                            GlassParameter pragram_glass = new GlassParameter(
                                CommandType.Create_Glass, 0,
                                null, GlassCenter, GlassCenter);

                            // Glass panes get only a create command, with id 4j + 14 and frame id
                            // 0 as owner.
                            CreateCmd_Glass create_glass =
                                new CreateCmd_Glass(4 * j + 14, pragram_glass);

                            create_glass.Execute();
                        }
                    }
                }

                //BaseSash 对象：BaseSash 类型：2-GlassSlidingSash 
                SubModelsItem item_BaseSash;
                Vector2 BaseSashCenter;
                {
                    var BaseSashs = sub_normal.SubModels.FindAll((item) =>
                        item.SubModelType.Contains("GlassSlidingSash"));

                    for (int j = 0; j < BaseSashs.Count; j++)
                    {
                        {
                            item_BaseSash = BaseSashs[j];
                            BaseSashCenter =
                                0.0005f *
                                ((Vector2) item_BaseSash.SubModelP2 + (Vector2) item_BaseSash.SubModelP1);
                        }
                        //创建实体
                        {
                            // Glass sashes use 4j + 14 for the create and 4j + 15 for the update.
                            SashParameter pragram_BaseSash = new SashParameter(
                                CommandType.Create_GlassSashs, 0,
                                null, BaseSashCenter, BaseSashCenter);

                            CreateCmd_Sashs createBaseSash =
                                new CreateCmd_Sashs(4 * j + 14, pragram_BaseSash);
                            //给UpdateCmd_BaseSash赋值参数
                            UIBaseSashParameter UpdateBaseSashParameter = new UIBaseSashParameter();
                            UpdateBaseSashParameter.type = CommandType.Update_Sash;
                            UpdateBaseSashParameter.BaseSash = null;

                            //给UpdateCmd_BaseSash赋值参数count
                            UpdateBaseSashParameter.PreData.count = (int) item_BaseSash.SubModelPreParams
                                .Find((x) => x.ParamterName == ("DoorCount")).ParamterValue;

                            //"OpenPathWay":1    开启-路径
                            // "1":单推拉
                            // "2":双推拉
                            UIJoinPathWayType pathWay = UIJoinPathWayType.SingleSliding;

                            // OpenPathWay 1 gives SingleSliding and 2 gives DoubleSliding. Any
                            // other value keeps SingleSliding.
                            switch ((int) item_BaseSash.SubModelPreParams.Find(
                                (x) => x.ParamterName == ("OpenPathWay")).ParamterValue)
                            {
                                case 1: //单推拉
                                    pathWay = UIJoinPathWayType.SingleSliding;
                                    break;
                                case 2: //双推拉
                                    pathWay = UIJoinPathWayType.DoubleSliding;
                                    break;
                            }

                            //给UpdateCmd_BaseSash赋值参数OpenPathWay
                            // The name is no path code, so the sash lays out Count leaves by default.
                            UpdateBaseSashParameter.PreData.pathWayType = pathWay.ToString();

                            int UIFrameJoinValue = (int) item_BaseSash.SubModelPreParams
                                .Find((x) => x.ParamterName == ("VerticalAlign")).ParamterValue;

                            // Alignment here goes through VirtualCCHelper.KJLToUIFrameJoinType
                            // instead of the inline switch the casements use. The result is then
                            // cast to BarJoinType by numeric value.
                            FrameJoinType UIFrameJoin = VirtualCCHelper.KJLToUIFrameJoinType(UIFrameJoinValue);

                            UpdateBaseSashParameter.PreData.frameJoinType = (BarJoinType) UIFrameJoin;

                            // leafOpenWay is fixed at InwardLeft, as it is in TransCCDataToCmd.
                            UpdateBaseSashParameter.PreData.leafOpenWay = LeafOpenWay.InwardLeft;

                            // CurrentData takes PreData's value, so count, path way, alignment and
                            // open way are the same in both.
                            UpdateBaseSashParameter.CurrentData = UpdateBaseSashParameter.PreData;
                            UpdateBaseSashParameter.TargetID = 4 * j + 14;

                            ICmd UpdateCmdBaseSashParameter =
                                new UpdateCmd_Sash(4 * j + 15, UpdateBaseSashParameter);

                            // The create runs before the update, ids 4j + 14 then 4j + 15.
                            createBaseSash.Execute();
                            UpdateCmdBaseSashParameter.Execute();
                        }
                    }
                }


                //纱窗推拉窗 对象：ScreenSash 类型：3-ScreenSlidingSash 
                SubModelsItem item_ScreenSash;
                Vector2 ScreenSashCenter;
                {
                    var ScreenSashs =
                        sub_normal.SubModels.FindAll((item) => item.SubModelType.Contains("ScreenSlidingSash"));

                    for (int j = 0; j < ScreenSashs.Count; j++)
                    {
                        {
                            item_ScreenSash = ScreenSashs[j];
                            ScreenSashCenter =
                                0.0005f *
                                ((Vector2) item_ScreenSash.SubModelP2 + (Vector2) item_ScreenSash.SubModelP1);
                        }
                        //创建实体
                        {
                            // Screen sashes use 4j + 17 and 4j + 18.
                            SashParameter prarameter_ScreenSash = new SashParameter(
                                CommandType.Create_ScreenSashs, 0,
                                null, ScreenSashCenter, ScreenSashCenter);

                            CreateCmd_Sashs createScreenSash =
                                new CreateCmd_Sashs(4 * j + 17, prarameter_ScreenSash);
                            //给UpdateCmd_BaseSash赋值参数
                            UIBaseSashParameter UpdateScreenSashParameter = new UIBaseSashParameter();
                            UpdateScreenSashParameter.type = CommandType.Update_Sash;
                            UpdateScreenSashParameter.BaseSash = null;

                            //给UpdateCmd_BaseSash赋值参数count
                            UpdateScreenSashParameter.PreData.count = (int) item_ScreenSash.SubModelPreParams
                                .Find((x) => x.ParamterName == ("DoorCount")).ParamterValue;

                            //"OpenPathWay":1    开启-路径
                            // "1":单推拉
                            // "2":双推拉
                            UIJoinPathWayType pathWay = UIJoinPathWayType.SingleSliding;

                            // Screen sashes read DoorCount, OpenPathWay and VerticalAlign the same
                            // way glass sashes do, and each of the three must be present.
                            switch ((int) item_ScreenSash.SubModelPreParams.Find(
                                (x) => x.ParamterName == ("OpenPathWay")).ParamterValue)
                            {
                                case 1: //单推拉
                                    pathWay = UIJoinPathWayType.SingleSliding;
                                    break;
                                case 2: //双推拉
                                    pathWay = UIJoinPathWayType.DoubleSliding;
                                    break;
                            }

                            //给UpdateCmd_BaseSash赋值参数OpenPathWay
                            // The name is no path code, so the sash lays out Count leaves by default.
                            UpdateScreenSashParameter.PreData.pathWayType = pathWay.ToString();

                            int UIFrameJoinValue = (int) item_ScreenSash.SubModelPreParams
                                .Find((x) => x.ParamterName == ("VerticalAlign")).ParamterValue;

                            FrameJoinType UIFrameJoin = VirtualCCHelper.KJLToUIFrameJoinType(UIFrameJoinValue);

                            UpdateScreenSashParameter.PreData.frameJoinType = (BarJoinType) UIFrameJoin;

                            UpdateScreenSashParameter.PreData.leafOpenWay = LeafOpenWay.InwardLeft;

                            UpdateScreenSashParameter.CurrentData = UpdateScreenSashParameter.PreData;
                            UpdateScreenSashParameter.TargetID = 4 * j + 17;

                            ICmd UpdateCmdBaseSashParameter =
                                new UpdateCmd_Sash(4 * j + 18, UpdateScreenSashParameter);

                            createScreenSash.Execute();
                            UpdateCmdBaseSashParameter.Execute();
                        }
                    }
                }


                //FixedGlassLeaf
                SubModelsItem item_FixedGlassLeaf;
                Vector2 FixedGlassLeafCenter;
                {
                    // Fixed leaves are created as glass leaves of type Create_GlassLeaf and get no
                    // update command here.
                    var FixedGlassLeafs = sub_normal.SubModels.FindAll((item) =>
                        item.SubModelType.Contains("FixedGlassLeaf"));
                    for (int j = 0; j < FixedGlassLeafs.Count; j++)
                    {
                        {
                            // IsAddScreen is unboxed with (bool), so the parameter must exist and
                            // hold a boolean.
                            item_FixedGlassLeaf = FixedGlassLeafs[j];
                            FixedGlassLeafCenter =
                                0.0005f *
                                ((Vector2) item_FixedGlassLeaf.SubModelP2 + (Vector2) item_FixedGlassLeaf.SubModelP1);

                            //添加纱窗
                            if ((bool) item_FixedGlassLeaf.SubModelPreParams
                                .Find((x) => x.ParamterName == ("IsAddScreen")).ParamterValue)
                            {
                                // The fly screen is created only when IsAddScreen is true. It is
                                // created before the leaf and uses the same id 4j + 20 as the leaf
                                // below.
                                FlyScreenParameter pragram_FixedGlassLeaf = new FlyScreenParameter(
                                    CommandType.Create_FlyScreen, 0,
                                    null, FixedGlassLeafCenter, FixedGlassLeafCenter);

                                CreateCmd_FlyScreen createregister =
                                    new CreateCmd_FlyScreen(4 * j + 20, pragram_FixedGlassLeaf);
                                createregister.Execute();
                            }
                        }
                        //创建实体
                        {
                            LeafParameter pragram_FixedGlassLeaf = new LeafParameter(
                                CommandType.Create_GlassLeaf, 0,
                                null, FixedGlassLeafCenter, FixedGlassLeafCenter);

                            // The leaf is created whether or not the fly screen was, with the same
                            // id 4j + 20.
                            CreateCmd_GlassLeaf createGlassLeaf =
                                new CreateCmd_GlassLeaf(4 * j + 20, pragram_FixedGlassLeaf);

                            createGlassLeaf.Execute();
                        }
                    }
                }


                // A second pause moves the water bars and fly screens to a later frame.
                yield return null;

                //WaterBar
                SubModelsItem itemMWaterBar;
                Vector2 MWaterBarCenter;
                {
                    //檻水条
                    var MWaterBars =
                        sub_normal.SubModels.FindAll((item) => item.SubModelType.Contains("WaterBar"));


                    // Each WaterBar submodel carries its own Mullion children. They are split into
                    // a vertical set (value 27) and a horizontal set (value 26), as for the main
                    // frame.
                    for (int j = 0; j < MWaterBars.Count; j++)
                    {
                        itemMWaterBar = MWaterBars[j];

                        ///////处理类型名：Mullion joinType:Vertical 竖窗
                        SubModelsItem submodel_WaterBarV;
                        FrameParameter create_WaterBarVParameter;
                        UIFrameBEWParameter update_WaterBarVParameter;
                        float iv, jv;
                        {
                            var subMWaterBarVs = itemMWaterBar.SubModels.FindAll((item) =>
                                item.SubModelType.Contains("Mullion") &&
                                item.SubModelParams.Find((x) => x.ParamterName == "BarJoinType").ParamterValue ==
                                27);

                            for (int k = 0; k < subMWaterBarVs.Count; k++)
                            {
                                submodel_WaterBarV = subMWaterBarVs[k];
                                iv = (float) submodel_WaterBarV.SubModelP1.x * 0.001f;
                                jv = (float) submodel_WaterBarV.SubModelP1.y * 0.001f;
                                create_WaterBarVParameter = new FrameParameter(new Vector2(iv, jv), 0, 0,
                                    FrameJoinType.Null, FrameJoinPos.Null);

                                //////处理当前命令Cmd_CreateFrame
                                //给当前命令Cmd_CreateFrame赋值参数
                                CreateCmd_Frame create_WaterBarVFrame = new CreateCmd_Frame((10 * j + 20) * (3 * k + 2),
                                    create_WaterBarVParameter);

                                //实时渲染出来的命令Cmd_UpdateFrame增加传递参数(PreData、CurrentData)
                                update_WaterBarVParameter = new UIFrameBEWParameter();
                                update_WaterBarVParameter.type = CommandType.Update_FrameBEW;
                                update_WaterBarVParameter.FrameBEW = null;

                                // Water bar mullions set f to Width for vertical and Height for
                                // horizontal, where the main frame's mullions use Vertical and
                                // Horizental.
                                f.BarJonType = FrameBarJonType.Width; //竖方向划分：横边
                                update_WaterBarVParameter.PreData = f;

                                f.BarJonType = FrameBarJonType.Width; //竖方向划分：横边
                                update_WaterBarVParameter.CurrentData = f;

                                UpdateCmd_FrameBEW update_WaterBarVFrame = new UpdateCmd_FrameBEW(
                                    (10 * j + 20) * (3 * k + 3), update_WaterBarVParameter);

                                //////处理当前命令Cmd_CreateBarFramejoinType
                                //给当前命令Cmd_CreateFrame赋值参数
                                BarParameter pragram_WaterBarV = new BarParameter(CommandType.Create_VBar,
                                    (10 * j + 20) * (3 * k + 2),
                                    null, new Vector2(0, 0), new Vector2(0, 0), BarPosition.Vertical);

                                // Vertical water bar ids are 10j + 20 multiplied by 3k + 2 and by
                                // 3k + 3. j = 0, k = 0 gives 40 and 60; j = 0, k = 1 gives 100 and
                                // 120; j = 1, k = 0 gives 60 and 90.
                                CreateCmd_Bar create_barWaterBarV =
                                    new CreateCmd_Bar((10 * j + 20) * (3 * k + 3),
                                        pragram_WaterBarV);

                                // As with the main mullions, frame, update and bar run through
                                // CommandBinder.ExecuteCommand in that order.
                                strange.extensions.command.impl.CommandBinder.ExecuteCommand(
                                    create_WaterBarVFrame);

                                strange.extensions.command.impl.CommandBinder.ExecuteCommand(
                                    update_WaterBarVFrame);

                                strange.extensions.command.impl.CommandBinder.ExecuteCommand(
                                    create_barWaterBarV);
                            }
                        }


                        ///////处理类型名：Mullion joinType:Horizental 横窗HWaterBar
                        SubModelsItem submodel_WaterBarH;
                        FrameParameter create_WaterBarHParameter;
                        UIFrameBEWParameter update_WaterBarHParameter;
                        float x1H, y1H;
                        {
                            var subMWaterBarHs = itemMWaterBar.SubModels.FindAll((item) =>
                                item.SubModelType.Contains("Mullion") &&
                                item.SubModelParams.Find((x) => x.ParamterName == "BarJoinType").ParamterValue ==
                                26);

                            for (int k = 0; k < subMWaterBarHs.Count; k++)
                            {
                                submodel_WaterBarH = subMWaterBarHs[k];
                                x1H = (float) submodel_WaterBarH.SubModelP1.x * 0.001f;
                                y1H = (float) submodel_WaterBarH.SubModelP1.y * 0.001f;
                                create_WaterBarHParameter = new FrameParameter(new Vector2(x1H, y1H), 0, 0,
                                    FrameJoinType.Null, FrameJoinPos.Null);

                                //////处理当前命令Cmd_CreateFrame
                                //给当前命令Cmd_CreateFrame赋值参数
                                CreateCmd_Frame create_WaterBarHFrame =
                                    new CreateCmd_Frame((10 * j + 10) * (3 * k + 2),
                                        create_WaterBarHParameter);

                                //实时渲染出来的命令Cmd_UpdateFrame增加传递参数(PreData、CurrentData)
                                update_WaterBarHParameter = new UIFrameBEWParameter();
                                update_WaterBarHParameter.type = CommandType.Update_FrameBEW;
                                update_WaterBarHParameter.FrameBEW = null;

                                f.BarJonType = FrameBarJonType.Height; //横方向划分：横边
                                update_WaterBarHParameter.PreData = f;

                                f.BarJonType = FrameBarJonType.Height; //横方向划分：横边
                                update_WaterBarHParameter.CurrentData = f;
                                UpdateCmd_FrameBEW update_WaterBarHFrame =
                                    new UpdateCmd_FrameBEW((10 * j + 10) * (3 * k + 3),
                                        update_WaterBarHParameter);

                                //////处理当前命令Cmd_CreateBarFramejoinType
                                //给当前命令Cmd_CreateFrame赋值参数
                                BarParameter pragram_WaterBarH = new BarParameter(CommandType.Create_HBar,
                                    (10 * j + 10) * (3 * k + 2),
                                    null, new Vector2(0.001325f, -0.0001f), new Vector2(0f, 0f),
                                    BarPosition.Horizental);

                                // Horizontal water bar ids use 10j + 10 in place of 10j + 20. j =
                                // 0, k = 0 gives 20 and 30, and j = 1, k = 0 gives 40 and 60. The
                                // bar's first point is the same fixed (0.001325, -0.0001) used for
                                // horizontal mullions.
                                CreateCmd_Bar create_barWaterBarH =
                                    new CreateCmd_Bar((10 * j + 10) * (3 * k + 3),
                                        pragram_WaterBarH);

                                strange.extensions.command.impl.CommandBinder.ExecuteCommand(
                                    create_WaterBarHFrame);

                                strange.extensions.command.impl.CommandBinder.ExecuteCommand(
                                    update_WaterBarHFrame);

                                strange.extensions.command.impl.CommandBinder.ExecuteCommand(
                                    create_barWaterBarH);
                            }
                        }
                    }
                }

                //FlyScreen
                SubModelsItem item_FlyScreen;
                Vector2 FlyScreenCenter;
                {
                    // Any submodel whose type contains "FlyScreen" matches. These are separate
                    // from the screens made for fixed leaves above.
                    var FlyScreens =
                        sub_normal.SubModels.FindAll((item) => item.SubModelType.Contains("FlyScreen"));

                    for (int j = 0; j < FlyScreens.Count; j++)
                    {
                        {
                            item_FlyScreen = FlyScreens[j];
                            FlyScreenCenter =
                                0.0005f *
                                ((Vector2) item_FlyScreen.SubModelP2 + (Vector2) item_FlyScreen.SubModelP1);
                        }
                        //创建实体
                        {
                            // 0 * j makes the id 64 for every fly screen, whatever j is.
                            FlyScreenParameter pragram_glass = new FlyScreenParameter(
                                CommandType.Create_FlyScreen, 0,
                                null, FlyScreenCenter, FlyScreenCenter);

                            CreateCmd_FlyScreen create_FlyScreen =
                                new CreateCmd_FlyScreen(0 * j + 64, pragram_glass);

                            create_FlyScreen.Execute();
                        }
                    }
                }
            }

            // Elapsed seconds times 1000 gives milliseconds, so 0.25 s logs as 250.
            float endTime = Time.realtimeSinceStartup;
            Debug.Log("一共使用" + (endTime - startTime) * 1000 + "ms");
        }

        /// <summary>
        /// Rendering is requested through CmdSignal. The work is done by whatever handles
        /// RenderSolraTro.
        /// </summary>
        public void DoRender()
        {
            CmdSignal.Dispatch(CmdType.RenderSolraTro);
        }


        /// <summary>
        /// Syncs each VirtualCCHelper store that has been created, in a fixed order: user, order,
        /// map, factory maps, product category, project category. A null store is skipped and the
        /// rest still sync.
        /// </summary>
        private void SyncLocalData()
        {
            if (VirtualCCHelper.UserDB != null)
            {
                VirtualCCHelper.UserDB.SyncUserDB();
            }

            if (VirtualCCHelper.OrderDB != null)
            {
                VirtualCCHelper.OrderDB.SyncGALSARENOrderDB();
            }

            if (VirtualCCHelper.MapDB != null)
            {
                VirtualCCHelper.MapDB.SyncGALSARENMapDB();
            }

            if (VirtualCCHelper.FactoryMaps != null)
            {
                VirtualCCHelper.FactoryMaps.SyncFactoryMaps();
            }

            if (VirtualCCHelper.ProductCategoryInfoData != null)
            {
                VirtualCCHelper.ProductCategoryInfoData.SyncProductCategory();
            }

            if (VirtualCCHelper.ProjectCategoryInfoData != null)
            {
                VirtualCCHelper.ProjectCategoryInfoData.SyncProjectCategory();
            }
        }


        /// <summary>
        /// Renders captureCamera once into an off-screen texture the size of the screen, copies
        /// that into a new Texture2D and returns it trimmed by ClipBlank. The temporary render
        /// texture is destroyed here.
        /// </summary>
        public Texture2D GetCapture()
        {
            // SetCamera and ResetGameObject run first, so the camera and the root group are in
            // place before the single render.
            SetCamera();

            ResetGameObject(VirtualCCHelper.RootGroupObject);

            Camera camera = this.captureCamera;

            Rect Area = new Rect(0, 0, Screen.width ,Screen.height);

            // The third argument is the depth buffer size in bits. The colour format is the
            // RenderTexture default.
            var render = new RenderTexture((int) Area.width, (int) Area.height, 32);
            camera.targetTexture = render;

            camera.Render();

            // ReadPixels copies from RenderTexture.active, so the render texture has to be made
            // active before the copy.
            RenderTexture.active = render;

            var image = new Texture2D((int) Area.width, (int) Area.height, TextureFormat.RGBA32, false);
            // Area starts at (0, 0) and covers the whole texture, and the pixels land at (0, 0) of
            // image. Apply then uploads the changed pixels to the GPU.
            image.ReadPixels(Area, 0, 0);
            image.Apply();

            // Both are reset so the camera draws to the screen again and later reads no longer use
            // this texture.
            camera.targetTexture = null;
            RenderTexture.active = null;

            // Only the temporary render texture is destroyed. image survives and is handed to
            // ClipBlank.
            Destroy(render);


            return VirtualCCHelper.ClipBlank(image);
        }

        /// <summary>
        /// Runs every frame. On the frame T is pressed it reads a fixed local JSON file and starts
        /// the same coroutine as LoadKJLData, without checking or clearing the KJLData flag.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.T))
            {
                string path = "C:\\4.json";
                var txt = new StreamReader(path, Encoding.UTF8).ReadToEnd();
                var m_data = JsonConvert.DeserializeObject<Root>(txt, new JsonSerializerSettings
                {
                    StringEscapeHandling = StringEscapeHandling.EscapeNonAscii
                });
                // As in LoadKJLData, only the last ParamModel entry is built, and an empty list
                // passes null on.
                var _model = m_data.ParamModel.LastOrDefault();
                StartCoroutine(LoadKJLData(_model));
            }
        }



        /// <summary>
        /// Runs the command at index x of undoList depending on its id. Ids 100 to 199 run only
        /// when the relation checks below pass. Ids 500 to 599 run and then refresh the frame
        /// through UpdateFrame. Any other id does nothing.
        /// </summary>
        private void ctn(int x)
        {
            // undoList[x] must hold an ICmd, otherwise as gives null and GetCmdID throws.
            ICmd command = undoList[x] as ICmd;
            int id = command.GetCmdID();
            if (id >= 100 && id < 200)
            {
                // cids are the ids GetContionReleationID returns for x's tree, and ctrlcids are
                // all keys of ReleationMap. The list index x itself is compared against those
                // keys.
                var cids = VirtualCCHelper.GetContionReleationID(VirtualCCHelper.GetBoTree(x));
                var ctrlcids = VirtualCCHelper.ReleationMap.Select((item) => { return item.Key; })
                    .ToList();
                // With no related ids, the command runs only if x is not a key of ReleationMap.
                if (cids == null && !ctrlcids.Contains(x))
                {
                    command.Execute();
                }

                //条件删除执行
                if (cids != null && cids.All(ctrlcids.Contains) && !ctrlcids.Contains(x))
                {
                    // With related ids, every one of them must be a key of ReleationMap and x must
                    // not be. All returns true for an empty list, so an empty cids also runs the
                    // command when x is not a key. The two conditions exclude each other, so the
                    // command runs at most once.
                    command.Execute();
                }
            }
            else if (id >= 500 && id < 600)
            {
                command.Execute();
                // The frame is refreshed from the CC base the command returns once it has
                // executed.
                UpdateFrame(command.GetCCBase());
            }
        }
    }
}
