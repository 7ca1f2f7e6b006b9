/*
 * Undoable edit of a fold leaf's left and right counts, open method, bar join type and joint bar
 * flag. Execute copies these from CurrentData and Undo from PreData onto the leaf found by
 * TargetID in VirtualCCHelper.ReleationMap. Both then hand the parameter to
 * DesignCanvas.UpdateFoldLeaf instead of calling ReCal themselves.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using UnityEngine;

internal class UpdateCmd_FoldLeaf : ICmd
{
    [SerializeField]
    private int id;
    [SerializeField]
    private UIFoldLeafParameter _paramterObj;

    public int cmdID = 505;
    public UpdateCmd_FoldLeaf(int _id, BaseParameter paramterObj)
    {
        id = _id;
        _paramterObj = paramterObj as UIFoldLeafParameter;
    }

    public void Execute()
    {
        // Any other command type turns Execute into a no-op.
        if (_paramterObj.type == CommandType.Update_FoldLeaf)
        {
            if (_paramterObj.FoldLeaf == null)
            {
                _paramterObj.FoldLeaf = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as FoldLeaf;
            }
            // A cached leaf without an AttachObject is fetched again by TargetID, and the result
            // stays cached on the parameter.
            if (_paramterObj.FoldLeaf.AttachObject == null)
            {
                _paramterObj.FoldLeaf = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as FoldLeaf;
            }
            _paramterObj.FoldLeaf.LeftCount = _paramterObj.CurrentData.leftCount;
            _paramterObj.FoldLeaf.RightCount = _paramterObj.CurrentData.rightCount;
            _paramterObj.FoldLeaf.LeafOpenMethod = _paramterObj.CurrentData.leafOpenMethod;
            _paramterObj.FoldLeaf.BarJoinType = _paramterObj.CurrentData.barJoinType;
            _paramterObj.FoldLeaf.ExistJointBar = _paramterObj.CurrentData.existJointBar;
            // UpdateFoldLeaf runs only after all five fields are set, so the canvas sees the
            // complete new state.
            VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().UpdateFoldLeaf(_paramterObj);
        }
    }

    public void Undo()
    {
        if (_paramterObj.type == CommandType.Update_FoldLeaf)
        {
            if (_paramterObj.FoldLeaf == null)
            {
                _paramterObj.FoldLeaf = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as FoldLeaf;
            }
            if (_paramterObj.FoldLeaf.AttachObject == null)
            {
                _paramterObj.FoldLeaf = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as FoldLeaf;
            }
            // These are absolute values from PreData, so Undo can run any number of times with the
            // same result.
            _paramterObj.FoldLeaf.LeftCount = _paramterObj.PreData.leftCount;
            _paramterObj.FoldLeaf.RightCount = _paramterObj.PreData.rightCount;
            _paramterObj.FoldLeaf.LeafOpenMethod = _paramterObj.PreData.leafOpenMethod;
            _paramterObj.FoldLeaf.BarJoinType = _paramterObj.PreData.barJoinType;
            _paramterObj.FoldLeaf.ExistJointBar = _paramterObj.PreData.existJointBar;
            VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().UpdateFoldLeaf(_paramterObj);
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
        // Always null for this command; callers get no CCBase from it.
        return null;
    }
}
