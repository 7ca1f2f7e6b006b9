/*
 * A double leaf that reuses AnyDoubleLeaf's split and leaf creation unchanged, only retagging its
 * type name and quotation type.
 */
using UnityEngine;
namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 双开平开门类
    /// </summary>
    public class AnyDoubleScreenLeaf : AnyDoubleLeaf
    {
        public AnyDoubleScreenLeaf(string _holeIndex, FrameBase _frm, double _leafWidthM) : base(_holeIndex, _frm, _leafWidthM)
        {
            typeName = this.GetType().Name;
            DrawQuationType = QuationType.DoubleScreenLeaf;
        }
    }
}
