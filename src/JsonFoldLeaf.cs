/*
 * Serializable folding leaf with start and end points, counts for the left and right sides, an
 * opening method and a join type. The constructor copies each argument and drops the z of both
 * points.
 */
using System;
using UnityEngine;
using Assets.Scripts.Comm;

[System.Serializable]
public class JsonFoldLeaf
{
    public Vector2 p1;  // 起点坐标
    public Vector2 p2;  // 结束点坐标
    public int leftCount;
    public int rightCount;
    public int openMethod;
    public BarJoinType barJoinType;

    public JsonFoldLeaf(Vector3 p1MM, Vector3 p2MM, int _leftCount, int _rightCount, int _openMethod, BarJoinType _frameJoinType)
	{
		p1 = new Vector2(p1MM.x, p1MM.y);
		p2 = new Vector2(p2MM.x, p2MM.y);
        leftCount = _leftCount;
        rightCount = _rightCount;
        openMethod = _openMethod;
        barJoinType = _frameJoinType;
	}
}
