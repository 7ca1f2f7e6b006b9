/*
 * Serializable screen sash group shaped like the glass sash group: start and end points without z,
 * a count, an opening path string and a join type.
 */
using System;
using UnityEngine;
using Assets.Scripts.Comm;

[System.Serializable]
public class JsonScreenSashs
{
    public Vector2 p1;  // 起点坐标
    public Vector2 p2;  // 结束点坐标

    public int count;
    public string openPath;
    public BarJoinType barJoinType;

    public JsonScreenSashs(Vector3 p1MM, Vector3 p2MM, int _count, string _openpath, BarJoinType _frameJoinType)
	{		
		p1 = new Vector2(p1MM.x, p1MM.y);
        p2 = new Vector2(p2MM.x, p2MM.y);
        count = _count;
        openPath = _openpath;
        barJoinType = _frameJoinType;
        
		
	}
}
