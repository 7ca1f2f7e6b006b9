/*
 * Builds the mesh data for one rectangular panel sized by the corner points P1m and P2m.
 * CalVertices reads the static show mode from VirtualCCHelper and fills the vertex, normal, uv and
 * triangle arrays that the read-only properties hand out. The arrays stay null until a call passes
 * the index check, and each later call replaces them. In 2D mode the panel is one quad facing -z.
 * In 3D mode it is a front quad and a back quad, zLength apart around zPos.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Comm
{
    public class GT_CC
    {

        /// <summary>
        /// 顶点列表(世界坐标系坐标)
        /// </summary>
        private Vector3[] _vertices;

        /// <summary>
        /// 三角形的顶点索引组
        /// </summary>
        private int[] _triangles;

        /// <summary>
        /// 每个顶点的uv 系数
        /// </summary>
        private Vector2[] _uvs;

        /// <summary>
        /// 顶点的法向量
        /// </summary>
        private Vector3[] _normals;

        /// <summary>
        /// 顶点列表(世界坐标系坐标)
        /// </summary>
        public Vector3[] Vertices
        {
            get { return _vertices; }
        }

        /// <summary>
        /// 三角形的顶点索引组
        /// </summary>
        public int[] Triangles
        {
            get { return _triangles; }
        }

        /// <summary>
        /// 每个顶点的uv 系数
        /// </summary>
        public Vector2[] UVS
        {
            get { return _uvs; }
        }

        /// <summary>
        /// 顶点的法向量
        /// </summary>
        public Vector3[] Normals
        {
            get { return _normals; }
        }

        /// <summary>
        /// 实体内窗或门
        /// </summary>
        private GameObject attachObject;

        /// <summary>
        /// z轴位置
        /// </summary>
        private float zPos;

        /// <summary>
        /// z轴方向上的长度
        /// </summary>
        private float zLength;

        /// <summary>
        /// 面积=width*height   用两个坐标点p1m，p2m描述
        /// </summary>
        private Vector2 p1m, p2m;

        public GameObject AttachObject
        {
            get { return attachObject; }
            set
            {
                attachObject = value;             
             
            }
        }

        public List<Vector3> LinePressPtList { get; set; }

        public Vector2 P1m
        {
            get { return p1m; }
            set
            {
                p1m = value;               
            }
        }

        public Vector2 P2m
        {
            get { return p2m; }
            set
            {
                p2m = value;                
            }
        }

        /// <summary>
        /// 墙体总宽度
        /// </summary>
        public float WidthM
        {
            // Width comes from the corner x values only. The panel is sized by it but not placed
            // by p1m, because the vertices are centred on the origin. If p2m lies left of p1m, the
            // width is negative and the quad is mirrored in x.
            get { return p2m.x - p1m.x; }
        }

        /// <summary>
        /// 墙体总高度
        /// </summary>
        public float HeightM
        {
            get { return p2m.y - p1m.y; }
        }

        /// <summary>
        /// 0表示从底到上第一排0
        /// </summary>
        private int index;

        /// <summary>
        /// A negative value makes both CalVertices paths return without touching the arrays.
        /// </summary>
        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public GT_CC()
        {
            // zLength is copied from the static helper once, here. A later change to the helper
            // value only reaches panels constructed afterwards.
            zLength = VirtualCCHelper.zLength_GT_CC;
        }

        /// <summary>
        /// Call this after P1m and P2m are set, since both paths size the quad from WidthM and
        /// HeightM. Any mode other than 2D or 3D falls back to the 2D layout.
        /// </summary>
        public void CalVertices()
        {
            switch (VirtualCCHelper.GALSARENShowMode)
            {
                case ShowMode.TwoDMode:
                    
                    CalVertices2D();
                    break;
                case ShowMode.ThreeDMode:
                    
                    CalVertices3D();
                    break;             
                default:
                    CalVertices2D();
                    break;
            }
        }

        //2d视图模式下
        private void CalVertices2D()
        {
            // When index is negative, the arrays keep their previous contents, or stay null on a
            // fresh object.
            if(index<0) return;
            //顶点以中心为原点计算
            _vertices = new Vector3[4];
            _normals=new Vector3[4];
            // Triangles (0,1,2) and (3,2,1) split the quad along its 1–2 diagonal. Seen from -z,
            // both wind clockwise, which matches the -z normals set below.
            _triangles = new int[]
            {
                0,1,2,
                3,2,1,
            };
            // uv (0,0) goes to the bottom-left vertex and (1,1) to the top-right one, so the whole
            // texture stretches once over the panel.
            _uvs = new Vector2[]
            {
                new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 0), new Vector2(1, 1)                
            };
            // Half extents centre the quad on the local origin. With p1m (0,0) and p2m (2,1), dl
            // is 1 and dh is 0.5, giving corners from (-1,-0.5) to (1,0.5).
            float dl = WidthM * 0.5f;
            float dh = HeightM * 0.5f;
            _vertices[0]=new Vector3(-dl,-dh);
            _vertices[1] = new Vector3(-dl, dh);
            _vertices[2] = new Vector3(dl, -dh);
            _vertices[3] = new Vector3(dl, dh);
            _normals[0] = Vector3.back;
            _normals[1] = Vector3.back;
            _normals[2] = Vector3.back;
            _normals[3] = Vector3.back;
 
        }
        //3d视图模式下
        private void CalVertices3D()
        {
            if (index < 0) return;
            //3d绘制正反两个四边形    正面0，1，2，3，反面4，5，6，7
            int len = 12;            
            _vertices=new Vector3[8];
            float dl = WidthM * 0.5f;
            float dh = HeightM * 0.5f;
            // The front quad sits at zPos-dz and the back quad at zPos+dz. With zLength 0.2 and
            // zPos 0, they lie at z -0.1 and 0.1.
            float dz = zLength * 0.5f;
            _vertices[0] = new Vector3(-dl,-dh,zPos-dz);
            _vertices[1] = new Vector3(-dl, dh, zPos - dz);
            _vertices[2] = new Vector3(dl, -dh, zPos - dz);
            _vertices[3] = new Vector3(dl, dh, zPos - dz);
            // Back vertices mirror the front ones in x: 4 and 5 sit at +dl, and 6 and 7 at -dl.
            _vertices[4] = new Vector3(dl, -dh, zPos + dz);
            _vertices[5] = new Vector3(dl, dh, zPos + dz);
            _vertices[6] = new Vector3(-dl, -dh, zPos + dz);
            _vertices[7] = new Vector3(-dl, dh, zPos + dz);       
         
            
            #region  构建每个顶点的法线，构建每个顶点的uv映射值
             _normals=new Vector3[8];
             _normals[0] = Vector3.back;
             _normals[1] = Vector3.back;
             _normals[2] = Vector3.back;
             _normals[3] = Vector3.back;
             _normals[4] = Vector3.forward;
             _normals[5] = Vector3.forward;
             _normals[6] = Vector3.forward;
             _normals[7] = Vector3.forward;

             _uvs=new Vector2[8];
             // Each back vertex gets the uv of the front vertex at the same x and y, so both faces
             // map the texture to the same places on the panel.
             _uvs[0] = new Vector2(0,0);
             _uvs[1] = new Vector2( 0,1);
             _uvs[2] = new Vector2(1, 0);
             _uvs[3] = new Vector2(1,1);
             _uvs[4] = new Vector2(1,0);
             _uvs[5] = new Vector2(1,1);
             _uvs[6] = new Vector2(0,0);
             _uvs[7] = new Vector2( 0,1);
             
        

             //构建正反两个面的三角形顶点索引

             _triangles = new int[len];
            
             _triangles[0] = 0;
             _triangles[1] = 1;
             _triangles[2] = 2;
             _triangles[3] = 3;
             _triangles[4] = 2;
             _triangles[5] = 1;

             // These indices are the front pattern offset by 4. Because the back vertices are
             // mirrored in x, the triangles wind clockwise when seen from +z, matching the forward
             // normals.
             _triangles[6] = 4;
             _triangles[7] = 5;
             _triangles[8] = 6;
             _triangles[9] = 7;
             _triangles[10] = 6;
             _triangles[11] = 5;

            #endregion
        }


        public void ReCal()
        {
        }
    }
}
