/*
 * Undoable edit of a sash's count, path way type, bar join type and leaf open way. Execute writes
 * CurrentData and Undo writes PreData onto the BaseSash found by TargetID. Both then call
 * DesignCanvas.UpdateSash with the parameter and the snapshot just applied, so the canvas is told
 * which data set is now in force.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using UnityEngine;

internal class UpdateCmd_Sash : ICmd
{
    [SerializeField]
    private int id;
    [SerializeField]
    private UIBaseSashParameter _paramterObj;

    public int cmdID = 504;
    public UpdateCmd_Sash(int _id, BaseParameter paramterObj)
    {
        id = _id;
        // Null when the argument is not a UIBaseSashParameter.
        _paramterObj = paramterObj as UIBaseSashParameter;
    }

    public void Execute()
    {
        if (_paramterObj.type == CommandType.Update_Sash)
        {
            if (_paramterObj.BaseSash == null)
            {
                _paramterObj.BaseSash = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as BaseSash;
            }
            // A cached sash with no AttachObject is looked up again by TargetID.
            if (_paramterObj.BaseSash.AttachObject == null)
            {
                _paramterObj.BaseSash = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as BaseSash;
            }
            _paramterObj.BaseSash.Count = _paramterObj.CurrentData.count;
            _paramterObj.BaseSash._pathWayType= _paramterObj.CurrentData.pathWayType;
            _paramterObj.BaseSash.BarJoinType = _paramterObj.CurrentData.frameJoinType;
            _paramterObj.BaseSash._leafOpenWay = _paramterObj.CurrentData.leafOpenWay;
            // The snapshot is passed explicitly because the parameter holds both CurrentData and
            // PreData; Undo passes PreData here.
            VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().UpdateSash( _paramterObj, _paramterObj.CurrentData);
        }
    }

    public void Undo()
    {
        if (_paramterObj.type == CommandType.Update_Sash)
        {
            if (_paramterObj.BaseSash == null)
            {
                _paramterObj.BaseSash = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as BaseSash;
            }
            if (_paramterObj.BaseSash.AttachObject == null)
            {
                _paramterObj.BaseSash = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as BaseSash;
            }
            _paramterObj.BaseSash.Count = _paramterObj.PreData.count;
            _paramterObj.BaseSash._pathWayType = _paramterObj.PreData.pathWayType;
            _paramterObj.BaseSash.BarJoinType = _paramterObj.PreData.frameJoinType;
            _paramterObj.BaseSash._leafOpenWay = _paramterObj.PreData.leafOpenWay;
            // This mirrors Execute with PreData, so UpdateSash receives the restored values.
            VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().UpdateSash(_paramterObj, _paramterObj.PreData);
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
        // Returns null; this method does not expose the sash.
        return null;
    }
}
