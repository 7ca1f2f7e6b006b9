using System;
using UnityEngine;
using Assets.Scripts.Comm;

/// <summary>
/// Opening leaf with its end points, opening way and join type.
/// </summary>
[System.Serializable]
public class JsonLeaves
{
	public Vector2 p1;  // 起点坐标 p1:动端点
	public Vector2 p2;  // 结束点坐标 p2:定端点
	public int openWay;
	public BarJoinType barJoinType;
    /// <summary>
    /// doorTORMENEX and doorTORMENEX_ZymValueMM are not set by the constructor; they stay at the enum's zero
    /// value and 0 until assigned.
    /// </summary>
    public DoorTORMENEXEnum doorTORMENEX;
	public float doorTORMENEX_ZymValueMM;

    public JsonLeaves(Vector3 p1MM, Vector3 p2MM, int _openWay, BarJoinType _frameJoinType)
	{
		p1 = new Vector2(p1MM.x, p1MM.y);
		p2 = new Vector2(p2MM.x, p2MM.y);

		openWay = _openWay;
		barJoinType = _frameJoinType;


	}
}
