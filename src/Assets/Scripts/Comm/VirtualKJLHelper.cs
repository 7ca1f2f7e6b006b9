namespace Assets.Scripts.Comm
{
    /// <summary>
    /// KJL 参数化户型数据与本软件之间的转换
    /// </summary>
    public static class VirtualKJLHelper
    {
        /// <summary>
        /// 导入的框的梃信息显示在右侧
        /// </summary>
        public static HBarInfoModeEnum BarInfoModeEnum = HBarInfoModeEnum.Right;

        /// <summary>
        /// KJL 的 BarJoinType 参数：26 横通，27 竖通（同梃的横竖取值），其他按 45 度拼接。
        /// </summary>
        public static FrameBarJonType KJLToGALSARENFrameBarJonType(int value)
        {
            if (value == 26)
            {
                return FrameBarJonType.Width;
            }
            if (value == 27)
            {
                return FrameBarJonType.Height;
            }
            return (FrameBarJonType)BarJoinType.Straight45;
        }

        /// <summary>
        /// KJL names a casement by the side it opens towards and this program by the other side,
        /// as the import's own cases show ("向左向内开窗" is InwardRight). HoldLeft and HoldRight
        /// say nothing of inward or outward and follow the default open way; other values pass
        /// through.
        /// </summary>
        public static LeafOpenWay KJLToGALSARENLeafOpenDirection(LeafOpenWay value)
        {
            bool inward = VirtualCCHelper.ParaConfig.LeafDefaultOpenWay == LeafOpenWay.InwardLeft || VirtualCCHelper.ParaConfig.LeafDefaultOpenWay == LeafOpenWay.InwardRight;
            switch (value)
            {
                case LeafOpenWay.HoldLeft:
                    return inward ? LeafOpenWay.InwardRight : LeafOpenWay.OutwardRight;
                case LeafOpenWay.HoldRight:
                    return inward ? LeafOpenWay.InwardLeft : LeafOpenWay.OutwardLeft;
                case LeafOpenWay.OutLeft:
                    return LeafOpenWay.OutwardRight;
                case LeafOpenWay.OutRight:
                    return LeafOpenWay.OutwardLeft;
                default:
                    return value;
            }
        }

        /// <summary>
        /// 双扇只分内开和外开：the open way KJLToGALSARENLeafOpenDirection gives, inward or outward.
        /// </summary>
        public static LeafOpenMethod KJLToGALSARENLeafOpenMethod(LeafOpenWay value)
        {
            LeafOpenWay way = KJLToGALSARENLeafOpenDirection(value);
            return way == LeafOpenWay.InwardLeft || way == LeafOpenWay.InwardRight ? LeafOpenMethod.In : LeafOpenMethod.Out;
        }
    }
}
