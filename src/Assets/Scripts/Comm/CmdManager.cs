/*
 * Reversible edit commands, one class per kind of model object: five frame types, a bar and a
 * glass leaf. Each class wraps a UI parameter object that holds a PreData snapshot, a CurrentData
 * snapshot, a TargetID and a cached model reference. Execute writes CurrentData onto the model and
 * Undo writes PreData back; both first resolve the model through VirtualCCHelper.ReleationMap when
 * the cached reference is null or has no AttachObject, then finish with ReCal. The FrameCAS and
 * glass leaf commands also clear and re-add DesignCanvas variables around ReCal. SaveToString
 * turns a command into JSON with Unity's JsonUtility, and the three getters expose the fixed
 * command id, the target id and the model object.
 */
using UnityEngine;
using Assets.Scripts.Models;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// Command for a FrameBEW. The second point is not stored in either snapshot: it is derived as
    /// P1 plus (BEWWidthMM, RightHeightMM) from the same snapshot, in both Execute and Undo.
    /// </summary>
    internal class UpdateCmd_FrameBEW : ICmd
    {
        /// <summary>
        /// Id supplied by the caller. It is set in the constructor and written into the JSON by
        /// SaveToString.
        /// </summary>
        [SerializeField]
        private int id;
        /// <summary>
        /// Shared by Execute, Undo and the getters. It holds both snapshots, the TargetID and a
        /// cached FrameBEW reference, which Execute and Undo may replace with a fresh lookup.
        /// </summary>
        [SerializeField]
        private UIFrameBEWParameter _paramterObj;
        /// <summary>
        /// Fixed value 510 for this command kind. GetCmdID returns it, and because it is a public
        /// field JsonUtility also writes it into the JSON.
        /// </summary>
        public int cmdID = 510;

        /// <summary>
        /// The as cast leaves _paramterObj null when paramterObj is not a UIFrameBEWParameter.
        /// Callers must therefore pass the matching type, or the first member access in Execute,
        /// Undo or GetTargetID throws NullReferenceException.
        /// </summary>
        public UpdateCmd_FrameBEW(int _id, Models.BaseParameter paramterObj)
        {
            id = _id;
            _paramterObj = paramterObj as UIFrameBEWParameter;
        }

        /// <summary>
        /// Writes CurrentData onto the frame. Nothing happens unless the parameter's type is
        /// Update_FrameBEW, so a parameter tagged for another command leaves the model untouched.
        /// </summary>
        public void Execute()
        {
            if (_paramterObj.type == Models.CommandType.Update_FrameBEW)
            {
                var _paramterObj = this._paramterObj;
                // The model is resolved lazily from ReleationMap by TargetID, so the command works
                // even when the parameter object arrived without a model reference. With the as
                // cast, a map entry of another type yields null here.
                if(_paramterObj.FrameBEW == null)
                {
                    _paramterObj.FrameBEW = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as FrameBEW;
                }
                // A cached frame that has lost its AttachObject is looked up again. The edit then
                // goes to whatever object ReleationMap currently holds for that TargetID, not to
                // the detached one.
                if(_paramterObj.FrameBEW.AttachObject == null)
                {
                    _paramterObj.FrameBEW = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as FrameBEW;
                }
                // Each Pre field gets the PreData value and its partner gets CurrentData. Undo
                // writes the same pairs with the snapshots swapped, so in both directions the
                // frame receives the state it is leaving next to the state it is entering.
                _paramterObj.FrameBEW.WallHeightMMPre = _paramterObj.PreData.WallHeightMM;
                _paramterObj.FrameBEW.WallHeightMM = _paramterObj.CurrentData.WallHeightMM;
                _paramterObj.FrameBEW.P1MMPre = _paramterObj.PreData.P1MM;
                // Derived rather than stored: P1MM (100, 0), BEWWidthMM 1200 and RightHeightMM 800
                // give P2 (1300, 800). LeftHeightMM does not enter into P2 at all.
                _paramterObj.FrameBEW.P2MMPre = _paramterObj.PreData.P1MM + new Vector2(_paramterObj.PreData.BEWWidthMM, _paramterObj.PreData.RightHeightMM);

                _paramterObj.FrameBEW.P1MM = _paramterObj.CurrentData.P1MM;
                _paramterObj.FrameBEW.P2MM = _paramterObj.CurrentData.P1MM + new Vector2(_paramterObj.CurrentData.BEWWidthMM, _paramterObj.CurrentData.RightHeightMM);

                _paramterObj.FrameBEW.BEWWidthMM = _paramterObj.CurrentData.BEWWidthMM;
                _paramterObj.FrameBEW.BEWWidthMMPre = _paramterObj.PreData.BEWWidthMM;
                _paramterObj.FrameBEW.LeftHeightMM = _paramterObj.CurrentData.LeftHeightMM;
                _paramterObj.FrameBEW.RightHeightMM = _paramterObj.CurrentData.RightHeightMM;
                _paramterObj.FrameBEW.LeftHeightMMPre = _paramterObj.PreData.LeftHeightMM;
                _paramterObj.FrameBEW.RightHeightMMPre = _paramterObj.PreData.RightHeightMM;
                // The join types and the two bar info modes have no Pre counterpart on the model,
                // so only the new values are written. The snapshot field BarJonType feeds
                // FrameBarJoinType.
                _paramterObj.FrameBEW.FrameBarJoinType = _paramterObj.CurrentData.BarJonType;
                _paramterObj.FrameBEW.QuaDrangleBarJoinType = _paramterObj.CurrentData.QuaDrangleBarJoinType;
                _paramterObj.FrameBEW.HBarInfoMode = _paramterObj.CurrentData.hBarInfoModeEnum;
                _paramterObj.FrameBEW.VBarInfoMode = _paramterObj.CurrentData.vBarInfoModeEnum;
                // ReCal runs only after every field has been assigned. The rebuild therefore sees
                // the complete new set of values rather than a mix of old and new.
                _paramterObj.FrameBEW.ReCal();
            }

        }

        /// <summary>
        /// Mirror of Execute with the same type guard and target lookup. PreData goes into the
        /// plain fields and CurrentData into the Pre fields, restoring the frame as it was before
        /// Execute.
        /// </summary>
        public void Undo()
        {
            if (_paramterObj.type == Models.CommandType.Update_FrameBEW)
            {
                var _paramterObj = this._paramterObj;
                if (_paramterObj.FrameBEW == null)
                {
                    _paramterObj.FrameBEW = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as FrameBEW;
                }
                if (_paramterObj.FrameBEW.AttachObject == null)
                {
                    _paramterObj.FrameBEW = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as FrameBEW;
                }
                _paramterObj.FrameBEW.WallHeightMMPre = _paramterObj.CurrentData.WallHeightMM;
                _paramterObj.FrameBEW.WallHeightMM = _paramterObj.PreData.WallHeightMM;

                // P2 is rebuilt from PreData exactly as Execute builds it from CurrentData: P1MM
                // plus (BEWWidthMM, RightHeightMM).
                _paramterObj.FrameBEW.P1MM = _paramterObj.PreData.P1MM;
                _paramterObj.FrameBEW.P2MM = _paramterObj.PreData.P1MM + new Vector2(_paramterObj.PreData.BEWWidthMM, _paramterObj.PreData.RightHeightMM);

                _paramterObj.FrameBEW.P1MMPre = _paramterObj.CurrentData.P1MM;
                _paramterObj.FrameBEW.P2MMPre = _paramterObj.CurrentData.P1MM + new Vector2(_paramterObj.CurrentData.BEWWidthMM, _paramterObj.CurrentData.RightHeightMM);

                _paramterObj.FrameBEW.BEWWidthMM = _paramterObj.PreData.BEWWidthMM;
                _paramterObj.FrameBEW.BEWWidthMMPre = _paramterObj.CurrentData.BEWWidthMM;
                _paramterObj.FrameBEW.LeftHeightMM = _paramterObj.PreData.LeftHeightMM;
                _paramterObj.FrameBEW.RightHeightMM = _paramterObj.PreData.RightHeightMM;
                _paramterObj.FrameBEW.LeftHeightMMPre = _paramterObj.CurrentData.LeftHeightMM;
                _paramterObj.FrameBEW.RightHeightMMPre = _paramterObj.CurrentData.RightHeightMM;
                _paramterObj.FrameBEW.FrameBarJoinType = _paramterObj.PreData.BarJonType;
                _paramterObj.FrameBEW.QuaDrangleBarJoinType = _paramterObj.PreData.QuaDrangleBarJoinType;
                _paramterObj.FrameBEW.HBarInfoMode = _paramterObj.PreData.hBarInfoModeEnum;
                _paramterObj.FrameBEW.VBarInfoMode = _paramterObj.PreData.vBarInfoModeEnum;
                // Rebuilds the frame from the restored values once all fields, including the join
                // types and bar modes from PreData, are in place.
                _paramterObj.FrameBEW.ReCal();
            }
        }

        /// <summary>
        /// JsonUtility writes public fields and [SerializeField] private fields, so the JSON
        /// contains cmdID, id and _paramterObj. How much of the parameter object appears depends on
        /// how its own type is serialized.
        /// </summary>
        public virtual string SaveToString()
        {
            string res = JsonUtility.ToJson(this);
            return res;
        }

        public virtual int GetCmdID()
        {
            return cmdID;
        }

        /// <summary>
        /// Reads TargetID from the parameter object, so it relies on the constructor's cast having
        /// succeeded.
        /// </summary>
        public virtual int GetTargetID()
        {
            return _paramterObj.TargetID;
        }

        /// <summary>
        /// Returns the cached FrameBEW. This is null until Execute or Undo resolves it, unless the
        /// parameter object was created with a reference already set.
        /// </summary>
        public virtual Interface.CCBase GetCCBase()
        {
            return _paramterObj.FrameBEW;
        }
    }

    /// <summary>
    /// Command for a FrameTR. Unlike FrameBEW, both points come straight from the snapshots, and
    /// the extra value is TRHeightMM, which feeds the TriagnelHeightMM pair.
    /// </summary>
    internal class UpdateCmd_FrameTR : ICmd
    {
        [SerializeField]
        private int id;
        [SerializeField]
        private UIFrameTRParameter _paramterObj;
        /// <summary>
        /// Fixed value 511 for this command kind, returned by GetCmdID and included in the JSON.
        /// </summary>
        public int cmdID = 511;

        public UpdateCmd_FrameTR(int _id, Models.BaseParameter paramterObj)
        {
            id = _id;
            // As with every command here, a parameter of another type leaves the field null, and
            // later member access throws.
            _paramterObj = paramterObj as UIFrameTRParameter;
        }

        /// <summary>
        /// Uses the same type guard and two-step lookup as the other frame commands. CurrentData
        /// then goes into the plain fields and PreData into the Pre fields.
        /// </summary>
        public void Execute()
        {
            if (_paramterObj.type == Models.CommandType.Update_FrameTR)
            {
                var _paramterObj = this._paramterObj;
                if(_paramterObj.FrameTR == null)
                {
                    _paramterObj.FrameTR = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as FrameTR;
                }
                if(_paramterObj.FrameTR.AttachObject == null)
                {
                    _paramterObj.FrameTR = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as FrameTR;
                }
                _paramterObj.FrameTR.WallHeightMMPre = _paramterObj.PreData.WallHeightMM;
                _paramterObj.FrameTR.WallHeightMM = _paramterObj.CurrentData.WallHeightMM;
                // Both P1MM and P2MM are copied from the snapshots as they stand, with no
                // derivation from widths or heights.
                _paramterObj.FrameTR.P1MMPre = _paramterObj.PreData.P1MM;
                _paramterObj.FrameTR.P2MMPre = _paramterObj.PreData.P2MM;
                _paramterObj.FrameTR.P1MM = _paramterObj.CurrentData.P1MM;
                _paramterObj.FrameTR.P2MM = _paramterObj.CurrentData.P2MM;
                // The snapshot's TRHeightMM feeds the model's TriagnelHeightMM, paired with its
                // Pre field like the heights and points.
                _paramterObj.FrameTR.TriagnelHeightMMPre = _paramterObj.PreData.TRHeightMM;
                _paramterObj.FrameTR.TriagnelHeightMM = _paramterObj.CurrentData.TRHeightMM;
                // The join type and bar info modes have no Pre fields, so only the incoming
                // snapshot's values are written.
                _paramterObj.FrameTR.FrameBarJoinType = _paramterObj.CurrentData.BarJonType;
                _paramterObj.FrameTR.HBarInfoMode = _paramterObj.CurrentData.hBarInfoModeEnum;
                _paramterObj.FrameTR.VBarInfoMode = _paramterObj.CurrentData.vBarInfoModeEnum;

                _paramterObj.FrameTR.ReCal();
            }
        }

        /// <summary>
        /// Mirror of Execute: PreData is restored into the plain fields and CurrentData goes into
        /// the Pre fields before ReCal.
        /// </summary>
        public void Undo()
        {
            if (_paramterObj.type == Models.CommandType.Update_FrameTR)
            {
                var _paramterObj = this._paramterObj;
                if (_paramterObj.FrameTR == null)
                {
                    _paramterObj.FrameTR = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as FrameTR;
                }

                if (_paramterObj.FrameTR.AttachObject == null)
                {
                    _paramterObj.FrameTR = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as FrameTR;
                }

                // Same pairs as Execute with the snapshots swapped, so a later Execute on this
                // command restores CurrentData again.
                _paramterObj.FrameTR.WallHeightMMPre = _paramterObj.CurrentData.WallHeightMM;
                _paramterObj.FrameTR.WallHeightMM = _paramterObj.PreData.WallHeightMM;
                _paramterObj.FrameTR.P1MMPre = _paramterObj.CurrentData.P1MM;
                _paramterObj.FrameTR.P2MMPre = _paramterObj.CurrentData.P2MM;
                _paramterObj.FrameTR.P1MM = _paramterObj.PreData.P1MM;
                _paramterObj.FrameTR.P2MM = _paramterObj.PreData.P2MM;
                _paramterObj.FrameTR.TriagnelHeightMMPre = _paramterObj.CurrentData.TRHeightMM;
                _paramterObj.FrameTR.TriagnelHeightMM = _paramterObj.PreData.TRHeightMM;
                _paramterObj.FrameTR.FrameBarJoinType = _paramterObj.PreData.BarJonType;
                _paramterObj.FrameTR.HBarInfoMode = _paramterObj.PreData.hBarInfoModeEnum;
                _paramterObj.FrameTR.VBarInfoMode = _paramterObj.PreData.vBarInfoModeEnum;
                _paramterObj.FrameTR.ReCal();
            }
        }

        /// <summary>
        /// Serializes cmdID, id and _paramterObj through JsonUtility, as in the other commands.
        /// </summary>
        public virtual string SaveToString()
        {
            string res = JsonUtility.ToJson(this);
            return res;
        }

        public virtual int GetCmdID()
        {
            return cmdID;
        }

        public virtual int GetTargetID()
        {
            return _paramterObj.TargetID;
        }

        public virtual Interface.CCBase GetCCBase()
        {
            // Null until Execute or Undo has resolved the FrameTR, unless the parameter object
            // already carried it.
            return _paramterObj.FrameTR;
        }
    }

    /// <summary>
    /// Command for a FrameSA. It carries wall height, arc height and both points, but among the bar
    /// settings only the join type: no horizontal or vertical bar info mode is written.
    /// </summary>
    internal class UpdateCmd_FrameSA : ICmd
    {
        [SerializeField]
        private int id;
        [SerializeField]
        private UIFrameSAParameter _paramterObj;
        /// <summary>
        /// Fixed value 512 for this command kind, returned by GetCmdID and included in the JSON.
        /// </summary>
        public int cmdID = 512;

        public UpdateCmd_FrameSA(int _id, Models.BaseParameter paramterObj)
        {
            id = _id;
            _paramterObj = paramterObj as UIFrameSAParameter;
        }

        /// <summary>
        /// Applies CurrentData when the type is Update_FrameSA, after resolving the model through
        /// ReleationMap if needed.
        /// </summary>
        public void Execute()
        {
            if (_paramterObj.type == Models.CommandType.Update_FrameSA)
            {
                var _paramterObj = this._paramterObj;
                if (_paramterObj.FrameSA == null)
                {
                    _paramterObj.FrameSA = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as FrameSA;
                }
                if (_paramterObj.FrameSA.AttachObject == null)
                {
                    _paramterObj.FrameSA = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as FrameSA;
                }
                _paramterObj.FrameSA.WallHeightMMPre = _paramterObj.PreData.WallHeightMM;
                _paramterObj.FrameSA.WallHeightMM = _paramterObj.CurrentData.WallHeightMM;
                // ArcHeightMM has a Pre partner like WallHeightMM, so the frame receives both the
                // old and the new arc height.
                _paramterObj.FrameSA.ArcHeightMMPre = _paramterObj.PreData.ArcHeightMM;
                _paramterObj.FrameSA.ArcHeightMM = _paramterObj.CurrentData.ArcHeightMM;
                _paramterObj.FrameSA.P1MMPre = _paramterObj.PreData.P1MM;
                _paramterObj.FrameSA.P2MMPre = _paramterObj.PreData.P2MM;
                _paramterObj.FrameSA.P1MM = _paramterObj.CurrentData.P1MM;
                _paramterObj.FrameSA.P2MM = _paramterObj.CurrentData.P2MM;
                // The join type is the only setting here without a Pre partner.
                _paramterObj.FrameSA.FrameBarJoinType = _paramterObj.CurrentData.BarJonType;
                _paramterObj.FrameSA.ReCal();
            }
        }

        /// <summary>
        /// Mirror of Execute: PreData goes into the plain fields and CurrentData into the Pre
        /// fields.
        /// </summary>
        public void Undo()
        {
            if (_paramterObj.type == Models.CommandType.Update_FrameSA)
            {
                var _paramterObj = this._paramterObj;
                if (_paramterObj.FrameSA == null)
                {
                    _paramterObj.FrameSA = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as FrameSA;
                }
                if (_paramterObj.FrameSA.AttachObject == null)
                {
                    _paramterObj.FrameSA = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as FrameSA;
                }

                _paramterObj.FrameSA.WallHeightMMPre = _paramterObj.CurrentData.WallHeightMM;
                _paramterObj.FrameSA.WallHeightMM = _paramterObj.PreData.WallHeightMM;
                // The arc height pair is swapped like the wall height pair, so ReCal sees the
                // Execute values as the previous state.
                _paramterObj.FrameSA.ArcHeightMMPre = _paramterObj.CurrentData.ArcHeightMM;
                _paramterObj.FrameSA.ArcHeightMM = _paramterObj.PreData.ArcHeightMM;
                _paramterObj.FrameSA.P1MMPre = _paramterObj.CurrentData.P1MM;
                _paramterObj.FrameSA.P2MMPre = _paramterObj.CurrentData.P2MM;
                _paramterObj.FrameSA.P1MM = _paramterObj.PreData.P1MM;
                _paramterObj.FrameSA.P2MM = _paramterObj.PreData.P2MM;
                _paramterObj.FrameSA.FrameBarJoinType = _paramterObj.PreData.BarJonType;
                _paramterObj.FrameSA.ReCal();
            }
        }

        /// <summary>
        /// Serializes cmdID, id and _paramterObj through JsonUtility.
        /// </summary>
        public virtual string SaveToString()
        {
            string res = JsonUtility.ToJson(this);
            return res;
        }

        public virtual int GetCmdID()
        {
            return cmdID;
        }

        public virtual int GetTargetID()
        {
            return _paramterObj.TargetID;
        }

        public virtual Interface.CCBase GetCCBase()
        {
            // Null until Execute or Undo has resolved the FrameSA from ReleationMap, unless it was
            // set on the parameter object.
            return _paramterObj.FrameSA;
        }
    }

    /// <summary>
    /// Command for a FrameCA. It writes the same fields as the FrameSA command plus the horizontal
    /// and vertical bar info modes.
    /// </summary>
    internal class UpdateCmd_FrameCA : ICmd
    {
        [SerializeField]
        private int id;
        [SerializeField]
        private UIFrameCAParameter _paramterObj;
        /// <summary>
        /// Fixed value 513 for this command kind, returned by GetCmdID and included in the JSON.
        /// </summary>
        public int cmdID = 513;

        public UpdateCmd_FrameCA(int _id, Models.BaseParameter paramterObj)
        {
            id = _id;
            _paramterObj = paramterObj as UIFrameCAParameter;
        }

        /// <summary>
        /// Applies CurrentData only for Update_FrameCA parameters, after the shared two-step target
        /// lookup.
        /// </summary>
        public void Execute()
        {
            if (_paramterObj.type == Models.CommandType.Update_FrameCA)
            {
                var _paramterObj = this._paramterObj;
                if (_paramterObj.FrameCA == null)
                {
                    _paramterObj.FrameCA = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as FrameCA;
                }
                if (_paramterObj.FrameCA.AttachObject == null)
                {
                    _paramterObj.FrameCA = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as FrameCA;
                }
                _paramterObj.FrameCA.WallHeightMMPre = _paramterObj.PreData.WallHeightMM;
                _paramterObj.FrameCA.WallHeightMM = _paramterObj.CurrentData.WallHeightMM;
                _paramterObj.FrameCA.ArcHeightMMPre = _paramterObj.PreData.ArcHeightMM;
                _paramterObj.FrameCA.ArcHeightMM = _paramterObj.CurrentData.ArcHeightMM;
                _paramterObj.FrameCA.P1MMPre = _paramterObj.PreData.P1MM;
                _paramterObj.FrameCA.P2MMPre = _paramterObj.PreData.P2MM;
                _paramterObj.FrameCA.P1MM = _paramterObj.CurrentData.P1MM;
                _paramterObj.FrameCA.P2MM = _paramterObj.CurrentData.P2MM;
                _paramterObj.FrameCA.FrameBarJoinType = _paramterObj.CurrentData.BarJonType;
                // The bar info modes, like the join type, are written only from the incoming
                // snapshot because the model has no Pre field for them.
                _paramterObj.FrameCA.HBarInfoMode = _paramterObj.CurrentData.hBarInfoModeEnum;
                _paramterObj.FrameCA.VBarInfoMode = _paramterObj.CurrentData.vBarInfoModeEnum;
                _paramterObj.FrameCA.ReCal();
            }
        }

        /// <summary>
        /// Mirror of Execute: PreData is restored and CurrentData becomes the Pre state before
        /// ReCal.
        /// </summary>
        public void Undo()
        {
            if (_paramterObj.type == Models.CommandType.Update_FrameCA)
            {
                var _paramterObj = this._paramterObj;
                if (_paramterObj.FrameCA == null)
                {
                    _paramterObj.FrameCA = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as FrameCA;
                }
                if (_paramterObj.FrameCA.AttachObject == null)
                {
                    _paramterObj.FrameCA = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as FrameCA;
                }
                _paramterObj.FrameCA.WallHeightMMPre = _paramterObj.CurrentData.WallHeightMM;
                _paramterObj.FrameCA.WallHeightMM = _paramterObj.PreData.WallHeightMM;
                _paramterObj.FrameCA.ArcHeightMMPre = _paramterObj.CurrentData.ArcHeightMM;
                _paramterObj.FrameCA.ArcHeightMM = _paramterObj.PreData.ArcHeightMM;
                _paramterObj.FrameCA.P1MMPre = _paramterObj.CurrentData.P1MM;
                _paramterObj.FrameCA.P2MMPre = _paramterObj.CurrentData.P2MM;
                _paramterObj.FrameCA.P1MM = _paramterObj.PreData.P1MM;
                _paramterObj.FrameCA.P2MM = _paramterObj.PreData.P2MM;
                _paramterObj.FrameCA.FrameBarJoinType = _paramterObj.PreData.BarJonType;
                // Undo restores the bar info modes from PreData so the frame's bar layout matches
                // its state before Execute.
                _paramterObj.FrameCA.HBarInfoMode = _paramterObj.PreData.hBarInfoModeEnum;
                _paramterObj.FrameCA.VBarInfoMode = _paramterObj.PreData.vBarInfoModeEnum;
                _paramterObj.FrameCA.ReCal();
            }
        }

        /// <summary>
        /// Serializes cmdID, id and _paramterObj through JsonUtility.
        /// </summary>
        public virtual string SaveToString()
        {
            string res = JsonUtility.ToJson(this);
            return res;
        }

        public virtual int GetCmdID()
        {
            return cmdID;
        }

        public virtual int GetTargetID()
        {
            return _paramterObj.TargetID;
        }

        public virtual Interface.CCBase GetCCBase()
        {
            // Null until Execute or Undo has resolved the FrameCA, unless the parameter object
            // already held it.
            return _paramterObj.FrameCA;
        }
    }

    /// <summary>
    /// Command for a FrameCAS. It adds an arc count and two arc distances to the FrameCA fields and
    /// keeps the DesignCanvas FrameCAS variables in step with the frame.
    /// </summary>
    internal class UpdateCmd_FrameCAS : ICmd
    {
        [SerializeField]
        private int id;
        [SerializeField]
        private UIFrameCASParameter _paramterObj;
        /// <summary>
        /// Fixed value 514 for this command kind, returned by GetCmdID and included in the JSON.
        /// </summary>
        public int cmdID = 514;

        public UpdateCmd_FrameCAS(int _id, Models.BaseParameter paramterObj)
        {
            id = _id;
            _paramterObj = paramterObj as UIFrameCASParameter;
        }

        /// <summary>
        /// Applies CurrentData only for Update_FrameCAS parameters, then runs the canvas and
        /// recalculation sequence below.
        /// </summary>
        public void Execute()
        {
            if (_paramterObj.type == Models.CommandType.Update_FrameCAS)
            {
                var _paramterObj = this._paramterObj;
                if (_paramterObj.FrameCAS == null)
                {
                    _paramterObj.FrameCAS = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as FrameCAS;
                }
                if (_paramterObj.FrameCAS.AttachObject == null)
                {
                    _paramterObj.FrameCAS = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as FrameCAS;
                }
                _paramterObj.FrameCAS.WallHeightMMPre = _paramterObj.PreData.WallHeightMM;
                _paramterObj.FrameCAS.WallHeightMM = _paramterObj.CurrentData.WallHeightMM;
                _paramterObj.FrameCAS.ArcHeightMMPre = _paramterObj.PreData.ArcHeightMM;
                _paramterObj.FrameCAS.ArcHeightMM = _paramterObj.CurrentData.ArcHeightMM;
                // Snapshot and model names differ here: ArcCount feeds UniformCount, ArcInOutDisMM
                // feeds ArcInSDisMM, and ArcFrameMM feeds ArcInSFrameDisMM. Each pair gets its Pre
                // value too.
                _paramterObj.FrameCAS.UniformCountPre = _paramterObj.PreData.ArcCount;
                _paramterObj.FrameCAS.ArcInSDisMMPre = _paramterObj.PreData.ArcInOutDisMM;
                _paramterObj.FrameCAS.ArcInSFrameDisMMPre = _paramterObj.PreData.ArcFrameMM;
                _paramterObj.FrameCAS.UniformCount = _paramterObj.CurrentData.ArcCount;
                _paramterObj.FrameCAS.ArcInSDisMM = _paramterObj.CurrentData.ArcInOutDisMM;
                _paramterObj.FrameCAS.ArcInSFrameDisMM = _paramterObj.CurrentData.ArcFrameMM;
                _paramterObj.FrameCAS.P1MMPre = _paramterObj.PreData.P1MM;
                _paramterObj.FrameCAS.P2MMPre = _paramterObj.PreData.P2MM;
                _paramterObj.FrameCAS.P1MM = _paramterObj.CurrentData.P1MM;
                _paramterObj.FrameCAS.P2MM = _paramterObj.CurrentData.P2MM;
                _paramterObj.FrameCAS.FrameBarJoinType = _paramterObj.CurrentData.BarJonType;
                _paramterObj.FrameCAS.HBarInfoMode = _paramterObj.CurrentData.hBarInfoModeEnum;
                _paramterObj.FrameCAS.VBarInfoMode = _paramterObj.CurrentData.vBarInfoModeEnum;
                // Order matters here. The canvas variables are cleaned after the fields change but
                // before ReCal, and re-added after ReCal, so AddFrameCASVariable sees the
                // recalculated frame. The DesignCanvas is fetched from
                // VirtualCCHelper.RootGroupObject on each call.
                VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanFrameCASVariable(_paramterObj);
                _paramterObj.FrameCAS.ReCal();
                VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddFrameCASVariable(_paramterObj);
                // ReCalArcOutIn runs last, after both ReCal and the re-adding of the canvas
                // variables.
                _paramterObj.FrameCAS.ReCalArcOutIn();
            }
        }

        /// <summary>
        /// Mirror of Execute: PreData goes into the plain fields and CurrentData into the Pre
        /// fields. It uses the same clean, ReCal, add and ReCalArcOutIn order.
        /// </summary>
        public void Undo()
        {
            if (_paramterObj.type == Models.CommandType.Update_FrameCAS)
            {
                var _paramterObj = this._paramterObj;
                if (_paramterObj.FrameCAS == null)
                {
                    _paramterObj.FrameCAS = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as FrameCAS;
                }
                if (_paramterObj.FrameCAS.AttachObject == null)
                {
                    _paramterObj.FrameCAS = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as FrameCAS;
                }
                _paramterObj.FrameCAS.WallHeightMMPre = _paramterObj.CurrentData.WallHeightMM;
                _paramterObj.FrameCAS.WallHeightMM = _paramterObj.PreData.WallHeightMM;
                _paramterObj.FrameCAS.ArcHeightMMPre = _paramterObj.CurrentData.ArcHeightMM;
                _paramterObj.FrameCAS.ArcHeightMM = _paramterObj.PreData.ArcHeightMM;
                // The three arc values are swapped the same way as in Execute, using the same name
                // mapping between snapshot and model.
                _paramterObj.FrameCAS.UniformCountPre = _paramterObj.CurrentData.ArcCount;
                _paramterObj.FrameCAS.ArcInSDisMMPre = _paramterObj.CurrentData.ArcInOutDisMM;
                _paramterObj.FrameCAS.ArcInSFrameDisMMPre = _paramterObj.CurrentData.ArcFrameMM;
                _paramterObj.FrameCAS.UniformCount = _paramterObj.PreData.ArcCount;
                _paramterObj.FrameCAS.ArcInSDisMM = _paramterObj.PreData.ArcInOutDisMM;
                _paramterObj.FrameCAS.ArcInSFrameDisMM = _paramterObj.PreData.ArcFrameMM;
                _paramterObj.FrameCAS.P1MMPre = _paramterObj.CurrentData.P1MM;
                _paramterObj.FrameCAS.P2MMPre = _paramterObj.CurrentData.P2MM;
                _paramterObj.FrameCAS.P1MM = _paramterObj.PreData.P1MM;
                _paramterObj.FrameCAS.P2MM = _paramterObj.PreData.P2MM;
                _paramterObj.FrameCAS.FrameBarJoinType = _paramterObj.PreData.BarJonType;
                _paramterObj.FrameCAS.HBarInfoMode = _paramterObj.PreData.hBarInfoModeEnum;
                _paramterObj.FrameCAS.VBarInfoMode = _paramterObj.PreData.vBarInfoModeEnum;
                // Same sequence as Execute, so the canvas variables are rebuilt for the restored
                // frame rather than left from the undone state.
                VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanFrameCASVariable(_paramterObj);
                _paramterObj.FrameCAS.ReCal();
                VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddFrameCASVariable(_paramterObj);
                _paramterObj.FrameCAS.ReCalArcOutIn();
            }
        }

        /// <summary>
        /// Serializes cmdID, id and _paramterObj through JsonUtility.
        /// </summary>
        public virtual string SaveToString()
        {
            string res = JsonUtility.ToJson(this);
            return res;
        }

        public virtual int GetCmdID()
        {
            return cmdID;
        }

        public virtual int GetTargetID()
        {
            return _paramterObj.TargetID;
        }

        public virtual Interface.CCBase GetCCBase()
        {
            // Null until Execute or Undo has resolved the FrameCAS, unless the parameter object
            // already held it.
            return _paramterObj.FrameCAS;
        }
    }


    /// <summary>
    /// Command that sets a bar's alignment and shifts the bar sideways by an offset. It stores no
    /// positions, so Undo moves the bar back by recomputing the same shift and subtracting it.
    /// </summary>
    internal class UpdateCmd_Bar : ICmd
    {
        [SerializeField]
        private int id;
        [SerializeField]
        private UIBarParameter _paramterObj;
        /// <summary>
        /// Fixed value 501 for this command kind, returned by GetCmdID and included in the JSON.
        /// </summary>
        public int cmdID = 501;

        public UpdateCmd_Bar(int _id, Models.BaseParameter paramterObj)
        {
            id = _id;
            _paramterObj = paramterObj as UIBarParameter;
        }

        /// <summary>
        /// Applies the CurrentData alignment and offset to the Bar when the type is Update_Bar.
        /// </summary>
        public void Execute()
        {
            if(_paramterObj.type == Models.CommandType.Update_Bar)
            {
                var _paramterObj = this._paramterObj;
                if(_paramterObj.Bar == null)
                {
                    _paramterObj.Bar = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as Bar;
                }
                if (_paramterObj.Bar.AttachObject == null)
                {
                    _paramterObj.Bar = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as Bar;
                }
                // The alignment is written straight into the bar's _barAlign field before the move
                // and before ReCal.
                _paramterObj.Bar._barAlign = _paramterObj.CurrentData.Align;
                float realOffset = _paramterObj.CurrentData.Offset;
                // The offset is scaled by 0.001, then rounded by formatting with
                // VirtualCCHelper.MAccuracy and parsing back. For example, Offset 25 becomes 0.025
                // before the rounding step.
                realOffset = float.Parse((realOffset * 0.001f).ToString(VirtualCCHelper.MAccuracy));
                // An Up or Right reference flips the sign. Offset 25 with RefBar Up gives -0.025,
                // so a horizontal bar has both P1M and P2M moved by -0.025 in y.
                if (_paramterObj.CurrentData.RefBar == RefBarPos.Up || _paramterObj.CurrentData.RefBar == RefBarPos.Right)
                {
                    realOffset = -realOffset;
                }
                // Horizontal bars move in y and vertical bars in x, with both endpoints shifted by
                // the same vector so the bar keeps its length. A bar that is neither is not moved,
                // but ReCal still runs.
                if(_paramterObj.Bar.IsHorizontal())
                {
                    _paramterObj.Bar.UpdateBar(_paramterObj.Bar.P1M + new Vector2(0, realOffset), _paramterObj.Bar.P2M + new Vector2(0, realOffset));
                }
                else if(_paramterObj.Bar.IsVertical())
                {
                    _paramterObj.Bar.UpdateBar(_paramterObj.Bar.P1M + new Vector2(realOffset, 0), _paramterObj.Bar.P2M + new Vector2(realOffset, 0));
                }
                else
                {
                    //斜梃
                }
                _paramterObj.Bar.ReCal();
            }
        }

        /// <summary>
        /// Restores PreData.Align but recomputes the offset from CurrentData, with the same
        /// scaling, rounding and sign, and subtracts it. The bar returns exactly to its earlier
        /// place only if P1M and P2M have not changed since Execute.
        /// </summary>
        public void Undo()
        {
            if (_paramterObj.type == Models.CommandType.Update_Bar)
            {
                var _paramterObj = this._paramterObj;
                if (_paramterObj.Bar == null)
                {
                    _paramterObj.Bar = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as Bar;
                }
                if (_paramterObj.Bar.AttachObject == null)
                {
                    _paramterObj.Bar = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as Bar;
                }
                _paramterObj.Bar._barAlign = _paramterObj.PreData.Align;
                float realOffset = _paramterObj.CurrentData.Offset;
                realOffset = float.Parse((realOffset * 0.001f).ToString(VirtualCCHelper.MAccuracy));
                if (_paramterObj.CurrentData.RefBar == RefBarPos.Up || _paramterObj.CurrentData.RefBar == RefBarPos.Right)
                {
                    realOffset = -realOffset;
                }
                if (_paramterObj.Bar.IsHorizontal())
                {
                    // Subtracting the same vector that Execute added reverses the move, for
                    // example shifting a horizontal bar by +0.025 in y when Execute shifted it by
                    // -0.025.
                    _paramterObj.Bar.UpdateBar(_paramterObj.Bar.P1M - new Vector2(0, realOffset), _paramterObj.Bar.P2M -  new Vector2(0, realOffset));
                }
                else if (_paramterObj.Bar.IsVertical())
                {
                    _paramterObj.Bar.UpdateBar(_paramterObj.Bar.P1M - new Vector2(realOffset, 0), _paramterObj.Bar.P2M - new Vector2(realOffset, 0));
                }
                else
                {
                    //斜梃
                }
                _paramterObj.Bar.ReCal();
            }
        }

        /// <summary>
        /// Serializes cmdID, id and _paramterObj through JsonUtility.
        /// </summary>
        public virtual string SaveToString()
        {
            string res = JsonUtility.ToJson(this);
            return res;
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
        /// Returns null even though the command edits a Bar, so callers of GetCCBase get no model
        /// object from this command.
        /// </summary>
        public virtual Interface.CCBase GetCCBase()
        {
            return null;
        }
    }

    /// <summary>
    /// Command that sets a glass leaf's opening way, angle, join type and TORMENEX values. It clears and
    /// re-adds the leaf's DesignCanvas TORMENEX variables around the change.
    /// </summary>
    internal class UpdateCmd_GlassLeaf : ICmd
    {
        /// <summary>
        /// Id supplied by the caller, written into the JSON by SaveToString.
        /// </summary>
        [SerializeField]
        private int id;
        [SerializeField]
        private UIGlassLeafParameter _paramterObj;
        /// <summary>
        /// Fixed value 502 for this command kind, returned by GetCmdID and included in the JSON.
        /// </summary>
        public int cmdID = 502;

        public UpdateCmd_GlassLeaf(int _id, Models.BaseParameter paramterObj)
        {
            id = _id;
            _paramterObj = paramterObj as UIGlassLeafParameter;
        }

        /// <summary>
        /// Works on the field directly, without the local copy the other commands make, but uses
        /// the same type guard and two-step lookup through ReleationMap.
        /// </summary>
        public void Execute()
        {
            if(_paramterObj.type == Models.CommandType.Update_GlassLeaf)
            {
                if(_paramterObj.GlassLeaf == null)
                {
                    _paramterObj.GlassLeaf = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as Leaf;
                }
                if (_paramterObj.GlassLeaf.AttachObject == null)
                {
                    _paramterObj.GlassLeaf = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as Leaf;
                }
                //清除相关门扇生产备注
                VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanGlassLeafTORMENEXVariable(_paramterObj);
                // The model has no Pre fields, so only the incoming snapshot is written.
                // _frameJoinType feeds BarJoinType and _doorTORMENEX_ZymValue feeds
                // DoorTORMENEX_ZymValueMM.
                _paramterObj.GlassLeaf.LeafOpenWay = _paramterObj.CurrentData._leafOpenWay;
                _paramterObj.GlassLeaf.Angle = _paramterObj.CurrentData._angle;
                _paramterObj.GlassLeaf.BarJoinType = _paramterObj.CurrentData._frameJoinType;
                _paramterObj.GlassLeaf.DoorTORMENEX = _paramterObj.CurrentData._doorTORMENEX;
                _paramterObj.GlassLeaf.DoorTORMENEX_ZymValueMM = _paramterObj.CurrentData._doorTORMENEX_ZymValue;
                // ReCal runs before the TORMENEX variables are added back, so they come from the
                // recalculated leaf. The clean call above runs before any field of the leaf
                // changes.
                _paramterObj.GlassLeaf.ReCal();
                //重新添加相关门扇生产备注
                VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddGlassLeafTORMENEXVariable(_paramterObj);
            }
        }

        /// <summary>
        /// Same sequence as Execute, but with PreData. CurrentData is not written anywhere, since
        /// the leaf keeps no record of the state it leaves.
        /// </summary>
        public void Undo()
        {
            if(_paramterObj.type == Models.CommandType.Update_GlassLeaf)
            {
                if (_paramterObj.GlassLeaf == null)
                {
                    _paramterObj.GlassLeaf = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as Leaf;
                }
                if (_paramterObj.GlassLeaf.AttachObject == null)
                {
                    _paramterObj.GlassLeaf = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as Leaf;
                }
                //清除相关门扇生产备注
                VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanGlassLeafTORMENEXVariable(_paramterObj);
                // The restored values come from the underscore-prefixed PreData members, using the
                // same mapping as Execute.
                _paramterObj.GlassLeaf.LeafOpenWay = _paramterObj.PreData._leafOpenWay;
                _paramterObj.GlassLeaf.Angle = _paramterObj.PreData._angle;
                _paramterObj.GlassLeaf.BarJoinType = _paramterObj.PreData._frameJoinType;
                _paramterObj.GlassLeaf.DoorTORMENEX = _paramterObj.PreData._doorTORMENEX;
                _paramterObj.GlassLeaf.DoorTORMENEX_ZymValueMM = _paramterObj.PreData._doorTORMENEX_ZymValue;
                _paramterObj.GlassLeaf.ReCal();
                //重新添加相关门扇生产备注
                VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddGlassLeafTORMENEXVariable(_paramterObj);
            }
        }

        /// <summary>
        /// Serializes cmdID, id and _paramterObj through JsonUtility.
        /// </summary>
        public virtual string SaveToString()
        {
            string res = JsonUtility.ToJson(this);
            return res;
        }

        public virtual int GetCmdID()
        {
            return cmdID;
        }

        /// <summary>
        /// Reads TargetID from the parameter object, so it needs the constructor's cast to have
        /// produced a UIGlassLeafParameter.
        /// </summary>
        public virtual int GetTargetID()
        {
            return _paramterObj.TargetID;
        }

        /// <summary>
        /// Returns null, so this command exposes no model object through GetCCBase even though it
        /// edits a Leaf.
        /// </summary>
        public virtual Interface.CCBase GetCCBase()
        {
            return null;
        }
    }
}
