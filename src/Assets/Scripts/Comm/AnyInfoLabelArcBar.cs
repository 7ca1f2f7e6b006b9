/*
 * Builds the geometry of a dimension label for one frame bar: two end ticks, a dimension line
 * broken around a central gap for the text, and the text anchor, all as 3D points at one small z
 * depth. The constructor stores both end points relative to the frame and computes the geometry at
 * once. ReCal recomputes it, so the label follows changes to the frame. The measured value is the
 * straight distance between the ends, while the arc radius, length and height are read from the
 * FrameBar, which must be assigned before those properties are read.
 */
using UnityEngine;

namespace Assets.Scripts.Comm
{
    public class AnyInfoLabelArcBar : GALSARENDrawBase
    {
        private AnyInfoLabelType infoType;
        /// <summary>
        /// Four points per end: indices 0 and 1 are the tick ends, 2 is the foot on the dimension
        /// line at the end point, and 3 is where the dimension line stops before the text gap;
        /// eLineArray mirrors this at the other end.
        /// </summary>
        private Vector3d[] sLineArray;
        private Vector3d[] eLineArray;
        private Vector3d centerPos;
        private FrameBar frameBar;

        /// <summary>
        /// Small constant depth given to every label point, keeping the label off the z = 0 plane.
        /// </summary>
        private double zPos = -0.001f;

        public AnyInfoLabelArcBar(FrameBase _frame, Vector2d _p1MVector, Vector2d _p2MVector)
        {
            typeName = this.GetType().Name;
            ownFrame = _frame;
            p1MVector = _p1MVector;
            p2MVector = _p2MVector;
            infoType = AnyInfoLabelType.Level1;
            sLineArray = new Vector3d[4];
            eLineArray = new Vector3d[4];

            CalVertices();
        }

        public Vector2d PosOffset2M
        {
            get
            {
                return (P2M + P1M) * 0.5f;
            }
        }

        public Vector2d PosOffset3M
        {
            get
            {
                return new Vector3d(this.PosOffset2M.x, this.PosOffset2M.y, 0.0f);
            }
        }

        public double ValueM
        {
            get
            {
                // Straight distance between the absolute end points, not the arc length of the
                // bar.
                return Vector2d.Distance(P1M, P2M);
            }
        }

        public double ValueMM
        {
            get
            {
                // Metres to millimetres, e.g. 1.25 m gives 1250.
                return this.ValueM * 1000.0f;
            }
        }

        public Vector3d CenterPos
        {
            get
            {
                return centerPos;
            }
            set
            {
                centerPos = value;
            }
        }
      
        public AnyInfoLabelType InfoType
        {
            get
            {
                return infoType;
            }
            set
            {
                infoType = value;
            }
        }

        public Vector3d[] SLineArray
        {
            get
            {
                return sLineArray;
            }
            set
            {
                sLineArray = value;
            }
        }

        public Vector3d[] ELineArray
        {
            get
            {
                return eLineArray;
            }
            set
            {
                eLineArray = value;
            }
        }

        public double ArcRadiusM
        {
            get
            {
                // frameBar stays null until the FrameBar property is set, because the constructor
                // never assigns it.
                return frameBar.OutRadiusM;
            }
        }

        public double ArcLengthM
        {
            get
            {
                return frameBar.MaxArcLengthM;
            }
        }

        public double ArcRadiusMM
        {
            get
            {
                return ArcRadiusM * 1000.0f;
            }
        }

        public double ArcLengthMM
        {
            get
            {
                return frameBar.MaxArcLengthM * 1000.0f;
            }
        }

        public double ArcHeightM
        {
            get
            {
                return frameBar.HeightM;
            }
        }

        public double ArcHeightMM
        {
            get
            {
                return ArcHeightM * 1000.0f;
            }
        }

        public double ZRotation
        {
            get
            {
                return frameBar.ZRotation;
            }
        }

        public FrameBar FrameBar
        {
            get
            {
                return frameBar;
            }
            set
            {
                frameBar = value;
            }
        }

        public void CalVertices()
        {
            //墙面框线变更
            p1M = ownFrame.TransVectorToAbsolute(p1MVector);
            // Both ends are converted from frame-relative vectors on every call, so the label
            // tracks a moved or resized frame.
            p2M = ownFrame.TransVectorToAbsolute(p2MVector);

            double height = VirtualSunHouseHelper.AnyInfoLabelHeight;
            // Each step of the label level adds AnyInfoLabelUniform to the base offset, so labels
            // on different levels stack apart; heightPos plus or minus height gives the two ends
            // of each tick.
            double heightPos = VirtualSunHouseHelper.AnyInfoLabelBase + (int)infoType * VirtualSunHouseHelper.AnyInfoLabelUniform;
            double length = Vector2d.Distance(p1M, p2M);

            // centerS and centerE lie TextWidth before and after the midpoint: for a 2 m span and
            // a text width of 0.1 m they sit 0.9 m and 1.1 m from p1M, which leaves the gap for
            // the text. p1M and p2M must differ, or length is zero and the division gives NaN.
            Vector2d centerS = p1M + (length * 0.5f - VirtualSunHouseHelper.AnyInfoLabelTextWidth) / length * (p2M - p1M);
            Vector2d centerE = p1M + (length * 0.5f + VirtualSunHouseHelper.AnyInfoLabelTextWidth) / length * (p2M - p1M);

            // Every point goes through GetLineUpPt with the same segment p1M–p2M and an offset
            // from heightPos, so the whole label keeps one distance from the bar.
            sLineArray[0] = Vector2dTo3d(VirtualSunHouseHelper.GetLineUpPt(p1M, p2M, p1M, heightPos + height), zPos);
            sLineArray[1] = Vector2dTo3d(VirtualSunHouseHelper.GetLineUpPt(p1M, p2M, p1M, heightPos - height), zPos);
            sLineArray[2] = Vector2dTo3d(VirtualSunHouseHelper.GetLineUpPt(p1M, p2M, p1M, heightPos), zPos);
            sLineArray[3] = Vector2dTo3d(VirtualSunHouseHelper.GetLineUpPt(p1M, p2M, centerS, heightPos), zPos);
            eLineArray[3] = Vector2dTo3d(VirtualSunHouseHelper.GetLineUpPt(p1M, p2M, centerE, heightPos), zPos);
            eLineArray[2] = Vector2dTo3d(VirtualSunHouseHelper.GetLineUpPt(p1M, p2M, p2M, heightPos), zPos);
            eLineArray[1] = Vector2dTo3d(VirtualSunHouseHelper.GetLineUpPt(p1M, p2M, p2M, heightPos - height), zPos);
            eLineArray[0] = Vector2dTo3d(
                    VirtualSunHouseHelper.GetLineUpPt(p1M, p2M, p2M, heightPos + height), zPos);
            // The text anchor is the bar's midpoint, moved out by the same offset as the dimension
            // line.
            CenterPos = Vector2dTo3d(
                    VirtualSunHouseHelper.GetLineUpPt(p1M, p2M, 0.5f * (p1M + p2M), heightPos),
                    zPos);
        }

        private Vector3d Vector2dTo3d(Vector2d _value, double z)
        {
            return new Vector3d(_value.x, _value.y, z);
        }

        public override void ReCal()
        {
            CalVertices();
            if (this.AttachObject == null)
            {
                return;
            }
        }
    }
}
