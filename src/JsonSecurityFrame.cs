/*
 * Serializable security frame with plane start and end points and a count, all copied from the
 * constructor.
 */
using System;
using UnityEngine;


[System.Serializable]
public class JsonSecurityFrame
{
    public Vector2 p1;  // 起点坐标
    public Vector2 p2;  // 结束点坐标
    public int count;


    public JsonSecurityFrame(Vector3 p1MM, Vector3 p2MM, int _count)
    {
        this.p1 = new Vector2(p1MM.x, p1MM.y);
        this.p2 = new Vector2(p2MM.x, p2MM.y);
        this.count = _count;
    }
}
