/*
 * Execute writes a double leaf's CurrentData snapshot onto the leaf, and Undo writes PreData; each
 * then calls ReCal. Around every write, the DesignCanvas found on VirtualCCHelper.RootGroupObject
 * first cleans and then re-adds the leaf's TORMENEX variables, and it is passed the whole
 * parameter. The leaf is found through VirtualCCHelper.ReleationMap by TargetID and cached on the
 * parameter.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using UnityEngine;

/// <summary>
/// Undoable edit of a double leaf's open method, angle, join type and door TORMENEX values.
/// </summary>
internal class UpdateCmd_DoubleLeaf : ICmd
{
    [SerializeField]
    private int id;
    [SerializeField]
    private UIDoubleLeafParameter _paramterObj;

    public int cmdID = 503;
    public UpdateCmd_DoubleLeaf(int _id, BaseParameter paramterObj)
    {
        id = _id;
        // The cast keeps the caller's reference; a parameter of another type yields null here.
        _paramterObj = paramterObj as UIDoubleLeafParameter;
    }

    public void Execute()
    {
        // A parameter whose type is not Update_DoubleLeaf makes Execute do nothing.
        if (_paramterObj.type == CommandType.Update_DoubleLeaf)
        {
            if (_paramterObj.DoubleLeaf == null)
            {
                _paramterObj.DoubleLeaf = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as DoubleLeaf;
            }
            // A cached leaf with no AttachObject is swapped for the map's current entry for
            // TargetID.
            if (_paramterObj.DoubleLeaf.AttachObject == null)
            {
                _paramterObj.DoubleLeaf = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as DoubleLeaf;
            }
            // The TORMENEX entries are cleaned while the leaf still holds its old values and added back
            // only after ReCal. Each call therefore sees the state on its own side of the change.
            VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanDoubleLeafTORMENEXVariable(_paramterObj);
            _paramterObj.DoubleLeaf._OpenMethod = _paramterObj.CurrentData._leafOpenMethod;
            _paramterObj.DoubleLeaf._angle = _paramterObj.CurrentData._angle;
            _paramterObj.DoubleLeaf.BarJoinType= _paramterObj.CurrentData._frameJoinType;
            // DoorTORMENEX and its ZymValueMM are set together before ReCal, so the recalculation
            // and the later AddDoubleLeafTORMENEXVariable see the same pair.
            _paramterObj.DoubleLeaf.DoorTORMENEX= _paramterObj.CurrentData._doorTORMENEX;
            _paramterObj.DoubleLeaf.DoorTORMENEX_ZymValueMM = _paramterObj.CurrentData._doorTORMENEX_ZymValue;
            _paramterObj.DoubleLeaf.ReCal();
            VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddDoubleLeafTORMENEXVariable(_paramterObj);
        }
    }

    public void Undo()
    {
        if (_paramterObj.type == CommandType.Update_DoubleLeaf)
        {
            if (_paramterObj.DoubleLeaf == null)
            {
                _paramterObj.DoubleLeaf = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as DoubleLeaf;
            }
            if (_paramterObj.DoubleLeaf.AttachObject == null)
            {
                _paramterObj.DoubleLeaf = VirtualCCHelper.ReleationMap[_paramterObj.TargetID] as DoubleLeaf;
            }
            // Undo uses the same order as Execute (Clean, assign, ReCal, Add) with PreData as the
            // source, and it restores every field Execute wrote.
            VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().CleanDoubleLeafTORMENEXVariable(_paramterObj);
            _paramterObj.DoubleLeaf._OpenMethod = _paramterObj.PreData._leafOpenMethod;
            _paramterObj.DoubleLeaf._angle = _paramterObj.PreData._angle;
            _paramterObj.DoubleLeaf.BarJoinType = _paramterObj.PreData._frameJoinType;
            _paramterObj.DoubleLeaf.DoorTORMENEX = _paramterObj.PreData._doorTORMENEX;
            _paramterObj.DoubleLeaf.DoorTORMENEX_ZymValueMM = _paramterObj.PreData._doorTORMENEX_ZymValue;
            _paramterObj.DoubleLeaf.ReCal();
            VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().AddDoubleLeafTORMENEXVariable(_paramterObj);
        }
    }

    public virtual string SaveToString()
    {
        // Unity's JsonUtility writes id, _paramterObj and the public cmdID. Nested data appears
        // only as far as Unity can serialize its types.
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
    /// Returns null rather than the leaf, unlike the frame and bar commands.
    /// </summary>
    public virtual CCBase GetCCBase()
    {
        return null;
    }
}
