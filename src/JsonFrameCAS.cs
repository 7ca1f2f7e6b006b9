/*
 * Serializable frame variant that forwards shared frame data and child lists to BaseJsonFrame. It
 * keeps its own millimetre sizes (width, height, arc height and two arc distances) plus an arc
 * in-out count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;

[System.Serializable]
public class JsonFrameCAS : BaseJsonFrame
{
    [SerializeField]
    public float heightMM;
    [SerializeField]
    public float arcHeightMM;
    [SerializeField]
    public float widthMM;
    [SerializeField]
    public float arcInSDisMM;
    [SerializeField]
    public float arcInSFrameDisMM;
    [SerializeField]
    public int arcInOutCount;

    /// <summary>
    /// Width comes before height among the parameters although the fields are declared height
    /// first; the assignments below match by name, not by position. The base call reorders
    /// frameType, productID and barJoinType for BaseJsonFrame.
    /// </summary>
    public JsonFrameCAS(string guid
        , Vector3 p1MM, Vector3 p2MM, BarJoinType barJoinType, int productID
        , float _widthMM, float _heightMM, float _arcHeightMM
        , float _arcInSDisMM, float _arcInSFrameDisMM, int _arcInOutCount
        , FrameType frameType
        , List<JsonLeaves> leaves, List<JsonBar> mullions, List<JsonGlass> glasses, List<JsonFlyScreen> flyScreens
        , List<JsonScreenLeave> screenLeaves, List<JsonDoubleLeaves> doubleLeaves, List<JsonDoubleScreenLeaves> doubleScreenLeaves
        , List<JsonGlassSashs> glassSashs, List<JsonScreenSashs> screenSashs
        , List<JsonFoldLeaf> foldLeaf, List<JsonSecurityFrame> securityFrames)
        : base(guid, p1MM, p2MM, frameType, productID, barJoinType, leaves, mullions, glasses, flyScreens
        , screenLeaves,doubleLeaves,doubleScreenLeaves, glassSashs, screenSashs
        , foldLeaf, securityFrames)
    {
        this.heightMM = _heightMM;
        this.arcHeightMM = _arcHeightMM;
        this.widthMM = _widthMM;
        this.arcInSDisMM = _arcInSDisMM;
        this.arcInSFrameDisMM = _arcInSFrameDisMM;
        this.arcInOutCount = _arcInOutCount;
    }
}
