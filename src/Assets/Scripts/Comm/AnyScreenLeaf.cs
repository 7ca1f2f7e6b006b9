/*
 * A screen leaf that reuses AnyLeaf's construction and only changes the type name and quotation
 * type.
 */
namespace Assets.Scripts.Comm
{
    using UnityEngine;

    /// <summary>
    /// AnyScreenLeaf 定义
    /// </summary>
    public class AnyScreenLeaf : AnyLeaf
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_holeIndex">_holeIndex</param>
        /// <param name="_frm">_frm</param>
        /// <param name="_leafWidthM">_leafWidthM</param>
        public AnyScreenLeaf(string _holeIndex, FrameBase _frm, double _leafWidthM)
            : base(_holeIndex, _frm, _leafWidthM)
        {
            // These run after the base constructor, so they replace any values it set for typeName
            // and DrawQuationType.
            this.typeName = this.GetType().Name;
            this.DrawQuationType = QuationType.ScreenLeaf;
        }
    }
}
