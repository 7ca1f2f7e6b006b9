/*
 * Adds mesh data to the part base: vertices, triangles, uvs, normals, an outline, owner links, a
 * centre point and an attached GameObject. Subclasses fill the arrays in Cal. ReCal calls Cal and,
 * when a GameObject is attached, copies the double-precision arrays into a new Unity Mesh. That
 * mesh goes to the MeshFilter and MeshCollider, and the object is moved to DrawCenterPt3. The
 * previously built mesh is destroyed each time, and the base Cal and CheckIn throw
 * NotImplementedException.
 */
using System;
using UnityEngine;
using DestMath;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// Not abstract, yet its own Cal and CheckIn throw, so only subclasses that override them can
    /// be recalculated or hit-tested.
    /// </summary>
    public class GALSARENDrawBase : GALSARENBase
    {
        #region 变量
        /// <summary>
        /// 顶点(世界坐标)
        /// </summary>
        protected Vector3d[] vertices;
        /// <summary>
        /// 三角面
        /// </summary>
        protected int[] triangles;
        /// <summary>
        /// UV
        /// </summary>
        protected Vector2d[] uvs;
        /// <summary>
        /// 法线
        /// </summary>
        protected Vector3d[] normals;
        /// <summary>
        /// 用于描绘框线（显示在2D面板）
        /// </summary>
        protected Vector3d[] outLineVertices;
        /// <summary>
        /// 成熟的GameObject
        /// </summary>
        protected GameObject attachObject;
        /// <summary>
        /// 所有者
        /// </summary>
        protected FrameBase ownFrame;
        /// <summary>
        /// 所有者
        /// </summary>
        protected GALSARENDrawBase ownElement;
        /// <summary>
        /// 世界坐标中心点
        /// </summary>
        protected Vector2d centerPt;
        /// <summary>
        /// Stored and exposed only through DrawQuationType; nothing in this class reads it.
        /// </summary>
        private QuationType drawQuationType;
        /// <summary>
        /// The last mesh this instance created. ReCal keeps it so it can destroy the mesh before
        /// building the next one, because Unity does not free a Mesh when its reference is dropped.
        /// </summary>
        private Mesh builtMesh;
        #endregion
        #region 属性

        /// <summary>
        /// AnyMullionBar stores these relative to centerPt, and ReCal then places the GameObject at
        /// DrawCenterPt3.
        /// </summary>
        public Vector3d[] Vertices
        {
            get
            {
                return vertices;
            }

            set
            {
                vertices = value;
            }
        }

        public int[] Triangles
        {
            get
            {
                return triangles;
            }

            set
            {
                triangles = value;
            }
        }

        public Vector2d[] Uvs
        {
            get
            {
                return uvs;
            }

            set
            {
                uvs = value;
            }
        }

        public Vector3d[] Normals
        {
            get
            {
                return normals;
            }

            set
            {
                normals = value;
            }
        }

        public Vector3d[] OutLineVertices
        {
            get
            {
                return outLineVertices;
            }

            set
            {
                outLineVertices = value;
            }
        }

        public GameObject AttachObject
        {
            get
            {
                return attachObject;
            }

            set
            {
                attachObject = value;
            }
        }

        public FrameBase OwnFrame
        {
            get
            {
                return ownFrame;
            }

            set
            {
                ownFrame = value;
            }
        }

        public GALSARENDrawBase OwnElement
        {
            get
            {
                return ownElement;
            }

            set
            {
                ownElement = value;
            }
        }

        /// <summary>
        /// Read-only from outside; derived Cal methods set centerPt.
        /// </summary>
        public Vector2d CenterPt
        {
            get
            {
                return centerPt;
            }
        }

        public Vector3d CenterPt3
        {
            get
            {
                return new Vector3d(centerPt.x, centerPt.y, 0);
            }
        }

        /// <summary>
        /// Defaults to centerPt. An override changes where ReCal positions the attached GameObject
        /// without changing CenterPt.
        /// </summary>
        public virtual Vector2d DrawCenterPt
        {
            get
            {
                return centerPt;
            }
        }
        public virtual Vector3d DrawCenterPt3
        {
            get
            {
                return new Vector3d(centerPt.x, centerPt.y, 0);
            }
        }

        /// <summary>
        /// 用于绘图控制
        /// </summary>
        public QuationType DrawQuationType { get => drawQuationType; set => drawQuationType = value; }

        #endregion
        #region 构造函数
        public GALSARENDrawBase()
        {
        }

        #endregion
        #region 重写方法

        /// <summary>
        /// Without an attached GameObject, only Cal runs, and the arrays are updated without
        /// touching any mesh.
        /// </summary>
        public override void ReCal()
        {
            Cal();
            #region 处理生成的GameObject
            if (AttachObject != null)
            {
                MeshFilter mesh = AttachObject.GetComponent<MeshFilter>();
                if (mesh != null)
                {
                    // Only the mesh this instance made is destroyed; the MeshFilter's previous
                    // mesh is replaced, not destroyed, when it came from elsewhere.
                    if (builtMesh != null)
                    {
                        UnityEngine.Object.Destroy(builtMesh);
                    }
                    Mesh newMesh = new Mesh();
                    builtMesh = newMesh;
                    // The vertices are assigned before the triangles, because Unity rejects
                    // triangle indices that point past the current vertex count.
                    newMesh.vertices = CCMathHelper.TransVectorDToVectorArray(vertices);
                    newMesh.triangles = triangles;
                    newMesh.uv = CCMathHelper.TransVectorDToVectorArray(uvs);
                    newMesh.normals = CCMathHelper.TransVectorDToVectorArray(normals);
                    mesh.mesh = newMesh;

                    MeshCollider collider = AttachObject.GetComponent<MeshCollider>();//同步碰撞体变化
                    if (collider != null)
                    {
                        // sharedMesh gets the same new mesh, so clicks hit the recalculated shape.
                        collider.sharedMesh = newMesh;
                    }
                }
                // Position and outline are updated even when the object has no MeshFilter.
                AttachObject.transform.position = (Vector3)DrawCenterPt3;
                // GetComponentInChildren also searches the object itself. The manager receives the
                // outline array by reference, so it sees the 2D corners even in 3D mode.
                AnyBarSelfMgr tempAnyBarSelfMgr = AttachObject.GetComponentInChildren<AnyBarSelfMgr>();
                if (tempAnyBarSelfMgr != null)
                {
                    tempAnyBarSelfMgr.Vertices = OutLineVertices;
                }
            }
            #endregion
        }
        /// <summary>
        /// The base class cannot calculate anything. Calling ReCal on a plain GALSARENDrawBase throws
        /// here.
        /// </summary>
        public override void Cal()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The base class has no hit test. Both CheckIn overloads throw unless a subclass overrides
        /// them, as FrameBase does.
        /// </summary>
        public override bool CheckIn(Vector3d mousePt)
        {
            throw new NotImplementedException();
        }

        public override bool CheckIn(Vector3d mousePt, SHCommandType commandType)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
