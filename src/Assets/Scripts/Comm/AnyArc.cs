/*
 * Splits an arched pane into radial mullion bars and builds its glass mesh. The constructor stores
 * the bars, hole outline points and path groups. MinBar, MaxBar, PartCount and IsSecondArc must be
 * set before Cal. For the first arc, Cal divides the arch's centre line into equal angles. It then
 * builds one AnyMullionBar per ray from the top of MinBar to a division point, clipped at the
 * arch's inner edge circle. Three parts give two bars and four parts give three. CalGlass then
 * triangulates the flattened outline, as one face in 2D or two opposite faces in 3D. ReCal reruns
 * Cal and then each bar's ReCal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MathNet.Numerics.LinearAlgebra;
using UnityEngine;


namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 两条直线和夹层玻璃
    /// </summary>
    public class AnyArc : GALSARENDrawBase
    {

        /// <summary>
        /// Glass plane depth. In 3D the faces sit at zPos ± halfZLength, that is -0.0199 and
        /// 0.0201.
        /// </summary>
        private double zPos = 0.0001;

        double halfZLength = 0.02;


        /// <summary>
        /// The path groups are flattened here and flattened again by CalGlass, so later edits to
        /// the groups are picked up.
        /// </summary>
        public AnyArc(List<BarBase> _barGroup, List<Vector2d> _ptGroup, List<List<Vector2d>> _ptPathGroup, double _mullionWidthM, FrameBase _frm)
        {
            this.barWidth = _mullionWidthM;

            this.ownFrame = _frm;

            this.anyMullionBarList = new List<AnyMullionBar>();

            barList = _barGroup;
            ptList = _ptGroup;
            ptPathListGroup = _ptPathGroup;

            ptTotalPathList = new List<Vector2d>();

            ptPathListGroup.ForEach(item =>
            {
                item.ForEach(x =>
                {
                    ptTotalPathList.Add(x);
                });
            });
        }



        private bool isSecondArc;



        private int partCount;



        private BarBase minBar;


        private BarBase maxBar;

        /// <summary>
        /// Mullion width: the distance between a bar's centre line and its offset edge line.
        /// </summary>
        private double barWidth;



        /// <summary>
        /// Filled by Cal and recalculated entry by entry in ReCal.
        /// </summary>
        private List<AnyMullionBar> anyMullionBarList;




        protected List<BarBase> barList;
        /// <summary>
        /// ptList gives the glass centre; ptPathListGroup, flattened into ptTotalPathList, gives
        /// the glass outline.
        /// </summary>
        protected List<Vector2d> ptList;
        protected List<List<Vector2d>> ptPathListGroup;
        protected List<Vector2d> ptTotalPathList;


        /// <summary>
        /// 是否是弓形中的第二个弓
        /// </summary>
        public bool IsSecondArc
        {
            get { return isSecondArc; }
            set { isSecondArc = value; }
        }

        /// <summary>
        /// 分割的数量
        /// </summary>
        public int PartCount
        {
            get { return partCount; }
            set { partCount = value; }
        }

        /// <summary>
        /// 内弧槽口
        /// </summary>
        public BarBase MinBar
        {
            get { return minBar; }
            set { minBar = value; }
        }

        /// <summary>
        /// 外弧槽口
        /// </summary>
        public BarBase MaxBar
        {
            get { return maxBar; }
            set { maxBar = value; }
        }


        public List<AnyMullionBar> AnyMullionBarList
        {
            get { return anyMullionBarList; }
            set { anyMullionBarList = value; }
        }

        public override Vector3d DrawCenterPt3
        {
            get
            {
                // centerPt is set in CalGlass, so this is meaningful only after Cal.
                return new Vector3d(centerPt.x, centerPt.y, zPos);
            }
        }

        public override void Cal()
        {

            // Bars are built only for the first arc; the second arc still gets its glass from
            // CalGlass.
            if (!isSecondArc)
            {
                // The bars are built anew; each takes over the scene object of the bar it
                // replaces, so the drawn bars follow the recalculation.
                List<AnyMullionBar> oldBars = new List<AnyMullionBar>(this.AnyMullionBarList);
                this.AnyMullionBarList.Clear();

                // startPt is the midpoint of MinBar's top edge. Example: MinBar from (0,1) to
                // (2,1), width 0.06, gives (1,1.03).
                Vector2d rectCenter = 0.5 * (this.minBar.P1M + this.minBar.P2M);

                // 构建左右俩边的线棒
                Vector2d startPt = rectCenter + new Vector2d(0, this.minBar.BarWidthM * 0.5);


                Vector2d arcCenter = this.maxBar.ArcCenterPtWorld;

                // rx is the radius of the arch bar's centre line, where the division points lie.
                // rc is the inner edge radius, where the bars are clipped. Example: OutRadiusM 1
                // and width 0.06 give rx 0.97 and rc 0.94.
                double rx = this.maxBar.OutRadiusM - this.maxBar.BarWidthM * 0.5;

                double rc = this.maxBar.OutRadiusM - this.maxBar.BarWidthM;


                // Returns partCount-1 interior points, without the arch ends, from MaxBar.P1M
                // toward MaxBar.P2M.
                List<Vector2d> allPt = GetArcPartPt(arcCenter, rx, maxBar.P1M, maxBar.P2M, partCount);

                // Three parts: both bars start at the same startPt and fan out to allPt[0] and
                // allPt[1].
                if (partCount == 3)
                {
                    Vector2d minpt1;
                    Vector2 minpt4;

                    // A horizontal line at the top of MinBar, spanning x from -100 to 100; each
                    // bar's offset edge is cut against it.
                    Vector2 minHoriPt0 = new Vector2(-100f, (float)startPt.y), minHoriPt1 = new Vector2(100f, (float)startPt.y);

                    Vector2 arcLinePt3 = Vector2.zero, arcLinePt4 = Vector2.zero;


                    Vector2d minPt1 = startPt, minPt2 = allPt[0];

                    // The two calls give points near each end of the edge line derived from the
                    // centre line and barWidth. The bar's other side is the centre line itself.
                    var line1Up = VirtualCCHelper.GetLineUpPt((Vector2)minPt1, (Vector2)minPt2, (Vector2)minPt1, (float)barWidth);
                    var line1Down = VirtualCCHelper.GetLineUpPt((Vector2)minPt1, (Vector2)minPt2, (Vector2)minPt2, (float)barWidth);



                    minpt1 = (Vector2d)VirtualCCHelper.GetIntersection(line1Up, line1Down, minHoriPt0, minHoriPt1);
                    VirtualCCHelper.StraightLineInterCircle(line1Up, line1Down, (Vector2)arcCenter, rc * rc, ref arcLinePt3, ref arcLinePt4);

                    // The line meets the circle twice; the hit nearer the division point is the
                    // top end under the arch.
                    minpt4 = Vector2d.Distance(minPt2, (Vector2d)arcLinePt3) < Vector2d.Distance(minPt2, (Vector2d)arcLinePt4) ? arcLinePt3 : arcLinePt4;


                    arcLinePt3 = Vector2.zero;
                    arcLinePt4 = Vector2.zero;

                    // The centre line is clipped to the inner circle too, so allPt[0] is replaced
                    // by the point where that side meets the arch.
                    VirtualCCHelper.StraightLineInterCircle((Vector2)minPt1, (Vector2)minPt2, (Vector2)arcCenter, rc * rc, ref arcLinePt3, ref arcLinePt4);

                    minPt2 = (Vector2d)(Vector2d.Distance(minPt2, (Vector2d)arcLinePt3) < Vector2d.Distance(minPt2, (Vector2d)arcLinePt4) ? arcLinePt3 : arcLinePt4);


                    // The points go around the bar outline: centre bottom, edge bottom, edge top,
                    // centre top.
                    AnyMullionBarPara barPara1 = new AnyMullionBarPara(this.ownFrame, this.minBar, this.maxBar)
                    {
                        Pt0 = minPt1,
                        Pt1 = minpt1,
                        Pt2 = (Vector2d)minpt4,
                        Pt3 = minPt2
                    };

                    AnyMullionBar tempBar1 = new AnyMullionBar(barPara1);
                    tempBar1.Cal();

                    Vector2d maxPt1 = startPt, maxPt2 = allPt[1];

                    // Uses GetLineDownPt, the other helper from the first bar's, to get this bar's
                    // offset edge.
                    var line3Up = VirtualCCHelper.GetLineDownPt((Vector2)maxPt1, (Vector2)maxPt2, (Vector2)maxPt1, (float)barWidth);
                    var line3Down = VirtualCCHelper.GetLineDownPt((Vector2)maxPt1, (Vector2)maxPt2, (Vector2)maxPt2, (float)barWidth);

                    Vector2d maxpt2 = (Vector2d)VirtualCCHelper.GetIntersection(line3Up, line3Down, minHoriPt0, minHoriPt1);
                    arcLinePt3 = Vector2.zero;
                    arcLinePt4 = Vector2.zero;
                    VirtualCCHelper.StraightLineInterCircle(line3Up, line3Down, (Vector2)arcCenter, rc * rc, ref arcLinePt3, ref arcLinePt4);
                    Vector2 maxpt3 = Vector2d.Distance(maxPt2, (Vector2d)arcLinePt3) < Vector2d.Distance(maxPt2, (Vector2d)arcLinePt4) ? arcLinePt3 : arcLinePt4;


                    arcLinePt3 = Vector2.zero;
                    arcLinePt4 = Vector2.zero;
                    VirtualCCHelper.StraightLineInterCircle((Vector2)maxPt1, (Vector2)maxPt2, (Vector2)arcCenter, rc * rc, ref arcLinePt3, ref arcLinePt4);
                    maxPt2 = (Vector2d)(Vector2d.Distance(maxPt2, (Vector2d)arcLinePt3) < Vector2d.Distance(maxPt2, (Vector2d)arcLinePt4) ? arcLinePt3 : arcLinePt4);

                    // Listed as edge bottom, centre bottom, centre top, edge top, again going
                    // around the bar outline.
                    AnyMullionBarPara barPara3 = new AnyMullionBarPara(this.ownFrame, this.minBar, this.maxBar)
                    {
                        Pt0 = maxpt2,
                        Pt1 = maxPt1,
                        Pt2 = maxPt2,
                        Pt3 = (Vector2d)maxpt3
                    };

                    AnyMullionBar tempBar3 = new AnyMullionBar(barPara3);
                    tempBar3.Cal();

                    // Both bars are added only after both are calculated.
                    this.AnyMullionBarList.Add(tempBar1);
                    this.AnyMullionBarList.Add(tempBar3);


                }

                else if (partCount == 4)
                {
                    // Four parts: the left bar starts half a bar width left of startPt. Example:
                    // startPt.x 1 and barWidth 0.06 give 0.97.
                    Vector2d minPt1 = startPt + new Vector2d(-0.5 * barWidth, 0), minPt2 = allPt[0];
                    Vector2d minpt1;
                    Vector2 minpt4;

                    var line1Up = VirtualCCHelper.GetLineUpPt((Vector2)minPt1, (Vector2)minPt2, (Vector2)minPt1, (float)barWidth);
                    var line1Down = VirtualCCHelper.GetLineUpPt((Vector2)minPt1, (Vector2)minPt2, (Vector2)minPt2, (float)barWidth);

                    // minPt1.y equals startPt.y, so this is the same bottom line as in the
                    // three-part case.
                    Vector2 minHoriPt0 = new Vector2(-100f, (float)minPt1.y), minHoriPt1 = new Vector2(100f, (float)minPt1.y);

                    minpt1 = (Vector2d)VirtualCCHelper.GetIntersection(line1Up, line1Down, minHoriPt0, minHoriPt1);
                    Vector2 arcLinePt3 = Vector2.zero, arcLinePt4 = Vector2.zero;
                    VirtualCCHelper.StraightLineInterCircle(line1Up, line1Down, (Vector2)arcCenter, rc * rc, ref arcLinePt3, ref arcLinePt4);

                    minpt4 = Vector2d.Distance(minPt2, (Vector2d)arcLinePt3) < Vector2d.Distance(minPt2, (Vector2d)arcLinePt4) ? arcLinePt3 : arcLinePt4;


                    arcLinePt3 = Vector2.zero;
                    arcLinePt4 = Vector2.zero;
                    VirtualCCHelper.StraightLineInterCircle((Vector2)minPt1, (Vector2)minPt2, (Vector2)arcCenter, rc * rc, ref arcLinePt3, ref arcLinePt4);
                    minPt2 = (Vector2d)(Vector2d.Distance(minPt2, (Vector2d)arcLinePt3) < Vector2d.Distance(minPt2, (Vector2d)arcLinePt4) ? arcLinePt3 : arcLinePt4);



                    AnyMullionBarPara barPara1 = new AnyMullionBarPara(this.ownFrame, this.minBar, this.maxBar)
                    {
                        Pt0 = minPt1,
                        Pt1 = minpt1,
                        Pt2 = (Vector2d)minpt4,
                        Pt3 = minPt2          
                    };

                    AnyMullionBar tempBar1 = new AnyMullionBar(barPara1);
                    tempBar1.Cal();


                    //第二根框
                    Vector2d startPt2 = startPt + new Vector2d(0.5 * barWidth, 0);
                    // The right bar aims at allPt[2] from half a bar width right of startPt (1.03
                    // in the example). The target is later replaced by its clip on the inner
                    // circle.
                    Vector2d outerArcCenter2 = allPt[2];
                    Vector2d innerArcCenter2, mainStartPt2;

                    var line4Up = VirtualCCHelper.GetLineDownPt((Vector2)startPt2, (Vector2)outerArcCenter2, (Vector2)startPt2, (float)barWidth);
                    var line4Down = VirtualCCHelper.GetLineDownPt((Vector2)startPt2, (Vector2)outerArcCenter2, (Vector2)outerArcCenter2, (float)barWidth);

                    Vector2d aa4Pt1 = (Vector2d)VirtualCCHelper.GetIntersection(line4Up, line4Down, minHoriPt0, minHoriPt1);

                    Vector2 aa4Pt2 = Vector2.zero, aa4Pt3 = Vector2.zero;

                    VirtualCCHelper.StraightLineInterCircle(line4Up, line4Down, (Vector2)arcCenter, rc * rc, ref aa4Pt2, ref aa4Pt3);

                    Vector2 aa4Pt4 = Vector2d.Distance(outerArcCenter2, (Vector2d)aa4Pt2) < Vector2d.Distance(outerArcCenter2, (Vector2d)aa4Pt3) ? aa4Pt2 : aa4Pt3;


                    aa4Pt2 = Vector2.zero;
                    aa4Pt3 = Vector2.zero;
                    VirtualCCHelper.StraightLineInterCircle((Vector2)startPt2, (Vector2)outerArcCenter2, (Vector2)arcCenter, rc * rc, ref aa4Pt2, ref aa4Pt3);

                    // The clipped top is also used below to choose the upper hits for the middle
                    // bar.
                    outerArcCenter2 = (Vector2d)(Vector2d.Distance(outerArcCenter2, (Vector2d)aa4Pt2) < Vector2d.Distance(outerArcCenter2, (Vector2d)aa4Pt3) ? aa4Pt2 : aa4Pt3);


                    AnyMullionBarPara barPara2 = new AnyMullionBarPara(this.ownFrame, this.minBar, this.maxBar)
                    {
                        Pt0 = aa4Pt1,
                        Pt1 = startPt2,
                        Pt2 = outerArcCenter2,
                        Pt3 = (Vector2d)aa4Pt4
                    };

                    AnyMullionBar tempBar2 = new AnyMullionBar(barPara2);
                    tempBar2.Cal();



                    // 第三根框

                    innerArcCenter2 = startPt + new Vector2d(0.5 * barWidth, 0);
                    mainStartPt2 = startPt + new Vector2d(-0.5 * barWidth, 0);

                    Vector2 bbc1 = Vector2.zero, bbc2 = Vector2.zero;

                    // The middle bar is a vertical strip between x = startPt.x ± barWidth/2. Each
                    // vertical line is cut with the inner circle, keeping the hit nearer the right
                    // bar's top.
                    VirtualCCHelper.StraightLineInterCircle(new Vector2((float)mainStartPt2.x, -100f), new Vector2((float)mainStartPt2.x, 100f), (Vector2)arcCenter, (float)rc * rc, ref bbc1, ref bbc2);

                    Vector2 bbb2 = Vector2d.Distance(outerArcCenter2, (Vector2d)bbc1) < Vector2d.Distance(outerArcCenter2, (Vector2d)bbc2) ? bbc1 : bbc2;

                    bbc1 = Vector2.zero;
                    bbc2 = Vector2.zero;

                    VirtualCCHelper.StraightLineInterCircle(new Vector2((float)innerArcCenter2.x, -100f), new Vector2((float)innerArcCenter2.x, 100f), (Vector2)arcCenter, (float)rc * rc, ref bbc1, ref bbc2);

                    Vector2 bbb1 = Vector2d.Distance(outerArcCenter2, (Vector2d)bbc1) < Vector2d.Distance(outerArcCenter2, (Vector2d)bbc2) ? bbc1 : bbc2;


                    // Corners: bottom right, bottom left, top left, top right.
                    AnyMullionBarPara barPara3 = new AnyMullionBarPara(this.ownFrame, this.minBar, this.maxBar)
                    {
                        Pt0 = innerArcCenter2,
                        Pt1 = mainStartPt2,
                        Pt2 = (Vector2d)bbb2,
                        Pt3 = (Vector2d)bbb1
                    };

                    AnyMullionBar tempBar3 = new AnyMullionBar(barPara3);
                    tempBar3.Cal();

                    // List order is left, right, middle. Part counts other than 3 or 4 add no
                    // bars.
                    this.AnyMullionBarList.Add(tempBar1);
                    this.AnyMullionBarList.Add(tempBar2);
                    this.AnyMullionBarList.Add(tempBar3);



                }

                for (int i = 0; i < oldBars.Count && i < this.AnyMullionBarList.Count; i++)
                {
                    this.AnyMullionBarList[i].AttachObject = oldBars[i].AttachObject;
                }
            }
            else
            {

            }

            // Glass is always rebuilt, for either arc and any part count.
            CalGlass();
        }


        private void CalGlass()
        {
            // Cleared first so that the re-flattened groups do not duplicate points.
            ptTotalPathList.Clear();

            ptPathListGroup.ForEach(item =>
            {
                item.ForEach(x =>
                {
                    ptTotalPathList.Add(x);
                });
            });
            List<Vector2d> listPt = ptTotalPathList;
            // The centre comes from the hole outline, while the vertices come from the path
            // points.
            centerPt = VirtualSunHouseHelper.GetHoleCenter(this.ptList);

            List<Vector3d> list = VirtualSunHouseHelper.TransVectorList2To3(listPt, centerPt);

            vertices = list.ToArray();

            normals = new Vector3d[list.Count];

            // A single face, so every normal points along -z.
            for (int i = 0; i < normals.Length; i++)
            {
                normals[i] = new Vector3d(0, 0, -1);
            }


            uvs = new Vector2d[list.Count];

            List<Vector3d> allVertices = vertices.ToList();
            List<int> allIndex = new List<int>();
            List<Vector2d> allUvs = new List<Vector2d>();

            // Vertices are indexed in outline order for the triangulator. The uvs reuse plane x
            // and y, so the texture maps straight onto the pane.
            for (int i = 0; i < vertices.Length; i++)
            {
                allIndex.Add(i);
                allUvs.Add(new Vector2d(vertices[i].x, vertices[i].y));
            }

            uvs = allUvs.ToArray();

            triangles = CCMathHelper.WidelyTriangleIndex(allVertices, allIndex).ToArray();

            // 3D mode: a first copy at zPos - halfZLength with back normals, and a reversed copy
            // at zPos + halfZLength with forward normals. Reversing the outline makes its
            // triangles wind the opposite way, so each face points outward.
            if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {

                Vector3d[] newVertices = (Vector3d[])this.vertices.Clone();
                int[] newTriangles = (int[])this.triangles.Clone();


                Vector3d[] tmpNormals = new Vector3d[newVertices.Length];
                Vector2d[] tmpuvs = new Vector2d[newVertices.Length];
                for (int i = 0; i < newVertices.Length; i++)
                {
                    tmpuvs[i] = new Vector2d(newVertices[i].x, newVertices[i].y);
                    tmpNormals[i] = Vector3d.back;
                    newVertices[i] = new Vector3d(newVertices[i].x, newVertices[i].y, this.zPos - halfZLength);
                }

                List<Vector3d> tmp2Vertices = new List<Vector3d>(vertices);
                tmp2Vertices.Reverse();
                Vector3d[] tmp2NewVertices = tmp2Vertices.ToArray();
                List<int> tmp3 = new List<int>();
                for (int i = 0; i < tmp2NewVertices.Length; i++)
                {
                    tmp3.Add(i);
                }

                uvs = allUvs.ToArray();
                int[] tmp4NewTriangeles = CCMathHelper.WidelyTriangleIndex(tmp2NewVertices.ToList(), tmp3).ToArray();

                // The second face is appended after the first, so its indices shift by the first
                // copy's count. Example: 10 points give indices 10–19.
                int size = newVertices.Length;
                for (int i = 0; i < tmp4NewTriangeles.Length; i++)
                {
                    tmp4NewTriangeles[i] = tmp4NewTriangeles[i] + size;
                }


                Vector3d[] tmp3NewNormals = new Vector3d[tmp2NewVertices.Length];
                Vector2d[] tmp3uvsNew = new Vector2d[tmp2NewVertices.Length];
                for (int i = 0; i < tmp2NewVertices.Length; i++)
                {
                    tmp3uvsNew[i] = new Vector2d(tmp2NewVertices[i].x, tmp2NewVertices[i].y);
                    tmp3NewNormals[i] = Vector3d.forward;
                    tmp2NewVertices[i] = new Vector3d(tmp2NewVertices[i].x, tmp2NewVertices[i].y, this.zPos + halfZLength);
                }



                // Every array now holds the first face followed by the second, twice the 2D count.
                vertices = newVertices.Concat(tmp2NewVertices).ToArray();
                triangles = newTriangles.Concat(tmp4NewTriangeles).ToArray();
                normals = tmpNormals.Concat(tmp3NewNormals).ToArray();
                uvs = tmpuvs.Concat(tmp3uvsNew).ToArray();
            }
        }

        /// <summary>
        /// The bars are recalculated after Cal so they use the newly built bar data.
        /// </summary>
        public override void ReCal()
        {
            Cal();
            this.AnyMullionBarList.ForEach(item =>
            {
                item.ReCal();
            });
        }





        /// <summary>
        /// Get the middle parting point
        /// </summary>
        private List<Vector2d> GetArcPartPt(Vector2d arcCenter, double radius, Vector2d startPt, Vector2d endPt, int count, bool bContinesSide = false)
        {
            // The arc is divided from startPt's angle in equal steps toward endPt. endVector comes
            // from startPt and startVector from endPt, so startAngle belongs to startPt.
            List<Vector2d> returnList = new List<Vector2d>();

            int temcount = count;

            Vector2 start = new Vector2(1, 0);

            Vector2 endVector = (Vector2)(startPt - arcCenter);
            Vector2 startVector = (Vector2)(endPt - arcCenter);

            float startAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(start, endVector));
            float endAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(start, startVector));

            // Example: startPt at 180° and endPt at 0° with count 3 gives a span of 180 and a step
            // of 60, so points at 120° and 60°.
            float anlge = Mathf.Abs(startAngle - endAngle);

            float partAngle = anlge / temcount;

            for (int i = 1; i < temcount; i++)
            {
                // The angle decreases from startAngle, and each point is placed on the circle of
                // the given radius around arcCenter.
                double angle = VirtualSunHouseHelper.ConvertDegreesToRadians(startAngle - i * partAngle);

                var pt = new Vector2d(radius * Math.Cos(angle), radius * Math.Sin(angle));
                returnList.Add(pt + arcCenter);
            }

            // With bContinesSide the two ends are added, giving count+1 points; the default gives
            // count-1.
            if (bContinesSide)
            {
                returnList.Insert(0, startPt);
                returnList.Add(endPt);
            }

            return returnList;
        }
    }
}
