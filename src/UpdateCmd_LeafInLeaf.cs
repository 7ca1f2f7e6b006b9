/*
 * Undoable edit of a LeafInLeaf's open method, open way, angle and frame join type. Execute copies
 * those from CurrentData and Undo from PreData onto the leaf found by TargetID in
 * VirtualCCHelper.ReleationMap, and each then calls ReCal. No DesignCanvas call is made.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using UnityEngine;

internal class UpdateCmd_LeafInLeaf : ICmd
{
    [SerializeField]
    private int id;
    [SerializeField]
    private UILeafInLeafParameter _paramterObj;

    public int cmdID = 515;
    public UpdateCmd_LeafInLeaf(int _id, BaseParameter paramterObj)
    {
        id = _id;
        // Null when the argument is not a UILeafInLeafParameter.
        _paramterObj = paramterObj as UILeafInLeafParameter;
    }

    public void Execute()
    {
        // The guard checks Update_GlassLeafInLeaf; both Execute and Undo ignore a parameter
        // carrying any other type.
        if (_paramterObj.type == CommandType.Update_GlassLeafInLeaf)
        {
            if (_paramterObj.LeafInLeaf == null)
            {
                _paramterObj.LeafInLeaf = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as LeafInLeaf;
            }
            // A cached leaf without an AttachObject is replaced by the map's current entry and
            // kept on the parameter.
            if (_paramterObj.LeafInLeaf.AttachObject == null)
            {
                _paramterObj.LeafInLeaf = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as LeafInLeaf;
            }
            _paramterObj.LeafInLeaf.LeafInLeafOpenMethod = _paramterObj.CurrentData._leafInLeafOpenMethod;
            _paramterObj.LeafInLeaf.LeafOpenWay = _paramterObj.CurrentData._leafOpenWay;
            _paramterObj.LeafInLeaf.Angle = _paramterObj.CurrentData._angle;
            _paramterObj.LeafInLeaf._frameJoinType = _paramterObj.CurrentData._frameJoinType;
            _paramterObj.LeafInLeaf.ReCal();
        }
    }

    public void Undo()
    {
        if (_paramterObj.type == CommandType.Update_GlassLeafInLeaf)
        {
            if (_paramterObj.LeafInLeaf == null)
            {
                _paramterObj.LeafInLeaf = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as LeafInLeaf;
            }
            if (_paramterObj.LeafInLeaf.AttachObject == null)
            {
                _paramterObj.LeafInLeaf = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as LeafInLeaf;
            }
            // Undo writes absolute PreData values, so after Execute it restores all four fields
            // however many times either ran.
            _paramterObj.LeafInLeaf.LeafInLeafOpenMethod = _paramterObj.PreData._leafInLeafOpenMethod;
            _paramterObj.LeafInLeaf.LeafOpenWay = _paramterObj.PreData._leafOpenWay;
            _paramterObj.LeafInLeaf.Angle = _paramterObj.PreData._angle;
            _paramterObj.LeafInLeaf._frameJoinType = _paramterObj.PreData._frameJoinType;
            _paramterObj.LeafInLeaf.ReCal();
        }
    }

    public virtual string SaveToString()
    {
        // JsonUtility includes id, the parameter and cmdID.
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
        // Always null here.
        return null;
    }
}
