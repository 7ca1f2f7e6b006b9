/*
 * Serializable join bar with two plane points, a type code, a corner angle and four lists of guid
 * strings, one for each side.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class JsonJoinBar
{
    public Vector2 p1;  // 起点坐标
    public Vector2 p2;  // 结束点坐标
    public int type;
    public float cornerAngle;


    [SerializeField]
    public List<string> UpGuidGroup;
    [SerializeField]
    public List<string> DownGuidGroup;
    [SerializeField]
    public List<string> LeftGuidGroup;
    [SerializeField]
    public List<string> RightGuidGroup;


    public JsonJoinBar(Vector3 p1MM, Vector3 p2MM, int _type, float _cornerAngle)
    {
        p1 = new Vector2(p1MM.x, p1MM.y);
        p2 = new Vector2(p2MM.x, p2MM.y);
        type = _type;
        cornerAngle = _cornerAngle;

        // Each side list starts empty, so guids can be added without a null check and an empty
        // side serializes as an empty array.
        UpGuidGroup = new List<string>();
        DownGuidGroup = new List<string>();
        LeftGuidGroup = new List<string>();
        RightGuidGroup = new List<string>();
    }
}
