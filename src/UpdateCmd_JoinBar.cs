/*
 * Undoable edit of a join bar's two positions. Execute writes P1MM and P2MM from CurrentData, Undo
 * writes them from PreData, and both call ReCal on the bar. The bar is resolved from
 * VirtualCCHelper.ReleationMap by TargetID and cached on the parameter object passed to the
 * constructor.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using UnityEngine;

internal class UpdateCmd_JoinBar : ICmd
{
    [SerializeField]
    private int id;
    [SerializeField]
    private UIJoinBarParameter _paramterObj;

    public int cmdID = 516;
    public UpdateCmd_JoinBar(int _id, BaseParameter paramterObj)
    {
        id = _id;
        // An argument that is not a UIJoinBarParameter leaves this null.
        _paramterObj = paramterObj as UIJoinBarParameter;
    }

    public void Execute()
    {
        if (_paramterObj.type == CommandType.Update_JoinBar)
        {
            UIJoinBarParameter paramterObj = _paramterObj;
            if (paramterObj.TargetJoinBar == null)
            {
                paramterObj.TargetJoinBar = VirtualCCHelper.ReleationMap[paramterObj.TargetID] as JoinBar;
            }
            // The bar is fetched again when the cached one has no AttachObject, so the write lands
            // on the current object for TargetID.
            if (paramterObj.TargetJoinBar.AttachObject == null)
            {
                paramterObj.TargetJoinBar = VirtualCCHelper.ReleationMap[paramterObj.TargetID] as JoinBar;
            }
            paramterObj.TargetJoinBar.P1MM = paramterObj.CurrentData.P1MM;
            paramterObj.TargetJoinBar.P2MM = paramterObj.CurrentData.P2MM;
            // Both positions are set before ReCal, so the recalculation sees the pair together.
            paramterObj.TargetJoinBar.ReCal();
        }
    }

    public void Undo()
    {
        if (_paramterObj.type == CommandType.Update_JoinBar)
        {
            UIJoinBarParameter paramterObj = _paramterObj;
            if (paramterObj.TargetJoinBar == null)
            {
                paramterObj.TargetJoinBar = VirtualCCHelper.ReleationMap[paramterObj.TargetID] as JoinBar;
            }
            if (paramterObj.TargetJoinBar.AttachObject == null)
            {
                paramterObj.TargetJoinBar = VirtualCCHelper.ReleationMap[paramterObj.TargetID] as JoinBar;
            }
            paramterObj.TargetJoinBar.P1MM = paramterObj.PreData.P1MM;
            paramterObj.TargetJoinBar.P2MM = paramterObj.PreData.P2MM;
            paramterObj.TargetJoinBar.ReCal();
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
        // Null if no bar has been cached on the parameter yet.
        return _paramterObj.TargetJoinBar ;
    }
}
