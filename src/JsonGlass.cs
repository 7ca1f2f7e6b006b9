/*
 * Serializable glass pane with two plane points, lists of rectangular and circular holes, hole
 * totals for each direction, and a type index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Comm;

[System.Serializable]
public class JsonGlass
{
	public Vector2 p1;									// p1:动端点
	public Vector2 p2;									// p2:定端点

	public List<JsonRectHoleStruct> rectHoleList;		// 矩形沟槽列表
	public List<JsonCircleHoleStruct> circleHoleList;   // 圆形沟槽列表

	public int hGTNormalCount;							// 横向所有常规沟槽的总数
	public int vGTNormalCount;							// 竖向所有常规沟槽的总数
	public int ccGTIndex;								// glass类型index

	public JsonGlass(Vector3 p1MM, Vector3 p2MM, List<JsonRectHoleStruct> _rectHoleList, List<JsonCircleHoleStruct> _circleHoleList
		            ,int index, int hCount, int vCount)
	{
		p1 = new Vector2(p1MM.x, p1MM.y);
		p2 = new Vector2(p2MM.x, p2MM.y);

		// The hole lists are stored by reference, so later changes to the caller's lists show up
		// here; null lists stay null.
		rectHoleList = _rectHoleList;
		circleHoleList = _circleHoleList;
		ccGTIndex = index;
		hGTNormalCount = hCount;
		vGTNormalCount = vCount;
	}
}
