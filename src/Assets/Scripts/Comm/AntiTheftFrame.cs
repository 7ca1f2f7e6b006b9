/*
 * Holds the data for one anti-theft frame: two end points, a path-way type string, a list of Bar
 * elements and a join style that starts as Straight45.
 */
namespace Assets.Scripts.Comm
{
    using System.Collections.Generic;
    using UnityEngine;
    using Assets.Scripts.Interface;

    public class AntiTheftFrame:CCBase
    {
        public Vector2 _arrowP1M;    // 点p1
        public Vector2 _arrowP2M;    // 点p2
        private int _count = 0;           // 计数
        public string _pathWayType;   // 通道类型
        public List<Bar> _AntiTheftBarElementList;
        public BarJoinType _barJoinType = BarJoinType.Straight45;
    }
}
