/*
 * Lays out a dimension label between two frame points as two polylines with a gap for text between
 * them. The points are kept relative to the frame and turned into absolute ones on every
 * CalVertices, so ReCal after a frame move keeps the label attached. The baseline sits beside the
 * first point, on the side set by the direction, at a distance that grows with the label type.
 * Each polyline runs from an end tick to the edge of the text gap, and CenterPos marks the gap's
 * middle. ValueM and ValueMM give the measured length.
 */
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 绘制任意一个文字提示（用线条实现）
    /// </summary>
    public class AnyInfoLabel : GALSARENDrawBase
    {
        private AnyInfoLabelType infoType;
        /// <summary>
        /// 0是向下，1是向上，2是向右，3是向左
        /// </summary>
        private AnyInfoLabelDirection infoDir;
        private Vector3d[] sLineArray;
        private Vector3d[] eLineArray;
        private Vector3d centerPos;
        private BarBase attachMinBar;
        private BarBase attachMaxBar;
        private string valueName;

        public AnyInfoLabel(FrameBase _frame, Vector2d _p1MVector, Vector2d _p2MVector, AnyInfoLabelType infoLabelType, AnyInfoLabelDirection infoLabelDirection)
        {
            this.typeName = this.GetType().Name;
            this.ownFrame = _frame;
            this.p1MVector = _p1MVector;
            this.p2MVector = _p2MVector;
            infoType = infoLabelType;
            infoDir = infoLabelDirection;
            sLineArray = new Vector3d[4];
            eLineArray = new Vector3d[4];
            // The arrays are allocated here because CalVertices fills them by index.
            CalVertices();
        }
        public Vector2d PosOffset2M
        {
            get { return (P2M + P1M) * 0.5; }
        }
        public Vector2d PosOffset3M
        {
            get
            {
                return new Vector3d(PosOffset2M.x, PosOffset2M.y, 0);
            }
        }
        public double ValueM
        {
            get { return Vector2d.Distance(P1M, P2M); }
        }
        public double ValueMM
        {
            // E.g. points 1.25 apart give 1250.
            get { return ValueM * 1000; }
        }
        public Vector3d CenterPos
        {
            get { return centerPos; }
            set { centerPos = value; }
        }
        public AnyInfoLabelType InfoType { get => infoType; set => infoType = value; }
        public AnyInfoLabelDirection InfoDir { get => infoDir; set => infoDir = value; }
        public Vector3d[] SLineArray { get => sLineArray; set => sLineArray = value; }
        public Vector3d[] ELineArray { get => eLineArray; set => eLineArray = value; }
        /// <summary>
        /// All label vertices use this z, just off the z = 0 plane.
        /// </summary>
        private double zPos = -0.001f;
        public BarBase AttachMinBar { get => attachMinBar; set => attachMinBar = value; }
        public BarBase AttachMaxBar { get => attachMaxBar; set => attachMaxBar = value; }
        public string ValueName { get => valueName; set => valueName = value; }

        public void CalVertices()
        {
            // The absolute points are rebuilt from the stored relative vectors on each call.
            p1M = ownFrame.TransVectorToAbsolute(p1MVector);
            p2M = ownFrame.TransVectorToAbsolute(p2MVector);
            //设置好线段属性
            //0
            if (infoDir == AnyInfoLabelDirection.HorizentalDown)
            {

                double downBase = p1M.y - (VirtualSunHouseHelper.AnyInfoLabelBase + (int)infoType * VirtualSunHouseHelper.AnyInfoLabelUniform);
                // Indices 0 and 1 are the ends of a tick across the baseline at P1, 2 ×
                // AnyInfoLabelHeight long. Index 2 is the baseline at P1, and index 3 stops half
                // the text width short of the midpoint, leaving a gap of AnyInfoLabelTextWidth.
                sLineArray[0] = new Vector3d(P1M.x, downBase + VirtualSunHouseHelper.AnyInfoLabelHeight, zPos);
                sLineArray[1] = new Vector3d(P1M.x, downBase - VirtualSunHouseHelper.AnyInfoLabelHeight, zPos);
                sLineArray[2] = new Vector3d(P1M.x, downBase, zPos);
                sLineArray[3] = new Vector3d((P1M.x + P2M.x) * 0.5 - VirtualSunHouseHelper.AnyInfoLabelTextWidth * 0.5, downBase, zPos);

                // The end polyline mirrors the start one, index for index, so each index 3 bounds
                // the text gap and indices 0–1 form the tick at P2.
                eLineArray[3] = new Vector3d((P1M.x + P2M.x) * 0.5 + VirtualSunHouseHelper.AnyInfoLabelTextWidth * 0.5, downBase, zPos);
                eLineArray[2] = new Vector3d(P2M.x, downBase, zPos);
                eLineArray[1] = new Vector3d(P2M.x, downBase - VirtualSunHouseHelper.AnyInfoLabelHeight, zPos);
                eLineArray[0] = new Vector3d(P2M.x, downBase + VirtualSunHouseHelper.AnyInfoLabelHeight, zPos);
                // CenterPos is the middle of the text gap on the baseline.
                CenterPos = new Vector3d((P1M.x + P2M.x) * 0.5, downBase, zPos);
            }
            //1
            else if (infoDir == AnyInfoLabelDirection.HorizentalUp)
            {
                // Same layout with the baseline above P1.
                double upBase = p1M.y + (VirtualSunHouseHelper.AnyInfoLabelBase + (int)infoType * VirtualSunHouseHelper.AnyInfoLabelUniform);
                sLineArray[0] = new Vector3d(P1M.x, upBase + VirtualSunHouseHelper.AnyInfoLabelHeight, zPos);
                sLineArray[1] = new Vector3d(P1M.x, upBase - VirtualSunHouseHelper.AnyInfoLabelHeight, zPos);
                sLineArray[2] = new Vector3d(P1M.x, upBase, zPos);
                sLineArray[3] = new Vector3d((P1M.x + P2M.x) * 0.5 - VirtualSunHouseHelper.AnyInfoLabelTextWidth * 0.5, upBase, zPos);

                eLineArray[3] = new Vector3d((P1M.x + P2M.x) * 0.5 + VirtualSunHouseHelper.AnyInfoLabelTextWidth * 0.5, upBase, zPos);
                eLineArray[2] = new Vector3d(P2M.x, upBase, zPos);
                eLineArray[1] = new Vector3d(P2M.x, upBase - VirtualSunHouseHelper.AnyInfoLabelHeight, zPos);
                eLineArray[0] = new Vector3d(P2M.x, upBase + VirtualSunHouseHelper.AnyInfoLabelHeight, zPos);
                CenterPos = new Vector3d((P1M.x + P2M.x) * 0.5, upBase, zPos);
            }
            //2
            else if (infoDir == AnyInfoLabelDirection.VerticalRight)
            {
                // The vertical cases swap axes: the baseline is offset in x from P1, ticks run
                // along x, and the gap is centred on the average y.
                double rightBase = p1M.x + (VirtualSunHouseHelper.AnyInfoLabelBase + (int)infoType * VirtualSunHouseHelper.AnyInfoLabelUniform);
                sLineArray[0] = new Vector3d(rightBase + VirtualSunHouseHelper.AnyInfoLabelHeight, P1M.y, zPos);
                sLineArray[1] = new Vector3d(rightBase - VirtualSunHouseHelper.AnyInfoLabelHeight, P1M.y, zPos);
                sLineArray[2] = new Vector3d(rightBase, P1M.y, zPos);
                sLineArray[3] = new Vector3d(rightBase, (P1M.y + P2M.y) * 0.5 - VirtualSunHouseHelper.AnyInfoLabelTextWidth * 0.5, zPos);

                eLineArray[3] = new Vector3d(rightBase, (P1M.y + P2M.y) * 0.5 + VirtualSunHouseHelper.AnyInfoLabelTextWidth * 0.5, zPos);
                eLineArray[2] = new Vector3d(rightBase, P2M.y, zPos);
                eLineArray[1] = new Vector3d(rightBase - VirtualSunHouseHelper.AnyInfoLabelHeight, P2M.y, zPos);
                eLineArray[0] = new Vector3d(rightBase + VirtualSunHouseHelper.AnyInfoLabelHeight, P2M.y, zPos);
                CenterPos = new Vector3d(rightBase, (P1M.y + P2M.y) * 0.5, zPos);
            }
            //3
            else if (infoDir == AnyInfoLabelDirection.VerticalLeft)
            {
                // Mirrors the right case with the offset subtracted.
                double leftBase = p1M.x - (VirtualSunHouseHelper.AnyInfoLabelBase + (int)infoType * VirtualSunHouseHelper.AnyInfoLabelUniform);
                sLineArray[0] = new Vector3d(leftBase + VirtualSunHouseHelper.AnyInfoLabelHeight, P1M.y, zPos);
                sLineArray[1] = new Vector3d(leftBase - VirtualSunHouseHelper.AnyInfoLabelHeight, P1M.y, zPos);
                sLineArray[2] = new Vector3d(leftBase, P1M.y, zPos);
                sLineArray[3] = new Vector3d(leftBase, (P1M.y + P2M.y) * 0.5 - VirtualSunHouseHelper.AnyInfoLabelTextWidth * 0.5, zPos);

                eLineArray[3] = new Vector3d(leftBase, (P1M.y + P2M.y) * 0.5 + VirtualSunHouseHelper.AnyInfoLabelTextWidth * 0.5, zPos);
                eLineArray[2] = new Vector3d(leftBase, P2M.y, zPos);
                eLineArray[1] = new Vector3d(leftBase - VirtualSunHouseHelper.AnyInfoLabelHeight, P2M.y, zPos);
                eLineArray[0] = new Vector3d(leftBase + VirtualSunHouseHelper.AnyInfoLabelHeight, P2M.y, zPos);
                CenterPos = new Vector3d(leftBase, (P1M.y + P2M.y) * 0.5, zPos);
            }
            //4
            else
            {
                // Any other direction value is laid out exactly as VerticalLeft.
                double leftBase = p1M.x - (VirtualSunHouseHelper.AnyInfoLabelBase + (int)infoType * VirtualSunHouseHelper.AnyInfoLabelUniform);
                sLineArray[0] = new Vector3d(leftBase + VirtualSunHouseHelper.AnyInfoLabelHeight, P1M.y, zPos);
                sLineArray[1] = new Vector3d(leftBase - VirtualSunHouseHelper.AnyInfoLabelHeight, P1M.y, zPos);
                sLineArray[2] = new Vector3d(leftBase, P1M.y, zPos);
                sLineArray[3] = new Vector3d(leftBase, (P1M.y + P2M.y) * 0.5 - VirtualSunHouseHelper.AnyInfoLabelTextWidth * 0.5, zPos);

                eLineArray[3] = new Vector3d(leftBase, (P1M.y + P2M.y) * 0.5 + VirtualSunHouseHelper.AnyInfoLabelTextWidth * 0.5, zPos);
                eLineArray[2] = new Vector3d(leftBase, P2M.y, zPos);
                eLineArray[1] = new Vector3d(leftBase - VirtualSunHouseHelper.AnyInfoLabelHeight, P2M.y, zPos);
                eLineArray[0] = new Vector3d(leftBase + VirtualSunHouseHelper.AnyInfoLabelHeight, P2M.y, zPos);
                CenterPos = new Vector3d(leftBase, (P1M.y + P2M.y) * 0.5, zPos);
            }
        }
        public override void ReCal()
        {
            // Rebuilds all vertices from the frame's current position.
            CalVertices();
            if (AttachObject == null)
            {
                return;
            }
        }
    }
}
