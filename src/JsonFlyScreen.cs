/*
 * Serializable fly screen stored as two plane points taken from millimetre Vector3 inputs without
 * z.
 */
using System;
using UnityEngine;
using Assets.Scripts.Comm;

[System.Serializable]
public class JsonFlyScreen
{
	public Vector2 p1;			// p1:动端点
	public Vector2 p2;			// p2:定端点


	public JsonFlyScreen(Vector3 p1MM, Vector3 p2MM)
	{
		p1 = new Vector2(p1MM.x, p1MM.y);
		p2 = new Vector2(p2MM.x, p2MM.y);
	}
}
