/*
 * Value struct grouping a leaf opening way, an integer angle and a frame join type.
 */
using UnityEngine;

namespace Assets.Scripts.Comm
{
    public struct AntiTheftFrameUIParameter
    {
        public LeafOpenWay _leafOpenWay;
        public int _angle;
        public BarJoinType _frameJoinType;
    }
}
