/*
 * Command objects, run through the ICmd interface, that hand a new design element to the canvas
 * and later call the canvas's undo with the same id, plus one command that edits an existing
 * frame. Each CreateCmd_* class holds an integer id and a parameter object cast to its own
 * parameter type. Execute passes both to OnAdd on the DesignCanvas component of
 * VirtualCCHelper.RootGroupObject, and Undo passes only the id to OnUndo, so that id ties the two
 * calls together. UpdateCmd_Frame instead looks up a Frame by target id, writes the current or
 * previous data set of a UIFrameParameter into it, and recalculates it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Interface;
//T字 add start
using Assets.Scripts.Views;
//T字 add end

internal class CreateCmd_Frame : ICmd
{
    /// <summary>
    /// Key that Execute passes to OnAdd and Undo passes to OnUndo; the two calls only line up when
    /// both see the same value.
    /// </summary>
    [SerializeField]
    private int id;
    /// <summary>
    /// The constructor stores the argument through an as cast, so a parameter of another
    /// BaseParameter subtype leaves this field null, and Execute then passes null to OnAdd.
    /// </summary>
    [SerializeField]
    private FrameParameter _paramterObj;
    /// <summary>
    /// Public, so JsonUtility writes it into the SaveToString output along with the
    /// [SerializeField] fields. GetCmdID returns it, and each create class starts it at its own
    /// value between 100 and 114.
    /// </summary>
    public int cmdID = 100;
    public CreateCmd_Frame(int _id, BaseParameter paramterObj)
    {
        id = _id;
        _paramterObj = paramterObj as FrameParameter;

    }
    /// <summary>
    /// Looks up the DesignCanvas component on every call instead of caching it, so it uses whatever
    /// object VirtualCCHelper.RootGroupObject refers to at that moment.
    /// </summary>
    public void Execute()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnAdd(_paramterObj, id);

    }
    /// <summary>
    /// Passes only the id to OnUndo; the parameter object stays in this command and is not sent.
    /// </summary>
    public void Undo()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnUndo(id);

    }

    /// <summary>
    /// JsonUtility.ToJson writes the public cmdID and the [SerializeField] fields id and
    /// _paramterObj, so a saved create command keeps its key, its code and its parameter field.
    /// </summary>
    public virtual string SaveToString()
    {
        return JsonUtility.ToJson(this);
    }

    public virtual int GetCmdID()
    {
        return cmdID;
    }
    /// <summary>
    /// A create command has no existing target, so this returns -1 and GetCCBase returns null; in
    /// this file only UpdateCmd_Frame returns real values for both.
    /// </summary>
    public virtual int GetTargetID()
    {
        return -1;
    }

    public virtual CCBase GetCCBase()
    {
        return null;
    }
}
/// <summary>
/// Same add and undo pattern for bars, with code 101 and a BarParameter.
/// </summary>
internal class CreateCmd_Bar : ICmd
{
    [SerializeField]
    private int id;
    [SerializeField]
    private BarParameter _paramterObj;
    public int cmdID = 101;
    public CreateCmd_Bar(int _id, BaseParameter paramterObj)
    {
        id = _id;
        _paramterObj = paramterObj as BarParameter;
    }
    public void Execute()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnAdd(_paramterObj, id);

    }
    public void Undo()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnUndo(id);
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
        return -1;
    }

    public virtual CCBase GetCCBase()
    {
        return null;
    }
}
/// <summary>
/// Glass variant, code 102, holding a GlassParameter.
/// </summary>
internal class CreateCmd_Glass : ICmd
{
    [SerializeField]
    private int id;
    [SerializeField]
    private GlassParameter _paramterObj;
    public int cmdID = 102;
    public CreateCmd_Glass(int _id, BaseParameter paramterObj)
    {
        id = _id;
        _paramterObj = paramterObj as GlassParameter;
    }
    public void Execute()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnAdd(_paramterObj, id);

    }
    public void Undo()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnUndo(id);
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
        return -1;
    }

    public virtual CCBase GetCCBase()
    {
        return null;
    }
}
/// <summary>
/// Fly screen variant, code 103, holding a FlyScreenParameter.
/// </summary>
internal class CreateCmd_FlyScreen : ICmd
{
    [SerializeField]
    private int id;
    [SerializeField]
    private FlyScreenParameter _paramterObj;
    public int cmdID = 103;
    public CreateCmd_FlyScreen(int _id, BaseParameter paramterObj)
    {
        id = _id;
        _paramterObj = paramterObj as FlyScreenParameter;
    }
    public void Execute()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnAdd(_paramterObj, id);
    }
    public void Undo()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnUndo(id);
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
        return -1;
    }

    public virtual CCBase GetCCBase()
    {
        return null;
    }
}

/// <summary>
/// Glass leaf variant, code 104. It casts to LeafParameter, the same type CreateCmd_LeafInLeaf
/// uses, so only the code tells the two apart in saved JSON and in GetCmdID.
/// </summary>
internal class CreateCmd_GlassLeaf : ICmd
{
    [SerializeField]
    private int id;
    [SerializeField]
    private LeafParameter _paramterObj;
    public int cmdID = 104;
    public CreateCmd_GlassLeaf(int _id, BaseParameter paramterObj)
    {
        id = _id;
        _paramterObj = paramterObj as LeafParameter;

    }
    public void Execute()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnAdd(_paramterObj, id);
    }
    public void Undo()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnUndo(id);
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
        return -1;
    }

    public virtual CCBase GetCCBase()
    {
        return null;
    }
}
/// <summary>
/// Double glass leaf variant, code 106, holding a DoubleLeafParameter.
/// </summary>
internal class CreateCmd_DoubleGlassLeaf : ICmd
{
    [SerializeField]
    private int id;
    [SerializeField]
    private DoubleLeafParameter _paramterObj;
    public int cmdID = 106;
    public CreateCmd_DoubleGlassLeaf(int _id, BaseParameter paramterObj)
    {
        id = _id;
        _paramterObj = paramterObj as DoubleLeafParameter;

    }
    public void Execute()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnAdd(_paramterObj, id);
    }
    public void Undo()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnUndo(id);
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
        return -1;
    }

    public virtual CCBase GetCCBase()
    {
        return null;
    }
}
/// <summary>
/// Takes the same DoubleLeafParameter as CreateCmd_DoubleGlassLeaf and calls the same OnAdd; code
/// 107 rather than 106 is the only difference between them.
/// </summary>
internal class CreateCmd_DoubleScreenLeaf : ICmd
{
    [SerializeField]
    private int id;
    [SerializeField]
    private DoubleLeafParameter _paramterObj;
    public int cmdID = 107;
    public CreateCmd_DoubleScreenLeaf(int _id, BaseParameter paramterObj)
    {
        id = _id;
        _paramterObj = paramterObj as DoubleLeafParameter;
    }
    public void Execute()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnAdd(_paramterObj, id);
    }
    public void Undo()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnUndo(id);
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
        return -1;
    }

    public virtual CCBase GetCCBase()
    {
        return null;
    }
}
//T字 add start
internal class CreateCmd_Sashs : ICmd
{
    [SerializeField]
    private int id;
    [SerializeField]
    private SashParameter _paramterObj;
    public int cmdID = 108;
    /// <summary>
    /// Sash variant, code 108: the given parameter is kept only if it is a SashParameter.
    /// </summary>
    public CreateCmd_Sashs(int _id, BaseParameter paramterObj)
    {
        id = _id;
        _paramterObj = paramterObj as SashParameter;
    }
    public void Execute()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnAdd(_paramterObj, id);
    }
    public void Undo()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnUndo(id);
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
        return -1;
    }

    public virtual CCBase GetCCBase()
    {
        return null;
    }
}

/// <summary>
/// Folding leaf variant, code 109, holding a FoldLeafParameter.
/// </summary>
internal class CreateCmd_FoldLeaf : ICmd
{
    [SerializeField]
    private int id;
    [SerializeField]
    private FoldLeafParameter _paramterObj;
    public int cmdID = 109;
    public CreateCmd_FoldLeaf(int _id, BaseParameter paramterObj)
    {
        id = _id;
        _paramterObj = paramterObj as FoldLeafParameter;

    }
    public void Execute()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnAdd(_paramterObj, id);
    }
    public void Undo()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnUndo(id);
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
        return -1;
    }

    public virtual CCBase GetCCBase()
    {
        return null;
    }
}

/// <summary>
/// Leaf-in-leaf variant, code 110, reusing LeafParameter.
/// </summary>
internal class CreateCmd_LeafInLeaf : ICmd
{
    [SerializeField]
    private int id;
    [SerializeField]
    private LeafParameter _paramterObj;
    public int cmdID = 110;
    public CreateCmd_LeafInLeaf(int _id, BaseParameter paramterObj)
    {
        id = _id;
        _paramterObj = paramterObj as LeafParameter;

    }
    public void Execute()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnAdd(_paramterObj, id);
    }
    public void Undo()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnUndo(id);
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
        return -1;
    }

    public virtual CCBase GetCCBase()
    {
        return null;
    }
}


/// <summary>
/// Join bar variant, code 111, holding a JoinBarParameter.
/// </summary>
internal class CreateCmd_JoinBar : ICmd
{
    [SerializeField]
    private int id;
    [SerializeField]
    private JoinBarParameter _paramterObj;
    public int cmdID = 111;
    public CreateCmd_JoinBar(int _id, BaseParameter paramterObj)
    {
        id = _id;
        _paramterObj = paramterObj as JoinBarParameter;
    }
    public void Execute()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnAdd(_paramterObj, id);

    }
    public void Undo()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnUndo(id);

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
        return -1;
    }

    public virtual CCBase GetCCBase()
    {
        return null;
    }
}

/// <summary>
/// Corner bar variant, code 112, holding a CornerBarParameter.
/// </summary>
internal class CreateCmd_CornerBar : ICmd
{
    [SerializeField]
    private int id;
    [SerializeField]
    private CornerBarParameter _paramterObj;
    public int cmdID = 112;
    public CreateCmd_CornerBar(int _id, BaseParameter paramterObj)
    {
        id = _id;
        _paramterObj = paramterObj as CornerBarParameter;
    }
    public void Execute()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnAdd(_paramterObj, id);

    }
    public void Undo()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnUndo(id);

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
        return -1;
    }

    public virtual CCBase GetCCBase()
    {
        return null;
    }
}
//T字 add end

//零米墙建立  起
internal class CreateCmd_Wall : ICmd
{
    [SerializeField]
    private int id;
    [SerializeField]
    private WallParameter _paramterObj;
    public int cmdID = 113;
    /// <summary>
    /// Wall variant, code 113: it keeps a WallParameter and otherwise behaves like the other create
    /// commands.
    /// </summary>
    public CreateCmd_Wall(int _id, BaseParameter paramterObj)
    {
        id = _id;
        _paramterObj = paramterObj as WallParameter;
    }
    public void Execute()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnAdd(_paramterObj, id);

    }
    public void Undo()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnUndo(id);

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
        return -1;
    }

    public virtual CCBase GetCCBase()
    {
        return null;
    }
}
//零米墙建立  终

internal class CreateCmd_SecurityFrame : ICmd
{
    [SerializeField]
    private int id;
    [SerializeField]
    private SecurityParameter _paramterObj;

    public int cmdID = 114;
    /// <summary>
    /// Security frame variant, code 114, holding a SecurityParameter.
    /// </summary>
    public CreateCmd_SecurityFrame(int _id, BaseParameter paramterObj)
    {
        id = _id;
        _paramterObj = paramterObj as SecurityParameter;
    }
    public void Execute()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnAdd(_paramterObj, id);

    }
    public void Undo()
    {
        VirtualCCHelper.RootGroupObject.GetComponent<DesignCanvas>().OnUndo(id);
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
        return -1;
    }

    public virtual CCBase GetCCBase()
    {
        return null;
    }
}

/// <summary>
/// Edits an existing Frame instead of adding one. GetTargetID and GetCCBase return the target id
/// and the Frame held by the parameter, and cmdID 500 sets it apart from the create codes.
/// </summary>
internal class UpdateCmd_Frame : ICmd
{
    [SerializeField]
    private int id;
    /// <summary>
    /// Must hold a UIFrameParameter; the as cast yields null for any other parameter type.
    /// </summary>
    [SerializeField]
    private UIFrameParameter _paramterObj;
    public int cmdID = 500;
    public UpdateCmd_Frame(int _id, BaseParameter paramterObj)
    {
        id = _id;
        _paramterObj = paramterObj as UIFrameParameter;

    }
    public void Execute()
    {
        // Any other command type makes Execute a no-op, so nothing is recalculated.
        if (_paramterObj.type == CommandType.Update_Frame)
        {
            var param = _paramterObj;
            // The Frame reference is taken from VirtualCCHelper.ReleationMap by TargetID when it
            // is missing. It is looked up again below when the held Frame has no AttachObject, so
            // the edit lands on the object currently registered for that id.
            if (param.Frame == null)
            {
                param.Frame = VirtualCCHelper.ReleationMap[param.TargetID] as Frame;
            }

            //T字 add start
            if (param.Frame.AttachObject == null)
            {
                param.Frame = VirtualCCHelper.ReleationMap[param.TargetID] as Frame;
            }
            //保存上一次参数
            param.Frame.WallHeightMMPre = param.PreData.WallHeightMM;
            // PreData is copied into the *Pre fields before CurrentData overwrites the live
            // values, so the frame holds both the earlier and the new wall height and endpoints
            // when ReCal runs.
            param.Frame.P1MMPre = param.PreData.P1MM;
            param.Frame.P2MMPre = param.PreData.P2MM;
            //T字 保存上一次位置

            //实时改变参数
            param.Frame.WallHeightMM = param.CurrentData.WallHeightMM;
            param.Frame.P1MM = param.CurrentData.P1MM;
            param.Frame.P2MM = param.CurrentData.P2MM;
            // The join type and the horizontal and vertical bar info modes are set from
            // CurrentData but have no *Pre counterpart on the frame, so Undo restores them from
            // PreData instead. ReCal runs only after all of them are set.
            param.Frame.FrameBarJoinType = param.CurrentData.BarJonType;
            param.Frame.HBarInfoMode = param.CurrentData.hBarInfoModeEnum;
            param.Frame.VBarInfoMode = param.CurrentData.vBarInfoModeEnum;
            //T字 add end

            param.Frame.ReCal();
        }
    }
    public void Undo()
    {
        // Undo mirrors Execute with the two data sets swapped: CurrentData fills the *Pre fields
        // and PreData fills the live ones. For example, P1MM moves from the PreData value to the
        // CurrentData value on Execute and back again on Undo.
        if (_paramterObj.type == CommandType.Update_Frame)
        {
            var param = _paramterObj;
            if (param.Frame == null)
            {
                param.Frame = VirtualCCHelper.ReleationMap[param.TargetID] as Frame;
            }

            //T字 add start
            if (param.Frame.AttachObject == null)
            {
                param.Frame = VirtualCCHelper.ReleationMap[param.TargetID] as Frame;
            }

            param.Frame.WallHeightMMPre = param.CurrentData.WallHeightMM;
            param.Frame.P1MMPre = param.CurrentData.P1MM;
            param.Frame.P2MMPre = param.CurrentData.P2MM;
            //反向数据恢复
            param.Frame.WallHeightMM = param.PreData.WallHeightMM;
            param.Frame.P1MM = param.PreData.P1MM;
            param.Frame.P2MM = param.PreData.P2MM;
            param.Frame.FrameBarJoinType = param.PreData.BarJonType;
            //T字 add end
            param.Frame.HBarInfoMode = param.PreData.hBarInfoModeEnum;
            // The bar info modes return to their PreData values before ReCal, matching what
            // Execute set from CurrentData.
            param.Frame.VBarInfoMode = param.PreData.vBarInfoModeEnum;
            param.Frame.ReCal();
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
    /// <summary>
    /// Returns the TargetID named by the parameter, which is also the key used for the ReleationMap
    /// lookups above.
    /// </summary>
    public virtual int GetTargetID()
    {
        return _paramterObj.TargetID;
    }

    /// <summary>
    /// Returns the Frame the parameter currently holds; until Execute or Undo has filled it, this
    /// may still be null.
    /// </summary>
    public virtual CCBase GetCCBase()
    {
        return _paramterObj.Frame;
    }
}
