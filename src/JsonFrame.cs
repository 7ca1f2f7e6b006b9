/*
 * Records for saving one window frame as JSON. BaseJsonFrame holds what every shape shares: two
 * corner points reduced to x and y, the frame and bar-join types, the product ID, the guid, the
 * component lists and four guid-group lists. Each subclass forwards its constructor arguments to
 * BaseJsonFrame and adds only the sizes of its own shape: missing corners, side heights, triangle
 * height or arch height. JsonFrameStruct stores a type name next to JSON text, and
 * JsonUnfilledCornerStruct describes one missing corner. No constructor checks its inputs, and
 * lists are kept exactly as passed.
 */
using Assets.Scripts.Models;
using BarJoinType = Assets.Scripts.Comm.BarJoinType;
using Assets.Scripts.Overrides;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using Assets.Scripts.Unity.BarSaving;
using Assets.Scripts;
using Assets.Scripts.Unity.Frame;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Assets.Scripts.Unity;

/// <summary>
/// Value-type pair of a type name and JSON text, stored as given.
/// </summary>
[Serializable]
public struct JsonFrameStruct
{
    [SerializeField]
    public string typeName;

    [SerializeField]
    public string jsonData;
    public JsonFrameStruct(string _typeName, string _jsonData)
    {
        typeName = _typeName;
        jsonData = _jsonData;
    }
}


/// <summary>
/// Common state of every frame shape; subclasses add fields but never change how these are set.
/// </summary>
[Serializable]
public class BaseJsonFrame
{
    /// <summary>
    /// Taken from the x and y of the constructor's p1MM and p2MM; z is dropped.
    /// </summary>
    public UnityEngine.Vector2 p1;
    public UnityEngine.Vector2 p2;
    public Assets.Scripts.Models.FrameType FrameType;
    public Assets.Scripts.Comm.BarJoinType BarJoinType;
    [SerializeField]
    public int ProductID;//产品ID
    public string guid;

    /// <summary>
    /// Component lists are the caller's own list objects, so a null argument leaves a null list,
    /// and later edits to the caller's list change what is saved.
    /// </summary>
    [SerializeField]
    public List<JsonLeaves> Leaves;
    [SerializeField]
    public List<JsonBar> Mullions;
    [SerializeField]
    public List<JsonGlass> Glasses;
    [SerializeField]
    public List<JsonFlyScreen> FlyScreens;
    [SerializeField]
    public List<JsonScreenLeave> ScreenLeaves;
    [SerializeField]
    public List<JsonDoubleLeaves> DoubleLeaves;
    [SerializeField]
    public List<JsonDoubleScreenLeaves> DoubleScreenLeaves;
    [SerializeField]
    public List<JsonGlassSashs> Sashs;
    [SerializeField]
    public List<JsonScreenSashs> ScreenSashs;
    [SerializeField]
    public List<JsonFoldLeaf> FoldLeafs;
    [SerializeField]
    public List<JsonSecurityFrame> SecurityFrames;
    /// <summary>
    /// The guid groups are not constructor arguments: every frame starts with four empty lists that
    /// are filled after construction.
    /// </summary>
    [SerializeField]
    public List<string> UpGuidGroup;
    [SerializeField]
    public List<string> DownGuidGroup;
    [SerializeField]
    public List<string> LeftGuidGroup;
    [SerializeField]
    public List<string> RightGuidGroup;

    /// <summary>
    /// Copies each argument to its field in one pass; the subclasses call it with this parameter
    /// order, which ends in foldLeaf and then securityFrames.
    /// </summary>
    public BaseJsonFrame(string _guid
        , Vector3 p1MM
        , Vector3 p2MM
        , Assets.Scripts.Models.FrameType frameType
        , int productID
        , BarJoinType barJoinType
        , List<JsonLeaves> leaves
        , List<JsonBar> mullions
        , List<JsonGlass> glasses
        , List<JsonFlyScreen> flyScreens
        , List<JsonScreenLeave> screenLeaves
        , List<JsonDoubleLeaves> doubleLeaves
        , List<JsonDoubleScreenLeaves> doubleScreenLeaves
        , List<JsonGlassSashs> glassSashs
        , List<JsonScreenSashs> screenSashs
        , List<JsonFoldLeaf> foldLeaf
        , List<JsonSecurityFrame> securityFrames
        )
    {
        guid = _guid;
        p1 = new Vector2(p1MM.x, p1MM.y);
        p2 = new Vector2(p2MM.x, p2MM.y);
        FrameType = frameType;
        ProductID = productID;
        BarJoinType = barJoinType;
        Leaves = leaves;
        Mullions = mullions;
        Glasses = glasses;
        FlyScreens = flyScreens;
        ScreenLeaves = screenLeaves;
        DoubleLeaves = doubleLeaves;
        DoubleScreenLeaves = doubleScreenLeaves;
        Sashs = glassSashs;
        ScreenSashs = screenSashs;
        FoldLeafs = foldLeaf;
        SecurityFrames = securityFrames;
        // Created fresh here, so the groups are never null on a new frame, even when every other
        // list is.
        UpGuidGroup = new List<string>();
        DownGuidGroup = new List<string>();
        LeftGuidGroup = new List<string>();
        RightGuidGroup = new List<string>();
    }
}

/// <summary>
/// 常规窗户基元类
/// </summary>
[Serializable]
public class JsonFrame : BaseJsonFrame
{
    /// <summary>
    /// Adds no fields to BaseJsonFrame and passes every argument through unchanged, in the base
    /// order.
    /// </summary>
    public JsonFrame(string guid
        , Vector3 p1MM
        , Vector3 p2MM
        , Assets.Scripts.Models.FrameType frameType
        , int productID
        , BarJoinType barJoinType
        , List<JsonLeaves> leaves
        , List<JsonBar> mullions
        , List<JsonGlass> glasses
        , List<JsonFlyScreen> flyScreens
        , List<JsonScreenLeave> screenLeaves
        , List<JsonDoubleLeaves> doubleLeaves
        , List<JsonDoubleScreenLeaves> doubleScreenLeaves
        , List<JsonGlassSashs> glassSashs
        , List<JsonScreenSashs> screenSashs
        , List<JsonFoldLeaf> foldLeaf
        , List<JsonSecurityFrame> securityFrames) : 
        base(guid, p1MM, p2MM, frameType, productID, barJoinType, leaves, mullions, 
            glasses, flyScreens, screenLeaves, doubleLeaves, doubleScreenLeaves, 
            glassSashs, screenSashs, foldLeaf, securityFrames)
    {
    }

}

/// <summary>
/// One missing corner: a position value and the cut size in millimetres; pos is stored as given and
/// nothing here limits its range.
/// </summary>
[Serializable]
public struct JsonUnfilledCornerStruct
{
    [SerializeField]
    public int pos;
    [SerializeField]
    public float widthMM;
    [SerializeField]
    public float heightMM;
    /// <summary>
    /// Stores the three values unchanged; zero or negative sizes are not rejected.
    /// </summary>
    public  JsonUnfilledCornerStruct(int pos, float widthMM, float heightMM)
    {
        this.pos = pos;
        this.widthMM = widthMM;
        this.heightMM = heightMM;
    }
}
/// <summary>
/// 缺角窗户基元类
/// </summary>
[Serializable]
public class JsonFrameUC : BaseJsonFrame
{
    /// <summary>
    /// One entry per missing corner; the list is kept as passed and may be null.
    /// </summary>
    [SerializeField]
    public List<JsonUnfilledCornerStruct> cornerList;

    /// <summary>
    /// _cornerList comes between foldLeaf and securityFrames, so from that point on the argument
    /// order is one slot off from the base order.
    /// </summary>
    public JsonFrameUC(
      string guid
      , Vector3 p1MM
      , Vector3 p2MM
      , Assets.Scripts.Models.FrameType frameType
      , int productID
      , BarJoinType barJoinType
      , List<JsonLeaves> leaves
      , List<JsonBar> mullions
      , List<JsonGlass> glasses
      , List<JsonFlyScreen> flyScreens
      , List<JsonScreenLeave> screenLeaves
      , List<JsonDoubleLeaves> doubleLeaves
      , List<JsonDoubleScreenLeaves> doubleScreenLeaves
      , List<JsonGlassSashs> glassSashs
      , List<JsonScreenSashs> screenSashs
      , List<JsonFoldLeaf> foldLeaf
      , List<JsonUnfilledCornerStruct> _cornerList
      , List<JsonSecurityFrame> securityFrames) :
      base(guid, p1MM, p2MM, frameType, productID, barJoinType, leaves, mullions,
          glasses, flyScreens, screenLeaves, doubleLeaves, doubleScreenLeaves,
          glassSashs, screenSashs, foldLeaf, securityFrames)
    {
        cornerList = _cornerList;
    }
}

/// <summary>
/// 多边形窗户基元类
/// </summary>
[Serializable]
public class JsonFrameBEW : BaseJsonFrame
{
    /// <summary>
    /// Left and right heights are stored apart from the shared width, all in millimetres.
    /// </summary>
    [SerializeField]
    public float leftHeightMM;
    [SerializeField]
    public float rightHeightMM;
    [SerializeField]
    public float widthMM;
    [SerializeField]
    public Assets.Scripts.Models.QuaDrangleBarJoinType quaDrangleBarJoinType;

    /// <summary>
    /// The order differs from the base: barJoinType comes before productID, and frameType follows
    /// the sizes. Width, left height and right height are three adjacent floats, so swapped
    /// arguments still compile; check the order _widthMM, _leftHeightMM, _rightHeightMM at every
    /// call.
    /// </summary>
    public JsonFrameBEW(
        string guid
        , Vector3 p1MM
        , Vector3 p2MM
        , BarJoinType barJoinType
        , int productID //产品ID
        , Assets.Scripts.Models.QuaDrangleBarJoinType _quaDrangleBarJoinType
        , float _widthMM
        , float _leftHeightMM
        , float _rightHeightMM
        , Assets.Scripts.Models.FrameType frameType
        , List<JsonLeaves> leaves
        , List<JsonBar> mullions
        , List<JsonGlass> glasses
        , List<JsonFlyScreen> flyScreens
        , List<JsonScreenLeave> screenLeaves
        , List<JsonDoubleLeaves> doubleLeaves
        , List<JsonDoubleScreenLeaves> doubleScreenLeaves
        , List<JsonGlassSashs> glassSashs
        , List<JsonScreenSashs> screenSashs
        , List<JsonFoldLeaf> foldLeaf
        , List<JsonSecurityFrame> securityFrames) :
         base(guid, p1MM, p2MM, frameType, productID, barJoinType, leaves, mullions,
             glasses, flyScreens, screenLeaves, doubleLeaves, doubleScreenLeaves,
             glassSashs, screenSashs, foldLeaf, securityFrames)
    {
        leftHeightMM = _leftHeightMM;
        rightHeightMM = _rightHeightMM;
        widthMM = _widthMM;
        quaDrangleBarJoinType = _quaDrangleBarJoinType;
    }
}

/// <summary>
/// 不等边三角形窗户基元类
/// </summary>
[Serializable]
public class JsonFrameTR : BaseJsonFrame
{
    /// <summary>
    /// heightMM and triHeightMM are separate sizes, both stored as given, with no check that one
    /// fits inside the other.
    /// </summary>
    [SerializeField]
    public float heightMM;
    [SerializeField]
    public float triHeightMM;
    [SerializeField]
    public float widthMM;

    /// <summary>
    /// Sizes arrive as width, height and triangle height, three floats in a row, so a swap compiles
    /// without error; frameType follows them instead of coming right after the points as in the
    /// base.
    /// </summary>
    public JsonFrameTR(
        string guid
        , Vector3 p1MM
        , Vector3 p2MM
        , Assets.Scripts.Comm.BarJoinType barJoinType
        , int productID
        , float _widthMM
        , float _heightMM
        , float _triHeightMM
          , Assets.Scripts.Models.FrameType frameType
        , List<JsonLeaves> leaves
        , List<JsonBar> mullions
        , List<JsonGlass> glasses
        , List<JsonFlyScreen> flyScreens
        , List<JsonScreenLeave> screenLeaves
        , List<JsonDoubleLeaves> doubleLeaves
        , List<JsonDoubleScreenLeaves> doubleScreenLeaves
        , List<JsonGlassSashs> glassSashs
        , List<JsonScreenSashs> screenSashs
        , List<JsonFoldLeaf> foldLeaf
        , List<JsonSecurityFrame> securityFrames
    ) :
        base(guid, p1MM, p2MM, frameType, productID, barJoinType, leaves, mullions,
            glasses, flyScreens, screenLeaves, doubleLeaves, doubleScreenLeaves,
            glassSashs, screenSashs, foldLeaf, securityFrames)
    {
        heightMM = _heightMM;
        triHeightMM = _triHeightMM;
        widthMM = _widthMM;
    }
}

/// <summary>
/// 半圆拱形窗户基元类
/// </summary>
[Serializable]
public class JsonFrameSA : BaseJsonFrame
{
    /// <summary>
    /// Overall size of the arch frame in millimetres, stored unchanged.
    /// </summary>
    [SerializeField]
    public float heightMM;
    [SerializeField]
    public float arcHeightMM;// 拱形部分高度
    [SerializeField]
    public float widthMM;

    /// <summary>
    /// Same parameter layout as the triangle frame, with _arcHeightMM in the third size slot;
    /// nothing checks that arcHeightMM fits within heightMM.
    /// </summary>
    public JsonFrameSA(
        string guid
        , Vector3 p1MM
        , Vector3 p2MM
        , Assets.Scripts.Comm.BarJoinType barJoinType
        , int productID
        , float _widthMM
        , float _heightMM
        , float _arcHeightMM
          , Assets.Scripts.Models.FrameType frameType
        , List<JsonLeaves> leaves
        , List<JsonBar> mullions
        , List<JsonGlass> glasses
        , List<JsonFlyScreen> flyScreens
        , List<JsonScreenLeave> screenLeaves
        , List<JsonDoubleLeaves> doubleLeaves
        , List<JsonDoubleScreenLeaves> doubleScreenLeaves
        , List<JsonGlassSashs> glassSashs
        , List<JsonScreenSashs> screenSashs
        , List<JsonFoldLeaf> foldLeaf
        , List<JsonSecurityFrame> securityFrames) :
          base(guid, p1MM, p2MM, frameType, productID, barJoinType, leaves, mullions,
              glasses, flyScreens, screenLeaves, doubleLeaves, doubleScreenLeaves,
              glassSashs, screenSashs, foldLeaf, securityFrames)
    {
        heightMM = _heightMM;
        arcHeightMM = _arcHeightMM;
        widthMM = _widthMM;
    }
}

/// <summary>
/// 半包拱形窗户基元类
/// </summary>
[Serializable]
public class JsonFrameCA : BaseJsonFrame
{
    /// <summary>
    /// Same fields as JsonFrameSA; the two classes differ only in their type.
    /// </summary>
    [SerializeField]
    public float heightMM;
    [SerializeField]
    public float arcHeightMM;// 拱形部分高度
    [SerializeField]
    public float widthMM;

    /// <summary>
    /// Arguments go to the same fields as in JsonFrameSA, in the same order, so a call written for
    /// one shape compiles unchanged for the other.
    /// </summary>
    public JsonFrameCA(
        string guid
        , Vector3 p1MM
        , Vector3 p2MM
        , Assets.Scripts.Comm.BarJoinType barJoinType
        , int productID
        , float _widthMM
        , float _heightMM
        , float _arcHeightMM
          , Assets.Scripts.Models.FrameType frameType
        , List<JsonLeaves> leaves
        , List<JsonBar> mullions
        , List<JsonGlass> glasses
        , List<JsonFlyScreen> flyScreens
        , List<JsonScreenLeave> screenLeaves
        , List<JsonDoubleLeaves> doubleLeaves
        , List<JsonDoubleScreenLeaves> doubleScreenLeaves
        , List<JsonGlassSashs> glassSashs
        , List<JsonScreenSashs> screenSashs
        , List<JsonFoldLeaf> foldLeaf
        , List<JsonSecurityFrame> securityFrames) :
          base(guid, p1MM, p2MM, frameType, productID, barJoinType, leaves, mullions,
              glasses, flyScreens, screenLeaves, doubleLeaves, doubleScreenLeaves,
              glassSashs, screenSashs, foldLeaf, securityFrames)
    {
        heightMM = _heightMM;
        arcHeightMM = _arcHeightMM;
        widthMM = _widthMM;
    }
}
