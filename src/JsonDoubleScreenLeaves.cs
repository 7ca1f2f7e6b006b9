/*
 * Serializable double screen leaf with start and end points in the plane, an opening method and a
 * join type, copied from the constructor with the z coordinates dropped.
 */
using System;
using UnityEngine;
using Assets.Scripts.Comm;

[System.Serializable]
public class JsonDoubleScreenLeaves
{
    public Vector2 p1;  // 起点坐标
    public Vector2 p2;  // 结束点坐标

    public int openMethod;
    public BarJoinType barJoinType;
    
    
    public JsonDoubleScreenLeaves(Vector3 p1MM, Vector3 p2MM, int _openMethod, BarJoinType _frameJoinType)
	{
		
        p1 = new Vector2(p1MM.x, p1MM.y);
		p2 = new Vector2(p2MM.x, p2MM.y);
        openMethod = _openMethod;
        barJoinType = _frameJoinType;
	}
}
