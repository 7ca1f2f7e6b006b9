/*
 * Builds the scene objects for a two-leaf opening inside an existing frame, in a screen variant
 * and a glass variant that follow the same steps. Each method resolves the owning Frame and asks
 * it to create the double-leaf model at a world position. It then instantiates a prefab and binds
 * each of its children to the model's left or right Leaf. For each leaf it builds meshes and
 * colliders for the leaf, its frame bars, lock, two hinges, optional line press and
 * opening-direction marker, and passes vertex arrays to SelfManager components. Finally the root
 * is parented under the frame's object, a BoTree node for the new id is added to
 * VirtualCCHelper.DrawTree and linked into the nodes of related elements, and UpdateStactReleation
 * is called.
 */
using Aliyun.OSS.Common;
using Assets.Scripts;
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Messenger;
using Assets.Scripts.Models;
using ConstData;
using DG.Tweening;
using DigitalRuby.FastLineRenderer;
using Divillysausages.MaterialPresets;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading;
using SimpleFileBrowser;
using TrueShadow;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.Presets;
using UnityEngine.UI;
using igzv.MeasurementTapeRuler;
using Toggle = UnityEngine.UI.Toggle;
using zxing.common;
using zxing;
using DesignDataManager;
using UniRx;
using MeasurementTapeRuler;
using DestMath;
using UnityEngine.UI.Utile.Polygon;
using Luod;

internal partial class DesignCanvas : MonoBehaviour
{
    /// <summary>
    /// Creates the screen double leaf for parameter and registers it under _id. The order of steps
    /// matters. The Frame must be resolved first because its AttachObject becomes the parent of the
    /// new root. The leaf model must exist before the prefab's children can be bound to it. The
    /// tree links come last, after the scene objects exist. If the frame returns no
    /// DoubleScreenLeaf, nothing is built.
    /// </summary>
    private void AddDoubleScreenLeaf(DoubleLeafParameter parameter, int _id)
    {
        //屏可能会出现同时选择多扇 ，添加过几次，就会复制几个

        if (parameter.OwnFrame == null && VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
        {
            // When no frame was supplied, it is looked up in ReleationMap by OwnID. The as cast
            // leaves OwnFrame null when the map entry is some other element type.
            Frame aazz = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
            if (aazz != null)
            {
                parameter.OwnFrame = aazz;
            }
        }
        // A frame that exists but has no scene object is replaced by the entry the map holds for
        // OwnID, because the new root is later parented to ownFrame.AttachObject. This check reads
        // parameter.OwnFrame, so OwnFrame must be non-null by this point.
        if (parameter.OwnFrame.AttachObject == null && VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
        {
            Frame aazz = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
            if (aazz != null)
            {
                parameter.OwnFrame = aazz;
            }
        }

        GameObject doubleGlassLeaf = null;

        Frame ownFrame = parameter.OwnFrame;
        DoubleScreenLeaf leaf = null;
        // The frame creates the leaf model at WorldPos and returns a struct holding it in ccBase,
        // plus the relation list used for the tree links at the end. A null item, or a ccBase of
        // another type, leaves leaf null and skips all building.
        CCBaseStruct item = ownFrame.AddDoubleScreenLeaf(parameter.WorldPos);
        if (item != null)
        {
            leaf = item.ccBase as DoubleScreenLeaf;
        }

        if (leaf != null)
        {
            leaf.OwnID = parameter.OwnID;
            // The model gets its owner id first, and then the prefab instance becomes its
            // AttachObject. The prefab's direct children are the individual leaves.
            doubleGlassLeaf = Instantiate(_doubleScreenLeafPrefab) as GameObject;
            doubleGlassLeaf.name = "DoubleScreenLeaf-" + GetGuidHashCode();

            leaf.AttachObject = doubleGlassLeaf;
            // Every child is treated as a leaf. A name containing LeftScreenLeaf or
            // RightScreenLeaf picks that side, and any other name falls back to the left leaf.
            for (int j = 0; j < doubleGlassLeaf.transform.childCount; j++)
            {
                GameObject LeafObject = doubleGlassLeaf.transform.GetChild(j).gameObject;

                Leaf singleLeaf = null;
                if (LeafObject.name.Contains("LeftScreenLeaf"))
                {
                    singleLeaf = leaf._leftLeaf;
                }
                else if (LeafObject.name.Contains("RightScreenLeaf"))
                { 
                    singleLeaf = leaf._rightLeaf;
                }
                else//自定义开启方式时，名字改了测试用
                {
                    singleLeaf = leaf._leftLeaf;
                }

                singleLeaf.AttachObject = LeafObject;

                MeshFilter top_Filter = LeafObject.GetComponent<MeshFilter>();
                // Vertices are set before triangles because Unity checks triangle indices against
                // the current vertex count. Each leaf gets a fresh Mesh instance.
                Mesh top_Mesh = new Mesh();
                top_Mesh.vertices = singleLeaf.Vertices;
                top_Mesh.triangles = singleLeaf.Triangles;
                top_Mesh.uv = singleLeaf.UVS;
                top_Mesh.normals = singleLeaf.Normals;
                top_Filter.mesh = top_Mesh;

                MeshCollider topCollider = LeafObject.GetComponent<MeshCollider>();
                // A collider is added only when the prefab lacks one. Adding it after the mesh is
                // assigned lets the new MeshCollider take that mesh from the MeshFilter.
                if (topCollider == null)
                {
                    LeafObject.AddComponent<MeshCollider>();
                }

                // Copies positions element by element into the existing _vertices4World array, so
                // that array must be at least as long as Vertices or the indexer throws.
                for (int i = 0; i < singleLeaf.Vertices.Length; i++)
                {
                    singleLeaf._vertices4World[i] = singleLeaf.Vertices[i];
                }


                //添加扇框架
                GameObject tmpFrameObject = new GameObject();
                // The holder is created at the world origin and parented with its world position
                // kept. It is moved to P1M3 after the bars are added, and before the lock and
                // hinges are added.
                tmpFrameObject.transform.SetParent(LeafObject.transform);
                tmpFrameObject.name = "LeafFrame-" + GetGuidHashCode();
                singleLeaf._frame.AttachObject = tmpFrameObject;
                //设置好父级坐标后，再添加框架条
                if (singleLeaf._frame.FrameBarList != null)
                {
                    singleLeaf._frame.FrameBarList.ForEach(x =>
                    {
                        GameObject topFramePrefab = Instantiate(_barPrefab) as GameObject;
                        topFramePrefab.name = x._barPosition.ToString() + "-" + GetGuidHashCode();

                        MeshFilter top_Filter_ = topFramePrefab.GetComponent<MeshFilter>();
                        Mesh top_Mesh_ = new Mesh();
                        top_Mesh_.vertices = x.Vertices;
                        top_Mesh_.triangles = x.Triangles;
                        top_Mesh_.uv = x.UVS;
                        top_Mesh_.normals = x.Normals;
                        top_Filter_.mesh = top_Mesh_;
                        MeshCollider topCollider_ = topFramePrefab.GetComponent<MeshCollider>();
                        if (topCollider_ == null)
                        {
                            topFramePrefab.AddComponent<MeshCollider>();
                        }

                        for (int i = 0; i < x.Vertices.Length; i++)
                        {
                            x._vertices4World[i] = x.Vertices[i];
                        }

                        // The offset is written while the bar has no parent, so it acts as a world
                        // position, and SetParent keeps that world position. When the holder later
                        // moves to P1M3, the bar moves with it.
                        topFramePrefab.transform.localPosition = x.PosOffset3M;

                        // The bar's SelfManager gets its type name, vertex arrays and point count.
                        // OwnGameObject is the double-leaf root rather than the single leaf, so
                        // every bar of both leaves points at the same root.
                        SelfManager selfManager_Top = topFramePrefab.GetComponent<SelfManager>();
                        selfManager_Top.typeName = x._barPosition.ToString();
                        selfManager_Top.Vertices4World = x._vertices4World;
                        selfManager_Top.Vertices4 = x.Vertices4;
                        selfManager_Top.ptNumber = x.Vertices4World.Length;
                        selfManager_Top.OwnGameObject = doubleGlassLeaf;

                        topFramePrefab.transform.SetParent(tmpFrameObject.transform);
                        x.AttachObject = topFramePrefab;
                    });
                }
                //添加拉手锁具双铰链
                LeafObject.transform.localPosition = singleLeaf.PosOffset3M;
                // The leaf moves to its offset relative to the root, and the holder is placed at
                // P1M3 in world space. The bars, already parented to the holder, move along with
                // it.
                tmpFrameObject.transform.position = singleLeaf.P1M3;

                //添加锁具
                if (singleLeaf.LockObj == null)
                {
                    // A lock is created only when the leaf has none. It sits on the centre of the
                    // bar opposite the hinges: left-opening ways use rightBar and right-opening
                    // ways use leftBar. Any other open way keeps the local position that SetParent
                    // derived from the prefab's placement.
                    GameObject lockObj = Instantiate(_lockPrefab) as GameObject;
                    lockObj.name = "Lock-" + GetGuidHashCode();
                    MeshFilter lockMeshFilter = lockObj.GetComponentInChildren<MeshFilter>();
                    lockMeshFilter.mesh = singleLeaf.GetLockMesh();
                    singleLeaf.LockObj = lockObj;
                    lockObj.transform.SetParent(tmpFrameObject.transform);
                    switch (singleLeaf.LeafOpenWay)
                    {
                        case LeafOpenWay.OutwardLeft:
                        case LeafOpenWay.InwardLeft:
                            lockObj.transform.localPosition = singleLeaf._frame.rightBar.CenterPtM3;
                            lockObj.transform.localRotation = Quaternion.identity;
                            lockObj.transform.localScale = new Vector3(1, 1, 1);
                            break;
                        case LeafOpenWay.OutwardRight:
                        case LeafOpenWay.InwardRight:
                            lockObj.transform.localPosition = singleLeaf._frame.leftBar.CenterPtM3;
                            lockObj.transform.localRotation = Quaternion.identity;
                            lockObj.transform.localScale = Vector3.one;
                            break;
                    }
                }

                //添加双合页
                if (singleLeaf.Hinger0 == null)
                {
                    // Hinger0 sits at three quarters of the vertical span between the frame's P1M3
                    // and P2M3. Example: with P1M3 (0,0,0) and P2M3 (0.8,2,0), y is 1.5, so
                    // left-opening ways place it at (0,1.5,0) and right-opening ways at
                    // (0.8,1.5,0). The right-hand x is P1M3.x plus P2M3.x.
                    float per = 0.75f;
                    GameObject hinger0 = Instantiate(_hingerPrefab) as GameObject;
                    hinger0.name = "Hinger0-" + GetGuidHashCode();
                    MeshFilter hignerMeshFilter = hinger0.GetComponentInChildren<MeshFilter>();
                    hignerMeshFilter.mesh = singleLeaf.GetHingerMesh();
                    singleLeaf.Hinger0 = hinger0;
                    hinger0.transform.SetParent(tmpFrameObject.transform);
                    switch (singleLeaf.LeafOpenWay)
                    {
                        case LeafOpenWay.OutwardLeft:
                        case LeafOpenWay.InwardLeft:
                            hinger0.transform.localPosition = singleLeaf._frame.P1M3 + new Vector3(0, (per * (singleLeaf._frame.P2M3 - singleLeaf._frame.P1M3)).y, 0);
                            hinger0.transform.localRotation = Quaternion.identity;
                            hinger0.transform.localScale = new Vector3(1, 1, 1);
                            break;
                        case LeafOpenWay.OutwardRight:
                        case LeafOpenWay.InwardRight:
                            hinger0.transform.localPosition = singleLeaf._frame.P1M3 + new Vector3(singleLeaf._frame.P2M3.x, (per * (singleLeaf._frame.P2M3 - singleLeaf._frame.P1M3)).y, 0);
                            hinger0.transform.localRotation = Quaternion.identity;
                            hinger0.transform.localScale = Vector3.one;
                            break;
                    }
                }
                if (singleLeaf.Hinger1 == null)
                {
                    // Hinger1 uses the same formula at one quarter. For the same corners y is 0.5,
                    // giving (0,0.5,0) or (0.8,0.5,0). A leaf that already has a Hinger1 keeps it
                    // untouched.
                    float per = 0.25f;
                    GameObject hinger1 = Instantiate(_hingerPrefab) as GameObject;
                    hinger1.name = "Hinger1-" + GetGuidHashCode();
                    MeshFilter hignerMeshFilter = hinger1.GetComponentInChildren<MeshFilter>();
                    hignerMeshFilter.mesh = singleLeaf.GetHingerMesh();
                    singleLeaf.Hinger1 = hinger1;
                    hinger1.transform.SetParent(tmpFrameObject.transform);
                    switch (singleLeaf.LeafOpenWay)
                    {
                        case LeafOpenWay.OutwardLeft:
                        case LeafOpenWay.InwardLeft:
                            hinger1.transform.localPosition = singleLeaf._frame.P1M3 + new Vector3(0, (per * (singleLeaf._frame.P2M3 - singleLeaf._frame.P1M3)).y, 0);
                            hinger1.transform.localRotation = Quaternion.identity;
                            hinger1.transform.localScale = new Vector3(1, 1, 1);
                            break;
                        case LeafOpenWay.OutwardRight:
                        case LeafOpenWay.InwardRight:
                            hinger1.transform.localPosition = singleLeaf._frame.P1M3 + new Vector3(singleLeaf._frame.P2M3.x, (per * (singleLeaf._frame.P2M3 - singleLeaf._frame.P1M3)).y, 0);
                            hinger1.transform.localRotation = Quaternion.identity;
                            hinger1.transform.localScale = Vector3.one;
                            break;
                    }
                }

                //扇打压线
                if(singleLeaf.LinePress != null)
                {
                    Debug.Log("Glass LinePress is not null");
                    // The line press prefab is loaded from Resources on each pass through this
                    // branch. Its mesh is built from the LinePress model's arrays.
                    UnityEngine.Object linePrefab = Resources.Load("Prefab/LinePress", typeof(GameObject));
                    GameObject linePress = Instantiate(linePrefab) as GameObject;
                    linePress.name = "LinePress-" + GetGuidHashCode();
                    MeshFilter linePressMeshFilter = linePress.GetComponent<MeshFilter>();
                    Mesh lineMesh = new Mesh();
                    lineMesh.vertices = singleLeaf.LinePress.Vertices;
                    lineMesh.triangles = singleLeaf.LinePress.Triangles;
                    lineMesh.uv = singleLeaf.LinePress.UVS;
                    lineMesh.normals = singleLeaf.LinePress.Normals;
                    linePressMeshFilter.mesh = lineMesh;

                    // The line press is parented to the leaf and then offset by -0.001 on local z,
                    // so it sits just off the leaf plane instead of lying in it.
                    linePress.transform.SetParent(singleLeaf.AttachObject.transform);
                    linePress.transform.localPosition = new Vector3(0f, 0f, -0.001f);
                    singleLeaf.LinePress.AttachObject = linePress;

                    // The point list goes to PressLineSelfManager only when both the list and the
                    // component exist. ToArray gives the component a new array rather than the
                    // list itself.
                    if (singleLeaf.LinePress.LinePressPtList != null)
                    {
                        PressLineSelfManager pressLineSelfManager = linePress.GetComponent<PressLineSelfManager>();
                        if (pressLineSelfManager != null)
                        {
                            pressLineSelfManager.VerticesWorld = singleLeaf.LinePress.LinePressPtList.ToArray();
                        }
                    }
                }
                 

                // The leaf's SelfManager receives the vertices copied above and, like the bars,
                // points back at the double-leaf root.
                SelfManager leaf_selfManager = LeafObject.GetComponent<SelfManager>();
                leaf_selfManager.Vertices4World = singleLeaf._vertices4World;
                leaf_selfManager.Vertices4 = singleLeaf.Vertices4;
                leaf_selfManager.ptNumber = singleLeaf.Vertices4World.Length;
                leaf_selfManager.OwnGameObject = doubleGlassLeaf;

                // Only children named exactly OpenWay are updated. The marker mesh gets vertices
                // and triangles only, with no uv or normals.
                for (int i = 0; i < LeafObject.transform.childCount; i++)
                {
                    if (LeafObject.transform.GetChild(i).gameObject.name == "OpenWay")
                    {
                        GameObject openWayObj = LeafObject.transform.GetChild(i).gameObject;
                        // x and y are kept, and z comes from GetZValue for the child's name,
                        // which is always "OpenWay" here.
                        openWayObj.transform.localPosition =
                            new Vector3(openWayObj.transform.localPosition.x, openWayObj.transform.localPosition.y, VirtualCCHelper.GetZValue(openWayObj.name));

                        MeshFilter meshFilter_OpenWay = openWayObj.GetComponent<MeshFilter>();
                        Mesh mesh_OpenWay = new Mesh();
                        mesh_OpenWay.vertices = singleLeaf.OpenWayFrameVertices;
                        mesh_OpenWay.triangles = singleLeaf.OpenWayTriangles;
                        meshFilter_OpenWay.mesh = mesh_OpenWay;

                        SelfManager selfManager_OpenWay = openWayObj.GetComponent<SelfManager>();

                        selfManager_OpenWay.Vertices4World = singleLeaf.OpenWayVertices4World;
                        selfManager_OpenWay.Vertices4 = singleLeaf.OpenWayVertices4;
                        selfManager_OpenWay.ptNumber = singleLeaf.OpenWayPtLength;
                        // FullLine is 0 for open-way values whose integer is below 6, and 1 for
                        // all others.
                        selfManager_OpenWay.FullLine = (int)singleLeaf.LeafOpenWay < 6 ? 0 : 1;
                    }
                }

                //默认开启方向
                VirtualCCHelper.SetLeafRotation(LeafObject, singleLeaf.LeafOpenWay, 0);
            }
            // By now every child leaf has been built and rotated by SetLeafRotation according to
            // its open way. The root is then parented under the frame's object with its world
            // placement kept.
            doubleGlassLeaf.transform.SetParent(ownFrame.AttachObject.transform);
            //添加doubleGlassLeaf

            //FrameTree
            var frameTree = new BoTree<int>();
            // A tree node carrying _id is added to DrawTree before linking, so it exists even when
            // there are no relations.
            frameTree.Data = _id;
            VirtualCCHelper.DrawTree.AddNode(frameTree);

            // For each related element, the id of its scene object is looked up, and a negative id
            // is skipped. The matching node gains this new node in ReleationData unless it already
            // holds a node with the same id. Example: _id 7 with relations that resolve to 3 and 5
            // gives nodes 3 and 5 one link each to node 7.
            item.releationlist.ForEach(x =>
            {
                int targetID = VirtualCCHelper.GetIDByCCGameObject(x.OwnElement.AttachObject);
                if (targetID >= 0)
                {
                    BoTree<int> targetNode = VirtualCCHelper.DrawTree.Nodes.Where(item => item.Data == targetID).FirstOrDefault();
                    if (!targetNode.ReleationData.Any(item => item.Data == _id))
                    {
                        targetNode.ReleationData.Add(frameTree);
                    }
                }
            });
        }

        // This call runs whether or not a leaf was built. When none was, both the object and the
        // leaf it receives are null.
        UpdateStactReleation(_id, doubleGlassLeaf, leaf);
    }
    /// <summary>
    /// Builds the glass double leaf in the same sequence as AddDoubleScreenLeaf, with four
    /// differences. Children are matched by exact name. The holder, lock and hinges get fixed names
    /// without a hash suffix. The leaf and holder are positioned only after all hardware and the
    /// line press are attached. UpdateStactReleation is called only when a leaf was built.
    /// </summary>
    private void AddDoubleGlassLeaf(DoubleLeafParameter parameter, int _id)
    {
        //玻璃可能会出现同时选择多扇 ，添加过几次，就会复制几个

        if (parameter.OwnFrame == null && VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
        {
            // Same lookup as the screen variant: a missing frame is resolved from ReleationMap by
            // OwnID, and stays null if the entry is not a Frame.
            Frame aazz = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
            if (aazz != null)
            {
                parameter.OwnFrame = aazz;
            }
        }
        // A frame without a scene object is swapped for the map's entry, because the root is
        // parented to its AttachObject at the end. OwnFrame must be non-null here.
        if (parameter.OwnFrame.AttachObject == null && VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
        {
            Frame aazz = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
            if (aazz != null)
            {
                parameter.OwnFrame = aazz;
            }
        }

        GameObject doubleGlassLeaf = null;

        Frame ownFrame = parameter.OwnFrame;
        DoubleGlassLeaf leaf = null;
        // The frame builds a DoubleGlassLeaf model at WorldPos. A null result or another type
        // leaves leaf null, and nothing below runs.
        CCBaseStruct item = ownFrame.AddDoubleGlassLeaf(parameter.WorldPos);
        if (item != null)
        {
            leaf = item.ccBase as DoubleGlassLeaf;
        }

        if (leaf != null)
        {
            leaf.OwnID = parameter.OwnID;

            doubleGlassLeaf = Instantiate(_doubleGlassLeafPrefab) as GameObject;
            doubleGlassLeaf.name = "DoubleGlassLeaf-" + GetGuidHashCode();

            leaf.AttachObject = doubleGlassLeaf;
            // Only the exact names LeftGlassLeaf and RightGlassLeaf pick a side. Any other child
            // name, including a near match with extra characters, binds to the left leaf.
            for (int j = 0; j < doubleGlassLeaf.transform.childCount; j++)
            {
                GameObject LeafObject = doubleGlassLeaf.transform.GetChild(j).gameObject;

                Leaf singleLeaf = null;
                if (LeafObject.name == "LeftGlassLeaf")
                {
                    singleLeaf = leaf._leftLeaf;
                }
                else if (LeafObject.name == "RightGlassLeaf")
                {
                    singleLeaf = leaf._rightLeaf;
                }
                else//自定义开启方式时，名字改了测试用
                {
                    singleLeaf = leaf._leftLeaf;
                }

                singleLeaf.AttachObject = LeafObject;

                MeshFilter top_Filter = LeafObject.GetComponent<MeshFilter>();
                Mesh top_Mesh = new Mesh();
                top_Mesh.vertices = singleLeaf.Vertices;
                top_Mesh.triangles = singleLeaf.Triangles;
                top_Mesh.uv = singleLeaf.UVS;
                top_Mesh.normals = singleLeaf.Normals;
                top_Filter.mesh = top_Mesh;

                MeshCollider topCollider = LeafObject.GetComponent<MeshCollider>();
                if (topCollider == null)
                {
                    LeafObject.AddComponent<MeshCollider>();
                }

                // Element-wise copy into the pre-sized _vertices4World. An array shorter than
                // Vertices makes this loop throw.
                for (int i = 0; i < singleLeaf.Vertices.Length; i++)
                {
                    singleLeaf._vertices4World[i] = singleLeaf.Vertices[i];
                }


                //添加扇框架
                GameObject tmpFrameObject = new GameObject();
                tmpFrameObject.transform.SetParent(LeafObject.transform);
                // Unlike in the screen variant, the holder name is fixed, so both leaves get a
                // child named LeafFrame.
                tmpFrameObject.name = "LeafFrame";
                singleLeaf._frame.AttachObject = tmpFrameObject;
                //设置好父级坐标后，再添加框架条
                if (singleLeaf._frame.FrameBarList != null)
                {
                    singleLeaf._frame.FrameBarList.ForEach(x =>
                    {
                        GameObject topFramePrefab = Instantiate(_barPrefab) as GameObject;
                        topFramePrefab.name = x._barPosition.ToString() + "-" + GetGuidHashCode();

                        MeshFilter top_Filter_ = topFramePrefab.GetComponent<MeshFilter>();
                        Mesh top_Mesh_ = new Mesh();
                        top_Mesh_.vertices = x.Vertices;
                        top_Mesh_.triangles = x.Triangles;
                        top_Mesh_.uv = x.UVS;
                        top_Mesh_.normals = x.Normals;
                        top_Filter_.mesh = top_Mesh_;
                        MeshCollider topCollider_ = topFramePrefab.GetComponent<MeshCollider>();
                        if (topCollider_ == null)
                        {
                            topFramePrefab.AddComponent<MeshCollider>();
                        }

                        for (int i = 0; i < x.Vertices.Length; i++)
                        {
                            x._vertices4World[i] = x.Vertices[i];
                        }

                        // Set while the bar is still unparented, so the offset is a world position
                        // that SetParent preserves. The bar then follows the holder when it moves
                        // to P1M3 further down.
                        topFramePrefab.transform.localPosition = x.PosOffset3M;

                        SelfManager selfManager_Top = topFramePrefab.GetComponent<SelfManager>();
                        selfManager_Top.typeName = x._barPosition.ToString();
                        selfManager_Top.Vertices4World = x._vertices4World;
                        selfManager_Top.Vertices4 = x.Vertices4;
                        selfManager_Top.ptNumber = x.Vertices4World.Length;
                        selfManager_Top.OwnGameObject = doubleGlassLeaf;

                        topFramePrefab.transform.SetParent(tmpFrameObject.transform);
                        x.AttachObject = topFramePrefab;
                    });
                }
                //添加拉手锁具双铰链

                //添加锁具
                if (singleLeaf.LockObj == null)
                {
                    // Lock placement matches the screen variant: the rightBar centre for
                    // left-opening ways and the leftBar centre for right-opening ways. Other ways
                    // keep the prefab-derived position.
                    GameObject lockObj = Instantiate(_lockPrefab) as GameObject;
                    lockObj.name = "Lock";
                    MeshFilter lockMeshFilter = lockObj.GetComponentInChildren<MeshFilter>();
                    lockMeshFilter.mesh = singleLeaf.GetLockMesh();
                    singleLeaf.LockObj = lockObj;
                    lockObj.transform.SetParent(tmpFrameObject.transform);
                    switch (singleLeaf.LeafOpenWay)
                    {
                        case LeafOpenWay.OutwardLeft:
                        case LeafOpenWay.InwardLeft:
                            lockObj.transform.localPosition = singleLeaf._frame.rightBar.CenterPtM3;
                            lockObj.transform.localRotation = Quaternion.identity;
                            lockObj.transform.localScale = new Vector3(1, 1, 1);
                            break;
                        case LeafOpenWay.OutwardRight:
                        case LeafOpenWay.InwardRight:
                            lockObj.transform.localPosition = singleLeaf._frame.leftBar.CenterPtM3;
                            lockObj.transform.localRotation = Quaternion.identity;
                            lockObj.transform.localScale = Vector3.one;
                            break;
                    }
                }

                //添加双合页
                if (singleLeaf.Hinger0 == null)
                {
                    // Same three-quarter placement as in the screen variant. For a frame from
                    // (0,0,0) to (0.8,2,0), this hinge lands at y 1.5.
                    float per = 0.75f;
                    GameObject hinger0 = Instantiate(_hingerPrefab) as GameObject;
                    hinger0.name = "Hinger0";
                    MeshFilter hignerMeshFilter = hinger0.GetComponentInChildren<MeshFilter>();
                    hignerMeshFilter.mesh = singleLeaf.GetHingerMesh();
                    singleLeaf.Hinger0 = hinger0;
                    hinger0.transform.SetParent(tmpFrameObject.transform);
                    switch (singleLeaf.LeafOpenWay)
                    {
                        case LeafOpenWay.OutwardLeft:
                        case LeafOpenWay.InwardLeft:
                            hinger0.transform.localPosition = singleLeaf._frame.P1M3 + new Vector3(0, (per * (singleLeaf._frame.P2M3 - singleLeaf._frame.P1M3)).y, 0);
                            hinger0.transform.localRotation = Quaternion.identity;
                            hinger0.transform.localScale = new Vector3(1, 1, 1);
                            break;
                        case LeafOpenWay.OutwardRight:
                        case LeafOpenWay.InwardRight:
                            hinger0.transform.localPosition = singleLeaf._frame.P1M3 + new Vector3(singleLeaf._frame.P2M3.x, (per * (singleLeaf._frame.P2M3 - singleLeaf._frame.P1M3)).y, 0);
                            hinger0.transform.localRotation = Quaternion.identity;
                            hinger0.transform.localScale = Vector3.one;
                            break;
                    }
                }
                if (singleLeaf.Hinger1 == null)
                {
                    // One-quarter placement: y 0.5 for the same frame, with x from P2M3.x only for
                    // right-opening ways.
                    float per = 0.25f;
                    GameObject hinger1 = Instantiate(_hingerPrefab) as GameObject;
                    hinger1.name = "Hinger1";
                    MeshFilter hignerMeshFilter = hinger1.GetComponentInChildren<MeshFilter>();
                    hignerMeshFilter.mesh = singleLeaf.GetHingerMesh();
                    singleLeaf.Hinger1 = hinger1;
                    hinger1.transform.SetParent(tmpFrameObject.transform);
                    switch (singleLeaf.LeafOpenWay)
                    {
                        case LeafOpenWay.OutwardLeft:
                        case LeafOpenWay.InwardLeft:
                            hinger1.transform.localPosition = singleLeaf._frame.P1M3 + new Vector3(0, (per * (singleLeaf._frame.P2M3 - singleLeaf._frame.P1M3)).y, 0);
                            hinger1.transform.localRotation = Quaternion.identity;
                            hinger1.transform.localScale = new Vector3(1, 1, 1);
                            break;
                        case LeafOpenWay.OutwardRight:
                        case LeafOpenWay.InwardRight:
                            hinger1.transform.localPosition = singleLeaf._frame.P1M3 + new Vector3(singleLeaf._frame.P2M3.x, (per * (singleLeaf._frame.P2M3 - singleLeaf._frame.P1M3)).y, 0);
                            hinger1.transform.localRotation = Quaternion.identity;
                            hinger1.transform.localScale = Vector3.one;
                            break;
                    }
                }

                //扇打压线
                if (singleLeaf.LinePress != null)
                {
                    Debug.Log("Glass LinePress is not null");
                    // Same line press build as the screen variant: loaded from Resources, parented
                    // to the leaf and moved -0.001 along local z.
                    UnityEngine.Object linePrefab = Resources.Load("Prefab/LinePress", typeof(GameObject));
                    GameObject linePress = Instantiate(linePrefab) as GameObject;
                    linePress.name = "LinePress-" + GetGuidHashCode();
                    MeshFilter linePressMeshFilter = linePress.GetComponent<MeshFilter>();
                    Mesh lineMesh = new Mesh();
                    lineMesh.vertices = singleLeaf.LinePress.Vertices;
                    lineMesh.triangles = singleLeaf.LinePress.Triangles;
                    lineMesh.uv = singleLeaf.LinePress.UVS;
                    lineMesh.normals = singleLeaf.LinePress.Normals;
                    linePressMeshFilter.mesh = lineMesh;

                    linePress.transform.SetParent(singleLeaf.AttachObject.transform);
                    linePress.transform.localPosition = new Vector3(0f, 0f, -0.001f);
                    singleLeaf.LinePress.AttachObject = linePress;

                    if (singleLeaf.LinePress.LinePressPtList != null)
                    {
                        PressLineSelfManager pressLineSelfManager = linePress.GetComponent<PressLineSelfManager>();
                        if (pressLineSelfManager != null)
                        {
                            pressLineSelfManager.VerticesWorld = singleLeaf.LinePress.LinePressPtList.ToArray();
                        }
                    }
                }
                 

                // Positioning happens here, after the lock, hinges and line press are parented.
                // The leaf moves to its offset and the holder to P1M3 in world space, carrying the
                // bars, lock and hinges with it.
                LeafObject.transform.localPosition = singleLeaf.PosOffset3M;
                tmpFrameObject.transform.position = singleLeaf.P1M3;

                // The leaf's SelfManager gets the copied vertex array, the four-point array, their
                // count and the shared double-leaf root.
                SelfManager leaf_selfManager = LeafObject.GetComponent<SelfManager>();
                leaf_selfManager.Vertices4World = singleLeaf._vertices4World;
                leaf_selfManager.Vertices4 = singleLeaf.Vertices4;
                leaf_selfManager.ptNumber = singleLeaf.Vertices4World.Length;
                leaf_selfManager.OwnGameObject = doubleGlassLeaf;

                for (int i = 0; i < LeafObject.transform.childCount; i++)
                {
                    // The marker child must be named exactly OpenWay. Its z comes from GetZValue
                    // for that name, and its mesh holds vertices and triangles only.
                    if (LeafObject.transform.GetChild(i).gameObject.name == "OpenWay")
                    {
                        GameObject openWayObj = LeafObject.transform.GetChild(i).gameObject;
                        openWayObj.transform.localPosition =
                            new Vector3(openWayObj.transform.localPosition.x, openWayObj.transform.localPosition.y, VirtualCCHelper.GetZValue(openWayObj.name));

                        MeshFilter meshFilter_OpenWay = openWayObj.GetComponent<MeshFilter>();
                        Mesh mesh_OpenWay = new Mesh();
                        mesh_OpenWay.vertices = singleLeaf.OpenWayFrameVertices;
                        mesh_OpenWay.triangles = singleLeaf.OpenWayTriangles;
                        meshFilter_OpenWay.mesh = mesh_OpenWay;

                        SelfManager selfManager_OpenWay = openWayObj.GetComponent<SelfManager>();

                        selfManager_OpenWay.Vertices4World = singleLeaf.OpenWayVertices4World;
                        selfManager_OpenWay.Vertices4 = singleLeaf.OpenWayVertices4;
                        selfManager_OpenWay.ptNumber = singleLeaf.OpenWayPtLength;
                        // FullLine is 0 when the open way's integer value is below 6, otherwise 1.
                        selfManager_OpenWay.FullLine = (int)singleLeaf.LeafOpenWay < 6 ? 0 : 1;
                    }
                }

                //默认开启方向
                VirtualCCHelper.SetLeafRotation(LeafObject, singleLeaf.LeafOpenWay, 0);
            }
            // After both leaves are built and rotated, the root is placed under the frame's scene
            // object with its world position kept.
            doubleGlassLeaf.transform.SetParent(ownFrame.AttachObject.transform);
            //添加doubleGlassLeaf

            //FrameTree
            var frameTree = new BoTree<int>();
            frameTree.Data = _id;
            VirtualCCHelper.DrawTree.AddNode(frameTree);

            // Links the new node into each related element's node, skipping negative ids and any
            // target that already holds a node with _id.
            item.releationlist.ForEach(x =>
            {
                int targetID = VirtualCCHelper.GetIDByCCGameObject(x.OwnElement.AttachObject);
                if (targetID >= 0)
                {
                    BoTree<int> targetNode = VirtualCCHelper.DrawTree.Nodes.Where(item => item.Data == targetID).FirstOrDefault();
                    if (!targetNode.ReleationData.Any(item => item.Data == _id))
                    {
                        targetNode.ReleationData.Add(frameTree);
                    }
                }
            });

            // Called inside the leaf check, so nothing is registered when the frame produced no
            // DoubleGlassLeaf.
            UpdateStactReleation(_id, doubleGlassLeaf, leaf);
        }

    }
}
