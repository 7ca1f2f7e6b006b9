/*
 * Models one edge of a frame as a straight or arched bar and produces the polygon, outline and
 * mesh data used to draw it, pick it and snap other lines to it. Its two corner indices point into
 * the owning frame's parallel outer and inner point lists, and every position is read live from
 * those lists. Cal must run first: it sets p1M, p2M and centerPt, and the mesh builders store
 * vertices relative to centerPt. The arc builders also write the inherited topPtWorld,
 * arcCenterPtWorld and outRadiusM, which the arc-length, snapping and intersection members read
 * back, so those reflect the last arc computation. HeightM is set through SetHeightM, which clamps
 * the arch height and changes the corner join types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Scripts.Comm
{
    /// <summary>
    /// One bar spanning from corner startIndex to corner endIndex of ownFrame; a height of zero
    /// means a straight bar, otherwise the base class treats it as an arc whose top sits heightM
    /// from the outer chord.
    /// </summary>
    public class FrameBar : BarBase
    {
        /// <summary>
        /// Number of segments used to sample an arc: outline methods return 33 points (both ends
        /// included) and the arc mesh has 32 quads.
        /// </summary>
        private const int LineSectionNum = 32;
        /// <summary>
        /// Corner index in ownFrame's point lists where the bar begins; the same index selects the
        /// outer, inner and lap points.
        /// </summary>
        protected int startIndex;
        protected int endIndex;
        /// <summary>
        /// Neighbouring corner indices, wrapped around the closed frame outline by the constructor.
        /// </summary>
        protected int preIndex;
        protected int nextIndex;
        /// <summary>
        /// The 3D mesh is extruded between zPos - halfZLength and zPos + halfZLength, so with these
        /// values the bar is 0.1 thick, from z -0.05 to z +0.05.
        /// </summary>
        private double zPos = 0f;
        private double halfZLength = 0.05;
        /// <summary>
        /// ownFrame must be assigned before the wrap checks because PtCount reads
        /// ownFrame.PtOutGroup. Example with 4 corners: start 0 gives preIndex 3 (wrapped), and end
        /// 3 gives nextIndex 0 (wrapped).
        /// </summary>
        public FrameBar(FrameBase _frameBase, int _startIndex, int _endIndex, double _heightM, double _barWidthM) : base(_heightM, _barWidthM)
        {
            this.typeName = GetType().Name;
            this.ownFrame = _frameBase;
            this.startIndex = _startIndex;
            this.endIndex = _endIndex;

            this.preIndex = _startIndex - 1;
            if (preIndex < 0)
            {
                this.preIndex = PtCount - 1;
            }
            this.nextIndex = _endIndex + 1;
            if (nextIndex >= PtCount)
            {
                this.nextIndex = 0;
            }
        }
        /// <summary>
        /// Corner count of the owning frame, taken from the outer point list; the index wrapping in
        /// this class is done against it.
        /// </summary>
        public int PtCount
        {
            get
            {
                return ownFrame.PtOutGroup.Count;
            }
        }
        /// <summary>
        /// True when the outer chord is shorter than twice the arch height. Example: chord 1.0 and
        /// heightM 0.6 give 1.0 &lt; 1.2, so true; with heightM 0.4 it is false.
        /// </summary>
        public bool IsBigArc
        { 
            get
            {
                //判断领边的两个点是不是距离小
                bool res = (UnityEngine.Vector2.Distance(GetOutPosition(startIndex), GetOutPosition(endIndex)) < heightM * 2) ? true : false;
                return res;

            }
        }
        /// <summary>
        /// Outer start corner as a Unity Vector2, read fresh from the frame on each access.
        /// </summary>
        public Vector2 StartPtWorld
        {
            get
            {
                return GetOutPosition(startIndex);
            }
        }
        public Vector2 EndPtWorld
        {
            get
            {
                return GetOutPosition(endIndex);
            }
        }
        /// <summary>
        /// Reads return the stored height; writes go through SetHeightM, which may clamp the value
        /// and reset the corner join types.
        /// </summary>
        public override double HeightM
        {
            get { return heightM; }
            set { SetHeightM(value); }
        }
        
       

        /// <summary>
        /// Same outer corners as StartPtWorld and EndPtWorld, but kept in double precision.
        /// </summary>
        public Vector2d OutPtStart
        {
            get { return GetOutPosition(startIndex); }
        }
        public Vector2d OutPtEnd
        {
            get { return GetOutPosition(endIndex); }
        }

        /// <summary>
        /// Label anchor above the start corner: the point offset by heightM from the outer chord at
        /// p1, built the same way as the arc top is built from the chord midpoint.
        /// </summary>
        public Vector2d OutAnyInfoLabelPtStart
        {
            get
            {
                Vector2d p1 = GetOutPosition(startIndex);
                Vector2d p2 = GetOutPosition(endIndex);
                return VirtualSunHouseHelper.GetLineUpPt(p1, p2, p1, heightM);
            }
        }
        /// <summary>
        /// Label anchor above the end corner, offset by heightM from the chord at p2.
        /// </summary>
        public Vector2d OutAnyInfoLabelPtEnd
        {
            get
            {
                Vector2d p1 = GetOutPosition(startIndex);
                Vector2d p2 = GetOutPosition(endIndex);
                return VirtualSunHouseHelper.GetLineUpPt(p1, p2, p2, heightM);
            }
        }

        /// <summary>
        /// Outer arc length in metres: the angle between the two outer corners seen from the cached
        /// arc centre, in degrees, times pi times outRadiusM over 180. Example: radius 2 and 90
        /// degrees give pi * 2 * 90 / 180, about 3.14. It reads arcCenterPtWorld and outRadiusM, so
        /// it reflects the last arc computation.
        /// </summary>
        public double ArcOutLengthM
        {
            get
            {
                Vector2d p1 = GetOutPosition(startIndex);
                Vector2d centerPt = arcCenterPtWorld;
                Vector2d p2 = GetOutPosition(endIndex);

                float angle = VirtualSunHouseHelper.AngleBetween(p1 - centerPt, p2 - centerPt);
                return (Math.PI * outRadiusM) * Math.Abs(angle) / 180;
            }
        }
        /// <summary>
        /// Inner arc length: the same formula on the inner corners, using radius outRadiusM -
        /// barWidthM. Example: radius 2, width 0.06 and 90 degrees give about 3.05.
        /// </summary>
        public double ArcInLengthM
        {
           
            get
            {
                Vector2d p1 = GetInPosition(startIndex);
                Vector2d centerPt = arcCenterPtWorld;
                Vector2d p2 = GetInPosition(endIndex);

                float angle = VirtualSunHouseHelper.AngleBetween(p1 - centerPt, p2 - centerPt);
                return ( Math.PI * (outRadiusM - barWidthM)) * Math.Abs(angle) / 180;
            }
        }
        /// <summary>
        /// Metre lengths times 1000; the MM and M variants always agree in scale.
        /// </summary>
        public double ArcOutLengthMM
        {
            get
            {
                return ArcOutLengthM * 1000;
            }
        }
        public double ArcInLengthMM
        {
            get
            {
                return ArcInLengthM * 1000;
            }
        }
        /// <summary>
        /// Longer of the two arc lengths, in millimetres.
        /// </summary>
        public double MaxArcLengthMM
        {
            get
            {
                return Math.Max(ArcOutLengthMM, ArcInLengthMM);
            }
        }
        public double MaxArcLengthM
        {
            get
            {
                return Math.Max(ArcOutLengthM, ArcInLengthM);
            }
        }

        /// <summary>
        /// Angle in degrees from the +x axis to the outer chord, folded into the range -90 to 90,
        /// so a chord and its reverse give the same value. Example: 135 becomes -45 and -120
        /// becomes 60.
        /// </summary>
        public double ZRotation
        {
            get
            {
                Vector2d p1 = GetOutPosition(startIndex);
                Vector2d p2 = GetOutPosition(endIndex);

                Vector2d p3 = new Vector2d(1, 0);

                float angle = VirtualSunHouseHelper.AngleBetween(p3, p2 - p1);

                if (angle < -90)
                {
                    angle = angle + 180;
                }
                else if (angle > 90)
                {
                    angle = angle - 180;
                }
                return angle;
            }
        }

        
        /// <summary>
        /// An index outside the outer list yields the origin instead of throwing, so callers with a
        /// bad index get (0,0) as the point.
        /// </summary>
        public override Vector2d GetOutPosition(int _index)
        {
            if (_index < 0 || _index >= ownFrame.PtOutGroup.Count)
            {
                return Vector2d.zero;
            }
            return ownFrame.PtOutGroup[_index] ;
        }
        /// <summary>
        /// Same out-of-range rule for the inner list.
        /// </summary>
        public override Vector2d GetInPosition(int _index)
        {
            if (_index < 0 || _index >= ownFrame.PtInGroup.Count)
            {
                return Vector2d.zero;
            }
            return ownFrame.PtInGroup[_index] ;
        }
        /// <summary>
        /// Hit test for picking: the touch point's x and y are tested against the polygon from
        /// GetBarDoubleSidePt in world space; its z is ignored.
        /// </summary>
        public override bool CheckIn(Vector3d _touchPt)
        {
            List<Vector2d> vertices = GetBarDoubleSidePt();


            List<Vector2d> vsc = VirtualSunHouseHelper.WorldToScrren(vertices);
            bool isInArcPolygon = VirtualSunHouseHelper.IsInPolygon(new Vector2d(_touchPt.x, _touchPt.y), vertices);
            return isInArcPolygon;

        }
        /// <summary>
        /// Recomputes the bar's derived values and then its mesh. The midpoints and centre must
        /// come first, because both mesh builders subtract centerPt from every vertex.
        /// </summary>
        public override void Cal()
        {
            Vector2d p1 = GetOutPosition(startIndex);
            Vector2d p2 = GetOutPosition(endIndex);
            Vector2d p3 = GetInPosition(startIndex);
            Vector2d p4 = GetInPosition(endIndex);

            // Midpoint across the bar width at each end. Example: outer start (0,0) and inner
            // start (0,0.1) give p1M (0,0.05); the line p1M-p2M is the bar's centre line, used by
            // snapping and intersection.
            p1M = 0.5 * (GetOutPosition(startIndex) + GetInPosition(startIndex));
            p2M = 0.5 * (GetOutPosition(endIndex) + GetInPosition(endIndex));
            // Mesh origin: vertices are stored relative to this point.
            centerPt = 0.5 * (p1M + p2M);

            // Inner and outer chord lengths between the two corners.
            minLengthM = Vector2.Distance(GetInPosition(startIndex), GetInPosition(endIndex));
            maxLengthM = Vector2.Distance(GetOutPosition(startIndex), GetOutPosition(endIndex));

            #region  弧的InHeight
            // Arc inner height: the distance from the inner start corner to the outer chord, added
            // to heightM - barWidthM. Example: heightM 0.5, barWidthM 0.06 and distance 0.04 give
            // 0.48.
            if (IsArcBar())
            {
                Line line = new Line(GetOutPosition(startIndex), GetOutPosition(endIndex)); 
                UnitPoint p4u = new UnitPoint(GetInPosition(startIndex));
                //距离
                double dist = Math.Abs(line.DistanceTo(p4u));
                InHeightM = heightM - barWidthM + dist;
            }
            #endregion


            // IsArcBar chooses between the sampled arc mesh and the four-corner quad.
            if (IsArcBar())
            {
                ReCalVertices_Arc();
            }
            else
            {
                ReCalVertices_Rectangle();
            }
        }
        /// <summary>
        /// Outer side of the bar in world space: 33 sampled points from start to end for an arc,
        /// otherwise just the outer start and end corners. For an arc, GetArcBarOutPt also
        /// refreshes the cached arc centre, top point and radius.
        /// </summary>
        public override List<Vector2d> GetBarOutSidePt()
        { 
            List<Vector2d> outSidePt = new List<Vector2d>(); 
            if (IsArcBar())
            {
                List<Vector2d> arcPt = GetArcBarOutPt();
                outSidePt.AddRange(arcPt);
               
            }
            else
            {
                outSidePt.Add(GetOutPosition(startIndex));
                outSidePt.Add(GetOutPosition(endIndex)); 
            }
            return outSidePt;
        }
        /// <summary>
        /// Inner side of the bar, listed from end to start, so appending it to GetBarOutSidePt
        /// closes a loop around the bar.
        /// </summary>
        public override List<Vector2d> GetBarInSidePt()
        { 
            List<Vector2d> inSidPt = new List<Vector2d>(); 
            if (IsArcBar())
            {
                List<Vector2d> arcInSidePt = new List<Vector2d>();
                // The new list assigned above is replaced here by the list that GetArcBarInPt
                // returns.
                arcInSidePt = GetArcBarInPt();
                // The inner arc is built from start to end. Reversing it here
                // makes the outer points followed by the inner points walk once around the bar,
                // matching the straight case, which lists the inner end before the inner start.
                arcInSidePt.Reverse();

                inSidPt.AddRange(arcInSidePt);
                
            }
            else
            {
                inSidPt.Add(GetInPosition(endIndex));
                inSidPt.Add(GetInPosition(startIndex));

            } 
            return inSidPt;
        }
        /// <summary>
        /// Snap point for a line _p1-_p2 being drawn near this bar; returns (0,0) when nothing
        /// snaps. For an arc it uses where the line meets the circle running through the middle of
        /// the bar width. For a straight bar it snaps only when the line passes close to an inner
        /// corner.
        /// </summary>
        public override Vector2d AutoUpdateAdsorptiveRange(Vector2d _p1, Vector2d _p2)
        {
            Vector2d rst = Vector2d.zero;
            if (IsArcBar())
            {
                // The helper takes the squared radius. The circle radius is outRadiusM - 0.5 *
                // barWidthM. Example: radius 1.0 and width 0.06 give 0.97, so 0.9409 is passed.
                int rstCount = VirtualSunHouseHelper.GetLineInterCircleCount(_p1, _p2, arcCenterPtWorld, (outRadiusM - 0.5 * barWidthM) * (outRadiusM - 0.5 * barWidthM));
                Vector2d rst1 = Vector2d.zero;
                Vector2d rst2 = Vector2d.zero;
                VirtualSunHouseHelper.LineInterCircle(_p1, _p2, arcCenterPtWorld, (outRadiusM - 0.5 * barWidthM) * (outRadiusM - 0.5 * barWidthM), ref rst1, ref rst2);
                // With one hit, the result lying nearer the origin is kept. With two hits, the one
                // farther from _p1 is kept. With none, rst stays (0,0).
                if (rstCount == 1)
                {
                    rst = rst1.magnitude < rst2.magnitude ? rst1 : rst2;
                }
                else if (rstCount == 2)
                {
                    rst = Vector2d.Distance(_p1, rst1) > Vector2d.Distance(_p1, rst2) ? rst1 : rst2;
                }
            }
            else
            {
                //如果和自己垂直
                Line line = new Line(_p1, _p2);
                // Both inner corners are projected onto the drawn line; a corner counts as close
                // when its projection lies within AdsorptiveRange of it.
                UnitPoint p2 = new UnitPoint(GetInPosition(endIndex).x, GetInPosition(endIndex).y);
                UnitPoint p2_m = line.GetProjectction(p2);
                UnitPoint p3 = new UnitPoint(GetInPosition(startIndex).x, GetInPosition(startIndex).y);
                UnitPoint p3_m = line.GetProjectction(p3);
                if (Vector2d.Distance(p2_m.ToVector2d(), GetInPosition(endIndex)) < VirtualSunHouseHelper.AdsorptiveRange)
                {
                    // From the inner end corner, the code steps toward the drawn line by 0.501
                    // times the mullion width. A line parallel to the drawn one through that point
                    // is then intersected with the centre line p1M-p2M.
                    Vector2d nextP = GetInPosition(endIndex) + (p2_m.ToVector2d() - GetInPosition(endIndex)).normalized * 0.501f * ownFrame.MullionWidthM;
                    rst = VirtualSunHouseHelper.GetIntersection(p1M, p2M, nextP, nextP + (_p2 - _p1));
                }
                // The start corner is tested after the end corner, so when both are close the
                // start result replaces the end one.
                if (Vector2d.Distance(p3_m.ToVector2d(), GetInPosition(startIndex)) < VirtualSunHouseHelper.AdsorptiveRange)
                {
                    Vector2d nextP = GetInPosition(startIndex) + (p3_m.ToVector2d() - GetInPosition(startIndex)).normalized * 0.501f * ownFrame.MullionWidthM;
                    rst = VirtualSunHouseHelper.GetIntersection(p1M, p2M, nextP, nextP + (_p2 - _p1));
                }
            }

            return rst;
        }

        /// <summary>
        /// Reports whether AutoUpdateAdsorptiveRange would snap on the straight path: true when
        /// either inner corner lies within AdsorptiveRange of its projection on the drawn line. Arc
        /// bars always return false.
        /// </summary>
        public override bool IsAdsorptiveRange(Vector2d _p1, Vector2d _p2)
        {
            if (IsArcBar())
            {
                return false;
            }
            //如果和自己垂直
            Line line = new Line(_p1, _p2);
            UnitPoint p2 = new UnitPoint(GetInPosition(endIndex).x, GetInPosition(endIndex).y);
            UnitPoint p2_m = line.GetProjectction(p2);
            UnitPoint p3 = new UnitPoint(GetInPosition(startIndex).x, GetInPosition(startIndex).y);
            UnitPoint p3_m = line.GetProjectction(p3);

            if (Vector2d.Distance(p2_m.ToVector2(), GetInPosition(endIndex)) < VirtualSunHouseHelper.AdsorptiveRange)
            {
                return true;
            }
            if (Vector2d.Distance(p3_m.ToVector2(), GetInPosition(startIndex)) < VirtualSunHouseHelper.AdsorptiveRange)
            {
                return true;
            }
            return false;
        }
        #region protected function
        /// <summary>
        /// Samples the outer arc in world space and returns null for a straight bar. As a side
        /// effect it overwrites topPtWorld, arcCenterPtWorld and outRadiusM, which ArcOutLengthM,
        /// ArcInLengthM, IsIntersection and the snapping code read.
        /// </summary>
        protected List<Vector2d> GetArcBarOutPt()
        {

            if (!IsArcBar())
            {
                return null;
            }

            List<Vector2d> outPt = new List<Vector2d>();

            Vector2d rectOutStartWorld = GetOutPosition(startIndex);
            Vector2d rectOutEndWorld = GetOutPosition(endIndex);
            Vector2d rectInStartWorld = GetInPosition(startIndex);
            Vector2d rectInEndWorld = GetInPosition(endIndex);
            Vector2d middlePt = 0.5 * (rectOutStartWorld + rectOutEndWorld);
            // The top point lies heightM from the outer chord midpoint, and the arc is the circle
            // through outer start, top and outer end; the radius is its distance from the top
            // point.
            topPtWorld = VirtualSunHouseHelper.GetLineUpPt(rectOutStartWorld, rectOutEndWorld, middlePt, heightM);
            arcCenterPtWorld = VirtualSunHouseHelper.GetArcCenterPt(rectOutStartWorld, topPtWorld, rectOutEndWorld);

            outRadiusM = Vector2d.Distance(arcCenterPtWorld, topPtWorld);
            double inRadiusM = outRadiusM - barWidthM;
            // Reference direction (1,0): every angle below is measured from the +x axis, then
            // passed through CalAngle.
            Vector2 v2UpUnit = new Vector2(1.0f, 0);

            if (heightM > 0)
            {
                Vector2 v1 = rectOutStartWorld - arcCenterPtWorld;
                Vector2 v2 = rectOutEndWorld - arcCenterPtWorld;
                float startAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(v2UpUnit, v1));
                float endAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(v2UpUnit, v2));
                // Adding 360 makes the start angle the larger one, so the sweep runs downward from
                // start to end. Example: start 30 and end 150 become 390 and 150, giving a sweep
                // of 240 and 7.5 degrees per segment.
                if (startAngle < endAngle)
                {
                    startAngle = startAngle + 360.0f;
                }
                float all_angle1 = Math.Abs(startAngle - endAngle);
                float eachAngle1 = all_angle1 / LineSectionNum;

                Vector2 v3 = rectInStartWorld - arcCenterPtWorld;
                Vector2 v4 = rectInEndWorld - arcCenterPtWorld;
                float startAngle2 = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(v2UpUnit, v3));
                float endAngle2 = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(v2UpUnit, v4));
                if (startAngle2 < endAngle2)
                {
                    startAngle2 = startAngle2 + 360.0f;
                }
                float all_angle2 = Math.Abs(startAngle2 - endAngle2);
                float eachAngle2 = all_angle2 / LineSectionNum;

                // Counting i down from 32 to 0 emits angle endAngle + i * step, so the first point
                // is at the start corner and the last at the end corner. Example: 390 (same as 30)
                // first, then 150 last.
                for (int i = LineSectionNum; i >= 0; --i)
                {
                    double radius = VirtualSunHouseHelper.ConvertDegreesToRadians(endAngle + i * eachAngle1);
                    Vector2d out1 = new Vector2d(outRadiusM * Math.Cos(radius), outRadiusM * Math.Sin(radius));
                    outPt.Add(out1 + arcCenterPtWorld);
                }

            }
            else
            {
                // For zero or negative height the circle is set up again, and 33 points are
                // produced starting at sAngle. This includes the final end point.
                outRadiusM = heightM + barWidthM;
                inRadiusM = heightM;
                Vector2d p2 = VirtualSunHouseHelper.GetLineUpPt(rectOutStartWorld, rectOutEndWorld, middlePt, outRadiusM);
                topPtWorld = VirtualSunHouseHelper.GetLineUpPt(rectOutStartWorld, rectOutEndWorld, middlePt, heightM);
                arcCenterPtWorld = VirtualSunHouseHelper.GetArcCenterPt(rectOutStartWorld, p2, rectOutEndWorld);
                outRadiusM = Vector2.Distance(arcCenterPtWorld, topPtWorld);
                inRadiusM = outRadiusM - barWidthM;
                Vector2 v1 = rectOutStartWorld - arcCenterPtWorld;
                Vector2 v2 = rectOutEndWorld - arcCenterPtWorld;
                float sAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(v2UpUnit, v1));
                float eAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(v2UpUnit, v2));
                float angle = Math.Abs(sAngle - eAngle);
                float eaAngle = angle / LineSectionNum;
                for (int i = 0; i <= LineSectionNum; i++)
                {
                    double radius = VirtualSunHouseHelper.ConvertDegreesToRadians(sAngle + i * eaAngle);
                    Vector2d out1 = new Vector2d(inRadiusM * Math.Cos(radius), inRadiusM * Math.Sin(radius));

                    outPt.Add(out1 + arcCenterPtWorld);
                }

            }
            return outPt;
        }
        /// <summary>
        /// Samples the inner arc, in the same start-to-end order as GetArcBarOutPt. Unlike that
        /// method, it keeps the centre, top and radius in locals and leaves the cached fields
        /// untouched. It returns null for a straight bar.
        /// </summary>
        protected List<Vector2d> GetArcBarInPt()
        {
            if (!IsArcBar())
            {
                return null;
            }

            List<Vector2d> inPt = new List<Vector2d>();

            Vector2d rectOutStartWorld = GetOutPosition(startIndex);
            Vector2d rectOutEndWorld = GetOutPosition(endIndex);
            Vector2d rectInStartWorld = GetInPosition(startIndex);
            Vector2d rectInEndWorld = GetInPosition(endIndex);
            
            Vector2d middlePt = 0.5 * (rectOutStartWorld + rectOutEndWorld);
            Vector2d topWorld = VirtualSunHouseHelper.GetLineUpPt(rectOutStartWorld, rectOutEndWorld, middlePt, heightM);
            Vector2d arcCenterWorld = VirtualSunHouseHelper.GetArcCenterPt(rectOutStartWorld, topWorld, rectOutEndWorld);

            // Local outer radius; the inner radius is this value less the bar width.
            float outRadius = Vector2.Distance(arcCenterWorld, topWorld);
            double inRadius = outRadius - barWidthM;
            Vector2 v2UpUnit = new Vector2(1.0f, 0);

            if (heightM > 0)
            {
                Vector2 v1 = rectOutStartWorld - arcCenterWorld;
                Vector2 v2 = rectOutEndWorld - arcCenterWorld;
                float startAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(v2UpUnit, v1));
                float endAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(v2UpUnit, v2));
                // Same wrap as in GetArcBarOutPt, applied to the inner corner angles so the sweep
                // runs from the inner start down to the inner end.
                if (startAngle < endAngle)
                {
                    startAngle = startAngle + 360.0f;
                }
                float all_angle1 = Math.Abs(startAngle - endAngle);
                float eachAngle1 = all_angle1 / LineSectionNum;

                Vector2 v3 = rectInStartWorld - arcCenterWorld;
                Vector2 v4 = rectInEndWorld - arcCenterWorld;
                float startAngle2 = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(v2UpUnit, v3));
                float endAngle2 = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(v2UpUnit, v4));
                if (startAngle2 < endAngle2)
                {
                    startAngle2 = startAngle2 + 360.0f;
                }
                float all_angle2 = Math.Abs(startAngle2 - endAngle2);
                float eachAngle2 = all_angle2 / LineSectionNum;

                // Emits 33 inner points at endAngle2 + i * step, first at the inner start corner
                // and last at the inner end corner.
                for (int i = LineSectionNum; i >= 0; --i)
                {
                    double in_rad = VirtualSunHouseHelper.ConvertDegreesToRadians(endAngle2 + i * eachAngle2);
                    Vector2d in1 = new Vector2d(inRadius * Math.Cos(in_rad), inRadius * Math.Sin(in_rad));
                    inPt.Add(in1 + arcCenterWorld);
                }
                return inPt;
                
            }
            else
            {
                // Same re-centring as the non-positive branch of GetArcBarOutPt. The 33 points are
                // taken at outRadius from startAngle2 upward by |startAngle2 - endAngle2|.
                Vector2d p2 = VirtualSunHouseHelper.GetLineUpPt(rectOutStartWorld, rectOutEndWorld, middlePt, heightM + barWidthM);
                topWorld = VirtualSunHouseHelper.GetLineUpPt(rectOutStartWorld, rectOutEndWorld, middlePt, heightM);
                arcCenterWorld = VirtualSunHouseHelper.GetArcCenterPt(rectOutStartWorld, p2, rectOutEndWorld);
                outRadius = Vector2.Distance(arcCenterWorld, topWorld);
                inRadius = outRadius - barWidthM;
                Vector2 v3 = rectInStartWorld - arcCenterWorld;
                Vector2 v4 = rectInEndWorld - arcCenterWorld;
                float startAngle2 = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(v2UpUnit, v3));
                float endAngle2 = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(v2UpUnit, v4));
                float all_angle2 = Math.Abs(startAngle2 - endAngle2);
                float eachAngle2 = all_angle2 / LineSectionNum;
                for (int i = 0; i <= LineSectionNum; i++)
                {
                    double in_rad = VirtualSunHouseHelper.ConvertDegreesToRadians(startAngle2 + i * eachAngle2);
                    Vector2d in1 = new Vector2d(outRadius * Math.Cos(in_rad), outRadius * Math.Sin(in_rad));
                    inPt.Add(in1 + arcCenterWorld);
                }
                return inPt;
            }


        }
        /// <summary>
        /// Builds the straight bar mesh from the frame's lap points, which can differ from the raw
        /// corners, relative to centerPt. The quad order is outer start, outer end, inner end,
        /// inner start, with triangles (0,1,2) and (3,0,2). In 3D mode the arrays are replaced by a
        /// six-faced box.
        /// </summary>
        protected void ReCalVertices_Rectangle()
        {
            vertices = new Vector3d[4];
            outLineVertices = new Vector3d[4];
            normals = new Vector3d[4];
            triangles = new int[6] { 0, 1, 2, 3, 0, 2 };
            uvs = new Vector2d[4];

            Vector3d offset = new Vector3d(centerPt.x, centerPt.y, 0);
            vertices[0] = outLineVertices[0] = ownFrame.PtOutLapStartGroup[startIndex] - offset;
            vertices[1] = outLineVertices[1] = ownFrame.PtOutLapEndGroup[endIndex] - offset;
            vertices[2] = outLineVertices[2] = ownFrame.PtInLapEndGroup[endIndex] - offset;
            vertices[3] = outLineVertices[3] = ownFrame.PtInLapStartGroup[startIndex] - offset;

            UnitPoint v0 = new UnitPoint(vertices[0].x, vertices[0].y);
            UnitPoint v1 = new UnitPoint(vertices[1].x, vertices[1].y);
            UnitPoint v2 = new UnitPoint(vertices[2].x, vertices[2].y);
            UnitPoint v3 = new UnitPoint(vertices[3].x, vertices[3].y);
            Line line = new Line(v0, v1);
            // UVs put u = 0 on the outer edge and u = 1 on the inner edge; v is the distance from
            // vertex 0 along the outer edge line. Inner corners use their projection onto that
            // line. Example: outer edge (0,0)-(2,0) and inner end (1.9,0.1) projects to (1.9,0),
            // so v = 1.9.
            uvs = new Vector2d[4] { new Vector2d(0, 0),
                                    new Vector2d(0, Vector2d.Distance((Vector2d)vertices[0], (Vector2d)vertices[1])),
                                    new Vector2d(1,Vector2d.Distance((Vector2d)vertices[0], new Vector2d( line.GetProjectction(v2).X, line.GetProjectction(v2).Y ))),
                                    new Vector2d(1,Vector2d.Distance((Vector2d)vertices[0], new Vector2d( line.GetProjectction(v3).X, line.GetProjectction(v3).Y )))};

            if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {
                // Six faces of four vertices each: 24 vertices and 36 triangle indices.
                int needNum = 36;
                vertices = new Vector3d[needNum * 4 / 6];
                normals = new Vector3d[needNum * 4 / 6];
                uvs = new Vector2d[needNum * 4 / 6];
                triangles = new int[needNum];
                int i = 0;
                // Each face uses four consecutive vertices j..j+3, split into triangles
                // (j,j+1,j+2) and (j+3,j,j+2).
                for (int j = 0; i < needNum; i += 6, j += 4)
                {
                    triangles[i] = j;
                    triangles[i + 1] = j + 1;
                    triangles[i + 2] = j + 2;
                    triangles[i + 3] = j + 3;
                    triangles[i + 4] = j;
                    triangles[i + 5] = j + 2;
                }
                // Subtracting offset1 puts the front face at z = -(zPos + halfZLength) = -0.05;
                // offset2 puts the back face at +0.05.
                Vector3d offset1 = new Vector3d(centerPt.x, centerPt.y, zPos + halfZLength);
                Vector3d offset2 = new Vector3d(centerPt.x, centerPt.y, zPos - halfZLength);

                vertices[0] = ownFrame.PtOutLapStartGroup[startIndex] - offset1;
                vertices[1] = ownFrame.PtOutLapEndGroup[endIndex] - offset1;
                vertices[2] = ownFrame.PtInLapEndGroup[endIndex] - offset1;
                vertices[3] = ownFrame.PtInLapStartGroup[startIndex] - offset1;

                // The back face lists its corners in mirrored order so it winds the opposite way
                // from the front face.
                vertices[4] = ownFrame.PtOutLapEndGroup[endIndex] - offset2;
                vertices[5] = ownFrame.PtOutLapStartGroup[startIndex] - offset2;
                vertices[6] = ownFrame.PtInLapStartGroup[startIndex] - offset2;
                vertices[7] = ownFrame.PtInLapEndGroup[endIndex] - offset2;

                // The four side faces reuse corner positions from the front and back faces. Each
                // gets its own copies so that every face can carry its own flat normal.
                vertices[8] = vertices[5];
                vertices[9] = vertices[4];
                vertices[10] = vertices[1];
                vertices[11] = vertices[0];
                vertices[12] = vertices[3];
                vertices[13] = vertices[2];
                vertices[14] = vertices[7];
                vertices[15] = vertices[6];

                vertices[16] = vertices[1];
                vertices[17] = vertices[4];
                vertices[18] = vertices[7];
                vertices[19] = vertices[2];

                vertices[20] = vertices[5];
                vertices[21] = vertices[0];
                vertices[22] = vertices[3];
                vertices[23] = vertices[6];

                for (i = 0; i < normals.Length; i = i + 4)
                {
                    normals[i] = Vector3d.zero;
                }
                // Every block of four vertices shares one normal. The front face, nearer -z, uses
                // back (-z), and the back face uses forward.
                normals[0] = Vector3.back;
                normals[1] = Vector3.back;
                normals[2] = Vector3.back;
                normals[3] = Vector3.back;
                normals[4] = Vector3.forward;
                normals[5] = Vector3.forward;
                normals[6] = Vector3.forward;
                normals[7] = Vector3.forward;
                normals[8] = Vector3.left;
                normals[9] = Vector3.left;
                normals[10] = Vector3.left;
                normals[11] = Vector3.left;
                normals[12] = Vector3.right;
                normals[13] = Vector3.right;
                normals[14] = Vector3.right;
                normals[15] = Vector3.right;
                normals[16] = Vector3.up;
                normals[17] = Vector3.up;
                normals[18] = Vector3.up;
                normals[19] = Vector3.up;
                normals[20] = Vector3.down;
                normals[21] = Vector3.down;
                normals[22] = Vector3.down;
                normals[23] = Vector3.down;

                // Every face first gets the same four 2D UVs as the flat quad.
                uvs[0] = uvs[4] = uvs[8] = uvs[12] = uvs[16] = uvs[20] = new Vector2d(0, 0);
                uvs[1] = uvs[5] = uvs[9] = uvs[13] = uvs[17] = uvs[21] = new Vector2d(0, Vector2d.Distance((Vector2d)vertices[0], (Vector2d)vertices[1]));
                uvs[2] = uvs[6] = uvs[10] = uvs[14] = uvs[18] = uvs[22] = new Vector2d(1, Vector2d.Distance((Vector2d)vertices[0], new Vector2d(line.GetProjectction(v2).X, line.GetProjectction(v2).Y)));
                uvs[3] = uvs[7] = uvs[11] = uvs[15] = uvs[19] = uvs[23] = new Vector2d(1, Vector2d.Distance((Vector2d)vertices[0], new Vector2d(line.GetProjectction(v3).X, line.GetProjectction(v3).Y)));

                // The u values are then overwritten to unroll faces side by side across 0..1. The
                // total is twice the bar width across plus the depth span. Example: width 0.06 and
                // halfZLength 0.05 give length 0.22 and breaks at 0, 0.273, 0.5, 0.773 and 1.
                double length1 = Vector2d.Distance(vertices[3], new Vector2d(line.GetProjectction(v3)));
                double length = length1 * 2 + halfZLength * 2;
                uvs[0].x = uvs[1].x = 0;
                uvs[2].x = uvs[3].x = uvs[12].x = uvs[13].x = length1 /length;
                uvs[6].x = uvs[7].x = uvs[14].x = uvs[15].x = (length1 + halfZLength) / length;
                uvs[4].x = uvs[5].x = uvs[8].x = uvs[9].x = (length1 * 2 +halfZLength) /length;
                uvs[10].x = uvs[11].x = 1;

            }
        }
        /// <summary>
        /// Builds the arched bar mesh as 32 quads between matching inner and outer arc samples,
        /// relative to centerPt, plus an outline of 66 points. It writes topPtWorld,
        /// arcCenterPtWorld and outRadiusM just as GetArcBarOutPt does. In 3D mode each quad
        /// becomes a small box.
        /// </summary>
        protected void ReCalVertices_Arc()
        {
            // 2D counts: 32 quads give 128 vertices and 192 triangle indices. The 3D branch later
            // replaces both counts.
            int needNum = LineSectionNum * 4;
            int needNum_triangles = LineSectionNum * 6;
            Vector3d[] outLapPtWorld = new Vector3d[needNum];
            normals = new Vector3d[needNum];
            triangles = new int[needNum_triangles];
            Vector2d[] outLapPtUV = new Vector2d[needNum];

            Vector2d rectOutStartWorld = GetOutPosition(startIndex);
            Vector2d rectOutEndWorld = GetOutPosition(endIndex);
            Vector2d rectInStartWorld = GetInPosition(startIndex);
            Vector2d rectInEndWorld = GetInPosition(endIndex);

            Vector2d middlePt = 0.5 * (rectOutStartWorld + rectOutEndWorld);
            topPtWorld = VirtualSunHouseHelper.GetLineUpPt(rectOutStartWorld, rectOutEndWorld, middlePt, heightM);
            arcCenterPtWorld = VirtualSunHouseHelper.GetArcCenterPt(rectOutStartWorld, topPtWorld, rectOutEndWorld);
            
            outRadiusM = Vector2.Distance(arcCenterPtWorld, topPtWorld);
            double inRadiusM = outRadiusM - barWidthM;


            if (heightM > 0)
            {
                Vector2 v2UpUnit = new Vector2(1.0f, 0);

                Vector2 v1 = rectOutStartWorld - arcCenterPtWorld;
                Vector2 v2 = rectOutEndWorld - arcCenterPtWorld;
                float startAngle = VirtualSunHouseHelper.CalAngle( VirtualSunHouseHelper.AngleBetween(v2UpUnit, v1));
                float endAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(v2UpUnit, v2));
                // Same 360 wrap as in GetArcBarOutPt, so both outer and inner sweeps run from the
                // start corner down to the end corner.
                if (startAngle < endAngle)
                {
                    startAngle = startAngle + 360.0f;
                }
                float all_angle1 = Math.Abs(startAngle - endAngle);
                float eachAngle1 = all_angle1 / LineSectionNum;


                Vector2 v3 = rectInStartWorld - arcCenterPtWorld;
                Vector2 v4 = rectInEndWorld - arcCenterPtWorld;
                float startAngle2 = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(v2UpUnit, v3));
                float endAngle2 = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(v2UpUnit, v4));
                if (startAngle2 < endAngle2)
                {
                    startAngle2 = startAngle2 + 360.0f;
                }
                float all_angle2 = Math.Abs(startAngle2 - endAngle2);
                float eachAngle2 = all_angle2 / LineSectionNum;


                // Counting j down from 32 to 1, each quad joins sample j to sample j - 1, so quads
                // advance from the start corner toward the end. Each quad is stored as inner j,
                // outer j, outer j-1, inner j-1.
                for (int i = 0, j = LineSectionNum; j > 0; --j)
                {
                    double radius = VirtualSunHouseHelper.ConvertDegreesToRadians(endAngle + j * eachAngle1);
                    Vector2d out1 = new Vector2d(outRadiusM * Math.Cos(radius), outRadiusM * Math.Sin(radius));

                    double in_rad = VirtualSunHouseHelper.ConvertDegreesToRadians(endAngle2 + j * eachAngle2);
                    Vector2d in1 = new Vector2d(inRadiusM * Math.Cos(in_rad), inRadiusM * Math.Sin(in_rad));


                    double radius_next = VirtualSunHouseHelper.ConvertDegreesToRadians(endAngle + (j - 1) * eachAngle1);
                    Vector2d out2 = new Vector2d(outRadiusM * Math.Cos(radius_next), outRadiusM * Math.Sin(radius_next));

                    double in_rad_next = VirtualSunHouseHelper.ConvertDegreesToRadians(endAngle2 + (j - 1) * eachAngle2);
                    Vector2d in2 = new Vector2d(inRadiusM * Math.Cos(in_rad_next), inRadiusM * Math.Sin(in_rad_next));

                    outLapPtWorld[i] = in1 + arcCenterPtWorld - centerPt;
                    outLapPtWorld[i + 1] = out1 + arcCenterPtWorld - centerPt;
                    outLapPtWorld[i + 2] = out2 + arcCenterPtWorld - centerPt;
                    outLapPtWorld[i + 3] = in2 + arcCenterPtWorld - centerPt;

                    // V is arc length from the outer start direction: the radius times the angle,
                    // in radians, between a sample's direction and the outer start corner's
                    // direction. U is 1 on the inner edge and 0 on the outer edge.
                    Vector2d p1 = rectOutStartWorld - arcCenterPtWorld;
                    float x1 = (float)(inRadiusM * VirtualSunHouseHelper.ConvertDegreesToRadians(VirtualSunHouseHelper.AngleBetween(in1, p1)));
                    float x2 = (float)(outRadiusM * VirtualSunHouseHelper.ConvertDegreesToRadians(VirtualSunHouseHelper.AngleBetween(out1, p1)));
                    float x3 = (float)(outRadiusM * VirtualSunHouseHelper.ConvertDegreesToRadians(VirtualSunHouseHelper.AngleBetween(out2, p1)));
                    float x4 = (float)(inRadiusM * VirtualSunHouseHelper.ConvertDegreesToRadians(VirtualSunHouseHelper.AngleBetween(in2, p1)));
                    outLapPtUV[i] = new Vector2(1, x1);
                    outLapPtUV[i + 1] = new Vector2(0, x2);
                    outLapPtUV[i + 2] = new Vector2(0, x3);
                    outLapPtUV[i + 3] = new Vector2(1, x4);
                    i = i + 4;
                }
                // Outline: slot 1 of each quad gives the first 32 outer samples, and the last
                // quad's slot 2 adds the end, making 33 outer points. Then slot 3 is read from the
                // last quad back to the first, and the first quad's slot 0 adds the start, making
                // 33 inner points in reverse for a closed loop.
                List<Vector3d> tp = new List<Vector3d>();
                for (int k = 0, ki = 0; k < LineSectionNum; ++k, ki += 4)
                {
                    tp.Add(outLapPtWorld[ki + 1]);

                    if (k == LineSectionNum - 1)
                    {
                        tp.Add(outLapPtWorld[ki + 2]);
                    }
                }
                for (int k = LineSectionNum - 1, ki = outLapPtWorld.Length - 4; k >= 0; --k, ki -= 4)
                {
                    tp.Add(outLapPtWorld[ki + 3]);
                    if (k == 0)
                    {
                        tp.Add(outLapPtWorld[ki + 0]);
                    }
                }
                outLineVertices = tp.ToArray();
            }
            else
            {
                // Non-positive height: the centre is re-found as in GetArcBarOutPt, and j counts
                // up from 0 with samples at increasing angles. Here slot i + 1 lies on radius
                // inRadiusM and slot i on outRadiusM, the reverse of the positive case.
                Vector2d Mp2 = VirtualSunHouseHelper.GetLineUpPt(rectOutStartWorld, rectOutEndWorld, middlePt, heightM + barWidthM);
                topPtWorld = VirtualSunHouseHelper.GetLineUpPt(rectOutStartWorld, rectOutEndWorld, middlePt, heightM);
                arcCenterPtWorld = VirtualSunHouseHelper.GetArcCenterPt(rectOutStartWorld, Mp2, rectOutEndWorld);
                outRadiusM = Vector2.Distance(arcCenterPtWorld, topPtWorld);
                inRadiusM = outRadiusM - barWidthM;
                Vector2 v2UpUnit = new Vector2(1.0f, 0);
                Vector2 v3 = rectOutStartWorld - arcCenterPtWorld;
                Vector2 v4 = rectOutEndWorld - arcCenterPtWorld;
                float startAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(v2UpUnit, v3));
                float endAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(v2UpUnit, v4));
                float all_angle = Math.Abs(startAngle - endAngle);
                float eachAngle = all_angle / LineSectionNum;

                Vector2 v5 = rectInStartWorld - arcCenterPtWorld;
                Vector2 v6 = rectInEndWorld - arcCenterPtWorld;
                float startAngle2 = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(v2UpUnit, v5));
                float endAngle2 = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(v2UpUnit, v6));
                float all_angle2 = Math.Abs(startAngle2 - endAngle2);
                float eachAngle2 = all_angle2 / LineSectionNum;

                for (int i = 0, j = 0; j < LineSectionNum; i += 4, ++j)
                {
                    double radius = VirtualSunHouseHelper.ConvertDegreesToRadians(startAngle + j * eachAngle);
                    Vector2d out1 = new Vector2d(inRadiusM * Math.Cos(radius), inRadiusM * Math.Sin(radius));
                    
                    double in_rad = VirtualSunHouseHelper.ConvertDegreesToRadians(startAngle2 + j * eachAngle2);
                    Vector2d in1 = new Vector2d(outRadiusM * Math.Cos(in_rad), outRadiusM * Math.Sin(in_rad));


                    double radius_next = VirtualSunHouseHelper.ConvertDegreesToRadians(startAngle + (j + 1) * eachAngle);
                    Vector2d out2 = new Vector2d(inRadiusM * Math.Cos(radius_next), inRadiusM * Math.Sin(radius_next));

                    double in_rad_next = VirtualSunHouseHelper.ConvertDegreesToRadians(startAngle2 + (j + 1) * eachAngle2);
                    Vector2d in2 = new Vector2d(outRadiusM * Math.Cos(in_rad_next), outRadiusM * Math.Sin(in_rad_next));

                    outLapPtWorld[i] = in1 + arcCenterPtWorld - centerPt;
                    outLapPtWorld[i + 1] = out1 + arcCenterPtWorld - centerPt;
                    outLapPtWorld[i + 2] = out2 + arcCenterPtWorld - centerPt;
                    outLapPtWorld[i + 3] = in2 + arcCenterPtWorld - centerPt;

                    Vector2d p1 = rectOutStartWorld - arcCenterPtWorld;
                    float x1 = (float)(inRadiusM * VirtualSunHouseHelper.ConvertDegreesToRadians(VirtualSunHouseHelper.AngleBetween(in1, p1)));
                    float x2 = (float)(outRadiusM * VirtualSunHouseHelper.ConvertDegreesToRadians(VirtualSunHouseHelper.AngleBetween(out1, p1)));
                    float x3 = (float)(outRadiusM * VirtualSunHouseHelper.ConvertDegreesToRadians(VirtualSunHouseHelper.AngleBetween(out2, p1)));
                    float x4 = (float)(inRadiusM * VirtualSunHouseHelper.ConvertDegreesToRadians(VirtualSunHouseHelper.AngleBetween(in2, p1)));
                    outLapPtUV[i] = new Vector2(1, x1);
                    outLapPtUV[i + 1] = new Vector2(0, x2);
                    outLapPtUV[i + 2] = new Vector2(0, x3);
                    outLapPtUV[i + 3] = new Vector2(1, x4);
                }

                // Same 66-point outline assembly as the positive branch, from the slots filled
                // above.
                List<Vector3d> tp = new List<Vector3d>();
                for (int k = 0, ki = 0; k < LineSectionNum; ++k, ki += 4)
                {
                    tp.Add(outLapPtWorld[ki + 1]);

                    if (k == LineSectionNum - 1)
                    {
                        tp.Add(outLapPtWorld[ki + 2]);
                    }
                }
                for (int k = LineSectionNum - 1, ki = outLapPtWorld.Length - 4; k >= 0; --k, ki -= 4)
                {
                    tp.Add(outLapPtWorld[ki + 3]);
                    if (k == 0)
                    {
                        tp.Add(outLapPtWorld[ki + 0]);
                    }
                }
                outLineVertices = tp.ToArray();
            }



            // 3D: 24 vertices per segment give 768 vertices and 1152 indices. Adding oo puts each
            // quad's front copy at z -0.05 and adding oo2 puts its back copy at +0.05.
            if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {
                needNum = LineSectionNum * 24;
                needNum_triangles = LineSectionNum * 6 * 6;
                vertices = new Vector3d[needNum];
                normals = new Vector3d[needNum];
                triangles = new int[needNum_triangles];
                uvs = new Vector2d[needNum];

                Vector3d oo = new Vector3d(0, 0, zPos - halfZLength);
                Vector3d oo2 = new Vector3d(0, 0, zPos + halfZLength);
                for (int i = 0, j = 0; i < outLapPtWorld.Length; i += 4, j += 24)
                {
                    vertices[j] = outLapPtWorld[i] + oo;
                    vertices[j + 1] = outLapPtWorld[i + 1] + oo;
                    vertices[j + 2] = outLapPtWorld[i + 2] + oo;
                    vertices[j + 3] = outLapPtWorld[i + 3] + oo;

                    vertices[j + 4] = outLapPtWorld[i + 1] + oo2;
                    vertices[j + 5] = outLapPtWorld[i] + oo2;
                    vertices[j + 6] = outLapPtWorld[i + 3] + oo2;
                    vertices[j + 7] = outLapPtWorld[i + 2] + oo2;

                    // The side faces of each segment box reuse that segment's eight corner
                    // positions, in the same layout as the straight bar box.
                    vertices[j + 8] = vertices[j + 5];
                    vertices[j + 9] = vertices[j + 4];
                    vertices[j + 10] = vertices[j + 1];
                    vertices[j + 11] = vertices[j];
                    vertices[j + 12] = vertices[j + 3];
                    vertices[j + 13] = vertices[j + 2];
                    vertices[j + 14] = vertices[j + 7];
                    vertices[j + 15] = vertices[j + 6];

                    vertices[j + 16] = vertices[j + 1];
                    vertices[j + 17] = vertices[j + 4];
                    vertices[j + 18] = vertices[j + 7];
                    vertices[j + 19] = vertices[j + 2];

                    vertices[j + 20] = vertices[j + 5];
                    vertices[j + 21] = vertices[j];
                    vertices[j + 22] = vertices[j + 3];
                    vertices[j + 23] = vertices[j + 6];

                    // Side faces reuse the segment quad's four UVs unchanged; only the front and
                    // back copies follow their corner order.
                    uvs[j] = outLapPtUV[i];
                    uvs[j + 1] = outLapPtUV[i + 1];
                    uvs[j + 2] = outLapPtUV[i + 2];
                    uvs[j + 3] = outLapPtUV[i + 3];

                    uvs[j + 4] = outLapPtUV[i + 1];
                    uvs[j + 5] = outLapPtUV[i];
                    uvs[j + 6] = outLapPtUV[i + 3];
                    uvs[j + 7] = outLapPtUV[i + 2];

                    uvs[j + 8] = uvs[j];
                    uvs[j + 9] = uvs[j + 1];
                    uvs[j + 10] = uvs[j + 2];
                    uvs[j + 11] = uvs[j + 3];

                    uvs[j + 12] = uvs[j];
                    uvs[j + 13] = uvs[j + 1];
                    uvs[j + 14] = uvs[j + 2];
                    uvs[j + 15] = uvs[j + 3];

                    uvs[j + 16] = uvs[j];
                    uvs[j + 17] = uvs[j + 1];
                    uvs[j + 18] = uvs[j + 2];
                    uvs[j + 19] = uvs[j + 3];

                    uvs[j + 20] = uvs[j];
                    uvs[j + 21] = uvs[j + 1];
                    uvs[j + 22] = uvs[j + 2];
                    uvs[j + 23] = uvs[j + 3];
                }
                // Normals repeat the straight box pattern for every block of 24 vertices.
                for (int i = 0; i < vertices.Length; i = i + 24)
                {
                    normals[i] = Vector3.back;
                    normals[i + 1] = Vector3.back;
                    normals[i + 2] = Vector3.back;
                    normals[i + 3] = Vector3.back;
                    normals[i + 4] = Vector3.forward;
                    normals[i + 5] = Vector3.forward;
                    normals[i + 6] = Vector3.forward;
                    normals[i + 7] = Vector3.forward;
                    normals[i + 8] = Vector3.left;
                    normals[i + 9] = Vector3.left;
                    normals[i + 10] = Vector3.left;
                    normals[i + 11] = Vector3.left;
                    normals[i + 12] = Vector3.right;
                    normals[i + 13] = Vector3.right;
                    normals[i + 14] = Vector3.right;
                    normals[i + 15] = Vector3.right;
                    normals[i + 16] = Vector3.up;
                    normals[i + 17] = Vector3.up;
                    normals[i + 18] = Vector3.up;
                    normals[i + 19] = Vector3.up;
                    normals[i + 20] = Vector3.down;
                    normals[i + 21] = Vector3.down;
                    normals[i + 22] = Vector3.down;
                    normals[i + 23] = Vector3.down;
                }
            }
            else
            {
                // 2D: the quad list itself becomes the mesh, and every normal faces -z. The
                // normals array allocated at the top already holds 128 entries for this loop.
                vertices = (Vector3d[])outLapPtWorld.Clone();
                uvs = (Vector2d[])outLapPtUV.Clone();
                for (int i = 0; i < LineSectionNum * 4; i++)
                {
                    normals[i] = Vector3.back;
                }
            }

            // One index pattern serves both modes, because the 3D branch resized
            // needNum_triangles. Quad j..j+3 becomes triangles (j,j+1,j+2) and (j+3,j,j+2).
            for (int i = 0, j = 0; i < needNum_triangles; i += 6, j += 4)
            {
                triangles[i] = j;
                triangles[i + 1] = j + 1;
                triangles[i + 2] = j + 2;
                triangles[i + 3] = j + 3;
                triangles[i + 4] = j;
                triangles[i + 5] = j + 2;
            }
        }
        #endregion
        /// <summary>
        /// Tests whether the line p1-p2 crosses this bar's centre. For an arc, the crossing point
        /// must also lie on the same side of the centre line as the arc top. For a straight bar, it
        /// must lie between p1M and p2M.
        /// </summary>
        public bool IsIntersection(Vector2d p1, Vector2d p2)
        {
            Vector2d p3 = p1M, p4 = p2M;

            if (IsArcBar())
            {
                // Same centre-circle intersection and point choice as AutoUpdateAdsorptiveRange:
                // no hit returns false right away.
                int rstCount = VirtualSunHouseHelper.GetLineInterCircleCount(p1, p2, arcCenterPtWorld, (outRadiusM - 0.5 * barWidthM) * (outRadiusM - 0.5 * barWidthM));
                if (rstCount == 0)
                {
                    return false;
                }
                Vector2d rst1 = Vector2d.zero;
                Vector2d rst2 = Vector2d.zero;
                VirtualSunHouseHelper.LineInterCircle(p1, p2, arcCenterPtWorld, (outRadiusM - 0.5 * barWidthM) * (outRadiusM - 0.5 * barWidthM), ref rst1, ref rst2);
                Vector2d rst = Vector2d.zero;
                if (rstCount == 1)
                {
                    rst = rst1.magnitude < rst2.magnitude ? rst1 : rst2;
                }
                else if (rstCount == 2)
                {
                    rst = Vector2d.Distance(p1, rst1) > Vector2d.Distance(p1, rst2) ? rst1 : rst2;
                }

                // The circle crosses on both sides of the chord; keeping only points on the top
                // point's side keeps hits on the drawn arc.
                if (!VirtualSunHouseHelper.IsSameSide(p1M, P2M, topPtWorld, rst))
                {
                    return false;
                }
                return true;
            }
            else
            {
                // A result within FloatEpsilon of the origin counts as no intersection.
                Vector2d rst = VirtualSunHouseHelper.GetIntersection(p1, p2, p3, p4);

                if (Vector2d.Distance(rst, Vector2d.zero) < VirtualSunHouseHelper.FloatEpsilon)
                {
                    return false;
                }

                // On-segment check: rst lies between p3 and p4 only when the two partial distances
                // add up to the full length. Example: p3 (0,0), p4 (2,0) and rst (1,0) give 2 = 1
                // + 1, which is accepted; rst (3,0) gives 2 against 4, which is rejected.
                if (Math.Abs((Vector2d.Distance(p3, p4) - (Vector2d.Distance(p3, rst) + Vector2d.Distance(p4, rst)))) > VirtualSunHouseHelper.FloatEpsilon)
                {
                    return false;
                }
            }

            return true;
        }
        #region private function
        /// <summary>
        /// Caps the arch height at half the outer chord, the semicircle. Example: chord 1.2 gives a
        /// cap of 0.6, so 0.8 becomes RoundM(0.6) while 0.3 is kept. Any requested value above 1e-5
        /// sets both end corners to Straight45 joins. The test uses the requested value, not the
        /// stored one; zero or negative values leave the joins as they were.
        /// </summary>
        private void SetHeightM(double value)
        {
            Vector2d startP = this.GetOutPosition(this.startIndex);
            Vector2d endP = this.GetOutPosition(this.endIndex);

            double halfLength = Vector2d.Distance(startP, endP) * 0.5f;

            if (value - halfLength > -1E-05f) {
                this.heightM = CCMathHelper.RoundM(halfLength);
            } else {
                this.heightM = value;
            }
      
            if (value > 1E-05f)
            {
                ownFrame.PosPointList[startIndex].AnyBarJoinType = AnyBarJoinType.Straight45;
                ownFrame.PosPointList[endIndex].AnyBarJoinType = AnyBarJoinType.Straight45;
            } 
        }
        /// <summary>
        /// Computes trimmed corners for a straight bar, where neighbouring bars meet, and writes
        /// them into vertices and outLineVertices. Both arrays must already hold at least four
        /// entries.
        /// </summary>
        private void SetLapVertices()
        {
            Vector3d st1 = ownFrame.PtOutGroup[startIndex];
            Vector3d st2 = ownFrame.PtInGroup[startIndex];
            Vector3d st3 = ownFrame.PtOutGroup[endIndex];
            Vector3d st4 = ownFrame.PtInGroup[endIndex];

            Vector3d offset = new Vector3d(centerPt.x, centerPt.y, 0);

            // These locals hide the fields of the same names and are derived from startIndex. Here
            // nextIndex is startIndex + 1, wrapped, and afterNextIndex the one after it.
            int preIndex = startIndex - 1 < 0 ? PtCount - 1 : startIndex - 1;
            int curIndex = startIndex;
            int nextIndex = startIndex + 1 >= PtCount ? 0 : startIndex + 1;
            int afterNextIndex = nextIndex + 1 >= PtCount ? 0 : nextIndex + 1;

            // Neighbour bars are looked up by corner index, which assumes FrameBarGroup is ordered
            // like the point lists. Trimming is skipped on a side whose neighbour is an arc.
            bool isStartArc = ownFrame.FrameBarGroup[preIndex].IsArcBar();
            bool isEndArc = ownFrame.FrameBarGroup[nextIndex].IsArcBar();

            List<Vector3d> outPt = ownFrame.PtOutGroup;
            List<Vector3d> inPt = ownFrame.PtInGroup;
            PosPointItem prePoint = ownFrame.PosPointList[preIndex];
            PosPointItem curPoint = ownFrame.PosPointList[curIndex];
            PosPointItem nextPoint = ownFrame.PosPointList[nextIndex];

            // Vertical edge (same x within 1e-5): StraightH trims the outer corners st1 and st3
            // against the neighbours' inner lines, and Straight45 trims the inner corners st2 and
            // st4 against the neighbours' outer lines. Both ends follow the join type stored on
            // the start corner.
            if (Math.Abs((outPt[curIndex].x - outPt[nextIndex].x)) < 1E-05f)
            {
                if (!isStartArc)
                {
                    if (curPoint.AnyBarJoinType == AnyBarJoinType.StraightH)
                    {
                        st1 = VirtualSunHouseHelper.GetIntersection(outPt[curIndex], outPt[nextIndex], inPt[preIndex], inPt[curIndex]);
                    }
                    else if (curPoint.AnyBarJoinType == AnyBarJoinType.Straight45)
                    {
                        st2 = VirtualSunHouseHelper.GetIntersection(inPt[curIndex], inPt[nextIndex], outPt[preIndex], outPt[curIndex]);
                    }
                }
                if (!isEndArc)
                {
                    if (curPoint.AnyBarJoinType == AnyBarJoinType.StraightH)
                    {
                        st3 = VirtualSunHouseHelper.GetIntersection(outPt[curIndex], outPt[nextIndex], inPt[nextIndex], inPt[afterNextIndex]);
                    }
                    else if (curPoint.AnyBarJoinType == AnyBarJoinType.Straight45)
                    {
                        st4 = VirtualSunHouseHelper.GetIntersection(inPt[curIndex], inPt[nextIndex], outPt[nextIndex], outPt[afterNextIndex]);
                    }
                }
            }
            else if (Math.Abs((outPt[curIndex].y - outPt[nextIndex].y)) < 1E-05f)
            {
                if (!isStartArc)
                {
                    if (curPoint.AnyBarJoinType == AnyBarJoinType.StraightH)
                    {

                        st2 = VirtualSunHouseHelper.GetIntersection(inPt[curIndex], inPt[nextIndex], outPt[preIndex], outPt[curIndex]);
                    }
                    else if (curPoint.AnyBarJoinType == AnyBarJoinType.Straight45)
                    {
                        st1 = VirtualSunHouseHelper.GetIntersection(outPt[curIndex], outPt[nextIndex], inPt[preIndex], inPt[curIndex]);
                    }
                }
                if (!isEndArc)
                {
                    if (curPoint.AnyBarJoinType == AnyBarJoinType.StraightH)
                    {

                        st4 = VirtualSunHouseHelper.GetIntersection(inPt[curIndex], inPt[nextIndex], outPt[nextIndex], outPt[afterNextIndex]);
                    }
                    else if (curPoint.AnyBarJoinType == AnyBarJoinType.Straight45)
                    {
                        st3 = VirtualSunHouseHelper.GetIntersection(outPt[curIndex], outPt[nextIndex], inPt[nextIndex], inPt[afterNextIndex]);
                    }
                }
            }

            // Corner order matches ReCalVertices_Rectangle: outer start, outer end, inner end,
            // inner start, all relative to centerPt.
            vertices[0] = outLineVertices[0] = st1 - offset;
            vertices[1] = outLineVertices[1] = st3 - offset;
            vertices[2] = outLineVertices[2] = st4 - offset;
            vertices[3] = outLineVertices[3] = st2 - offset;
        }
        #endregion
    }
}
