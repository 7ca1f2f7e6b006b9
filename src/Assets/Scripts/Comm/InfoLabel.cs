/*
 * Lays out a dimension label beside a measured span: two three-point polylines that leave a gap in
 * the middle for the text, and the text position. CalVertices places the label at a distance from
 * the span that grows with the label type, so labels of different types stack in separate tiers.
 * Horizontal directions fill LLineArray and RLineArray, and vertical directions fill BLineArray
 * and TLineArray. ReCal recomputes the points and copies them onto children of the attached object
 * found by name, then writes the rounded millimetre length into the text child. UpdateLabel only
 * stores rounded points, so ReCal must follow it.
 */
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    //注意InfoLabel的坐标系属于世界坐标系
    public class InfoLabel : CCBase
    {
        /// <summary>
        /// Shared z for every label point, the same small negative offset that JoinBar uses for its
        /// object origin.
        /// </summary>
        private static float zPos = -0.001f;
        /// <summary>
        /// Its integer value chooses the tier: each step moves the label a further InfoLabelWidth
        /// away from the span.
        /// </summary>
        public InfoLabelType _infoType; //信息标注类型，前俩个字段决定了那个局部位置的占据
        public InfoLabelDirection _infoDir; //信息标注方向

        /// <summary>
        /// Three points each, allocated once in the constructor and refilled in place. The pair a
        /// direction does not use stays at zero vectors.
        /// </summary>
        public Vector3[] LLineArray;
        public Vector3[] RLineArray;
        public Vector3[] TLineArray;
        public Vector3[] BLineArray;
        /// <summary>
        /// Midpoint of the text gap in world space, used as the text child's position.
        /// </summary>
        public Vector3 CenterPos;

        //点坐标按照，右下角坐标，左上角坐标给出
        public InfoLabel(Vector2 _p1, Vector2 _p2, InfoLabelType infoLabelType, InfoLabelDirection infoLabelDirection)
        {
            TypeName = "InfoLabel";
            P1M = _p1;
            P2M = _p2;
            _infoType = infoLabelType;
            _infoDir = infoLabelDirection;

            LLineArray = new Vector3[3];
            RLineArray = new Vector3[3];
            BLineArray = new Vector3[3];
            TLineArray = new Vector3[3];

            CalVertices();
        }
        
        public override float WidthM
        {
            get { return P2M.x - P1M.x; }
        }

        public override float HeightM
        {
            get { return P2M.y - P1M.y; }
        }

        public Vector2 PosOffset2M
        {
            get { return (P2M + P1M) * 0.5f; }
        }

        /// <summary>
        /// Returns the same x and y as PosOffset2M.
        /// </summary>
        public Vector2 PosOffset3M //3个方向均为中间的坐标
        {
            get { return new Vector2(PosOffset2M.x, PosOffset2M.y); }
        }

        public float Value //需要评估指标的数值
        {
            get
            {
                // Straight-line distance between the points, whereas the displayed text uses only
                // the difference along the label's axis.
                return Vector2.Distance(P1M, P2M);
            }    
        }
        
        /// <summary>
        /// 计算label在各个方向的点坐标：相对于本地坐标
        /// </summary>
        public void CalVertices()
        {
            if (_infoDir == InfoLabelDirection.HorizentalDown)
            {
                // The tier line sits below P1 by InfoLabelBase plus type index times
                // InfoLabelWidth. Example: type index 1 puts it InfoLabelBase + InfoLabelWidth
                // below P1.
                var localPosY = P1M3.y - (VirtualCCHelper.InfoLabelBase + (int) _infoType * VirtualCCHelper.InfoLabelWidth);

                // Left polyline: from the span's left end, inset by half the line width, down to
                // the tier line, then across to the left edge of a gap InfoLabelTextWidth wide
                // centred on the span.
                LLineArray[0] = P1M3 + new Vector3(VirtualCCHelper.InfoLabelLineWidth * 0.5f, 0, zPos);
                LLineArray[1] = new Vector3(P1M3.x + VirtualCCHelper.InfoLabelLineWidth * 0.5f, localPosY, zPos);
                LLineArray[2] = new Vector3((P1M.x + P2M.x) * 0.5f - VirtualCCHelper.InfoLabelTextWidth * 0.5f, localPosY, zPos);
                // Right polyline mirrors it: from the right edge of the text gap to the inset
                // right end, then back up to the span's height.
                RLineArray[0] = new Vector3((P1M.x + P2M.x) * 0.5f + VirtualCCHelper.InfoLabelTextWidth * 0.5f, localPosY, zPos);
                RLineArray[1] = new Vector3(P2M.x - VirtualCCHelper.InfoLabelLineWidth * 0.5f, localPosY, zPos);
                RLineArray[2] = new Vector3(P2M.x - VirtualCCHelper.InfoLabelLineWidth * 0.5f, P1M.y, zPos);
                CenterPos = new Vector3((P1M.x + P2M.x) * 0.5f, localPosY, zPos);
            }
            else if (_infoDir == InfoLabelDirection.HorizentalUp)
            {
                // Same layout as HorizentalDown, but the tier line sits above P2 by the same
                // offset.
                var localPosY = P2M3.y + (VirtualCCHelper.InfoLabelBase + (int) _infoType * VirtualCCHelper.InfoLabelWidth);
                LLineArray[0] = new Vector3(P1M3.x + VirtualCCHelper.InfoLabelLineWidth * 0.5f, P2M3.y, zPos);
                LLineArray[1] = new Vector3(P1M3.x + VirtualCCHelper.InfoLabelLineWidth * 0.5f, localPosY, zPos);
                LLineArray[2] = new Vector3((P1M.x + P2M.x) * 0.5f - VirtualCCHelper.InfoLabelTextWidth * 0.5f, localPosY, zPos);
                RLineArray[0] = new Vector3((P1M.x + P2M.x) * 0.5f + VirtualCCHelper.InfoLabelTextWidth * 0.5f, localPosY, zPos);
                RLineArray[1] = new Vector3(P2M.x - VirtualCCHelper.InfoLabelLineWidth * 0.5f, localPosY, zPos);
                RLineArray[2] = new Vector3(P2M.x - VirtualCCHelper.InfoLabelLineWidth * 0.5f, P2M.y, zPos);
                CenterPos = new Vector3((P1M.x + P2M.x) * 0.5f, localPosY, zPos);
            }
            else if (_infoDir == InfoLabelDirection.VerticalRight)
            {
                // The tier line is a vertical line to the right of P2's x, offset as in the
                // horizontal cases.
                var localPosX = P2M3.x + (VirtualCCHelper.InfoLabelBase + (int) _infoType * VirtualCCHelper.InfoLabelWidth);

                // Bottom polyline: from the span's start, inset up by half the line width, out to
                // the tier line, then up to the lower edge of the text gap centred on the span's
                // middle y.
                BLineArray[0] = new Vector3(P2M3.x, P1M3.y + VirtualCCHelper.InfoLabelLineWidth * 0.5f, zPos);
                BLineArray[1] = new Vector3(localPosX, P1M3.y + VirtualCCHelper.InfoLabelLineWidth * 0.5f, zPos);
                BLineArray[2] = new Vector3(localPosX, (P1M.y + P2M.y) * 0.5f - VirtualCCHelper.InfoLabelTextWidth * 0.5f, zPos);


                // Top polyline: from the upper edge of the text gap up to P2's height, inset by
                // half the line width, then back across to the span.
                TLineArray[0] = new Vector3(localPosX, (P1M.y + P2M.y) * 0.5f + VirtualCCHelper.InfoLabelTextWidth * 0.5f, zPos);
                TLineArray[1] = new Vector3(localPosX, P2M3.y - VirtualCCHelper.InfoLabelLineWidth * 0.5f, zPos);
                TLineArray[2] = new Vector3(P2M3.x, P2M3.y - VirtualCCHelper.InfoLabelLineWidth * 0.5f, zPos);

                CenterPos = new Vector3(localPosX, (P1M.y + P2M.y) * 0.5f, zPos);
            }
            else if (_infoDir == InfoLabelDirection.VerticalLeft)
            {
                // The tier line lies to the left of P1's x; the polylines have the same shape as
                // in VerticalRight.
                var localPosX = P1M3.x - (VirtualCCHelper.InfoLabelBase + (int) _infoType * VirtualCCHelper.InfoLabelWidth);

                BLineArray[0] = new Vector3(P1M3.x, P1M3.y + VirtualCCHelper.InfoLabelLineWidth * 0.5f, zPos);
                BLineArray[1] = new Vector3(localPosX, P1M3.y + VirtualCCHelper.InfoLabelLineWidth * 0.5f, zPos);
                BLineArray[2] = new Vector3(localPosX, (P1M.y + P2M.y) * 0.5f - VirtualCCHelper.InfoLabelTextWidth * 0.5f, zPos);

                TLineArray[0] = new Vector3(localPosX, (P1M.y + P2M.y) * 0.5f + VirtualCCHelper.InfoLabelTextWidth * 0.5f, zPos);
                TLineArray[1] = new Vector3(localPosX, P2M3.y - VirtualCCHelper.InfoLabelLineWidth * 0.5f, zPos);
                TLineArray[2] = new Vector3(P1M3.x, P2M3.y - VirtualCCHelper.InfoLabelLineWidth * 0.5f, zPos);
                CenterPos = new Vector3(localPosX, (P1M.y + P2M.y) * 0.5f, zPos);
            }
            else
            {
                // Any other direction is laid out like HorizentalDown.
                var localPosY = P1M3.y - (VirtualCCHelper.InfoLabelBase + (int) _infoType * VirtualCCHelper.InfoLabelWidth);
                LLineArray[0] = P1M3 + new Vector3(VirtualCCHelper.InfoLabelLineWidth * 0.5f, 0, zPos);
                LLineArray[1] = new Vector3(P1M3.x + VirtualCCHelper.InfoLabelLineWidth * 0.5f, localPosY, zPos);
                LLineArray[2] = new Vector3((P1M.x + P2M.x) * 0.5f - VirtualCCHelper.InfoLabelTextWidth * 0.5f, localPosY, zPos);
                RLineArray[0] = new Vector3((P1M.x + P2M.x) * 0.5f + VirtualCCHelper.InfoLabelTextWidth * 0.5f, localPosY, zPos);
                RLineArray[1] = new Vector3(P2M.x - VirtualCCHelper.InfoLabelLineWidth * 0.5f, localPosY, zPos);
                RLineArray[2] = new Vector3(P2M.x - VirtualCCHelper.InfoLabelLineWidth * 0.5f, P1M.y, zPos);
                CenterPos = new Vector3((P1M.x + P2M.x) * 0.5f, localPosY, zPos);
            }
        }

        /// <summary>
        /// 更新Label的参数
        /// </summary>
        public void UpdateLabel(Vector2 _p1, Vector2 _p2)
        {
            // Points are rounded through RoundM here; the constructor stores them unrounded.
            // Nothing is recomputed until ReCal.
            P1M = VirtualCCHelper.RoundM(_p1);
            P2M = VirtualCCHelper.RoundM(_p2);
        }

        //重新进行计算，不仅要计算顶点的位置，还计算attachObject对象的线段的顶点位置
        public override void ReCal()
        {
            // The point arrays are refreshed even when no object is attached.
            CalVertices();
            if (AttachObject == null)
            {
                return;
            }
            // Children are matched by exact name; other children, and named ones without a
            // LineRenderer, are skipped.
            for (var i = 0; i < AttachObject.transform.childCount; i++)
            {
                if (AttachObject.transform.GetChild(i).name == "LLine")
                {
                    var lineRender = AttachObject.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lineRender != null)
                    {
                        // Unity copies only as many points as the renderer's positionCount, so
                        // these children need a count of 3 to show the whole polyline.
                        lineRender.SetPositions(LLineArray);
                    }
                }
                else if (AttachObject.transform.GetChild(i).name == "RLine")
                {
                    var lineRender = AttachObject.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lineRender != null)
                    {
                        lineRender.SetPositions(RLineArray);
                    }
                }
                else if (AttachObject.transform.GetChild(i).name == "TLine")
                {
                    var lineRender = AttachObject.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lineRender != null)
                    {
                        lineRender.SetPositions(TLineArray);
                    }
                }
                else if (AttachObject.transform.GetChild(i).name == "BLine")
                {
                    var lineRender = AttachObject.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lineRender != null)
                    {
                        lineRender.SetPositions(BLineArray);
                    }
                }
                else if (AttachObject.transform.GetChild(i).name == "CValue")
                {
                    // Placed with world position, matching the world-space points computed above.
                    AttachObject.transform.GetChild(i).transform.position = CenterPos;
                    float fValue = 0f;
                    // The text shows the signed difference along the label's axis, not Value.
                    // Example: a horizontal span from x 200 mm to x 1450 mm shows 1250.
                    if (_infoDir == InfoLabelDirection.HorizentalDown || _infoDir == InfoLabelDirection.HorizentalUp)
                    {
                        fValue = VirtualCCHelper.RoundMM(P2MM.x - P1MM.x);
                    }
                    else if (_infoDir == InfoLabelDirection.VerticalLeft ||
                             _infoDir == InfoLabelDirection.VerticalRight)
                    {
                        fValue = VirtualCCHelper.RoundMM(P2MM.y - P1MM.y);
                    }
                    else
                    {
                        // Any other direction measures along x, as HorizentalDown does.
                        fValue = VirtualCCHelper.RoundMM(P2MM.x - P1MM.x);
                    }
                    // The rounded number is formatted with the shared MMAccuracy format string.
                    AttachObject.transform.GetChild(i).transform.GetComponent<TextMesh>().text = fValue.ToString(VirtualCCHelper.MMAccuracy);
                }
            }
        }
    }
}
