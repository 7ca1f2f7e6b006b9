/*
 * Glass variant of DoubleLeaf: passes the corners, a leaf width defaulting to 0.5 and "GlassLeaf"
 * to the base, and recalculates through the base only.
 */
using DG.Tweening;
using Assets.Scripts.Interface;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    public class DoubleGlassLeaf : DoubleLeaf
    {
        public DoubleGlassLeaf(Vector2 _p1, Vector2 _p2, float _leafWidthM = 0.5f)
            : base(_p1, _p2, _leafWidthM, "GlassLeaf")
        {
            TypeName = "DoubleGlassLeaf";
        }

        public override void ReCal()
        {
            base.ReCal();
        }
    }
}
