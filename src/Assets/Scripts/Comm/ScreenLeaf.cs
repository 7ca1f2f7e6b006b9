/*
 * Defines a leaf type that passes its corner points, optional leaf width and open way straight to
 * Leaf under the type name "ScreenLeaf", adding no geometry or recalculation of its own.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 窗纱
    /// </summary>
    public class ScreenLeaf : Leaf
    {
        public ScreenLeaf(Vector2 _p1, Vector2 _p2) : base(_p1, _p2, "ScreenLeaf")
        {
        }
        public ScreenLeaf(Vector2 _p1, Vector2 _p2, float _leafWidthM) : base(_p1, _p2, _leafWidthM, "ScreenLeaf")
        {
        }

        public ScreenLeaf(Vector2 _p1, Vector2 _p2, LeafOpenWay leafOpenWay,float _leafWidthM) : base(_p1, _p2,leafOpenWay,_leafWidthM, "ScreenLeaf")
        {
        }

        public override void ReCal()
        {
            base.ReCal();
            
        }
    }
}
