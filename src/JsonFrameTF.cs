/*
 * Serializable frame variant that adds a divide count and a first width in millimetres to the
 * shared frame data passed to BaseJsonFrame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;

[System.Serializable]
public class JsonFrameTF: BaseJsonFrame
{
    [SerializeField]
    public float Width1MM;
    [SerializeField]
    public int DivideCount;

    /// <summary>
    /// divideCount comes before width1MM here. The base receives frameType before productID and
    /// barJoinType, unlike this parameter list, so both orders must be kept in step when arguments
    /// change.
    /// </summary>
    public JsonFrameTF(string guid
        , Vector3 p1MM, Vector3 p2MM, BarJoinType barJoinType, int productID, int divideCount, float width1MM
        , FrameType frameType, List<JsonLeaves> leaves, List<JsonBar> mullions, List<JsonGlass> glasses, List<JsonFlyScreen> flyScreens
        , List<JsonScreenLeave> screenLeaves, List<JsonDoubleLeaves> doubleLeaves, List<JsonDoubleScreenLeaves> doubleScreenLeaves
        , List<JsonGlassSashs> glassSashs, List<JsonScreenSashs> screenSashs, List<JsonFoldLeaf> foldLeaf, List<JsonSecurityFrame> securityFrames)
        : base(guid, p1MM, p2MM, frameType, productID, barJoinType, leaves, mullions, glasses, flyScreens
        , screenLeaves, doubleLeaves, doubleScreenLeaves, glassSashs, screenSashs, foldLeaf, securityFrames)
    {
        DivideCount = divideCount;
        Width1MM = width1MM;
    }
}
