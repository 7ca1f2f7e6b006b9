/*
 * Serializable screen leaf with two plane points taken from millimetre Vector3 inputs, an opening
 * way code and a join type.
 */
using System;
using UnityEngine;
using Assets.Scripts.Comm;

[System.Serializable]
public class JsonScreenLeave
{
	public Vector2 p1;  // 动端：p1
	public Vector2 p2;  // 定端: p2
	public int openWay;
	public BarJoinType barJoinType;

	public JsonScreenLeave(Vector3 p1MM, Vector3 p2MM, int _openWay,BarJoinType _frameJoinType)
	{
		p1 = new Vector2(p1MM.x, p1MM.y);
		p2 = new Vector2(p2MM.x, p2MM.y);

		openWay = _openWay;
		barJoinType = _frameJoinType;
	}
}
