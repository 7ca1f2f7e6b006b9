/*
 * Five undoable edit commands, each tied to one design element by TargetID and to a parameter
 * object that carries the values to apply. Execute and Undo follow one pattern: check the
 * parameter's CommandType, resolve the element from VirtualCCHelper.ReleationMap when the cached
 * reference is null or detached, write values from the parameter onto the element, then call its
 * ReCal. For glass, TF frames, security frames and some offset frame kinds, that ReCal sits
 * between a DesignCanvas Clean...Variable call and the matching Add...Variable call, with the
 * canvas taken from VirtualCCHelper.RootGroupObject. SaveToString serializes a command with
 * Unity's JsonUtility, and GetCmdID, GetTargetID and GetCCBase expose its identity to callers.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helper;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using DestMath;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;



/// <summary>
/// Updates a glass element's hole lists, normal counts and current index from a UIGlassParameter,
/// under command ID 520.
/// </summary>
class UpdateCmd_Glass : ICmd
    {
        /// <summary>
        /// Stored by the constructor and written out by SaveToString through the SerializeField
        /// attribute.
        /// </summary>
        [SerializeField]
        private int id;
        /// <summary>
        /// Holds the target ID, the cached glass reference and the values to apply. It is null if
        /// the constructor received another parameter type.
        /// </summary>
        [SerializeField]
        private UIGlassParameter _paramterObj;
        /// <summary>
        /// Public, so JsonUtility includes it in the SaveToString output; GetCmdID returns it.
        /// </summary>
        public int cmdID = 520;


        /// <summary>
        /// Precondition: paramterObj must be a UIGlassParameter. Otherwise the as-cast yields null,
        /// and Execute and Undo then throw when they read its type.
        /// </summary>
        public UpdateCmd_Glass(int _id, BaseParameter paramterObj)
        {
            id = _id;
            _paramterObj = paramterObj as UIGlassParameter;
        }

        /// <summary>
        /// Rebuilds the glass in this order: clear its canvas variables, copy the parameter's hole
        /// lists, counts and index onto it, recalculate it, then register its variables again.
        /// </summary>
        public void Execute()
        {

        // A parameter of any other CommandType makes the call a no-op.
        if(_paramterObj.type == CommandType.Update_Glass)
            {
                UIGlassParameter paramter = _paramterObj;
                // The cached reference is filled from ReleationMap by TargetID on first use. The
                // as-cast leaves it null if the mapped object is not a Glass.
                if (paramter.Glass == null)
                {
                    paramter.Glass = VirtualCCHelper.ReleationMap[paramter.TargetID] as global::Assets.Scripts.Comm.Glass;
                }
                // A cached glass whose AttachObject is null is replaced by whatever object
                // ReleationMap now holds for TargetID, so this command does not keep editing a
                // detached object.
                if (paramter.Glass.AttachObject == null)
                {
                    paramter.Glass = VirtualCCHelper.ReleationMap[paramter.TargetID] as global::Assets.Scripts.Comm.Glass;
                }

                // The order of this pair matters. CleanGlassVariable runs while the glass still
                // holds its old lists and counts, and AddGlassVariable runs only after ReCal has
                // applied the new ones.
                VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanGlassVariable(paramter);

                paramter.Glass.CircleHoleList = paramter.CircleHoleList;
                paramter.Glass.RectHoleList = paramter.RectHoleList;
                paramter.Glass.HGT_NormalCount = paramter.HGTNormalCount;
                paramter.Glass.VGT_NormalCount = paramter.VGTNormalCount;
                paramter.Glass.CurrentCCGTIndex = paramter.CCGTIndex;

                // Runs once, after all five values are set, so the geometry is computed from the
                // complete new state.
                paramter.Glass.ReCal();

                VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddGlassVariable(paramter);
            }
        }

        public void Undo()
        {
      
        if (_paramterObj.type == CommandType.Update_Glass)
            {
                UIGlassParameter paramter = _paramterObj;
                if (paramter.Glass == null)
                {
                    paramter.Glass = VirtualCCHelper.ReleationMap[paramter.TargetID] as global::Assets.Scripts.Comm.Glass;
                }
                if (paramter.Glass.AttachObject == null)
                {
                    paramter.Glass = VirtualCCHelper.ReleationMap[paramter.TargetID] as global::Assets.Scripts.Comm.Glass;
                }

                VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanGlassVariable(paramter);

                paramter.Glass.CircleHoleList = paramter.CircleHoleList;
                paramter.Glass.RectHoleList = paramter.RectHoleList;
                paramter.Glass.HGT_NormalCount = paramter.HGTNormalCount;
                paramter.Glass.VGT_NormalCount = paramter.VGTNormalCount;
                paramter.Glass.CurrentCCGTIndex = paramter.CCGTIndex;

                paramter.Glass.ReCal();

                VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddGlassVariable(paramter);
            }
        }

        /// <summary>
        /// JsonUtility writes the public cmdID and the SerializeField fields id and _paramterObj.
        /// Nested objects appear only as far as Unity can serialize their types.
        /// </summary>
        public virtual string SaveToString()
        {
            return JsonUtility.ToJson(this);
        }

        /// <summary>
        /// Returns 520 unless the public field was changed after construction.
        /// </summary>
        public virtual int GetCmdID()
        {
            return cmdID;
        }

        /// <summary>
        /// Reads TargetID from the parameter, so it throws if the constructor's cast produced null.
        /// </summary>
        public virtual int GetTargetID()
        {
            return _paramterObj.TargetID;
        }

        /// <summary>
        /// May be null if the parameter arrived without a glass and neither Execute nor Undo has
        /// resolved one yet.
        /// </summary>
        public virtual CCBase GetCCBase()
        {
            return _paramterObj.Glass;
        }
    }

    /// <summary>
    /// Updates a TF frame's P1MM, P2MM, Width1MM and DivideCount under command ID 521. P1MMPre and
    /// P2MMPre keep the P1 and P2 values taken from PreData.
    /// </summary>
    class UpdateCmd_FrameTF : ICmd
    {
        [SerializeField]
        private int id;
        [SerializeField]
        private UIFrameTFParameter _paramterObj;
        public int cmdID = 521;


        /// <summary>
        /// As with the glass command, a parameter that is not a UIFrameTFParameter leaves
        /// _paramterObj null.
        /// </summary>
        public UpdateCmd_FrameTF(int _id, BaseParameter paramterObj)
        {
            id = _id;
            _paramterObj = paramterObj as UIFrameTFParameter;
        }

        /// <summary>
        /// Applies CurrentData as the current values and PreData's P1 and P2 as the previous ones.
        /// Example: PreData.P1MM 100 and CurrentData.P1MM 150 give P1MMPre 100 and P1MM 150.
        /// </summary>
        public void Execute()
        {
            if(_paramterObj.type == CommandType.Update_FrameTF)
            {
                UIFrameTFParameter paramter = _paramterObj;
                if (paramter.Frame == null)
                {
                    // Same lookup rule as the glass command, cast to FrameTF, with a second lookup
                    // when AttachObject is null.
                    paramter.Frame = VirtualCCHelper.ReleationMap[paramter.TargetID] as global::Assets.Scripts.Comm.FrameTF;
                }
                if (paramter.Frame.AttachObject == null)
                {
                    paramter.Frame = VirtualCCHelper.ReleationMap[paramter.TargetID] as global::Assets.Scripts.Comm.FrameTF;
                }

                paramter.Frame.P1MMPre = paramter.PreData.P1MM;
                paramter.Frame.P2MMPre = paramter.PreData.P2MM;
                paramter.Frame.P1MM = paramter.CurrentData.P1MM;
                paramter.Frame.P2MM = paramter.CurrentData.P2MM;
                paramter.Frame.Width1MM = paramter.CurrentData.Width1MM;
                paramter.Frame.DivideCount = paramter.CurrentData.DivideCount;
                // Unlike the glass command, the canvas clear runs after the new values are
                // written, so CleanFrameTFVariable already sees the updated frame fields. ReCal
                // follows, then AddFrameTFVariable.
                VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanFrameTFVariable(paramter);

                paramter.Frame.ReCal();


                VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddFrameTFVariable(paramter);

            }
        }

        /// <summary>
        /// Mirrors Execute with the two data sets swapped: PreData becomes current and CurrentData
        /// becomes the previous values. In the example above, P1MM returns to 100 and P1MMPre
        /// becomes 150.
        /// </summary>
        public void Undo()
        {
            if (_paramterObj.type == CommandType.Update_FrameTF)
            {
                UIFrameTFParameter paramter = _paramterObj;
                if (paramter.Frame == null)
                {
                    paramter.Frame = VirtualCCHelper.ReleationMap[paramter.TargetID] as global::Assets.Scripts.Comm.FrameTF;
                }
                if (paramter.Frame.AttachObject == null)
                {
                    paramter.Frame = VirtualCCHelper.ReleationMap[paramter.TargetID] as global::Assets.Scripts.Comm.FrameTF;
                }

                // Only P1 and P2 have previous-value fields. Width1MM and DivideCount are simply
                // set back from PreData.
                paramter.Frame.P1MMPre = paramter.CurrentData.P1MM;
                paramter.Frame.P2MMPre = paramter.CurrentData.P2MM;
                paramter.Frame.P1MM = paramter.PreData.P1MM;
                paramter.Frame.P2MM = paramter.PreData.P2MM;
                paramter.Frame.Width1MM = paramter.PreData.Width1MM;
                paramter.Frame.DivideCount = paramter.PreData.DivideCount;
                VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanFrameTFVariable(paramter);

                paramter.Frame.ReCal();

                VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddFrameTFVariable(paramter);
            }
        }

        public virtual string SaveToString()
        {
            return JsonUtility.ToJson(this);
        }

        public virtual int GetCmdID()
        {
            return cmdID;
        }

        public virtual int GetTargetID()
        {
            return _paramterObj.TargetID;
        }

        public virtual CCBase GetCCBase()
        {
            return _paramterObj.Frame;
        }
    }

    /// <summary>
    /// Changes a frame's left and right X offsets under command ID 522, for several frame kinds
    /// chosen by TypeName.
    /// </summary>
    class UpdateCmd_Offset : ICmd
    {
        [SerializeField]
        private int id;
        [SerializeField]
        private UICCBaseOffsetParameter _paramterObj;
        public int cmdID = 522;


        public UpdateCmd_Offset(int _id, BaseParameter paramterObj)
        {
            id = _id;
            // Precondition: a UICCBaseOffsetParameter, or the field is null and Execute throws.
            _paramterObj = paramterObj as UICCBaseOffsetParameter;
        }

        /// <summary>
        /// Writes CurrentData's offsets as current and PreData's as previous. Every other
        /// previous-value field a branch assigns is copied from the frame's own current value, so
        /// only the offsets differ between the previous and current state.
        /// </summary>
        public void Execute()
        {
            if (_paramterObj.type == CommandType.Update_Offset)
            {
                UICCBaseOffsetParameter paramter = _paramterObj;
                if (paramter.ccBase == null)
                {
                    // The element is cast to Frame, and an object that is not a Frame leaves
                    // ccBase null. The kind-specific casts below depend on TypeName naming the
                    // object's real type.
                    paramter.ccBase = VirtualCCHelper.ReleationMap[paramter.TargetID] as global::Assets.Scripts.Comm.Frame;
                }
                if (paramter.ccBase.AttachObject == null)
                {
                    paramter.ccBase = VirtualCCHelper.ReleationMap[paramter.TargetID] as global::Assets.Scripts.Comm.Frame;
                }

                // The kind checks are separate ifs, but each compares TypeName to a different
                // literal, so at most one branch runs. A TypeName that matches none of them leaves
                // the frame unchanged.
                if(paramter.ccBase.TypeName == "FrameBEW")
                {
                    FrameBEW frame = paramter.ccBase as FrameBEW;
                    // FrameBEW keeps its sizes in M-suffixed fields rather than MM ones, and they
                    // are snapshotted the same way.
                    frame.BEWWidthMPre = frame.BEWWidthM;
                    frame.LeftHeightMPre = frame.LeftHeightM;
                    frame.RightHeightMPre = frame.RightHeightM;
                    frame.WallHeightMPre = frame.WallHeightM;
                    frame.P1MMPre = frame.P1MM;
                    frame.P2MMPre = frame.P2MM;
                    // Example: PreData.leftXOffsetMM 0 and CurrentData.leftXOffsetMM 40 give
                    // LeftXOffsetMMPre 0 and LeftXOffsetMM 40. Undo turns these into 40 and 0.
                    frame.LeftXOffsetMMPre = paramter.PreData.leftXOffsetMM;
                    frame.RightXOffsetMMPre = paramter.PreData.rightXOffsetMM;
                    frame.LeftXOffsetMM = paramter.CurrentData.leftXOffsetMM;
                    frame.RightXOffsetMM = paramter.CurrentData.rightXOffsetMM;

                    frame.ReCal();
                }
                if (paramter.ccBase.TypeName == "FrameTR")
                {
                    FrameTR frame = paramter.ccBase as FrameTR;

                    frame.WallHeightMMPre = frame.WallHeightMM;
                    frame.P1MMPre = frame.P1MM;
                    frame.P2MMPre = frame.P2MM;
                    frame.TriagnelHeightMMPre = frame.TriagnelHeightMM;
                    frame.LeftXOffsetMMPre = paramter.PreData.leftXOffsetMM;
                    frame.RightXOffsetMMPre = paramter.PreData.rightXOffsetMM;
                    frame.LeftXOffsetMM = paramter.CurrentData.leftXOffsetMM;
                    frame.RightXOffsetMM = paramter.CurrentData.rightXOffsetMM;

                    frame.ReCal();
                }
                if (paramter.ccBase.TypeName == "FrameSA")
                {
                    FrameSA frame = paramter.ccBase as FrameSA;
                    frame.WallHeightMMPre = frame.WallHeightMM;
                    frame.P1MMPre = frame.P1MM;
                    frame.P2MMPre = frame.P2MM;
                    frame.ArcHeightMMPre = frame.ArcHeightMM;
                    frame.LeftXOffsetMMPre = paramter.PreData.leftXOffsetMM;
                    frame.RightXOffsetMMPre = paramter.PreData.rightXOffsetMM;
                    frame.LeftXOffsetMM = paramter.CurrentData.leftXOffsetMM;
                    frame.RightXOffsetMM = paramter.CurrentData.rightXOffsetMM;

                    frame.ReCal();
                }
                if (paramter.ccBase.TypeName == "FrameCA")
                {
                    FrameCA frame = paramter.ccBase as FrameCA;
                    frame.WallHeightMMPre = frame.WallHeightMM;
                    frame.P1MMPre = frame.P1MM;
                    frame.P2MMPre = frame.P2MM;
                    frame.ArcHeightMMPre = frame.ArcHeightMM;
                    frame.LeftXOffsetMMPre = paramter.PreData.leftXOffsetMM;
                    frame.RightXOffsetMMPre = paramter.PreData.rightXOffsetMM;
                    frame.LeftXOffsetMM = paramter.CurrentData.leftXOffsetMM;
                    frame.RightXOffsetMM = paramter.CurrentData.rightXOffsetMM;

                    frame.ReCal();
                }
                if (paramter.ccBase.TypeName == "FrameCAS")
                {
                    FrameCAS frame = paramter.ccBase as FrameCAS;
                    frame.WallHeightMMPre = frame.WallHeightMM;
                    frame.P1MMPre = frame.P1MM;
                    frame.P2MMPre = frame.P2MM;
                    frame.ArcHeightMMPre = frame.ArcHeightMM;
                    // FrameCAS also snapshots UniformCount, ArcInSDisMM and ArcInSFrameDisMM,
                    // which the other kinds do not have.
                    frame.UniformCountPre = frame.UniformCount;
                    frame.ArcInSDisMMPre = frame.ArcInSDisMM;
                    frame.ArcInSFrameDisMMPre = frame.ArcInSFrameDisMM;
                    frame.LeftXOffsetMMPre = paramter.PreData.leftXOffsetMM;
                    frame.RightXOffsetMMPre = paramter.PreData.rightXOffsetMM;
                    frame.LeftXOffsetMM = paramter.CurrentData.leftXOffsetMM;
                    frame.RightXOffsetMM = paramter.CurrentData.rightXOffsetMM;
                    // For FrameCAS, FrameA and FrameUC, the canvas variables are cleared after the
                    // offsets are written and added again after ReCal. A kind-specific step runs
                    // last.
                    VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanFrameCASVariable(frame);

                    frame.ReCal();

                    VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddFrameCASVariable(frame);
                    // ReCalArcOutIn runs after ReCal and after the variables are added again, so
                    // it works on the recalculated frame.
                    frame.ReCalArcOutIn();

                }
                if (paramter.ccBase.TypeName == "FrameA")
                {
                    FrameA frame = paramter.ccBase as FrameA;
                    frame.P1MMPre = frame.P1MM;
                    frame.P2MMPre = frame.P2MM;
                    frame.LeftXOffsetMMPre = paramter.PreData.leftXOffsetMM;
                    frame.RightXOffsetMMPre = paramter.PreData.rightXOffsetMM;
                    frame.LeftXOffsetMM = paramter.CurrentData.leftXOffsetMM;
                    frame.RightXOffsetMM = paramter.CurrentData.rightXOffsetMM;

                    VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanFrameAVariable(frame);

                    frame.ReCal();

                    VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddFrameAVariable(frame);
                    frame.ReCalArcOutIn();

                }
                if (paramter.ccBase.TypeName == "FrameUC")
                {
                    FrameUC frame = paramter.ccBase as FrameUC;
                    frame.WallHeightMMPre = frame.WallHeightMM;
                    frame.P1MMPre = frame.P1MM;
                    frame.P2MMPre = frame.P2MM;
                    frame.LeftXOffsetMMPre = paramter.PreData.leftXOffsetMM;
                    frame.RightXOffsetMMPre = paramter.PreData.rightXOffsetMM;
                    frame.LeftXOffsetMM = paramter.CurrentData.leftXOffsetMM;
                    frame.RightXOffsetMM = paramter.CurrentData.rightXOffsetMM;

                    VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanFrameUCVariable(frame);

                    frame.ReCal();

                    VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddFrameUCVariable(frame);
                    // FrameUC finishes with ReUC instead of ReCalArcOutIn.
                    frame.ReUC();
                }
                // Matches only when TypeName is exactly "Frame". This kind has no canvas variables
                // to refresh here.
                if (paramter.ccBase.TypeName == "Frame")
                {
                    Frame frame = paramter.ccBase as Frame;
                    frame.WallHeightMMPre = frame.WallHeightMM;
                    frame.P1MMPre = frame.P1MM;
                    frame.P2MMPre = frame.P2MM;
                    frame.LeftXOffsetMMPre = paramter.PreData.leftXOffsetMM;
                    frame.RightXOffsetMMPre = paramter.PreData.rightXOffsetMM;
                    frame.LeftXOffsetMM = paramter.CurrentData.leftXOffsetMM;
                    frame.RightXOffsetMM = paramter.CurrentData.rightXOffsetMM;

                    frame.ReCal();

                }
            }
        }

        /// <summary>
        /// Uses the same lookup, dispatch and snapshotting as Execute with the offset sources
        /// swapped: PreData gives the restored current offsets and CurrentData the previous ones.
        /// </summary>
        public void Undo()
        {
            if (_paramterObj.type == CommandType.Update_Offset)
            {
                UICCBaseOffsetParameter paramter = _paramterObj;
                if (paramter.ccBase == null)
                {
                    paramter.ccBase = VirtualCCHelper.ReleationMap[paramter.TargetID] as global::Assets.Scripts.Comm.Frame;
                }
                if (paramter.ccBase.AttachObject == null)
                {
                    paramter.ccBase = VirtualCCHelper.ReleationMap[paramter.TargetID] as global::Assets.Scripts.Comm.Frame;
                }

                if (paramter.ccBase.TypeName == "FrameBEW")
                {
                    FrameBEW frame = paramter.ccBase as FrameBEW;
                    frame.BEWWidthMPre = frame.BEWWidthM;
                    frame.LeftHeightMPre = frame.LeftHeightM;
                    frame.RightHeightMPre = frame.RightHeightM;
                    frame.WallHeightMPre = frame.WallHeightM;
                    frame.P1MMPre = frame.P1MM;
                    frame.P2MMPre = frame.P2MM;
                    frame.LeftXOffsetMMPre = paramter.CurrentData.leftXOffsetMM;
                    frame.RightXOffsetMMPre = paramter.CurrentData.rightXOffsetMM;
                    frame.LeftXOffsetMM = paramter.PreData.leftXOffsetMM;
                    frame.RightXOffsetMM = paramter.PreData.rightXOffsetMM;

                    frame.ReCal();
                }
                if (paramter.ccBase.TypeName == "FrameTR")
                {
                    FrameTR frame = paramter.ccBase as FrameTR;


                    frame.WallHeightMMPre = frame.WallHeightMM;
                    frame.P1MMPre = frame.P1MM;
                    frame.P2MMPre = frame.P2MM;
                    frame.TriagnelHeightMMPre = frame.TriagnelHeightMM;
                    frame.LeftXOffsetMMPre = paramter.CurrentData.leftXOffsetMM;
                    frame.RightXOffsetMMPre = paramter.CurrentData.rightXOffsetMM;
                    frame.LeftXOffsetMM = paramter.PreData.leftXOffsetMM;
                    frame.RightXOffsetMM = paramter.PreData.rightXOffsetMM;


                    frame.ReCal();
                }
                if (paramter.ccBase.TypeName == "FrameSA")
                {
                    FrameSA frame = paramter.ccBase as FrameSA;
                    frame.WallHeightMMPre = frame.WallHeightMM;
                    frame.P1MMPre = frame.P1MM;
                    frame.P2MMPre = frame.P2MM;
                    frame.ArcHeightMMPre = frame.ArcHeightMM;
                    frame.LeftXOffsetMMPre = paramter.CurrentData.leftXOffsetMM;
                    frame.RightXOffsetMMPre = paramter.CurrentData.rightXOffsetMM;
                    frame.LeftXOffsetMM = paramter.PreData.leftXOffsetMM;
                    frame.RightXOffsetMM = paramter.PreData.rightXOffsetMM;

                    frame.ReCal();
                }
                if (paramter.ccBase.TypeName == "FrameCA")
                {
                    FrameCA frame = paramter.ccBase as FrameCA;
                    frame.WallHeightMMPre = frame.WallHeightMM;
                    frame.P1MMPre = frame.P1MM;
                    frame.P2MMPre = frame.P2MM;
                    frame.ArcHeightMMPre = frame.ArcHeightMM;
                    frame.LeftXOffsetMMPre = paramter.CurrentData.leftXOffsetMM;
                    frame.RightXOffsetMMPre = paramter.CurrentData.rightXOffsetMM;
                    frame.LeftXOffsetMM = paramter.PreData.leftXOffsetMM;
                    frame.RightXOffsetMM = paramter.PreData.rightXOffsetMM;

                    frame.ReCal();

                }
                if (paramter.ccBase.TypeName == "FrameCAS")
                {
                    FrameCAS frame = paramter.ccBase as FrameCAS;
                    frame.WallHeightMMPre = frame.WallHeightMM;
                    frame.P1MMPre = frame.P1MM;
                    frame.P2MMPre = frame.P2MM;
                    frame.ArcHeightMMPre = frame.ArcHeightMM;
                    frame.UniformCountPre = frame.UniformCount;
                    frame.ArcInSDisMMPre = frame.ArcInSDisMM;
                    frame.ArcInSFrameDisMMPre = frame.ArcInSFrameDisMM;
                    frame.LeftXOffsetMMPre = paramter.CurrentData.leftXOffsetMM;
                    frame.RightXOffsetMMPre = paramter.CurrentData.rightXOffsetMM;
                    frame.LeftXOffsetMM = paramter.PreData.leftXOffsetMM;
                    frame.RightXOffsetMM = paramter.PreData.rightXOffsetMM;
                    // Keeps Execute's order of clear, ReCal, add again and ReCalArcOutIn, so the
                    // canvas is refreshed for the restored offsets.
                    VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanFrameCASVariable(frame);
                    frame.ReCal();

                    VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddFrameCASVariable(frame);
                    frame.ReCalArcOutIn();

                }
                if (paramter.ccBase.TypeName == "FrameA")
                {
                    FrameA frame = paramter.ccBase as FrameA;
                    frame.P1MMPre = frame.P1MM;
                    frame.P2MMPre = frame.P2MM;
                    frame.LeftXOffsetMMPre = paramter.CurrentData.leftXOffsetMM;
                    frame.RightXOffsetMMPre = paramter.CurrentData.rightXOffsetMM;
                    frame.LeftXOffsetMM = paramter.PreData.leftXOffsetMM;
                    frame.RightXOffsetMM = paramter.PreData.rightXOffsetMM;

                    VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanFrameAVariable(frame);

                    frame.ReCal();

                    VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddFrameAVariable(frame);
                    frame.ReCalArcOutIn();

                }
                if (paramter.ccBase.TypeName == "FrameUC")
                {
                    FrameUC frame = paramter.ccBase as FrameUC;
                    frame.WallHeightMMPre = frame.WallHeightMM;
                    frame.P1MMPre = frame.P1MM;
                    frame.P2MMPre = frame.P2MM;
                    frame.LeftXOffsetMMPre = paramter.CurrentData.leftXOffsetMM;
                    frame.RightXOffsetMMPre = paramter.CurrentData.rightXOffsetMM;
                    frame.LeftXOffsetMM = paramter.PreData.leftXOffsetMM;
                    frame.RightXOffsetMM = paramter.PreData.rightXOffsetMM;

                    VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanFrameUCVariable(frame);

                    frame.ReCal();

                    VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddFrameUCVariable(frame);
                    frame.ReUC();
                }
                if (paramter.ccBase.TypeName == "Frame")
                {
                    Frame frame = paramter.ccBase as Frame;
                    frame.WallHeightMMPre = frame.WallHeightMM;
                    frame.P1MMPre = frame.P1MM;
                    frame.P2MMPre = frame.P2MM;
                    frame.LeftXOffsetMMPre = paramter.CurrentData.leftXOffsetMM;
                    frame.RightXOffsetMMPre = paramter.CurrentData.rightXOffsetMM;
                    frame.LeftXOffsetMM = paramter.PreData.leftXOffsetMM;
                    frame.RightXOffsetMM = paramter.PreData.rightXOffsetMM;


                    frame.ReCal();
                }
            }
        }

        public virtual string SaveToString()
        {
            return JsonUtility.ToJson(this);
        }

        public virtual int GetCmdID()
        {
            return cmdID;
        }

        public virtual int GetTargetID()
        {
            return _paramterObj.TargetID;
        }

        public virtual CCBase GetCCBase()
        {
            // No element, as for the security frame: an offset does not resize the frame, so
            // UpdateCC records no frame offset for it and Undo must not take one back.
            return null;
        }
    }

    /// <summary>
    /// Sets which of a wall's four sides are attached, under command ID 523. It touches no canvas
    /// variables and only calls the wall's ReCal.
    /// </summary>
    class UpdateCmd_Wall : ICmd
    {
        [SerializeField]
        private int id;
        [SerializeField]
        private UIWallParameter _paramterObj;
        public int cmdID = 523;


        public UpdateCmd_Wall(int _id, BaseParameter paramterObj)
        {
            id = _id;
            _paramterObj = paramterObj as UIWallParameter;
        }

        public void Execute()
        {
            if (_paramterObj.type == CommandType.Update_Wall)
            {
                UIWallParameter paramter = _paramterObj;
                if (paramter.Wall == null)
                {
                    // Resolved as a Wall from ReleationMap by TargetID, with a second lookup when
                    // AttachObject is null.
                    paramter.Wall = VirtualCCHelper.ReleationMap[paramter.TargetID] as global::Assets.Scripts.Comm.Wall;
                }
                if (paramter.Wall.AttachObject == null)
                {
                    paramter.Wall = VirtualCCHelper.ReleationMap[paramter.TargetID] as global::Assets.Scripts.Comm.Wall;
                }

                // The four attach flags come from CurrentData. Undo sets the same four from
                // PreData, and the wall keeps no previous-value fields of its own.
                paramter.Wall.UpAttach = paramter.CurrentData._upAttach;
                paramter.Wall.DownAttach = paramter.CurrentData._downAttach;
                paramter.Wall.LeftAttach = paramter.CurrentData._leftAttach;
                paramter.Wall.RightAttach = paramter.CurrentData._rightAttach;

                paramter.Wall.ReCal();
            }
        }

        public void Undo()
        {
            if (_paramterObj.type == CommandType.Update_Wall)
            {
                UIWallParameter paramter = _paramterObj;
                if (paramter.Wall == null)
                {
                    paramter.Wall = VirtualCCHelper.ReleationMap[paramter.TargetID] as global::Assets.Scripts.Comm.Wall;
                }
                if (paramter.Wall.AttachObject == null)
                {
                    paramter.Wall = VirtualCCHelper.ReleationMap[paramter.TargetID] as global::Assets.Scripts.Comm.Wall;
                }

                paramter.Wall.UpAttach = paramter.PreData._upAttach;
                paramter.Wall.DownAttach = paramter.PreData._downAttach;
                paramter.Wall.LeftAttach = paramter.PreData._leftAttach;
                paramter.Wall.RightAttach = paramter.PreData._rightAttach;

                paramter.Wall.ReCal();
            }
        }

        public virtual string SaveToString()
        {
            return JsonUtility.ToJson(this);
        }

        public virtual int GetCmdID()
        {
            return cmdID;
        }

        public virtual int GetTargetID()
        {
            return _paramterObj.TargetID;
        }

        public virtual CCBase GetCCBase()
        {
            return _paramterObj.Wall;
        }
    }

    /// <summary>
    /// Changes a security frame's SecurityFrameCount under command ID 524, and refreshes its bar
    /// variables on the canvas.
    /// </summary>
    class UpdateCmd_SecurityFrame : ICmd
    {
        [SerializeField]
        private int id;
        [SerializeField]
        private UISecurityFrameParameter _paramterObj;
        public int cmdID = 524;


        public UpdateCmd_SecurityFrame(int _id, BaseParameter paramterObj)
        {
            id = _id;
            _paramterObj = paramterObj as UISecurityFrameParameter;
        }

        public void Execute()
        {
            if (_paramterObj.type == CommandType.Update_SecurityFrame)
            {
                if (_paramterObj.SecurityFrame == null)
                {
                    _paramterObj.SecurityFrame = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as global::Assets.Scripts.Comm.SecurityFrame;
                }
                if (_paramterObj.SecurityFrame.AttachObject == null)
                {
                    _paramterObj.SecurityFrame = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as global::Assets.Scripts.Comm.SecurityFrame;
                }
                // The canvas variables are cleared while the old count is still set. They are
                // added back through AddSecurityFrameBarVariable once ReCal has applied the new
                // count.
                VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanSecurityFrameVariable(_paramterObj.SecurityFrame);

                // Example: PreData._count 3 and CurrentData._count 5 give a count of 5 here and 3
                // again after Undo.
                _paramterObj.SecurityFrame.SecurityFrameCount = _paramterObj.CurrentData._count;
                _paramterObj.SecurityFrame.ReCal();
                VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddSecurityFrameBarVariable(_paramterObj.SecurityFrame);
            }
        }

        /// <summary>
        /// Differs from Execute only in taking the count from PreData.
        /// </summary>
        public void Undo()
        {
            if (_paramterObj.type == CommandType.Update_SecurityFrame)
            {

                if (_paramterObj.SecurityFrame == null)
                {
                    _paramterObj.SecurityFrame = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as global::Assets.Scripts.Comm.SecurityFrame;
                }
                if (_paramterObj.SecurityFrame.AttachObject == null)
                {
                    _paramterObj.SecurityFrame = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as global::Assets.Scripts.Comm.SecurityFrame;
                }
                VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanSecurityFrameVariable(_paramterObj.SecurityFrame);

                _paramterObj.SecurityFrame.SecurityFrameCount = _paramterObj.PreData._count;
                _paramterObj.SecurityFrame.ReCal();
                VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddSecurityFrameBarVariable(_paramterObj.SecurityFrame);
            }
        }

        public virtual string SaveToString()
        {
            return JsonUtility.ToJson(this);
        }

        public virtual int GetCmdID()
        {
            return cmdID;
        }

        public virtual int GetTargetID()
        {
            return _paramterObj.TargetID;
        }
        /// <summary>
        /// Returns null even after the security frame has been resolved, so callers get no element
        /// from this command.
        /// </summary>
        public virtual CCBase GetCCBase()
        {
            return null;
        }
    }
