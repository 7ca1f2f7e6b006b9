/*
 * A double-glazed door leaf that reuses AnyDoubleLeaf and only sets its type name and its
 * QuationType to DoubleGlassLeaf.
 */
using UnityEngine;


namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 双层玻璃门扇类
    /// </summary>
    public class AnyDoubleGlassLeaf : AnyDoubleLeaf
    {

        public AnyDoubleGlassLeaf(string _holeIndex, FrameBase _frm, double _leafWidthM)
            : base(_holeIndex, _frm, _leafWidthM)
        {
            typeName = this.GetType().Name;
            DrawQuationType = QuationType.DoubleGlassLeaf;
        }

    }
}
