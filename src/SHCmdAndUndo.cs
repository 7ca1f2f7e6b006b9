/*
 * Implements the sunroom editor's undoable commands: each command keeps the data needed to apply a
 * change and to reverse it, and the shared Cmd or ICmd contract exposes Execute, Undo,
 * SaveToString and target queries. Create commands hand a parameter object and an ID to a design
 * canvas, which adds or removes the item. Update commands look the target up in
 * VirtualSunHouseHelper.GALSARENReleationMap, write either the new or the previous values onto it, then
 * recalculate it. Delete commands collect related IDs from VirtualSunHouseHelper.DrawTree and pass
 * them to a center view. Undo assumes Execute has already run on the same instance.
 */
using Assets.Scripts.Comm;
using Assets.Scripts;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using Assets.Scripts.Views;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// With opt-in serialization Newtonsoft.Json writes only the members marked JsonProperty, so a
/// saved CreateCmd carries its id and parameter object.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal class CreateCmd : Cmd
{
    [JsonProperty]
    public int id;
    [JsonProperty]
    public AnyBaseParameter paramter;

    /// <summary>
    /// The parameterless form lets Newtonsoft.Json build the command when reading saved JSON, and
    /// it still records the runtime type name in TypeName.
    /// </summary>
    public CreateCmd()
    {
        TypeName = this.GetType().Name;
    }

    /// <summary>
    /// The id is the key the canvas uses both to add the item and later to undo it, so Execute and
    /// Undo must see the same value.
    /// </summary>
    public CreateCmd(int _id, AnyBaseParameter paramterObj)
    {
        TypeName = this.GetType().Name;
        id = _id;
        paramter = paramterObj;
    }

    public override void Execute()
    {
       
            // The canvas is looked up on the shared RootGroup at call time rather than held in a
            // field, so the command stores no scene reference.
            VirtualSunHouseHelper.RootGroup.GetComponent<SHDesignCanvas>().OnAdd(paramter,id);
         
        
    }

    public override void Undo()
    {
        // Undo sends only the id, and the canvas decides what to remove for it.
        VirtualSunHouseHelper.RootGroup.GetComponent<SHDesignCanvas>().OnUndo(id);
        
    }

    public override string SaveToString()
    {
        
        return CCJsonHelper.ToJson(this);
    }

    public override string GetCmdType()
    {
        return this.GetType().Name;
    }

    /// <summary>
    /// Create commands report no target, using -1, the same fallback UpdateCmd.GetTargetID returns
    /// for an unknown cmdType.
    /// </summary>
    public override int GetTargetID()
    {
        return -1;
    }

    public override GALSARENBase GetCCBase()
    {
        return null;
    }
}


/// <summary>
/// One command type covers every property edit. The value of paramter.cmdType tells which parameter
/// subclass paramter is, and each branch casts to that subclass with as. If cmdType does not match
/// the object's class, the cast yields null and the first member access throws
/// NullReferenceException.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal class UpdateCmd : Cmd
{
    [JsonProperty]
    public int id;
    [JsonProperty]
    public AnyBaseParameter paramter;

    public UpdateCmd()
    {
        TypeName = this.GetType().Name;
    }

    /// <summary>
    /// paramterObj must carry both CurrentData and PreData, since Execute applies the former and
    /// Undo the latter through otherwise matching branches.
    /// </summary>
    public UpdateCmd(int _id, AnyBaseParameter paramterObj)
    {

        TypeName = this.GetType().Name;
        id = _id;
       
        paramter = paramterObj;
    }

    /// <summary>
    /// Execute writes CurrentData onto the live object and then recalculates it; a cmdType with no
    /// matching branch does nothing.
    /// </summary>
    public override void Execute()
    {
        if (paramter.cmdType == SHCommandType.Update_AnyBar)
        {
            var _targetParameter = paramter as UIAnyBarParameter;
            // The cached Bar is re-fetched by TargetID when it is missing or when it has no
            // AttachObject, so the edit reaches the instance now held in GALSARENReleationMap; the same
            // two checks guard every branch below.
            if (_targetParameter.Bar == null)
            {
                _targetParameter.Bar = VirtualSunHouseHelper.GALSARENReleationMap[_targetParameter.TargetID] as MullionBar;

            }
            if (_targetParameter.Bar.AttachObject == null)
            {
                _targetParameter.Bar = VirtualSunHouseHelper.GALSARENReleationMap[_targetParameter.TargetID] as MullionBar;
            }

            // Both endpoints move first, then the bar's own ReCal runs, and then the owning frame
            // redraws its holes, in that order, so the frame works from the bar's updated
            // geometry.
            _targetParameter.Bar.UpdateVector(_targetParameter.CurrentData.P1Vector, _targetParameter.CurrentData.P2Vector);
            _targetParameter.Bar.ReCal();
            _targetParameter.Bar.OwnFrame.ReCalHoleAndGalsarenDraw();
        }
        else if (paramter.cmdType == SHCommandType.Update_AnyFrameBar)
        {
            var _targetParameter = paramter as UIAnyFrameBarParameter;
            if (_targetParameter.Frame == null)
            {
                _targetParameter.Frame = VirtualSunHouseHelper.GALSARENReleationMap[_targetParameter.TargetID] as FrameBase;

            }
            if (_targetParameter.Frame.AttachObject == null)
            {
                _targetParameter.Frame = VirtualSunHouseHelper.GALSARENReleationMap[_targetParameter.TargetID] as FrameBase;
            }
            // Index picks one bar in the frame's FrameBarGroup and must be a valid position there;
            // only that bar's arc height changes before the whole frame is recalculated.
            _targetParameter.Frame.FrameBarGroup[_targetParameter.Index].HeightM = _targetParameter.CurrentData.ArcHeightM;
            _targetParameter.Frame.ReCal();
        }
        else if (paramter.cmdType == SHCommandType.Update_AnyLeaf)
        {
            var _targetParameter = paramter as UIAnyLeafParameter;
            if (_targetParameter.GlassLeaf == null)
            {
                _targetParameter.GlassLeaf = VirtualSunHouseHelper.GALSARENReleationMap[_targetParameter.TargetID] as AnyLeaf;

            }
            if (_targetParameter.GlassLeaf.AttachObject == null)
            {
                _targetParameter.GlassLeaf = VirtualSunHouseHelper.GALSARENReleationMap[_targetParameter.TargetID] as AnyLeaf;
            }
            // Open way, angle and join type are all set before the single ReCal, so the leaf is
            // rebuilt once from the complete new state.
            _targetParameter.GlassLeaf.LeafOpenWay = _targetParameter.CurrentData.leafOpenWay;

            _targetParameter.GlassLeaf.Angle = _targetParameter.CurrentData.angle;
            _targetParameter.GlassLeaf.BarJoinType = _targetParameter.CurrentData.frameJoinType;

            _targetParameter.GlassLeaf.ReCal();
        }
        else if (paramter.cmdType == SHCommandType.Update_AnyPosPoint)
        {
            var _targetParameter = paramter as UIAnyPosPointParameter;
            if (_targetParameter.Frame == null)
            {
                _targetParameter.Frame = VirtualSunHouseHelper.GALSARENReleationMap[_targetParameter.TargetID] as FrameBase;

            }
            if (_targetParameter.Frame.AttachObject == null)
            {
                _targetParameter.Frame = VirtualSunHouseHelper.GALSARENReleationMap[_targetParameter.TargetID] as FrameBase;
            }
            // Each position point takes the join type from the CurrentData entry with the same
            // index. Points without an entry keep their current type, and when two entries share
            // an index FindIndex uses the first. Example: points 0, 1 and 2 with entries for 1 and
            // 2 leave point 0 unchanged.
            _targetParameter.Frame.PosPointList.ForEach(item =>
            {
                int findIndex = _targetParameter.CurrentData.PosItemParaList.FindIndex(x => x.index == item.Index);
                if (findIndex >= 0)
                    item.AnyBarJoinType = _targetParameter.CurrentData.PosItemParaList[findIndex].anyBarJoinType;
            });

            _targetParameter.Frame.ReCal();
        }
        else if (paramter.cmdType == SHCommandType.Update_AnyBarList)
        {
            var _targetParameter = paramter as UIAnyBarListParameter;
   
            // Each listed bar is resolved, moved and redrawn on its own, so a frame that owns
            // several listed bars is redrawn once per bar.
            _targetParameter.AnyBarList.ForEach(item =>
            {
                if (item.Bar == null)
                {
                    item.Bar = VirtualSunHouseHelper.GALSARENReleationMap[item.TargetID] as MullionBar;

                }
                if (item.Bar.AttachObject == null)
                {
                    item.Bar = VirtualSunHouseHelper.GALSARENReleationMap[item.TargetID] as MullionBar;
                }
                item.Bar.UpdateVector(item.CurrentData.P1Vector, item.CurrentData.P2Vector);
                item.Bar.ReCal();
                item.Bar.OwnFrame.ReCalHoleAndGalsarenDraw();
            });
        

        }
        else if (paramter.cmdType == SHCommandType.Update_AnyFrameValue)
        {
            var _targetParameter = paramter as UIAnyFrameParameter;
            if (_targetParameter.Frame == null)
            {
                _targetParameter.Frame = VirtualSunHouseHelper.GALSARENReleationMap[_targetParameter.TargetID] as AnyFrame;
            }
            if (_targetParameter.Frame.AttachObject == null)
            {
                _targetParameter.Frame = VirtualSunHouseHelper.GALSARENReleationMap[_targetParameter.TargetID] as AnyFrame;
            }
            // Only a frame whose TypeName is exactly "AnyFrame" receives the new parameter set and
            // is recalculated; any other frame is left as it is.
            if (_targetParameter.Frame.TypeName == "AnyFrame")
            {
                var anyFrame = _targetParameter.Frame as AnyFrame;
                anyFrame.AnyFrameParameter = _targetParameter.CurrentData;
                anyFrame.ReCal();
            }
        }
        else if (paramter.cmdType == SHCommandType.Update_AnyDoubleLeaf)
        {
            var _targetParameter = paramter as UIAnyDoubleLeafParameter;
            if (_targetParameter.DoubleLeaf == null)
            {
                _targetParameter.DoubleLeaf = VirtualSunHouseHelper.GALSARENReleationMap[_targetParameter.TargetID] as AnyDoubleLeaf;

            }
            if (_targetParameter.DoubleLeaf.AttachObject == null)
            {
                _targetParameter.DoubleLeaf = VirtualSunHouseHelper.GALSARENReleationMap[_targetParameter.TargetID] as AnyDoubleLeaf;
            }
            // Double leaves take OpenMethod from leafOpenMethod, where single leaves set
            // LeafOpenWay; angle and join type follow the AnyLeaf pattern.
            _targetParameter.DoubleLeaf.OpenMethod = _targetParameter.CurrentData.leafOpenMethod;

            _targetParameter.DoubleLeaf.Angle = _targetParameter.CurrentData.angle;
            _targetParameter.DoubleLeaf.BarJoinType = _targetParameter.CurrentData.frameJoinType;

            _targetParameter.DoubleLeaf.ReCal();
        }
    }

    /// <summary>
    /// Undo mirrors Execute branch for branch but reads PreData, so a change made to one branch
    /// must be repeated in the other to keep redo and undo symmetric.
    /// </summary>
    public override void Undo()
    {
        if (paramter.cmdType == SHCommandType.Update_AnyBar)
        {
            var _targetParameter = paramter as UIAnyBarParameter;
            if (_targetParameter.Bar == null)
            {
                _targetParameter.Bar = VirtualSunHouseHelper.GALSARENReleationMap[_targetParameter.TargetID] as MullionBar;

            }
            if (_targetParameter.Bar.AttachObject == null)
            {
                _targetParameter.Bar = VirtualSunHouseHelper.GALSARENReleationMap[_targetParameter.TargetID] as MullionBar;
            }
            _targetParameter.Bar.UpdateVector(_targetParameter.PreData.P1Vector, _targetParameter.PreData.P2Vector);
            _targetParameter.Bar.ReCal();
            _targetParameter.Bar.OwnFrame.ReCalHoleAndGalsarenDraw();
        }
        else if (paramter.cmdType == SHCommandType.Update_AnyFrameBar)
        {
            var _targetParameter = paramter as UIAnyFrameBarParameter;
            if (_targetParameter.Frame == null)
            {
                _targetParameter.Frame = VirtualSunHouseHelper.GALSARENReleationMap[_targetParameter.TargetID] as FrameBase;

            }
            if (_targetParameter.Frame.AttachObject == null)
            {
                _targetParameter.Frame = VirtualSunHouseHelper.GALSARENReleationMap[_targetParameter.TargetID] as FrameBase;
            }
            _targetParameter.Frame.FrameBarGroup[_targetParameter.Index].HeightM = _targetParameter.PreData.ArcHeightM;
            _targetParameter.Frame.ReCal();
        }
        else if (paramter.cmdType == SHCommandType.Update_AnyLeaf)
        {
            var _targetParameter = paramter as UIAnyLeafParameter;
            if (_targetParameter.GlassLeaf == null)
            {
                _targetParameter.GlassLeaf = VirtualSunHouseHelper.GALSARENReleationMap[_targetParameter.TargetID] as AnyLeaf;

            }
            if (_targetParameter.GlassLeaf.AttachObject == null)
            {
                _targetParameter.GlassLeaf = VirtualSunHouseHelper.GALSARENReleationMap[_targetParameter.TargetID] as AnyLeaf;
            }
            _targetParameter.GlassLeaf.LeafOpenWay = _targetParameter.PreData.leafOpenWay;

            _targetParameter.GlassLeaf.Angle = _targetParameter.PreData.angle;
            _targetParameter.GlassLeaf.BarJoinType = _targetParameter.PreData.frameJoinType;

            _targetParameter.GlassLeaf.ReCal();
        }
        else if (paramter.cmdType == SHCommandType.Update_AnyPosPoint)
        {
            var _targetParameter = paramter as UIAnyPosPointParameter;
            if (_targetParameter.Frame == null)
            {
                _targetParameter.Frame = VirtualSunHouseHelper.GALSARENReleationMap[_targetParameter.TargetID] as FrameBase;

            }
            if (_targetParameter.Frame.AttachObject == null)
            {
                _targetParameter.Frame = VirtualSunHouseHelper.GALSARENReleationMap[_targetParameter.TargetID] as FrameBase;
            }
            // Points with no recorded PreData entry keep the join type they have now, so undo
            // restores only the indices that were recorded.
            _targetParameter.Frame.PosPointList.ForEach(item =>
            {
                int findIndex = _targetParameter.PreData.PosItemParaList.FindIndex(x => x.index == item.Index);
                if (findIndex >= 0)
                    item.AnyBarJoinType = _targetParameter.PreData.PosItemParaList[findIndex].anyBarJoinType;
            });

            _targetParameter.Frame.ReCal();
        }
        else if (paramter.cmdType == SHCommandType.Update_AnyBarList)
        {
            var _targetParameter = paramter as UIAnyBarListParameter;

            _targetParameter.AnyBarList.ForEach(item =>
            {
                if (item.Bar == null)
                {
                    item.Bar = VirtualSunHouseHelper.GALSARENReleationMap[item.TargetID] as MullionBar;

                }
                if (item.Bar.AttachObject == null)
                {
                    item.Bar = VirtualSunHouseHelper.GALSARENReleationMap[item.TargetID] as MullionBar;
                }
                item.Bar.UpdateVector(item.PreData.P1Vector, item.PreData.P2Vector);
                item.Bar.ReCal();
                item.Bar.OwnFrame.ReCalHoleAndGalsarenDraw();
            });
        }
        else if (paramter.cmdType == SHCommandType.Update_AnyFrameValue)
        {
            var _targetParameter = paramter as UIAnyFrameParameter;
            if (_targetParameter.Frame == null)
            {
                _targetParameter.Frame = VirtualSunHouseHelper.GALSARENReleationMap[_targetParameter.TargetID] as AnyFrame;
            }
            if (_targetParameter.Frame.AttachObject == null)
            {
                _targetParameter.Frame = VirtualSunHouseHelper.GALSARENReleationMap[_targetParameter.TargetID] as AnyFrame;
            }
            if (_targetParameter.Frame.TypeName == "AnyFrame")
            {
                var anyFrame = _targetParameter.Frame as AnyFrame;
                anyFrame.AnyFrameParameter = _targetParameter.PreData;
                anyFrame.ReCal();
            }
        }
        else if (paramter.cmdType == SHCommandType.Update_AnyDoubleLeaf)
        {
            var _targetParameter = paramter as UIAnyDoubleLeafParameter;
            if (_targetParameter.DoubleLeaf == null)
            {
                _targetParameter.DoubleLeaf = VirtualSunHouseHelper.GALSARENReleationMap[_targetParameter.TargetID] as AnyDoubleLeaf;

            }
            if (_targetParameter.DoubleLeaf.AttachObject == null)
            {
                _targetParameter.DoubleLeaf = VirtualSunHouseHelper.GALSARENReleationMap[_targetParameter.TargetID] as AnyDoubleLeaf;
            }
            _targetParameter.DoubleLeaf.OpenMethod = _targetParameter.PreData.leafOpenMethod;

            _targetParameter.DoubleLeaf.Angle = _targetParameter.PreData.angle;
            _targetParameter.DoubleLeaf.BarJoinType = _targetParameter.PreData.frameJoinType;

            _targetParameter.DoubleLeaf.ReCal();
        }
    }

    public override string SaveToString()
    {
        var stre= CCJsonHelper.ToJson(this);
        return CCJsonHelper.ToJson(this);
    }

    public override string GetCmdType()
    {
        return this.GetType().Name;
    }

    /// <summary>
    /// Single-target edits report the edited object's TargetID. Bar-list edits return the constant
    /// 999 instead of any item's ID, and an unmatched cmdType returns -1.
    /// </summary>
    public override int GetTargetID()
    {
        if (paramter.cmdType == SHCommandType.Update_AnyBar)
        {
            var _targetParameter = paramter as UIAnyBarParameter;
            return _targetParameter.TargetID;
          
        }
        else if (paramter.cmdType == SHCommandType.Update_AnyFrameBar)
        {
            var _targetParameter = paramter as UIAnyFrameBarParameter;
            return _targetParameter.TargetID;
            
        }
        else if (paramter.cmdType == SHCommandType.Update_AnyLeaf)
        {
            var _targetParameter = paramter as UIAnyLeafParameter;
            return _targetParameter.TargetID;
           
        }
        else if (paramter.cmdType == SHCommandType.Update_AnyPosPoint)
        {
            var _targetParameter = paramter as UIAnyPosPointParameter;
            return _targetParameter.TargetID;
           
        }
        else if (paramter.cmdType == SHCommandType.Update_AnyBarList)
        {
            var _targetParameter = paramter as UIAnyBarListParameter;
            return 999;
           
        }
        else if (paramter.cmdType == SHCommandType.Update_AnyFrameValue)
        {
            var _targetParameter = paramter as UIAnyFrameParameter;
            return _targetParameter.TargetID;
            
        }
        else if (paramter.cmdType == SHCommandType.Update_AnyDoubleLeaf)
        {
            var _targetParameter = paramter as UIAnyDoubleLeafParameter;
            return _targetParameter.TargetID;
           
        }
        return -1;
    }

    public override GALSARENBase GetCCBase()
    {
        return null;
    }
}

/// <summary>
/// A delete removes a whole subtree: Execute gathers every ID related to the target node and hands
/// the lists to the center view, and Undo passes the same lists back to restore those items.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal class DeleteCmd : Cmd
{
    [JsonProperty]
    public int id;
    [JsonProperty]
    public int targetID;

    /// <summary>
    /// These lists are filled only by Execute and carry no JsonProperty mark, so Undo depends on
    /// Execute having run on this same instance.
    /// </summary>
    List<int> delIDList;
    List<int> contionRelIDList;

    /// <summary>
    /// This is the scene object holding CCSHCenterView; it is excluded from Newtonsoft.Json output.
    /// </summary>
    [JsonIgnore]
    public GameObject gameObject;

    public DeleteCmd()
    {
        TypeName = this.GetType().Name;
    }

    public DeleteCmd(int _id, int _targetID, GameObject _gameObject)
    {
        id = _id;
        targetID = _targetID;


        gameObject = _gameObject;
    }

    public override void Execute()
    {
        // The node whose Data equals targetID is the root of the deletion; FirstOrDefault gives
        // null when no node matches, and that null is passed on to both helper calls.
        var rootNode = VirtualSunHouseHelper.DrawTree.Nodes.FirstOrDefault(x => x.Data == targetID);
        // The lists are recomputed on every Execute, so a redo works from the tree as it stands at
        // that moment.
        delIDList = VirtualSunHouseHelper.GetAllReleationID(rootNode, true);
        contionRelIDList = VirtualSunHouseHelper.GetContionReleationID(rootNode, true);

        gameObject.GetComponent<CCSHCenterView>().OnDel(delIDList, contionRelIDList);
    }

    public override void Undo()
    {

        gameObject.GetComponent<CCSHCenterView>().OnDelUndo(delIDList, contionRelIDList);

    }

    /// <summary>
    /// This uses Unity's JsonUtility rather than CCJsonHelper, so the Newtonsoft attributes on this
    /// class do not shape the output; JsonUtility writes public fields and fields marked
    /// SerializeField.
    /// </summary>
    public override string SaveToString()
    {
        return JsonUtility.ToJson(this);
    }

    public override string GetCmdType()
    {
        return this.GetType().Name;
    }

    public override int GetTargetID()
    {
        return -1;
    }

    public override GALSARENBase GetCCBase()
    {

        return null;
    }
}

/// <summary>
/// Cmd创建类，实现了接口(ICmd)
/// </summary>
internal class CreateCommand<T> : ICmd where T : BaseParameter
{
    /// <summary>
    /// JsonUtility writes this field and _paramterObj because of SerializeField; the private
    /// _object has no such mark, so saved text holds the id and parameter but not the target
    /// GameObject.
    /// </summary>
    [SerializeField]
    private int id;


    private GameObject _object;
    [SerializeField]
    private T _paramterObj;

    /// <summary>
    /// obj must carry a DesignCanvas component, since Execute and Undo fetch it from obj on each
    /// call.
    /// </summary>
    public CreateCommand(int _id, GameObject obj, T paramterObj)
    {
        id = _id;


        _object = obj;
        _paramterObj = paramterObj;
    }

    public void Execute()
    {



        // This adds the parameter object under id on the DesignCanvas; Undo later removes the item
        // by that same id.
        _object.GetComponent<DesignCanvas>().OnAdd(_paramterObj, id);

    }

    public void Undo()
    {


        _object.GetComponent<DesignCanvas>().OnUndo(id);

    }

    public virtual string SaveToString()
    {
        return JsonUtility.ToJson(this);
    }

    /// <summary>
    /// GetCmdID, GetTargetID and GetCCBase return the fixed values -1, -1 and null, so callers get
    /// no target information from this command.
    /// </summary>
    public virtual int GetCmdID()
    {
        return -1;
    }

    public virtual int GetTargetID()
    {
        return -1;

    }

    public virtual CCBase GetCCBase()
    {

        return null;
    }
}
