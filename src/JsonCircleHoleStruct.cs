/*
 * Serializable circular hole with a position index, a millimetre offset and a radius. As a struct
 * it is copied on assignment, so a list element must be written back after it is changed.
 */
using System;
using UnityEngine;

[System.Serializable]
public struct JsonCircleHoleStruct
{
    [SerializeField]
    public int pos;
    [SerializeField]
    public Vector2 offsetMM;
    [SerializeField]
    public float radiusMM;


    public JsonCircleHoleStruct(int pos, Vector2 offsetMM, float radiusMM)
    {
        this.pos = pos;
        this.offsetMM = offsetMM;
        this.radiusMM = radiusMM;
    }
}
