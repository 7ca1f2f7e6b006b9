/*
 * Defines the argument objects for editing commands, all deriving from BaseParameter and so
 * carrying a CommandType. Creation parameters describe a new part either by millimeter corner
 * points and sizes or by a clicked position, stored as a mouse vector and a world vector together
 * with the owning frame and its ID. The UI parameter classes mostly pair two detail snapshots,
 * PreData and CurrentData, with a reference to the edited object and a TargetID, and declare no
 * constructors, so callers fill their fields one by one. Object references sit beside their IDs,
 * and nothing here keeps the two in step.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// 全部自动编辑命令操作参数结构体
    /// </summary>
    [Serializable]
    public class BaseParameter
    {
        /// <summary>
        /// Set by the Frame, JoinBar and CornerBar constructors themselves; the click-based
        /// parameters take it from the caller, and classes without a typed constructor leave it at
        /// the enum's default value.
        /// </summary>
        public CommandType type;

        public BaseParameter(CommandType _type)
        {
            this.type = _type;
        }

        /// <summary>
        /// Needed by derived constructors that assign type themselves instead of chaining to the
        /// CommandType overload, and by the parameterless constructors of the click-based classes.
        /// </summary>
        public BaseParameter() { }
    }

    /// <summary>
    /// Describes a frame to create from its corner P1MM and its width and height in millimeters,
    /// with join type, join position, frame type, door or window type, and product links.
    /// </summary>
    [Serializable]
    public class FrameParameter : BaseParameter
    {
        [SerializeField]
        public Vector2 P1MM;
        [SerializeField]
        public float WidthMM;
        [SerializeField]
        public float HeightMM;
        [SerializeField]
        public FrameJoinType FrmJoinType;
        [SerializeField]
        public FrameJoinPos FrmJoinPos;
        [SerializeField]
        public FrameType FrameType;
        [SerializeField]
        public DoorWindowType DoorWindowType;
        [SerializeField]
        /// <summary>
        /// 产品id（新增的产品，重新修改）
        /// </summary>
        public int ProductID;
        [SerializeField]
        public int DependOnID;
        /// <summary>
        /// ProductID becomes -1 here and in the next overload, while DependOnID stays 0. Only the
        /// last overload defaults DependOnID to -1. Without a frame type the frame is Normal.
        /// </summary>
        public FrameParameter(Vector2 pt, float widthMM, float heightMM, FrameJoinType joinType, FrameJoinPos joinPos, FrameType frameType = FrameType.Normal, DoorWindowType doorWindowType = DoorWindowType.Null)
        {
            this.type = CommandType.Create_Frame;
            this.P1MM = pt;
            this.WidthMM = widthMM;
            this.HeightMM = heightMM;
            this.FrmJoinType = joinType;
            this.FrmJoinPos = joinPos;
            this.FrameType = frameType;
            this.DoorWindowType = doorWindowType;
            this.ProductID = -1;
        }

        /// <summary>
        /// Width and height arrive as double and are narrowed to float. Integer or float arguments
        /// bind to the float overload instead, because float converts implicitly to double but not
        /// the reverse, so only double values reach this one.
        /// </summary>
        public FrameParameter(Vector2 pt, double widthMM, double heightMM, FrameJoinType joinType, FrameJoinPos joinPos, FrameType frameType, DoorWindowType doorWindowType)
        {
            this.type = CommandType.Create_Frame;
            this.P1MM = pt;
            this.WidthMM = (float)widthMM;
            this.HeightMM = (float)heightMM;
            this.FrmJoinType = joinType;
            this.FrmJoinPos = joinPos;
            this.FrameType = frameType;
            this.DoorWindowType = doorWindowType;
            this.ProductID = -1;
        }
        /// <summary>
        /// Only overload that stores a caller-given ProductID; frameType and doorWindowType have no
        /// defaults here, so all seven leading arguments are required.
        /// </summary>
        public FrameParameter(Vector2 pt, float widthMM, float heightMM, FrameJoinType joinType, FrameJoinPos joinPos, FrameType frameType, DoorWindowType doorWindowType,int productID, int dependOnID = -1)
        {
            this.type = CommandType.Create_Frame;
            this.P1MM = pt;
            this.WidthMM = widthMM;
            this.HeightMM = heightMM;
            this.FrmJoinType = joinType;
            this.FrmJoinPos = joinPos;
            this.FrameType = frameType;
            this.DoorWindowType = doorWindowType;
            this.ProductID = productID;
            this.DependOnID = dependOnID;
        }
    }

    /// <summary>
    /// Describes a bar placed from a click: the owning frame and its ID, the mouse and world
    /// positions as recorded by the caller, and the BarPosition chosen.
    /// </summary>
    [Serializable]
    public class BarParameter : BaseParameter
    {
       
        [SerializeField]
        public int OwnID;
        /// <summary>
        /// Held as a direct reference next to OwnID; nothing here checks that the two describe the
        /// same frame.
        /// </summary>
        public Frame OwnFrame;
        [SerializeField]
        public Vector3 MousePos;
        [SerializeField]
        public Vector3 WorldPos;
        [SerializeField]
        public BarPosition BarPosition;

        public BarParameter() { }

        public BarParameter(CommandType _type,int _ownID, Frame _ownFram, Vector3 _mousePos, Vector3 _worldPos, BarPosition _barPosition) :base(_type)
        {
            this.OwnID = _ownID;
            this.OwnFrame = _ownFram;
            this.MousePos = _mousePos;
            this.WorldPos = _worldPos;
            this.BarPosition = _barPosition;
        }

        /// <summary>
        /// Copies field by field: OwnFrame is shared with the source, while the Vector3 positions
        /// are copied by value, so later changes to the source's positions do not reach the copy.
        /// </summary>
        public BarParameter(BarParameter _barParameter):base(_barParameter.type)
        {
            this.OwnID = _barParameter.OwnID;
            this.OwnFrame = _barParameter.OwnFrame;
            this.MousePos = _barParameter.MousePos;
            this.WorldPos = _barParameter.WorldPos;
            this.BarPosition = _barParameter.BarPosition;
        }

    }

    /// <summary>
    /// Same click data as BarParameter minus a bar position; its copy constructor likewise shares
    /// OwnFrame and copies the Vector3 positions by value.
    /// </summary>
    [Serializable]
    public class GlassParameter : BaseParameter
    {
      //创建玻璃需要设置所属边框对象和横向竖向（扇的坐标系原点不一样造成区分横向竖向）
        [SerializeField]
        public int OwnID;
        public Frame OwnFrame;
        [SerializeField]
        public Vector3 MousePos;
        [SerializeField]
        public Vector3 WorldPos;
        public GlassParameter() { }

        public GlassParameter(CommandType _type,int _ownID, Frame _ownFram, Vector3 _mousePos, Vector3 _worldPos):base(_type)
        {
            this.OwnID = _ownID;
            this.OwnFrame = _ownFram;
            this.MousePos = _mousePos;
            this.WorldPos = _worldPos;
        }
        public GlassParameter(GlassParameter glassParameter)
            : base(glassParameter.type)
        {
            this.OwnID = glassParameter.OwnID;
            this.OwnFrame = glassParameter.OwnFrame;
            this.MousePos = glassParameter.MousePos;
            this.WorldPos = glassParameter.WorldPos;
        }
    }

    /// <summary>
    /// Same shape as the other click-based parameters, with the command type left to the caller;
    /// unlike GlassParameter it has no copy constructor.
    /// </summary>
    [Serializable]
    public class FlyScreenParameter : BaseParameter
    {
        [SerializeField]
        public int OwnID;
        public Frame OwnFrame;
        [SerializeField]
        public Vector3 MousePos;
        [SerializeField]
        public Vector3 WorldPos;
        public FlyScreenParameter() { }
        public FlyScreenParameter(CommandType _type, int _ownID, Frame _ownFram, Vector3 _mousePos, Vector3 _worldPos) : base(_type)
        {
            this.OwnID = _ownID;
            this.OwnFrame = _ownFram;
            this.MousePos = _mousePos;
            this.WorldPos = _worldPos;
        }
    }

    /// <summary>
    /// Click data for a wall command: owner ID, owner frame, mouse and world positions.
    /// </summary>
    [Serializable]
    public class WallParameter : BaseParameter
    {
        [SerializeField]
        public int OwnID;
        public Frame OwnFrame;
        [SerializeField]
        public Vector3 MousePos;
        [SerializeField]
        public Vector3 WorldPos;
        public WallParameter() { }
        public WallParameter(CommandType _type, int _ownID, Frame _ownFram, Vector3 _mousePos, Vector3 _worldPos) : base(_type)
        {
            this.OwnID = _ownID;
            this.OwnFrame = _ownFram;
            this.MousePos = _mousePos;
            this.WorldPos = _worldPos;
        }
    }

    /// <summary>
    /// Click data for a leaf command, built the same way as the wall and fly screen parameters.
    /// </summary>
    [Serializable]
    public class LeafParameter : BaseParameter
    {
        [SerializeField]
        public int OwnID;
        public Frame OwnFrame;
        [SerializeField]
        public Vector3 MousePos;
        [SerializeField]
        public Vector3 WorldPos;

        public LeafParameter() { }
        public LeafParameter(CommandType _type, int _ownID, Frame _ownFram, Vector3 _mousePos, Vector3 _worldPos) : base(_type)
        {
            this.OwnID = _ownID;
            this.OwnFrame = _ownFram;
            this.MousePos = _mousePos;
            this.WorldPos = _worldPos;
        }
    }

    /// <summary>
    /// Only a parameterless constructor exists, so type, owner, positions and Count must be
    /// assigned after creation; Count starts at 0 and has no range check here.
    /// </summary>
    [Serializable]
    public class SecurityParameter : BaseParameter
    {
        [SerializeField]
        public int OwnID;
        public Frame OwnFrame;
        [SerializeField]
        public Vector3 MousePos;
        [SerializeField]
        public Vector3 WorldPos;
      
        [SerializeField]
        public int Count;
        public SecurityParameter() { }

    }

    /// <summary>
    /// Click data for a double leaf command; the type comes from the caller.
    /// </summary>
    [Serializable]
    public class DoubleLeafParameter : BaseParameter
    {
        [SerializeField]
        public int OwnID;
        public Frame OwnFrame;
        [SerializeField]
        public Vector3 MousePos;
        [SerializeField]
        public Vector3 WorldPos;
        public DoubleLeafParameter() { }
        public DoubleLeafParameter(CommandType _type, int _ownID, Frame _ownFram, Vector3 _mousePos, Vector3 _worldPos) : base(_type)
        {
            this.OwnID = _ownID;
            this.OwnFrame = _ownFram;
            this.MousePos = _mousePos;
            this.WorldPos = _worldPos;
        }
    }

    /// <summary>
    /// Click data for a sash command, with the same four fields as the leaf parameters.
    /// </summary>
    [Serializable]
    public class SashParameter : BaseParameter
    {
        [SerializeField]
        public int OwnID;
        public Frame OwnFrame;
        [SerializeField]
        public Vector3 MousePos;
        [SerializeField]
        public Vector3 WorldPos;
        public SashParameter() { }
        public SashParameter(CommandType _type, int _ownID, Frame _ownFram, Vector3 _mousePos, Vector3 _worldPos) : base(_type)
        {
            this.OwnID = _ownID;
            this.OwnFrame = _ownFram;
            this.MousePos = _mousePos;
            this.WorldPos = _worldPos;
        }
    }

    /// <summary>
    /// Click data for a fold leaf command, matching LeafParameter field for field.
    /// </summary>
    [Serializable]
    public class FoldLeafParameter : BaseParameter
    {
        [SerializeField]
        public int OwnID;
        public Frame OwnFrame;
        [SerializeField]
        public Vector3 MousePos;
        [SerializeField]
        public Vector3 WorldPos;
        public FoldLeafParameter (){ }
        public FoldLeafParameter(CommandType _type, int _ownID, Frame _ownFram, Vector3 _mousePos, Vector3 _worldPos) : base(_type)
        {
            this.OwnID = _ownID;
            this.OwnFrame = _ownFram;
            this.MousePos = _mousePos;
            this.WorldPos = _worldPos;
        }
    }

    /// <summary>
    /// Describes a join bar by two millimeter end points, its position kind, join type and the ID
    /// it depends on; the constructor fixes type to Create_JoinBar, and no parameterless
    /// constructor is declared.
    /// </summary>
    [Serializable]
    public class JoinBarParameter : BaseParameter
    {
        [SerializeField]
        public Vector2 P1MM;
        [SerializeField]
        public Vector2 P2MM;
        [SerializeField]
        public JoinBarPosition JoinBarPosition;
        [SerializeField]
        public FrameJoinType FrameJoinType;
        [SerializeField]
        public int DependOnID;

        /// <summary>
        /// Argument order differs from field order: dependOnID comes before frameJoinType, so
        /// positional calls must follow the signature.
        /// </summary>
        public JoinBarParameter(Vector2 p1MM, Vector2 p2MM, JoinBarPosition joinBarPosition, int dependOnID,FrameJoinType frameJoinType)
        {
            this.type = CommandType.Create_JoinBar;
            this.P1MM = p1MM;
            this.P2MM = p2MM;
            this.JoinBarPosition = joinBarPosition;
            this.FrameJoinType = frameJoinType;
            this.DependOnID = dependOnID;  
        }
    }

    /// <summary>
    /// Like JoinBarParameter with an added FrameJoinPos and CornerAngle; the type is fixed to
    /// Create_CornerBar.
    /// </summary>
    [Serializable]
    public class CornerBarParameter : BaseParameter
    {
        [SerializeField]
        public Vector2 P1MM;
        [SerializeField]
        public Vector2 P2MM;
        [SerializeField]
        public CornerBarPosition CornerBarPosition;
        [SerializeField]
        public FrameJoinType FrameJoinType;
        [SerializeField]
        public FrameJoinPos FrameJoinPos;
        [SerializeField]
        public int DependOnID;
        [SerializeField]
        public float CornerAngle;

        /// <summary>
        /// Arguments run position, join position, dependOnID, join type, then angle; CornerAngle is
        /// stored as given, with no unit conversion or range check.
        /// </summary>
        public CornerBarParameter(Vector2 p1MM, Vector2 p2MM, CornerBarPosition cornerBarPosition, FrameJoinPos frameJoinPos,
            int dependOnID, FrameJoinType frameJoinType, float cornerAngle)
        {
            this.type = CommandType.Create_CornerBar;
            this.P1MM = p1MM;
            this.P2MM = p2MM;
            this.CornerBarPosition = cornerBarPosition;
            this.FrameJoinType = frameJoinType;
            this.FrameJoinPos = frameJoinPos;
            this.DependOnID = dependOnID;
            this.CornerAngle = cornerAngle;
        }
    }


    /// <summary>
    /// 命令微调的结构体
    /// </summary>
    [Serializable]
    public class UICCBaseOffsetParameter : BaseParameter
    {
        /// <summary>
        /// No constructor is declared, so type stays at its default until a caller assigns it along
        /// with the two UICCBaseOffsetParaDetile snapshots.
        /// </summary>
        [SerializeField]
        public UICCBaseOffsetParaDetile PreData;
        [SerializeField]
        public UICCBaseOffsetParaDetile CurrentData;
        /// <summary>
        /// Live component reference kept beside TargetID; the two are set independently.
        /// </summary>
        public CCBase ccBase;
        [SerializeField]
        public int TargetID;

    }

    /// <summary>
    /// 边框修改参数化集合
    /// </summary>
    [Serializable]
    public class UIFrameParameter : BaseParameter
    {
        [SerializeField]
        public UIFrameParaDetile PreData;
        [SerializeField]
        public UIFrameParaDetile CurrentData;
        public Frame Frame;
        [SerializeField]
        public int TargetID;
    }

    /// <summary>
    /// 边框修改参数化集合
    /// </summary>
    [Serializable]
    public struct UIFrameParaDetile
    {
            
        /// <summary>
        /// UIFrameParaDetile is a struct, so assigning one snapshot to another copies all six
        /// fields, and later edits to either do not affect the other.
        /// </summary>
        public float WallHeightMM;
        public Vector2 P1MM;
        public Vector2 P2MM;

        public BarJoinType BarJonType;
        public HBarInfoModeEnum hBarInfoModeEnum;
        public VBarInfoModeEnum vBarInfoModeEnum;

        /// <summary>
        /// The parameter names hBarInfoModeEnum and vBarInfoModeEnum equal the field names, so the
        /// this. qualifier is what makes these assignments write the fields rather than the
        /// parameters themselves.
        /// </summary>
        public UIFrameParaDetile(float wallHeightMM, Vector2 p1MM, Vector2 p2MM, BarJoinType barJonType, HBarInfoModeEnum hBarInfoModeEnum, VBarInfoModeEnum vBarInfoModeEnum)
        {
            this.WallHeightMM = wallHeightMM;
            this.P1MM = p1MM;
            this.P2MM = p2MM;
            this.BarJonType = barJonType;
            this.hBarInfoModeEnum = hBarInfoModeEnum;
            this.vBarInfoModeEnum = vBarInfoModeEnum;
        }
    }

    /// <summary>
    /// 边框修改参数化集合
    /// </summary>
    [Serializable]
    public class UIFrameBEWParameter : BaseParameter
    {
        /// <summary>
        /// Same PreData, CurrentData, target and TargetID layout as UIFrameParameter, here for a
        /// FrameBEW.
        /// </summary>
        [SerializeField]
        public UIFrameBEWParaDetile PreData;
        [SerializeField]
        public UIFrameBEWParaDetile CurrentData;
        public FrameBEW FrameBEW;
        [SerializeField]
        public int TargetID;
    }

    /// <summary>
    /// 边框修改参数化集合
    /// </summary>
    [Serializable]
    public class UIFrameTRParameter : BaseParameter
    {
        /// <summary>
        /// Same layout for a FrameTR target.
        /// </summary>
        [SerializeField]
        public UIFrameTRParaDetile PreData;
        [SerializeField]
        public UIFrameTRParaDetile CurrentData;
        public FrameTR FrameTR;
        [SerializeField]
        public int TargetID;
    }

    /// <summary>
    /// 边框修改参数化集合
    /// </summary>
    [Serializable]
    public class UIFrameSAParameter : BaseParameter
    {
        /// <summary>
        /// Same layout for a FrameSA target.
        /// </summary>
        [SerializeField]
        public UIFrameSAParaDetile PreData;
        [SerializeField]
        public UIFrameSAParaDetile CurrentData;
        public FrameSA FrameSA;
        [SerializeField]
        public int TargetID;
    }

    /// <summary>
    /// 边框修改参数化集合
    /// </summary>
    [Serializable]
    public class UIFrameCAParameter : BaseParameter
    {
        /// <summary>
        /// Same layout for a FrameCA target.
        /// </summary>
        [SerializeField]
        public UIFrameCAParaDetile PreData;
        [SerializeField]
        public UIFrameCAParaDetile CurrentData;
        public FrameCA FrameCA;
        [SerializeField]
        public int TargetID;
    }

    /// <summary>
    /// 边框修改参数化集合
    /// </summary>
    [Serializable]
    public class UIFrameCASParameter : BaseParameter
    {
        /// <summary>
        /// Same layout for a FrameCAS target.
        /// </summary>
        [SerializeField]
        public UIFrameCASParaDetile PreData;
        [SerializeField]
        public UIFrameCASParaDetile CurrentData;
        public FrameCAS FrameCAS;
        [SerializeField]
        public int TargetID;
    }

    /// <summary>
    /// 边框修改参数化集合
    /// </summary>
    [Serializable]
    public class UIFrameAParameter : BaseParameter
    {
        [SerializeField]
        public UIFrameAParaDetile PreData;
        [SerializeField]
        public UIFrameAParaDetile CurrentData;
        /// <summary>
        /// The field is named Frame but typed FrameA; the TF and UC variants follow the same
        /// naming.
        /// </summary>
        public FrameA Frame;
        [SerializeField]
        public int TargetID;
    }

    [Serializable]
    public class UIFrameTFParameter : BaseParameter
    {
        [SerializeField]
        public UIFrameTFParaDetile PreData;
        [SerializeField]
        public UIFrameTFParaDetile CurrentData;
        public FrameTF Frame;
        [SerializeField]
        public int TargetID;
    }

    [Serializable]
    public class UIFrameUCParameter : BaseParameter
    {
        [SerializeField]
        public UIFrameUCParaDetile PreData;
        [SerializeField]
        public UIFrameUCParaDetile CurrentData;
        public FrameUC Frame;
        [SerializeField]
        public int TargetID;
    }


    /// <summary>
    /// 玻璃参数化集合
    /// </summary>
    [Serializable]
    public class UIGlassParameter : BaseParameter
    {
        /// <summary>
        /// Unlike the other UI parameters there is no PreData and CurrentData pair; the glass, its
        /// circle and rectangle hole lists and three counts are stored directly, and the lists are
        /// not created by this class.
        /// </summary>
        public Glass Glass;
        public List<CircleHole> CircleHoleList;
        public List<RectangleHole> RectHoleList;

        /// <summary>
        /// Plain ints with no range checks here.
        /// </summary>
        public int HGTNormalCount;
        public int VGTNormalCount;
        public int CCGTIndex;
        [SerializeField]
        public int TargetID;


    }


    /// <summary>
    /// 连接框参数化集合
    /// </summary>
    [Serializable]
    public class UIJoinBarParameter : BaseParameter
    {
        [SerializeField]
        public UIJoinBarParaDetile PreData;
        [SerializeField]
        public UIJoinBarParaDetile CurrentData;
        /// <summary>
        /// Join bar edits: TargetJoinBar is the live object, and TargetID is stored separately from
        /// it.
        /// </summary>
        public JoinBar TargetJoinBar;
        [SerializeField]
        public int TargetID;
    }

    /// <summary>
    /// 边角框
    /// </summary>
    [Serializable]
    public class UICornerBarGroupParameter : BaseParameter
    {
        [SerializeField]
        public UICornerBarGroupParaDetile PreData;
        [SerializeField]
        public UICornerBarGroupParaDetile CurrentData;
        /// <summary>
        /// Corner bar group edits use the same snapshot pair and target layout.
        /// </summary>
        public CornerBarGroup TargetCornerBarGroup;
        [SerializeField]
        public int TargetID;
    }

    /// <summary>
    /// 横框参数化集合
    /// </summary>
    [Serializable]
    public class UIBarParameter : BaseParameter
    {
        [SerializeField]
        public UIBarParaDetile PreData;
        [SerializeField]
        public UIBarParaDetile CurrentData;
        /// <summary>
        /// Bar edits use the same snapshot pair, target reference and TargetID.
        /// </summary>
        public Bar Bar;
        [SerializeField]
        public int TargetID;
    }

    /// <summary>
    /// 玻璃扇Leaf
    /// </summary>
    [Serializable]
    public class UIGlassLeafParameter : BaseParameter
    {
        [SerializeField]
        public UIGlassLeafParaDetile PreData;
        [SerializeField]
        public UIGlassLeafParaDetile CurrentData;
        /// <summary>
        /// The field is named GlassLeaf but typed as the general Leaf.
        /// </summary>
        public Leaf GlassLeaf;
        [SerializeField]
        public int TargetID;
    }

    /// <summary>
    /// 防盗窗修改参数化集合
    /// </summary>
    [Serializable]
    public class UISecurityFrameParameter : BaseParameter
    {
        [SerializeField]
        public UISecurityFrameParaDetile PreData;
        [SerializeField]
        public UISecurityFrameParaDetile CurrentData;
        /// <summary>
        /// Security frame edits follow the same snapshot pair and target layout.
        /// </summary>
        public SecurityFrame SecurityFrame;
        [SerializeField]
        public int TargetID;
    }

    /// <summary>
    /// 墙体修改参数化集合
    /// </summary>
    [Serializable]
    public class UIWallParameter : BaseParameter
    {
        [SerializeField]
        public UIWallParaDetile PreData;
        [SerializeField]
        public UIWallParaDetile CurrentData;
        /// <summary>
        /// Wall edits follow the same layout, with Wall as the target.
        /// </summary>
        public Wall Wall;
        [SerializeField]
        public int TargetID;
    }

    /// <summary>
    /// 套扇LeafInLeaf修改参数化集合
    /// </summary>
    [Serializable]
    public class UILeafInLeafParameter : BaseParameter
    {
        [SerializeField]
        public UILeafInLeafParaDetile PreData;
        [SerializeField]
        public UILeafInLeafParaDetile CurrentData;
        /// <summary>
        /// Same layout with a LeafInLeaf target.
        /// </summary>
        public LeafInLeaf LeafInLeaf;
        [SerializeField]
        public int TargetID;
    }

    /// <summary>
    /// 合页扇DoubleLeaf
    /// </summary>
    [Serializable]
    public class UIDoubleLeafParameter : BaseParameter
    {
        [SerializeField]
        public UIDoubleLeafParaDetile PreData;
        [SerializeField]
        public UIDoubleLeafParaDetile CurrentData;
        /// <summary>
        /// Same layout with a DoubleLeaf target.
        /// </summary>
        public DoubleLeaf DoubleLeaf;
        [SerializeField]
        public int TargetID;
    }

    /// <summary>
    /// SashLeaf
    /// </summary>
    [Serializable]
    public class UIBaseSashParameter : BaseParameter
    {
        [SerializeField]
        public UIBaseSashParaDetile PreData;
        [SerializeField]
        public UIBaseSashParaDetile CurrentData;
        /// <summary>
        /// Same layout with a BaseSash target.
        /// </summary>
        public BaseSash BaseSash;
        [SerializeField]
        public int TargetID;
    }

    /// <summary>
    /// 折叠扇
    /// </summary>
    [Serializable]
    public class UIFoldLeafParameter : BaseParameter
    {
        [SerializeField]
        public UIFoldLeafParaDetile PreData;
        [SerializeField]
        public UIFoldLeafParaDetile CurrentData;
        /// <summary>
        /// Same layout with a FoldLeaf target.
        /// </summary>
        public FoldLeaf FoldLeaf;
        [SerializeField]
        public int TargetID;
    }
}
