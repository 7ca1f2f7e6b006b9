/*
 * Builds the mesh for a straight bar between two frame points and pushes it onto the bar's Unity
 * object. The bar's position decides its axis: Left and Right run along y, Up runs along x, and
 * any other position has no length and no vertices. CalVertices picks a flat four-vertex quad or a
 * 24-vertex box from the global show mode. The vertices are local, starting at 0 on the bar's axis
 * and centred across its width, and CenterPtM3 supplies the matching local position. UpdateBar and
 * UpdateSize only store new points; ReCal rebuilds vertices, material, mesh and the SelfManager
 * state in that order.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    //连接柱类：由2个顶点描述
    public class JoinBar : CCBase
    {
        #region 变量

        /// <summary>
        /// Mesh buffers replaced wholesale on every CalVertices2D/CalVertices3D call: 4 entries in
        /// 2D, 24 in 3D. ReCal hands them to a new Mesh and to SelfManager through Vertices.
        /// </summary>
        protected Vector3[] _vertices;
        protected int[] _triangles;
        protected Vector2[] _uvs;
        protected Vector3[] _normals;
        private Mesh _builtMesh;

        /// <summary>
        /// Full bar width in metres; vertices sit at plus and minus half of it across the bar's
        /// axis.
        /// </summary>
        protected float _barWidthM; //柱子宽度
        public Frame ParentFrame; //柱子所在框

        public JoinBarPosition _joinBarPosition; //该柱子位于框架的位置
        /// <summary>
        /// Set to an empty list by the constructor; nothing in this class adds to it.
        /// </summary>
        public List<CCBase> FrameList; //该柱子剖切后可能会有多段：改为剖切后再加

        /// <summary>
        /// 柱子在绘制时，距离角点的距离：B+H+W
        /// </summary>
        protected float profileLengthLeft; //左侧距离

        /// <summary>
        /// Set by CalVerticesValue to the length of each long edge, so in 2D both equal the
        /// absolute bar length. The 3D path does not update them.
        /// </summary>
        protected float profileLengthRight; //右侧距离
        /// <summary>
        /// With SeparationWithOutJoin, the default, ReCal returns at once and the attached mesh is
        /// never rebuilt.
        /// </summary>
        private FrameJoinType joinType;

        /// <summary>
        /// Box depth in metres for 3D mode; the box spans zPos minus half of this to zPos plus
        /// half.
        /// </summary>
        protected float zLength = 0.1f; //柱子的Z轴厚度

        #endregion

        #region 方法

        //建议约束：起点_p1外为纵坐标，要比终点_p2小
        public JoinBar(Vector2 _p1, Vector2 _p2, JoinBarPosition joinBarPosition, float barWidthM, FrameJoinType _joinType = FrameJoinType.SeparationWithOutJoin)
        {
            TypeName = "JoinBar";
            P1M = _p1;
            P2M = _p2;
            joinType = _joinType;

            _joinBarPosition = joinBarPosition;
            _barWidthM = barWidthM;
            FrameList = new List<CCBase>();
            // Vertices are built here only for a Left/Right/Up bar with a nonzero extent along its
            // axis; otherwise the buffers stay null until CalVertices runs, which ReCal does
            // unless the bar is separated.
            if (IsVertical())
            {
                if (Math.Abs(_p1.y - _p2.y) > VirtualCCHelper.FloatEpsilon) //长度不为0
                {
                    CalVertices();
                }
            }
            else
            {
                if (IsHorizontal())
                {
                    if (Math.Abs(_p1.x - _p2.x) > VirtualCCHelper.FloatEpsilon) //长度不为0
                    {
                        CalVertices();
                    }
                }
            }
        }

        public override Vector2 CenterPtM
        {
            get { return (P1M + P2M) * 0.5f; }
        }

        public Vector3 CenterPtM3
        {
            get
            {
                if (IsVertical())
                {
                    // Vertices start at local 0 along the axis, so the object origin must sit at
                    // the start point P1 on that axis and at the midpoint across it. Example:
                    // P1=(0.5,0.2), P2=(0.5,1.2) gives (0.5,0.2,-0.001), with the mesh running
                    // from y 0 to 1.0.
                    return new Vector3(CenterPtM.x, P1M.y, -0.001f);
                }
                else if (IsHorizontal())
                {
                    // Example: P1=(0.2,1.0), P2=(1.4,1.0) gives (0.2,1.0,-0.001), with the mesh
                    // running from x 0 to 1.2.
                    return new Vector3(P1M.x, CenterPtM.y, -0.001f);
                }

                // A position that is neither vertical nor Up gets the same origin as a vertical
                // bar.
                return new Vector3(CenterPtM.x, P1M.y, -0.001f);
            }
        }

        public override float HeightMM
        {
            // Signed: negative when P2 is below P1, and 0 for a horizontal bar whose end points
            // share y.
            get { return 1000f * (P2M.y - P1M.y); } //高度
        }

        public float LengthM
        {
            // Signed as well, so P1 should lie below or left of P2 for a positive length, as the
            // constructor note asks.
            get { return GetBarlenghtM(); }
        }

        public float LengthMM
        {
            get { return GetBarlenghtM() * 1000; }
        }

        public float HalfLengthM
        {
            get { return GetBarlenghtM() * 0.5f; }
        }

        public float HalfLengthMM
        {
            get { return GetBarlenghtM() * 1000 * 0.5f; }
        }
        //获得顶点
        public Vector3[] Vertices
        {
            get { return _vertices; }
        }
        //获取三角形索引
        public int[] Triangles
        {
            get { return _triangles; }
        }
        //获取UV
        public Vector2[] UVS
        {
            get { return _uvs; }
        }
        //获取法线向量
        public Vector3[] Normals
        {
            get { return _normals; }
        }


        //判断柱子是否为垂直方向
        public bool IsVertical()
        {
            // Left and Right are the only vertical positions and Up the only horizontal one; any
            // other value fails both checks.
            if (_joinBarPosition == JoinBarPosition.Left || _joinBarPosition == JoinBarPosition.Right)
                return true;
            return false;
        }

        public bool IsHorizontal()
        {
            if (_joinBarPosition == JoinBarPosition.Up)
                return true;
            return false;
        }

        /// <summary>
        /// 获得Bar在某个方向的长度
        /// </summary>
        public float GetBarlenghtM()
        {
            // Example: P1.y=0.2 and P2.y=1.2 give 1.0; swapping the points gives -1.0. Other
            // positions give 0.
            if (IsVertical())
                return P2M.y - P1M.y;
            if (IsHorizontal())
                return P2M.x - P1M.x;

            return 0;
        }

        /// <summary>
        /// 计算柱子的顶点
        /// </summary>
        public void CalVertices()
        {
            // Any mode other than ThreeDMode gets the flat quad.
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

        public virtual void CalVertices2D()
        {
            _vertices = new Vector3[4];
            _normals = new Vector3[4];
            // Two triangles over the quad: (0,1,2) and (3,2,1) share the edge from vertex 1 to
            // vertex 2.
            _triangles = new int[] {0, 1, 2, 3, 2, 1};
            //uv必须按照index统一赋值
            CalVerticesValue();

            // The V coordinate is the distance in metres along the bar, so a repeating texture
            // tiles once per metre. Example: a 2 m bar gets V from 0 to 2. For a position that is
            // neither vertical nor Up, _uvs keeps whatever it held before.
            if (IsVertical())
            {
                _uvs = new[]
                {
                    new Vector2(0, 0), new Vector2(0, _vertices[1].y - _vertices[0].y), new Vector2(1, _vertices[2].y - _vertices[0].y),
                    new Vector2(1, _vertices[3].y - _vertices[0].y)
                };
            }
            else if (IsHorizontal())
            {
                // U runs across the width and V along the length, matching the vertical case.
                _uvs = new[]
                {
                    new Vector2(1, 0), new Vector2(0, 0), new Vector2(1, _vertices[2].x - _vertices[0].x),
                    new Vector2(0, _vertices[3].x - _vertices[1].x)
                };
            }

            // All four normals point along -z, the side facing a camera that looks down +z.
            _normals[0] = Vector3.back;
            _normals[1] = Vector3.back;
            _normals[2] = Vector3.back;
            _normals[3] = Vector3.back;
        }

        /// <summary>
        /// 计算顶点坐标位置
        /// </summary>
        private void CalVerticesValue()
        {
            // Reached only if the buffer was not allocated first, as CalVertices2D does.
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点数组异常");
            }

            //假定宽度方向：X轴方向
            var barWidthHalfM = _barWidthM * 0.5f;
            var halfLengthM = HalfLengthM;

            // Vertical quad in local space. Example: width 0.06, length 1.0 gives corners at x
            // ±0.03, y 0 and y 1.0.
            if (IsVertical())
            {
                _vertices[0] = new Vector3(-barWidthHalfM, 0);
                _vertices[1] = new Vector3(-barWidthHalfM, LengthM);
                _vertices[2] = new Vector3(barWidthHalfM, 0);
                _vertices[3] = new Vector3(barWidthHalfM, LengthM);

                // Both long edges of a quad have equal length, so left and right come out the
                // same.
                profileLengthLeft = Vector2.Distance(_vertices[0], _vertices[1]);
                profileLengthRight = Vector2.Distance(_vertices[2], _vertices[3]);
            }
            else if (IsHorizontal())
            {
                _vertices[0] = new Vector3(0, -barWidthHalfM);
                _vertices[1] = new Vector3(0, barWidthHalfM);
                _vertices[2] = new Vector3(LengthM, -barWidthHalfM);
                _vertices[3] = new Vector3(LengthM, barWidthHalfM);

                profileLengthLeft = Vector2.Distance(_vertices[0], _vertices[2]);
                profileLengthRight = Vector2.Distance(_vertices[1], _vertices[3]);
            }
        }

        //重新进行水平偏移调整，将自身的水平坐标固定住
        public virtual void ReCalHorizontalOffset()
        {
            // Only moves the object to CenterPtM3; the mesh is not rebuilt, so it suits point
            // changes that keep the bar's length.
            if (AttachObject == null)
            {
                Debug.Log("FROM CornerBarGroup:AttactObject is null");
                return;
            }
            AttachObject.transform.localPosition = CenterPtM3;
        }

        public float HalfZLength
        {
            get { return 0.5f * zLength; }
        }

        public float ZLength
        {
            get { return zLength; }
            set { zLength = value; }
        }

        /// <summary>
        /// Centre of the box along z; nothing in this class changes it from 0.
        /// </summary>
        protected float zPos = 0; //记录柱子的Z轴位置

        public float ProfileLengthLeft
        {
            get { return profileLengthLeft; }
            set { profileLengthLeft = value; }
        }

        public float ProfileLengthRight
        {
            get { return profileLengthRight; }
            set { profileLengthRight = value; }
        }

        public float ProfileLengthMax
        {
            get
            {
                // Longer of the two edge lengths; after CalVerticesValue the two are equal unless
                // set through the properties.
                return Mathf.Max(profileLengthLeft, profileLengthRight);
            }
        }

        public FrameJoinType JoinType
        {
            get { return joinType; }
            set { joinType = value; }
        }

        public virtual void CalVertices3D()
        {
            // Six faces with two triangles each: 12 triangles, 36 indices.
            var triangleCount = 12 * 3;
            _vertices = new Vector3[24]; //每个面有独立的
            _normals = new Vector3[24]; //每个面有独立的
            _triangles = new int[triangleCount]; //每个面有独立的

            // Each face owns four consecutive vertices and gets the same winding as the 2D quad.
            // Example: the second face (des=4) gives 4,5,6,7,6,5. i advances by 6 and des by 4, so
            // the loop ends after six faces.
            for (int i = 0, des = 0; i < triangleCount; des += 4)
            {
                _triangles[i] = des;
                _triangles[i + 1] = des + 1;
                _triangles[i + 2] = des + 2;
                _triangles[i + 3] = des + 3;
                _triangles[i + 4] = des + 2;
                _triangles[i + 5] = des + 1;
                i = i + 6;
            }

            // Must run after the buffers above are allocated, or CalVerticesValue3D throws.
            CalVerticesValue3D();

            // All 24 UVs stay at (0,0), so the 3D material sees no texture coordinates.
            _uvs = new Vector2[24];

            //前后左右上下6个面各自有独立的法线
            for (int i = 0; i < _normals.Length; i += 4)
            {
                _normals[i] = _vertices[i];
            }

            // Each block of four vertices gets one axis normal so every face shades flat: back,
            // forward, left, right, up, down. These assignments replace the values the loop above
            // wrote.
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
        }

        private void CalVerticesValue3D()
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点数组异常");
            }

            //假定宽度方向：X轴方向
            var barWidthHalfM = _barWidthM * 0.5f;
            var halfLengthM = HalfLengthM;
            var zWidthHalfM = HalfZLength;

            if (IsVertical())
            {
                // Vertices 0 to 3 form the face at zPos minus half the depth, laid out like the 2D
                // quad; vertices 4 to 7 form the face at zPos plus half.
                _vertices[0] = new Vector3(-barWidthHalfM, 0, zPos - zWidthHalfM);
                _vertices[1] = new Vector3(-barWidthHalfM, LengthM, zPos - zWidthHalfM);
                _vertices[2] = new Vector3(barWidthHalfM, 0, zPos - zWidthHalfM);
                _vertices[3] = new Vector3(barWidthHalfM, LengthM, zPos - zWidthHalfM);

                _vertices[4] = new Vector3(barWidthHalfM, 0, zPos + zWidthHalfM);
                _vertices[5] = new Vector3(barWidthHalfM, LengthM, zPos + zWidthHalfM);
                _vertices[6] = new Vector3(-barWidthHalfM, 0, zPos + zWidthHalfM);
                _vertices[7] = new Vector3(-barWidthHalfM, LengthM, zPos + zWidthHalfM);
            }
            else if (IsHorizontal())
            {
                _vertices[0] = new Vector3(0, -barWidthHalfM, zPos - zWidthHalfM);
                _vertices[1] = new Vector3(0, barWidthHalfM, zPos - zWidthHalfM);
                _vertices[2] = new Vector3(LengthM, -barWidthHalfM, zPos - zWidthHalfM);
                _vertices[3] = new Vector3(LengthM, barWidthHalfM, zPos - zWidthHalfM);

                _vertices[4] = new Vector3(LengthM, -barWidthHalfM, zPos + zWidthHalfM);
                _vertices[5] = new Vector3(LengthM, barWidthHalfM, zPos + zWidthHalfM);
                _vertices[6] = new Vector3(0, -barWidthHalfM, zPos + zWidthHalfM);
                _vertices[7] = new Vector3(0, barWidthHalfM, zPos + zWidthHalfM);
            }

            //第2个面
            _vertices[8] = _vertices[6];
            _vertices[9] = _vertices[7];
            _vertices[10] = _vertices[0];
            _vertices[11] = _vertices[1];

            //第3个
            _vertices[12] = _vertices[2];
            _vertices[13] = _vertices[3];
            _vertices[14] = _vertices[4];
            _vertices[15] = _vertices[5];

            //第4个
            _vertices[16] = _vertices[1];
            _vertices[17] = _vertices[7];
            _vertices[18] = _vertices[3];
            _vertices[19] = _vertices[5];

            //第5个
            _vertices[20] = _vertices[2];
            _vertices[21] = _vertices[4];

            //第6个
            _vertices[22] = _vertices[0];
            _vertices[23] = _vertices[6];
        }

        #endregion 方法


        //更新柱子尺寸
        public virtual void UpdateBar(Vector2 _p1, Vector2 _p2, JoinBarPosition joinBarPosition)
        {
            // Stores the points and position only; vertices and mesh stay stale until ReCal.
            P1M = _p1;
            P2M = _p2;
            _joinBarPosition = joinBarPosition;
            //顶点的计算交由ReCal方法
        }

        //更新包含的2个对象的长度
        public override void UpdateSize(Vector2 _p1, Vector2 _p2)
        {
            // Like UpdateBar but keeps the current position, so the bar's axis is unchanged.
            P1M = _p1;
            P2M = _p2;
        }

        /// <summary>
        /// 重新计算顶点坐标，并且调整mesh的大小，以及Z轴坐标的偏移量,切局部坐标为：ValueVector的CenterPoint
        /// </summary>
        public override void ReCal()
        {
            // A separated bar keeps whatever mesh, material and SelfManager state it already had.
            if (joinType == FrameJoinType.SeparationWithOutJoin)//如果柱子为分离方式
            {
                return;
            }
            // Runs before the AttachObject check and mesh assignment so the buffers match the
            // current points and show mode.
            CalVertices();
            if (AttachObject == null)
            {
                Debug.Log("FROM Bar:AttactObject is null    ");
                return;
            }
            var meshRender = AttachObject.GetComponent<MeshRenderer>();
            // The material follows the show mode; if Resources.Load finds nothing, the renderer
            // keeps its current material.
            if (VirtualCCHelper.GALSARENShowMode == ShowMode.TwoDMode)
            {
                var p1 = Resources.Load<Material>("Materials/Bar");
                if (p1 != null)
                {
                    meshRender.material = p1;
                }
            }
            else if (VirtualCCHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {
                var p1 = Resources.Load<Material>("Materials/BarThree");
                if (p1 != null)
                {
                    meshRender.material = p1;
                }
            }
            else
            {
                var p1 = Resources.Load<Material>("Materials/Bar");
                if (p1 != null)
                {
                    meshRender.material = p1;
                }
            }

            var meshFilter = AttachObject.GetComponent<MeshFilter>();
            // A new Mesh is built on each call rather than editing the existing one.
            var meshTwo = new Mesh();
            //声明网格
            meshTwo.vertices = _vertices;
            meshTwo.triangles = _triangles;
            meshTwo.uv = _uvs;
            meshTwo.normals = _normals;
            if (_builtMesh != null)
            {
                UnityEngine.Object.Destroy(_builtMesh);
            }
            _builtMesh = meshTwo;
            meshFilter.mesh = meshTwo;
            //构造自身的selfmanager

            var selfManager = AttachObject.GetComponent<SelfManager>();
            // SelfManager receives the same local origin used for the object and the vertex
            // buffer, then Refresh applies them.
            selfManager.LocalPos = CenterPtM3;
            selfManager.Vertices4World = Vertices;
            selfManager.ptNumber = Vertices.Length;
            selfManager.Refresh();
        }

    }
}
