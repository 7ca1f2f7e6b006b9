/*
 * Builds mesh data for strips laid across a panel with corners P1m and P2m. VGTCount upright
 * strips span the full height and HGTCount level strips span the full width; each strip is gtWidth
 * across, and the strips are spaced evenly. CalVertices picks the 2D or 3D layout from the static
 * show mode in VirtualCCHelper and refills the vertex, normal, triangle and uv arrays read through
 * the properties. Vertices use p1m's actual coordinates rather than being centred on the origin.
 * Each strip is a four-vertex quad, upright strips first and level strips after; 3D mode adds a
 * back copy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Comm
{
    public class GT_Normal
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
        /// gt的宽度
        /// </summary>
        private float gtWidth;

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

        /// <summary>
        /// 水平方向上的GT数量
        /// </summary>
        private int hGTCount;

        /// <summary>
        /// 垂直方向上的GT数量
        /// </summary>
        private int vGTCount;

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
        /// 水平方向上的GT数量
        /// </summary>
        public int HGTCount
        {
            get { return hGTCount; }
            set { hGTCount = value; }
        }

        /// <summary>
        /// 垂直方向上的GT数量
        /// </summary>
        public int VGTCount
        {
            get { return vGTCount; }
            set { vGTCount = value; }
        }

        public GT_Normal()
        {
            // Strip width and depth are copied from the static helper values once, at
            // construction.
            gtWidth = VirtualCCHelper.width_Gt_Normal;
            zLength = VirtualCCHelper.zLength_GT_Normal;
        }



        /// <summary>
        /// Set P1m, P2m and the two counts before calling. When at least one count is non-zero, the
        /// arrays hold 4 vertices per strip in 2D and 8 in 3D. Unknown modes use the 2D layout.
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


        //2d视图模式下    计算的是当个gt所有顶点的坐标
        private void CalVertices2D()
        {
            // Only the both-zero case is caught here; it leaves the earlier arrays, or null on a
            // fresh object. If just one count is zero, its loop simply runs no times.
            if(hGTCount==0&&vGTCount==0)return;     //没有gt时不用进行计算
            float dl = p2m.x - p1m.x;  //整个墙体的长度
            float dh = p2m.y - p1m.y;    //整个墙体的高度
            //计算实体墙体中每个gt顶点的坐标
            _vertices=new Vector3[4*(hGTCount+vGTCount)];
            //计算垂直方向上gt的顶点坐标
            for (int k = 0; k < vGTCount; k++)
            {
                // Upright strip k is centred at p1m.x + dl/(vGTCount+1)*(k+1), which splits the
                // width into vGTCount+1 equal gaps. With p1m.x 0, dl 3, two strips and gtWidth
                // 0.1, the centres are 1 and 2 and the left edges are 0.95 and 1.95. The z of
                // -0.0001 keeps these strips off the plane of the level strips at z 0 where they
                // cross.
                Vector3 v = new Vector3(p1m.x + dl/(vGTCount +1)*(k+1)-0.5f*gtWidth, p1m.y, -0.0001f);     //垂直gt的左下角坐标
                // Corners go bottom-left, top-left, top-right, bottom-right. Upright strips fill
                // indices 0 to 4*vGTCount-1.
                _vertices[k * 4] = v;
                _vertices[k * 4+1] = v + new Vector3(0, dh, 0);
                _vertices[k * 4+2] = v + new Vector3(gtWidth, dh, 0);
                _vertices[k * 4+3] = v + new Vector3(gtWidth, 0, 0);
            }
            //计算水平方向上gt的顶点坐标
            for (int k = 0; k < hGTCount; k++)
            {
                // Level strip k is centred on y = p1m.y + dh/(hGTCount+1)*(k+1) and runs the full
                // width dl from p1m.x.
                Vector3 v = new Vector3(p1m.x, p1m.y + dh/(hGTCount +1)*(k+1)- 0.5f * gtWidth, 0);     //水平gt的左下角坐标
                // Offset 4*vGTCount places the level strips after all upright strips, with the
                // same corner order.
                _vertices[vGTCount*4 + k * 4] = v;
                _vertices[vGTCount * 4 +k * 4 + 1] = v + new Vector3(0, gtWidth, 0);
                _vertices[vGTCount * 4 + k * 4 + 2] = v + new Vector3(dl, gtWidth, 0);
                _vertices[vGTCount * 4 + k * 4 + 3] = v + new Vector3(dl, 0, 0);
            }
            
            //法线
            _normals = new Vector3[4*( hGTCount+vGTCount)];
            for (int k = 0; k <  4*(hGTCount + vGTCount); k++)
            {
                // All normals face -z, the side the triangles below are wound for.
                _normals[k] = new Vector3(0, 0, -1);
            }

            //设置三角形顶点坐标
            _triangles = new int[6*(hGTCount + vGTCount)];
            // Each quad k uses triangles (0,1,2) and (2,3,0) of its own four vertices; both are
            // clockwise seen from -z. For k = 1 this gives 4,5,6 and 6,7,4.
            for (int k = 0; k < hGTCount + vGTCount; k++)
            {
                _triangles[k * 6] = k * 4;
                _triangles[k * 6+1] = 1+k * 4;
                _triangles[k * 6+2] = 2+k * 4;
                _triangles[k * 6+3] = 2+k * 4;
                _triangles[k * 6+4] = 3+k * 4;
                _triangles[k * 6+5] = k * 4;
            }
            //构建uv
            _uvs=new Vector2[4*(hGTCount + vGTCount)];
            // Every strip maps the full texture once, corner for corner, whatever its length, so
            // longer strips stretch it further.
            for (int k = 0; k < hGTCount + vGTCount; k++)
            {
                _uvs[k*4] = new Vector2(0, 0);
                _uvs[k*4 + 1] = new Vector2(0, 1);
                _uvs[k*4 + 2] = new Vector2(1, 1);
                _uvs[k*4 + 3] = new Vector2(1, 0);

            }
        }
        //3d视图模式下
        private void CalVertices3D()
        {
            // Same empty check as the 2D path, leaving the previous arrays untouched.
            if (hGTCount == 0 && vGTCount == 0) return;
            float dl = p2m.x - p1m.x;  //整个墙体的长度
            float dh = p2m.y - p1m.y;    //整个墙体的高度
            //构建顶点   3d绘制时，在正面的4*（hGT+vGT）个顶点基础上添加反面4*（hGT+vGT）个顶点
            _vertices =new Vector3[8*(hGTCount + vGTCount)];
            //计算垂直方向上gt的顶点坐标
            for (int k = 0; k < vGTCount; k++)
            {
                // Front copy is the 2D layout moved to z = -0.5*zLength. Upright strips again sit
                // 0.0001 further toward -z than the level strips.
                _vertices[k * 4] = new Vector3(p1m.x + dl/(vGTCount +1)*(k+1)-0.5f*gtWidth, p1m.y, -0.5f*zLength-0.0001f);     //垂直gt的左下角坐标
                _vertices[k * 4+1] = _vertices[k * 4] + new Vector3(0, dh, 0);
                _vertices[k * 4+2] = _vertices[k * 4] + new Vector3(gtWidth, dh, 0);
                _vertices[k * 4+3] = _vertices[k * 4] + new Vector3(gtWidth, 0, 0);
            }
            //计算水平方向上gt的顶点坐标
            for (int k = 0; k < hGTCount; k++)
            {
                // Front level strips lie at exactly -0.5*zLength, behind the upright ones as seen
                // from -z.
                _vertices[vGTCount*4 + k * 4] = new Vector3(p1m.x, p1m.y + dh/(hGTCount +1)*(k+1)- 0.5f * gtWidth, -0.5f*zLength);     //水平gt的左下角坐标
                _vertices[vGTCount * 4 +k * 4 + 1] = _vertices[vGTCount * 4 + k * 4] + new Vector3(0, gtWidth, 0);
                _vertices[vGTCount * 4 + k * 4 + 2] = _vertices[vGTCount * 4 + k * 4] + new Vector3(dl, gtWidth, 0);
                _vertices[vGTCount * 4 + k * 4 + 3] = _vertices[vGTCount * 4 + k * 4] + new Vector3(dl, 0, 0);
            }
            //计算垂直方向上gt的顶点坐标
            for (int k = 0; k < vGTCount; k++)
            {
                // Back copy starts at index 4*(hGTCount+vGTCount) and repeats the layout at
                // +0.5*zLength, with upright strips 0.0001 further toward +z. For example,
                // hGTCount 1 and vGTCount 2 give front vertices 0–11 and back vertices 12–23.
                _vertices[(hGTCount + vGTCount) * 4+k * 4] = new Vector3(p1m.x + dl/(vGTCount +1)*(k+1)-0.5f*gtWidth, p1m.y, 0.5f*zLength+0.0001f);     //垂直gt的左下角坐标
                _vertices[(hGTCount + vGTCount) * 4+k * 4 + 1] = _vertices[(hGTCount + vGTCount) * 4 +k * 4] + new Vector3(0, dh, 0);
                _vertices[(hGTCount + vGTCount) * 4+k * 4 + 2] = _vertices[(hGTCount + vGTCount) * 4 +k * 4] + new Vector3(gtWidth, dh, 0);
                _vertices[(hGTCount + vGTCount) * 4+k * 4 + 3] = _vertices[(hGTCount + vGTCount) * 4 +k * 4] + new Vector3(gtWidth, 0, 0);
            }
            //计算水平方向上gt的顶点坐标
            for (int k = 0; k < hGTCount; k++)
            {
                // Back level strips follow the back upright strips, at offset
                // 4*(hGTCount+vGTCount) + 4*vGTCount.
                _vertices[(hGTCount + vGTCount)*4 +vGTCount*4 +k * 4] = new Vector3(p1m.x, p1m.y + dh/(hGTCount +1)*(k+1)- 0.5f * gtWidth, 0.5f*zLength);     //水平gt的左下角坐标
                _vertices[(hGTCount + vGTCount)*4 +vGTCount*4 +k * 4 + 1] = _vertices[(hGTCount + vGTCount) * 4 +vGTCount*4+ k * 4] + new Vector3(0, gtWidth, 0);
                _vertices[(hGTCount + vGTCount)*4 +vGTCount*4 +k * 4 + 2] = _vertices[(hGTCount + vGTCount) * 4 +vGTCount*4+ k * 4] + new Vector3(dl, gtWidth, 0);
                _vertices[(hGTCount + vGTCount)*4 +vGTCount*4 +k * 4 + 3] = _vertices[(hGTCount + vGTCount) * 4 +vGTCount*4+ k * 4] + new Vector3(dl, 0, 0);
            }

            //法线
            _normals =new Vector3[8*( hGTCount+vGTCount)];
            // The first half of the normals, for the front block, face -z.
            for (int k = 0; k <  4*(hGTCount + vGTCount); k++)
            {
                _normals[k] = new Vector3(0, 0, -1);
            }
            for (int k = 0; k < 4 * (hGTCount + vGTCount); k++)
            {
                // The second half, for the back block, faces +z.
                _normals[4*(hGTCount + vGTCount) + k] = new Vector3(0, 0, 1);
            }

            //构建正反两面的三角形顶点索引
            _triangles = new int[12*(hGTCount + vGTCount)];

            //正面
            for (int k = 0; k < hGTCount + vGTCount; k++)
            {
                // The front block uses the same clockwise-from -z pattern as the 2D path and fills
                // the first 6*(hGTCount+vGTCount) indices.
                _triangles[k * 6] = k * 4;
                _triangles[k * 6+1] = 1+k * 4;
                _triangles[k * 6+2] = 2+k * 4;
                _triangles[k * 6+3] = 2+k * 4;
                _triangles[k * 6+4] = 3+k * 4;
                _triangles[k * 6+5] = k * 4;
            }
            //反面
            for (int k = 0; k < hGTCount + vGTCount; k++)
            {
                // Back quads use (0,2,1) and (0,3,2), the reverse winding. Their triangles are
                // clockwise seen from +z, matching the back normals, and they fill the second half
                // of the 12-per-strip index array.
                _triangles[6*(hGTCount + vGTCount) + k * 6] = k * 4+(hGTCount + vGTCount)*4;
                _triangles[6 * (hGTCount + vGTCount) + k * 6+1] = 2+k * 4 + (hGTCount + vGTCount) * 4;
                _triangles[6 * (hGTCount + vGTCount) + k * 6+2] = 1+k * 4 + (hGTCount + vGTCount) * 4;
                _triangles[6 * (hGTCount + vGTCount) + k * 6+3] = k * 4 + (hGTCount + vGTCount) * 4;
                _triangles[6 * (hGTCount + vGTCount) + k * 6+4] = 3+k * 4 + (hGTCount + vGTCount) * 4;
                _triangles[6 * (hGTCount + vGTCount) + k * 6+5] = 2+k * 4 + (hGTCount + vGTCount) * 4;
            }

            
            _uvs = new Vector2[8 * (hGTCount + vGTCount)];
            for (int k = 0; k < hGTCount + vGTCount; k++)
            {
                _uvs[k * 4] = new Vector2(0, 0);
                _uvs[k * 4 + 1] = new Vector2(0, 1);
                _uvs[k * 4 + 2] = new Vector2(1, 1);
                _uvs[k * 4 + 3] = new Vector2(1, 0);

            }
            for (int k = 0; k < hGTCount+vGTCount ; k++)
            {
                // Back uvs repeat the front ones corner for corner, so both faces show the texture
                // in the same place on each strip.
                _uvs[4*(hGTCount + vGTCount)+k * 4] = new Vector2(0, 0);
                _uvs[4 * (hGTCount + vGTCount) + k * 4 + 1] = new Vector2(0, 1);
                _uvs[4 * (hGTCount + vGTCount) + k * 4 + 2] = new Vector2(1, 1);
                _uvs[4 * (hGTCount + vGTCount) + k * 4 + 3] = new Vector2(1, 0);

            }
          
        }

      
        public void ReCal()
        {
        }
    }
}
