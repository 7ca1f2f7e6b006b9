/*
 * Links one position point, by its index, to a frame and to the scene object that draws it, and
 * keeps the join type used at that point. SetShowMode sets the drawn point's shader grid colour
 * from the frame's show flag. The AnyBarJoinType setter accepts a join other than Straight45 only
 * when both bars that meet at the point are straight.
 */
namespace Assets.Scripts.Comm
{
    using UnityEngine;
    using System;

    public class PosPointItem {
        private int index;
        private GameObject attachObject;//attach在世界空间的绘制的物件类型
        private FrameBase frameBase;
        private AnyBarJoinType anyBarJoinType;
        public PosPointItem(int _index,FrameBase _frameBase)  {
            index = _index;
            frameBase = _frameBase;
            // This is set directly, skipping the arc check in the setter; Straight45 is the one
            // value that check allows in every case.
            anyBarJoinType = AnyBarJoinType.Straight45;
        }
        public int Index {
            set { index = value; }
            get { return index; }
        }
        /// <summary>
        /// 获取绘制的UnityObject(世界)
        /// </summary>
        public GameObject AttachObject
        {
            set { attachObject = value; }
            get { return attachObject; }
        }

        public FrameBase FrameBase
        {
            set { frameBase = value; }
            get { return frameBase; }
        }
        public AnyBarJoinType AnyBarJoinType
        {
            set { SetAnyBarJionType(value); }
            get { return anyBarJoinType; }
        }
        public void SetShowMode() {
            if (attachObject == null)
            {
                return;
            }
            if (frameBase == null)
            {
                return;
            }
            MeshRenderer selfMesh = attachObject.GetComponent<MeshRenderer>();
            // The colour is red, with an alpha of 1 when frameBase.PosPointShowFlag is set and 0
            // when it is not.
            selfMesh.material.SetColor("_GridColor", new Color(1f, 0f, 0f, frameBase.PosPointShowFlag?1:0));
        }
        private void SetAnyBarJionType(AnyBarJoinType value) {
            // The bar at this index and the bar before it meet at this point; the setter needs
            // frameBase set and an index that lies within FrameBarGroup.
            bool isSelfArc = frameBase.FrameBarGroup[this.index].IsArcBar();
            // Index 0 wraps to the last bar, e.g. with a PointCount of 4 the previous bar checked
            // is bar 3.
            bool isPrevArc = frameBase.FrameBarGroup[(this.index - 1) < 0 ? frameBase.PointCount - 1 : (this.index - 1)].IsArcBar();
            //当前桁架和上一桁架均为直线桁架时 桁架的连接方法可调整
            if (!isPrevArc && !isSelfArc)
            {
                anyBarJoinType = value;
            }
            else
            {
                //为了数据处理方便，有弧度的桁架一律使用45°的连接方式
                anyBarJoinType = AnyBarJoinType.Straight45;
            }
        }
    }
}
