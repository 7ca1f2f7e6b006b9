/*
 * Undoable edit of a FrameUC: wall height, two positions, bar join type, four unfilled corners and
 * the horizontal and vertical bar info modes. Execute stores the outgoing wall height and
 * positions in the frame's Pre fields, then writes CurrentData. Undo stores the CurrentData values
 * as Pre and writes PreData. Both then run CleanFrameUCVariable, ReCal and AddFrameUCVariable on
 * the DesignCanvas from VirtualCCHelper.RootGroupObject, and finally ReUC. The frame is looked up
 * by TargetID in VirtualCCHelper.ReleationMap and cached on the shared parameter object.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using UnityEngine;

internal class UpdateCmd_FrameUC : ICmd
{
    [SerializeField]
    private int id;
    [SerializeField]
    private UIFrameUCParameter _paramterObj;

    /// <summary>
    /// Public so JsonUtility includes it; GetCmdID returns it.
    /// </summary>
    public int cmdID = 519;
    public UpdateCmd_FrameUC(int _id, BaseParameter paramterObj)
    {
        id = _id;
        // This is the same reference as the caller's parameter, or null if it is not a
        // UIFrameUCParameter.
        _paramterObj = paramterObj as UIFrameUCParameter;
    }

    public void Execute()
    {
        // Only Update_FrameUC parameters are applied; anything else leaves the frame untouched.
        if (_paramterObj.type == CommandType.Update_FrameUC)
        {
            UIFrameUCParameter paramterObj = _paramterObj;
            if (paramterObj.Frame == null)
            {
                paramterObj.Frame = VirtualCCHelper.ReleationMap[paramterObj.TargetID] as FrameUC;
            }
            // A cached frame with no AttachObject is replaced by the map's current entry for
            // TargetID.
            if (paramterObj.Frame.AttachObject == null)
            {
                paramterObj.Frame = VirtualCCHelper.ReleationMap[paramterObj.TargetID] as FrameUC;
            }
            // The Pre fields take the values being replaced. Example: PreData.WallHeightMM 2400
            // and CurrentData.WallHeightMM 2600 leave WallHeightMMPre 2400 and WallHeightMM 2600
            // after Execute, and the reverse after Undo.
            paramterObj.Frame.WallHeightMMPre = paramterObj.PreData.WallHeightMM;
            paramterObj.Frame.P1MMPre = paramterObj.PreData.P1MM;
            paramterObj.Frame.P2MMPre = paramterObj.PreData.P2MM;
            paramterObj.Frame.WallHeightMM = paramterObj.CurrentData.WallHeightMM;
            paramterObj.Frame.P1MM = paramterObj.CurrentData.P1MM;
            paramterObj.Frame.P2MM = paramterObj.CurrentData.P2MM;
            paramterObj.Frame.FrameBarJoinType= paramterObj.CurrentData.BarJonType;
            // Corner mapping: uCorner0 is LeftDown, uCorner1 LeftUp, uCorner2 RightDown and
            // uCorner3 RightUp, and each gets width, height and type from its snapshot entry. Undo
            // uses the same mapping, so a change in one method needs the same change in the other.
            paramterObj.Frame.uCorner0.WidthM = paramterObj.CurrentData.LeftDownUnfilledCorner.widthM;
            paramterObj.Frame.uCorner0.HeightM = paramterObj.CurrentData.LeftDownUnfilledCorner.heightM;
            paramterObj.Frame.uCorner0.unfilledCornerType = paramterObj.CurrentData.LeftDownUnfilledCorner.unfilledCornerType;
            paramterObj.Frame.uCorner1.WidthM = paramterObj.CurrentData.LeftUpUnfilledCorner.widthM;
            paramterObj.Frame.uCorner1.HeightM = paramterObj.CurrentData.LeftUpUnfilledCorner.heightM;
            paramterObj.Frame.uCorner1.unfilledCornerType = paramterObj.CurrentData.LeftUpUnfilledCorner.unfilledCornerType;
            paramterObj.Frame.uCorner2.WidthM = paramterObj.CurrentData.RightDownUnfilledCorner.widthM;
            paramterObj.Frame.uCorner2.HeightM = paramterObj.CurrentData.RightDownUnfilledCorner.heightM;
            paramterObj.Frame.uCorner2.unfilledCornerType = paramterObj.CurrentData.RightDownUnfilledCorner.unfilledCornerType;
            paramterObj.Frame.uCorner3.WidthM = paramterObj.CurrentData.RightUpUnfilledCorner.widthM;
            paramterObj.Frame.uCorner3.HeightM = paramterObj.CurrentData.RightUpUnfilledCorner.heightM;
            paramterObj.Frame.uCorner3.unfilledCornerType = paramterObj.CurrentData.RightUpUnfilledCorner.unfilledCornerType;
            // The bar info modes are the last fields set, before any recalculation, so ReCal sees
            // them.
            paramterObj.Frame.HBarInfoMode = paramterObj.CurrentData.hBarInfoModeEnum;
            paramterObj.Frame.VBarInfoMode = paramterObj.CurrentData.vBarInfoModeEnum;
            // Clean runs with the new values already on the frame, Add runs only after ReCal, and
            // ReUC runs after the variables are re-added. Moving any of these changes the state
            // each call works on.
            VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanFrameUCVariable(paramterObj);
            paramterObj.Frame.ReCal();
            VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddFrameUCVariable(paramterObj);
            paramterObj.Frame.ReUC();
        }
    }

    public void Undo()
    {
        if (_paramterObj.type == CommandType.Update_FrameUC)
        {
            UIFrameUCParameter paramterObj = _paramterObj;
            if (paramterObj.Frame == null)
            {
                paramterObj.Frame = VirtualCCHelper.ReleationMap[paramterObj.TargetID] as FrameUC;
            }
            if (paramterObj.Frame.AttachObject == null)
            {
                paramterObj.Frame = VirtualCCHelper.ReleationMap[paramterObj.TargetID] as FrameUC;
            }
            // This mirrors Execute: the outgoing CurrentData goes to the Pre fields and PreData
            // becomes current.
            paramterObj.Frame.WallHeightMMPre = paramterObj.CurrentData.WallHeightMM;
            paramterObj.Frame.P1MMPre = paramterObj.CurrentData.P1MM;
            paramterObj.Frame.P2MMPre = paramterObj.CurrentData.P2MM;
            paramterObj.Frame.WallHeightMM = paramterObj.PreData.WallHeightMM;
            paramterObj.Frame.P1MM = paramterObj.PreData.P1MM;
            paramterObj.Frame.P2MM = paramterObj.PreData.P2MM;
            paramterObj.Frame.FrameBarJoinType = paramterObj.PreData.BarJonType;
            paramterObj.Frame.uCorner0.WidthM = paramterObj.PreData.LeftDownUnfilledCorner.widthM;
            paramterObj.Frame.uCorner0.HeightM = paramterObj.PreData.LeftDownUnfilledCorner.heightM;
            paramterObj.Frame.uCorner0.unfilledCornerType = paramterObj.PreData.LeftDownUnfilledCorner.unfilledCornerType;
            paramterObj.Frame.uCorner1.WidthM = paramterObj.PreData.LeftUpUnfilledCorner.widthM;
            paramterObj.Frame.uCorner1.HeightM = paramterObj.PreData.LeftUpUnfilledCorner.heightM;
            paramterObj.Frame.uCorner1.unfilledCornerType = paramterObj.PreData.LeftUpUnfilledCorner.unfilledCornerType;
            paramterObj.Frame.uCorner2.WidthM = paramterObj.PreData.RightDownUnfilledCorner.widthM;
            paramterObj.Frame.uCorner2.HeightM = paramterObj.PreData.RightDownUnfilledCorner.heightM;
            paramterObj.Frame.uCorner2.unfilledCornerType = paramterObj.PreData.RightDownUnfilledCorner.unfilledCornerType;
            paramterObj.Frame.uCorner3.WidthM = paramterObj.PreData.RightUpUnfilledCorner.widthM;
            paramterObj.Frame.uCorner3.HeightM = paramterObj.PreData.RightUpUnfilledCorner.heightM;
            paramterObj.Frame.uCorner3.unfilledCornerType = paramterObj.PreData.RightUpUnfilledCorner.unfilledCornerType;
            paramterObj.Frame.HBarInfoMode = paramterObj.PreData.hBarInfoModeEnum;
            paramterObj.Frame.VBarInfoMode = paramterObj.PreData.vBarInfoModeEnum;
            // Undo uses the same four-step sequence as Execute, so Execute followed by Undo
            // returns every written field to PreData.
            VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanFrameUCVariable(paramterObj);
            paramterObj.Frame.ReCal();
            VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddFrameUCVariable(paramterObj);
            paramterObj.Frame.ReUC();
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
        // Returns whatever frame is cached on the parameter, possibly null before the first
        // Execute or Undo.
        return _paramterObj.Frame;
    }
}
