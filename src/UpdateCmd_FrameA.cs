/*
 * Undoable edit of a FrameA's two positions and arc settings. Execute records the outgoing
 * positions in P1MMPre/P2MMPre and writes CurrentData; Undo does the mirror image with PreData.
 * After the writes both run the same fixed sequence: DesignCanvas.CleanFrameAVariable, ReCal,
 * DesignCanvas.AddFrameAVariable, then ReCalArcOutIn.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using UnityEngine;

internal class UpdateCmd_FrameA : ICmd
{
    [SerializeField]
    private int id;
    [SerializeField]
    private UIFrameAParameter _paramterObj;

    public int cmdID = 518;
    public UpdateCmd_FrameA(int _id, BaseParameter paramterObj)
    {
        id = _id;
        // A parameter that is not a UIFrameAParameter leaves this null.
        _paramterObj = paramterObj as UIFrameAParameter;
    }

    public void Execute()
    {
        if (_paramterObj.type == CommandType.Update_FrameA)
        {
            UIFrameAParameter paramterObj = _paramterObj;
            if (paramterObj.Frame == null)
            {
                paramterObj.Frame = VirtualCCHelper.ReleationMap[paramterObj.TargetID] as FrameA;
            }
            // A cached frame that has lost its AttachObject is re-resolved, so edits reach the
            // map's current FrameA for TargetID.
            if (paramterObj.Frame.AttachObject == null)
            {
                paramterObj.Frame = VirtualCCHelper.ReleationMap[paramterObj.TargetID] as FrameA;
            }
            // The Pre fields receive the values being left behind. Example: with PreData.P1MM 100
            // and CurrentData.P1MM 150, this gives P1MMPre 100 and P1MM 150, and Undo gives
            // P1MMPre 150 and P1MM 100.
            paramterObj.Frame.P1MMPre = paramterObj.PreData.P1MM;
            paramterObj.Frame.P2MMPre = paramterObj.PreData.P2MM;
            paramterObj.Frame.P1MM = paramterObj.CurrentData.P1MM;
            paramterObj.Frame.P2MM = paramterObj.CurrentData.P2MM;
            paramterObj.Frame.ArcCount = paramterObj.CurrentData.ArcCount;
            paramterObj.Frame.SecondArc = paramterObj.CurrentData.SecondArc;
            paramterObj.Frame.SArcWidthMM = paramterObj.CurrentData.SArcWidthMM;
            paramterObj.Frame.SArcHeightMM = paramterObj.CurrentData.SArcHeightMM;
            // Cleaning happens after the new values are written but before ReCal, adding happens
            // after ReCal, and ReCalArcOutIn runs last once the variables are back. Reordering
            // changes which state each call sees.
            VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanFrameAVariable(paramterObj);
            paramterObj.Frame.ReCal();
            VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddFrameAVariable(paramterObj);
            paramterObj.Frame.ReCalArcOutIn();
        }
    }

    public void Undo()
    {
        if (_paramterObj.type == CommandType.Update_FrameA)
        {
            UIFrameAParameter paramterObj = _paramterObj;
            if (paramterObj.Frame == null)
            {
                paramterObj.Frame = VirtualCCHelper.ReleationMap[paramterObj.TargetID] as FrameA;
            }
            if (paramterObj.Frame.AttachObject == null)
            {
                paramterObj.Frame = VirtualCCHelper.ReleationMap[paramterObj.TargetID] as FrameA;
            }
            // Pre and current swap roles here: the outgoing CurrentData positions become the Pre
            // values.
            paramterObj.Frame.P1MMPre = paramterObj.CurrentData.P1MM;
            paramterObj.Frame.P2MMPre = paramterObj.CurrentData.P2MM;
            paramterObj.Frame.P1MM = paramterObj.PreData.P1MM;
            paramterObj.Frame.P2MM = paramterObj.PreData.P2MM;
            paramterObj.Frame.ArcCount = paramterObj.PreData.ArcCount;
            paramterObj.Frame.SecondArc = paramterObj.PreData.SecondArc;
            paramterObj.Frame.SArcWidthMM = paramterObj.PreData.SArcWidthMM;
            paramterObj.Frame.SArcHeightMM = paramterObj.PreData.SArcHeightMM;
            VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanFrameAVariable(paramterObj);
            paramterObj.Frame.ReCal();
            VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddFrameAVariable(paramterObj);
            paramterObj.Frame.ReCalArcOutIn();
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
        // Returns the cached frame, which is null until Execute or Undo has resolved it, unless
        // the parameter already held one.
        return _paramterObj.Frame;
    }
}
