/*
 * Builds the mesh data for one straight frame member from its end points P1M and P2M, a width and
 * a BarPosition that selects the shape rule. A constructor or UpdateBar stores the inputs.
 * CalVertices then fills local vertices, triangle indices, UVs and normals, as a flat quad in 2D
 * mode or a six-face box in 3D mode, depending on VirtualCCHelper.GALSARENShowMode. ReCal pushes
 * that data into the attached Unity mesh and then resizes and recalculates the neighbouring
 * members held in UpList, DownList, LeftList and RightList. Vertices are relative to CenterPtM,
 * and for the free-form positions that centre is cached by the vertex routines themselves, so it
 * is only meaningful after CalVertices has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Interface;
using Assets.Scripts.Managers;
using Assets.Scripts.Models;
using DG.Tweening;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 矩形
    /// </summary>
    public class Bar : CCBase
    {
        /// <summary>
        /// 四边形类型
        /// </summary>
        public QuaDrangleBarJoinType _quaDrangleBarJoinType = QuaDrangleBarJoinType.StraightInclined;


        public BarType _barType;

        /// <summary>
        /// Members attached to each side of this bar. In ReCal a horizontal bar uses DownList and
        /// UpList and a vertical bar uses LeftList and RightList: it moves each member's touching
        /// edge onto its own edge and recalculates the member. InitAttactBar replaces all four with
        /// new empty lists.
        /// </summary>
        public List<CCBase> UpList;
        public List<CCBase> DownList;
        public List<CCBase> LeftList;
        public List<CCBase> RightList;

        /// <summary>
        /// Local vertex positions relative to CenterPtM. The 2D pass produces four entries, or five
        /// for FrameTF. The 3D pass produces twenty-four entries, four for each of six faces, or
        /// thirty for FrameTF. The free-form routines replace the array with a copy of their point
        /// list.
        /// </summary>
        protected Vector3[] _vertices;
        /// <summary>
        /// Allocated with the vertex count by CalVertices2D and CalVertices3D but not filled in
        /// this class; ReCal gives SelfManager the Vertices array instead.
        /// </summary>
        public Vector3[] _vertices4World;
        /// <summary>
        /// Copy of _vertices written through a Vector4 with w = 0. The element type is Vector3, so
        /// Unity's implicit conversion keeps only x, y and z.
        /// </summary>
        public Vector3[] _vertices4;
        /// <summary>
        /// Index triples into _vertices. The 2D quad uses {0,1,2,3,2,1}, i.e. triangles 0-1-2 and
        /// 3-2-1 sharing the 1-2 diagonal, so vertices 0 and 3 must be opposite corners in every
        /// layout.
        /// </summary>
        protected int[] _triangles;
        /// <summary>
        /// In most branches v is a distance in metres along the bar measured from one corner. A
        /// repeating texture therefore tiles once per metre of bar rather than stretching.
        /// </summary>
        protected Vector2[] _uvs;
        protected Vector3[] _normals;

        /// <summary>
        /// Snapshot of the 2D vertices taken at the end of CalVertices2D. CalVertices3D does not
        /// write it, so after a 3D pass it still holds the last 2D result, or null if no 2D pass
        /// has run.
        /// </summary>
        private Vector3[] verticesDFX;

        /// <summary>
        /// Cross-section width in metres. It sets the half-width corner offsets, the mitre depth of
        /// Cut45 ends and the distance by which sloped edges are shifted.
        /// </summary>
        protected float _barWidthM;
        /// <summary>
        /// Drives the vertex routine, the UV layout, the length rule in GetBarlenghtM and the
        /// results of IsVertical and IsHorizontal.
        /// </summary>
        public BarPosition _barPosition;

        /// <summary>
        /// Cut90 gives square ends. In the Left, Right, Top and Bottom routines, Cut45 and any
        /// other value pull one long edge in by one width at each end to form mitres. Horizental
        /// and Vertical collapse to zero-size geometry for anything but Cut90.
        /// </summary>
        public BarCutType _barCutType;
        /// <summary>
        /// Read only by GetAlignPM. InitAlign overwrites it for Left, Right, Top and Bottom, and
        /// the free-form constructor takes it as an argument.
        /// </summary>
        public BarAlign _barAlign;

        /// <summary>
        /// Slope of the top end in degrees. Magnitudes below VirtualCCHelper.FloatEpsilon count as
        /// flat. The StraightLowCut branches further split on the open ranges (0,180) and (-180,0),
        /// so values outside both ranges move no corner there.
        /// </summary>
        public float _topslope;
        /// <summary>
        /// Picks the slope rule. FrameNormal applies _quaDrangleBarJoinType. FrameCA runs the slope
        /// line through the outer top corner. FrameCAS (Top only) builds the bar under the P1M-P2M
        /// line. Null and FrameCASAny match none of the branches that test this field.
        /// </summary>
        private TopslopeArea topslopeArea;

        /// <summary>
        /// Centre that CenterPtM returns for FrameCASAny. The FrameCASAny routines write it before
        /// they subtract the centre from the corners, and it stays zero until then.
        /// </summary>
        private Vector2 centerPtAny;
        /// <summary>
        /// Centre that CenterPtM and PosOffset2M return for AnyHorizental, AnyVertical and Any. The
        /// routines set it from the mean of the listed points, except CalVerticesAnyValue3D, which
        /// uses GetLineUpPt.
        /// </summary>
        private Vector2 centerPtAnyHV;

        /// <summary>
        /// Depth of the 3D box in metres. Corners sit at zPos minus and plus half of it, so the
        /// default 0.1 puts the back plane at zPos - 0.05 and the front plane at zPos + 0.05.
        /// </summary>
        protected float zLength = 0.1f;

        /// <summary>
        /// Profile长度
        /// </summary>
        protected float profileLengthLeft;

        /// <summary>
        /// Profile长度
        /// </summary>
        protected float profileLengthRight;

        /// <summary>
        /// Signed differences between the two long edges at the ends. The 2D routines and the
        /// FrameCASAny, AnyHorizental, AnyVertical, Any and FrameTF 3D routines write them. The
        /// other 3D routines leave the previous values in place.
        /// </summary>
        protected float topOffset;
        protected float bottomOffset;

        /// <summary>
        /// Depth used by PosOffset3M when ReCal positions the object; it does not enter the vertex
        /// coordinates.
        /// </summary>
        public float z2DPos = 0f;

        /// <summary>
        /// 任意外部框架(立柱)桢-Cutshapetype-Any
        /// </summary>
        private List<Vector3> AnyFrameCASVertices;

        /// <summary>
        /// 任意非水平垂直玻璃协同房子
        /// </summary>
        public List<Vector3> AnyVertices;

        /// <summary>
        /// Caller-supplied corner list for AnyHorizental and AnyVertical, held by reference. The
        /// routines average all entries to get the centre and read indices 0-3 as corners.
        /// UpdateBar(Vector2, Vector2, List) can replace it.
        /// </summary>
        public List<Vector3> AnyHVVertices;

        /// <summary>
        /// Depth centre of the 3D box that every 3D corner is offset from. It is not assigned in
        /// this class, so it keeps the C# default 0 unless a derived class sets it.
        /// </summary>
        protected float zPos;

        /// <summary>
        /// Leaves every field at its default: the side lists and vertex arrays are null and no
        /// geometry exists. InitAttactBar and CalVertices must run before ReCal or the vertex
        /// accessors are used.
        /// </summary>
        public Bar()
        {
        }

        /// <summary>
        /// 构造Bar对象
        /// </summary>
        /// <param name="barPosition">静态枚举-Bar位置</param>
        /// <param name="barCutType">静态枚举-Bar切割方式</param>
        /// <param name="_p1">起点</param>
        /// <param name="_p2">终点</param>
        /// <param name="barWidthM">宽度</param>
        public Bar(BarPosition barPosition, BarCutType barCutType, Vector2 _p1, Vector2 _p2, float barWidthM)
        {
            // A five-argument call with these types binds here rather than to the slope
            // constructor, because C# prefers a candidate that needs no default parameters. That
            // keeps the slope at 0 and topslopeArea at Null, so no slope correction runs.
            TypeName = "Bar";
            _topslope = 0;
            topslopeArea = TopslopeArea.Null;

            P1M = _p1;
            P2M = _p2;

            _barPosition = barPosition;
            _barCutType = barCutType;
            _barWidthM = barWidthM;

            // The order matters. InitAttactBar creates the side lists, InitAlign derives _barAlign
            // from the position, and CalVertices comes last because it reads the ends, width, cut
            // type, slope and area set above.
            InitAttactBar();
            InitAlign();
            CalVertices();
        }

        /// <summary>
        /// 构造Bar对象-自定义多段线-倾斜
        /// </summary>
        /// <param name="barPosition">静态枚举-Bar位置-FrameCASAny</param>
        /// <param name="_p1">起点</param>
        /// <param name="_p2">终点</param>
        /// <param name="_anyVertices">自定义顶点</param>
        /// <param name="barWidthM">宽度</param>
        public Bar(BarPosition barPosition, Vector2 _p1, Vector2 _p2,
            float barWidthM, List<Vector3> _anyVertices)
        {
            // Only FrameCASAny is accepted. Any other position logs an error and returns before
            // InitAttactBar, leaving the side lists and vertex arrays null.
            if (barPosition != BarPosition.FrameCASAny)
            {
                Debug.LogError("barPosition error");
                return;
            }

            TypeName = "Bar";
            // The slope is taken from AngleBetween of +x and P2M - P1M. The FrameCASAny vertex
            // routines do not read it; their shape comes entirely from the supplied corners.
            _topslope = VirtualCCHelper.AngleBetween(Vector2.right, _p2 - _p1);
            topslopeArea = TopslopeArea.FrameCASAny;
            // The list is kept by reference. CalVertices copies it into _vertices, so changes made
            // to the list later only appear after the next CalVertices.
            AnyFrameCASVertices = _anyVertices;

            P1M = _p1;
            P2M = _p2;

            _barPosition = barPosition;
            // The cut type is fixed to Cut90, but the FrameCASAny routines never test it.
            _barCutType = BarCutType.Cut90;
            _barWidthM = barWidthM;

            InitAttactBar();
            InitAlign();
            CalVertices();
        }

        /// <summary>
        /// 构造Bar对象-自定义多段线-水平或者垂直
        /// </summary>
        /// <param name="barPosition">静态枚举-Bar位置-AnyHorizental或AnyVertical或Any</param>
        /// <param name="_p1">起点</param>
        /// <param name="_p2">终点</param>
        /// <param name="_anyVertices">自定义顶点</param>
        /// <param name="barWidthM">宽度</param>
        /// <param name="barAlign">静态枚举-Bar内嵌方式</param>
        public Bar(BarPosition barPosition, Vector2 _p1, Vector2 _p2, List<Vector3> _anyVertices, float barWidthM,
            BarAlign barAlign = BarAlign.Center)
        {
            // _barAlign comes from the argument, and InitAlign is not called in any branch, so the
            // alignment given here is the one that stays.
            _barAlign = barAlign;
            
            //水平水平
            if (barPosition == BarPosition.AnyHorizental || barPosition == BarPosition.AnyVertical)
            {
                TypeName = "Bar";
                AnyHVVertices = _anyVertices;

                P1M = _p1;
                P2M = _p2;

                _barPosition = barPosition;
                _barWidthM = barWidthM;

                InitAttactBar();
                CalVertices();
            }
            //任意非水平垂直
            else if (barPosition == BarPosition.Any)
            {
                TypeName = "Bar";
                AnyVertices = _anyVertices;

                P1M = _p1;
                P2M = _p2;

                _barPosition = barPosition;
                _barWidthM = barWidthM;

                InitAttactBar();
                CalVertices();
            }
            else if (barPosition == BarPosition.FrameTF)
            {
                TypeName = "Bar";
                AnyVertices = _anyVertices;

                P1M = _p1;
                P2M = _p2;

                _barPosition = barPosition;
                _barWidthM = barWidthM;

                InitAttactBar();
                CalVertices();
            }
            else
            {
                // Unsupported positions log and return before InitAttactBar, so the side lists and
                // geometry stay null.
                Debug.LogError("barPosition error");
                return;
            }
        }

        /// <summary>
        /// 构造Bar对象-倾角
        /// </summary>
        /// <param name="barPosition">静态枚举-Bar位置</param>
        /// <param name="barCutType">静态枚举-Bar切割方式</param>
        /// <param name="_p1">起点</param>
        /// <param name="_p2">终点</param>
        /// <param name="barWidthM">宽度</param>
        /// <param name="topslope">默认是0</param>
        /// <param name="_topslopeArea">静态枚举-倾角方式{FrameNormal,FrameCA,Null}</param>
        public Bar(BarPosition barPosition, BarCutType barCutType, Vector2 _p1, Vector2 _p2, float barWidthM,
            float topslope = 0, TopslopeArea _topslopeArea = TopslopeArea.FrameNormal)
        {
            // Used for sloped members. topslopeArea defaults to FrameNormal, which applies
            // _quaDrangleBarJoinType; that is StraightInclined unless changed later through
            // UpdateBar.
            TypeName = "Bar";
            topslopeArea = _topslopeArea;

            P1M = _p1;
            P2M = _p2;

            _barPosition = barPosition;
            _barCutType = barCutType;
            _barWidthM = barWidthM;
            _topslope = topslope;

            InitAttactBar();
            InitAlign();
            CalVertices();
        }

        /// <summary>
        /// 中心点(单位：米)
        /// </summary>
        public override Vector2 CenterPtM
        {
            // FrameCASAny and the free-form positions return a cached centre that only the vertex
            // routines write. Reading it before CalVertices therefore gives (0,0) for those
            // positions.
            get
            {
                if (_barPosition == BarPosition.FrameCASAny)
                {
                    return centerPtAny;
                }
                else if (_barPosition == BarPosition.AnyHorizental ||
                         _barPosition == BarPosition.AnyVertical || _barPosition == BarPosition.Any)
                {
                    return centerPtAnyHV;
                }
                else if (_barPosition == BarPosition.Top && Math.Abs(_topslope) > VirtualCCHelper.FloatEpsilon)
                {
                    var midPt = (P1M + P2M) * 0.5f;
                    var tmpLine = new Line(P1M, P2M);
                    var tmpPoint = new UnitPoint(midPt.x, midPt.y);
                    // The factor is a double because of the 0.5 literal, and the moved point's X
                    // and Y are doubles cast back to float on the next line.
                    var tmpPoint2 = tmpPoint.Move(tmpLine.Normal * (-1f) * _barWidthM * 0.5); //法线反方向运动
                    var midPt2 = new Vector2((float) tmpPoint2.X, (float) tmpPoint2.Y);
                    return midPt2;
                }

                // Plain midpoint for every other case; P1M (0,0) and P2M (2,0.06) give (1,0.03).
                return (P1M + P2M) * 0.5f;
            }
        }

        /// <summary>
        /// 中心点(单位：米)
        /// </summary>
        public Vector3 CenterPtM3
        {
            get
            {
                // z is always 0 here, whereas PosOffset3M uses z2DPos. For a sloped Top bar each
                // CenterPtM read builds a new Line and UnitPoint.
                return new Vector3(CenterPtM.x, CenterPtM.y, 0);
            }
        }

        /// <summary>
        /// For a Vertical bar with a slope of either sign, x is P1M.x plus half the width. y is the
        /// midpoint of local vertices 0 and 1 (the left edge), raised by CenterPtM.y, so it follows
        /// the left profile after the slope moved vertex 1. Every other case returns CenterPtM3. It
        /// reads _vertices, so CalVertices must have run.
        /// </summary>
        public Vector3 ProfileCenterPtM3
        {
            get
            {
                if (_barPosition == BarPosition.Vertical)
                {
                    if (_topslope > VirtualCCHelper.FloatEpsilon)
                    {
                        return new Vector3(P1M.x + 0.5f * _barWidthM, 0.5f * (_vertices[0].y + _vertices[1].y) + CenterPtM.y,
                            0);
                    }
                else if (_topslope < -VirtualCCHelper.FloatEpsilon)
                    {
                        return new Vector3(P1M.x + 0.5f * _barWidthM, 0.5f * (_vertices[0].y + _vertices[1].y) + CenterPtM.y,
                            0);
                    }
                }

                return CenterPtM3;
            }
        }

        /// <summary>
        /// 长度(单位：米)
        /// </summary>
        public float LengthM
        {
            // LengthM, LengthMM, HalfLengthM and HalfLengthMM all go through GetBarlenghtM, so
            // they share its zero result for Any and FrameTF bars.
            get { return GetBarlenghtM(); }
        }

        /// <summary>
        /// 长度(单位：毫米)
        /// </summary>
        public float LengthMM
        {
            get { return GetBarlenghtM() * 1000; }
        }

        /// <summary>
        /// 半长度(单位：米)
        /// </summary>
        public float HalfLengthM
        {
            get { return GetBarlenghtM() * 0.5f; }
        }

        /// <summary>
        /// 半长度(单位：毫米)
        /// </summary>
        public float HalfLengthMM
        {
            get { return GetBarlenghtM() * 1000 * 0.5f; }
        }

        /// <summary>
        /// These accessors return the live arrays, not copies, so a caller writing into them
        /// changes the data ReCal puts into the mesh.
        /// </summary>
        public Vector3[] Vertices
        {
            get { return _vertices; }
        }
        
        public Vector3[] Vertices4World
        {
            get { return _vertices4World; }
        }

        public Vector3[] Vertices4
        {
            get { return _vertices4; }
        }
        
        public int[] Triangles
        {
            get { return _triangles; }
        }

        public Vector2[] UVS
        {
            get { return _uvs; }
        }

        public Vector3[] Normals
        {
            get { return _normals; }
        }

        /// <summary>
        /// Signed x and y extents of the P1M-P2M box; they are negative when P2M lies left of or
        /// below P1M.
        /// </summary>
        public float WidthM
        {
            get { return P2M.x - P1M.x; }
        }

        public float HeightM
        {
            get { return P2M.y - P1M.y; }
        }

        /// <summary>
        /// Length along the bar in metres. Vertical-family bars use P2M.y - P1M.y and horizontal
        /// ones P2M.x - P1M.x, so P2M must be the upper or right end for a positive result. Only
        /// FrameCASAny and sloped Top bars use the true distance: P1M (0,0) and P2M (2,0.5) give
        /// about 2.06 for a sloped Top bar and 2 for a Bottom bar.
        /// </summary>
        public float GetBarlenghtM()
        {
            if (_barPosition == BarPosition.FrameCASAny)
            {
                return Vector2.Distance(P1M, P2M);
            }
            else if (IsVertical())
            {
                return P2M.y - P1M.y;
            }
            else if (IsHorizontal())
            {
                // A sloped Bottom, Horizental or AnyHorizental bar still reports only its x
                // extent; only Top switches to the slanted distance.
                if (Math.Abs(_topslope) <= VirtualCCHelper.FloatEpsilon)
                {
                    return P2M.x - P1M.x;
                }
                else
                {
                    if (_barPosition == BarPosition.Top)
                    {
                        return Vector2.Distance(P1M, P2M);
                    }
                    else
                    {
                        return P2M.x - P1M.x;
                    }
                }
            }

            // Any, FrameTF and any position outside both families reach here and get 0. Among
            // other things, this 0 feeds the half length used by the UV fallback.
            return 0;
        }

        /// <summary>
        /// 偏移-xy(单位：米)
        /// </summary>
        public Vector2 PosOffset2M
        {
            get
            {
                // The position ReCal gives the object by default. It is the cached centre for the
                // three free-form positions and the P1M-P2M midpoint otherwise. FrameCASAny is not
                // in this list, so ReCal overrides the position for it separately.
                if (_barPosition == BarPosition.AnyHorizental || _barPosition == BarPosition.AnyVertical ||
                    _barPosition == BarPosition.Any)
                {
                    return centerPtAnyHV;
                }

                return (P2M + P1M) * 0.5f;
            }
        }

        /// <summary>
        /// 偏移-xyz(单位：米)
        /// </summary>
        public Vector3 PosOffset3M
        {
            // z comes from z2DPos, so a bar can be layered in depth without changing its vertices.
            get { return new Vector3(PosOffset2M.x, PosOffset2M.y, z2DPos); }
        }


        /// <summary>
        /// 对齐点(单位：米)
        /// </summary>
        public Vector2 AlignPM
        {
            get { return GetAlignPM(); }
        }

        /// <summary>
        /// 对象的起点(单位：毫米)
        /// </summary>
        public Vector2 P1MMCC
        {
            // Start point moved onto the bar's centre line and scaled to millimetres. Vertical
            // bars shift right by half the width, all others shift up. A Left bar with P1M (0,0)
            // and width 0.06 gives (30, 0).
            get
            {
                if (IsVertical())
                {
                    return (P1M + new Vector2(0.5f * _barWidthM, 0f)) * 1000;
                }
                else if (IsHorizontal())
                {
                    return (P1M + new Vector2(0f, 0.5f * _barWidthM)) * 1000;
                }

                return (P1M + new Vector2(0f, 0.5f * _barWidthM)) * 1000;
            }
        }

        /// <summary>
        /// 对象的终点(单位：毫米)
        /// </summary>
        public Vector2 P2MMCC
        {
            // End point moved back by half the width (left for vertical bars, down for horizontal
            // ones) and scaled by 1000. A Top bar ending at (2, 1.03) with width 0.06 gives (2000,
            // 1000).
            get
            {
                if (IsVertical())
                {
                    return (P2M - new Vector2(0.5f * _barWidthM, 0f)) * 1000;
                }
                else if (IsHorizontal())
                {
                    return (P2M - new Vector2(0f, 0.5f * _barWidthM)) * 1000;
                }

                return (P1M - new Vector2(0f, 0.5f * _barWidthM)) * 1000;
            }
        }

        public float HalfZLength
        {
            get { return 0.5f * zLength; }
        }

        public float ZLength
        {
            get { return zLength; }
            // Setting the depth does not rebuild anything; the new value reaches the vertices on
            // the next CalVertices3D.
            set { zLength = value; }
        }

        public Vector3[] VerticesDFX
        {
            get { return verticesDFX; }
            // Replacing this array does not change _vertices or the mesh; CalVertices2D overwrites
            // it on its next run.
            set { verticesDFX = value; }
        }

        public float TopOffset
        {
            get { return topOffset; }
        }

        public float BottomOffset
        {
            get { return bottomOffset; }
        }

        public float ProfileLengthLeft
        {
            get { return profileLengthLeft; }
            // Every 2D vertex pass rewrites the profile lengths, as do the FrameCASAny,
            // AnyHorizental, AnyVertical, Any and FrameTF 3D passes, so a value set here only
            // lasts until one of them runs.
            set { profileLengthLeft = value; }
        }

        public float ProfileLengthRight
        {
            get { return profileLengthRight; }
            set { profileLengthRight = value; }
        }

        /// <summary>
        /// Profile长度最大值
        /// </summary>
        public float ProfileLengthMax
        {
            // A Left Cut45 bar of length 2 and width 0.05 has profiles 2.0 and 1.9, giving 2.0.
            get { return Mathf.Max(profileLengthLeft, profileLengthRight); }
        }

        /// <summary>
        /// Same centre-line shift as P1MMCC, kept in metres.
        /// </summary>
        public Vector2 P1MCenter
        {
            get
            {
                if (IsVertical())
                {
                    return P1M + new Vector2(0.5f * _barWidthM, 0f);
                }
                else if (IsHorizontal())
                {
                    return P1M + new Vector2(0f, 0.5f * _barWidthM);
                }

                return P1M + new Vector2(0f, 0.5f * _barWidthM);
            }
        }
        
        /// <summary>
        /// Metre counterpart of P2MMCC with the same shift for each family.
        /// </summary>
        public Vector2 P2MCenter
        {
            get
            {
                if (IsVertical())
                {
                    return P2M - new Vector2(0.5f * _barWidthM, 0f);
                }
                else if (IsHorizontal())
                {
                    return P2M - new Vector2(0f, 0.5f * _barWidthM);
                }

                return P1M - new Vector2(0f, 0.5f * _barWidthM);
            }
        }

        /// <summary>
        /// Left, Right, Vertical and AnyVertical count as vertical. FrameCASAny, Any and FrameTF
        /// belong to neither family, which sends them to the fallback branches of the length rule,
        /// the end-point properties and ReCal.
        /// </summary>
        public bool IsVertical()
        {
            if (_barPosition == BarPosition.Left || _barPosition == BarPosition.Right ||
                _barPosition == BarPosition.Vertical ||
                _barPosition == BarPosition.AnyVertical)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Top, Bottom, Horizental and AnyHorizental are horizontal. ReCal uses this test to choose
        /// the Up/Down lists.
        /// </summary>
        public bool IsHorizontal()
        {
            if (_barPosition == BarPosition.Top || _barPosition == BarPosition.Bottom ||
                _barPosition == BarPosition.Horizental ||
                _barPosition == BarPosition.AnyHorizental)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获得Bar的顶点(有序列)
        /// </summary>
        /// <returns></returns>
        public List<Vector3> GetAnyVertices()
        {
            // Returns the stored list itself, not a copy, for the three free-form kinds, and null
            // for every other position, FrameCASAny and FrameTF included.
            if (_barPosition == BarPosition.AnyHorizental || _barPosition == BarPosition.AnyVertical)
            {
                return AnyHVVertices;
            }

            if (_barPosition == BarPosition.Any)
            {
                return AnyVertices;
            }

            return null;
        }

        /// <summary>
        /// 获得Bar的顶点偏移量(有序列)-目前针对的是水平和垂直
        /// </summary>
        /// <returns></returns>
        public List<Vector3> GetVerticesOffset()
        {
            // Moves the stored points so the bar's mid line sits at 0. AnyHorizental subtracts the
            // mean of P1M.y and P2M.y, and AnyVertical subtracts the mean x. Points at y 1.00 and
            // 1.06 with P1M.y 1.00 and P2M.y 1.06 become -0.03 and 0.03. The result is a new list,
            // and other positions get null.
            if (_barPosition == BarPosition.AnyHorizental)
            {
                var tmp = AnyHVVertices
                    .Select(x => { return x - new Vector3(0, 0.5f * (P1M.y + P2M.y), 0); })
                    .ToList();

                return tmp;
            }

            if (_barPosition == BarPosition.AnyVertical)
            {
                var tmp = AnyHVVertices
                    .Select(x => { return x - new Vector3(0.5f * (P1M.x + P2M.x), 0, 0); })
                    .ToList();

                return tmp;
            }

            return null;
        }

        /// <summary>
        /// 初始化Bar附加的构件
        /// </summary>
        protected void InitAttactBar()
        {
            // Replaces any earlier lists, so calling it after members were attached drops those
            // links.
            UpList = new List<CCBase>();
            DownList = new List<CCBase>();
            LeftList = new List<CCBase>();
            RightList = new List<CCBase>();
        }

        /// <summary>
        /// 初始化对齐
        /// </summary>
        protected void InitAlign()
        {
            // Only the four frame sides get an alignment here. Other positions keep whatever
            // _barAlign already holds, which after the first and last constructors is the enum's
            // default value.
            switch (_barPosition)
            {
                case BarPosition.Left:
                    _barAlign = BarAlign.Left;
                    break;
                case BarPosition.Right:
                    _barAlign = BarAlign.Right;
                    break;
                case BarPosition.Top:
                    _barAlign = BarAlign.Top;
                    break;
                case BarPosition.Bottom:
                    _barAlign = BarAlign.Bottom;
                    break;
                default:
                    break;
            }
        }

        public void CalVertices()
        {
            // Any show mode other than ThreeDMode takes the 2D path.
            if (VirtualCCHelper.GALSARENShowMode == ShowMode.TwoDMode)
            {
                CalVertices2D();
            }
            else if (VirtualCCHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {
                CalVertices3D();
            }
            else
            {
                CalVertices2D();
            }
        }

        /// <summary>
        /// 计算顶点(单位：米)2D
        /// </summary>
        public virtual  void  CalVertices2D()
        {
            // Arrays are allocated anew on each call, so arrays fetched earlier through the
            // accessors are no longer the ones being filled. The FrameCASAny and free-form
            // routines then replace _vertices once more with a copy of their point list.
            _vertices = new Vector3[4];
            _normals = new Vector3[4];
            _vertices4 = new Vector3[4];
            _vertices4World = new Vector3[4];
            // Default quad indices. CalVerticesFrameTFValue overwrites them with a three-triangle
            // fan, which works only because the switch runs after this line.
            _triangles = new[] {0, 1, 2, 3, 2, 1};
            // A position not listed here leaves four (0,0,0) vertices, which the UV branches below
            // still read.
            switch (_barPosition)
            {
                case BarPosition.Left:
                    CalVerticesLeftValue();
                    break;
                case BarPosition.Right:
                    CalVerticesRightValue();
                    break;
                case BarPosition.Top:
                    CalVerticesTopValue();
                    break;
                case BarPosition.Bottom:
                    CalVerticesBottomValue();
                    break;
                case BarPosition.Horizental:
                    CalVerticesHorizentalValue();
                    break;
                case BarPosition.Vertical:
                    CalVerticesVerticalValue();
                    break;
                case BarPosition.FrameCASAny:
                    CalVerticesFrameCASAnyValue();
                    break;
                case BarPosition.AnyHorizental:
                    CalVerticesAnyHorizentalValue();
                    break;
                case BarPosition.AnyVertical:
                    CalVerticesAnyVerticalValue();
                    break;
                case BarPosition.Any:
                    CalVerticesAnyValue();
                    break;
                case BarPosition.FrameTF:
                    CalVerticesFrameTFValue();
                    break;
                default:
                    break;
            }

            #region 计算UVS

            // Vertical-family UVs: u is 0 on the left edge (vertices 0 and 1) and 1 on the right
            // edge (2 and 3), and v is each vertex's height above vertex 0 in metres. A Left Cut45
            // bar of length 2 and width 0.05 gives (0,0), (0,2), (1,0.05) and (1,1.95).
            if (_barPosition == BarPosition.Left || _barPosition == BarPosition.Vertical
                                                 || _barPosition == BarPosition.AnyVertical)
            {
                _uvs = new Vector2[4]
                {
                    new Vector2(0, 0),
                    new Vector2(0, _vertices[1].y - _vertices[0].y),
                    new Vector2(1, _vertices[2].y - _vertices[0].y),
                    new Vector2(1, _vertices[3].y - _vertices[0].y)
                };
            }
            else if (_barPosition == BarPosition.FrameTF)
            {
                // FrameTF has five points, and the middle one gets u 0.5. This branch reads index
                // 4, so it needs the five-point list that CalVerticesFrameTFValue copied into
                // _vertices.
                _uvs = new Vector2[5]
                {
                    new Vector2(0, 0),
                    new Vector2(0, _vertices[1].y - _vertices[0].y),
                    new Vector2(0.5f, _vertices[2].y - _vertices[0].y),
                    new Vector2(1, _vertices[3].y - _vertices[0].y),
                    new Vector2(1, _vertices[4].y - _vertices[0].y)
                };
            }
            else if (_barPosition == BarPosition.Right)
            {
                // v is measured from vertex 2, the outer bottom corner of a Right bar, so the
                // full-length outer edge starts at v 0 and the shortened inner edge starts part
                // way up.
                _uvs = new Vector2[4]
                {
                    new Vector2(0, _vertices[0].y - _vertices[2].y),
                    new Vector2(0, _vertices[1].y - _vertices[2].y),
                    new Vector2(1, 0),
                    new Vector2(1, _vertices[3].y - _vertices[2].y)
                };
            }
            else if (_barPosition == BarPosition.Bottom || _barPosition == BarPosition.Horizental
                                                        || _barPosition == BarPosition.AnyHorizental)
            {
                // v runs along x from vertex 0, while u alternates 1, 0, 1, 0 over vertices 0 to
                // 3. A Bottom Cut90 bar of length 2 gives v values 0, 0, 2 and 2.
                _uvs = new Vector2[4]
                {
                    new Vector2(1, 0),
                    new Vector2(0, _vertices[1].x - _vertices[0].x),
                    new Vector2(1, _vertices[2].x - _vertices[0].x),
                    new Vector2(0, _vertices[3].x - _vertices[0].x),
                };
            }
            else if (_barPosition == BarPosition.Top)
            {
                // FrameCAS Top bars compare the two diagonals. The longer one decides which corner
                // gets v = 0, and the others are measured from a reference point one width off the
                // opposite edge.
                if (topslopeArea == TopslopeArea.FrameCAS)
                {
                    // distance1 is diagonal 0-3 and distance2 diagonal 1-2. When 1-2 is longer,
                    // top-left vertex 1 is the v origin.
                    var distance1 = Vector2.Distance(_vertices[0], _vertices[3]);
                    var distance2 = Vector2.Distance(_vertices[1], _vertices[2]);
                    if (distance2 > distance1)
                    {
                        var midPt = ((Vector2) _vertices[1]);
                        var tmpLine = new Line(_vertices[1], _vertices[3]);
                        var tmpPoint = new UnitPoint(midPt.x, midPt.y);
                        var tmpPoint2 = tmpPoint.Move(-tmpLine.Normal * _barWidthM); //法线反方向运动
                        var midPt2 = new Vector2((float) tmpPoint2.X, (float) tmpPoint2.Y);
                        _uvs = new Vector2[4]
                        {
                            new Vector2(1, Vector2.Distance(_vertices[0], midPt2)),
                            new Vector2(0, 0),
                            new Vector2(1, Vector2.Distance(_vertices[2], midPt2)),
                            new Vector2(0, Vector2.Distance(_vertices[1], _vertices[3]))
                        };
                    }
                    else
                    {
                        var midPt = ((Vector2) _vertices[0]);
                        var tmpLine = new Line(_vertices[0], _vertices[2]);
                        var tmpPoint = new UnitPoint(midPt.x, midPt.y);
                        var tmpPoint2 = tmpPoint.Move(tmpLine.Normal * _barWidthM); //法线反方向运动
                        var midPt2 = new Vector2((float) tmpPoint2.X, (float) tmpPoint2.Y);
                        _uvs = new Vector2[4]
                        {
                            new Vector2(1, 0),
                            new Vector2(0, Vector2.Distance(_vertices[1], midPt2)),
                            new Vector2(1, Vector2.Distance(_vertices[2], _vertices[0])),
                            new Vector2(0, Vector2.Distance(_vertices[3], midPt2))
                        };
                    }
                }
                else
                {
                    // Other Top bars compare bottom edge 0-2 (distance2) with top edge 1-3
                    // (distance1). midPt2 is vertex 1 moved one width along -Normal of the top
                    // line, the reference point for the branch where the top edge is at least as
                    // long as the bottom one.
                    var distance1 = Vector2.Distance(_vertices[1], _vertices[3]);
                    var distance2 = Vector2.Distance(_vertices[0], _vertices[2]);
                    var midPt = ((Vector2) _vertices[1]);
                    var tmpLine = new Line(_vertices[1], _vertices[3]);
                    var tmpPoint = new UnitPoint(midPt.x, midPt.y);

                    var tmpPoint2 = tmpPoint.Move(-tmpLine.Normal * _barWidthM); //法线反方向运动
                    var midPt2 = new Vector2((float) tmpPoint2.X, (float) tmpPoint2.Y);

                    tmpPoint = new UnitPoint(_vertices[3].x, _vertices[3].y);
                    tmpPoint2 = tmpPoint.Move(-tmpLine.Normal * _barWidthM); //法线反方向运动
                    var midPt3 = new Vector2((float) tmpPoint2.X, (float) tmpPoint2.Y);
                    // A longer bottom edge uses the x-offset layout of the horizontal bars;
                    // otherwise v is measured as distances from midPt2, the same way as the
                    // FrameCAS case.
                    if (distance2 > distance1)
                    {
                        _uvs = new Vector2[4]
                        {
                            new Vector2(1, 0),
                            new Vector2(0, _vertices[1].x - _vertices[0].x),
                            new Vector2(1, _vertices[2].x - _vertices[0].x),
                            new Vector2(0, _vertices[3].x - _vertices[0].x)
                        };
                    }
                    else
                    {
                        _uvs = new Vector2[4]
                        {
                            new Vector2(1, Vector2.Distance(_vertices[0], midPt2)),
                            new Vector2(0, 0),
                            new Vector2(1, Vector2.Distance(_vertices[2], midPt2)),
                            new Vector2(0, Vector2.Distance(_vertices[1], _vertices[3]))
                        };
                    }
                }
            }
            else if (_barPosition == BarPosition.Any)
            {
                // Any bars reuse the horizontal x-offset layout; the initializer sizes the array
                // to four entries.
                _uvs = new Vector2[]
                {
                    new Vector2(1, 0), new Vector2(0, _vertices[1].x - _vertices[0].x),
                    new Vector2(1, _vertices[2].x - _vertices[0].x), new Vector2(0, _vertices[3].x - _vertices[0].x)
                };
            }
            else
            {
                // Remaining positions, FrameCASAny among them, get v 0 on vertices 0 and 2 and the
                // full bar length on 1 and 3. For FrameCASAny the length is the P1M-P2M distance.
                _uvs = new Vector2[4]
                {
                    new Vector2(0, 0), new Vector2(0, GetBarlenghtM()),
                    new Vector2(1, 0), new Vector2(1, GetBarlenghtM())
                };
            }
            // FrameTF resizes the normal and copy arrays to five so that the copy loop below
            // matches its five vertices.
            if (_barPosition == BarPosition.FrameTF)
            {
                _normals = new Vector3[5];
                _vertices4 = new Vector3[5];
                _vertices4World = new Vector3[5];
                verticesDFX = new Vector3[5];
                // The loop is bounded by the vertex count, so verticesDFX and _vertices4 must be
                // at least as long as _vertices; here both have five entries.
                for (int i = 0; i < _vertices.Length; i++)
                {
                    verticesDFX[i] = _vertices[i];
                    _vertices4[i] = new Vector4(_vertices[i].x, _vertices[i].y, _vertices[i].z, 0);
                }
         
                // Every 2D normal is Vector3.back (-z), so lighting treats the shape as one flat
                // face turned toward -z.
                _normals[0] = Vector3.back;
                _normals[1] = Vector3.back;
                _normals[2] = Vector3.back;
                _normals[3] = Vector3.back;
                _normals[4] = Vector3.back;

            }
            else
            {
                // The quad path sizes verticesDFX to four, and _vertices4 and _normals were
                // allocated with four, so the copied vertex list must not hold more than four
                // points here.
                verticesDFX = new Vector3[4];
                for (int i = 0; i < _vertices.Length; i++)
                {
                    verticesDFX[i] = _vertices[i];
                    _vertices4[i] = new Vector4(_vertices[i].x, _vertices[i].y, _vertices[i].z, 0);
                }

                _normals[0] = Vector3.back;
                _normals[1] = Vector3.back;
                _normals[2] = Vector3.back;
                _normals[3] = Vector3.back;
            }

            #endregion
        }

        /// <summary>
        /// 计算顶点(单位：米)_竖直Left
        /// </summary>
        private void CalVerticesLeftValue()
        {
            // CalVertices2D allocates _vertices before dispatching, so this only throws when the
            // routine is reached some other way with no array.
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点数组异常");
            }

            #region 计算顶点

            // Corners are relative to the bar centre: 0 bottom-left, 1 top-left, 2 bottom-right, 3
            // top-right. The outer left edge is full length, and Cut45 (like an unknown cut) pulls
            // the right edge in by one width at both ends. With width 0.05 and length 2, the right
            // edge runs from y -0.95 to 0.95.
            var barWidthM = _barWidthM;
            var halfWidthM = barWidthM * 0.5f;
            var halfLengthM = HalfLengthM;
            if (_barCutType == BarCutType.Cut45)
            {
                _vertices[0] = new Vector3(-halfWidthM, -halfLengthM);
                _vertices[1] = new Vector3(-halfWidthM, halfLengthM);
                _vertices[2] = new Vector3(halfWidthM, -halfLengthM + barWidthM);
                _vertices[3] = new Vector3(halfWidthM, halfLengthM - barWidthM);
            }
            else if (_barCutType == BarCutType.Cut90)
            {
                _vertices[0] = new Vector3(-halfWidthM, -halfLengthM);
                _vertices[1] = new Vector3(-halfWidthM, halfLengthM);
                _vertices[2] = new Vector3(halfWidthM, -halfLengthM);
                _vertices[3] = new Vector3(halfWidthM, halfLengthM);
            }
            else
            {
                _vertices[0] = new Vector3(-halfWidthM, -halfLengthM);
                _vertices[1] = new Vector3(-halfWidthM, halfLengthM);
                _vertices[2] = new Vector3(halfWidthM, -halfLengthM + barWidthM);
                _vertices[3] = new Vector3(halfWidthM, halfLengthM - barWidthM);
            }

            #endregion

            #region topslope

            // With FrameNormal, the slope moves the top corner(s) according to
            // _quaDrangleBarJoinType, working from the straight corners set above. A slope within
            // FloatEpsilon of 0 leaves the corners unchanged.
            if (topslopeArea == TopslopeArea.FrameNormal) //Tope =>竖框
            {
                if (Math.Abs(_topslope) < VirtualCCHelper.FloatEpsilon)
                {
                }
                else
                {
                    //角度转弧度
                    var radians = VirtualCCHelper.ConvertDegreesToRadians(_topslope);

                    // StraightInclined: pa lies on the top line y = halfLength, width/sin(slope)
                    // to the right of the left edge. A horizontal shift of width/sin(a) equals a
                    // perpendicular distance of one width from a slope line through the top-left
                    // corner. With pb one unit along the slope, that line and the vertical x =
                    // halfWidth go to GetIntersection, and its point replaces vertex 3. Width 0.05
                    // and 45° give pa.x = -0.025 + 0.0707 = 0.0457.
                    if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightInclined)
                    {
                        #region 修正D点坐标(顶-直角)

                        //顶点C到倾角线的垂足点
                        var pa = new Vector2((float) (-halfWidthM + barWidthM / Math.Sin(radians)), halfLengthM);
                        //倾角方向直线上点
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));
                        //右边直线
                        var pc = new Vector2(halfWidthM, barWidthM);
                        // pc and pd only define the vertical x = halfWidth; their y values just
                        // provide two distinct points on it.
                        var pd = new Vector2(halfWidthM, 0);

                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc, pd);
                        _vertices[3] = intersection2;

                        #endregion
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightH)
                    {
                        // Same line as StraightInclined, but it is cut against both long edges.
                        // Both top corners 1 and 3 move onto it, so the bar end becomes one
                        // slanted cut.
                        var pa = new Vector2((float) (-halfWidthM + barWidthM / Math.Sin(radians)), halfLengthM);
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));
                        var pc0 = new Vector2(halfWidthM, barWidthM);
                        var pd0 = new Vector2(halfWidthM, 0);
                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc0, pd0);
                        _vertices[3] = intersection2;

                        var pc1 = new Vector2(-halfWidthM, barWidthM);
                        var pd1 = new Vector2(-halfWidthM, 0);
                        var intersection1 = VirtualCCHelper.GetIntersection(pa, pb, pc1, pd1);
                        _vertices[1] = intersection1;
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.Straight2D)
                    {
                        // Here the slope line starts at the unchanged top-left corner, so the left
                        // edge keeps its full length and only vertex 3 on the right edge moves.
                        var pa = ((Vector2) _vertices[1]);
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));
                        var pc = new Vector2(halfWidthM, barWidthM);
                        var pd = new Vector2(halfWidthM, 0);
                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc, pd);
                        _vertices[3] = intersection2;
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightLowCut)
                    {
                        // For a positive slope vertex 3 is placed level with vertex 1, giving a
                        // flat end. For a negative slope it uses the StraightInclined
                        // construction. Slopes of ±180 or beyond match neither branch and leave
                        // the corners straight.
                        if (_topslope > 0 && _topslope < 180)
                        {
                            // Assigning a Vector2 into the Vector3 array sets z to 0.
                            _vertices[3] = new Vector2(halfWidthM, _vertices[1].y);
                        }
                        else if (_topslope > -180 && _topslope < 0)
                        {
                            //顶点C到倾角线的垂足点
                            var pa = new Vector2((float) (-halfWidthM + barWidthM / Math.Sin(radians)), (halfLengthM));
                            //倾角方向直线上点
                            var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));
                            //右边直线
                            var pc = new Vector2(halfWidthM, barWidthM);
                            var pd = new Vector2(halfWidthM, 0);

                            var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc, pd);
                            _vertices[3] = intersection2;
                        }
                    }
                }
            }
            else if (topslopeArea == TopslopeArea.FrameCA)
            {
                // FrameCA runs the slope line through the top-left corner itself and moves vertex
                // 3 onto it. The inner corner therefore lies on the slope through the outer
                // corner, not one width away from it.
                if (Math.Abs(_topslope) < VirtualCCHelper.FloatEpsilon)
                {
                }
                else
                {
                    //角度转弧度
                    var radians = VirtualCCHelper.ConvertDegreesToRadians(_topslope);


                    #region 修正C点坐标(顶-平行角度)

                    //倾角方向直线点
                    var pa = new Vector2(-halfWidthM, halfLengthM);
                    //倾角方向直线上点
                    var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                    var pc = new Vector2(halfWidthM, barWidthM);
                    var pd = new Vector2(halfWidthM, 0);

                    var intersection4 = VirtualCCHelper.GetIntersection(pa, pb, pc, pd);
                    _vertices[3] = intersection4;

                    #endregion
                }
            }

            #endregion

            #region topOffset-bottomOffset

            // topOffset is the height of the inner top corner above the outer one, and
            // bottomOffset the same for the bottom corners. A Left Cut45 bar of width 0.05 gives
            // -0.05 and 0.05; Cut90 without slope gives 0 and 0.
            topOffset = _vertices[3].y - _vertices[1].y;
            bottomOffset = _vertices[2].y - _vertices[0].y;

            #endregion

            // Left is the outer edge 0-1 and right the inner edge 2-3. Cut45 with length 2 and
            // width 0.05 gives 2 and 1.9.
            profileLengthLeft = Vector2.Distance(_vertices[0], _vertices[1]);
            profileLengthRight = Vector2.Distance(_vertices[2], _vertices[3]);
        }

        /// <summary>
        /// 计算顶点(单位：米)_竖直Righ
        /// </summary>
        private void CalVerticesRightValue()
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点及三角数组异常");
            }

            #region 计算顶点

            // Mirror of the Left layout: the right edge (vertices 2 and 3) is the full-length
            // outer edge, and Cut45 or an unknown cut pulls the left edge in by one width at each
            // end.
            var barWidthM = _barWidthM;
            var halfWidthM = barWidthM * 0.5f;
            var halfLengthM = HalfLengthM;
            if (_barCutType == BarCutType.Cut45)
            {
                _vertices[0] = new Vector3(-halfWidthM, -halfLengthM + barWidthM);
                _vertices[1] = new Vector3(-halfWidthM, halfLengthM - barWidthM);
                _vertices[2] = new Vector3(halfWidthM, -halfLengthM);
                _vertices[3] = new Vector3(halfWidthM, halfLengthM);
            }
            else if (_barCutType == BarCutType.Cut90)
            {
                _vertices[0] = new Vector3(-halfWidthM, -halfLengthM);
                _vertices[1] = new Vector3(-halfWidthM, halfLengthM);
                _vertices[2] = new Vector3(halfWidthM, -halfLengthM);
                _vertices[3] = new Vector3(halfWidthM, halfLengthM);
            }
            else
            {
                _vertices[0] = new Vector3(-halfWidthM, -halfLengthM + barWidthM);
                _vertices[1] = new Vector3(-halfWidthM, halfLengthM - barWidthM);
                _vertices[2] = new Vector3(halfWidthM, -halfLengthM);
                _vertices[3] = new Vector3(halfWidthM, halfLengthM);
            }

            #endregion

            #region topslope

            if (topslopeArea == TopslopeArea.FrameNormal) //Tope =>竖框
            {
                if (Math.Abs(_topslope) < VirtualCCHelper.FloatEpsilon)
                {
                }
                else
                {
                    //角度转弧度
                    var radians = VirtualCCHelper.ConvertDegreesToRadians(_topslope);

                    // pa sits width/sin(slope) to the right of the right edge on the top line, and
                    // the slope line through it is cut against x = -halfWidth. The result replaces
                    // top-left vertex 1.
                    if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightInclined)
                    {
                        #region 修正B点坐标(顶-直角)

                        //顶点C到倾角线的垂足点
                        var pa = new Vector2((float) (halfWidthM + barWidthM / Math.Sin(radians)), halfLengthM);
                        //倾角方向直线上点
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                        //左边直线
                        var pc = new Vector2(-halfWidthM, barWidthM);
                        var pd = new Vector2(-halfWidthM, 0);


                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc, pd);
                        _vertices[1] = intersection2;

                        #endregion
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightH)
                    {
                        // StraightH moves both top corners onto the same shifted slope line,
                        // vertex 1 from the left edge and vertex 3 from the right edge.
                        var pa = new Vector2((float) (halfWidthM + barWidthM / Math.Sin(radians)), halfLengthM);
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                        var pc1 = new Vector2(-halfWidthM, barWidthM);
                        var pd1 = new Vector2(-halfWidthM, 0);
                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc1, pd1);
                        _vertices[1] = intersection2;

                        var pc0 = new Vector2(halfWidthM, barWidthM);
                        var pd0 = new Vector2(halfWidthM, 0);
                        var intersection1 = VirtualCCHelper.GetIntersection(pa, pb, pc0, pd0);
                        _vertices[3] = intersection1;
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.Straight2D)
                    {
                        // Starts from the untouched outer corner 3, so only inner vertex 1 moves.
                        var pa = ((Vector2) _vertices[3]);
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));
                        var pc = new Vector2(-halfWidthM, barWidthM);
                        var pd = new Vector2(-halfWidthM, 0);
                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc, pd);
                        _vertices[1] = intersection2;
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightLowCut)
                    {
                        // The reverse of the Left routine: a positive slope uses the inclined
                        // construction, and a negative slope levels vertex 1 with vertex 3.
                        if (_topslope > 0 && _topslope < 180)
                        {
                            //顶点C到倾角线的垂足点
                            var pa = new Vector2((float) (halfWidthM + barWidthM / Math.Sin(radians)), (halfLengthM));
                            //倾角方向直线上点
                            var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                            //左边直线
                            var pc = new Vector2(-halfWidthM, barWidthM);
                            var pd = new Vector2(-halfWidthM, 0);


                            var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc, pd);
                            _vertices[1] = intersection2;
                        }
                        else if (_topslope > -180 && _topslope < 0)
                        {
                            // Assigning a Vector2 here sets z to 0 for vertex 1.
                            _vertices[1] = new Vector2(-halfWidthM, _vertices[3].y);
                        }
                    }
                }
            }
            else if (topslopeArea == TopslopeArea.FrameCA)
            {
                // The FrameCA slope line passes through the top-right corner and moves vertex 1
                // onto it.
                if (Math.Abs(_topslope) < VirtualCCHelper.FloatEpsilon)
                {
                }
                else
                {
                    //角度转弧度
                    var radians = VirtualCCHelper.ConvertDegreesToRadians(_topslope);

                    #region 修正C点坐标(顶-平行角度)

                    //倾角方向直线点
                    var pa = new Vector2(halfWidthM, halfLengthM);
                    //倾角方向直线上点
                    var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                    var pc = new Vector2(-halfWidthM, barWidthM);
                    var pd = new Vector2(-halfWidthM, 0);


                    var intersection4 = VirtualCCHelper.GetIntersection(pa, pb, pc, pd);
                    _vertices[1] = intersection4;

                    #endregion
                }
            }

            #endregion

            #region topOffset-bottomOffset

            // topOffset is taken from the bottom corners (vertex 2 minus vertex 0) and
            // bottomOffset from the top corners (3 minus 1). Cut45 with width 0.05 and length 2
            // gives -1 - (-0.95) = -0.05 and 1 - 0.95 = 0.05.
            topOffset = _vertices[2].y - _vertices[0].y;
            bottomOffset = _vertices[3].y - _vertices[1].y;

            #endregion

            // The outer edge 2-3 is reported as the left profile and the inner edge 0-1 as the
            // right profile.
            profileLengthLeft = Vector2.Distance(_vertices[2], _vertices[3]);
            profileLengthRight = Vector2.Distance(_vertices[0], _vertices[1]);
        }

        /// <summary>
        /// 计算顶点(单位：米)_水平Top
        /// </summary>
        private void CalVerticesTopValue()
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点及三角数组异常");
            }

            #region 计算顶点

            // Top layout has x along the bar: 0 bottom-left, 1 top-left, 2 bottom-right, 3
            // top-right. The outer top edge is full length, and Cut45 or an unknown cut insets the
            // bottom corners by one width.
            var barWidthM = _barWidthM;
            var halfWidthM = barWidthM * 0.5f;
            var halfLengthM = HalfLengthM;

            if (_barCutType == BarCutType.Cut45)
            {
                _vertices[0] = new Vector3(-halfLengthM + barWidthM, -halfWidthM);
                _vertices[1] = new Vector3(-halfLengthM, halfWidthM);
                _vertices[2] = new Vector3(halfLengthM - barWidthM, -halfWidthM);
                _vertices[3] = new Vector3(halfLengthM, halfWidthM);
            }
            else if (_barCutType == BarCutType.Cut90)
            {
                _vertices[0] = new Vector3(-halfLengthM, -halfWidthM);
                _vertices[1] = new Vector3(-halfLengthM, halfWidthM);
                _vertices[2] = new Vector3(halfLengthM, -halfWidthM);
                _vertices[3] = new Vector3(halfLengthM, halfWidthM);
            }
            else
            {
                _vertices[0] = new Vector3(-halfLengthM + barWidthM, -halfWidthM);
                _vertices[1] = new Vector3(-halfLengthM, halfWidthM);
                _vertices[2] = new Vector3(halfLengthM - barWidthM, -halfWidthM);
                _vertices[3] = new Vector3(halfLengthM, halfWidthM);
            }

            #endregion

            #region topslope

            if (topslopeArea == TopslopeArea.FrameNormal) //Tope =>竖框
            {
                if (Math.Abs(_topslope) < VirtualCCHelper.FloatEpsilon)
                {
                }
                else
                {
                    // A sloped Top bar's top edge becomes P1M to P2M, taken relative to CenterPtM,
                    // which lies half a width below that line. The lower corners are rebuilt from
                    // this edge below.
                    _vertices[1] = P1M - CenterPtM;
                    _vertices[3] = P2M - CenterPtM;
                    //角度转弧度
                    var radians = VirtualCCHelper.ConvertDegreesToRadians(_topslope);

                    if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightInclined)
                    {
                        #region 修正C点

                        // Bottom-edge line: pa is width/sin(slope) to the right of vertex 3, which
                        // puts the line one width from a slope line through vertex 3. It is cut at
                        // x = v1.x + width for vertex 0 and at x = v3.x - width for vertex 2, so
                        // the bottom edge is inset one width horizontally at each end.
                        var pa = new Vector2((float) (_vertices[3].x + barWidthM / Math.Sin(radians)), _vertices[3].y);
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                        var pc1 = new Vector2(_vertices[1].x + barWidthM, barWidthM);
                        var pd1 = new Vector2(_vertices[1].x + barWidthM, 0);
                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc1, pd1);
                        _vertices[0] = intersection2;

                        var pc0 = new Vector2(_vertices[3].x - barWidthM, barWidthM);
                        var pd0 = new Vector2(_vertices[3].x - barWidthM, 0);
                        var intersection4 = VirtualCCHelper.GetIntersection(pa, pb, pc0, pd0);
                        _vertices[2] = intersection4;

                        #endregion
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightH) //直角
                    {
                        //倾角方向,垂直于左垂直框
                        var pc1 = new Vector2(_vertices[1].x, _vertices[1].y - (float) (barWidthM / Math.Cos(radians)));
                        // Each lower corner is dropped straight down from its top corner by
                        // width/cos(slope), the vertical gap that gives one width of perpendicular
                        // thickness. With 30° and width 0.05 the drop is 0.0577.
                        _vertices[0] = pc1;
                        //倾角方向,垂直于右垂直框
                        var pc0 = new Vector2(_vertices[3].x, _vertices[3].y - (float) (barWidthM / Math.Cos(radians)));
                        _vertices[2] = pc0;
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.Straight2D) //直角
                    {
                        // First the top corners move along the slope from old vertex 1 to x = v1.x
                        // + width and x = v3.x - width, which shortens the top edge. Then a line
                        // one width below sets the bottom corners at those new x positions, so
                        // both long edges end square above one another.
                        var pa = ((Vector2) _vertices[1]);
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));
                        var pc1 = new Vector2(_vertices[1].x + barWidthM, barWidthM);
                        var pd1 = new Vector2(_vertices[1].x + barWidthM, 0);
                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc1, pd1);
                        _vertices[1] = intersection2;

                        var pc0 = new Vector2(_vertices[3].x - barWidthM, barWidthM);
                        var pd0 = new Vector2(_vertices[3].x - barWidthM, 0);
                        var intersection4 = VirtualCCHelper.GetIntersection(pa, pb, pc0, pd0);
                        // Vertex 3 is replaced only after pc0 has read the old x of vertex 3. The
                        // following pa1 then starts from the new vertex 3.
                        _vertices[3] = intersection4;

                        var pa1 = new Vector2((float) (_vertices[3].x + barWidthM / Math.Sin(radians)), _vertices[3].y);
                        var pb1 = new Vector2((float) (pa1.x + Math.Cos(radians)), (float) (pa1.y + Math.Sin(radians)));

                        var pc11 = new Vector2(_vertices[1].x, barWidthM);
                        var pd11 = new Vector2(_vertices[1].x, 0);
                        var intersection6 = VirtualCCHelper.GetIntersection(pa1, pb1, pc11, pd11);
                        _vertices[0] = intersection6;


                        var pc22 = new Vector2(_vertices[3].x, barWidthM);
                        var pd22 = new Vector2(_vertices[3].x, 0);
                        var intersection7 = VirtualCCHelper.GetIntersection(pa1, pb1, pc22, pd22);
                        _vertices[2] = intersection7;
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightLowCut)
                    {
                        // Positive slope: vertex 0 comes from the bottom line meeting the
                        // horizontal y = v1.y (pc1 and pd1 share that y), and vertex 2 from the
                        // vertical x = v3.x - width. A negative slope swaps which end is cut
                        // horizontally.
                        if (_topslope > 0 && _topslope < 180)
                        {
                            var pa = new Vector2((float) (_vertices[3].x + barWidthM / Math.Sin(radians)),
                                _vertices[3].y);
                            var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                            var pc1 = new Vector2(_vertices[1].x + barWidthM, _vertices[1].y);
                            var pd1 = new Vector2(0, _vertices[1].y);
                            var intersection6 = VirtualCCHelper.GetIntersection(pa, pb, pc1, pd1);
                            _vertices[0] = intersection6;
                            var pc0 = new Vector2(_vertices[3].x - barWidthM, barWidthM);
                            var pd0 = new Vector2(_vertices[3].x - barWidthM, 0);
                            var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc0, pd0);
                            _vertices[2] = intersection2;
                        }
                        else if (_topslope > -180 && _topslope < 0)
                        {
                            var pa = new Vector2((float) (_vertices[3].x + barWidthM / Math.Sin(radians)),
                                _vertices[3].y);
                            var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                            var pc1 = new Vector2(_vertices[1].x + barWidthM, _vertices[1].y);
                            var pd1 = new Vector2(_vertices[1].x + barWidthM, 0);
                            var intersection6 = VirtualCCHelper.GetIntersection(pa, pb, pc1, pd1);
                            _vertices[0] = intersection6;

                            var pc0 = new Vector2(_vertices[3].x - barWidthM, _vertices[3].y);
                            var pd0 = new Vector2(0, _vertices[3].y);
                            var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc0, pd0);
                            _vertices[2] = intersection2;
                        }
                    }
                }
            }
            else if (topslopeArea == TopslopeArea.FrameCAS)
            {
                // FrameCAS ignores the join type and the slope value. The top edge is P1M to P2M,
                // the bottom line is that edge moved one width along -Normal, and the bottom
                // corners sit where that line crosses the verticals through vertices 1 and 3, so
                // both ends are cut square to x.
                _vertices[1] = P1M - CenterPtM;
                _vertices[3] = P2M - CenterPtM;
                var pmidA = ((Vector2) _vertices[1]);
                var pmidB = ((Vector2) _vertices[3]);
                var tmpLine = new Line(_vertices[1], _vertices[3]);
                var tmpPointA = new UnitPoint(pmidA.x, pmidA.y);
                var tmpPointB = new UnitPoint(pmidB.x, pmidB.y);
                var tmpPointA2 = tmpPointA.Move(-tmpLine.Normal * _barWidthM);
                var tmpPointB2 = tmpPointB.Move(-tmpLine.Normal * _barWidthM);
                var pmidA2 = new Vector2((float) tmpPointA2.X, (float) tmpPointA2.Y);
                var pmidB2 = new Vector2((float) tmpPointB2.X, (float) tmpPointB2.Y);

                // Points at y 100 and 0 only give two distinct points on the vertical through
                // vertex 1; only their shared x matters.
                var tmpPointA3 = new Vector2(_vertices[1].x, 100);
                var tmpPointA4 = new Vector2(_vertices[1].x, 0);
                var midA3 = VirtualCCHelper.GetIntersection(pmidA2, pmidB2, tmpPointA3,
                    tmpPointA4);
                _vertices[0] = midA3;

                var tmpPointB3 = new Vector2(_vertices[3].x, 100);
                var tmpPointB4 = new Vector2(_vertices[3].x, 0);
                var midA4 = VirtualCCHelper.GetIntersection(pmidA2, pmidB2, tmpPointB3,
                    tmpPointB4);
                _vertices[2] = midA4;
            }

            #endregion

            #region topOffset-bottomOffset

            var pA = (Vector2) _vertices[0];
            var pB = (Vector2) _vertices[2];

            var tmpLine2 = new Line(_vertices[0], _vertices[2]);
            var tmpPtA2 = new UnitPoint(pA.x, pA.y);
            var tmpPtB2 = new UnitPoint(pB.x, pB.y);
            var tmpPtA3 = tmpPtA2.Move(tmpLine2.Normal * _barWidthM);
            var tmpPtB3 = tmpPtB2.Move(tmpLine2.Normal * _barWidthM);
            var pmidA3 = new Vector2((float) tmpPtA3.X, (float) tmpPtA3.Y);
            var pmidB3 = new Vector2((float) tmpPtB3.X, (float) tmpPtB3.Y);

            if (pmidB3.x < _vertices[3].x)
            {
                topOffset = -Vector2.Distance(pmidB3, _vertices[3]);
            }
            else
            {
                topOffset = Vector2.Distance(pmidB3, _vertices[3]);
            }

            if (pmidA3.x < _vertices[1].x)
            {
                bottomOffset = -Vector2.Distance(pmidA3, _vertices[1]);
            }
            else
            {
                bottomOffset = Vector2.Distance(pmidA3, _vertices[1]);
            }

            #endregion

            // Left is the top edge 1-3 and right the bottom edge 0-2.
            profileLengthLeft = Vector2.Distance(_vertices[1], _vertices[3]);
            profileLengthRight = Vector2.Distance(_vertices[0], _vertices[2]);
        }

        /// <summary>
        /// 计算顶点(单位：米)_水平Bottom
        /// </summary>
        private void CalVerticesBottomValue()
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点及三角数组异常");
            }

            #region 计算顶点

            // Bottom mirrors Top: the outer bottom edge 0-2 is full length, and Cut45 or an
            // unknown cut insets the top corners by one width. Bottom bars get no slope handling.
            var barWidthM = _barWidthM;
            var halfWidthM = barWidthM * 0.5f;
            var halfLengthM = HalfLengthM;

            if (_barCutType == BarCutType.Cut45)
            {
                _vertices[0] = new Vector3(-halfLengthM, -halfWidthM);
                _vertices[1] = new Vector3(-halfLengthM + barWidthM, halfWidthM);
                _vertices[2] = new Vector3(halfLengthM, -halfWidthM);
                _vertices[3] = new Vector3(halfLengthM - barWidthM, halfWidthM);
            }
            else if (_barCutType == BarCutType.Cut90)
            {
                _vertices[0] = new Vector3(-halfLengthM, -halfWidthM);
                _vertices[1] = new Vector3(-halfLengthM, halfWidthM);
                _vertices[2] = new Vector3(halfLengthM, -halfWidthM);
                _vertices[3] = new Vector3(halfLengthM, halfWidthM);
            }
            else
            {
                _vertices[0] = new Vector3(-halfLengthM, -halfWidthM);
                _vertices[1] = new Vector3(-halfLengthM + barWidthM, halfWidthM);
                _vertices[2] = new Vector3(halfLengthM, -halfWidthM);
                _vertices[3] = new Vector3(halfLengthM - barWidthM, halfWidthM);
            }

            #endregion

            // Offsets compare the absolute x of corner pairs. Cut45 with half length 1 and width
            // 0.05 gives topOffset 0.95 - 1 = -0.05 and bottomOffset 1 - 0.95 = 0.05. Cut90 gives
            // 0 and 0.
            topOffset = Math.Abs(_vertices[1].x) - Math.Abs(_vertices[0].x);
            bottomOffset = Math.Abs(_vertices[2].x) - Math.Abs(_vertices[3].x);
            profileLengthLeft = Vector2.Distance(_vertices[0], _vertices[2]);
            profileLengthRight = Vector2.Distance(_vertices[1], _vertices[3]);
        }

        /// <summary>
        /// 计算顶点(单位：米)_水平
        /// </summary>
        private void CalVerticesHorizentalValue()
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点及三角数组异常");
            }

            #region 计算顶点(不能切割)

            // Intermediate horizontal bars are built square-cut. Any other cut type collapses all
            // four vertices to the origin, a quad with no area.
            var barWidthM = _barWidthM;
            var halfWidthM = barWidthM * 0.5f;
            var halfLengthM = HalfLengthM;

            if (_barCutType == BarCutType.Cut90)
            {
                _vertices[0] = new Vector3(-halfLengthM, -halfWidthM);
                _vertices[1] = new Vector3(-halfLengthM, halfWidthM);
                _vertices[2] = new Vector3(halfLengthM, -halfWidthM);
                _vertices[3] = new Vector3(halfLengthM, halfWidthM);
            }
            else
            {
                _vertices[0] = Vector3.zero;
                _vertices[1] = Vector3.zero;
                _vertices[2] = Vector3.zero;
                _vertices[3] = Vector3.zero;
            }

            #endregion

            // Intermediate bars have no mitres, so both offsets are set to 0.
            bottomOffset = 0f;
            topOffset = 0;
            profileLengthLeft = Vector2.Distance(_vertices[1], _vertices[3]);
            profileLengthRight = Vector2.Distance(_vertices[0], _vertices[2]);
        }

        /// <summary>
        /// 计算顶点(单位：米)_竖直
        /// </summary>
        private void CalVerticesVerticalValue()
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点及三角数组异常");
            }

            #region 计算顶点

            // Intermediate vertical bars follow the same rule: Cut90 gives a rectangle centred on
            // the origin, and other cuts zero all four corners.
            var barWidthM = _barWidthM;
            var halfWidthM = barWidthM * 0.5f;
            var halfLengthM = HalfLengthM;

            if (_barCutType == BarCutType.Cut90)
            {
                _vertices[0] = new Vector3(-halfWidthM, -halfLengthM);
                _vertices[1] = new Vector3(-halfWidthM, halfLengthM);
                _vertices[2] = new Vector3(halfWidthM, -halfLengthM);
                _vertices[3] = new Vector3(halfWidthM, halfLengthM);
            }
            else
            {
                _vertices[0] = Vector3.zero;
                _vertices[1] = Vector3.zero;
                _vertices[2] = Vector3.zero;
                _vertices[3] = Vector3.zero;
            }

            #endregion

            #region topslope

            // FrameNormal slopes here do not consult the join type. The slope line through the
            // top-right corner is cut against the left edge x = -halfWidth (pc and pd at y ±100),
            // and vertex 1 takes that point.
            if (topslopeArea == TopslopeArea.FrameNormal) //Tope =>竖框
            {
                if (Math.Abs(_topslope) < VirtualCCHelper.FloatEpsilon)
                {
                }
                else
                {
                    //角度转弧度
                    var radians = VirtualCCHelper.ConvertDegreesToRadians(_topslope);
                    //倾角方向直线点
                    var pa = new Vector2(halfWidthM, halfLengthM);
                    //倾角方向直线上点
                    var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                    //左垂直框架底部水平点
                    var pc = new Vector2(-halfWidthM, 100);
                    var pd = new Vector2(-halfWidthM, -100);


                    var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc, pd);
                    _vertices[1] = intersection2;
                }
            }

            #endregion

            #region topOffset-bottomOffset

            // For a flat Cut90 bar both offsets are 0. With a slope, topOffset is the height of
            // corner 3 minus the moved corner 1.
            bottomOffset = _vertices[2].y - _vertices[0].y;
            topOffset = _vertices[3].y - _vertices[1].y;

            #endregion

            profileLengthLeft = Vector2.Distance(_vertices[0], _vertices[1]);
            profileLengthRight = Vector2.Distance(_vertices[2], _vertices[3]);
        }

        /// <summary>
        /// 计算顶点(单位：米)_任意外部框架(立柱)桢CASAny
        /// </summary>
        private void CalVerticesFrameCASAnyValue()
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点数组异常");
            }

            // ToArray replaces the array allocated by CalVertices2D. The list must hold exactly
            // four corners: indices 0-3 are read, and the arrays filled later in CalVertices2D are
            // four long.
            _vertices = AnyFrameCASVertices.ToArray();

            //取得最先接触横框点
            var vTmp0 = (Vector2) _vertices[0];
            var vTmp1 = (Vector2) _vertices[1];
            var vTmp2 = (Vector2) _vertices[2];
            var vTmp3 = (Vector2) _vertices[3];
            var pmid = (vTmp0 + vTmp1) * 0.5f;

            //计算新的中心点
            var tmpLine = new Line(vTmp0, vTmp1);
            var tmpPoint = new UnitPoint(pmid.x, pmid.y);
            var tmpPoint2 = tmpPoint.Move(tmpLine.Normal * (-1) * _barWidthM * 0.5); //法线反方向运动
            var midPt2 = new Vector2((float) tmpPoint2.X, (float) tmpPoint2.Y);
            // centerPtAny must be written before the subtraction loop, because CenterPtM3 reads it
            // for this position.
            centerPtAny = midPt2;
            for (int i = 0; i < _vertices.Length; i++)
            {
                // CenterPtM3 has z 0, so each corner keeps its own z while x and y become
                // relative.
                _vertices[i] -= CenterPtM3;
            }

            // Corners 0 and 1 are moved one full width along -Normal, using the absolute
            // coordinates saved before the shift. pmidA2 pairs with corner 2 and pmidB2 with
            // corner 3 to measure how far the opposite edge's ends are from the moved points.
            var tmpPointA = new UnitPoint(vTmp0.x, vTmp0.y);
            var tmpPointB = new UnitPoint(vTmp1.x, vTmp1.y);
            var tmpPointA2 = tmpPointA.Move(tmpLine.Normal * (-1) * _barWidthM);
            var tmpPointB2 = tmpPointB.Move(tmpLine.Normal * (-1) * _barWidthM);
            var pmidA2 = new Vector2((float) tmpPointA2.X, (float) tmpPointA2.Y);
            var pmidB2 = new Vector2((float) tmpPointB2.X, (float) tmpPointB2.Y);

            // The sign depends on whether the moved point's x lies outside the x range spanned by
            // corners 2 and 3. Outside makes topOffset negative but bottomOffset positive, and
            // inside does the reverse.
            if (pmidB2.x > Math.Max(vTmp2.x, vTmp3.x) || pmidB2.x < Math.Min(vTmp2.x, vTmp3.x))
            {
                topOffset = -Vector2.Distance(pmidB2, vTmp3);
            }
            else
            {
                topOffset = Vector2.Distance(pmidB2, vTmp3);
            }

            if (pmidA2.x > Math.Max(vTmp2.x, vTmp3.x) || pmidA2.x < Math.Min(vTmp2.x, vTmp3.x))
            {
                bottomOffset = Vector2.Distance(pmidA2, vTmp2);
            }
            else
            {
                bottomOffset = -Vector2.Distance(pmidA2, vTmp2);
            }

            // Both points of each pair are shifted by the same centre, so these lengths equal
            // those of the absolute corners.
            profileLengthLeft = Vector2.Distance(_vertices[0], _vertices[1]);
            profileLengthRight = Vector2.Distance(_vertices[2], _vertices[3]);
        }

        /// <summary>
        /// 计算顶点(单位：米)_任意水平
        /// </summary>
        private void CalVerticesAnyHorizentalValue()
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点数组异常");
            }

            // The copy replaces _vertices. The centre is the mean of all listed points: (0,0),
            // (0,0.05), (2,0) and (2,0.05) give (1, 0.025).
            _vertices = AnyHVVertices.ToArray();

            var vTmp0 = AnyHVVertices.Average(item => item.x);
            var vTmp1 = AnyHVVertices.Average(item => item.y);
            centerPtAnyHV = new Vector2(vTmp0, vTmp1);

            for (int i = 0; i < _vertices.Length; i++)
            {
                // This works because centerPtAnyHV was set just above; CenterPtM3 reads it for the
                // three free-form positions.
                _vertices[i] -= CenterPtM3;
            }

            // Same rule as Bottom bars: absolute x of corner 1 minus corner 0, and corner 2 minus
            // corner 3. Pairs with equal x after centring give 0.
            topOffset = Math.Abs(_vertices[1].x) - Math.Abs(_vertices[0].x);
            bottomOffset = Math.Abs(_vertices[2].x) - Math.Abs(_vertices[3].x);
            profileLengthLeft = Vector2.Distance(_vertices[0], _vertices[2]);
            profileLengthRight = Vector2.Distance(_vertices[1], _vertices[3]);
        }

        /// <summary>
        /// 计算顶点(单位：米)_任意垂直
        /// </summary>
        private void CalVerticesAnyVerticalValue()
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点数组异常");
            }

            _vertices = AnyHVVertices.ToArray();

            var vTmp0 = AnyHVVertices.Average(item => item.x);
            var vTmp1 = AnyHVVertices.Average(item => item.y);
            centerPtAnyHV = new Vector2(vTmp0, vTmp1);

            for (int i = 0; i < _vertices.Length; i++)
            {
                _vertices[i] -= CenterPtM3;
            }

            // Vertical counterpart: the offsets pair corners 3 and 1, then 2 and 0, on absolute x,
            // and the profiles follow edges 0-1 and 2-3.
            topOffset = Math.Abs(_vertices[3].x) - Math.Abs(_vertices[1].x);
            bottomOffset = Math.Abs(_vertices[2].x) - Math.Abs(_vertices[0].x);
            profileLengthLeft = Vector2.Distance(_vertices[0], _vertices[1]);
            profileLengthRight = Vector2.Distance(_vertices[2], _vertices[3]);
        }

        /// <summary>
        /// 计算顶点(单位：米)_任意
        /// </summary>
        private void CalVerticesAnyValue()
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点数组异常");
            }

            // Centred on the mean like AnyHorizental. The offsets are the signed x differences of
            // corners 0-1 and 3-2, and the profiles follow 0-2 and 1-3.
            _vertices = AnyVertices.ToArray();

            var vTmp0 = AnyVertices.Average(item => item.x);
            var vTmp1 = AnyVertices.Average(item => item.y);
            centerPtAnyHV = new Vector2(vTmp0, vTmp1);
            for (int i = 0; i < _vertices.Length; i++)
            {
                _vertices[i] -= CenterPtM3;
            }

            topOffset = (_vertices[0].x - _vertices[1].x);
            bottomOffset = (_vertices[3].x - _vertices[2].x);
            profileLengthLeft = Vector2.Distance(_vertices[0], _vertices[2]);
            profileLengthRight = Vector2.Distance(_vertices[1], _vertices[3]);
        }

        /// <summary>
        /// 计算顶点(单位：米)_任意
        /// </summary>
        private void CalVerticesFrameTFValue()
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点数组异常");
            }

            // FrameTF points are made relative to CenterPtM3, which for this position is the
            // P1M-P2M midpoint. Every listed point is copied, and the fan below indexes up to 4,
            // so the list needs five points.
            _vertices = AnyVertices.ToArray();
            for (int i = 0; i < _vertices.Length; i++)
            {
                _vertices[i] -= CenterPtM3;
            }

            topOffset = (_vertices[0].x - _vertices[1].x);
            bottomOffset = (_vertices[3].x - _vertices[2].x);
            profileLengthLeft = Vector2.Distance(_vertices[0], _vertices[2]);
            profileLengthRight = Vector2.Distance(_vertices[1], _vertices[3]);
            // Fan of triangles 0-1-2, 0-2-3 and 0-3-4 around vertex 0. It replaces the default
            // quad indices because this routine runs after they are set.
            _triangles = new[] {0, 1, 2 ,  0, 2, 3 , 0 ,3 ,4};
        }

        /// <summary>
        /// 计算顶点(单位：米)3D
        /// </summary>
        public virtual void CalVertices3D()
        {
            // faceNumbers actually counts triangle indices (six faces × six) and vertixNumbers
            // counts vertices (six faces × four).
            int faceNumbers = 6 * 6;
            int vertixNumbers = 4 * 6;
            _vertices = new Vector3[vertixNumbers];
            _normals = new Vector3[vertixNumbers];
            _vertices4 = new Vector3[vertixNumbers];
            _vertices4World = new Vector3[vertixNumbers];
            _uvs = new Vector2[vertixNumbers];
            _triangles = new int[faceNumbers];

            //此处非常重要，划分6个面，combine的三角网格性质
            int index = 0;
            int i = 0;
            // Face k has base i = 4k and triangles (i, i+1, i+2) and (i+3, i+2, i+1), the same
            // pattern as the 2D quad, so each face's entries 0 and 3 must be opposite corners. The
            // loop ends with index 36 and i 24.
            while (index < faceNumbers)
            {
                _triangles[index] = i;
                _triangles[index + 1] = i + 1;
                _triangles[index + 2] = i + 2;
                _triangles[index + 3] = i + 3;
                _triangles[index + 4] = i + 2;
                _triangles[index + 5] = i + 1;
                index += 6;
                i += 4;
            }

            // The routines place the eight box corners in entries 0-7 (0-3 on the back plane z =
            // zPos - half, 4-7 on the front) and copy them into faces 8-23. FrameTF grows each
            // array to thirty entries.
            switch (_barPosition)
            {
                case BarPosition.Left:
                    CalVerticesLeftValue3D();
                    break;
                case BarPosition.Right:
                    CalVerticesRightValue3D();
                    break;
                case BarPosition.Top:
                    CalVerticesTopValue3D();
                    break;
                case BarPosition.Bottom:
                    CalVerticesBottomValue3D();
                    break;
                case BarPosition.Horizental:
                    CalVerticesHorizentalValue3D();
                    break;
                case BarPosition.Vertical:
                    CalVerticesVerticalValue3D();
                    break;
                case BarPosition.FrameCASAny:
                    CalVerticesFrameCASAnyValue3D();
                    break;
                case BarPosition.AnyHorizental:
                    CalVerticesAnyHorizentalValue3D();
                    break;
                case BarPosition.AnyVertical:
                    CalVerticesAnyVerticalValue3D();
                    break;
                case BarPosition.Any:
                    CalVerticesAnyValue3D();
                    break;
                case BarPosition.FrameTF:
                    CalVerticesFrameTFValue3D();
                    break;
                default:
                    break;
            }

            #region 计算UVS

            // Each face reuses the 2D UV pattern: entries with the same index mod 4 share one UV,
            // computed from back-face vertices 0-3.
            if (_barPosition == BarPosition.Left || _barPosition == BarPosition.Vertical
                                                 || _barPosition == BarPosition.AnyVertical)
            {
                _uvs[0] = _uvs[4] = _uvs[8] = _uvs[12] = _uvs[16] = _uvs[20] = new Vector2(0, 0);
                _uvs[1] = _uvs[5] = _uvs[9] = _uvs[13] = _uvs[17] = _uvs[21] = new Vector2(0, _vertices[1].y - _vertices[0].y);
                _uvs[2] = _uvs[6] = _uvs[10] = _uvs[14] = _uvs[18] = _uvs[22] = new Vector2(1, _vertices[2].y - _vertices[0].y);
                _uvs[3] = _uvs[7] = _uvs[11] = _uvs[15] = _uvs[19] = _uvs[23] = new Vector2(1, _vertices[3].y - _vertices[0].y);

            }
            else if (_barPosition == BarPosition.FrameTF)
            {
                // Entries 24-29 give UVs to the two end triangles, with u 0.5 at the middle point;
                // 25 and 28 both take v from vertex 25.
                _uvs[0] = _uvs[4] = _uvs[8] = _uvs[12] = _uvs[16] = _uvs[20] = new Vector2(0, 0);
                _uvs[1] = _uvs[5] = _uvs[9] = _uvs[13] = _uvs[17] = _uvs[21] = new Vector2(0, _vertices[1].y - _vertices[0].y);
                _uvs[2] = _uvs[6] = _uvs[10] = _uvs[14] = _uvs[18] = _uvs[22] = new Vector2(1, _vertices[2].y - _vertices[0].y);
                _uvs[3] = _uvs[7] = _uvs[11] = _uvs[15] = _uvs[19] = _uvs[23] = new Vector2(1,  _vertices[3].y - _vertices[0].y);
                _uvs[24] = (new Vector2(0, _vertices[1].y - _vertices[0].y));
                _uvs[25] = (new Vector2(0.5f, _vertices[25].y - _vertices[0].y));
                _uvs[26] = (new Vector2(1, _vertices[3].y - _vertices[0].y));

                _uvs[29] = (new Vector2(0, _vertices[1].y - _vertices[0].y));
                _uvs[28] = (new Vector2(0.5f, _vertices[25].y - _vertices[0].y));
                _uvs[27] = (new Vector2(1, _vertices[3].y - _vertices[0].y));
            }
            else if (_barPosition == BarPosition.Right)
            {
                _uvs[0] = _uvs[4] = _uvs[8] = _uvs[12] = _uvs[16] = _uvs[20] = new Vector2(0, _vertices[0].y - _vertices[2].y);
                _uvs[1] = _uvs[5] = _uvs[9] = _uvs[13] = _uvs[17] = _uvs[21] = new Vector2(0, _vertices[1].y - _vertices[2].y);
                _uvs[2] = _uvs[6] = _uvs[10] = _uvs[14] = _uvs[18] = _uvs[22] = new Vector2(1, 0);
                _uvs[3] = _uvs[7] = _uvs[11] = _uvs[15] = _uvs[19] = _uvs[23] = new Vector2(1, _vertices[3].y - _vertices[2].y);
            }
            else if (_barPosition == BarPosition.Bottom || _barPosition == BarPosition.Horizental
                                                        || _barPosition == BarPosition.AnyHorizental)
            {
                _uvs[0] = _uvs[4] = _uvs[8] = _uvs[12] = _uvs[16] = _uvs[20] = new Vector2(1, 0);
                _uvs[1] = _uvs[5] = _uvs[9] = _uvs[13] = _uvs[17] = _uvs[21] = new Vector2(0, _vertices[1].x - _vertices[0].x);
                _uvs[2] = _uvs[6] = _uvs[10] = _uvs[14] = _uvs[18] = _uvs[22] = new Vector2(1, _vertices[2].x - _vertices[0].x);
                _uvs[3] = _uvs[7] = _uvs[11] = _uvs[15] = _uvs[19] = _uvs[23] = new Vector2(0, _vertices[3].x - _vertices[0].x);
            }
            else if (_barPosition == BarPosition.Top)
            {
                // Same corner choice as the 2D Top UVs, copied to all six faces.
                if (topslopeArea == TopslopeArea.FrameCAS)
                {
                    
                    var distance1 = Vector2.Distance(_vertices[0], _vertices[3]);
                    var distance2 = Vector2.Distance(_vertices[1], _vertices[2]);
                    if (distance2 > distance1)
                    {
                        var midPt = ((Vector2) _vertices[1]);
                        var tmpLine = new Line(_vertices[1], _vertices[3]);
                        var tmpPoint = new UnitPoint(midPt.x, midPt.y);
                        var tmpPoint2 = tmpPoint.Move(-tmpLine.Normal * _barWidthM); //法线反方向运动
                        var midPt2 = new Vector2((float) tmpPoint2.X, (float) tmpPoint2.Y);
                        _uvs[0] = _uvs[4] = _uvs[8] = _uvs[12] = _uvs[16] = _uvs[20] =  new Vector2(1, Vector2.Distance(_vertices[0], midPt2));
                        _uvs[1] = _uvs[5] = _uvs[9] = _uvs[13] = _uvs[17] = _uvs[21] = new Vector2(0, 0);
                        _uvs[2] = _uvs[6] = _uvs[10] = _uvs[14] = _uvs[18] = _uvs[22] = new Vector2(1, Vector2.Distance(_vertices[2], midPt2));
                        _uvs[3] = _uvs[7] = _uvs[11] = _uvs[15] = _uvs[19] = _uvs[23] = new Vector2(0, Vector2.Distance(_vertices[1], _vertices[3]));
                    }
                    else
                    {
                        var midPt = ((Vector2) _vertices[0]);
                        var tmpLine = new Line(_vertices[0], _vertices[2]);
                        var tmpPoint = new UnitPoint(midPt.x, midPt.y);
                        var tmpPoint2 = tmpPoint.Move(tmpLine.Normal * _barWidthM); //法线反方向运动
                        var midPt2 = new Vector2((float) tmpPoint2.X, (float) tmpPoint2.Y);
                        _uvs[0] = _uvs[4] = _uvs[8] = _uvs[12] = _uvs[16] = _uvs[20] = new Vector2(1, 0);
                        _uvs[1] = _uvs[5] = _uvs[9] = _uvs[13] = _uvs[17] = _uvs[21] = new Vector2(0, Vector2.Distance(_vertices[1], midPt2));
                        _uvs[2] = _uvs[6] = _uvs[10] = _uvs[14] = _uvs[18] = _uvs[22] = new Vector2(1, Vector2.Distance(_vertices[2], _vertices[0]));
                        _uvs[3] = _uvs[7] = _uvs[11] = _uvs[15] = _uvs[19] = _uvs[23] = new Vector2(0, Vector2.Distance(_vertices[3], midPt2));
                    }
                }
                else
                {
                    var distance1 = Vector2.Distance(_vertices[1], _vertices[3]);
                    var distance2 = Vector2.Distance(_vertices[0], _vertices[2]);
                    var midPt = ((Vector2) _vertices[1]);
                    var tmpLine = new Line(_vertices[1], _vertices[3]);
                    var tmpPoint = new UnitPoint(midPt.x, midPt.y);

                    var tmpPoint2 = tmpPoint.Move(-tmpLine.Normal * _barWidthM); //法线反方向运动
                    var midPt2 = new Vector2((float) tmpPoint2.X, (float) tmpPoint2.Y);

                    tmpPoint = new UnitPoint(_vertices[3].x, _vertices[3].y);
                    tmpPoint2 = tmpPoint.Move(-tmpLine.Normal * _barWidthM); //法线反方向运动
                    var midPt3 = new Vector2((float) tmpPoint2.X, (float) tmpPoint2.Y);
                    if (distance2 > distance1)
                    {
                        _uvs[0] = _uvs[4] = _uvs[8] = _uvs[12] = _uvs[16] = _uvs[20] = new Vector2(1, 0);
                        _uvs[1] = _uvs[5] = _uvs[9] = _uvs[13] = _uvs[17] = _uvs[21] = new Vector2(0, _vertices[1].x - _vertices[0].x);
                        _uvs[2] = _uvs[6] = _uvs[10] = _uvs[14] = _uvs[18] = _uvs[22] = new Vector2(1, _vertices[2].x - _vertices[0].x);
                        _uvs[3] = _uvs[7] = _uvs[11] = _uvs[15] = _uvs[19] = _uvs[23] = new Vector2(0, _vertices[3].x - _vertices[0].x);
                    }
                    else
                    {
                        _uvs[0] = _uvs[4] = _uvs[8] = _uvs[12] = _uvs[16] = _uvs[20] = new Vector2(1, Vector2.Distance(_vertices[0], midPt2));
                        _uvs[1] = _uvs[5] = _uvs[9] = _uvs[13] = _uvs[17] = _uvs[21] = new Vector2(0, 0);
                        _uvs[2] = _uvs[6] = _uvs[10] = _uvs[14] = _uvs[18] = _uvs[22] = new Vector2(1, Vector2.Distance(_vertices[2], midPt2));
                        _uvs[3] = _uvs[7] = _uvs[11] = _uvs[15] = _uvs[19] = _uvs[23] = new Vector2(0, Vector2.Distance(_vertices[1], _vertices[3]));
                    }
                }
            }
            else if (_barPosition == BarPosition.Any)
            {
                _uvs[0] = _uvs[4] = _uvs[8] = _uvs[12] = _uvs[16] = _uvs[20] = new Vector2(1, 0);
                _uvs[1] = _uvs[5] = _uvs[9] = _uvs[13] = _uvs[17] = _uvs[21] = new Vector2(0,_vertices[1].x - _vertices[0].x);
                _uvs[2] = _uvs[6] = _uvs[10] = _uvs[14] = _uvs[18] = _uvs[22] = new Vector2(1,_vertices[2].x - _vertices[0].x);
                _uvs[3] = _uvs[7] = _uvs[11] = _uvs[15] = _uvs[19] = _uvs[23] = new Vector2(0, _vertices[3].x - _vertices[0].x);
            }
            else
            {
                _uvs[0] = _uvs[4] = _uvs[8] = _uvs[12] = _uvs[16] = _uvs[20] = new Vector2(0, 0);
                _uvs[1] = _uvs[5] = _uvs[9] = _uvs[13] = _uvs[17] = _uvs[21] = new Vector2(0, GetBarlenghtM());
                _uvs[2] = _uvs[6] = _uvs[10] = _uvs[14] = _uvs[18] = _uvs[22] = new Vector2(1, 0);
                _uvs[3] = _uvs[7] = _uvs[11] = _uvs[15] = _uvs[19] = _uvs[23] = new Vector2(1, GetBarlenghtM());
            }
            // _vertices4 gets a copy of every 3D vertex, including the six extra FrameTF entries.
            for (int j = 0; j < _vertices.Length; j++)
            {
                _vertices4[j] = new Vector4(_vertices[j].x, _vertices[j].y, _vertices[j].z, 0);
            }

            for (int j = 0; j < _normals.Length; j += 4)
            {
                _normals[j] = (_vertices[j]);
            }

            // Per-face normals in face order: back (-z), front (+z), then the -x, +x, +y and -y
            // sides. This matches the copy order in the vertex routines, where faces 8-11 lie on
            // -x, 12-15 on +x, 16-19 on +y and 20-23 on -y.
            _normals[0] = Vector3.back;
            _normals[1] = Vector3.back;
            _normals[2] = Vector3.back;
            _normals[3] = Vector3.back;
            _normals[4] = Vector3.forward;
            _normals[5] = Vector3.forward;
            _normals[6] = Vector3.forward;
            _normals[7] = Vector3.forward;
            _normals[8] = Vector3.left;
            _normals[9] = Vector3.left;
            _normals[10] = Vector3.left;
            _normals[11] = Vector3.left;
            _normals[12] = Vector3.right;
            _normals[13] = Vector3.right;
            _normals[14] = Vector3.right;
            _normals[15] = Vector3.right;
            _normals[16] = Vector3.up;
            _normals[17] = Vector3.up;
            _normals[18] = Vector3.up;
            _normals[19] = Vector3.up;
            _normals[20] = Vector3.down;
            _normals[21] = Vector3.down;
            _normals[22] = Vector3.down;
            _normals[23] = Vector3.down;

            #endregion
        }
        #region 3DRegion
        /// <summary>
        /// 计算顶点(单位：米)_竖直Left
        /// </summary>
        private void CalVerticesLeftValue3D()
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点数组异常");
            }

            #region 计算顶点

            // Back-plane corners 0-3 follow the 2D Left layout at z = zPos - half. Entries 4 and 5
            // repeat 2 and 3, and 6 and 7 repeat 0 and 1, at z = zPos + half. With the default
            // depth and zPos 0 the planes sit at -0.05 and 0.05.
            var barWidthM = _barWidthM;
            var halfWidthM = barWidthM * 0.5f;
            var halfLengthM = HalfLengthM;
            var halfZLength = HalfZLength;
            if (_barCutType == BarCutType.Cut45)
            {
                _vertices[0] = new Vector3(-halfWidthM, -halfLengthM, zPos - halfZLength);
                _vertices[1] = new Vector3(-halfWidthM, halfLengthM, zPos - halfZLength);
                _vertices[2] = new Vector3(halfWidthM, -halfLengthM + barWidthM, zPos - halfZLength);
                _vertices[3] = new Vector3(halfWidthM, halfLengthM - barWidthM, zPos - halfZLength);
                _vertices[4] = new Vector3(halfWidthM, -halfLengthM + barWidthM, zPos + halfZLength);
                _vertices[5] = new Vector3(halfWidthM, halfLengthM - barWidthM, zPos + halfZLength);
                _vertices[6] = new Vector3(-halfWidthM, -halfLengthM, zPos + halfZLength);
                _vertices[7] = new Vector3(-halfWidthM, halfLengthM, zPos + halfZLength);
            }
            else if (_barCutType == BarCutType.Cut90)
            {
                _vertices[0] = new Vector3(-halfWidthM, -halfLengthM, zPos - halfZLength);
                _vertices[1] = new Vector3(-halfWidthM, halfLengthM, zPos - halfZLength);
                _vertices[2] = new Vector3(halfWidthM, -halfLengthM, zPos - halfZLength);
                _vertices[3] = new Vector3(halfWidthM, halfLengthM, zPos - halfZLength);
                _vertices[4] = new Vector3(halfWidthM, -halfLengthM, zPos + halfZLength);
                _vertices[5] = new Vector3(halfWidthM, halfLengthM, zPos + halfZLength);
                _vertices[6] = new Vector3(-halfWidthM, -halfLengthM, zPos + halfZLength);
                _vertices[7] = new Vector3(-halfWidthM, halfLengthM, zPos + halfZLength);
            }
            else
            {
                _vertices[0] = new Vector3(-halfWidthM, -halfLengthM, zPos - halfZLength);
                _vertices[1] = new Vector3(-halfWidthM, halfLengthM, zPos - halfZLength);
                _vertices[2] = new Vector3(halfWidthM, -halfLengthM + barWidthM, zPos - halfZLength);
                _vertices[3] = new Vector3(halfWidthM, halfLengthM - barWidthM, zPos - halfZLength);
                _vertices[4] = new Vector3(halfWidthM, -halfLengthM + barWidthM, zPos + halfZLength);
                _vertices[5] = new Vector3(halfWidthM, halfLengthM - barWidthM, zPos + halfZLength);
                _vertices[6] = new Vector3(-halfWidthM, -halfLengthM, zPos + halfZLength);
                _vertices[7] = new Vector3(-halfWidthM, halfLengthM, zPos + halfZLength);
            }

            #endregion

            #region topslope

            if (topslopeArea == TopslopeArea.FrameNormal) //Tope =>竖框
            {
                if (Math.Abs(_topslope) < VirtualCCHelper.FloatEpsilon)
                {
                }
                else
                {
                    //角度转弧度
                    var radians = VirtualCCHelper.ConvertDegreesToRadians(_topslope);

                    if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightInclined)
                    {
                        #region 修正D点坐标(顶-直角)

                        //顶点C到倾角线的垂足点
                        var pa = new Vector2((float) (-halfWidthM + barWidthM / Math.Sin(radians)), halfLengthM);
                        //倾角方向直线上点
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));
                        //右边直线
                        var pc = new Vector2(halfWidthM, barWidthM);
                        var pd = new Vector2(halfWidthM, 0);

                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc, pd);
                        // Each corrected corner is written to its back and front copies, each
                        // keeping its own z. Corner 3 pairs with 5 and corner 1 with 7 throughout
                        // the 3D routines.
                        _vertices[3] = new Vector3(intersection2.x, intersection2.y, _vertices[3].z);
                        _vertices[5] = new Vector3(intersection2.x, intersection2.y, _vertices[5].z);

                        #endregion
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightH)
                    {
                        var pa = new Vector2((float) (-halfWidthM + barWidthM / Math.Sin(radians)), halfLengthM);
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));
                        var pc0 = new Vector2(halfWidthM, barWidthM);
                        var pd0 = new Vector2(halfWidthM, 0);
                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc0, pd0);
                        _vertices[3] = new Vector3(intersection2.x, intersection2.y, _vertices[3].z);
                        _vertices[5] = new Vector3(intersection2.x, intersection2.y, _vertices[5].z);


                        var pc1 = new Vector2(-halfWidthM, barWidthM);
                        var pd1 = new Vector2(-halfWidthM, 0);
                        var intersection1 = VirtualCCHelper.GetIntersection(pa, pb, pc1, pd1);
                        _vertices[1] = new Vector3(intersection1.x, intersection1.y, _vertices[1].z);
                        _vertices[7] = new Vector3(intersection1.x, intersection1.y, _vertices[7].z);
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.Straight2D)
                    {
                        var pa = ((Vector2) _vertices[1]);
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));
                        var pc = new Vector2(halfWidthM, barWidthM);
                        var pd = new Vector2(halfWidthM, 0);
                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc, pd);
                        _vertices[3] = new Vector3(intersection2.x, intersection2.y, _vertices[3].z);
                        _vertices[5] = new Vector3(intersection2.x, intersection2.y, _vertices[5].z);
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightLowCut)
                    {
                        if (_topslope > 0 && _topslope < 180)
                        {
                            _vertices[3] = new Vector3(halfWidthM, _vertices[1].y, _vertices[3].z);
                            _vertices[5] = new Vector3(halfWidthM, _vertices[1].y, _vertices[5].z);
                        }
                        else if (_topslope > -180 && _topslope < 0)
                        {
                            //顶点C到倾角线的垂足点
                            var pa = new Vector2((float) (-halfWidthM + barWidthM / Math.Sin(radians)), (halfLengthM));
                            //倾角方向直线上点
                            var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));
                            //右边直线
                            var pc = new Vector2(halfWidthM, barWidthM);
                            var pd = new Vector2(halfWidthM, 0);

                            var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc, pd);
                            _vertices[3] = new Vector3(intersection2.x, intersection2.y, _vertices[3].z);
                            _vertices[5] = new Vector3(intersection2.x, intersection2.y, _vertices[5].z);
                        }
                    }
                }
            }
            else if (topslopeArea == TopslopeArea.FrameCA)
            {
                if (Math.Abs(_topslope) < VirtualCCHelper.FloatEpsilon)
                {
                }
                else
                {
                    //角度转弧度
                    var radians = VirtualCCHelper.ConvertDegreesToRadians(_topslope);


                    #region 修正C点坐标(顶-平行角度)

                    //倾角方向直线点
                    var pa = new Vector2(-halfWidthM, halfLengthM);
                    //倾角方向直线上点
                    var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                    var pc = new Vector2(halfWidthM, barWidthM);
                    var pd = new Vector2(halfWidthM, 0);

                    var intersection4 = VirtualCCHelper.GetIntersection(pa, pb, pc, pd);
                    _vertices[3] = new Vector3(intersection4.x, intersection4.y, _vertices[3].z);
                    _vertices[5] = new Vector3(intersection4.x, intersection4.y, _vertices[5].z);

                    #endregion
                }
            }

            #endregion

            // Faces are copied after the slope corrections, so every side sees the moved corners:
            // 8-11 from 6,7,0,1, 12-15 from 2,3,4,5, 16-19 from 1,7,3,5 and 20-23 from 2,4,0,6.
            // Unlike the 2D routine, offsets and profile lengths are not written.
            _vertices[8] = _vertices[6];
            _vertices[9] = _vertices[7];
            _vertices[10] = _vertices[0];
            _vertices[11] = _vertices[1];
            _vertices[12] = _vertices[2];
            _vertices[13] = _vertices[3];
            _vertices[14] = _vertices[4];
            _vertices[15] = _vertices[5];
            _vertices[16] = _vertices[1];
            _vertices[17] = _vertices[7];
            _vertices[18] = _vertices[3];
            _vertices[19] = _vertices[5];
            _vertices[20] = _vertices[2];
            _vertices[21] = _vertices[4];
            _vertices[22] = _vertices[0];
            _vertices[23] = _vertices[6];
        }

        /// <summary>
        /// 计算顶点(单位：米)_竖直Righ
        /// </summary>
        private void CalVerticesRightValue3D()
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点及三角数组异常");
            }

            #region 计算顶点

            // For Cut90 and other non-Cut45 cuts, the join-type correction runs inside the branch
            // without testing topslopeArea. The topslopeArea region after the branches then runs
            // for every cut type, and for Cut45 it is the only place the slope moves corners.
            var barWidthM = _barWidthM;
            var halfWidthM = barWidthM * 0.5f;
            var halfLengthM = HalfLengthM;

            var halfZLength = HalfZLength;
            if (_barCutType == BarCutType.Cut45)
            {
                _vertices[0] = new Vector3(-halfWidthM, -halfLengthM + barWidthM, zPos - halfZLength);
                _vertices[1] = new Vector3(-halfWidthM, halfLengthM - barWidthM, zPos - halfZLength);
                _vertices[2] = new Vector3(halfWidthM, -halfLengthM, zPos - halfZLength);
                _vertices[3] = new Vector3(halfWidthM, halfLengthM, zPos - halfZLength);
                _vertices[4] = new Vector3(halfWidthM, -halfLengthM, zPos + halfZLength);
                _vertices[5] = new Vector3(halfWidthM, halfLengthM, zPos + halfZLength);
                _vertices[6] = new Vector3(-halfWidthM, -halfLengthM + barWidthM, zPos + halfZLength);
                _vertices[7] = new Vector3(-halfWidthM, halfLengthM - barWidthM, zPos + halfZLength);
            }
            else if (_barCutType == BarCutType.Cut90)
            {
                _vertices[0] = new Vector3(-halfWidthM, -halfLengthM, zPos - halfZLength);
                _vertices[1] = new Vector3(-halfWidthM, halfLengthM, zPos - halfZLength);
                _vertices[2] = new Vector3(halfWidthM, -halfLengthM, zPos - halfZLength);
                _vertices[3] = new Vector3(halfWidthM, halfLengthM, zPos - halfZLength);
                _vertices[4] = new Vector3(halfWidthM, -halfLengthM, zPos + halfZLength);
                _vertices[5] = new Vector3(halfWidthM, halfLengthM, zPos + halfZLength);
                _vertices[6] = new Vector3(-halfWidthM, -halfLengthM, zPos + halfZLength);
                _vertices[7] = new Vector3(-halfWidthM, halfLengthM, zPos + halfZLength);
                // This correction does not check topslopeArea, so Null and FrameCA areas also get
                // the join-type rule here.
                if (Math.Abs(_topslope) < VirtualCCHelper.FloatEpsilon)
                {
                }
                else
                {
                    //角度转弧度
                    var radians = VirtualCCHelper.ConvertDegreesToRadians(_topslope);

                    if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightInclined)
                    {
                        #region 修正B点坐标(顶-直角)

                        //顶点C到倾角线的垂足点
                        var pa = new Vector2((float) (halfWidthM + barWidthM / Math.Sin(radians)), halfLengthM);
                        //倾角方向直线上点
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                        //左边直线
                        var pc = new Vector2(-halfWidthM, barWidthM);
                        var pd = new Vector2(-halfWidthM, 0);


                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc, pd);
                        _vertices[1] = new Vector3(intersection2.x, intersection2.y, _vertices[1].z);
                        _vertices[7] = new Vector3(intersection2.x, intersection2.y, _vertices[7].z);

                        #endregion
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightH)
                    {
                        var pa = new Vector2((float) (halfWidthM + barWidthM / Math.Sin(radians)), halfLengthM);
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                        var pc1 = new Vector2(-halfWidthM, barWidthM);
                        var pd1 = new Vector2(-halfWidthM, 0);
                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc1, pd1);
                        _vertices[1] = new Vector3(intersection2.x, intersection2.y, _vertices[1].z);
                        _vertices[7] = new Vector3(intersection2.x, intersection2.y, _vertices[7].z);

                        var pc0 = new Vector2(halfWidthM, barWidthM);
                        var pd0 = new Vector2(halfWidthM, 0);
                        var intersection1 = VirtualCCHelper.GetIntersection(pa, pb, pc0, pd0);
                        _vertices[3] = new Vector3(intersection1.x, intersection1.y, _vertices[3].z);
                        _vertices[5] = new Vector3(intersection1.x, intersection1.y, _vertices[5].z);
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.Straight2D)
                    {
                        var pa = ((Vector2) _vertices[3]);
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));
                        var pc = new Vector2(-halfWidthM, barWidthM);
                        var pd = new Vector2(-halfWidthM, 0);
                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc, pd);
                        _vertices[1] = new Vector3(intersection2.x, intersection2.y, _vertices[1].z);
                        _vertices[7] = new Vector3(intersection2.x, intersection2.y, _vertices[7].z);
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightLowCut)
                    {
                        if (_topslope > 0 && _topslope < 180)
                        {
                            //顶点C到倾角线的垂足点
                            var pa = new Vector2((float) (halfWidthM + barWidthM / Math.Sin(radians)), (halfLengthM));
                            //倾角方向直线上点
                            var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                            //左边直线
                            var pc = new Vector2(-halfWidthM, barWidthM);
                            var pd = new Vector2(-halfWidthM, 0);

                            var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc, pd);
                            _vertices[1] = new Vector3(intersection2.x, intersection2.y, _vertices[1].z);
                            _vertices[7] = new Vector3(intersection2.x, intersection2.y, _vertices[7].z);
                        }
                        else if (_topslope > -180 && _topslope < 0)
                        {
                            _vertices[1] = new Vector3(-halfWidthM, _vertices[3].y, _vertices[1].z);
                            _vertices[7] = new Vector3(-halfWidthM, _vertices[3].y, _vertices[7].z);
                        }
                    }
                }

                // Face copies are made inside the branch and again at the end of the method, after
                // the region below.
                _vertices[8] = _vertices[6];
                _vertices[9] = _vertices[7];
                _vertices[10] = _vertices[0];
                _vertices[11] = _vertices[1];
                _vertices[12] = _vertices[2];
                _vertices[13] = _vertices[3];
                _vertices[14] = _vertices[4];
                _vertices[15] = _vertices[5];
                _vertices[16] = _vertices[1];
                _vertices[17] = _vertices[7];
                _vertices[18] = _vertices[3];
                _vertices[19] = _vertices[5];
                _vertices[20] = _vertices[2];
                _vertices[21] = _vertices[4];
                _vertices[22] = _vertices[0];
                _vertices[23] = _vertices[6];
            }
            else
            {
                _vertices[0] = new Vector3(-halfWidthM, -halfLengthM + barWidthM, zPos - halfZLength);
                _vertices[1] = new Vector3(-halfWidthM, halfLengthM - barWidthM, zPos - halfZLength);
                _vertices[2] = new Vector3(halfWidthM, -halfLengthM, zPos - halfZLength);
                _vertices[3] = new Vector3(halfWidthM, halfLengthM, zPos - halfZLength);
                _vertices[4] = new Vector3(halfWidthM, -halfLengthM, zPos + halfZLength);
                _vertices[5] = new Vector3(halfWidthM, halfLengthM, zPos + halfZLength);
                _vertices[6] = new Vector3(-halfWidthM, -halfLengthM + barWidthM, zPos + halfZLength);
                _vertices[7] = new Vector3(-halfWidthM, halfLengthM - barWidthM, zPos + halfZLength);
                if (Math.Abs(_topslope) < VirtualCCHelper.FloatEpsilon)
                {
                }
                else
                {
                    //角度转弧度
                    var radians = VirtualCCHelper.ConvertDegreesToRadians(_topslope);

                    if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightInclined)
                    {
                        #region 修正B点坐标(顶-直角)

                        //顶点C到倾角线的垂足点
                        var pa = new Vector2((float) (halfWidthM + barWidthM / Math.Sin(radians)), halfLengthM);
                        //倾角方向直线上点
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                        //左边直线
                        var pc = new Vector2(-halfWidthM, barWidthM);
                        var pd = new Vector2(-halfWidthM, 0);
                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc, pd);
                        _vertices[1] = new Vector3(intersection2.x, intersection2.y, _vertices[1].z);
                        _vertices[7] = new Vector3(intersection2.x, intersection2.y, _vertices[7].z);

                        #endregion
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightH)
                    {
                        var pa = new Vector2((float) (halfWidthM + barWidthM / Math.Sin(radians)), halfLengthM);
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                        var pc1 = new Vector2(-halfWidthM, barWidthM);
                        var pd1 = new Vector2(-halfWidthM, 0);
                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc1, pd1);
                        _vertices[1] = new Vector3(intersection2.x, intersection2.y, _vertices[1].z);
                        _vertices[7] = new Vector3(intersection2.x, intersection2.y, _vertices[7].z);

                        var pc0 = new Vector2(halfWidthM, barWidthM);
                        var pd0 = new Vector2(halfWidthM, 0);
                        var intersection1 = VirtualCCHelper.GetIntersection(pa, pb, pc0, pd0);
                        _vertices[3] = new Vector3(intersection1.x, intersection1.y, _vertices[3].z);
                        _vertices[5] = new Vector3(intersection1.x, intersection1.y, _vertices[5].z);
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.Straight2D)
                    {
                        var pa = ((Vector2) _vertices[3]);
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));
                        var pc = new Vector2(-halfWidthM, barWidthM);
                        var pd = new Vector2(-halfWidthM, 0);
                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc, pd);
                        _vertices[1] = new Vector3(intersection2.x, intersection2.y, _vertices[1].z);
                        _vertices[7] = new Vector3(intersection2.x, intersection2.y, _vertices[7].z);
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightLowCut)
                    {
                        if (_topslope > 0 && _topslope < 180)
                        {
                            //顶点C到倾角线的垂足点
                            var pa = new Vector2((float) (halfWidthM + barWidthM / Math.Sin(radians)), (halfLengthM));
                            //倾角方向直线上点
                            var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                            //左边直线
                            var pc = new Vector2(-halfWidthM, barWidthM);
                            var pd = new Vector2(-halfWidthM, 0);
                            var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc, pd);
                            _vertices[1] = new Vector3(intersection2.x, intersection2.y, _vertices[1].z);
                            _vertices[7] = new Vector3(intersection2.x, intersection2.y, _vertices[7].z);
                        }
                        else if (_topslope > -180 && _topslope < 0)
                        {
                            _vertices[1] = new Vector3(-halfWidthM, _vertices[3].y, _vertices[1].z);
                            _vertices[7] = new Vector3(-halfWidthM, _vertices[3].y, _vertices[7].z);
                        }
                    }
                }

                _vertices[8] = _vertices[6];
                _vertices[9] = _vertices[7];
                _vertices[10] = _vertices[0];
                _vertices[11] = _vertices[1];
                _vertices[12] = _vertices[2];
                _vertices[13] = _vertices[3];
                _vertices[14] = _vertices[4];
                _vertices[15] = _vertices[5];
                _vertices[16] = _vertices[1];
                _vertices[17] = _vertices[7];
                _vertices[18] = _vertices[3];
                _vertices[19] = _vertices[5];
                _vertices[20] = _vertices[2];
                _vertices[21] = _vertices[4];
                _vertices[22] = _vertices[0];
                _vertices[23] = _vertices[6];
            }

            #endregion

            #region topslope

            // This region starts from the corners left by the branch above and writes its results
            // to the 1/7 and 3/5 pairs.
            if (topslopeArea == TopslopeArea.FrameNormal) //Tope =>竖框
            {
                if (Math.Abs(_topslope) < VirtualCCHelper.FloatEpsilon)
                {
                }
                else
                {
                    //角度转弧度
                    var radians = VirtualCCHelper.ConvertDegreesToRadians(_topslope);

                    if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightInclined)
                    {
                        #region 修正B点坐标(顶-直角)

                        //顶点C到倾角线的垂足点
                        var pa = new Vector2((float) (halfWidthM + barWidthM / Math.Sin(radians)), halfLengthM);
                        //倾角方向直线上点
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                        //左边直线
                        var pc = new Vector2(-halfWidthM, barWidthM);
                        var pd = new Vector2(-halfWidthM, 0);


                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc, pd);
                        _vertices[1] = new Vector3(intersection2.x, intersection2.y, _vertices[1].z);
                        _vertices[7] = new Vector3(intersection2.x, intersection2.y, _vertices[7].z);

                        #endregion
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightH)
                    {
                        var pa = new Vector2((float) (halfWidthM + barWidthM / Math.Sin(radians)), halfLengthM);
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                        var pc1 = new Vector2(-halfWidthM, barWidthM);
                        var pd1 = new Vector2(-halfWidthM, 0);
                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc1, pd1);
                        _vertices[1] = new Vector3(intersection2.x, intersection2.y, _vertices[1].z);
                        _vertices[7] = new Vector3(intersection2.x, intersection2.y, _vertices[7].z);

                        var pc0 = new Vector2(halfWidthM, barWidthM);
                        var pd0 = new Vector2(halfWidthM, 0);
                        var intersection1 = VirtualCCHelper.GetIntersection(pa, pb, pc0, pd0);
                        _vertices[3] = new Vector3(intersection1.x, intersection1.y, _vertices[3].z);
                        _vertices[5] = new Vector3(intersection1.x, intersection1.y, _vertices[5].z);
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.Straight2D)
                    {
                        var pa = ((Vector2) _vertices[3]);
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));
                        var pc = new Vector2(-halfWidthM, barWidthM);
                        var pd = new Vector2(-halfWidthM, 0);
                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc, pd);
                        _vertices[1] = new Vector3(intersection2.x, intersection2.y, _vertices[1].z);
                        _vertices[7] = new Vector3(intersection2.x, intersection2.y, _vertices[7].z);
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightLowCut)
                    {
                        if (_topslope > 0 && _topslope < 180)
                        {
                            //顶点C到倾角线的垂足点
                            var pa = new Vector2((float) (halfWidthM + barWidthM / Math.Sin(radians)), (halfLengthM));
                            //倾角方向直线上点
                            var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                            //左边直线
                            var pc = new Vector2(-halfWidthM, barWidthM);
                            var pd = new Vector2(-halfWidthM, 0);


                            var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc, pd);
                            _vertices[1] = new Vector3(intersection2.x, intersection2.y, _vertices[1].z);
                            _vertices[7] = new Vector3(intersection2.x, intersection2.y, _vertices[7].z);
                        }
                        else if (_topslope > -180 && _topslope < 0)
                        {
                            _vertices[1] = new Vector3(-halfWidthM, _vertices[3].y, _vertices[1].z);
                            _vertices[7] = new Vector3(-halfWidthM, _vertices[3].y, _vertices[7].z);
                        }
                    }
                }
            }
            else if (topslopeArea == TopslopeArea.FrameCA)
            {
                if (Math.Abs(_topslope) < VirtualCCHelper.FloatEpsilon)
                {
                }
                else
                {
                    //角度转弧度
                    var radians = VirtualCCHelper.ConvertDegreesToRadians(_topslope);

                    #region 修正C点坐标(顶-平行角度)

                    //倾角方向直线点
                    var pa = new Vector2(halfWidthM, halfLengthM);
                    //倾角方向直线上点
                    var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                    var pc = new Vector2(-halfWidthM, barWidthM);
                    var pd = new Vector2(-halfWidthM, 0);


                    var intersection4 = VirtualCCHelper.GetIntersection(pa, pb, pc, pd);
                    _vertices[1] = new Vector3(intersection4.x, intersection4.y, _vertices[1].z);
                    _vertices[7] = new Vector3(intersection4.x, intersection4.y, _vertices[7].z);

                    #endregion
                }
            }

            #endregion

            // Final face copies, so the faces reflect whatever the region above changed.
            _vertices[8] = _vertices[6];
            _vertices[9] = _vertices[7];
            _vertices[10] = _vertices[0];
            _vertices[11] = _vertices[1];
            _vertices[12] = _vertices[2];
            _vertices[13] = _vertices[3];
            _vertices[14] = _vertices[4];
            _vertices[15] = _vertices[5];
            _vertices[16] = _vertices[1];
            _vertices[17] = _vertices[7];
            _vertices[18] = _vertices[3];
            _vertices[19] = _vertices[5];
            _vertices[20] = _vertices[2];
            _vertices[21] = _vertices[4];
            _vertices[22] = _vertices[0];
            _vertices[23] = _vertices[6];
        }

        /// <summary>
        /// 计算顶点(单位：米)_水平Top
        /// </summary>
        private void CalVerticesTopValue3D()
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点及三角数组异常");
            }

            #region 计算顶点

            // Top3D branches on the cut type first. Cut45 and unknown cuts apply join-type rules
            // whenever the slope is nonzero, without testing topslopeArea; only the Cut90 branch
            // handles FrameCAS.
            var barWidthM = _barWidthM;
            var halfWidthM = barWidthM * 0.5f;
            var halfLengthM = HalfLengthM;
            var halfZLength = HalfZLength;
            if (_barCutType == BarCutType.Cut45)
            {
                _vertices[0] = new Vector3(-halfLengthM + barWidthM, -halfWidthM, zPos - halfZLength);
                _vertices[1] = new Vector3(-halfLengthM, halfWidthM, zPos - halfZLength);
                _vertices[2] = new Vector3(halfLengthM - barWidthM, -halfWidthM, zPos - halfZLength);
                _vertices[3] = new Vector3(halfLengthM, halfWidthM, zPos - halfZLength);
                _vertices[4] = new Vector3(halfLengthM - barWidthM, -halfWidthM, zPos + halfZLength);
                _vertices[5] = new Vector3(halfLengthM, halfWidthM, zPos + halfZLength);
                _vertices[6] = new Vector3(-halfLengthM + barWidthM, -halfWidthM, zPos + halfZLength);
                _vertices[7] = new Vector3(-halfLengthM, halfWidthM, zPos + halfZLength);

                if (Math.Abs(_topslope) < VirtualCCHelper.FloatEpsilon)
                {
                }
                else
                {
                    // cp is read once. For a sloped Top bar it is the P1M-P2M midpoint moved half
                    // a width along the negated Normal, so P1M - cp and P2M - cp become the sloped
                    // top corners on both planes.
                    Vector2 cp = CenterPtM;
                    _vertices[1] = new Vector3((P1M - cp).x, (P1M - cp).y, _vertices[1].z);
                    _vertices[3] = new Vector3((P2M - cp).x, (P2M - cp).y, _vertices[3].z);
                    _vertices[7] = new Vector3((P1M - cp).x, (P1M - cp).y, _vertices[7].z);
                    _vertices[5] = new Vector3((P2M - cp).x, (P2M - cp).y, _vertices[5].z);
                    //角度转弧度
                    var radians = VirtualCCHelper.ConvertDegreesToRadians(_topslope);

                    if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightInclined)
                    {
                        #region 修正C点

                        // Same bottom-line construction as the 2D Top routine; results go to the
                        // 0/6 and 2/4 pairs.
                        var pa = new Vector2((float) (_vertices[3].x + barWidthM / Math.Sin(radians)), _vertices[3].y);
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                        var pc1 = new Vector2(_vertices[1].x + barWidthM, barWidthM);
                        var pd1 = new Vector2(_vertices[1].x + barWidthM, 0);
                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc1, pd1);
                        _vertices[0] = new Vector3(intersection2.x, intersection2.y, _vertices[0].z);
                        _vertices[6] = new Vector3(intersection2.x, intersection2.y, _vertices[6].z);


                        var pc0 = new Vector2(_vertices[3].x - barWidthM, barWidthM);
                        var pd0 = new Vector2(_vertices[3].x - barWidthM, 0);
                        var intersection4 = VirtualCCHelper.GetIntersection(pa, pb, pc0, pd0);
                        _vertices[2] = new Vector3(intersection4.x, intersection4.y, _vertices[2].z);
                        _vertices[4] = new Vector3(intersection4.x, intersection4.y, _vertices[4].z);

                        #endregion
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightH) //直角
                    {
                        //倾角方向,垂直于左垂直框
                        var pc1 = new Vector2(_vertices[1].x, _vertices[1].y - (float) (barWidthM / Math.Cos(radians)));
                        // Lower corners are dropped vertically by width/cos(slope), as in 2D; 30°
                        // and width 0.05 give 0.0577.
                        _vertices[0] = new Vector3(pc1.x, pc1.y, _vertices[0].z);
                        _vertices[6] = new Vector3(pc1.x, pc1.y, _vertices[6].z);
                        //倾角方向,垂直于右垂直框
                        var pc0 = new Vector2(_vertices[3].x, _vertices[3].y - (float) (barWidthM / Math.Cos(radians)));
                        _vertices[2] = new Vector3(pc0.x, pc0.y, _vertices[2].z);
                        _vertices[4] = new Vector3(pc0.x, pc0.y, _vertices[4].z);
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.Straight2D) //直角
                    {
                        // Top corners move along the slope first, then the bottom corners are
                        // placed under the new top corners, in the same order as the 2D routine.
                        var pa = ((Vector2) _vertices[1]);
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));
                        var pc1 = new Vector2(_vertices[1].x + barWidthM, barWidthM);
                        var pd1 = new Vector2(_vertices[1].x + barWidthM, 0);
                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc1, pd1);
                        _vertices[1] = new Vector3(intersection2.x, intersection2.y, _vertices[1].z);
                        _vertices[7] = new Vector3(intersection2.x, intersection2.y, _vertices[7].z);


                        var pc0 = new Vector2(_vertices[3].x - barWidthM, barWidthM);
                        var pd0 = new Vector2(_vertices[3].x - barWidthM, 0);
                        var intersection4 = VirtualCCHelper.GetIntersection(pa, pb, pc0, pd0);
                        _vertices[3] = new Vector3(intersection4.x, intersection4.y, _vertices[3].z);
                        _vertices[5] = new Vector3(intersection4.x, intersection4.y, _vertices[5].z);
                        var pa1 = new Vector2((float) (_vertices[3].x + barWidthM / Math.Sin(radians)), _vertices[3].y);
                        var pb1 = new Vector2((float) (pa1.x + Math.Cos(radians)), (float) (pa1.y + Math.Sin(radians)));

                        var pc11 = new Vector2(_vertices[1].x, barWidthM);
                        var pd11 = new Vector2(_vertices[1].x, 0);
                        var intersection6 = VirtualCCHelper.GetIntersection(pa1, pb1, pc11, pd11);
                        _vertices[0] = new Vector3(intersection6.x, intersection6.y, _vertices[0].z);
                        _vertices[6] = new Vector3(intersection6.x, intersection6.y, _vertices[6].z);


                        var pc22 = new Vector2(_vertices[3].x, barWidthM);
                        var pd22 = new Vector2(_vertices[3].x, 0);
                        var intersection7 = VirtualCCHelper.GetIntersection(pa1, pb1, pc22, pd22);
                        _vertices[2] = new Vector3(intersection7.x, intersection7.y, _vertices[2].z);
                        _vertices[4] = new Vector3(intersection7.x, intersection7.y, _vertices[4].z);
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightLowCut)
                    {
                        // Positive slope cuts corner 0 horizontally at y = v1.y, and negative
                        // slope cuts corner 2 at y = v3.y; the other corner comes from a vertical
                        // inset one width from the end.
                        if (_topslope > 0 && _topslope < 180)
                        {
                            var pa = new Vector2((float) (_vertices[3].x + barWidthM / Math.Sin(radians)),
                                _vertices[3].y);
                            var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                            var pc1 = new Vector2(_vertices[1].x + barWidthM, _vertices[1].y);
                            var pd1 = new Vector2(0, _vertices[1].y);
                            var intersection6 = VirtualCCHelper.GetIntersection(pa, pb, pc1, pd1);
                            _vertices[0] = new Vector3(intersection6.x, intersection6.y, _vertices[0].z);
                            _vertices[6] = new Vector3(intersection6.x, intersection6.y, _vertices[6].z);
                            var pc0 = new Vector2(_vertices[3].x - barWidthM, barWidthM);
                            var pd0 = new Vector2(_vertices[3].x - barWidthM, 0);
                            var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc0, pd0);
                            _vertices[2] = new Vector3(intersection2.x, intersection2.y, _vertices[2].z);
                            _vertices[4] = new Vector3(intersection2.x, intersection2.y, _vertices[4].z);
                        }
                        else if (_topslope > -180 && _topslope < 0)
                        {
                            var pa = new Vector2((float) (_vertices[3].x + barWidthM / Math.Sin(radians)),
                                _vertices[3].y);
                            var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                            var pc1 = new Vector2(_vertices[1].x + barWidthM, _vertices[1].y);
                            var pd1 = new Vector2(_vertices[1].x + barWidthM, 0);
                            var intersection6 = VirtualCCHelper.GetIntersection(pa, pb, pc1, pd1);
                            _vertices[0] = new Vector3(intersection6.x, intersection6.y, _vertices[0].z);
                            _vertices[6] = new Vector3(intersection6.x, intersection6.y, _vertices[6].z);

                            var pc0 = new Vector2(_vertices[3].x - barWidthM, _vertices[3].y);
                            var pd0 = new Vector2(0, _vertices[3].y);
                            var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc0, pd0);
                            _vertices[2] = new Vector3(intersection2.x, intersection2.y, _vertices[2].z);
                            _vertices[4] = new Vector3(intersection2.x, intersection2.y, _vertices[4].z);
                        }
                    }
                }

                // Face copies for the Cut45 branch, made after its corrections.
                _vertices[8] = _vertices[6];
                _vertices[9] = _vertices[7];
                _vertices[10] = _vertices[0];
                _vertices[11] = _vertices[1];
                _vertices[12] = _vertices[2];
                _vertices[13] = _vertices[3];
                _vertices[14] = _vertices[4];
                _vertices[15] = _vertices[5];
                _vertices[16] = _vertices[1];
                _vertices[17] = _vertices[7];
                _vertices[18] = _vertices[3];
                _vertices[19] = _vertices[5];
                _vertices[20] = _vertices[2];
                _vertices[21] = _vertices[4];
                _vertices[22] = _vertices[0];
                _vertices[23] = _vertices[6];
            }
            else
                if (_barCutType == BarCutType.Cut90)
            {
                #region Cut90

                // A square box first. FrameCAS then replaces the top corners with P1M and P2M
                // relative to CenterPtM and drops the bottom corners onto the line one width
                // below, whatever the slope value.
                _vertices[0] = new Vector3(-halfLengthM, -halfWidthM, zPos - halfZLength);
                _vertices[1] = new Vector3(-halfLengthM, halfWidthM, zPos - halfZLength);
                _vertices[2] = new Vector3(halfLengthM, -halfWidthM, zPos - halfZLength);
                _vertices[3] = new Vector3(halfLengthM, halfWidthM, zPos - halfZLength);
                _vertices[4] = new Vector3(halfLengthM, -halfWidthM, zPos + halfZLength);
                _vertices[5] = new Vector3(halfLengthM, halfWidthM, zPos + halfZLength);
                _vertices[6] = new Vector3(-halfLengthM, -halfWidthM, zPos + halfZLength);
                _vertices[7] = new Vector3(-halfLengthM, halfWidthM, zPos + halfZLength);
                if (topslopeArea == TopslopeArea.FrameCAS)
                {
                    _vertices[1] = new Vector3((P1M - CenterPtM).x, (P1M - CenterPtM).y, zPos - halfZLength);
                    _vertices[3] = new Vector3((P2M - CenterPtM).x, (P2M - CenterPtM).y, zPos - halfZLength);
                    _vertices[7] = new Vector3((P1M - CenterPtM).x, (P1M - CenterPtM).y, zPos + halfZLength);
                    _vertices[5] = new Vector3((P2M - CenterPtM).x, (P2M - CenterPtM).y, zPos + halfZLength);
                    var radians = VirtualCCHelper.ConvertDegreesToRadians(_topslope);
                    var pmidA = ((Vector2) _vertices[1]);
                    var pmidB = ((Vector2) _vertices[3]);
                    var tmpLine = new Line(_vertices[1], _vertices[3]);
                    var tmpPointA = new UnitPoint(pmidA.x, pmidA.y);
                    var tmpPointB = new UnitPoint(pmidB.x, pmidB.y);
                    var tmpPointA2 = tmpPointA.Move(-tmpLine.Normal * _barWidthM);
                    var tmpPointB2 = tmpPointB.Move(-tmpLine.Normal * _barWidthM);
                    var pmidA2 = new Vector2((float) tmpPointA2.X, (float) tmpPointA2.Y);
                    var pmidB2 = new Vector2((float) tmpPointB2.X, (float) tmpPointB2.Y);

                    // Only the shared x of these two points matters; their y values just give two
                    // points on the vertical through corner 1.
                    var tmpPointA3 = new Vector2(_vertices[1].x, barWidthM);
                    var tmpPointA4 = new Vector2(_vertices[1].x, 0);
                    var midA3 = VirtualCCHelper.GetIntersection(pmidA2, pmidB2, tmpPointA3, tmpPointA4);
                    _vertices[0] = new Vector3(midA3.x, midA3.y, zPos - halfZLength);
                    _vertices[6] = new Vector3(midA3.x, midA3.y, zPos + halfZLength);
                    var tmpPointB3 = new Vector2(_vertices[3].x, barWidthM);
                    var tmpPointB4 = new Vector2(_vertices[3].x, 0);
                    var midA4 = VirtualCCHelper.GetIntersection(pmidA2, pmidB2, tmpPointB3, tmpPointB4);
                    _vertices[2] = new Vector3(midA4.x, midA4.y, zPos - halfZLength);
                    _vertices[4] = new Vector3(midA4.x, midA4.y, zPos + halfZLength);
                }
                else if (Math.Abs(_topslope) < VirtualCCHelper.FloatEpsilon)
                {
                }
                else
                {
                    // Sloped non-FrameCAS Cut90 Top bars follow the same join-type rules as the
                    // Cut45 branch.
                    var cp = CenterPtM;
                    _vertices[1] = new Vector3((P1M - cp).x, (P1M - cp).y, _vertices[1].z);
                    _vertices[3] = new Vector3((P2M - cp).x, (P2M - cp).y, _vertices[3].z);
                    _vertices[7] = new Vector3((P1M - cp).x, (P1M - cp).y, _vertices[7].z);
                    _vertices[5] = new Vector3((P2M - cp).x, (P2M - cp).y, _vertices[5].z);
                    //角度转弧度
                    var radians = VirtualCCHelper.ConvertDegreesToRadians(_topslope);

                    if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightInclined)
                    {
                        #region 修正C点

                        var pa = new Vector2((float) (_vertices[3].x + barWidthM / Math.Sin(radians)), _vertices[3].y);
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                        var pc1 = new Vector2(_vertices[1].x + barWidthM, barWidthM);
                        var pd1 = new Vector2(_vertices[1].x + barWidthM, 0);
                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc1, pd1);
                        _vertices[0] = new Vector3(intersection2.x, intersection2.y, _vertices[0].z);
                        _vertices[6] = new Vector3(intersection2.x, intersection2.y, _vertices[6].z);


                        var pc0 = new Vector2(_vertices[3].x - barWidthM, barWidthM);
                        var pd0 = new Vector2(_vertices[3].x - barWidthM, 0);
                        var intersection4 = VirtualCCHelper.GetIntersection(pa, pb, pc0, pd0);
                        _vertices[2] = new Vector3(intersection4.x, intersection4.y, _vertices[2].z);
                        _vertices[4] = new Vector3(intersection4.x, intersection4.y, _vertices[4].z);

                        #endregion
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightH) //直角
                    {
                        //倾角方向,垂直于左垂直框
                        var pc1 = new Vector2(_vertices[1].x, _vertices[1].y - (float) (barWidthM / Math.Cos(radians)));
                        _vertices[0] = new Vector3(pc1.x, pc1.y, _vertices[0].z);
                        _vertices[6] = new Vector3(pc1.x, pc1.y, _vertices[6].z);
                        //倾角方向,垂直于右垂直框
                        var pc0 = new Vector2(_vertices[3].x, _vertices[3].y - (float) (barWidthM / Math.Cos(radians)));
                        _vertices[2] = new Vector3(pc0.x, pc0.y, _vertices[2].z);
                        _vertices[4] = new Vector3(pc0.x, pc0.y, _vertices[4].z);
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.Straight2D) //直角
                    {
                        var pa = ((Vector2) _vertices[1]);
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));
                        var pc1 = new Vector2(_vertices[1].x + barWidthM, barWidthM);
                        var pd1 = new Vector2(_vertices[1].x + barWidthM, 0);
                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc1, pd1);
                        _vertices[1] = new Vector3(intersection2.x, intersection2.y, _vertices[1].z);
                        _vertices[7] = new Vector3(intersection2.x, intersection2.y, _vertices[7].z);


                        var pc0 = new Vector2(_vertices[3].x - barWidthM, barWidthM);
                        var pd0 = new Vector2(_vertices[3].x - barWidthM, 0);
                        var intersection4 = VirtualCCHelper.GetIntersection(pa, pb, pc0, pd0);
                        _vertices[3] = new Vector3(intersection4.x, intersection4.y, _vertices[3].z);
                        _vertices[5] = new Vector3(intersection4.x, intersection4.y, _vertices[5].z);


                        var pa1 = new Vector2((float) (_vertices[3].x + barWidthM / Math.Sin(radians)), _vertices[3].y);
                        var pb1 = new Vector2((float) (pa1.x + Math.Cos(radians)), (float) (pa1.y + Math.Sin(radians)));
                        var pc11 = new Vector2(_vertices[1].x, barWidthM);
                        var pd11 = new Vector2(_vertices[1].x, 0);

                        var intersection6 = VirtualCCHelper.GetIntersection(pa1, pb1, pc11, pd11);
                        _vertices[0] = new Vector3(intersection6.x, intersection6.y, _vertices[0].z);
                        _vertices[6] = new Vector3(intersection6.x, intersection6.y, _vertices[6].z);


                        var pc22 = new Vector2(_vertices[3].x, barWidthM);
                        var pd22 = new Vector2(_vertices[3].x, 0);
                        var intersection7 = VirtualCCHelper.GetIntersection(pa1, pb1, pc22, pd22);

                        _vertices[2] = new Vector3(intersection7.x, intersection7.y, _vertices[2].z);
                        _vertices[4] = new Vector3(intersection7.x, intersection7.y, _vertices[4].z);
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightLowCut)
                    {
                        if (_topslope > 0 && _topslope < 180)
                        {
                            var pa = new Vector2((float) (_vertices[3].x + barWidthM / Math.Sin(radians)),
                                _vertices[3].y);
                            var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                            var pc1 = new Vector2(_vertices[1].x + barWidthM, _vertices[1].y);
                            var pd1 = new Vector2(0, _vertices[1].y);
                            var intersection6 = VirtualCCHelper.GetIntersection(pa, pb, pc1, pd1);
                            _vertices[0] = new Vector3(intersection6.x, intersection6.y, _vertices[0].z);
                            _vertices[6] = new Vector3(intersection6.x, intersection6.y, _vertices[6].z);
                            var pc0 = new Vector2(_vertices[3].x - barWidthM, barWidthM);
                            var pd0 = new Vector2(_vertices[3].x - barWidthM, 0);
                            var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc0, pd0);
                            _vertices[2] = new Vector3(intersection2.x, intersection2.y, _vertices[2].z);
                            _vertices[4] = new Vector3(intersection2.x, intersection2.y, _vertices[4].z);
                        }
                        else if (_topslope > -180 && _topslope < 0)
                        {
                            var pa = new Vector2((float) (_vertices[3].x + barWidthM / Math.Sin(radians)),
                                _vertices[3].y);
                            var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                            var pc1 = new Vector2(_vertices[1].x + barWidthM, _vertices[1].y);
                            var pd1 = new Vector2(_vertices[1].x + barWidthM, 0);
                            var intersection6 = VirtualCCHelper.GetIntersection(pa, pb, pc1, pd1);
                            _vertices[0] = new Vector3(intersection6.x, intersection6.y, _vertices[0].z);
                            _vertices[6] = new Vector3(intersection6.x, intersection6.y, _vertices[6].z);

                            var pc0 = new Vector2(_vertices[3].x - barWidthM, _vertices[3].y);
                            var pd0 = new Vector2(0, _vertices[3].y);
                            var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc0, pd0);
                            _vertices[2] = new Vector3(intersection2.x, intersection2.y, _vertices[2].z);
                            _vertices[4] = new Vector3(intersection2.x, intersection2.y, _vertices[4].z);
                        }
                    }
                }

                _vertices[8] = _vertices[6];
                _vertices[9] = _vertices[7];
                _vertices[10] = _vertices[0];
                _vertices[11] = _vertices[1];
                _vertices[12] = _vertices[2];
                _vertices[13] = _vertices[3];
                _vertices[14] = _vertices[4];
                _vertices[15] = _vertices[5];
                _vertices[16] = _vertices[1];
                _vertices[17] = _vertices[7];
                _vertices[18] = _vertices[3];
                _vertices[19] = _vertices[5];
                _vertices[20] = _vertices[2];
                _vertices[21] = _vertices[4];
                _vertices[22] = _vertices[0];
                _vertices[23] = _vertices[6];

                #endregion
            }
            else
            {
                // Any cut other than Cut45 and Cut90 repeats the Cut45 mitred corners and slope
                // handling.
                _vertices[0] = new Vector3(-halfLengthM + barWidthM, -halfWidthM, zPos - halfZLength);
                _vertices[1] = new Vector3(-halfLengthM, halfWidthM, zPos - halfZLength);
                _vertices[2] = new Vector3(halfLengthM - barWidthM, -halfWidthM, zPos - halfZLength);
                _vertices[3] = new Vector3(halfLengthM, halfWidthM, zPos - halfZLength);
                _vertices[4] = new Vector3(halfLengthM - barWidthM, -halfWidthM, zPos + halfZLength);
                _vertices[5] = new Vector3(halfLengthM, halfWidthM, zPos + halfZLength);
                _vertices[6] = new Vector3(-halfLengthM + barWidthM, -halfWidthM, zPos + halfZLength);
                _vertices[7] = new Vector3(-halfLengthM, halfWidthM, zPos + halfZLength);

                if (Math.Abs(_topslope) < VirtualCCHelper.FloatEpsilon)
                {
                }
                else
                {
                    Vector2 cp = CenterPtM;
                    _vertices[1] = new Vector3((P1M - cp).x, (P1M - cp).y, _vertices[1].z);
                    _vertices[3] = new Vector3((P2M - cp).x, (P2M - cp).y, _vertices[3].z);
                    _vertices[7] = new Vector3((P1M - cp).x, (P1M - cp).y, _vertices[7].z);
                    _vertices[5] = new Vector3((P2M - cp).x, (P2M - cp).y, _vertices[5].z);
                    //角度转弧度
                    var radians = VirtualCCHelper.ConvertDegreesToRadians(_topslope);

                    if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightInclined)
                    {
                        #region 修正C点

                        var pa = new Vector2((float) (_vertices[3].x + barWidthM / Math.Sin(radians)), _vertices[3].y);
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                        var pc1 = new Vector2(_vertices[1].x + barWidthM, barWidthM);
                        var pd1 = new Vector2(_vertices[1].x + barWidthM, 0);
                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc1, pd1);
                        _vertices[0] = new Vector3(intersection2.x, intersection2.y, _vertices[0].z);
                        _vertices[6] = new Vector3(intersection2.x, intersection2.y, _vertices[6].z);


                        var pc0 = new Vector2(_vertices[3].x - barWidthM, barWidthM);
                        var pd0 = new Vector2(_vertices[3].x - barWidthM, 0);
                        var intersection4 = VirtualCCHelper.GetIntersection(pa, pb, pc0, pd0);
                        _vertices[2] = new Vector3(intersection4.x, intersection4.y, _vertices[2].z);
                        _vertices[4] = new Vector3(intersection4.x, intersection4.y, _vertices[4].z);

                        #endregion
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightH) //直角
                    {
                        //倾角方向,垂直于左垂直框
                        var pc1 = new Vector2(_vertices[1].x, _vertices[1].y - (float) (barWidthM / Math.Cos(radians)));
                        _vertices[0] = new Vector3(pc1.x, pc1.y, _vertices[0].z);
                        _vertices[6] = new Vector3(pc1.x, pc1.y, _vertices[6].z);
                        //倾角方向,垂直于右垂直框
                        var pc0 = new Vector2(_vertices[3].x, _vertices[3].y - (float) (barWidthM / Math.Cos(radians)));
                        _vertices[2] = new Vector3(pc0.x, pc0.y, _vertices[2].z);
                        _vertices[4] = new Vector3(pc0.x, pc0.y, _vertices[4].z);
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.Straight2D) //直角
                    {
                        var pa = ((Vector2) _vertices[1]);
                        var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));
                        var pc1 = new Vector2(_vertices[1].x + barWidthM, barWidthM);
                        var pd1 = new Vector2(_vertices[1].x + barWidthM, 0);
                        var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc1, pd1);
                        _vertices[1] = new Vector3(intersection2.x, intersection2.y, _vertices[1].z);
                        _vertices[7] = new Vector3(intersection2.x, intersection2.y, _vertices[7].z);


                        var pc0 = new Vector2(_vertices[3].x - barWidthM, barWidthM);
                        var pd0 = new Vector2(_vertices[3].x - barWidthM, 0);
                        var intersection4 = VirtualCCHelper.GetIntersection(pa, pb, pc0, pd0);
                        _vertices[3] = new Vector3(intersection4.x, intersection4.y, _vertices[3].z);
                        _vertices[5] = new Vector3(intersection4.x, intersection4.y, _vertices[5].z);


                        var pa1 = new Vector2((float) (_vertices[3].x + barWidthM / Math.Sin(radians)), _vertices[3].y);
                        var pb1 = new Vector2((float) (pa1.x + Math.Cos(radians)), (float) (pa1.y + Math.Sin(radians)));
                        var pc11 = new Vector2(_vertices[1].x, barWidthM);
                        var pd11 = new Vector2(_vertices[1].x, 0);

                        var intersection6 = VirtualCCHelper.GetIntersection(pa1, pb1, pc11, pd11);
                        _vertices[0] = new Vector3(intersection6.x, intersection6.y, _vertices[0].z);
                        _vertices[6] = new Vector3(intersection6.x, intersection6.y, _vertices[6].z);


                        var pc22 = new Vector2(_vertices[3].x, barWidthM);
                        var pd22 = new Vector2(_vertices[3].x, 0);
                        var intersection7 = VirtualCCHelper.GetIntersection(pa1, pb1, pc22, pd22);

                        _vertices[2] = new Vector3(intersection7.x, intersection7.y, _vertices[2].z);
                        _vertices[4] = new Vector3(intersection7.x, intersection7.y, _vertices[4].z);
                    }
                    else if (_quaDrangleBarJoinType == QuaDrangleBarJoinType.StraightLowCut)
                    {
                        if (_topslope > 0 && _topslope < 180)
                        {
                            var pa = new Vector2((float) (_vertices[3].x + barWidthM / Math.Sin(radians)),
                                _vertices[3].y);
                            var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                            var pc1 = new Vector2(_vertices[1].x + barWidthM, _vertices[1].y);
                            var pd1 = new Vector2(0, _vertices[1].y);
                            var intersection6 = VirtualCCHelper.GetIntersection(pa, pb, pc1, pd1);
                            _vertices[0] = new Vector3(intersection6.x, intersection6.y, _vertices[0].z);
                            _vertices[6] = new Vector3(intersection6.x, intersection6.y, _vertices[6].z);
                            var pc0 = new Vector2(_vertices[3].x - barWidthM, barWidthM);
                            var pd0 = new Vector2(_vertices[3].x - barWidthM, 0);
                            var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc0, pd0);
                            _vertices[2] = new Vector3(intersection2.x, intersection2.y, _vertices[2].z);
                            _vertices[4] = new Vector3(intersection2.x, intersection2.y, _vertices[4].z);
                        }
                        else if (_topslope > -180 && _topslope < 0)
                        {
                            var pa = new Vector2((float) (_vertices[3].x + barWidthM / Math.Sin(radians)),
                                _vertices[3].y);
                            var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                            var pc1 = new Vector2(_vertices[1].x + barWidthM, _vertices[1].y);
                            var pd1 = new Vector2(_vertices[1].x + barWidthM, 0);
                            var intersection6 = VirtualCCHelper.GetIntersection(pa, pb, pc1, pd1);
                            _vertices[0] = new Vector3(intersection6.x, intersection6.y, _vertices[0].z);
                            _vertices[6] = new Vector3(intersection6.x, intersection6.y, _vertices[6].z);

                            var pc0 = new Vector2(_vertices[3].x - barWidthM, _vertices[3].y);
                            var pd0 = new Vector2(0, _vertices[3].y);
                            var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc0, pd0);
                            _vertices[2] = new Vector3(intersection2.x, intersection2.y, _vertices[2].z);
                            _vertices[4] = new Vector3(intersection2.x, intersection2.y, _vertices[4].z);
                        }
                    }
                }

                _vertices[8] = _vertices[6];
                _vertices[9] = _vertices[7];
                _vertices[10] = _vertices[0];
                _vertices[11] = _vertices[1];
                _vertices[12] = _vertices[2];
                _vertices[13] = _vertices[3];
                _vertices[14] = _vertices[4];
                _vertices[15] = _vertices[5];
                _vertices[16] = _vertices[1];
                _vertices[17] = _vertices[7];
                _vertices[18] = _vertices[3];
                _vertices[19] = _vertices[5];
                _vertices[20] = _vertices[2];
                _vertices[21] = _vertices[4];
                _vertices[22] = _vertices[0];
                _vertices[23] = _vertices[6];
            }

            #endregion
        }

        /// <summary>
        /// 计算顶点(单位：米)_水平Bottom
        /// </summary>
        private void CalVerticesBottomValue3D()
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点及三角数组异常");
            }

            #region 计算顶点

            // No slope handling. Each cut branch builds the eight corners and its own face copies,
            // and Cut45 or an unknown cut insets the top corners by one width.
            var barWidthM = _barWidthM;
            var halfWidthM = barWidthM * 0.5f;
            var halfLengthM = HalfLengthM;
            var halfZLength = HalfZLength;

            if (_barCutType == BarCutType.Cut45)
            {
                _vertices[0] = new Vector3(-halfLengthM, -halfWidthM, zPos - halfZLength);
                _vertices[1] = new Vector3(-halfLengthM + barWidthM, halfWidthM, zPos - halfZLength);
                _vertices[2] = new Vector3(halfLengthM, -halfWidthM, zPos - halfZLength);
                _vertices[3] = new Vector3(halfLengthM - barWidthM, halfWidthM, zPos - halfZLength);
                _vertices[4] = new Vector3(halfLengthM, -halfWidthM, zPos + halfZLength);
                _vertices[5] = new Vector3(halfLengthM - barWidthM, halfWidthM, zPos + halfZLength);
                _vertices[6] = new Vector3(-halfLengthM, -halfWidthM, zPos + halfZLength);
                _vertices[7] = new Vector3(-halfLengthM + barWidthM, halfWidthM, zPos + halfZLength);
                _vertices[8] = _vertices[6];
                _vertices[9] = _vertices[7];
                _vertices[10] = _vertices[0];
                _vertices[11] = _vertices[1];
                _vertices[12] = _vertices[2];
                _vertices[13] = _vertices[3];
                _vertices[14] = _vertices[4];
                _vertices[15] = _vertices[5];
                _vertices[16] = _vertices[1];
                _vertices[17] = _vertices[7];
                _vertices[18] = _vertices[3];
                _vertices[19] = _vertices[5];
                _vertices[20] = _vertices[2];
                _vertices[21] = _vertices[4];
                _vertices[22] = _vertices[0];
                _vertices[23] = _vertices[6];
            }
            else if (_barCutType == BarCutType.Cut90)
            {
                _vertices[0] = new Vector3(-halfLengthM, -halfWidthM, zPos - halfZLength);
                _vertices[1] = new Vector3(-halfLengthM, halfWidthM, zPos - halfZLength);
                _vertices[2] = new Vector3(halfLengthM, -halfWidthM, zPos - halfZLength);
                _vertices[3] = new Vector3(halfLengthM, halfWidthM, zPos - halfZLength);
                _vertices[4] = new Vector3(halfLengthM, -halfWidthM, zPos + halfZLength);
                _vertices[5] = new Vector3(halfLengthM, halfWidthM, zPos + halfZLength);
                _vertices[6] = new Vector3(-halfLengthM, -halfWidthM, zPos + halfZLength);
                _vertices[7] = new Vector3(-halfLengthM, halfWidthM, zPos + halfZLength);
                _vertices[8] = _vertices[6];
                _vertices[9] = _vertices[7];
                _vertices[10] = _vertices[0];
                _vertices[11] = _vertices[1];
                _vertices[12] = _vertices[2];
                _vertices[13] = _vertices[3];
                _vertices[14] = _vertices[4];
                _vertices[15] = _vertices[5];
                _vertices[16] = _vertices[1];
                _vertices[17] = _vertices[7];
                _vertices[18] = _vertices[3];
                _vertices[19] = _vertices[5];
                _vertices[20] = _vertices[2];
                _vertices[21] = _vertices[4];
                _vertices[22] = _vertices[0];
                _vertices[23] = _vertices[6];
            }
            else
            {
                _vertices[0] = new Vector3(-halfLengthM, -halfWidthM, zPos - halfZLength);
                _vertices[1] = new Vector3(-halfLengthM + barWidthM, halfWidthM, zPos - halfZLength);
                _vertices[2] = new Vector3(halfLengthM, -halfWidthM, zPos - halfZLength);
                _vertices[3] = new Vector3(halfLengthM - barWidthM, halfWidthM, zPos - halfZLength);
                _vertices[4] = new Vector3(halfLengthM, -halfWidthM, zPos + halfZLength);
                _vertices[5] = new Vector3(halfLengthM - barWidthM, halfWidthM, zPos + halfZLength);
                _vertices[6] = new Vector3(-halfLengthM, -halfWidthM, zPos + halfZLength);
                _vertices[7] = new Vector3(-halfLengthM + barWidthM, halfWidthM, zPos + halfZLength);
                _vertices[8] = _vertices[6];
                _vertices[9] = _vertices[7];
                _vertices[10] = _vertices[0];
                _vertices[11] = _vertices[1];
                _vertices[12] = _vertices[2];
                _vertices[13] = _vertices[3];
                _vertices[14] = _vertices[4];
                _vertices[15] = _vertices[5];
                _vertices[16] = _vertices[1];
                _vertices[17] = _vertices[7];
                _vertices[18] = _vertices[3];
                _vertices[19] = _vertices[5];
                _vertices[20] = _vertices[2];
                _vertices[21] = _vertices[4];
                _vertices[22] = _vertices[0];
                _vertices[23] = _vertices[6];
            }

            #endregion
        }

        /// <summary>
        /// 计算顶点(单位：米)_水平
        /// </summary>
        private void CalVerticesHorizentalValue3D()
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点及三角数组异常");
            }

            #region 计算顶点(不能切割)

            // Square-cut box only. Any other cut zeroes all 24 vertices, which gives a mesh with
            // no area.
            var barWidthM = _barWidthM;
            var halfWidthM = barWidthM * 0.5f;
            var halfLengthM = HalfLengthM;
            var halfZLength = HalfZLength;

            if (_barCutType == BarCutType.Cut90)
            {
                _vertices[0] = new Vector3(-halfLengthM, -halfWidthM, zPos - halfZLength);
                _vertices[1] = new Vector3(-halfLengthM, halfWidthM, zPos - halfZLength);
                _vertices[2] = new Vector3(halfLengthM, -halfWidthM, zPos - halfZLength);
                _vertices[3] = new Vector3(halfLengthM, halfWidthM, zPos - halfZLength);
                _vertices[4] = new Vector3(halfLengthM, -halfWidthM, zPos + halfZLength);
                _vertices[5] = new Vector3(halfLengthM, halfWidthM, zPos + halfZLength);
                _vertices[6] = new Vector3(-halfLengthM, -halfWidthM, zPos + halfZLength);
                _vertices[7] = new Vector3(-halfLengthM, halfWidthM, zPos + halfZLength);
                _vertices[8] = _vertices[6];
                _vertices[9] = _vertices[7];
                _vertices[10] = _vertices[0];
                _vertices[11] = _vertices[1];
                _vertices[12] = _vertices[2];
                _vertices[13] = _vertices[3];
                _vertices[14] = _vertices[4];
                _vertices[15] = _vertices[5];
                _vertices[16] = _vertices[1];
                _vertices[17] = _vertices[7];
                _vertices[18] = _vertices[3];
                _vertices[19] = _vertices[5];
                _vertices[20] = _vertices[2];
                _vertices[21] = _vertices[4];
                _vertices[22] = _vertices[0];
                _vertices[23] = _vertices[6];
            }
            else
            {
                _vertices[0] = Vector3.zero;
                _vertices[1] = Vector3.zero;
                _vertices[2] = Vector3.zero;
                _vertices[3] = Vector3.zero;
                _vertices[4] = Vector3.zero;
                _vertices[5] = Vector3.zero;
                _vertices[6] = Vector3.zero;
                _vertices[7] = Vector3.zero;
                _vertices[8] = Vector3.zero;
                _vertices[9] = Vector3.zero;
                _vertices[10] = Vector3.zero;
                _vertices[11] = Vector3.zero;
                _vertices[12] = Vector3.zero;
                _vertices[13] = Vector3.zero;
                _vertices[14] = Vector3.zero;
                _vertices[15] = Vector3.zero;
                _vertices[16] = Vector3.zero;
                _vertices[17] = Vector3.zero;
                _vertices[18] = Vector3.zero;
                _vertices[19] = Vector3.zero;
                _vertices[20] = Vector3.zero;
                _vertices[21] = Vector3.zero;
                _vertices[22] = Vector3.zero;
                _vertices[23] = Vector3.zero;
            }

            #endregion
        }

        /// <summary>
        /// 计算顶点(单位：米)_竖直
        /// </summary>
        private void CalVerticesVerticalValue3D()
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点及三角数组异常");
            }

            #region 计算顶点

            // Here the slope applies for any topslopeArea: the line through the top-right corner
            // is cut against x = -halfWidth at y = width and y = 0, and corners 1 and 7 move.
            // Non-Cut90 cuts zero the whole box.
            var barWidthM = _barWidthM;
            var halfWidthM = barWidthM * 0.5f;
            var halfLengthM = HalfLengthM;
            var halfZLength = HalfZLength;

            if (_barCutType == BarCutType.Cut90)
            {
                _vertices[0] = new Vector3(-halfWidthM, -halfLengthM, zPos - halfZLength);
                _vertices[1] = new Vector3(-halfWidthM, halfLengthM, zPos - halfZLength);
                _vertices[2] = new Vector3(halfWidthM, -halfLengthM, zPos - halfZLength);
                _vertices[3] = new Vector3(halfWidthM, halfLengthM, zPos - halfZLength);
                _vertices[4] = new Vector3(halfWidthM, -halfLengthM, zPos + halfZLength);
                _vertices[5] = new Vector3(halfWidthM, halfLengthM, zPos + halfZLength);
                _vertices[6] = new Vector3(-halfWidthM, -halfLengthM, zPos + halfZLength);
                _vertices[7] = new Vector3(-halfWidthM, halfLengthM, zPos + halfZLength);

                #region topslope

                if (Math.Abs(_topslope) < VirtualCCHelper.FloatEpsilon)
                {
                }
                else
                {
                    //角度转弧度
                    var radians = VirtualCCHelper.ConvertDegreesToRadians(_topslope);
                    //倾角方向直线点
                    var pa = new Vector2(halfWidthM, halfLengthM);
                    //倾角方向直线上点
                    var pb = new Vector2((float) (pa.x + Math.Cos(radians)), (float) (pa.y + Math.Sin(radians)));

                    //左垂直框架底部水平点
                    var pc = new Vector2(-halfWidthM, barWidthM);
                    var pd = new Vector2(-halfWidthM, 0);


                    var intersection2 = VirtualCCHelper.GetIntersection(pa, pb, pc, pd);
                    _vertices[1] = new Vector3(intersection2.x, intersection2.y, _vertices[1].z);
                    _vertices[7] = new Vector3(intersection2.x, intersection2.y, _vertices[7].z);
                }

                #endregion

                _vertices[8] = _vertices[6];
                _vertices[9] = _vertices[7];
                _vertices[10] = _vertices[0];
                _vertices[11] = _vertices[1];
                _vertices[12] = _vertices[2];
                _vertices[13] = _vertices[3];
                _vertices[14] = _vertices[4];
                _vertices[15] = _vertices[5];
                _vertices[16] = _vertices[1];
                _vertices[17] = _vertices[7];
                _vertices[18] = _vertices[3];
                _vertices[19] = _vertices[5];
                _vertices[20] = _vertices[2];
                _vertices[21] = _vertices[4];
                _vertices[22] = _vertices[0];
                _vertices[23] = _vertices[6];
            }
            else
            {
                _vertices[0] = Vector3.zero;
                _vertices[1] = Vector3.zero;
                _vertices[2] = Vector3.zero;
                _vertices[3] = Vector3.zero;
                _vertices[4] = Vector3.zero;
                _vertices[5] = Vector3.zero;
                _vertices[6] = Vector3.zero;
                _vertices[7] = Vector3.zero;
                _vertices[8] = Vector3.zero;
                _vertices[9] = Vector3.zero;
                _vertices[10] = Vector3.zero;
                _vertices[11] = Vector3.zero;
                _vertices[12] = Vector3.zero;
                _vertices[13] = Vector3.zero;
                _vertices[14] = Vector3.zero;
                _vertices[15] = Vector3.zero;
                _vertices[16] = Vector3.zero;
                _vertices[17] = Vector3.zero;
                _vertices[18] = Vector3.zero;
                _vertices[19] = Vector3.zero;
                _vertices[20] = Vector3.zero;
                _vertices[21] = Vector3.zero;
                _vertices[22] = Vector3.zero;
                _vertices[23] = Vector3.zero;
            }

            #endregion
        }

        /// <summary>
        /// 计算顶点(单位：米)_任意外部框架(立柱)桢CASAny
        /// </summary>
        private void CalVerticesFrameCASAnyValue3D()
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点数组异常");
            }

            //取得最先接触横框点
            var vTmp0 = (Vector2) AnyFrameCASVertices[0];
            var vTmp1 = (Vector2) AnyFrameCASVertices[1];
            var vTmp2 = (Vector2) AnyFrameCASVertices[2];
            var vTmp3 = (Vector2) AnyFrameCASVertices[3];
            var pmid = (vTmp0 + vTmp1) * 0.5f;

            //计算新的中心点
            var tmpLine = new Line(vTmp0, vTmp1);
            var tmpPoint = new UnitPoint(pmid.x, pmid.y);
            var tmpPoint2 = tmpPoint.Move(tmpLine.Normal * (-1) * _barWidthM * 0.5); //法线反方向运动
            var midPt2 = new Vector2((float) tmpPoint2.X, (float) tmpPoint2.Y);
            centerPtAny = midPt2;


            var halfZLength = HalfZLength;
            // CenterPtM3 here is the cached centerPtAny with z 0, so only x and y are shifted.
            _vertices[0] = new Vector3(AnyFrameCASVertices[0].x - CenterPtM3.x, AnyFrameCASVertices[0].y - CenterPtM3.y,
                zPos - halfZLength);
            _vertices[1] = new Vector3(AnyFrameCASVertices[1].x - CenterPtM3.x, AnyFrameCASVertices[1].y - CenterPtM3.y,
                zPos - halfZLength);
            _vertices[2] = new Vector3(AnyFrameCASVertices[2].x - CenterPtM3.x, AnyFrameCASVertices[2].y - CenterPtM3.y,
                zPos - halfZLength);
            _vertices[3] = new Vector3(AnyFrameCASVertices[3].x - CenterPtM3.x, AnyFrameCASVertices[3].y - CenterPtM3.y,
                zPos - halfZLength);
            _vertices[4] = new Vector3(AnyFrameCASVertices[2].x - CenterPtM3.x, AnyFrameCASVertices[2].y - CenterPtM3.y,
                zPos + halfZLength);
            _vertices[5] = new Vector3(AnyFrameCASVertices[3].x - CenterPtM3.x, AnyFrameCASVertices[3].y - CenterPtM3.y,
                zPos + halfZLength);
            _vertices[6] = new Vector3(AnyFrameCASVertices[0].x - CenterPtM3.x, AnyFrameCASVertices[0].y - CenterPtM3.y,
                zPos + halfZLength);
            _vertices[7] = new Vector3(AnyFrameCASVertices[1].x - CenterPtM3.x, AnyFrameCASVertices[1].y - CenterPtM3.y,
                zPos + halfZLength);
            _vertices[8] = _vertices[6];
            _vertices[9] = _vertices[7];
            _vertices[10] = _vertices[0];
            _vertices[11] = _vertices[1];
            _vertices[12] = _vertices[2];
            _vertices[13] = _vertices[3];
            _vertices[14] = _vertices[4];
            _vertices[15] = _vertices[5];
            _vertices[16] = _vertices[1];
            _vertices[17] = _vertices[7];
            _vertices[18] = _vertices[3];
            _vertices[19] = _vertices[5];
            _vertices[20] = _vertices[2];
            _vertices[21] = _vertices[4];
            _vertices[22] = _vertices[0];
            _vertices[23] = _vertices[6];
            // Offsets follow the 2D FrameCASAny rule using the absolute corners. Vector2.Distance
            // converts the relative Vector3 corners implicitly and drops z.
            var tmpPointA = new UnitPoint(vTmp0.x, vTmp0.y);
            var tmpPointB = new UnitPoint(vTmp1.x, vTmp1.y);
            var tmpPointA2 = tmpPointA.Move(tmpLine.Normal * (-1) * _barWidthM);
            var tmpPointB2 = tmpPointB.Move(tmpLine.Normal * (-1) * _barWidthM);
            var pmidA2 = new Vector2((float) tmpPointA2.X, (float) tmpPointA2.Y);
            var pmidB2 = new Vector2((float) tmpPointB2.X, (float) tmpPointB2.Y);

            if (pmidB2.x > Math.Max(vTmp2.x, vTmp3.x) || pmidB2.x < Math.Min(vTmp2.x, vTmp3.x))
            {
                topOffset = -Vector2.Distance(pmidB2, vTmp3);
            }
            else
            {
                topOffset = Vector2.Distance(pmidB2, vTmp3);
            }

            if (pmidA2.x > Math.Max(vTmp2.x, vTmp3.x) || pmidA2.x < Math.Min(vTmp2.x, vTmp3.x))
            {
                bottomOffset = Vector2.Distance(pmidA2, vTmp2);
            }
            else
            {
                bottomOffset = -Vector2.Distance(pmidA2, vTmp2);
            }

            profileLengthLeft = Vector2.Distance(_vertices[0], _vertices[1]);
            profileLengthRight = Vector2.Distance(_vertices[2], _vertices[3]);
        }

        /// <summary>
        /// 计算顶点(单位：米)_任意水平
        /// </summary>
        private void CalVerticesAnyHorizentalValue3D()
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点数组异常");
            }

            var halfZLength = HalfZLength;
            // The centre is the mean of the listed points, as in 2D. The first four points form
            // the back face, which is repeated on the front plane; offsets and profile lengths use
            // the same corner pairs as the 2D routine.
            var vTmp0 = AnyHVVertices.Average(item => item.x);
            var vTmp1 = AnyHVVertices.Average(item => item.y);
            centerPtAnyHV = new Vector2(vTmp0, vTmp1);
            
            _vertices[0] = new Vector3((AnyHVVertices[0] - CenterPtM3).x, (AnyHVVertices[0] - CenterPtM3).y,
                zPos - halfZLength);
            _vertices[1] = new Vector3((AnyHVVertices[1] - CenterPtM3).x, (AnyHVVertices[1] - CenterPtM3).y,
                zPos - halfZLength);
            _vertices[2] = new Vector3((AnyHVVertices[2] - CenterPtM3).x, (AnyHVVertices[2] - CenterPtM3).y,
                zPos - halfZLength);
            _vertices[3] = new Vector3((AnyHVVertices[3] - CenterPtM3).x, (AnyHVVertices[3] - CenterPtM3).y,
                zPos - halfZLength);
            _vertices[4] = new Vector3((AnyHVVertices[2] - CenterPtM3).x, (AnyHVVertices[2] - CenterPtM3).y,
                zPos + halfZLength);
            _vertices[5] = new Vector3((AnyHVVertices[3] - CenterPtM3).x, (AnyHVVertices[3] - CenterPtM3).y,
                zPos + halfZLength);
            _vertices[6] = new Vector3((AnyHVVertices[0] - CenterPtM3).x, (AnyHVVertices[0] - CenterPtM3).y,
                zPos + halfZLength);
            _vertices[7] = new Vector3((AnyHVVertices[1] - CenterPtM3).x, (AnyHVVertices[1] - CenterPtM3).y,
                zPos + halfZLength);
            _vertices[8] = _vertices[6];
            _vertices[9] = _vertices[7];
            _vertices[10] = _vertices[0];
            _vertices[11] = _vertices[1];
            _vertices[12] = _vertices[2];
            _vertices[13] = _vertices[3];
            _vertices[14] = _vertices[4];
            _vertices[15] = _vertices[5];
            _vertices[16] = _vertices[1];
            _vertices[17] = _vertices[7];
            _vertices[18] = _vertices[3];
            _vertices[19] = _vertices[5];
            _vertices[20] = _vertices[2];
            _vertices[21] = _vertices[4];
            _vertices[22] = _vertices[0];
            _vertices[23] = _vertices[6];
            topOffset = Math.Abs(_vertices[1].x) - Math.Abs(_vertices[0].x);
            bottomOffset = Math.Abs(_vertices[2].x) - Math.Abs(_vertices[3].x);
            profileLengthLeft = Vector2.Distance(_vertices[0], _vertices[2]);
            profileLengthRight = Vector2.Distance(_vertices[1], _vertices[3]);
        }

        /// <summary>
        /// 计算顶点(单位：米)_任意垂直
        /// </summary>
        private void CalVerticesAnyVerticalValue3D()
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点数组异常");
            }

            
            var halfZLength = HalfZLength;

            // Same centring and face layout as AnyHorizental 3D, with the vertical offset and
            // profile pairs of the 2D AnyVertical routine.
            var vTmp0 = AnyHVVertices.Average(item => item.x);
            var vTmp1 = AnyHVVertices.Average(item => item.y);
            centerPtAnyHV = new Vector2(vTmp0, vTmp1);
            
            _vertices[0] = new Vector3((AnyHVVertices[0] - CenterPtM3).x, (AnyHVVertices[0] - CenterPtM3).y,
                zPos - halfZLength);
            _vertices[1] = new Vector3((AnyHVVertices[1] - CenterPtM3).x, (AnyHVVertices[1] - CenterPtM3).y,
                zPos - halfZLength);
            _vertices[2] = new Vector3((AnyHVVertices[2] - CenterPtM3).x, (AnyHVVertices[2] - CenterPtM3).y,
                zPos - halfZLength);
            _vertices[3] = new Vector3((AnyHVVertices[3] - CenterPtM3).x, (AnyHVVertices[3] - CenterPtM3).y,
                zPos - halfZLength);
            _vertices[4] = new Vector3((AnyHVVertices[2] - CenterPtM3).x, (AnyHVVertices[2] - CenterPtM3).y,
                zPos + halfZLength);
            _vertices[5] = new Vector3((AnyHVVertices[3] - CenterPtM3).x, (AnyHVVertices[3] - CenterPtM3).y,
                zPos + halfZLength);
            _vertices[6] = new Vector3((AnyHVVertices[0] - CenterPtM3).x, (AnyHVVertices[0] - CenterPtM3).y,
                zPos + halfZLength);
            _vertices[7] = new Vector3((AnyHVVertices[1] - CenterPtM3).x, (AnyHVVertices[1] - CenterPtM3).y,
                zPos + halfZLength);
            _vertices[8] = _vertices[6];
            _vertices[9] = _vertices[7];
            _vertices[10] = _vertices[0];
            _vertices[11] = _vertices[1];
            _vertices[12] = _vertices[2];
            _vertices[13] = _vertices[3];
            _vertices[14] = _vertices[4];
            _vertices[15] = _vertices[5];
            _vertices[16] = _vertices[1];
            _vertices[17] = _vertices[7];
            _vertices[18] = _vertices[3];
            _vertices[19] = _vertices[5];
            _vertices[20] = _vertices[2];
            _vertices[21] = _vertices[4];
            _vertices[22] = _vertices[0];
            _vertices[23] = _vertices[6];
            topOffset = Math.Abs(_vertices[3].x) - Math.Abs(_vertices[1].x);
            bottomOffset = Math.Abs(_vertices[2].x) - Math.Abs(_vertices[0].x);
            profileLengthLeft = Vector2.Distance(_vertices[0], _vertices[1]);
            profileLengthRight = Vector2.Distance(_vertices[2], _vertices[3]);
        }

        /// <summary>
        /// 计算顶点(单位：米)_任意
        /// </summary>
        private void CalVerticesAnyValue3D()
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点数组异常");
            }

            var halfZLength = HalfZLength;
            // The centre is the GetLineUpPt point from the midpoint of points 0 and 2 at half the
            // width, with 0-2 as the reference line. The value is logged on each call.
            centerPtAnyHV =VirtualCCHelper.GetLineUpPt(AnyVertices[0] ,AnyVertices[2],(AnyVertices[0] + AnyVertices[2]) * 0.5f,_barWidthM * 0.5f);
            Debug.Log("centerPtAnyHV:"+centerPtAnyHV.ToString("F4"));
            
            _vertices[0] = new Vector3((AnyVertices[0] - CenterPtM3).x, (AnyVertices[0] - CenterPtM3).y,
                zPos - halfZLength);
            _vertices[1] = new Vector3((AnyVertices[1] - CenterPtM3).x, (AnyVertices[1] - CenterPtM3).y,
                zPos - halfZLength);
            _vertices[2] = new Vector3((AnyVertices[2] - CenterPtM3).x, (AnyVertices[2] - CenterPtM3).y,
                zPos - halfZLength);
            _vertices[3] = new Vector3((AnyVertices[3] - CenterPtM3).x, (AnyVertices[3] - CenterPtM3).y,
                zPos - halfZLength);
            _vertices[4] = new Vector3((AnyVertices[2] - CenterPtM3).x, (AnyVertices[2] - CenterPtM3).y,
                zPos + halfZLength);
            _vertices[5] = new Vector3((AnyVertices[3] - CenterPtM3).x, (AnyVertices[3] - CenterPtM3).y,
                zPos + halfZLength);
            _vertices[6] = new Vector3((AnyVertices[0] - CenterPtM3).x, (AnyVertices[0] - CenterPtM3).y,
                zPos + halfZLength);
            _vertices[7] = new Vector3((AnyVertices[1] - CenterPtM3).x, (AnyVertices[1] - CenterPtM3).y,
                zPos + halfZLength);
            _vertices[8] = _vertices[6];
            _vertices[9] = _vertices[7];
            _vertices[10] = _vertices[0];
            _vertices[11] = _vertices[1];
            _vertices[12] = _vertices[2];
            _vertices[13] = _vertices[3];
            _vertices[14] = _vertices[4];
            _vertices[15] = _vertices[5];
            _vertices[16] = _vertices[1];
            _vertices[17] = _vertices[7];
            _vertices[18] = _vertices[3];
            _vertices[19] = _vertices[5];
            _vertices[20] = _vertices[2];
            _vertices[21] = _vertices[4];
            _vertices[22] = _vertices[0];
            _vertices[23] = _vertices[6];
            var tmpA1 = VirtualCCHelper.GetLineUpPt(AnyVertices[0], AnyVertices[2], AnyVertices[0],_barWidthM);
            var tmpA2 = VirtualCCHelper.GetLineUpPt(AnyVertices[0], AnyVertices[2], AnyVertices[2], _barWidthM);
            
            var midA1Offset = Vector2.Distance(tmpA1 , AnyVertices[1]);
            var midA2Offset = Vector2.Distance(tmpA2 , AnyVertices[3]);

            // d(t,1) + d(t,3) - d(1,3) stays within FloatEpsilon only when t lies on segment 1-3
            // (triangle inequality). topOffset is positive when tmpA1 lands on that edge and
            // negative otherwise; bottomOffset uses the opposite sign.
            if (
                Vector2.Distance(tmpA1 , AnyVertices[1])+
                Vector2.Distance(tmpA1 , AnyVertices[3])-
                Vector2.Distance( AnyVertices[1],AnyVertices[3]) <= VirtualCCHelper.FloatEpsilon)
            {
                topOffset = midA1Offset;
            }
            else
            {
                topOffset =-midA1Offset;
            }
            
            if (
                Vector2.Distance(tmpA2 , AnyVertices[1])+
                Vector2.Distance(tmpA2 , AnyVertices[3])-
                Vector2.Distance(AnyVertices[1],AnyVertices[3]) <= VirtualCCHelper.FloatEpsilon)
            {
                bottomOffset =-midA2Offset;
            }
            else
            {
                bottomOffset =midA2Offset;
            }
            // Profiles use the relative 3D vertices, edges 0-2 and 1-3, as in the 2D Any routine.
            profileLengthLeft = Vector2.Distance(_vertices[0], _vertices[2]);
            profileLengthRight = Vector2.Distance(_vertices[1], _vertices[3]);
        }
        /// <summary>
        /// 计算顶点(单位：米)_任意
        /// </summary>
        private void CalVerticesFrameTFValue3D()
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点数组异常");
            }

            // Each array grows by six to thirty entries: back end triangle 24-26 and front end
            // triangle 27-29 need six vertices, and two triangles need six more indices.
            // Array.Resize keeps existing entries, so indices written by CalVertices3D remain
            // where not overwritten.
            var halfZLength = HalfZLength;
            System.Array.Resize(ref _vertices, _vertices.Length + 6);
            System.Array.Resize(ref _normals, _normals.Length + 6);
            System.Array.Resize(ref _vertices4, _vertices4.Length + 6);
            System.Array.Resize(ref _vertices4World, _vertices4World.Length + 6);
            System.Array.Resize(ref _uvs, _uvs.Length + 6);
            System.Array.Resize(ref _triangles, _triangles.Length + 6);

            // The box's four corners are points 0, 1, 4 and 3, in that order, while the end
            // triangles add points 1, 2 and 3.
            _vertices[0] = new Vector3((AnyVertices[0] - CenterPtM3).x, (AnyVertices[0] - CenterPtM3).y,
                zPos - halfZLength);
            _vertices[1] = new Vector3((AnyVertices[1] - CenterPtM3).x, (AnyVertices[1] - CenterPtM3).y,
                (zPos - halfZLength));
            _vertices[2] = new Vector3((AnyVertices[4] - CenterPtM3).x, (AnyVertices[4] - CenterPtM3).y,
                zPos - halfZLength);
            _vertices[3] = new Vector3((AnyVertices[3] - CenterPtM3).x, (AnyVertices[3] - CenterPtM3).y,
                zPos - halfZLength);
            _vertices[4] = new Vector3((AnyVertices[4] - CenterPtM3).x, (AnyVertices[4] - CenterPtM3).y,
                zPos + halfZLength);
            _vertices[5] = new Vector3((AnyVertices[3] - CenterPtM3).x, (AnyVertices[3] - CenterPtM3).y,
                zPos + halfZLength);
            _vertices[6] = new Vector3((AnyVertices[0] - CenterPtM3).x, (AnyVertices[0] - CenterPtM3).y,
                zPos + halfZLength);
            _vertices[7] = new Vector3((AnyVertices[1] - CenterPtM3).x, (AnyVertices[1] - CenterPtM3).y,
                zPos + halfZLength);
            _vertices[8] = _vertices[6];
            _vertices[9] = _vertices[7];
            _vertices[10] = _vertices[0];
            _vertices[11] = _vertices[1];
            _vertices[12] = _vertices[2];
            _vertices[13] = _vertices[3];
            _vertices[14] = _vertices[4];
            _vertices[15] = _vertices[5];
            _vertices[16] = _vertices[1];
            _vertices[17] = _vertices[7];
            _vertices[18] = _vertices[3];
            _vertices[19] = _vertices[5];
            _vertices[20] = _vertices[2];
            _vertices[21] = _vertices[4];
            _vertices[22] = _vertices[0];
            _vertices[23] = _vertices[6];
            _vertices[24] = new Vector3((AnyVertices[1] - CenterPtM3).x, (AnyVertices[1] - CenterPtM3).y,
                (zPos - halfZLength));
            _vertices[25] = new Vector3((AnyVertices[2] - CenterPtM3).x, (AnyVertices[2] - CenterPtM3).y,
                (zPos - halfZLength));
            _vertices[26] = new Vector3((AnyVertices[3] - CenterPtM3).x, (AnyVertices[3] - CenterPtM3).y,
                (zPos - halfZLength));

            _vertices[27] = new Vector3((AnyVertices[1] - CenterPtM3).x, (AnyVertices[1] - CenterPtM3).y,
                (zPos + halfZLength));
            _vertices[28] = new Vector3((AnyVertices[2] - CenterPtM3).x, (AnyVertices[2] - CenterPtM3).y,
                (zPos + halfZLength));
            _vertices[29] = new Vector3((AnyVertices[3] - CenterPtM3).x, (AnyVertices[3] - CenterPtM3).y,
                (zPos + halfZLength));

            var index = 0;
            var ii = 0;
            // Rewrites indices 0-23 (faces 0-3) with the standard face pattern before the
            // end-triangle indices are set.
            while (index < 24)
            {
                _triangles[index] = ii;
                _triangles[index + 1] = ii + 1;
                _triangles[index + 2] = ii + 2;
                _triangles[index + 3] = ii + 3;
                _triangles[index + 4] = ii + 2;
                _triangles[index + 5] = ii + 1;
                index += 6;
                ii += 4;
            }

            // Back triangle 24-25-26 and front triangle 29-28-27; the reversed order flips the
            // winding so the front one faces the other way.
            _triangles[24] = (24);
            _triangles[25] = (25);
            _triangles[26] = (26);
            _triangles[27] = (29);
            _triangles[28] = (28);
            _triangles[29] = (27);

            // Offsets are 0, and both profiles equal the P1M-P2M distance.
            topOffset = 0;
            bottomOffset = 0;
            profileLengthLeft = Vector2.Distance(P2M, P1M);
            profileLengthRight = profileLengthLeft;
        }
        #endregion

        /// <summary>
        /// 对齐
        /// </summary>
        /// <returns></returns>
        private Vector2 GetAlignPM()
        {
            // Horizontal bars take P2M.x, with y from P2M (Top), P1M (Bottom) or their middle
            // (Center). Vertical bars take P1M.y, with x from P1M (Left), the middle (Center) or
            // P2M (Right). Any other combination, including free-form positions, returns (0,0).
            Vector2 alignPM = Vector2.zero;

            if (IsHorizontal())
            {
                if (_barAlign == BarAlign.Top)
                {
                    alignPM.x = P2M.x;
                    alignPM.y = P2M.y;
                }
                else if (_barAlign == BarAlign.Bottom)
                {
                    alignPM.x = P2M.x;
                    alignPM.y = P1M.y;
                }
                else if (_barAlign == BarAlign.Center)
                {
                    alignPM.x = P2M.x;
                    alignPM.y = 0.5f * (P1M.y + P2M.y);
                }
            }
            else if (IsVertical())
            {
                if (_barAlign == BarAlign.Left)
                {
                    alignPM.x = P1M.x;
                    alignPM.y = P1M.y;
                }
                else if (_barAlign == BarAlign.Center)
                {
                    alignPM.x = 0.5f * (P1M.x + P2M.x);
                    alignPM.y = P1M.y;
                }
                else if (_barAlign == BarAlign.Right)
                {
                    alignPM.x = P2M.x;
                    alignPM.y = P1M.y;
                }
            }

            return alignPM;
        }

        #region 更新Bar

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="barPosition"></param>
        /// <param name="barCutType"></param>
        /// <param name="_p1"></param>
        /// <param name="_p2"></param>
        public virtual void UpdateBar(BarPosition barPosition, BarCutType barCutType, Vector2 _p1, Vector2 _p2)
        {
            // Only stores the inputs; nothing is recomputed until CalVertices or ReCal runs. This
            // overload also resets the slope to 0 but keeps topslopeArea, width and join type.
            P1M = _p1;
            P2M = _p2;

            _barPosition = barPosition;
            _barCutType = barCutType;
            _topslope = 0;
        }

        /// <summary>
        /// 更新并计算倾角
        /// </summary>
        /// <param name="barPosition"></param>
        /// <param name="barCutType"></param>
        /// <param name="_p1"></param>
        /// <param name="_p2"></param>
        public virtual void UpdateBar(BarPosition barPosition, BarCutType barCutType, Vector2 _p1, Vector2 _p2,
            float topslope, QuaDrangleBarJoinType quaDrangleBarJoinType = QuaDrangleBarJoinType.StraightInclined)
        {
            // Stores a new slope and join type without recomputing. topslopeArea stays as set at
            // construction, so it still decides which slope rule runs.
            P1M = _p1;
            P2M = _p2;

            _barPosition = barPosition;
            _barCutType = barCutType;
            _quaDrangleBarJoinType = quaDrangleBarJoinType;
            _topslope = topslope;
        }

        /// <summary>
        /// 更新并计算任意水平垂直
        /// </summary>
        /// <param name="_p1"></param>
        /// <param name="_p2"></param>
        public virtual void UpdateBar(Vector2 _p1, Vector2 _p2)
        {
            // Both points are rounded with RoundM before they are stored; position, cut type and
            // slope are left as they are.
            P1M = VirtualCCHelper.RoundM(_p1);
            P2M = VirtualCCHelper.RoundM(_p2);
        }

        /// <summary>
        /// 更新并计算任意水平垂直
        /// </summary>
        /// <param name="_p1"></param>
        /// <param name="_p2"></param>
        public virtual void UpdateBar(Vector2 _p1, Vector2 _p2, float topslope)
        {
            P1M = VirtualCCHelper.RoundM(_p1);
            P2M = VirtualCCHelper.RoundM(_p2);
            _topslope = topslope;
        }

        /// <summary>
        /// 更新并计算任意水平垂直
        /// </summary>
        /// <param name="_p1"></param>
        /// <param name="_p2"></param>
        public virtual void UpdateBar(Vector2 _p1, Vector2 _p2, List<Vector3> _anyHorizentalVertices)
        {
            P1M = VirtualCCHelper.RoundM(_p1);
            P2M = VirtualCCHelper.RoundM(_p2);
            // Keeps the caller's list by reference; the next CalVertices copies it into _vertices.
            AnyHVVertices = _anyHorizentalVertices;
        }

        #endregion

        #region CCBase实现

        public override void UpdateSize(Vector2 _p1, Vector2 _p2)
        {
            // Maps the generic CCBase resize onto the rounding UpdateBar overload. ReCal must
            // follow for the geometry to change.
            UpdateBar(_p1, _p2);
        }

        public override void ReCal()
        {
            #region 刷新附加的几何体

            // Geometry is rebuilt first, so the vertex fields are current even when no object is
            // attached and the method returns early.
            CalVertices();

            if (AttachObject == null)
            {
                Debug.Log("FROM Bar:AttactObject is null    " + _barPosition);
                return;
            }

            // The material is loaded from Resources on each call and assigned only if the load
            // succeeds; every mode except ThreeDMode uses the 2D material.
            var meshRender = AttachObject.GetComponent<MeshRenderer>();
            if (VirtualCCHelper.GALSARENShowMode == ShowMode.TwoDMode)
            {
                var barMat = Resources.Load<Material>("Materials/Bar");
                if (barMat != null)
                {
                    meshRender.material = barMat;
                }
            }
            else if (VirtualCCHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {
                var barMat = Resources.Load<Material>("Materials/BarThree");
                if (barMat != null)
                {
                    meshRender.material = barMat;
                }
            }
            else
            {
                var barMat = Resources.Load<Material>("Materials/Bar");
                if (barMat != null)
                {
                    meshRender.material = barMat;
                }
            }

            var meshFilter = AttachObject.GetComponent<MeshFilter>();
            Mesh mesh = meshFilter.mesh;
            // Clearing first empties the old triangles. Unity rejects a vertex array that old
            // triangle indices point beyond, so without this a smaller vertex count could not be
            // assigned.
            mesh.Clear();
            mesh.vertices = (_vertices);
            mesh.triangles = (_triangles);
            mesh.uv = (_uvs);
            mesh.normals = (_normals);
            meshFilter.mesh = (mesh);

            var sr = AttachObject.GetComponent<SelfManager>();
            // PosOffset3M is the default placement. Sloped Top and Left bars switch to CenterPtM,
            // which for Top is the normal-shifted centre, and FrameCASAny switches to its cached
            // centre.
            sr.LocalPos = PosOffset3M;
            if (_barPosition == BarPosition.Top || _barPosition == BarPosition.Left)
            {
                if (Math.Abs(_topslope) >= VirtualCCHelper.FloatEpsilon)
                {
                    sr.LocalPos = CenterPtM;
                }
                
            }
            else if (_barPosition == BarPosition.FrameCASAny)
            {
                sr.LocalPos = CenterPtM3;
            }
            // SelfManager receives the live local vertex array and its count before Refresh.
            sr.Vertices4World = (Vertices);
            sr.ptNumber = Vertices.Length;
            sr.Refresh();

            //计算附加的构件
            if (IsHorizontal())
            {
                // A horizontal bar sets the top edge of each member below it to its own P1M.y and
                // recalculates the member, so the change can cascade through that member's lists.
                // A glass with P2M (1, 1.02) under a bar with P1M.y 1.00 ends with P2M (1, 1.00).
                DownList.ForEach(x =>
                {
                    // A glass with an outline also has every outline point within FloatEpsilon of
                    // its old top moved to the new height before the box resize. maxY is read
                    // before any resize, so the test matches the old top edge.
                    if (x.TypeName == nameof(Glass))
                    {
                        if (x.VertexArray != null)
                        {
                            var listArray = new List<Vector2>();
                            var maxY = x.P2M.y;
                            x.VertexArray.ForEach(pt =>
                            {
                                if (Math.Abs(pt.y - maxY) <= VirtualCCHelper.FloatEpsilon)
                                {
                                    listArray.Add(new Vector2(pt.x, P1M.y));
                                }
                                else
                                {
                                    listArray.Add(pt);
                                }
                            });
                            x.UpdateSize(listArray);
                            x.UpdateSize(x.P1M, new Vector2(x.P2M.x, P1M.y));
                        }
                        else
                        {
                            x.UpdateSize(x.P1M, new Vector2(x.P2M.x, P1M.y));
                        }
                    }
                    else
                    {
                        x.UpdateSize(x.P1M, new Vector2(x.P2M.x, P1M.y));
                    }

                    x.ReCal();
                });
                // Members above get their bottom edge, and any glass outline points at that
                // height, moved to this bar's P2M.y, then are recalculated.
                UpList.ForEach(x =>
                {
                    if (x.TypeName == nameof(Glass))
                    {
                        if (x.VertexArray != null)
                        {
                            var listArray = new List<Vector2>();
                            var minY = x.P1M.y;
                            x.VertexArray.ForEach(pt =>
                            {
                                if (Math.Abs(pt.y - minY) <= VirtualCCHelper.FloatEpsilon)
                                {
                                    listArray.Add(new Vector2(pt.x, P2M.y));
                                }
                                else
                                {
                                    listArray.Add(pt);
                                }
                            });
                            x.UpdateSize(listArray);
                            x.UpdateSize(new Vector2(x.P1M.x, P2M.y), x.P2M);
                        }
                        else
                        {
                            x.UpdateSize(new Vector2(x.P1M.x, P2M.y), x.P2M);
                        }
                    }
                    else
                    {
                        x.UpdateSize(new Vector2(x.P1M.x, P2M.y), x.P2M);
                    }

                    x.ReCal();
                });
            }
            else if (IsVertical())
            {
                // A vertical bar moves the right edge of members on its left to its P1M.x, with
                // the same glass outline handling, then recalculates each.
                LeftList.ForEach(x =>
                {
                    if (x.TypeName == nameof(Glass))
                    {
                        if (x.VertexArray != null)
                        {
                            var listArray = new List<Vector2>();
                            var maxX = x.P2M.x;
                            x.VertexArray.ForEach(pt =>
                            {
                                if (Math.Abs(pt.x - maxX) <= VirtualCCHelper.FloatEpsilon)
                                {
                                    listArray.Add(new Vector2(P1M.x, pt.y));
                                }
                                else
                                {
                                    listArray.Add(pt);
                                }
                            });
                            x.UpdateSize(listArray);
                            x.UpdateSize(x.P1M, new Vector2(P1M.x, x.P2M.y));
                        }
                        else
                        {
                            x.UpdateSize(x.P1M, new Vector2(P1M.x, x.P2M.y));
                        }
                    }
                    else
                    {
                        x.UpdateSize(x.P1M, new Vector2(P1M.x, x.P2M.y));
                    }


                    x.ReCal();
                });
                // Members on the right get their left edge, and matching outline points, moved to
                // this bar's P2M.x.
                RightList.ForEach(x =>
                {
                    if (x.TypeName == nameof(Glass))
                    {
                        if (x.VertexArray != null)
                        {
                            var listArray = new List<Vector2>();
                            var minX = x.P1M.x;
                            x.VertexArray.ForEach(pt =>
                            {
                                if (Math.Abs(pt.x - minX) <= VirtualCCHelper.FloatEpsilon)
                                {
                                    listArray.Add(new Vector2(P2M.x, pt.y));
                                }
                                else
                                {
                                    listArray.Add(pt);
                                }
                            });
                            x.UpdateSize(listArray);

                            x.UpdateSize(new Vector2(P2M.x, x.P1M.y), x.P2M);
                        }
                        else
                        {
                            x.UpdateSize(new Vector2(P2M.x, x.P1M.y), x.P2M);
                        }
                    }
                    else
                    {
                        x.UpdateSize(new Vector2(P2M.x, x.P1M.y), x.P2M);
                    }

                    x.ReCal();
                });
            }
            else
            {
            }

            #endregion
        }

        /// <summary>
        /// Scans the local vertices from a start value of 1000 and adds CenterPtM3.y to the lowest
        /// y. A null array, or one with all y at 1000 or more, returns 1000 plus the centre y. A
        /// Left bar centred at y 1.5 with half length 1 gives 0.5.
        /// </summary>
        public virtual float GetMinY()
        {
            var tmpMinY = 1000f;
            if (_vertices != null)
            {
                for (int i = 0; i < _vertices.Length; i++)
                {
                   
                    if (_vertices[i].y < tmpMinY)
                    {
                        tmpMinY = _vertices[i].y;
                    }
                }
            }

            return tmpMinY + CenterPtM3.y;
        }

        #endregion
    }
}
