/*
 * Serializable rectangular hole with a position index, a millimetre offset, a width and a height.
 * As a struct, a copy read from a list must be stored back after it is changed.
 */
using System;
using UnityEngine;
using Assets.Scripts.Comm;

[System.Serializable]
public struct JsonRectHoleStruct
{
    [SerializeField]
    public int pos;
    [SerializeField]
    public Vector2 offsetMM;
    [SerializeField]
    public float widthMM;
    [SerializeField]
    public float heightMM; 


    public JsonRectHoleStruct(int pos, Vector2 offsetMM, float widthMM, float heightMM)
    {
        this.pos = pos;
        this.offsetMM = offsetMM;
        this.widthMM = widthMM;
        this.heightMM = heightMM;
    }


}
