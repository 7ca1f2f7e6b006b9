/*
 * Applies or reverts an edit of a corner bar group's two positions and corner angle as an undoable
 * command. Execute copies the parameter's CurrentData onto the target and Undo copies PreData.
 * Both write absolute values rather than deltas, so repeating either call gives the same state.
 * Both resolve the target through VirtualCCHelper.ReleationMap by TargetID, cache it on the shared
 * parameter object, and finish with ReCal.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using UnityEngine;

internal class UpdateCmd_CornerBarGroup : ICmd
{
    /// <summary>
    /// SaveToString writes this along with the other serialized fields.
    /// </summary>
    [SerializeField]
    private int id;
    [SerializeField]
    private UICornerBarGroupParameter _paramterObj;

    public int cmdID = 517;
    public UpdateCmd_CornerBarGroup(int _id, BaseParameter paramterObj)
    {
        id = _id;
        // `as` keeps the caller's reference, so the target cached below is stored on the caller's
        // parameter object. A parameter of any other type leaves this field null.
        _paramterObj = paramterObj as UICornerBarGroupParameter;
    }

    public void Execute()
    {
        if (_paramterObj.type == CommandType.Update_CornerBarGroup)
        {
            UICornerBarGroupParameter paramterObj = _paramterObj;
            if (paramterObj.TargetCornerBarGroup == null)
            {
                paramterObj.TargetCornerBarGroup = VirtualCCHelper.ReleationMap[paramterObj.TargetID] as CornerBarGroup;
            }
            // A cached target whose AttachObject is null is looked up again, so the edit goes to
            // the map's current object for TargetID.
            if (paramterObj.TargetCornerBarGroup.AttachObject == null)
            {
                paramterObj.TargetCornerBarGroup = VirtualCCHelper.ReleationMap[paramterObj.TargetID] as CornerBarGroup;
            }
            paramterObj.TargetCornerBarGroup.P1MM = paramterObj.CurrentData.P1MM;
            paramterObj.TargetCornerBarGroup.P2MM = paramterObj.CurrentData.P2MM;
            paramterObj.TargetCornerBarGroup.CornerAngle = paramterObj.CurrentData.Angle;
            // ReCal runs after all three values are set, so it works from the finished state.
            paramterObj.TargetCornerBarGroup.ReCal();
        }
    }

    public void Undo()
    {
        if (_paramterObj.type == CommandType.Update_CornerBarGroup)
        {
            UICornerBarGroupParameter paramterObj = _paramterObj;
            if (paramterObj.TargetCornerBarGroup == null)
            {
                paramterObj.TargetCornerBarGroup = VirtualCCHelper.ReleationMap[paramterObj.TargetID] as CornerBarGroup;
            }
            if (paramterObj.TargetCornerBarGroup.AttachObject == null)
            {
                paramterObj.TargetCornerBarGroup = VirtualCCHelper.ReleationMap[paramterObj.TargetID] as CornerBarGroup;
            }
            paramterObj.TargetCornerBarGroup.P1MM = paramterObj.PreData.P1MM;
            paramterObj.TargetCornerBarGroup.P2MM = paramterObj.PreData.P2MM;
            paramterObj.TargetCornerBarGroup.CornerAngle = paramterObj.PreData.Angle;
            paramterObj.TargetCornerBarGroup.ReCal();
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
        return _paramterObj.TargetCornerBarGroup;
    }
}
