/*
 * Applies one edit to an existing frame, bar or glass leaf and reverses it, choosing the branch
 * from the parameter's CommandType; for any other type, Execute and Undo do nothing. Each branch
 * first refreshes its model reference from VirtualCCHelper.ReleationMap by TargetID when the held
 * object's AttachObject is null. It then writes the new values and calls ReCal. Frame and leaf
 * edits swap between PreData and CurrentData, while a bar edit moves the bar's end points by an
 * offset and Undo moves them back by the same amount.
 */
using UnityEngine;
using Assets.Scripts.Models;
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;

internal class UpdateCommand : ICmd
{
    [SerializeField]
    private int id;
    [SerializeField]
    private BaseParameter _paramterObj;
    public UpdateCommand(int _id, BaseParameter paramterObj)
    {
        id = _id;
        _paramterObj = paramterObj;

    }
    public void Execute()
    {
        if (_paramterObj.type == CommandType.Update_Frame)
        {
            var param = _paramterObj as UIFrameParameter;
            if (param.Frame.AttachObject == null)
            {
                param.Frame = VirtualCCHelper.ReleationMap[param.TargetID] as Frame;
            }
            //保存上一次参数
            param.Frame.WallHeightMMPre = param.PreData.WallHeightMM;
            // PreData goes into the *Pre fields before CurrentData overwrites the live values, so
            // the frame holds both sets while ReCal runs.
            param.Frame.P1MMPre = param.PreData.P1MM;
            param.Frame.P2MMPre = param.PreData.P2MM;

            //实时改变参数
            param.Frame.WallHeightMM = param.CurrentData.WallHeightMM;
            param.Frame.P1MM = param.CurrentData.P1MM;
            param.Frame.P2MM = param.CurrentData.P2MM;
            param.Frame.FrameBarJoinType = param.CurrentData.BarJonType;
            param.Frame.ReCal();
        }
        else if (_paramterObj.type == CommandType.Update_Bar)
        {
            var param = _paramterObj as UIBarParameter;

            // temp code for updated fail:beacause the recovery command convert json false.
            if (param.Bar.AttachObject == null)
            {
                param.Bar = VirtualCCHelper.ReleationMap[param.TargetID] as Bar;
            }
            // Execute sets the alignment from CurrentData before moving the bar, and Undo later
            // restores it from PreData.
            param.Bar._barAlign = param.CurrentData.Align;

           
            var offset = param.CurrentData.Offset;

            // Offset is scaled by 0.001 and rounded through the VirtualCCHelper.MAccuracy format
            // string. For example, 250 becomes 0.25, then -0.25 when RefBar is Up or Right, so
            // both endpoints of a horizontal bar shift by (0, -0.25).
            offset *= 0.001f;
            offset = float.Parse(offset.ToString(VirtualCCHelper.MAccuracy));

            if (param.CurrentData.RefBar ==  RefBarPos.Up || param.CurrentData.RefBar == RefBarPos.Right)
            {
                offset = -offset;
            }
            // A bar that is neither horizontal nor vertical is not moved, though ReCal still runs.
            if (param.Bar.IsHorizontal())
            {
                param.Bar.UpdateBar(param.Bar.P1M + new Vector2(0, offset), param.Bar.P2M + new Vector2(0, offset));
            }
            else if (param.Bar.IsVertical())
            {
                param.Bar.UpdateBar(param.Bar.P1M + new Vector2(offset, 0), param.Bar.P2M + new Vector2(offset, 0));
            }
           
            param.Bar.ReCal();
        }
        else if (_paramterObj.type == CommandType.Update_GlassLeaf)
        {
            var param = _paramterObj as UIGlassLeafParameter;
            if (param.GlassLeaf.AttachObject == null)
            {
                param.GlassLeaf = VirtualCCHelper.ReleationMap[param.TargetID] as Leaf;
            }
            // Open way, angle and join type come from CurrentData here and from PreData in Undo;
            // no previous values are stored on the leaf itself.
            param.GlassLeaf.LeafOpenWay = param.CurrentData._leafOpenWay;
            param.GlassLeaf.Angle = param.CurrentData._angle;
            param.GlassLeaf.BarJoinType = param.CurrentData._frameJoinType;
            param.GlassLeaf.ReCal();
        }
    }

    public void Undo()
    {
        if (_paramterObj.type == CommandType.Update_Frame)
        {
            var param = _paramterObj as UIFrameParameter;
            if (param.Frame.AttachObject == null)
            {
                param.Frame = VirtualCCHelper.ReleationMap[param.TargetID] as Frame;
            }

            param.Frame.WallHeightMMPre = param.CurrentData.WallHeightMM;
            param.Frame.P1MMPre = param.CurrentData.P1MM;
            param.Frame.P2MMPre = param.CurrentData.P2MM;
            //reverse exchange2
            param.Frame.WallHeightMM = param.PreData.WallHeightMM;
            param.Frame.P1MM = param.PreData.P1MM;
            param.Frame.P2MM = param.PreData.P2MM;
            param.Frame.FrameBarJoinType = param.PreData.BarJonType;
            param.Frame.ReCal();
        }
        else if (_paramterObj.type == CommandType.Update_Bar)
        {
            var param = _paramterObj as UIBarParameter;

            if (param.Bar.AttachObject == null)
            {
                param.Bar = VirtualCCHelper.ReleationMap[param.TargetID] as Bar;
            }

            // Align is restored from PreData, but the offset is recomputed from CurrentData
            // exactly as in Execute and then subtracted. The endpoints therefore return to where
            // they were only if the bar has not moved since Execute.
            param.Bar._barAlign = param.PreData.Align;
           
            var offset = param.CurrentData.Offset;

            offset *= 0.001f;
            offset = float.Parse(offset.ToString(VirtualCCHelper.MAccuracy));

            if (param.CurrentData.RefBar == RefBarPos.Up || param.CurrentData.RefBar == RefBarPos.Right)
            {
                offset = -offset;
            }
            if (param.Bar.IsHorizontal())
            {
                param.Bar.UpdateBar(param.Bar.P1M - new Vector2(0, offset), param.Bar.P2M - new Vector2(0, offset));
            }
            else if (param.Bar.IsVertical())
            {
                param.Bar.UpdateBar(param.Bar.P1M - new Vector2(offset, 0), param.Bar.P2M - new Vector2(offset, 0));
            }
            param.Bar.ReCal();
        }
        else if (_paramterObj.type == CommandType.Update_GlassLeaf)
        {
            var param = _paramterObj as UIGlassLeafParameter;
            if (param.GlassLeaf.AttachObject == null)
            {
                param.GlassLeaf = VirtualCCHelper.ReleationMap[param.TargetID] as Leaf;
            }
            param.GlassLeaf.LeafOpenWay = param.PreData._leafOpenWay;
            param.GlassLeaf.Angle = param.PreData._angle;
            param.GlassLeaf.BarJoinType = param.PreData._frameJoinType;
            param.GlassLeaf.ReCal();
        }
    }


    public virtual string SaveToString()
    {
        return JsonUtility.ToJson(this);
    }

    /// <summary>
    /// This command has no code of its own: the command id, target id and model all come back as -1
    /// or null, unlike UpdateCmd_Frame.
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
