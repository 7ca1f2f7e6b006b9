/*
 * Turns editing requests into recorded commands for the drawing scene and keeps frames and their
 * attached parts in place after a frame resizes. Init connects the view to shared state in
 * VirtualCCHelper: the capture camera, the bar material, the undo and redo lists, and a reference
 * back to this view, so it has to run before any request arrives. DoCommandCtr checks whether the
 * open map may be edited, then routes undo, redo, delete, update or create requests. UpdateCC
 * builds one command per update type, executes it and records it. UpdateFrame then measures how
 * far the edited frame grew and passes that growth through the UpdateChild methods to the bars and
 * frames attached on each side, recursing through nested frames.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using Assets.Scripts.Server;
using Assets.Scripts.Util;
using DG.Tweening;
using Newtonsoft.Json;
using strange.extensions.signal.impl;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Scripts.Views
{
   public partial class CCCenterView : strange.extensions.mediation.impl.View
    {
        /**
       * 截屏的摄像机
       */
        private GameObject captureCameraObject;
        /// <summary>
        /// Camera component read from captureCameraObject in Init; both stay null until Init has
        /// run.
        /// </summary>
        private Camera captureCamera;
        /*
         * 添加描点材质
         */
        private Material barMaterial;
        private OssApi ossApi;
        private MtaManager mtaManager;
        /*
         * 存储每个行为命令
         */
        private ArrayList undoList;
        /// <summary>
        /// After Init this refers to the same list object as VirtualCCHelper.redoList, so clearing
        /// it here also clears the helper's list; UpdateCC empties it after every recorded update.
        /// </summary>
        private ArrayList redoList;

        /// <summary>
        /// Label prefabs loaded once in Init by Resources path; each is null if no asset exists at
        /// its path.
        /// </summary>
        private UnityEngine.Object _hInfoLabelPrefab;
        private UnityEngine.Object _vInfoLabelPrefab;
        private UnityEngine.Object _hUpInfoLabelPrefab;
        private UnityEngine.Object _hDownInfoLabelPrefab;
        private UnityEngine.Object _vRightInfoLabelPrefab;
        private UnityEngine.Object _vLeftInfoLabelPrefab;
        private UnityEngine.Object _archUpInfoLabelPrefab;

        /// <summary>
        /// Created in Init, not at construction, so dispatching or adding listeners before Init
        /// meets a null field; DoCommandCtr reports blocked edits through InfoSignal.
        /// </summary>
        public Signal<string> SignalMessage;
        public Signal<string> InfoSignal;

        public Signal<CmdType> CmdSignal;

        private QRGenerate qRGenerate;

        private DrawPictureParameter drawPictureParameter;

        /// <summary>
        /// Static, so the count is shared by every instance and is not reset by Init. UpdateCC
        /// hands its value to each new update command and then adds one, so with the default of 0
        /// the first command built there gets 0.
        /// </summary>
        public static int current;

        /// <summary>
        /// Unlike the three signals set in Init, this one exists as soon as the view is
        /// constructed.
        /// </summary>
        public Signal FinishUndoSignal = new Signal();

        // Use this for initialization
        internal void Init()
        {
            SignalMessage = new Signal<string>();
            InfoSignal = new Signal<string>();
            CmdSignal = new Signal<CmdType>();

            // The camera object comes from the helper, so the helper must have it set before Init;
            // GetComponent is called on it below without a null check.
            captureCameraObject = VirtualCCHelper.CameraCaptureObject;

            // Reports the drawing scene once for each Init call.
            mtaManager = MtaManager.GetInstance();
            mtaManager.SendSceneMsg(CCSceneEnum.DrawScene);

            ossApi = OssApi.GetInstance();

            qRGenerate = QRGenerate.GetInstance();

            captureCamera = captureCameraObject.GetComponent<Camera>();
            barMaterial = VirtualCCHelper.Mat_BarTwo;

            _hInfoLabelPrefab = Resources.Load("Prefab/HInfo", typeof(GameObject));
            _vInfoLabelPrefab = Resources.Load("Prefab/VInfo", typeof(GameObject));
            _hUpInfoLabelPrefab = Resources.Load("Prefab/HUpInfo", typeof(GameObject));
            _hDownInfoLabelPrefab = Resources.Load("Prefab/HDownInfo", typeof(GameObject));
            _vRightInfoLabelPrefab = Resources.Load("Prefab/VRightInfo", typeof(GameObject));
            _vLeftInfoLabelPrefab = Resources.Load("Prefab/VLeftInfo", typeof(GameObject));
            _archUpInfoLabelPrefab = Resources.Load("Prefab/ArcHUpInfo", typeof(GameObject));

            // Shares the helper's list objects by reference, so commands recorded here are visible
            // through VirtualCCHelper and the reverse; if the helper's fields are later given new
            // lists, these fields keep the old ones.
            undoList = VirtualCCHelper.undoList;
            redoList = VirtualCCHelper.redoList;

            // Turned on by every Init, whatever value it held before.
            VirtualCCHelper.AutoAdsorptive = true;

            // Registers this instance on the helper; a later Init on another view replaces it.
            VirtualCCHelper.ccCenterView = this;
        }
       

        /// <summary>
        /// Read-only access to the static counter, so all instances return the same value.
        /// </summary>
        public int Current
        {
            get
            {
                return current;
            }
        }
           
        /// <summary>
        /// Setting this replaces only this view's field; VirtualCCHelper.redoList keeps the old
        /// list, and the two are no longer shared.
        /// </summary>
        public ArrayList RedoList{
            get { return redoList; }
            set { redoList = value; }
        }

        /// <summary>
        /// Same as RedoList: the setter ends the sharing with VirtualCCHelper.undoList.
        /// </summary>
        public ArrayList UndoList{
            get { return undoList;}
            set { undoList = value;}
        }


        /// <summary>
        /// Single entry point for edit requests: drops null requests, refuses edits to a map of the
        /// current order that is already confirmed or sent, ignores everything while LoadCorner is
        /// set, and otherwise hands the request to Redo, Undo, Delete, UpdateCC or Create by its
        /// type.
        /// </summary>
        internal void DoCommandCtr(BaseParameter _paramterObj)
        {

            if(_paramterObj == null)
            {
                return;
            }


            // The lock only applies to a saved map of an order (what the save's order branch
            // saves: no factory user, no library map); any other request passes straight through.
            if (VirtualCCHelper.JsonFileName != null && !VirtualCCHelper.IsFactoryUser && VirtualCCHelper.DrawType != 1)
            {
                // List.Find returns null when no order item matches the current solution ID; the
                // request is then reported with that ID and dropped.
                OrderItem currentOrderItem = VirtualCCHelper.Solutions.OrderItems.Find(item => item.SolutionId == VirtualCCHelper.CurrentSolutionID);

                if (currentOrderItem == null)
                {
                    InfoSignal.Dispatch("当前Order为空   currentSolutionID" + VirtualCCHelper.CurrentSolutionID);
                    return;
                }

                // Each list is checked for the GUID derived from the same JSON file name.
                bool IsContainMaps = currentOrderItem.MapsList.Contains(VirtualCCHelper.GetGuid(VirtualCCHelper.JsonFileName));
                bool isContainConfirmMaps = currentOrderItem.ConfirmMapsList.Contains(VirtualCCHelper.GetGuid(VirtualCCHelper.JsonFileName));
                bool isContainSendMaps = currentOrderItem.SendMapsList.Contains(VirtualCCHelper.GetGuid(VirtualCCHelper.JsonFileName));

                // A map blocks edits only when it belongs to the order and is also confirmed or
                // sent. For example, a map in MapsList and SendMapsList is refused; one in
                // ConfirmMapsList but not in MapsList passes, because the outer test fails.
                if (IsContainMaps == true)
                {
                    if (isContainConfirmMaps == true || isContainSendMaps == true)
                    {
                        InfoSignal.Dispatch("已发送窗型 无法修改");
                        return;
                    }
                }
            }

            // While LoadCorner is set every request is ignored without a message, undo and redo
            // included; since this test comes after the lock check, a locked map is still
            // reported.
            if(VirtualCCHelper.LoadCorner)
            {
                return;
            }

            // Undo, redo and delete are matched before the update types, and only types matched by
            // none of them reach Create.
            if(_paramterObj.type == CommandType.Redo)
            {
                Redo();
            }
            else if(_paramterObj.type == CommandType.Undo)
            {
                Undo();
            }
            else if(_paramterObj.type == CommandType.Delete)
            {
                Delete();
            }
            else if (_paramterObj.type == CommandType.Update_Frame || _paramterObj.type == CommandType.Update_Bar
                || _paramterObj.type == CommandType.Update_Glass  || _paramterObj.type == CommandType.Update_Leaf
                || _paramterObj.type == CommandType.Update_GlassLeaf || _paramterObj.type == CommandType.Update_DoubleLeaf
                || _paramterObj.type == CommandType.Update_Sash || _paramterObj.type == CommandType.Update_FoldLeaf 
            || _paramterObj.type == CommandType.Update_FrameBEW  || _paramterObj.type == CommandType.Update_FrameTR
            || _paramterObj.type == CommandType.Update_FrameSA  ||  _paramterObj.type == CommandType.Update_FrameCA
            || _paramterObj.type == CommandType.Update_FrameCAS || _paramterObj.type == CommandType.Update_GlassLeafInLeaf
            || _paramterObj.type == CommandType.Update_JoinBar || _paramterObj.type == CommandType.Update_CornerBarGroup
            || _paramterObj.type == CommandType.Update_FrameA || _paramterObj.type == CommandType.Update_FrameUC 
            || _paramterObj.type == CommandType.Update_HBar || _paramterObj.type == CommandType.Update_VBar || _paramterObj.type == CommandType.Update_FrameTF
            || _paramterObj.type == CommandType.Update_Offset || _paramterObj.type == CommandType.Update_Wall 
            || _paramterObj.type == CommandType.Update_SecurityFrame)
            {
                // Update_Leaf is routed here but has no case in UpdateCC, so for it nothing is
                // executed or recorded.
                UpdateCC(_paramterObj);
            }
            else if(_paramterObj.type != CommandType.None)
            {
                // Every remaining type except None, including any type not named above, is treated
                // as a creation request.
                Create(_paramterObj);
            }
        }

     
        /// <summary>
        /// Maps an update type to its command class, runs the command and records it for undo. A
        /// type with no case leaves cmd null, and the method returns before anything changes, so
        /// the undo and redo lists are touched only when a command was built.
        /// </summary>
        private void UpdateCC(BaseParameter paramterObj)
        {
            ICmd cmd = null;

            // Each command receives the current counter and the raw parameter object; how the
            // parameter is read is left to the command class.
            if (paramterObj.type == CommandType.Update_Frame)
            {
                cmd = new UpdateCmd_Frame(current, paramterObj);
            }
            else if (paramterObj.type == CommandType.Update_FrameA)
            {
                cmd = new UpdateCmd_FrameA(current, paramterObj);
            }
            else if (paramterObj.type == CommandType.Update_FrameTF)
            {
                cmd = new UpdateCmd_FrameTF(current, paramterObj);
            }
            else if (paramterObj.type == CommandType.Update_FrameUC)
            {
                cmd = new UpdateCmd_FrameUC(current, paramterObj);
            }
            else if (paramterObj.type == CommandType.Update_FrameBEW)
            {
                cmd = new UpdateCmd_FrameBEW(current, paramterObj);
            }
            else if (paramterObj.type == CommandType.Update_FrameTR)
            {
                cmd = new UpdateCmd_FrameTR(current, paramterObj);
            }
            else if (paramterObj.type == CommandType.Update_FrameSA)
            {
                cmd = new UpdateCmd_FrameSA(current, paramterObj);
            }
            else if (paramterObj.type == CommandType.Update_FrameCA)
            {
                cmd = new UpdateCmd_FrameCA(current, paramterObj);
            }
            else if (paramterObj.type == CommandType.Update_FrameCAS)
            {
                cmd = new UpdateCmd_FrameCAS(current, paramterObj);
            }
            else if (paramterObj.type == CommandType.Update_HBar || paramterObj.type == CommandType.Update_VBar || paramterObj.type == CommandType.Update_Bar)
            {
                // Horizontal, vertical and generic bar updates share one command class.
                cmd = new UpdateCmd_Bar(current, paramterObj);
            }
            else if (paramterObj.type == CommandType.Update_Glass)
            {
                cmd = new UpdateCmd_Glass(current, paramterObj);
            }
            else if (paramterObj.type == CommandType.Update_Wall)
            {
                cmd = new UpdateCmd_Wall(current, paramterObj);
            }
            else if (paramterObj.type == CommandType.Update_GlassLeaf)
            {
                cmd = new UpdateCmd_GlassLeaf(current, paramterObj);
            }
            else if (paramterObj.type == CommandType.Update_GlassLeafInLeaf)
            {
                cmd = new UpdateCmd_LeafInLeaf(current, paramterObj);
            }
            else if (paramterObj.type == CommandType.Update_DoubleLeaf)
            {
                cmd = new UpdateCmd_DoubleLeaf(current, paramterObj);
            }
            else if (paramterObj.type == CommandType.Update_Sash)
            {
                cmd = new UpdateCmd_Sash(current, paramterObj);
            }
            else if (paramterObj.type == CommandType.Update_FoldLeaf)
            {
                cmd = new UpdateCmd_FoldLeaf(current, paramterObj);
            }
            else if (paramterObj.type == CommandType.Update_JoinBar)
            {
                cmd = new UpdateCmd_JoinBar(current, paramterObj);
            }
            else if (paramterObj.type == CommandType.Update_CornerBarGroup)
            {
                cmd = new UpdateCmd_CornerBarGroup(current, paramterObj);
            }
            else if(paramterObj.type == CommandType.Update_Offset)
            {
                cmd = new UpdateCmd_Offset(current, paramterObj);
            }
            else if(paramterObj.type == CommandType.Update_SecurityFrame)
            {
                cmd = new UpdateCmd_SecurityFrame(current, paramterObj);
            }
            else
            {

            }

            if (cmd == null)
            {
                return;
            }


            // Execute runs before the command is stored, so the undo list holds only commands that
            // have already been applied.
            cmd.Execute();

            undoList.Add(cmd);

            Debug.Log("总命令数为：" + undoList.Count);


            // The command was built with the value from before this increment.
            current++;

            // Frame repositioning follows Execute and reads the frame held by the parameter
            // object; non-frame update types return from UpdateFrame at once.
            UpdateFrame(paramterObj);

            UpdateBar();

            // A new change starts a new line of history, so commands undone earlier can no longer
            // be redone on top of it.
            redoList.Clear();
        }



        /// <summary>
        /// Measures how much a frame's width and top edge changed between its previous and current
        /// corner points, and shifts the attachments on the affected sides by that amount. Only the
        /// six frame parameter types below are handled; FrameA, FrameTF, FrameUC and all non-frame
        /// updates leave updateCC null and return. Each handled call pushes exactly one value onto
        /// XOffsetStack and one onto YOffsetStack, zero when nothing moved, so the two stacks grow
        /// together.
        /// </summary>
        internal void UpdateFrame(BaseParameter _basePara)
        {
            CCBase updateCC = null;
            if (_basePara.type == CommandType.Update_Frame)
            {
                // Each as cast expects the update type to arrive with its matching parameter
                // class.
                UIFrameParameter frameParameter = _basePara as UIFrameParameter;
                updateCC = frameParameter.Frame;
            }
            else if (_basePara.type == CommandType.Update_FrameBEW)
            {
                UIFrameBEWParameter frameBEWParameter = _basePara as UIFrameBEWParameter;
                updateCC = frameBEWParameter.FrameBEW;
            }
            else if (_basePara.type == CommandType.Update_FrameTR)
            {
                UIFrameTRParameter frameTRParameter = _basePara as UIFrameTRParameter;
                updateCC = frameTRParameter.FrameTR;
            }
            else if (_basePara.type == CommandType.Update_FrameSA)
            {
                UIFrameSAParameter frameSAParameter = _basePara as UIFrameSAParameter;
                updateCC = frameSAParameter.FrameSA;
            }
            else if (_basePara.type == CommandType.Update_FrameCA)
            {
                UIFrameCAParameter frameCAParameter = _basePara as UIFrameCAParameter;
                updateCC = frameCAParameter.FrameCA;
            }
            else if (_basePara.type == CommandType.Update_FrameCAS)
            {
                UIFrameCASParameter frameCASParameter = _basePara as UIFrameCASParameter;
                updateCC = frameCASParameter.FrameCAS;
            }
            else
            {

            }
            if (updateCC == null)
            {
                return;
            }

            Frame _currentFrame = updateCC as Frame;

            // The frame with ID 0 is the reference for deciding which side a frame grows toward.
            Frame _baseFrame = VirtualCCHelper.GetCCBaseByID(0) as Frame;

            // XOffset is the change in width, not in position. For example, P1MPre.x 0 and
            // P2MPre.x 1000 with P1M.x 0 and P2M.x 1200 give 1200 - 1000 = 200; a frame that moved
            // without resizing gives 0.
            float XOffset = _currentFrame.P2M.x - _currentFrame.P1M.x - (_currentFrame.P2MPre.x - _currentFrame.P1MPre.x);
            // Only P2M.y is compared, so a change in P1M.y alone does not count here.
            float YOffset = _currentFrame.P2M.y - _currentFrame.P2MPre.y;

            #region "处理X方向的偏移量"
            // Changes within FloatEpsilon count as no change, so rounding noise does not move any
            // attachment.
            if (Math.Abs(XOffset) > VirtualCCHelper.FloatEpsilon)
            {
                // A frame whose left edge is level with or to the right of the base frame's left
                // edge stays where it is, and its right-side attachments follow the change; a
                // frame further left is shifted itself instead.
                if (_currentFrame.P1M.x - _baseFrame.P1M.x >= -VirtualCCHelper.FloatEpsilon)
                {
                    // The signed change is stored, so a shrink of 200 pushes -200 and pulls the
                    // right-side attachments 200 to the left.
                    _currentFrame.XOffsetStack.Push(XOffset);
                    UpdateChildRight(_currentFrame, XOffset);// 右移
                }
                else
                {
                    // In this branch the frame itself moves by -XOffset, so the recorded offset is
                    // negated too.
                    _currentFrame.XOffsetStack.Push(-XOffset);
                    //左移
                    UpdateChildLeft(_currentFrame, -XOffset);
                    // Same reset-then-move sequence used for attached frames in the UpdateChild
                    // methods: position zeroed, current corners saved as previous, corners moved,
                    // offsets recalculated.
                    _currentFrame.AttachObject.transform.position = Vector3.zero;
                    Vector2 p1MPre = _currentFrame.P1MPre;
                    Vector2 p2MPre = _currentFrame.P2MPre;

                    _currentFrame.P1MPre = _currentFrame.P1M;
                    _currentFrame.P2MPre = _currentFrame.P2M;

                    // Example: if the update left P1M.x at -1000 and moved P2M.x from -200 to 0,
                    // XOffset is 200; moving both corners by -200 gives -1200 and -200, so the
                    // right edge is back at -200 and the extra width lies on the left.
                    _currentFrame.P1M = _currentFrame.P1M + new Vector2(-XOffset, 0f);
                    _currentFrame.P2M = _currentFrame.P2M + new Vector2(-XOffset, 0f);
                    //重新计算坐标偏移
                    _currentFrame.ReCalHorizontalOffset();
                }
            }
            else
            {
                _currentFrame.XOffsetStack.Push(0);
            }

            #endregion

            /*重新计算Y偏移量*/



            // YOffset is taken before the X step, because the left-growing branch overwrites
            // P2MPre. For example, a rise of P2M.y from 1200 to 1500 moves
            // attachments above by 300.
            if (Math.Abs(YOffset) > VirtualCCHelper.FloatEpsilon)
            {
                // Only attachments listed above the frame move vertically; side attachments keep
                // their height.
                _currentFrame.YOffsetStack.Push(YOffset);
                UpdateChildTop(_currentFrame, YOffset);
            }
            else
            {
                _currentFrame.YOffsetStack.Push(0);
            }


          
        }


        /// <summary>
        /// Moves every corner bar group and join bar attached above the frame up or down by offset,
        /// then each frame hanging from them. Ordinary frames also pass the same vertical vector to
        /// UpdateChild so their own attachments follow; entries whose TypeName is FrameA get a
        /// separate shift that does not call UpdateChild.
        /// </summary>
        private void UpdateChildTop(Frame _baseFrame, float offset)
        {
            _baseFrame.CornerBarUpList.ForEach(delegate (CornerBarGroup x)
            {
                if (x != null)
                {
                    // The bar moves by the same amount as the frame's top edge before the frames
                    // hanging from it are moved.
                    x.P1M += new Vector2(0f, offset);
                    x.P2M += new Vector2(0f, offset);
                    x.ReCalHorizontalOffset();
                }
                x.FrameList.ForEach(delegate (CCBase frame)
                {
                    Frame frameIndex = frame as Frame;
                    if (frameIndex != null)
                    {
                        // The attached object's transform goes back to the origin before its
                        // corner points change.
                        frameIndex.AttachObject.transform.position = Vector3.zero;
                        // Copying the current corners into the previous ones before the move means
                        // that P2M - P2MPre afterwards equals exactly this offset for the attached
                        // frame.
                        frameIndex.P1MPre = frameIndex.P1M;
                        frameIndex.P2MPre = frameIndex.P2M;

                        frameIndex.P1M += new Vector2(0f, offset);
                        frameIndex.P2M += new Vector2(0f, offset);
                        frameIndex.ReCalHorizontalOffset();
                        // Recursion carries the same offset into this frame's own attachments on
                        // every side.
                        UpdateChild(frameIndex, new Vector2(0f, offset));
                    }

                    // The type name, not the cast, decides whether the FrameA shift runs; the cast
                    // then only guards against null.
                    if (frame.TypeName == nameof(FrameA))
                    {
                        FrameA frameAIndex = frame as FrameA;
                        if (frameAIndex != null)
                        {
                            frameAIndex.AttachObject.transform.position = Vector3.zero;
                            frameAIndex.P1MPre = frameAIndex.P1M;
                            frameAIndex.P2MPre = frameAIndex.P2M;

                            frameAIndex.P1M += new Vector2(0f, offset);
                            frameAIndex.P2M += new Vector2(0f, offset);
                            frameAIndex.ReCalHorizontalOffset();
                        }
                    }
                });
            });
            // Join bars above the frame get the same treatment as the corner bar groups, the
            // FrameA case included.
            _baseFrame.JoinBarUpList.ForEach(delegate (JoinBar x)
            {
                if (x != null)
                {
                    x.P1M += new Vector2(0f, offset);
                    x.P2M += new Vector2(0f, offset);
                    x.ReCalHorizontalOffset();
                }
                x.FrameList.ForEach(delegate (CCBase frame)
                {
                    Frame frameIndex = frame as Frame;
                    if (frameIndex != null)
                    {
                        frameIndex.AttachObject.transform.position = Vector3.zero;
                        frameIndex.P1MPre = frameIndex.P1M;
                        frameIndex.P2MPre = frameIndex.P2M;

                        frameIndex.P1M += new Vector2(0f, offset);
                        frameIndex.P2M += new Vector2(0f, offset);
                        frameIndex.ReCalHorizontalOffset();
                        UpdateChild(frameIndex, new Vector2(0f, offset));
                    }
                   
                    if (frame.TypeName == nameof(FrameA))
                    {
                        FrameA frameAIndex = frame as FrameA;
                        if (frameAIndex != null)
                        {
                            frameAIndex.AttachObject.transform.position = Vector3.zero;
                            frameAIndex.P1MPre = frameAIndex.P1M;
                            frameAIndex.P2MPre = frameAIndex.P2M;

                            frameAIndex.P1M += new Vector2(0f, offset);
                            frameAIndex.P2M += new Vector2(0f, offset);
                            frameAIndex.ReCalHorizontalOffset();
                        }
                    }
                });
            });
        }

        /// <summary>
        /// Used when a frame left of the base frame changes width: moves the attachments on its
        /// left side and those above it horizontally by offset, which is negative when the frame
        /// grew. The right-side lists are not touched here. Each attached frame is moved and then
        /// passed to UpdateChild with the same horizontal vector.
        /// </summary>
        private void UpdateChildLeft(Frame _baseFrame, float offset)
        {


            _baseFrame.CornerBarLeftList.ForEach(delegate (CornerBarGroup x)
            {
                if (x != null)
                {
                    x.P1M += new Vector2(offset, 0f);
                    x.P2M += new Vector2(offset, 0f);
                    //重新计算坐标偏移
                    x.ReCalHorizontalOffset();
                }
                // Frames hanging from a left-side corner bar group move by the same horizontal
                // offset and carry it on through UpdateChild.
                x.FrameList.ForEach(delegate (CCBase frame)
                {
                    //转换为框子
                    Frame frameIndex = frame as Frame;
                    if (frameIndex != null)
                    {
                        frameIndex.AttachObject.transform.position = Vector3.zero;
                        frameIndex.P1MPre = frameIndex.P1M;
                        frameIndex.P2MPre = frameIndex.P2M;

                        frameIndex.P1M += new Vector2(offset, 0f);
                        frameIndex.P2M += new Vector2(offset, 0f);
                        //孩子重新计算坐标偏移
                        frameIndex.ReCalHorizontalOffset();

                        UpdateChild(frameIndex, new Vector2(offset, 0f));
                    }
                });


            });

            // Join bars on the left follow the same steps as the corner bar groups.
            _baseFrame.JoinBarLeftList.ForEach(delegate (JoinBar x)
            {
                if (x != null)
                {
                    x.P1M += new Vector2(offset, 0f);
                    x.P2M += new Vector2(offset, 0f);
                    //重新计算坐标偏移
                    x.ReCalHorizontalOffset();
                }
                x.FrameList.ForEach(delegate (CCBase frame)
                {
                    //转换为框子
                    Frame frameIndex = frame as Frame;
                    if (frameIndex != null)
                    {
                        frameIndex.AttachObject.transform.position = Vector3.zero;
                        frameIndex.P1MPre = frameIndex.P1M;
                        frameIndex.P2MPre = frameIndex.P2M;

                        frameIndex.P1M += new Vector2(offset, 0f);
                        frameIndex.P2M += new Vector2(offset, 0f);
                        //孩子重新计算坐标偏移
                        frameIndex.ReCalHorizontalOffset();

                        UpdateChild(frameIndex, new Vector2(offset, 0f));
                    }
                });


            });


            // Attachments above the frame shift sideways as well, by the same amount the frame's
            // corners move in UpdateFrame.
            _baseFrame.CornerBarUpList.ForEach(delegate (CornerBarGroup x)
            {
                if (x != null)
                {
                    x.P1M += new Vector2(offset, 0f);
                    x.P2M += new Vector2(offset, 0f);
                    //重新计算坐标偏移
                    x.ReCalHorizontalOffset();
                }
                x.FrameList.ForEach(delegate (CCBase frame)
                {
                    //转换为框子
                    Frame frameIndex = frame as Frame;
                    if (frameIndex != null)
                    {
                        frameIndex.AttachObject.transform.position = Vector3.zero;
                        frameIndex.P1MPre = frameIndex.P1M;
                        frameIndex.P2MPre = frameIndex.P2M;

                        frameIndex.P1M += new Vector2(offset, 0f);
                        frameIndex.P2M += new Vector2(offset, 0f);
                        //孩子重新计算坐标偏移
                        frameIndex.ReCalHorizontalOffset();

                        UpdateChild(frameIndex, new Vector2(offset, 0f));
                    }
                });


            });

            // Join bars above the frame follow the same horizontal shift.
            _baseFrame.JoinBarUpList.ForEach(delegate (JoinBar x)
            {
                if (x != null)
                {
                    x.P1M += new Vector2(offset, 0f);
                    x.P2M += new Vector2(offset, 0f);
                    //重新计算坐标偏移
                    x.ReCalHorizontalOffset();
                }
                x.FrameList.ForEach(delegate (CCBase frame)
                {
                    //转换为框子
                    Frame frameIndex = frame as Frame;
                    if (frameIndex != null)
                    {
                        frameIndex.AttachObject.transform.position = Vector3.zero;
                        frameIndex.P1MPre = frameIndex.P1M;
                        frameIndex.P2MPre = frameIndex.P2M;

                        frameIndex.P1M += new Vector2(offset, 0f);
                        frameIndex.P2M += new Vector2(offset, 0f);
                        //孩子重新计算坐标偏移
                        frameIndex.ReCalHorizontalOffset();

                        UpdateChild(frameIndex, new Vector2(offset, 0f));
                    }
                });


            });
        }


        /// <summary>
        /// Used when a frame's left edge is not left of the base frame: only attachments on the
        /// right side move, by offset along x, and each attached frame is followed by UpdateChild.
        /// Attachments above the frame are not moved in this case.
        /// </summary>
        private void UpdateChildRight(Frame _baseFrame, float offset)
        {
            _baseFrame.CornerBarRightList.ForEach(delegate (CornerBarGroup x)
            {
                if (x != null)
                {
                    x.P1M += new Vector2(offset, 0f);
                    x.P2M += new Vector2(offset, 0f);
                    //重新计算坐标偏移
                    x.ReCalHorizontalOffset();
                }

                // Frames hanging from a right-side group take the same shift and pass it on to
                // their own attachments.
                x.FrameList.ForEach(delegate (CCBase frame)
                {
                    //转换为框子
                    Frame frameIndex = frame as Frame;
                    if (frameIndex != null)
                    {
                        frameIndex.AttachObject.transform.position = Vector3.zero;
                        frameIndex.P1MPre = frameIndex.P1M;
                        frameIndex.P2MPre = frameIndex.P2M;

                        frameIndex.P1M += new Vector2(offset, 0f);
                        frameIndex.P2M += new Vector2(offset, 0f);
                        //孩子重新计算坐标偏移
                        frameIndex.ReCalHorizontalOffset();

                        UpdateChild(frameIndex, new Vector2(offset, 0f));

                    }
                });


            });

            // Join bars on the right follow the same steps as the corner bar groups.
            _baseFrame.JoinBarRightList.ForEach(delegate (JoinBar x)
            {
                if (x != null)
                {
                    x.P1M += new Vector2(offset, 0f);
                    x.P2M += new Vector2(offset, 0f);
                    //重新计算坐标偏移
                    x.ReCalHorizontalOffset();
                }

                x.FrameList.ForEach(delegate (CCBase frame)
                {
                    //转换为框子
                    Frame frameIndex = frame as Frame;
                    if (frameIndex != null)
                    {
                        frameIndex.AttachObject.transform.position = Vector3.zero;
                        frameIndex.P1MPre = frameIndex.P1M;
                        frameIndex.P2MPre = frameIndex.P2M;

                        frameIndex.P1M += new Vector2(offset, 0f);
                        frameIndex.P2M += new Vector2(offset, 0f);
                        //孩子重新计算坐标偏移
                        frameIndex.ReCalHorizontalOffset();

                        UpdateChild(frameIndex, new Vector2(offset, 0f));

                    }
                });


            });
        }

        /// <summary>
        /// Moves every attachment of a frame, taken from its Total lists, by the full
        /// two-dimensional offset, then recurses into each attached frame, so one call moves the
        /// whole tree hanging from the frame. The recursion stops only at frames with no attached
        /// frames, so the attachment links must not form a loop, or the calls never end.
        /// </summary>
        private void UpdateChild(Frame _baseFrame, Vector2 offset)
        {
            _baseFrame.CornerBarTotalList.ForEach(delegate (CornerBarGroup x)
            {
                if (x != null)
                {
                    x.P1M += offset;
                    x.P2M += offset;
                    //重新计算坐标偏移
                    x.ReCalHorizontalOffset();
                }

                x.FrameList.ForEach(delegate (CCBase frame)
                {
                    //转换为框子
                    Frame frameIndex = frame as Frame;
                    if (frameIndex != null)
                    {
                        frameIndex.AttachObject.transform.position = Vector3.zero;
                        frameIndex.P1MPre = frameIndex.P1M;
                        frameIndex.P2MPre = frameIndex.P2M;

                        frameIndex.P1M += offset;
                        frameIndex.P2M += offset;
                        //孩子重新计算坐标偏移
                        frameIndex.ReCalHorizontalOffset();

                        // Nested frames get the identical offset, so a frame several levels down
                        // moves exactly as far as the first level.
                        UpdateChild(frameIndex, offset);
                    }
                });


            });

            // Join bars follow the same steps as corner bar groups, including the recursion into
            // their frames.
            _baseFrame.JoinBarTotalList.ForEach(delegate (JoinBar x)
            {
                if (x != null)
                {
                    x.P1M += offset;
                    x.P2M += offset;
                    //重新计算坐标偏移
                    x.ReCalHorizontalOffset();
                }

                x.FrameList.ForEach(delegate (CCBase frame)
                {
                    //转换为框子
                    Frame frameIndex = frame as Frame;
                    if (frameIndex != null)
                    {
                        frameIndex.AttachObject.transform.position = Vector3.zero;
                        frameIndex.P1MPre = frameIndex.P1M;
                        frameIndex.P2MPre = frameIndex.P2M;

                        frameIndex.P1M += offset;
                        frameIndex.P2M += offset;
                        //孩子重新计算坐标偏移
                        frameIndex.ReCalHorizontalOffset();

                        UpdateChild(frameIndex, offset);
                    }
                });


            });
        }
    }
}
