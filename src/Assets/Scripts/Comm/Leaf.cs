/*
 * Builds and refreshes the geometry of one door or window leaf inside the rectangle from P1M to
 * P2M. In 2D mode this is a flat inset quad and in 3D mode a thin two-faced slab; around it come
 * the outer outline and chevron points marking the opening way, an inner frame, and optional lock,
 * hinge, glazing-bead and strip meshes. Every constructor stores the corners, then calls
 * CalVertices and then CalFrame. Later edits go through UpdateLeaf or UpdateSize, which only store
 * rounded points; ReCal then rebuilds everything and pushes it onto AttachObject and its children.
 * The opening way picks a pivot corner (GetOffset2M) and an opposite shift (_leafSelfOffset), so
 * the geometry still spans the rectangle after the object is moved to that corner. The vertex,
 * normal, triangle and UV fields are shared by the leaf build and the strip generators, and meshes
 * placed through SetOwnedMesh are tracked so that a replaced one is destroyed.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Comm
{
/// <summary>
/// Holds a leaf's corner points in metres (P1M and P2M from the base class), its opening way and
/// edge width, and the derived arrays that ReCal hands to SelfManager components on the attached
/// objects.
/// </summary>
public class Leaf : Assets.Scripts.Interface.CCBase
{
    //开启模式
    private LeafOpenWay _leafOpenWay;
    /// <summary>
    /// 4个顶点
    /// </summary>
    private Vector3[] _vertices;
    /// <summary>
    /// Copy of the leaf vertices made by CalVertices. ReCal passes it to the leaf's SelfManager as
    /// Vertices4World, and its length sets ptNumber: 4 after a 2D build, 8 after a 3D build.
    /// </summary>
    public Vector3[] _vertices4World;
    /// <summary>
    /// Filled with the same local points as _vertices by CalVertices, then overwritten in ReCal
    /// with the Camera.main screen-space point of each vertex.
    /// </summary>
    public Vector3[] _vertices4;
    /// <summary>
    /// 两个三角形构成的4个顶点
    /// </summary>
    private int[] _triangles;
    /// <summary>
    /// 纹理坐标
    /// </summary>
    private Vector2[] _uvs;
    /// <summary>
    /// 顶点的法线
    /// </summary>
    private Vector3[] _normals;
    /// <summary>
    /// 相对偏移
    /// </summary>
    private Vector3 _leafSelfOffset;

    //外边框Frame
    public LeafFrame _frame;
    //Leaf的边框厚度
    public float _leafWidthM;
    /// <summary>
    /// Set by the DXFPara constructor, which also takes _leafWidthM from its LeafWidthM; P1M3 reads
    /// HingeDepthOffsetM from it as the z of the first corner.
    /// </summary>
    public DXFPara _dxfPara;
    /// <summary>
    /// 转角度数
    /// </summary>
    private int _angle;

    /// <summary>
    /// 渲染开启面框的棱边 线段绘制 X坐标向右，Y坐标向上
    /// </summary>
    public Vector3[] OpenWayFrameVertices;

    /// <summary>
    /// 2维绘制 & 面框的棱边渲染结果
    /// </summary>
    public Vector3[] OpenWayVertices;
    /// <summary>
    /// Six slots, of which the first OpenWayPtLength hold chevron points; the array is null for
    /// NoWay. ReCal hands it to each OpenWay child's SelfManager as Vertices4.
    /// </summary>
    public Vector3[] OpenWayVertices4;
    /// <summary>
    /// Same contents as OpenWayVertices4, handed to the OpenWay child's SelfManager as
    /// Vertices4World.
    /// </summary>
    public Vector3[] OpenWayVertices4World;
    /// <summary>
    /// 渲染开启面框的棱边 点击事件
    /// </summary>
    public int[] OpenWayTriangles;
    /// <summary>
    /// 面框的棱边 结果2
    /// </summary>
    public Vector2[] OpenWayUVS;
    /// <summary>
    /// 面框的棱边 个数
    /// </summary>
    public int OpenWayPtLength;




    #region Door...begin...
    /// <summary>
    /// 扣手
    /// </summary>
    public GameObject LockObj;
    /// <summary>
    /// 合页 通常2个
    /// </summary>
    public GameObject Hinger0, Hinger1;
    /// <summary>
    /// 玻璃压线
    /// </summary>
    private LinePress linePress;
    /// <summary>
    /// Strip mode read by ReCal, which treats tormenex_Null and None as no strips. It starts at the
    /// enum's zero value until the DoorTORMENEX setter changes it.
    /// </summary>
    private DoorTORMENEXEnum doorTORMENEX;
    /// <summary>
    /// 孔封锁对象
    /// </summary>
    public GameObject Object_TORMENEX;
    /// <summary>
    /// 纵压条
    /// </summary>
    Mesh tormenexMesh_Zym;

    /// <summary>
    /// Last mesh produced by GenTORMENEXMesh_ZymLS; each call replaces it with a new Mesh.
    /// </summary>
    Mesh tormenexMesh_ZymLS;

    /// <summary>
    /// Last mesh produced by GenTORMENEXMesh_SWM; each call replaces it with a new Mesh.
    /// </summary>
    Mesh tormenexMesh_Swm;

    //...0222
    Mesh tormenexMesh_Hls;

    /// <summary>
    /// Meshes this leaf created and put on a MeshFilter; released when replaced.
    /// </summary>
    private HashSet<Mesh> _ownedMeshes = new HashSet<Mesh>();

    /// <summary>
    /// Join type passed to LeafFrame by CalFrame and ReCal, exposed as BarJoinType; it stays
    /// Straight45 unless a constructor or the property sets it.
    /// </summary>
    BarJoinType frameJoinType = BarJoinType.Straight45;

    /// <summary>
    /// 纵压条封锁 MM
    /// </summary>
    private float doorTORMENEX_ZymValueMM = 255;

    #endregion

    /// <summary>
    /// Centre depth of the 3D slab: CalVertices3D puts the two faces at zPos minus and plus half of
    /// zGlassLength. Nothing in this class assigns it, so here it stays 0.
    /// </summary>
    private float zPos;

    /// <summary>
    /// Slab thickness in metres for 3D mode. With 0.04 and zPos at 0, the faces sit at z -0.02 and
    /// +0.02.
    /// </summary>
    private float zGlassLength = 0.04f;

    /// <summary>
    /// In 3D mode ReCal pushes the lock and hinges toward -z by half of this value: 0.1 gives
    /// -0.05.
    /// </summary>
    private float zFrameLength = 0.1f;


    /// <summary>
    /// Uses the configured default opening way and leaves _leafWidthM at 0. The 2D inner quad
    /// therefore fills the whole P1M..P2M rectangle, and the frame is given 0 as its width.
    /// </summary>
    public Leaf(Vector2 p1, Vector2 p2, string typeName = "Leaf")
    {
        TypeName = typeName;
        this.P1M = p1;
        this.P2M = p2;
        _leafOpenWay = VirtualCCHelper.ParaConfig.LeafDefaultOpenWay;
        // Corners and opening way must be set before this call, because CalVertices derives
        // WidthM, HeightM and the pivot shift from them. CalFrame runs afterwards so the frame
        // takes the same size.
        CalVertices();
        CalFrame();
    }

    /// <summary>
    /// Same as the first constructor, but the edge width insets the 2D quad by that amount on every
    /// side.
    /// </summary>
    public Leaf(Vector2 p1, Vector2 p2, float leafWidthM, string typeName = "Leaf")
    {
        TypeName = typeName;
        this.P1M = p1;
        this.P2M = p2;
        _leafOpenWay = VirtualCCHelper.ParaConfig.LeafDefaultOpenWay;
        this._leafWidthM = leafWidthM;
        CalVertices();
        CalFrame();
    }

    /// <summary>
    /// Takes the edge width from the given DXFPara and keeps the DXFPara for P1M3. TypeName is
    /// fixed to Leaf here.
    /// </summary>
    public Leaf(Vector2 p1, Vector2 p2, DXFPara dXFPara)
    {
        TypeName = "Leaf";
        this.P1M = p1;
        this.P2M = p2;
        _leafOpenWay = VirtualCCHelper.ParaConfig.LeafDefaultOpenWay;
        this._dxfPara = dXFPara;
        _leafWidthM = _dxfPara.LeafWidthM;
        CalVertices();
        CalFrame();
    }
    /// <summary>
    /// Lets the caller choose the opening way instead of the configured default.
    /// </summary>
    public Leaf(Vector2 p1, Vector2 p2, LeafOpenWay leafOpenWay, float leafWidthM, string typeName = "Leaf")
    {
        TypeName = typeName;
        this.P1M = p1;
        this.P2M = p2;
        _leafOpenWay = leafOpenWay;
        _leafWidthM = leafWidthM;
        CalVertices();
        CalFrame();
    }
    public Leaf(Vector2 p1, Vector2 p2, LeafOpenWay leafOpenWay, BarJoinType barJoinType, float leafWidthM)
    {
        TypeName = "Leaf";
        this.P1M = p1;
        this.P2M = p2;
        _leafOpenWay = leafOpenWay;
        // The join type is stored before CalFrame, so the new LeafFrame is built with it rather
        // than with the Straight45 default.
        this.BarJoinType = barJoinType;
        this._leafWidthM = leafWidthM;
        CalVertices();
        CalFrame();
    }
    public Leaf(Vector2 p1, Vector2 p2, LeafOpenWay leafOpenWay, BarJoinType barJoinType, int angle, float leafWidthM)
    {
        TypeName = "Leaf";
        this.P1M = p1;
        this.P2M = p2;
        _leafOpenWay = leafOpenWay;
        this.BarJoinType = barJoinType;
        this._leafWidthM = leafWidthM;
        // The angle is only stored here; ReCal applies it through SetLeafRotation, and
        // construction rotates nothing.
        this._angle = angle;
        CalVertices();
        CalFrame();
    }

    #region 门部分...
    /// <summary>
    /// 压条封口...0205
    /// </summary>
    public DoorTORMENEXEnum DoorTORMENEX
    {
        get { return doorTORMENEX; }
        // A new mode takes effect only at the next ReCal, which decides from it whether the lock
        // shows and whether strip meshes are rebuilt.
        set { this.doorTORMENEX = value; }
    }

    /// <summary>
    /// tormenex 纵压条 MM值 ...0205
    /// </summary>
    public float DoorTORMENEX_ZymValueMM
    {
        get
        {
            return doorTORMENEX_ZymValueMM;

        }
        set
        {
            doorTORMENEX_ZymValueMM = value;
        }

    }

    /// <summary>
    /// tormenex 纵压条M 值 ...0205
    /// </summary>
    public float DoorTORMENEX_ZymValueM
    {
        // Converts millimetres to metres: the default 255 reads as 0.255. The setter converts
        // back, so 0.3 is stored as 300.
        get { return doorTORMENEX_ZymValueMM * 0.001f; }
        set { doorTORMENEX_ZymValueMM = value * 1000; }
    }

    /// <summary>
    /// 生成KFC 纵压条...0205修改
    /// </summary>
    /// <returns></returns>
    public Mesh GenTORMENEXMesh_Zym()
    {
        // Builds a horizontal band across the inner width, centred vertically and as tall as
        // DoorTORMENEX_ZymValueM. It overwrites the shared _vertices, _normals, _triangles and
        // _uvs fields, so Vertices, Triangles, UVS, Normals and GetLeafMesh describe this band
        // until CalVertices runs again.
        tormenexMesh_Zym = new Mesh();
        _vertices = new Vector3[4];
        _normals = new Vector3[4];
        // Vertex order is bottom-left, top-left, bottom-right, top-right; triangles (0,1,2) and
        // (3,2,1) cover the quad.
        _triangles = new int[6] { 0, 1, 2, 3, 2, 1 };
        _uvs = new Vector2[4]
        {
            new Vector2(0, 0),
             new Vector2(0, 1),
              new Vector2(1, 0),
               new Vector2(1, 1)
         };

        // Same pivot shift as CalVertices2D, so the band lands over the leaf quad once the object
        // sits at PosOffset3M. For example, right-hinged ways move every point left by WidthM.
        if (this._leafOpenWay == LeafOpenWay.InwardLeft || _leafOpenWay == LeafOpenWay.OutwardLeft || LeafOpenWay == LeafOpenWay.InwardLeftDown || LeafOpenWay == LeafOpenWay.InwardDown)
        {
            _leafSelfOffset = Vector3.zero;
        }
        else if (LeafOpenWay == LeafOpenWay.InwardRight || LeafOpenWay == LeafOpenWay.OutwardRight || _leafOpenWay == LeafOpenWay.InwardRightDown)
        {
            _leafSelfOffset = new Vector3(-WidthM, 0, 0);
        }
        else if (LeafOpenWay == LeafOpenWay.OutwardUp || LeafOpenWay == LeafOpenWay.OutwardLeftUp)
        {
            _leafSelfOffset = new Vector3(0, -HeightM, 0);
        }
        else if (LeafOpenWay == LeafOpenWay.OutwardRightUp)
        {
            _leafSelfOffset = new Vector3(-WidthM, -HeightM, 0);
        }
        else if (LeafOpenWay == LeafOpenWay.NoWay)
        {
            _leafSelfOffset = Vector3.zero;
        }
        else
        {
            _leafSelfOffset = Vector3.zero;
        }

        // Example: HeightM 2.0, WidthM 0.8, _leafWidthM 0.06 and 255 mm give x from 0.06 to 0.74
        // and y from 0.8725 to 1.1275 before the shift. For InwardRight, x becomes -0.74 to -0.06.
        _vertices[0] = new Vector3(_leafWidthM, 0.5f * (HeightM - DoorTORMENEX_ZymValueM)) + _leafSelfOffset;
        _vertices[1] = new Vector3(_leafWidthM, 0.5f * (HeightM + DoorTORMENEX_ZymValueM)) + _leafSelfOffset;
        _vertices[2] = new Vector3(WidthM - _leafWidthM, 0.5f * (HeightM - DoorTORMENEX_ZymValueM)) + _leafSelfOffset;
        _vertices[3] = new Vector3(WidthM - _leafWidthM, 0.5f * (HeightM + DoorTORMENEX_ZymValueM)) + _leafSelfOffset;
        _normals[0] = _normals[1] = _normals[2] = _normals[3] = Vector3.back;

        tormenexMesh_Zym.vertices = _vertices;
        tormenexMesh_Zym.uv = _uvs;
        tormenexMesh_Zym.normals = _normals;
        tormenexMesh_Zym.triangles = _triangles;

        return tormenexMesh_Zym;
    }

    /// <summary>
    /// 生成KFC 纵压条LS...0205
    /// </summary>
    /// <returns></returns>
    public Mesh GenTORMENEXMesh_ZymLS()
    {
        // Builds a narrow upright piece against one inner edge. Its width equals the strip value
        // and its height is 0.8 times that value, centred vertically. Like the other generators,
        // it overwrites the shared vertex, normal, triangle and UV fields.
        tormenexMesh_ZymLS = new Mesh();
        _vertices = new Vector3[4];
        _normals = new Vector3[4];
        _triangles = new int[6] { 0, 1, 2, 3, 2, 1 };
        _uvs = new Vector2[4]
        {
            new Vector2(0, 0),
             new Vector2(0, 1),
              new Vector2(1, 0),
               new Vector2(1, 1)
         };

        if (this._leafOpenWay == LeafOpenWay.InwardLeft || _leafOpenWay == LeafOpenWay.OutwardLeft || LeafOpenWay == LeafOpenWay.InwardLeftDown || LeafOpenWay == LeafOpenWay.InwardDown)
        {
            _leafSelfOffset = Vector3.zero;
        }
        else if (LeafOpenWay == LeafOpenWay.InwardRight || LeafOpenWay == LeafOpenWay.OutwardRight || _leafOpenWay == LeafOpenWay.InwardRightDown)
        {
            _leafSelfOffset = new Vector3(-WidthM, 0, 0);
        }
        else if (LeafOpenWay == LeafOpenWay.OutwardUp || LeafOpenWay == LeafOpenWay.OutwardLeftUp)
        {
            _leafSelfOffset = new Vector3(0, -HeightM, 0);
        }

        else if (LeafOpenWay == LeafOpenWay.OutwardRightUp)
        {
            _leafSelfOffset = new Vector3(-WidthM, -HeightM, 0);
        }
        else if (LeafOpenWay == LeafOpenWay.NoWay)
        {
            _leafSelfOffset = Vector3.zero;
        }
        else
        {
            _leafSelfOffset = Vector3.zero;
        }

        // Left-hinged ways and InwardDown put the piece against the right inner edge, ending at
        // WidthM - _leafWidthM; every other way puts it against the left inner edge, starting at
        // _leafWidthM. Example with WidthM 0.8, _leafWidthM 0.06, 0.255 m and HeightM 2.0 on a
        // left way: x from 0.485 to 0.74, y from 0.898 to 1.102.
        if (this._leafOpenWay == LeafOpenWay.InwardLeft || _leafOpenWay == LeafOpenWay.OutwardLeft || LeafOpenWay == LeafOpenWay.InwardLeftDown || LeafOpenWay == LeafOpenWay.InwardDown)
        {
            _vertices[0] = new Vector3(WidthM - _leafWidthM - DoorTORMENEX_ZymValueM * 1f, 0.5f * (HeightM - DoorTORMENEX_ZymValueM * 0.8f)) + _leafSelfOffset;
            _vertices[1] = new Vector3(WidthM - _leafWidthM - DoorTORMENEX_ZymValueM * 1f, 0.5f * (HeightM + DoorTORMENEX_ZymValueM * 0.8f)) + _leafSelfOffset;
            _vertices[2] = new Vector3(WidthM - _leafWidthM, 0.5f * (HeightM - DoorTORMENEX_ZymValueM * 0.8f)) + _leafSelfOffset;
            _vertices[3] = new Vector3(WidthM - _leafWidthM, 0.5f * (HeightM + DoorTORMENEX_ZymValueM * 0.8f)) + _leafSelfOffset;
        }
        else
        {
            _vertices[0] = new Vector3(_leafWidthM, 0.5f * (HeightM - DoorTORMENEX_ZymValueM * 0.8f)) + _leafSelfOffset;
            _vertices[1] = new Vector3(_leafWidthM, 0.5f * (HeightM + DoorTORMENEX_ZymValueM * 0.8f)) + _leafSelfOffset;
            _vertices[2] = new Vector3(_leafWidthM + DoorTORMENEX_ZymValueM, 0.5f * (HeightM - DoorTORMENEX_ZymValueM * 0.8f)) + _leafSelfOffset;
            _vertices[3] = new Vector3(_leafWidthM + DoorTORMENEX_ZymValueM, 0.5f * (HeightM + DoorTORMENEX_ZymValueM * 0.8f)) + _leafSelfOffset;
        }

        _normals[0] = _normals[1] = _normals[2] = _normals[3] = Vector3.back;

        tormenexMesh_ZymLS.vertices = _vertices;
        tormenexMesh_ZymLS.uv = _uvs;
        tormenexMesh_ZymLS.normals = _normals;
        tormenexMesh_ZymLS.triangles = _triangles;

        return tormenexMesh_ZymLS;
    }

    /// <summary>
    /// 生成KFC 收尾间...a
    /// </summary>
    /// <returns></returns>
    public Mesh GenTORMENEXMesh_SWM()
    {
        // Builds a vertical strip from 20% to 80% of the leaf height. It is 0.04 wide on the inner
        // side of the edge plus a 0.01 overlap past it, on the side chosen as in
        // GenTORMENEXMesh_ZymLS.
        tormenexMesh_Swm = new Mesh();
        _vertices = new Vector3[4];
        _normals = new Vector3[4];
        _triangles = new int[6] { 0, 1, 2, 3, 2, 1 };
        _uvs = new Vector2[4]
        {
            new Vector2(0, 0),
             new Vector2(0, 1),
              new Vector2(1, 0),
               new Vector2(1, 1)
         };

        if (this._leafOpenWay == LeafOpenWay.InwardLeft || _leafOpenWay == LeafOpenWay.OutwardLeft || LeafOpenWay == LeafOpenWay.InwardLeftDown || LeafOpenWay == LeafOpenWay.InwardDown)
        {
            _leafSelfOffset = Vector3.zero;
        }
        else if (LeafOpenWay == LeafOpenWay.InwardRight || LeafOpenWay == LeafOpenWay.OutwardRight || _leafOpenWay == LeafOpenWay.InwardRightDown)
        {
            _leafSelfOffset = new Vector3(-WidthM, 0, 0);
        }
        else if (LeafOpenWay == LeafOpenWay.OutwardUp || LeafOpenWay == LeafOpenWay.OutwardLeftUp)
        {
            _leafSelfOffset = new Vector3(0, -HeightM, 0);
        }

        else if (LeafOpenWay == LeafOpenWay.OutwardRightUp)
        {
            _leafSelfOffset = new Vector3(-WidthM, -HeightM, 0);
        }
        else if (LeafOpenWay == LeafOpenWay.NoWay)
        {
            _leafSelfOffset = Vector3.zero;
        }
        else
        {
            _leafSelfOffset = Vector3.zero;
        }
        float thickness = 0.04f;
        float gap = 0.01f;

        // Example with WidthM 0.8, _leafWidthM 0.06 and HeightM 2.0: a left way gives x from 0.70
        // to 0.75 and y from 0.4 to 1.6; any other way gives x from 0.05 to 0.10 over the same
        // heights.
        if (this._leafOpenWay == LeafOpenWay.InwardLeft || _leafOpenWay == LeafOpenWay.OutwardLeft || LeafOpenWay == LeafOpenWay.InwardLeftDown || LeafOpenWay == LeafOpenWay.InwardDown)
        {
            _vertices[0] = new Vector3(WidthM - _leafWidthM - thickness, 0.2f * HeightM) + _leafSelfOffset;
            _vertices[1] = new Vector3(WidthM - _leafWidthM - thickness, 0.8f * HeightM) + _leafSelfOffset;
            _vertices[2] = new Vector3(WidthM - _leafWidthM + gap, 0.2f * HeightM) + _leafSelfOffset;
            _vertices[3] = new Vector3(WidthM - _leafWidthM + gap, 0.8f * HeightM) + _leafSelfOffset;
        }
        else
        {
            _vertices[0] = new Vector3(_leafWidthM - gap, 0.2f * HeightM) + _leafSelfOffset;
            _vertices[1] = new Vector3(_leafWidthM - gap, 0.8f * HeightM) + _leafSelfOffset;
            _vertices[2] = new Vector3(_leafWidthM + thickness, 0.2f * HeightM) + _leafSelfOffset;
            _vertices[3] = new Vector3(_leafWidthM + thickness, 0.8f * HeightM) + _leafSelfOffset;
        }
        _normals[0] = _normals[1] = _normals[2] = _normals[3] = Vector3.back;

        tormenexMesh_Swm.vertices = _vertices;
        tormenexMesh_Swm.uv = _uvs;
        tormenexMesh_Swm.normals = _normals;
        tormenexMesh_Swm.triangles = _triangles;

        return tormenexMesh_Swm;
    }
    /// <summary>
    /// 生成KFC 横压条 ..0222
    /// </summary>
    /// <returns></returns>
    public Mesh GenTORMENEXMesh_HLS()
    {
        // Builds a band across the inner width with a fixed 0.15 m height, centred vertically;
        // unlike the other strips it ignores the stored strip value.
        tormenexMesh_Hls = new Mesh();
        _vertices = new Vector3[4];
        _normals = new Vector3[4];
        _triangles = new int[6] { 0, 1, 2, 3, 2, 1 };
        _uvs = new Vector2[4]
        {
            new Vector2(0, 0),
             new Vector2(0, 1),
              new Vector2(1, 0),
               new Vector2(1, 1)
         };

        if (this._leafOpenWay == LeafOpenWay.InwardLeft || _leafOpenWay == LeafOpenWay.OutwardLeft || LeafOpenWay == LeafOpenWay.InwardLeftDown || LeafOpenWay == LeafOpenWay.InwardDown)
        {
            _leafSelfOffset = Vector3.zero;
        }
        else if (LeafOpenWay == LeafOpenWay.InwardRight || LeafOpenWay == LeafOpenWay.OutwardRight || _leafOpenWay == LeafOpenWay.InwardRightDown)
        {
            _leafSelfOffset = new Vector3(-WidthM, 0, 0);
        }
        else if (LeafOpenWay == LeafOpenWay.OutwardUp || LeafOpenWay == LeafOpenWay.OutwardLeftUp)
        {
            _leafSelfOffset = new Vector3(0, -HeightM, 0);
        }

        else if (LeafOpenWay == LeafOpenWay.OutwardRightUp)
        {
            _leafSelfOffset = new Vector3(-WidthM, -HeightM, 0);
        }
        else if (LeafOpenWay == LeafOpenWay.NoWay)
        {
            _leafSelfOffset = Vector3.zero;
        }
        else
        {
            _leafSelfOffset = Vector3.zero;
        }
        float thickness = 0.15f;

        // With HeightM 2.0 the band spans y 0.925 to 1.075; x runs from _leafWidthM to WidthM -
        // _leafWidthM, then the pivot shift is added.
        _vertices[0] = new Vector3(_leafWidthM, 0.5f * (HeightM - thickness)) + _leafSelfOffset;
        _vertices[1] = new Vector3(_leafWidthM, 0.5f * (HeightM + thickness)) + _leafSelfOffset;
        _vertices[2] = new Vector3(WidthM - _leafWidthM, 0.5f * (HeightM - thickness)) + _leafSelfOffset;
        _vertices[3] = new Vector3(WidthM - _leafWidthM, 0.5f * (HeightM + thickness)) + _leafSelfOffset;
        _normals[0] = _normals[1] = _normals[2] = _normals[3] = Vector3.back;

        tormenexMesh_Hls.vertices = _vertices;
        tormenexMesh_Hls.uv = _uvs;
        tormenexMesh_Hls.normals = _normals;
        tormenexMesh_Hls.triangles = _triangles;

        return tormenexMesh_Hls;
    }
    #endregion


    #region 通用代码...begin
    /// <summary>
    /// 压线...0205
    /// </summary>
    public LinePress LinePress
    {
        get { return linePress; }
        set { this.linePress = value; }
    }

    /// <summary>
    /// 相对世界坐标
    /// </summary>
    public Vector3[] Vertices
    {
        // Returns the shared array itself, which a strip generator may since have replaced with
        // its own four points.
        get { return _vertices; }
    }
    /// <summary>
    /// 屏幕坐标
    /// </summary>
    public Vector3[] Vertices4World
    {
        get { return _vertices4World; }
    }
    /// <summary>
    /// 用不到
    /// </summary>
    public Vector3[] Vertices4
    {
        // After ReCal this holds screen-space points from Camera.main; before that, it is a copy
        // of the local points.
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
    /// 给绘制添加的坐标宽度
    /// </summary>
    public override float WidthM
    {
        // Signed: if P2M lies left of P1M the width is negative, and every vertex and shift built
        // from it flips with it.
        get { return P2M.x - P1M.x; }
    }

    /// <summary>
    /// 给绘制添加的坐标高度
    /// </summary>
    public override float HeightM
    {
        get { return P2M.y - P1M.y; }
    }

    public override float WidthMM
    {
        // Metres to millimetres; CalFrame and ReCal pass these values to FrameParameter.
        get { return WidthM * 1000; }
    }

    public override float HeightMM
    {
        get { return HeightM * 1000; }
    }

    /// <summary>
    /// Leaf应该出现的位置 由于开启方向不同 造成叶应出现在不同了位置
    /// </summary>
    public Vector2 PosOffset2M
    {
        // The pivot corner chosen by GetOffset2M, where ReCal places the leaf object through
        // SelfManager.LocalPos; PosOffset3M adds the depth.
        get { return GetOffset2M(); }
    }
    /// <summary>
    /// 三维点坐标
    /// </summary>
    public Vector3 PosOffset3M
    {
        get
        {
            // Depth depends only on the opening way, through VirtualCCHelper.GetLeafZOffset.
            Vector3 pt = new Vector3(PosOffset2M.x, PosOffset2M.y, VirtualCCHelper.GetLeafZOffset(_leafOpenWay));
            return pt;
        }
    }
    /// <summary>
    /// 开启信息
    /// </summary>
    public LeafOpenWay LeafOpenWay
    {
        get { return _leafOpenWay; }
        // Setting the way moves nothing by itself; CalVertices and ReCal read it the next time
        // they run.
        set { _leafOpenWay = value; }
    }
    /// <summary>
    /// 转角度数
    /// </summary>
    public int Angle
    {
        get { return _angle; }
        // Applied only at the end of ReCal, through SetLeafRotation.
        set { _angle = value; }
    }
    /// <summary>
    /// 获取初始偏移位置
    /// </summary>
    /// <returns></returns>
    private Vector2 GetOffset2M()
    {
        // Starts from the midpoint, which is kept only for opening ways that no branch lists. Each
        // branch picks the corner that _leafSelfOffset undoes. Example for InwardRight: P1M (1,0)
        // and P2M (1.8,2) give a pivot of (1.8,0), while the vertices are shifted by -0.8, so
        // local x -0.8..0 lands back on 1.0..1.8.
        Vector2 centerPt = (P2M + P1M) * 0.5f;

        if (LeafOpenWay == LeafOpenWay.InwardLeft || LeafOpenWay == LeafOpenWay.OutwardLeft || LeafOpenWay == LeafOpenWay.InwardLeftDown || LeafOpenWay == LeafOpenWay.InwardDown)
        {
            centerPt = this.P1M;
        }
        else if (LeafOpenWay == LeafOpenWay.InwardRight || LeafOpenWay == LeafOpenWay.OutwardRight || LeafOpenWay == LeafOpenWay.InwardRightDown)
        {
            centerPt = new Vector2(P2M.x, P1M.y);
        }
        else if (LeafOpenWay == LeafOpenWay.OutwardUp || LeafOpenWay == LeafOpenWay.OutwardLeftUp)
        {
            centerPt = new Vector2(P1M.x, P2M.y);
        }

        else if (LeafOpenWay == LeafOpenWay.OutwardRightUp)
        {
            centerPt = this.P2M;
        }
        else if (LeafOpenWay == LeafOpenWay.NoWay)
        {
            centerPt = this.P1M;
        }

        return centerPt;
    }

    public override Vector3 P1M3
    {
        // Takes its z from _dxfPara.HingeDepthOffsetM, so it depends on _dxfPara having been given
        // by the DXFPara constructor or through the public field.
        get { return new Vector3(P1M.x, P1M.y, _dxfPara.HingeDepthOffsetM); }
    }


    /// <summary>
    /// 外部框重新生成，初次加载使用...a
    /// </summary>
    private void CalFrame()
    {
        // The frame is built at the origin in millimetres, in leaf-local space; ReCal later moves
        // its object to P1M.
        FrameParameter fp0 = new FrameParameter(Vector2.zero, WidthMM, HeightMM, FrameJoinType.Null, FrameJoinPos.Null, FrameType.Normal, DoorWindowType.Null);
        _frame = new LeafFrame(fp0, this.BarJoinType, _leafWidthM);
        _frame.CalFrame();
    }
    //..............通用代码开始
    /// <summary>
    /// 构建按钮顶点坐标
    /// </summary>
    public void CalVertices()
    {
        // Any mode other than ThreeDMode, TwoDimenMode included, takes the 2D build.
        if (VirtualCCHelper.GALSARENShowMode == ShowMode.TwoDimenMode)
        {
            this.CalVertices2D();
        }
        else if (VirtualCCHelper.GALSARENShowMode == ShowMode.ThreeDMode)
        {
            this.CalVertices3D();
        }
        else
        {
            this.CalVertices2D();
        }
    }

    void CalVertices2D()
    {
        #region 2维构建...begin
        // Every geometry array is allocated afresh, so lengths left over from a 3D build (8
        // vertices, 12 indices) are replaced by the 2D sizes.
        _vertices = new Vector3[4];
        _vertices4 = new Vector3[4];
        _normals = new Vector3[4]; // 法线四个顶点
        _vertices4World = new Vector3[4];
        _triangles = new int[6] { 0, 1, 2, 3, 2, 1 };

        OpenWayFrameVertices = new Vector3[4];
        OpenWayTriangles = new int[6] { 0, 1, 2, 0, 2, 3 };

        // Rounds the size to one decimal through a string round trip (1.234 becomes 1.2) and uses
        // it as the UV extent, so the texture repeats about once per metre.
        float width = float.Parse(WidthM.ToString("#0.0"));
        float height = float.Parse(HeightM.ToString("#0.0"));
        _uvs = new Vector2[4] { new Vector2(0, 0), new Vector2(0, height), new Vector2(width, 0), new Vector2(width, height) };

        if (this._leafOpenWay == LeafOpenWay.InwardLeft || _leafOpenWay == LeafOpenWay.OutwardLeft || LeafOpenWay == LeafOpenWay.InwardLeftDown || LeafOpenWay == LeafOpenWay.InwardDown)
        {
            _leafSelfOffset = Vector3.zero;
        }
        else if (LeafOpenWay == LeafOpenWay.InwardRight || LeafOpenWay == LeafOpenWay.OutwardRight || _leafOpenWay == LeafOpenWay.InwardRightDown)
        {
            _leafSelfOffset = new Vector3(-WidthM, 0, 0);
        }
        else if (LeafOpenWay == LeafOpenWay.OutwardUp || LeafOpenWay == LeafOpenWay.OutwardLeftUp)
        {
            _leafSelfOffset = new Vector3(0, -HeightM, 0);
        }

        else if (LeafOpenWay == LeafOpenWay.OutwardRightUp)
        {
            _leafSelfOffset = new Vector3(-WidthM, -HeightM, 0);
        }
        else if (LeafOpenWay == LeafOpenWay.NoWay)
        {
            _leafSelfOffset = Vector3.zero;
        }
        else
        {
            _leafSelfOffset = Vector3.zero;
        }

        // Inner quad inset by _leafWidthM on every side. Example: WidthM 0.8, HeightM 2.0 and
        // _leafWidthM 0.06 give (0.06,0.06), (0.06,1.94), (0.74,0.06), (0.74,1.94) before the
        // pivot shift.
        _vertices[0] = new Vector3(_leafWidthM, _leafWidthM) + _leafSelfOffset;
        _vertices[1] = new Vector3(_leafWidthM, HeightM - _leafWidthM) + _leafSelfOffset;
        _vertices[2] = new Vector3(WidthM - _leafWidthM, _leafWidthM) + _leafSelfOffset;
        _vertices[3] = new Vector3(WidthM - _leafWidthM, HeightM - _leafWidthM) + _leafSelfOffset;
        // Diagonal, non-unit normals in the x-y plane, one per corner.
        _normals[0] = new Vector3(1, -1, 0);
        _normals[1] = new Vector3(-1, -1, 0);
        _normals[2] = new Vector3(-1, 1, 0);
        _normals[3] = new Vector3(1, 1, 0);
        // Both copies start as the local points; ReCal later overwrites _vertices4 with screen
        // coordinates.
        for (int i = 0; i < _vertices.Length; i++)
        {
            this._vertices4[i] = new Vector3(_vertices[i].x, _vertices[i].y, _vertices[i].z);
            this._vertices4World[i] = new Vector3(_vertices[i].x, _vertices[i].y, _vertices[i].z);
        }

        float offX = WidthM * 0.5f;
        float offY = HeightM * 0.5f;
        // Full outer rectangle, not inset, ordered bottom-right, bottom-left, top-left, top-right.
        // OpenWayTriangles (0,1,2) and (0,2,3) fan it into two triangles, and ReCal uses it as the
        // OpenWay child's mesh.
        OpenWayFrameVertices[0] = new Vector3(WidthM, 0) + _leafSelfOffset;
        OpenWayFrameVertices[1] = new Vector3(0, 0) + _leafSelfOffset;
        OpenWayFrameVertices[2] = new Vector3(0, HeightM) + _leafSelfOffset;
        OpenWayFrameVertices[3] = new Vector3(WidthM, HeightM) + _leafSelfOffset;

        // Default count only; every branch below sets its own value.
        OpenWayPtLength = 3;

        // Six slots leave room for the five-point combined ways. Only the first OpenWayPtLength
        // entries carry points and the rest stay at the zero vector, yet each copy loop runs over
        // all six.
        OpenWayVertices = new Vector3[6];
        OpenWayVertices4 = new Vector3[6];
        OpenWayVertices4World = new Vector3[6];
        // Chevron from the two right corners to the middle of the left edge: WidthM 0.8 and
        // HeightM 2.0 give (0.8,0), (0,1), (0.8,2).
        if (_leafOpenWay == LeafOpenWay.InwardLeft)
        {
            OpenWayPtLength = 3;
            OpenWayVertices[0] = new Vector3(WidthM, 0) + _leafSelfOffset;
            OpenWayVertices[1] = new Vector3(0, offY) + _leafSelfOffset;
            OpenWayVertices[2] = new Vector3(WidthM, HeightM) + _leafSelfOffset;
            for (int i = 0; i < this.OpenWayVertices.Length; i++)
            {
                OpenWayVertices4[i] = new Vector3(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z);
                OpenWayVertices4World[i] = new Vector3(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z);
            }
        }
        else if (_leafOpenWay == LeafOpenWay.InwardRight)
        {
            OpenWayPtLength = 3;
            OpenWayVertices[0] = new Vector3(0, HeightM) + _leafSelfOffset;
            OpenWayVertices[1] = new Vector3(WidthM, offY) + _leafSelfOffset;
            OpenWayVertices[2] = new Vector3(0, 0) + _leafSelfOffset;
            for (int i = 0; i < this.OpenWayVertices.Length; i++)
            {
                // A Vector4 assigned to a Vector3 slot drops w, so this copy gives the same values
                // as the plain Vector3 copy in the InwardLeft branch.
                OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
            }
        }
        else if (_leafOpenWay == LeafOpenWay.InwardDown)
        {
            OpenWayPtLength = 3;
            OpenWayVertices[0] = new Vector3(WidthM, HeightM) + _leafSelfOffset;
            OpenWayVertices[1] = new Vector3(offX, 0) + _leafSelfOffset;
            OpenWayVertices[2] = new Vector3(0, HeightM) + _leafSelfOffset;
            for (int i = 0; i < this.OpenWayVertices.Length; i++)
            {
                OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
            }
        }
        else if (_leafOpenWay == LeafOpenWay.InwardLeftDown)
        {
            // Five-point path: the InwardLeft chevron, then from its end at the top-right corner
            // the InwardDown chevron through the bottom midpoint to the top-left, so index 2
            // belongs to both.
            OpenWayPtLength = 5;
            OpenWayVertices[0] = new Vector3(WidthM, 0) + _leafSelfOffset;
            OpenWayVertices[1] = new Vector3(0, offY) + _leafSelfOffset;
            OpenWayVertices[2] = new Vector3(WidthM, HeightM) + _leafSelfOffset;
            OpenWayVertices[3] = new Vector3(offX, 0) + _leafSelfOffset;
            OpenWayVertices[4] = new Vector3(0, HeightM) + _leafSelfOffset;
            for (int i = 0; i < this.OpenWayVertices.Length; i++)
            {
                OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
            }
        }
        else if (_leafOpenWay == LeafOpenWay.InwardRightDown)
        {
            // Points 0 to 2 are the InwardDown chevron; from (0,HeightM) the path goes on through
            // the right-edge midpoint to (0,0), forming the InwardRight chevron.
            OpenWayPtLength = 5;
            OpenWayVertices[0] = new Vector3(WidthM, HeightM) + _leafSelfOffset;
            OpenWayVertices[1] = new Vector3(offX, 0) + _leafSelfOffset;
            OpenWayVertices[2] = new Vector3(0, HeightM) + _leafSelfOffset;
            OpenWayVertices[3] = new Vector3(WidthM, offY) + _leafSelfOffset;
            OpenWayVertices[4] = new Vector3(0, 0) + _leafSelfOffset;
            for (int i = 0; i < this.OpenWayVertices.Length; i++)
            {
                OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
            }
        }
        else if (_leafOpenWay == LeafOpenWay.NoWay)
        {
            // NoWay gets no marker: the arrays become null and the count 0, and ReCal hands both
            // on to the OpenWay child's SelfManager unchanged.
            OpenWayPtLength = 0;
            OpenWayVertices = null;
            OpenWayVertices4 = null;
            OpenWayVertices4World = null;
        }
        else if (_leafOpenWay == LeafOpenWay.OutwardLeft)
        {
            OpenWayPtLength = 3;
            OpenWayVertices[0] = new Vector3(WidthM, 0) + _leafSelfOffset;
            OpenWayVertices[1] = new Vector3(0, offY) + _leafSelfOffset;
            OpenWayVertices[2] = new Vector3(WidthM, HeightM) + _leafSelfOffset;
            for (int i = 0; i < this.OpenWayVertices.Length; i++)
            {
                OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
            }
        }
        else if (_leafOpenWay == LeafOpenWay.OutwardRight)
        {
            OpenWayPtLength = 3;
            OpenWayVertices[0] = new Vector3(0, HeightM) + _leafSelfOffset;
            OpenWayVertices[1] = new Vector3(WidthM, offY) + _leafSelfOffset;
            OpenWayVertices[2] = new Vector3(0, 0) + _leafSelfOffset;
            for (int i = 0; i < this.OpenWayVertices.Length; i++)
            {
                OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
            }
        }
        else if (_leafOpenWay == LeafOpenWay.OutwardUp)
        {
            // Chevron from the two bottom corners up to the top midpoint.
            OpenWayPtLength = 3;
            OpenWayVertices[0] = new Vector3(0, 0) + _leafSelfOffset;
            OpenWayVertices[1] = new Vector3(offX, HeightM) + _leafSelfOffset;
            OpenWayVertices[2] = new Vector3(WidthM, 0) + _leafSelfOffset;
            for (int i = 0; i < this.OpenWayVertices.Length; i++)
            {
                OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
            }
        }
        else if (_leafOpenWay == LeafOpenWay.OutwardLeftUp)
        {
            // OutwardUp chevron first; from the bottom-right corner the OutwardLeft chevron then
            // runs through the left-edge midpoint to the top-right.
            OpenWayPtLength = 5;
            OpenWayVertices[0] = new Vector3(0, 0) + _leafSelfOffset;
            OpenWayVertices[1] = new Vector3(offX, HeightM) + _leafSelfOffset;
            OpenWayVertices[2] = new Vector3(WidthM, 0) + _leafSelfOffset;
            OpenWayVertices[3] = new Vector3(0, offY) + _leafSelfOffset;
            OpenWayVertices[4] = new Vector3(WidthM, HeightM) + _leafSelfOffset;
            for (int i = 0; i < this.OpenWayVertices.Length; i++)
            {
                OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
            }
        }
        else if (_leafOpenWay == LeafOpenWay.OutwardRightUp)
        {
            // OutwardRight chevron ending at (0,0); from there the OutwardUp chevron runs through
            // the top midpoint to the bottom-right.
            OpenWayPtLength = 5;
            OpenWayVertices[0] = new Vector3(0, HeightM) + _leafSelfOffset;
            OpenWayVertices[1] = new Vector3(WidthM, offY) + _leafSelfOffset;
            OpenWayVertices[2] = new Vector3(0, 0) + _leafSelfOffset;
            OpenWayVertices[3] = new Vector3(offX, HeightM) + _leafSelfOffset;
            OpenWayVertices[4] = new Vector3(WidthM, 0) + _leafSelfOffset;
            for (int i = 0; i < this.OpenWayVertices.Length; i++)
            {
                OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
            }
        }
        else
        {
            // Ways not listed above fall back to the InwardLeft chevron.
            OpenWayPtLength = 3;
            OpenWayVertices[0] = new Vector3(WidthM, 0) + _leafSelfOffset;
            OpenWayVertices[1] = new Vector3(0, offY) + _leafSelfOffset;
            OpenWayVertices[2] = new Vector3(WidthM, HeightM) + _leafSelfOffset;
            for (int i = 0; i < this.OpenWayVertices.Length; i++)
            {
                OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
            }
        }

        //如果是压线 就创建线
        if (TypeName == "ScreenLeaf")
        {
            // linePress is created only here, in the 2D build. The ScreenLeaf branch of ReCal
            // skips it while it is null, so a ScreenLeaf built in 3D gets one at its first 2D build.
            if (linePress == null)
            {
                linePress = new LinePress();
            }

            // Lists the inner corners around the perimeter (bottom-left, top-left, top-right,
            // bottom-right) instead of the mesh's zigzag order, as the outline for the glazing
            // bead.
            Vector2[] pts = new Vector2[4]
            {
                (Vector2)this._vertices[0],
                (Vector2)this._vertices[1],
                (Vector2)this._vertices[3],
                (Vector2)this._vertices[2],
            };
            this.linePress.OutPtArray = pts;
            // The LinePress computes its own mesh arrays from this outline; ReCal later copies
            // them into the bead object's mesh.
            this.linePress.CalVertices();
        }
        #endregion 2维构建...end
    }



    /// <summary>
    /// Glass ZGlassLength
    /// </summary>
    public float HalfZGlassLength
    {
        // Half the slab thickness: 0.02 with the default 0.04.
        get { return 0.5f * zGlassLength; }
    }

    /// <summary>
    /// Glass ZGlassLength
    /// </summary>
    public float ZGlassLength
    {
        get { return zGlassLength; }
        // A new thickness applies at the next 3D build; the 2D build does not read it.
        set { zGlassLength = value; }
    }

    /// <summary>
    /// 框的链接方式
    /// </summary>
    public BarJoinType BarJoinType
    {
        get { return frameJoinType; }
        set { frameJoinType = value; }
    }

    //Box:One way to build a box.
    void CalVertices3D()
    {
        // Builds a thin box as two parallel quads, the front at zPos minus half the thickness and
        // the back at zPos plus half, with no side faces. The 12 triangle indices cover those two
        // quads.
        int trisAmount3D = 12;

        _vertices = new Vector3[8];
        _vertices4 = new Vector3[8];
        _vertices4World = new Vector3[8];
        _normals = new Vector3[8];

        ////Box UVs
        _uvs = new Vector2[8];
        _triangles = new int[trisAmount3D];

        int v = 0;

        // Runs twice (i = 0 and 6), giving (0,1,2),(3,2,1) for the front quad and (4,5,6),(7,6,5)
        // for the back quad.
        for (int i = 0; i < trisAmount3D; i += 6)
        {
            _triangles[i] = v;
            _triangles[i + 1] = v + 1;
            _triangles[i + 2] = v + 2;
            _triangles[i + 3] = v + 3;
            _triangles[i + 4] = v + 2;
            _triangles[i + 5] = v + 1;
            v += 4;
        }

        OpenWayFrameVertices = new Vector3[4];
        OpenWayTriangles = new int[6] { 0, 1, 2, 0, 2, 3 };
        float width = float.Parse(WidthM.ToString("#0.0"));
        float height = float.Parse(HeightM.ToString("#0.0"));
        // Same one-decimal UV extent as the 2D build, repeated for the back quad's four vertices.
        _uvs = new Vector2[8];
        _uvs[0] = new Vector2(0, 0);
        _uvs[1] = new Vector2(0, height);
        _uvs[2] = new Vector2(width, 0);
        _uvs[3] = new Vector2(width, height);
        _uvs[4] = new Vector2(0, 0);
        _uvs[5] = new Vector2(0, height);
        _uvs[6] = new Vector2(width, 0);
        _uvs[7] = new Vector2(width, height);


        if (this._leafOpenWay == LeafOpenWay.InwardLeft || _leafOpenWay == LeafOpenWay.OutwardLeft || LeafOpenWay == LeafOpenWay.InwardLeftDown || LeafOpenWay == LeafOpenWay.InwardDown)
        {
            _leafSelfOffset = Vector3.zero;
        }
        else if (LeafOpenWay == LeafOpenWay.InwardRight || LeafOpenWay == LeafOpenWay.OutwardRight || _leafOpenWay == LeafOpenWay.InwardRightDown)
        {
            _leafSelfOffset = new Vector3(-WidthM, 0, 0);
        }
        else if (LeafOpenWay == LeafOpenWay.OutwardUp || LeafOpenWay == LeafOpenWay.OutwardLeftUp)
        {
            _leafSelfOffset = new Vector3(0, -HeightM, 0);
        }

        else if (LeafOpenWay == LeafOpenWay.OutwardRightUp)
        {
            _leafSelfOffset = new Vector3(-WidthM, -HeightM, 0);
        }
        else if (LeafOpenWay == LeafOpenWay.NoWay)
        {
            _leafSelfOffset = Vector3.zero;
        }
        else
        {
            _leafSelfOffset = Vector3.zero;
        }

        //Vertices
        _vertices[0] = new Vector3(0, 0, zPos - HalfZGlassLength) + _leafSelfOffset;
        _vertices[1] = new Vector3(0, HeightM, zPos - HalfZGlassLength) + _leafSelfOffset;
        _vertices[2] = new Vector3(WidthM, 0, zPos - HalfZGlassLength) + _leafSelfOffset;
        _vertices[3] = new Vector3(WidthM, HeightM, zPos - HalfZGlassLength) + _leafSelfOffset;
        // The back face lists x in reverse (WidthM before 0), so the same index pattern winds the
        // other way and the face points toward +z, matching its forward normals.
        _vertices[4] = new Vector3(WidthM, 0, zPos + HalfZGlassLength) + _leafSelfOffset;
        _vertices[5] = new Vector3(WidthM, HeightM, zPos + HalfZGlassLength) + _leafSelfOffset;
        _vertices[6] = new Vector3(0, 0, zPos + HalfZGlassLength) + _leafSelfOffset;
        _vertices[7] = new Vector3(0, HeightM, zPos + HalfZGlassLength) + _leafSelfOffset;
        _normals[0] = Vector3.back;
        _normals[1] = Vector3.back;
        _normals[2] = Vector3.back;
        _normals[3] = Vector3.back;
        _normals[4] = Vector3.forward;
        _normals[5] = Vector3.forward;
        _normals[6] = Vector3.forward;
        _normals[7] = Vector3.forward;
        for (int i = 0; i < this._vertices.Length; i++)
        {
            // In 3D the copies carry all eight corners, so ReCal reports a ptNumber of 8.
            this._vertices4[i] = new Vector4(_vertices[i].x, _vertices[i].y, _vertices[i].z, 0);
            this._vertices4World[i] = new Vector4(_vertices[i].x, _vertices[i].y, _vertices[i].z, 0);
        }

        float offX = WidthM * 0.5f;
        float offY = HeightM * 0.5f;
        // The opening-way outline and chevrons stay flat at z 0 in 3D, whatever zPos is.
        OpenWayFrameVertices[0] = new Vector3(WidthM, 0,0) + _leafSelfOffset;
        OpenWayFrameVertices[1] = new Vector3(0, 0,0) + _leafSelfOffset;
        OpenWayFrameVertices[2] = new Vector3(0, HeightM,0) + _leafSelfOffset;
        OpenWayFrameVertices[3] = new Vector3(WidthM, HeightM,0) + _leafSelfOffset;

        OpenWayPtLength = 3;

        OpenWayVertices = new Vector3[6];
        OpenWayVertices4 = new Vector3[6];
        OpenWayVertices4World = new Vector3[6];
        // The chevron points below match the 2D build case for case.
        if (_leafOpenWay == LeafOpenWay.InwardLeft)
        {
            OpenWayPtLength = 3;
            OpenWayVertices[0] = new Vector3(WidthM, 0) + _leafSelfOffset;
            OpenWayVertices[1] = new Vector3(0, offY) + _leafSelfOffset;
            OpenWayVertices[2] = new Vector3(WidthM, HeightM) + _leafSelfOffset;
            for (int i = 0; i < this.OpenWayVertices.Length; i++)
            {
                OpenWayVertices4[i] = new Vector3(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z);
                OpenWayVertices4World[i] = new Vector3(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z);
            }
        }
        else if (_leafOpenWay == LeafOpenWay.InwardRight)
        {
            OpenWayPtLength = 3;
            OpenWayVertices[0] = new Vector3(0, HeightM) + _leafSelfOffset;
            OpenWayVertices[1] = new Vector3(WidthM, offY) + _leafSelfOffset;
            OpenWayVertices[2] = new Vector3(0, 0) + _leafSelfOffset;
            for (int i = 0; i < this.OpenWayVertices.Length; i++)
            {
                OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
            }
        }
        else if (_leafOpenWay == LeafOpenWay.InwardDown)
        {
            OpenWayPtLength = 3;
            OpenWayVertices[0] = new Vector3(WidthM, HeightM) + _leafSelfOffset;
            OpenWayVertices[1] = new Vector3(offX, 0) + _leafSelfOffset;
            OpenWayVertices[2] = new Vector3(0, HeightM) + _leafSelfOffset;
            for (int i = 0; i < this.OpenWayVertices.Length; i++)
            {
                OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
            }
        }
        else if (_leafOpenWay == LeafOpenWay.InwardLeftDown)
        {
            OpenWayPtLength = 5;
            OpenWayVertices[0] = new Vector3(WidthM, 0) + _leafSelfOffset;
            OpenWayVertices[1] = new Vector3(0, offY) + _leafSelfOffset;
            OpenWayVertices[2] = new Vector3(WidthM, HeightM) + _leafSelfOffset;
            OpenWayVertices[3] = new Vector3(offX, 0) + _leafSelfOffset;
            OpenWayVertices[4] = new Vector3(0, HeightM) + _leafSelfOffset;
            for (int i = 0; i < this.OpenWayVertices.Length; i++)
            {
                OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
            }
        }
        else if (_leafOpenWay == LeafOpenWay.InwardRightDown)
        {
            OpenWayPtLength = 5;
            OpenWayVertices[0] = new Vector3(WidthM, HeightM) + _leafSelfOffset;
            OpenWayVertices[1] = new Vector3(offX, 0) + _leafSelfOffset;
            OpenWayVertices[2] = new Vector3(0, HeightM) + _leafSelfOffset;
            OpenWayVertices[3] = new Vector3(WidthM, offY) + _leafSelfOffset;
            OpenWayVertices[4] = new Vector3(0, 0) + _leafSelfOffset;
            for (int i = 0; i < this.OpenWayVertices.Length; i++)
            {
                OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
            }
        }
        else if (_leafOpenWay == LeafOpenWay.NoWay)
        {
            OpenWayPtLength = 0;
            OpenWayVertices = null;
            OpenWayVertices4 = null;
            OpenWayVertices4World = null;
        }
        else if (_leafOpenWay == LeafOpenWay.OutwardLeft)
        {
            OpenWayPtLength = 3;
            OpenWayVertices[0] = new Vector3(WidthM, 0) + _leafSelfOffset;
            OpenWayVertices[1] = new Vector3(0, offY) + _leafSelfOffset;
            OpenWayVertices[2] = new Vector3(WidthM, HeightM) + _leafSelfOffset;
            for (int i = 0; i < this.OpenWayVertices.Length; i++)
            {
                OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
            }
        }
        else if (_leafOpenWay == LeafOpenWay.OutwardRight)
        {
            OpenWayPtLength = 3;
            OpenWayVertices[0] = new Vector3(0, HeightM) + _leafSelfOffset;
            OpenWayVertices[1] = new Vector3(WidthM, offY) + _leafSelfOffset;
            OpenWayVertices[2] = new Vector3(0, 0) + _leafSelfOffset;
            for (int i = 0; i < this.OpenWayVertices.Length; i++)
            {
                OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
            }
        }
        else if (_leafOpenWay == LeafOpenWay.OutwardUp)
        {
            OpenWayPtLength = 3;
            OpenWayVertices[0] = new Vector3(0, 0) + _leafSelfOffset;
            OpenWayVertices[1] = new Vector3(offX, HeightM) + _leafSelfOffset;
            OpenWayVertices[2] = new Vector3(WidthM, 0) + _leafSelfOffset;
            for (int i = 0; i < this.OpenWayVertices.Length; i++)
            {
                OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
            }
        }
        else if (_leafOpenWay == LeafOpenWay.OutwardLeftUp)
        {
            OpenWayPtLength = 5;
            OpenWayVertices[0] = new Vector3(0, 0) + _leafSelfOffset;
            OpenWayVertices[1] = new Vector3(offX, HeightM) + _leafSelfOffset;
            OpenWayVertices[2] = new Vector3(WidthM, 0) + _leafSelfOffset;
            OpenWayVertices[3] = new Vector3(0, offY) + _leafSelfOffset;
            OpenWayVertices[4] = new Vector3(WidthM, HeightM) + _leafSelfOffset;
            for (int i = 0; i < this.OpenWayVertices.Length; i++)
            {
                OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
            }
        }
        else if (_leafOpenWay == LeafOpenWay.OutwardRightUp)
        {
            OpenWayPtLength = 5;
            OpenWayVertices[0] = new Vector3(0, HeightM) + _leafSelfOffset;
            OpenWayVertices[1] = new Vector3(WidthM, offY) + _leafSelfOffset;
            OpenWayVertices[2] = new Vector3(0, 0) + _leafSelfOffset;
            OpenWayVertices[3] = new Vector3(offX, HeightM) + _leafSelfOffset;
            OpenWayVertices[4] = new Vector3(WidthM, 0) + _leafSelfOffset;
            for (int i = 0; i < this.OpenWayVertices.Length; i++)
            {
                OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
            }
        }
        else
        {
            OpenWayPtLength = 3;
            OpenWayVertices[0] = new Vector3(WidthM, 0) + _leafSelfOffset;
            OpenWayVertices[1] = new Vector3(0, offY) + _leafSelfOffset;
            OpenWayVertices[2] = new Vector3(WidthM, HeightM) + _leafSelfOffset;
            for (int i = 0; i < this.OpenWayVertices.Length; i++)
            {
                OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
            }
        }
    }

    /// <summary>
    /// 通过选定顶点更新对象
    /// </summary>
    /// <param name="_p1"></param>
    /// <param name="_p2"></param>
    public void UpdateLeaf(Vector2 _p1, Vector2 _p2)
    {
        // Only stores the rounded corners; geometry, frame and attached objects stay as they were
        // until ReCal runs.
        this.P1M = VirtualCCHelper.RoundM(_p1);
        this.P2M = VirtualCCHelper.RoundM(_p2);
    }
    public void UpdateLeaf(Vector2 _p1, Vector2 _p2, LeafOpenWay leafOpenWay)
    {
        this.P1M = VirtualCCHelper.RoundM(_p1);
        this.P2M = VirtualCCHelper.RoundM(_p2);
        // Changes the opening way as well; the pivot corner and shift follow at the next
        // CalVertices.
        _leafOpenWay = leafOpenWay;
    }
    public override void UpdateSize(Vector2 _p1, Vector2 _p2)
    {
        // Size edits coming through the base class take the same rounding path.
        this.UpdateLeaf(_p1, _p2);
    }

    public override void ReCal()
    {
        // Rebuilds the arrays first, so everything below uses the current size and opening way; a
        // leaf without AttachObject stops after this rebuild.
        this.CalVertices();

        if (this.AttachObject == null)
        {
            return;
        }

        //更新
        SetOwnedMesh(this.AttachObject.GetComponent<MeshFilter>(), this.GetLeafMesh());
        // Replaces _vertices4 with screen coordinates from Camera.main, passing the local vertices
        // in as if they were world positions.
        for (int i = 0; i < this._vertices.Length; i++)
        {
            this._vertices4[i] = Camera.main.WorldToScreenPoint(this._vertices[i]);
        }

        // The leaf's SelfManager receives the pivot position and outline before Refresh. The
        // rotation right after is applied with angle 0, and Angle itself only at the very end of
        // ReCal.
        SelfManager sm = this.AttachObject.GetComponent<SelfManager>();
        sm.LocalPos = PosOffset3M;
        sm.Vertices4World = this.Vertices4World;
        sm.ptNumber = this.Vertices4World.Length;
        sm.Refresh();

        //旋转
        VirtualCCHelper.SetLeafRotation(AttachObject, this.LeafOpenWay, 0);

        //////塞入开启方向link
        for (int i = 0; i < AttachObject.transform.childCount; i++)
        {
            // Every child named exactly OpenWay gets a new tracked mesh from the outer rectangle,
            // a depth from VirtualCCHelper.GetZValue, and the chevron points; other children are
            // left alone.
            if (AttachObject.transform.GetChild(i).gameObject.name == "OpenWay")
            {
                GameObject link = AttachObject.transform.GetChild(i).gameObject;
                link.transform.localPosition = new Vector3(link.transform.localPosition.x, link.transform.localPosition.y, VirtualCCHelper.GetZValue(link.name));
                MeshFilter mf = link.GetComponent<MeshFilter>();
                Mesh msh = new Mesh();
                msh.vertices = OpenWayFrameVertices;
                msh.triangles = OpenWayTriangles;
                SetOwnedMesh(mf, msh);
                SelfManager linkselfmanager = link.GetComponent<SelfManager>();
                linkselfmanager.Vertices4World = OpenWayVertices4World;
                linkselfmanager.Vertices4 = OpenWayVertices4;
                linkselfmanager.ptNumber = OpenWayPtLength;
                // FullLine is 0 when the opening way's numeric value is below 6, and 1 otherwise.
                linkselfmanager.FullLine = (int)this.LeafOpenWay < 6 ? 0 : 1;
            }
        }

        // The frame is resized with the same millimetre size, join type and width, then
        // recomputed. Its object is moved to P1M in world space, and its local depth is then
        // forced to 0.
        FrameParameter fp0 = new FrameParameter(Vector2.zero, WidthMM, HeightMM, FrameJoinType.Null, FrameJoinPos.Null, FrameType.Normal, DoorWindowType.Null);
        _frame.UpdateFrame(fp0, BarJoinType, _leafWidthM);
        _frame.ReCal();
        _frame.AttachObject.transform.position = this.P1M;

        _frame.AttachObject.transform.localPosition = new Vector3(_frame.AttachObject.transform.localPosition.x, _frame.AttachObject.transform.localPosition.y, 0);
        Vector3 ptOffset = Vector3.zero;
        // Only 3D mode pulls the lock and hinges off the leaf plane, by -0.05 with the default
        // zFrameLength.
        if (VirtualCCHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            ptOffset = new Vector3(0, 0, -zFrameLength * 0.5f);
        if (this.LockObj != null)
        {


            // Left-hinged ways put the lock on the right bar, mirrored in x, and right-hinged ways
            // on the left bar. OutwardUp uses the bottom bar and InwardDown the top bar, both
            // turned 90° about z. NoWay and any other way leave the lock where it was.
            if (this.LeafOpenWay == LeafOpenWay.OutwardLeft || this.LeafOpenWay == LeafOpenWay.OutwardLeftUp ||
              this.LeafOpenWay == LeafOpenWay.InwardLeft || this.LeafOpenWay == LeafOpenWay.InwardLeftDown
              )
            {

                this.LockObj.transform.localPosition = _frame.rightBar.CenterPtM3 + ptOffset;
                this.LockObj.transform.localRotation = Quaternion.identity;
                this.LockObj.transform.localScale = new Vector3(-1, 1, 1);
            }
            else if (this.LeafOpenWay == LeafOpenWay.OutwardRight || this.LeafOpenWay == LeafOpenWay.OutwardRightUp ||
              this.LeafOpenWay == LeafOpenWay.InwardRight || this.LeafOpenWay == LeafOpenWay.InwardRightDown)
            {
                this.LockObj.transform.localPosition = _frame.leftBar.CenterPtM3 + ptOffset;
                this.LockObj.transform.localRotation = Quaternion.identity;
                this.LockObj.transform.localScale = Vector3.one;
            }
            else if (this.LeafOpenWay == LeafOpenWay.OutwardUp)
            {
                this.LockObj.transform.localPosition = _frame.bottomBar.CenterPtM3 + ptOffset;
                this.LockObj.transform.localRotation = Quaternion.Euler(0, 0, 90);
                this.LockObj.transform.localScale = Vector3.one;
            }
            else if (this.LeafOpenWay == LeafOpenWay.InwardDown)
            {
                this.LockObj.transform.localPosition = _frame.topBar.CenterPtM3 + ptOffset;
                this.LockObj.transform.localRotation = Quaternion.Euler(0, 0, 90);
                this.LockObj.transform.localScale = new Vector3(-1, 1, 1);
            }
        }

        float k;
        if (this.Hinger0 != null)
        {
            // Hinge 0 sits at 75% of the frame span and hinge 1 at 25%. Example with frame corners
            // (0,0,0) and (0.8,2,0) on a left way: hinge 0 at (0,1.5) and hinge 1 at (0,0.5),
            // before ptOffset.
            k = 0.75f;
            if (this.LeafOpenWay == LeafOpenWay.OutwardLeft || this.LeafOpenWay == LeafOpenWay.OutwardLeftUp ||
              this.LeafOpenWay == LeafOpenWay.InwardLeft || this.LeafOpenWay == LeafOpenWay.InwardLeftDown
              )
            {

                this.Hinger0.transform.localPosition = _frame.P1M3 + new Vector3(0, (k * (_frame.P2M3 - _frame.P1M3)).y, 0) + ptOffset;
                this.Hinger0.transform.localRotation = Quaternion.identity;
                this.Hinger0.transform.localScale = new Vector3(1, 1, 1);
            }
            else if (this.LeafOpenWay == LeafOpenWay.OutwardRight || this.LeafOpenWay == LeafOpenWay.OutwardRightUp ||
              this.LeafOpenWay == LeafOpenWay.InwardRight || this.LeafOpenWay == LeafOpenWay.InwardRightDown)
            {
                // Adds P2M3.x to P1M3, which puts the hinge on the far x edge when the frame
                // starts at x 0, at the same 75% height.
                this.Hinger0.transform.localPosition = _frame.P1M3 + new Vector3(_frame.P2M3.x, (k * (_frame.P2M3 - _frame.P1M3)).y, 0) + ptOffset;
                this.Hinger0.transform.localRotation = Quaternion.identity;
                this.Hinger0.transform.localScale = Vector3.one;
            }
            else if (this.LeafOpenWay == LeafOpenWay.OutwardUp)
            {
                // Hinge on the top edge (P1M3.y plus P2M3.y), 75% along x, turned 90° about z.
                this.Hinger0.transform.localPosition = _frame.P1M3 + new Vector3((k * (_frame.P2M3 - _frame.P1M3)).x, _frame.P2M3.y, 0) + ptOffset;
                this.Hinger0.transform.localRotation = Quaternion.Euler(0, 0, 90);
                this.Hinger0.transform.localScale = Vector3.one;
            }
            else if (this.LeafOpenWay == LeafOpenWay.InwardDown)
            {
                // Hinge on the bottom edge at P1M3.y, 75% along x, turned 90° and mirrored in x.
                this.Hinger0.transform.localPosition = _frame.P1M3 + new Vector3((k * (_frame.P2M3 - _frame.P1M3)).x, 0, 0) + ptOffset;
                this.Hinger0.transform.localRotation = Quaternion.Euler(0, 0, 90);
                this.Hinger0.transform.localScale = new Vector3(-1, 1, 1);
            }
        }

        if (this.Hinger1 != null)
        {
            // Same placement rules as hinge 0 with 25%; ways not listed leave this hinge
            // unchanged.
            k = 0.25f;
            if (this.LeafOpenWay == LeafOpenWay.OutwardLeft || this.LeafOpenWay == LeafOpenWay.OutwardLeftUp ||
              this.LeafOpenWay == LeafOpenWay.InwardLeft || this.LeafOpenWay == LeafOpenWay.InwardLeftDown
              )
            {

                Hinger1.transform.localPosition = _frame.P1M3 + new Vector3(0, (k * (_frame.P2M3 - _frame.P1M3)).y, 0) + ptOffset;
                Hinger1.transform.localRotation = Quaternion.identity;
                Hinger1.transform.localScale = new Vector3(1, 1, 1);
            }
            else if (this.LeafOpenWay == LeafOpenWay.OutwardRight || this.LeafOpenWay == LeafOpenWay.OutwardRightUp ||
              this.LeafOpenWay == LeafOpenWay.InwardRight || this.LeafOpenWay == LeafOpenWay.InwardRightDown)
            {
                Hinger1.transform.localPosition = _frame.P1M3 + new Vector3(_frame.P2M3.x, (k * (_frame.P2M3 - _frame.P1M3)).y, 0) + ptOffset;
                Hinger1.transform.localRotation = Quaternion.identity;
                Hinger1.transform.localScale = Vector3.one;
            }
            else if (this.LeafOpenWay == LeafOpenWay.OutwardUp)
            {
                Hinger1.transform.localPosition = _frame.P1M3 + new Vector3((k * (_frame.P2M3 - _frame.P1M3)).x, _frame.P2M3.y, 0) + ptOffset;
                Hinger1.transform.localRotation = Quaternion.Euler(0, 0, 90);
                Hinger1.transform.localScale = Vector3.one;
            }
            else if (this.LeafOpenWay == LeafOpenWay.InwardDown)
            {
                Hinger1.transform.localPosition = _frame.P1M3 + new Vector3((k * (_frame.P2M3 - _frame.P1M3)).x, 0, 0) + ptOffset;
                Hinger1.transform.localRotation = Quaternion.Euler(0, 0, 90);
                Hinger1.transform.localScale = new Vector3(-1, 1, 1);
            }
        }

        // An existing bead object gets a fresh tracked mesh from the LinePress arrays; without
        // one, a bead object is created from the LinePress prefab.
        if (TypeName == "ScreenLeaf" && this.linePress != null)
        {
            if (this.linePress.AttachObject != null)
            {
                //重绘
                MeshFilter mf = linePress.AttachObject.GetComponent<MeshFilter>();
                Mesh msh = new Mesh();

                msh.vertices = this.LinePress.Vertices;
                msh.triangles = this.LinePress.Triangles;
                msh.uv = this.LinePress.UVS;
                msh.normals = this.LinePress.Normals;
                SetOwnedMesh(mf, msh);

                // Offsets the bead 1 mm toward -z from the leaf so the two do not share a plane.
                linePress.AttachObject.transform.localPosition = new Vector3(0, 0, -0.001f);

                if (this.linePress.LinePressPtList != null)
                {
                    PressLineSelfManager psm = linePress.AttachObject.GetComponent<PressLineSelfManager>();
                    if (psm != null)
                    {
                        // The point list reaches PressLineSelfManager only when both the list and
                        // the component exist.
                        psm.VerticesWorld = this.LinePress.LinePressPtList.ToArray();
                    }
                }
            }
            else
            {
                //为null 进到这里 刷新门玻璃压线...0205
                Debug.Log("Glass LinePress is not null");
                // Loads the prefab from Resources each time this branch runs and names the copy
                // with the absolute hash of a new GUID string. The copy is parented to the leaf
                // object and stored in LinePress.AttachObject, so later ReCal calls take the first
                // branch.
                UnityEngine.Object linePressPrefab = Resources.Load("Prefab/LinePress", typeof(GameObject));
                GameObject attachObject = UnityEngine.Object.Instantiate(linePressPrefab) as GameObject;
                attachObject.name = "LinePress-" + Math.Abs(Guid.NewGuid().ToString().GetHashCode()).ToString();

                MeshFilter mf = attachObject.GetComponent<MeshFilter>();
                Mesh msh = new Mesh();

                msh.vertices = this.LinePress.Vertices;
                msh.triangles = this.LinePress.Triangles;
                msh.uv = this.LinePress.UVS;
                msh.normals = this.LinePress.Normals;
                // Assigned directly rather than through SetOwnedMesh, so this first mesh is not in
                // _ownedMeshes, and a later SetOwnedMesh that replaces it leaves it alone.
                mf.mesh = msh;

                attachObject.transform.SetParent(this.AttachObject.transform);
                attachObject.transform.localPosition = new Vector3(0, 0, -0.001f);
                this.LinePress.AttachObject = attachObject;
                if (this.LinePress.LinePressPtList != null)
                {
                    PressLineSelfManager psm = attachObject.GetComponent<PressLineSelfManager>();
                    if (psm != null)
                    {
                        psm.VerticesWorld = this.LinePress.LinePressPtList.ToArray();
                    }
                }

            }

        }

        //门封口部分...20150205
        if (doorTORMENEX != DoorTORMENEXEnum.tormenex_Null && doorTORMENEX != DoorTORMENEXEnum.None)
        {
            // A strip mode (Swm, Zym, Hls) hides the lock and rebuilds the strips; no strip (None, or
            // tormenex_Null) shows the lock again. Strip meshes are generated only when Object_TORMENEX is set.
            if (LockObj != null)
            {
                LockObj.SetActive(false);
            }
            if (Object_TORMENEX != null)
            {
                // Each child is matched by its lower-cased name, with the checks run in order: a
                // name containing both zym and ls takes the zym branch. Only the zym child's
                // SelfManager receives the strip's points.
                for (int i = 0; i < Object_TORMENEX.transform.childCount; i++)
                {
                    Transform tormenex_Zym_Child = Object_TORMENEX.transform.GetChild(i);
                    if (tormenex_Zym_Child.name.ToLower().Contains("zym"))
                    {
                        // Each generator overwrites the shared vertex fields, so Vertices,
                        // Triangles and GetLeafMesh read after this ReCal describe the last strip
                        // built, not the leaf quad.
                        Mesh tormenex_Zym_Mesh = GenTORMENEXMesh_Zym();
                        SetOwnedMesh(tormenex_Zym_Child.CheckComponent<MeshFilter>(), tormenex_Zym_Mesh);
                        // sm is reused for the child's SelfManager, found on the child or below
                        // it; the leaf's own SelfManager was already refreshed above.
                        sm = tormenex_Zym_Child.GetComponentInChildren<SelfManager>();
                        sm.Vertices4World = tormenex_Zym_Mesh.vertices;
                        sm.Vertices4 = tormenex_Zym_Mesh.vertices;
                        sm.ptNumber = tormenex_Zym_Mesh.vertices.Length;

                    }
                    else if (tormenex_Zym_Child.name.ToLower().Contains("ls") && !tormenex_Zym_Child.name.ToLower().Contains("hls"))
                    {
                        Mesh tormenex_Zym_ls = GenTORMENEXMesh_ZymLS();
                        SetOwnedMesh(tormenex_Zym_Child.CheckComponent<MeshFilter>(), tormenex_Zym_ls);
                    }
                    else if (tormenex_Zym_Child.name.ToLower().Contains("swm"))
                    {
                        Mesh tormenex_Zym_Swm = GenTORMENEXMesh_SWM();
                        SetOwnedMesh(tormenex_Zym_Child.CheckComponent<MeshFilter>(), tormenex_Zym_Swm);
                    }
                    else if (tormenex_Zym_Child.name.ToLower().Contains("hls"))
                    {
                        Mesh tormenex_Zym_Hls = GenTORMENEXMesh_HLS();
                        SetOwnedMesh(tormenex_Zym_Child.CheckComponent<MeshFilter>(), tormenex_Zym_Hls);
                    }

                }
            }
        }
        else
        {
            if (this.LockObj != null)
            {
                LockObj.SetActive(true);
            }
        }

        //指定门开启方式模型的旋转角度
        VirtualCCHelper.SetLeafRotation(this.AttachObject, this.LeafOpenWay, this.Angle);
    }

    private void SetOwnedMesh(MeshFilter mf, Mesh msh)
    {
        // Reads the current mesh before assigning the new one. The old mesh is destroyed only if
        // it differs from the new one and was placed by this method on this leaf, so prefab or
        // shared meshes survive. The new mesh is then recorded so the next replacement can free
        // it.
        Mesh old = mf.sharedMesh;
        mf.mesh = msh;
        if (old != null && old != msh && _ownedMeshes.Remove(old))
            UnityEngine.Object.Destroy(old);
        _ownedMeshes.Add(msh);
    }

    private void SetActive(GameObject target, bool value)
    {
        // Wrapper around GameObject.SetActive that does nothing for a null target.
        if (target == null)
            return;
        target.SetActive(value);
    }
    #endregion 通用代码...end

    public Mesh GetLockMesh()
    {
        // Lock quad 0.07 wide and 0.3 tall, centred on its own origin, so ReCal can place it at a
        // bar's centre point.
        float width = 0.035f;
        float height = 0.15f;
        //Vertices
        var vertices = new Vector3[4]
        {
            new Vector3((-width), (-height), 0),  // 外底左部顶点
          new Vector3((-width), (height), 0),  // 外上左部顶点
          new Vector3(width,(height), 0),   // 外上右部顶点
         new Vector3(width,(-height), 0)   // 外底右部顶点
        };




        //Triangles 
        var triangles = new int[6]
        {
        0,1,3,2,3,1
        };

        //UV
        var UVS = new Vector2[4]
        {
      new Vector2(0,0),
            new Vector2(0, 1),
             new Vector2(1, 1),
               new Vector2(1, 0)
         };

        Vector3[] normals = new Vector3[4];
        // Vertices run bottom-left, top-left, top-right, bottom-right; triangles (0,1,3) and
        // (2,3,1) split the quad along the top-left to bottom-right diagonal, and the UVs map the
        // corners onto 0..1.
        return new Mesh
        {
            vertices = vertices,
            triangles = triangles,
            uv = UVS,
            normals = normals
        };

    }


    public Mesh GetHingerMesh()
    {
        // Hinge quad 0.03 wide and 0.1 tall, with the same vertex, triangle and UV layout as
        // GetLockMesh.
        float width = 0.015f;
        float height = 0.05f;
        //Vertices

        var vertices = new Vector3[4]
        {
            new Vector3((-width), (-height), 0),  // 外底左部顶点
          new Vector3((-width), (height), 0),  // 外上左部顶点
          new Vector3(width,(height), 0),   // 外上右部顶点
         new Vector3(width,(-height), 0)   // 外底右部顶点
        };




        //Triangles 
        var triangles = new int[6]
        {
        0,1,3,2,3,1
        };

        //UV
        var UVS = new Vector2[4]
        {
      new Vector2(0,0),
            new Vector2(0, 1),
             new Vector2(1, 1),
               new Vector2(1, 0)
         };

        Vector3[] normals = new Vector3[4];
        return new Mesh
        {
            vertices = vertices,
            triangles = triangles,
            uv = UVS,
            normals = normals
        };

    }

    public Mesh GetLeafMesh()
    {
        // Wraps the current shared arrays in a new Mesh on each call, and ReCal passes it to
        // SetOwnedMesh so the previous one is freed. If a strip generator ran since the last
        // CalVertices, the result is that strip's quad.
        return new Mesh
        {
            vertices = _vertices,
            triangles = _triangles,
            uv = _uvs,
            normals = _normals
        };
    }
}
}
