/*
 * Serializable frame variant that hands its id, points, type, product, join type and every child
 * list to BaseJsonFrame. It then adds arc settings: an arc count, whether a second arc exists
 * along with its width and height in millimetres, and whether a join bar is present.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;

[System.Serializable]
public class JsonFrameA : BaseJsonFrame
{
    [SerializeField]
    public int arcCount;
    [SerializeField]
    public bool secondArc;
    [SerializeField]
    public float sArcWidthMM;
    [SerializeField]
    public float sArcHeightMM;
    [SerializeField]
    public bool hasJoinBar;

    /// <summary>
    /// Takes barJoinType and productID before the arc values but passes frameType, productID and
    /// barJoinType to the base in a different order, so the parameter order and the base call's
    /// argument order must be edited separately.
    /// </summary>
    public JsonFrameA(string guid
        , Vector3 p1MM, Vector3 p2MM, BarJoinType barJoinType, int productID
        , int _arcCount, bool _secondArc, float _sArcWidthMM, float _sArcHeightMM, bool _hasJoinBar
        , FrameType frameType, List<JsonLeaves> leaves, List<JsonBar> mullions, List<JsonGlass> glasses
        , List<JsonFlyScreen> flyScreens, List<JsonScreenLeave> screenLeaves, List<JsonDoubleLeaves> doubleLeaves
        , List<JsonDoubleScreenLeaves> doubleScreenLeaves, List<JsonGlassSashs> glassSashs, List<JsonScreenSashs> screenSashs
        , List<JsonFoldLeaf> foldLeaf, List<JsonSecurityFrame> securityFrames)
        : base(guid, p1MM, p2MM, frameType, productID, barJoinType, leaves, mullions
        , glasses, flyScreens, screenLeaves, doubleLeaves, doubleScreenLeaves, glassSashs
        , screenSashs, foldLeaf, securityFrames)
    {
        arcCount = _arcCount;
        secondArc = _secondArc;
        sArcWidthMM = _sArcWidthMM;
        sArcHeightMM = _sArcHeightMM;
        hasJoinBar = _hasJoinBar;
    }
}
