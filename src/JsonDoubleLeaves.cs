/*
 * Serializable double leaf given by two points, an opening method and a bar join type. The
 * constructor drops z from the inputs and leaves the two door fields at their defaults until they
 * are assigned.
 */
using System;
using UnityEngine;
using Assets.Scripts.Comm;

[System.Serializable]
public class JsonDoubleLeaves
{
    public Vector2 p1;  // 起点坐标
    public Vector2 p2;  // 结束点坐标

    public int openMethod;
    public BarJoinType barJoinType;
    public DoorTORMENEXEnum doorTORMENEX;
    public float doorTORMENEX_ZymValueMM;
    
    public JsonDoubleLeaves(Vector3 p1MM, Vector3 p2MM, int _openMethod, BarJoinType _frameJoinType)
	{
		
        p1 = new Vector2(p1MM.x, p1MM.y);
		p2 = new Vector2(p2MM.x, p2MM.y);
        openMethod = _openMethod;
        barJoinType = _frameJoinType;
	}
}
