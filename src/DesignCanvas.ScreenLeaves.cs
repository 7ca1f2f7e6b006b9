/*
 * Builds the scene objects for two kinds of sash that a frame adds at a world position: a screen
 * sash with lock, hinges and an optional bead, and a sash-in-sash with outer and inner bar sets.
 * Each method asks the owning Frame for a new model member and instantiates prefabs. It copies the
 * model's vertex, triangle, UV and normal arrays into new Unity meshes, parents the bars and
 * hardware under a "LeafFrame" child, and hands vertex arrays to SelfManager components. It then
 * rotates the sash by its open way and angle. Last, it adds a node for the given id to
 * VirtualCCHelper.DrawTree, links it to the nodes of related elements and calls
 * UpdateStactReleation.
 */
using Assets.Scripts;
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using UnityEngine;
using System.Linq;
using Assets.Scripts.D3EditorTool.Tools;
using Assets.Scripts.CommUtils;

partial class DesignCanvas : MonoBehaviour
{
    



        /// <summary>
        /// Builds the screen sash for the given id. If the frame returns no member, or a member
        /// whose ccBase is not a ScreenLeaf, nothing is created and DrawTree is left untouched.
        /// Model and scene stay linked both ways: each model part gets its GameObject through
        /// AttachObject, and SelfManager components get the model's vertex arrays.
        /// </summary>
        private void AddScreenLeaf(LeafParameter parameter, int _id)
        {
            // With no frame reference on the parameter, the frame is looked up in ReleationMap by
            // OwnID. A map entry that is not a Frame leaves OwnFrame as it was.
            if (parameter.OwnFrame == null&& VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
            {
                var frame = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
                if (frame != null)
                {
                    parameter.OwnFrame = frame;
                }
            }
            // A frame whose scene object is not yet attached is replaced by the map's entry for
            // the same OwnID. OwnFrame.AttachObject is used as the sash's parent further down.
            if (parameter.OwnFrame.AttachObject == null && VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
            {
                var frame = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
                if (frame != null)
                {
                    parameter.OwnFrame = frame;
                }
            }
            GameObject screenLeaf = null;
            var currentFrame = parameter.OwnFrame;
            ScreenLeaf leaf = null;
            // The frame creates the model member at the world position. Its ccBase is the sash,
            // and its releationlist is walked at the end to link the draw tree.
            CCBaseStruct member = currentFrame.AddScreenLeaf(parameter.WorldPos);
            if (member != null)
            {
                leaf = member.ccBase as ScreenLeaf;
            }
            if (leaf != null)
            {
                leaf.OwnID = parameter.OwnID;
                // Each created object gets a GetGuidHashCode() suffix on its name, so that sibling
                // objects from the same prefab get separate names.
                screenLeaf = Instantiate(_screenLeafPrefab) as GameObject;
                screenLeaf.name = "ScreenLeaf-" + GetGuidHashCode();
                // The sash is parented before its local position is set further down, so
                // PosOffset3M is measured in the frame object's space.
                screenLeaf.transform.SetParent(currentFrame.AttachObject.transform);
                leaf.AttachObject = screenLeaf;
                MeshFilter meshFilter = screenLeaf.GetComponent<MeshFilter>();
                // Vertices are assigned before triangles because Unity checks triangle indices
                // against the current vertex count.
                Mesh mesh = new Mesh();
                mesh.vertices = leaf.Vertices;
                mesh.triangles = leaf.Triangles;
                mesh.uv = leaf.UVS;
                mesh.normals = leaf.Normals;
                meshFilter.mesh = mesh;
                // A MeshCollider is added only when the prefab has none, so picking on the sash
                // works either way.
                MeshCollider meshCollider = screenLeaf.GetComponent<MeshCollider>();
                if (meshCollider == null)
                {
                    screenLeaf.AddComponent<MeshCollider>();
                }
                // Copies the vertices index by index into the existing _vertices4World array
                // rather than replacing it. That same array instance is given to
                // SelfManager.Vertices4World below. The loop needs _vertices4World to be at least
                // as long as Vertices.
                for (int i = 0; i < leaf.Vertices.Length; i++)
                {
                    leaf._vertices4World[i] = leaf.Vertices[i];
                }
                // An empty child of the sash holds the bars, lock and hinges, so that moving it
                // moves all of them together. The model's _frame gets it as its AttachObject.
                GameObject frameObject = new GameObject();
                frameObject.transform.SetParent(screenLeaf.transform);
                frameObject.name = "LeafFrame-" + GetGuidHashCode();
                leaf._frame.AttachObject = frameObject;
                if (leaf._frame.FrameBarList != null)
                {
                    // Each bar gets its name from _barPosition, its own mesh, a collider and a
                    // vertex copy. Its local position is set while it still has no parent, so
                    // PosOffset3M acts as a world position. SetParent keeps world position by
                    // default, so the bar stays there after it is parented to frameObject.
                    leaf._frame.FrameBarList.ForEach(x =>
                    {
                        GameObject bar = Instantiate(_barPrefab) as GameObject;
                        bar.name = x._barPosition + "-" + GetGuidHashCode();
                        MeshFilter barMeshFilte = bar.GetComponent<MeshFilter>();
                        Mesh barMesh = new Mesh();
                        barMesh.vertices = x.Vertices;
                        barMesh.triangles = x.Triangles;
                        barMesh.uv = x.UVS;
                        barMesh.normals = x.Normals;
                        barMeshFilte.mesh = barMesh;
                        MeshCollider barMeshCollider = bar.GetComponent<MeshCollider>();
                        if (barMeshCollider == null)
                        {
                            bar.AddComponent<MeshCollider>();
                        }
                        for (int i = 0; i < x.Vertices.Length; i++)
                        {
                            x._vertices4World[i] = x.Vertices[i];
                        }
                        bar.transform.localPosition = x.PosOffset3M;
                        // The bar's SelfManager is tagged with the bar position name. Its
                        // OwnGameObject is the whole screen sash, not the bar.
                        SelfManager manager = bar.GetComponent<SelfManager>();
                        manager.typeName = x._barPosition.ToString();
                        manager.Vertices4World = x._vertices4World;
                        manager.Vertices4 = x.Vertices4;
                        manager.ptNumber = x.Vertices4World.Length;
                        manager.OwnGameObject = screenLeaf;
                        bar.transform.SetParent(frameObject.transform);
                        x.AttachObject = bar;
                    });
                }
                // The sash is placed by its offset under the frame. frameObject is then moved in
                // world space to P1M3, and the bars already under it move with it.
                screenLeaf.transform.localPosition = leaf.PosOffset3M;
                frameObject.transform.position = leaf.P1M3;
                // The lock is made only if the sash has none. It goes on the side opposite the
                // hinges. Left-opening ways use the right bar's center and right-opening ways use
                // the left bar's center. OutwardUp uses the bottom bar, rotated 90 degrees about
                // z. InwardDown uses the top bar, also rotated, and mirrored by an x scale of -1.
                // Any other open way keeps the placement it had when parented.
                if (leaf.LockObj == null)
                {
                    GameObject go = Instantiate(_lockPrefab) as GameObject;
                    go.name =  "Lock-" + GetGuidHashCode();
                    MeshFilter meshFilter2 = go.GetComponentInChildren<MeshFilter>();
                    meshFilter2.mesh = leaf.GetLockMesh();
                    meshFilter2.gameObject.name = "Lock-" + GetGuidHashCode();//添加构件名称
                    leaf.LockObj = go;
                    go.transform.SetParent(frameObject.transform);
                    if (leaf.LeafOpenWay == LeafOpenWay.OutwardLeft || leaf.LeafOpenWay == LeafOpenWay.OutwardLeftUp  ||
                                                             leaf.LeafOpenWay == LeafOpenWay.InwardLeft   || leaf.LeafOpenWay == LeafOpenWay.InwardLeftDown)
                    {
                        go.transform.localPosition = leaf._frame.rightBar.CenterPtM3;
                        go.transform.localRotation = Quaternion.identity;
                        go.transform.localScale =  new Vector3(1, 1, 1);
                    }
                    else if (leaf.LeafOpenWay == LeafOpenWay.OutwardRight || leaf.LeafOpenWay == LeafOpenWay.OutwardRightUp   ||
                                                                  leaf.LeafOpenWay == LeafOpenWay.InwardRight || leaf.LeafOpenWay == LeafOpenWay.InwardRightDown)
                    {
                        go.transform.localPosition = leaf._frame.leftBar.CenterPtM3;
                        go.transform.localRotation = Quaternion.identity;
                        go.transform.localScale = Vector3.one;
                    }
                    else if (leaf.LeafOpenWay == LeafOpenWay.OutwardUp)
                    {
                        go.transform.localPosition = leaf._frame.bottomBar.CenterPtM3;
                        go.transform.localRotation = Quaternion.Euler(0, 0,90);
                        go.transform.localScale = Vector3.one;
                    }
                    else if (leaf.LeafOpenWay == LeafOpenWay.InwardDown)
                    {
                        go.transform.localPosition = leaf._frame.topBar.CenterPtM3;
                        go.transform.localRotation = Quaternion.Euler(0, 0, 90);
                        go.transform.localScale = new Vector3(-1, 1, 1);
                    }
                }
                // The first hinge sits 0.75 of the way along the hinge side. For example, with
                // _frame.P1M3 at (0,0,0) and P2M3 at (1,2,0), the left group gives (0,1.5,0) and
                // the right group gives (1,1.5,0).
                if (leaf.Hinger0 == null)
                {
                    float rate = 0.75f;
                    GameObject go = Instantiate(_hingerPrefab) as GameObject;
                    go.name = "Hinger0-" + GetGuidHashCode();
                    MeshFilter meshFilterHinger = go.GetComponentInChildren<MeshFilter>();
                    meshFilterHinger.mesh = leaf.GetHingerMesh();
                    meshFilterHinger.gameObject.name = "Hinger-" + GetGuidHashCode();//添加构件名称
                    leaf.Hinger0 = go;
                    go.transform.SetParent(frameObject.transform);
                    if (leaf.LeafOpenWay == LeafOpenWay.OutwardLeft || leaf.LeafOpenWay == LeafOpenWay.OutwardLeftUp ||
                                               leaf.LeafOpenWay == LeafOpenWay.InwardLeft  || leaf.LeafOpenWay == LeafOpenWay.InwardLeftDown)
                    {
                        go.transform.localPosition = leaf._frame.P1M3 + new Vector3(0, (rate * (leaf._frame.P2M3 - leaf._frame.P1M3)).y, 0);
                        go.transform.localRotation = Quaternion.identity;
                        go.transform.localScale = new Vector3(1, 1, 1);
                    }
                    else if (leaf.LeafOpenWay == LeafOpenWay.OutwardRight || leaf.LeafOpenWay == LeafOpenWay.OutwardRightUp ||
                                               leaf.LeafOpenWay == LeafOpenWay.InwardRight || leaf.LeafOpenWay == LeafOpenWay.InwardRightDown)
                    {
                        // For the right group, x is P1M3.x plus P2M3.x, and y is P1M3.y plus 0.75
                        // of the frame's height.
                        go.transform.localPosition = leaf._frame.P1M3 + new Vector3(leaf._frame.P2M3.x, (rate * (leaf._frame.P2M3 - leaf._frame.P1M3)).y, 0);
                        go.transform.localRotation = Quaternion.identity;
                        go.transform.localScale = Vector3.one;
                    }
                    else if (leaf.LeafOpenWay == LeafOpenWay.OutwardUp)
                    {
                        // OutwardUp interpolates along the top bar's own endpoints and InwardDown
                        // along the bottom bar's. These are the bars opposite the lock, and both
                        // use the same 90 degree turn and mirroring as the lock.
                        go.transform.localPosition = leaf._frame.topBar.P1M3 + rate*(leaf._frame.topBar.P2M3 - leaf._frame.topBar.P1M3);
                        go.transform.localRotation = Quaternion.Euler(0, 0, 90);
                        go.transform.localScale = Vector3.one;
                    }
                    else if (leaf.LeafOpenWay == LeafOpenWay.InwardDown)
                    {
                        go.transform.localPosition = leaf._frame.bottomBar.P1M3 + rate * (leaf._frame.bottomBar.P2M3 - leaf._frame.bottomBar.P1M3);
                        go.transform.localRotation = Quaternion.Euler(0, 0, 90);
                        go.transform.localScale = new Vector3(-1, 1, 1);
                    }
                }
                // The second hinge sits 0.25 of the way along the same side. For example, with
                // P1M3 at (0,0,0) and P2M3 at (1,2,0), the left group gives (0,0.5,0).
                if (leaf.Hinger1 == null)
                {
                    float rate = 0.25f;
                    GameObject go = Instantiate(_hingerPrefab) as GameObject;
                    go.name = "Hinger1-" + GetGuidHashCode();
                    MeshFilter meshFilterHinger = go.GetComponentInChildren<MeshFilter>();
                    meshFilterHinger.mesh = leaf.GetHingerMesh();
                    meshFilterHinger.gameObject.name = "Hinger-" + GetGuidHashCode();//添加构件名称
                    leaf.Hinger1 = go;
                    go.transform.SetParent(frameObject.transform);
                    if (leaf.LeafOpenWay == LeafOpenWay.OutwardLeft || leaf.LeafOpenWay == LeafOpenWay.OutwardLeftUp ||
                                               leaf.LeafOpenWay == LeafOpenWay.InwardLeft  || leaf.LeafOpenWay == LeafOpenWay.InwardLeftDown)
                    {
                        go.transform.localPosition = leaf._frame.P1M3 + new Vector3(0 ,(rate * (leaf._frame.P2M3 - leaf._frame.P1M3)).y, 0);
                        go.transform.localRotation = Quaternion.identity;
                        go.transform.localScale = new Vector3(1, 1, 1);
                    }
                    else if (leaf.LeafOpenWay == LeafOpenWay.OutwardRight || leaf.LeafOpenWay == LeafOpenWay.OutwardRightUp ||
                                               leaf.LeafOpenWay == LeafOpenWay.InwardRight || leaf.LeafOpenWay == LeafOpenWay.InwardRightDown)
                    {
                        go.transform.localPosition = leaf._frame.P1M3 + new Vector3(leaf._frame.P2M3.x,(rate * (leaf._frame.P2M3 - leaf._frame.P1M3)).y, 0);
                        go.transform.localRotation = Quaternion.identity;
                        go.transform.localScale = Vector3.one;
                    }
                    else if (leaf.LeafOpenWay == LeafOpenWay.OutwardUp)
                    {
                        // For OutwardUp this hinge uses the frame's corner points, not the top
                        // bar's endpoints. With P1M3 at (0,0,0) and P2M3 at (2,1,0), it lands at
                        // (0.5,1,0). InwardDown gives (0.5,0,0) by the same formula with y left at
                        // P1M3.y.
                        go.transform.localPosition = leaf._frame.P1M3 + new Vector3((rate * (leaf._frame.P2M3 - leaf._frame.P1M3)).x, leaf._frame.P2M3.y, 0);
                        go.transform.localRotation = Quaternion.Euler(0, 0, 90);
                        go.transform.localScale = Vector3.one;
                    }
                    else if (leaf.LeafOpenWay == LeafOpenWay.InwardDown)
                    {
                        go.transform.localPosition = leaf._frame.P1M3 + new Vector3((rate * (leaf._frame.P2M3-leaf._frame.P1M3)).x, 0, 0);
                        go.transform.localRotation = Quaternion.Euler(0, 0, 90);
                        go.transform.localScale = new Vector3(-1, 1, 1);
                    }
                }

                // The bead is built only when the model has one. Its prefab is loaded from
                // Resources on each call. It is parented under the sash and set 0.001 toward local
                // -z, so it does not share a plane with the sash face.
                if (leaf.LinePress != null)
                {
                    Object pressPrefab = Resources.Load("Prefab/LinePress", typeof(GameObject));
                    GameObject press1 = Instantiate(pressPrefab) as GameObject;
                    press1.name = "LinePress-" + GetGuidHashCode();
                    MeshFilter meshFilter3 = press1.GetComponent<MeshFilter>();
                    Mesh mesh1 = new Mesh();
                    mesh1.vertices = leaf.LinePress.Vertices;
                    mesh1.triangles = leaf.LinePress.Triangles;
                    mesh1.uv = leaf.LinePress.UVS;
                    mesh1.normals = leaf.LinePress.Normals;
                    meshFilter3.mesh = mesh1;
                    press1.transform.SetParent(leaf.AttachObject.transform);
                    press1.transform.localPosition = new Vector3(0, 0, -0.001f);
                    leaf.LinePress.AttachObject = press1;
                    // Bead points reach PressLineSelfManager only when the point list exists and
                    // the prefab carries that component. ToArray gives the manager its own array.
                    if (leaf.LinePress.LinePressPtList != null)
                    {
                        PressLineSelfManager pressManager = press1.GetComponent<PressLineSelfManager>();
                        if (pressManager != null)
                        {
                            pressManager.VerticesWorld = leaf.LinePress.LinePressPtList.ToArray();
                        }
                    }
                }
                // The sash's SelfManager gets the same _vertices4World instance that was filled
                // above.
                SelfManager manager2 = screenLeaf.GetComponent<SelfManager>();
                manager2.Vertices4World = leaf._vertices4World;
                manager2.Vertices4 = leaf.Vertices4;
                manager2.ptNumber = leaf.Vertices4World.Length;
                manager2.OwnGameObject = screenLeaf;
                // Only direct children of the sash named exactly "OpenWay" get the open-way marker
                // mesh, which comes from the prefab. Their z comes from GetZValue by name. Their
                // mesh gets only vertices and triangles, with no UVs or normals.
                for (int i = 0; i < screenLeaf.transform.childCount; i++)
                {
                    if (screenLeaf.transform.GetChild(i).gameObject.name == "OpenWay")
                    {
                        GameObject subObj = screenLeaf.transform.GetChild(i).gameObject;
                        subObj.transform.localPosition = new Vector3(subObj.transform.localPosition.x, subObj.transform.localPosition.y, VirtualCCHelper.GetZValue(subObj.name));
                        MeshFilter meshFilterItem = subObj.GetComponent<MeshFilter>();
                        Mesh meshItem = new Mesh();
                        meshItem.vertices = leaf.OpenWayFrameVertices;
                        meshItem.triangles = leaf.OpenWayTriangles;
                        meshFilterItem.mesh = meshItem;
                        SelfManager managerFrame = subObj.GetComponent<SelfManager>();
                        managerFrame.Vertices4World = leaf.OpenWayVertices4World;
                        managerFrame.Vertices4 = leaf.OpenWayVertices4;
                        managerFrame.ptNumber = leaf.OpenWayPtLength;
                        // FullLine is 0 when the open way's numeric enum value is below 6, and 1
                        // otherwise.
                        managerFrame.FullLine = (int)leaf.LeafOpenWay < 6 ? 0 : 1;
                    }
                }
                // Rotation is applied after all children are placed, so the bars, hardware, bead
                // and markers turn with the sash.
                VirtualCCHelper.SetLeafRotation(screenLeaf, leaf.LeafOpenWay, leaf.Angle);
                // A node for this sash's id is added to the draw tree before the relations are
                // linked. The relation links point to this node instance.
                BoTree<int> frameTree = new BoTree<int>();
                frameTree.Data = _id;
                VirtualCCHelper.DrawTree.AddNode(frameTree);
                
                // For each related element, the id of its scene object is looked up, and negative
                // ids are skipped. The first DrawTree node with that id gets this node in its
                // ReleationData unless it already holds a node with _id, so repeated relations add
                // no duplicate.
                member.releationlist.ForEach(x =>
                {
                    int targetID = VirtualCCHelper.GetIDByCCGameObject(x.OwnElement.AttachObject);
                    if (targetID >= 0)
                    {
                        BoTree<int> curNode = VirtualCCHelper.DrawTree.Nodes.Where(item => item.Data == targetID).FirstOrDefault();
                        if (!curNode.ReleationData.Any(item => item.Data == _id))
                        {
                            curNode.ReleationData.Add(frameTree);
                        }

                    }


                });
                // Hands over the id, the built sash object and its model so the stacking relations
                // are updated after the draw tree holds the new node.
                UpdateStactReleation(_id, screenLeaf, leaf);
     }
     }
        

        /// <summary>
        /// Same steps as the screen sash, but with two bar sets, outer (_frame) and inner
        /// (_childFrame), and no lock, hinges or bead. It is parented to the frame before it is
        /// positioned.
        /// </summary>
        private void AddLeafInLeaf(LeafParameter parameter, int _id)
        {

            // Resolves the owning frame the same two ways as the screen sash: by OwnID when the
            // reference is missing, and again when its scene object is not attached.
            if (parameter.OwnFrame == null && VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
            {
                var frame = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
                if (frame != null)
                {
                    parameter.OwnFrame = frame;
                }
            }
            if (parameter.OwnFrame.AttachObject == null && VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
            {
                var frame = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
                if (frame != null)
                {
                    parameter.OwnFrame = frame;
                }
            }
            GameObject leafInLeaf = null;
            var currentFrame = parameter.OwnFrame;
            LeafInLeaf leaf = null;
            // The frame creates the model member. If it is null, or its ccBase is not a
            // LeafInLeaf, nothing further happens.
            CCBaseStruct member = currentFrame.AddLeafInLeaf(parameter.WorldPos);
            if (member != null)
            {
                leaf = member.ccBase as LeafInLeaf;
            }

            if (leaf != null)
            {
                leaf.OwnID = parameter.OwnID;
                // Unlike the screen sash, this object stays at the scene root while its bars are
                // built. AttachObject is assigned only near the end.
                leafInLeaf = Instantiate(_leafInLeafPrefab) as GameObject;
                leafInLeaf.name = "LeafInLeaf-" + GetGuidHashCode();
                
                MeshFilter meshFilter = leafInLeaf.GetComponent<MeshFilter>();
                Mesh mesh = new Mesh();
                mesh.vertices = leaf.Vertices;
                mesh.triangles = leaf.Triangles;
                mesh.uv = leaf.UVS;
                mesh.normals = leaf.Normals;
                meshFilter.mesh = mesh;
                MeshCollider meshCollider = leafInLeaf.GetComponent<MeshCollider>();
                if (meshCollider == null)
                {
                    leafInLeaf.AddComponent<MeshCollider>();
                }
                // Index copy into the existing _vertices4World array, which is later handed to the
                // sash's SelfManager. It needs that array to be at least as long as Vertices.
                for (int i = 0; i < leaf.Vertices.Length; i++)
                {
                    leaf._vertices4World[i] = leaf.Vertices[i];
                }

                GameObject frameObject = new GameObject();
                frameObject.transform.SetParent(leafInLeaf.transform);
                // This name has no GetGuidHashCode suffix, unlike the screen sash's frame child.
                frameObject.name = "LeafFrame";
                leaf._frame.AttachObject = frameObject;
                if (leaf._frame.FrameBarList != null)
                {
                    // Outer bars are named "OutFrameBar-". Their local position is set while they
                    // have no parent, so PosOffset3M acts as a world position and is kept when
                    // they are parented to frameObject.
                    leaf._frame.FrameBarList.ForEach(x =>
                    {
                        GameObject bar = Instantiate(_barPrefab) as GameObject;
                        bar.name = "OutFrameBar-" + GetGuidHashCode();
                        MeshFilter barMeshFilte = bar.GetComponent<MeshFilter>();
                        Mesh barMesh = new Mesh();
                        barMesh.vertices = x.Vertices;
                        barMesh.triangles = x.Triangles;
                        barMesh.uv = x.UVS;
                        barMesh.normals = x.Normals;
                        barMeshFilte.mesh = barMesh;
                        MeshCollider barMeshCollider = bar.GetComponent<MeshCollider>();
                        if (barMeshCollider == null)
                        {
                            bar.AddComponent<MeshCollider>();
                        }
                        for (int i = 0; i < x.Vertices.Length; i++)
                        {
                            x._vertices4World[i] = x.Vertices[i];
                        }
                        bar.transform.localPosition = x.PosOffset3M;
                        SelfManager manager = bar.GetComponent<SelfManager>();
                        manager.typeName = x._barPosition.ToString();
                        manager.Vertices4World = x._vertices4World;
                        manager.Vertices4 = x.Vertices4;
                        manager.ptNumber = x.Vertices4World.Length;
                        manager.OwnGameObject = leafInLeaf;
                        bar.transform.SetParent(frameObject.transform);
                        x.AttachObject = bar;
                    });
                }
                if (leaf._childFrame.FrameBarList != null)
                {
                    // Inner bars go under the same frameObject as the outer ones. Their
                    // SelfManagers also point at the whole sash.
                    leaf._childFrame.FrameBarList.ForEach(x =>
                    {
                        GameObject bar = Instantiate(_barPrefab) as GameObject;
                        bar.name = "InFrameBar-" + GetGuidHashCode();
                        MeshFilter barMeshFilte = bar.GetComponent<MeshFilter>();
                        Mesh barMesh = new Mesh();
                        barMesh.vertices = x.Vertices;
                        barMesh.triangles = x.Triangles;
                        barMesh.uv = x.UVS;
                        barMesh.normals = x.Normals;
                        barMeshFilte.mesh = barMesh;
                        MeshCollider barMeshCollider = bar.GetComponent<MeshCollider>();
                        if (barMeshCollider == null)
                        {
                            bar.AddComponent<MeshCollider>();
                        }
                        for (int i = 0; i < x.Vertices.Length; i++)
                        {
                            x._vertices4World[i] = x.Vertices[i];
                        }
                        // Inner bars keep x and y from PosOffset3M but get z of -0.001, which puts
                        // them just in front of the outer set toward -z.
                        bar.transform.localPosition = new Vector3(x.PosOffset3M.x, x.PosOffset3M.y , -0.001f);
                        SelfManager manager = bar.GetComponent<SelfManager>();
                        manager.typeName = x._barPosition.ToString();
                        manager.Vertices4World = x._vertices4World;
                        manager.Vertices4 = x.Vertices4;
                        manager.ptNumber = x.Vertices4World.Length;
                        manager.OwnGameObject = leafInLeaf;
                        bar.transform.SetParent(frameObject.transform);
                        x.AttachObject = bar;
                    });
                }
                // The sash is parented to the frame object first, so PosOffset3M is taken
                // relative to it.
                leafInLeaf.transform.SetParent(currentFrame.AttachObject.transform);
                // The sash gets its offset in the frame object's space. frameObject is then moved
                // in world space to P1M3, and both bar sets move with it.
                leafInLeaf.transform.localPosition = leaf.PosOffset3M;
                frameObject.transform.position = leaf.P1M3;
                SelfManager manager2 = leafInLeaf.GetComponent<SelfManager>();
                manager2.Vertices4World = leaf._vertices4World;
                manager2.Vertices4 = leaf.Vertices4;
                manager2.ptNumber = leaf.Vertices4World.Length;
                manager2.OwnGameObject = leafInLeaf;
                // Open-way markers are set up exactly as for the screen sash. FullLine is 0 when
                // the numeric enum value is below 6, and 1 otherwise.
                for (int i = 0; i < leafInLeaf.transform.childCount; i++)
                {
                    if (leafInLeaf.transform.GetChild(i).gameObject.name == "OpenWay")
                    {
                        GameObject subObj = leafInLeaf.transform.GetChild(i).gameObject;
                        subObj.transform.localPosition = new Vector3(subObj.transform.localPosition.x, subObj.transform.localPosition.y, VirtualCCHelper.GetZValue(subObj.name));
                        MeshFilter meshFilterItem = subObj.GetComponent<MeshFilter>();
                        Mesh meshItem = new Mesh();
                        meshItem.vertices = leaf.OpenWayFrameVertices;
                        meshItem.triangles = leaf.OpenWayTriangles;
                        meshFilterItem.mesh = meshItem;
                        SelfManager managerFrame = subObj.GetComponent<SelfManager>();
                        managerFrame.Vertices4World = leaf.OpenWayVertices4World;
                        managerFrame.Vertices4 = leaf.OpenWayVertices4;
                        managerFrame.ptNumber = leaf.OpenWayPtLength;
                        managerFrame.FullLine = (int)leaf.LeafOpenWay < 6 ? 0 : 1;
                    }
                }
                // The sash is already under the frame object, so this keeps the placement set
                // above.
                leafInLeaf.transform.SetParent(currentFrame.AttachObject.transform);
                leaf.AttachObject = leafInLeaf;
                // Rotation comes after all children and both parentings, so the whole hierarchy
                // turns together.
                VirtualCCHelper.SetLeafRotation(leafInLeaf, leaf.LeafOpenWay, leaf.Angle);
                // A draw tree node for _id is added first, then linked into the first node of each
                // related element whose id is not negative. A node that already holds _id is not
                // given a duplicate.
                BoTree<int> frameTree = new BoTree<int>();
                frameTree.Data = _id;
                VirtualCCHelper.DrawTree.AddNode(frameTree);
                
                member.releationlist.ForEach(x =>
                {
                    int targetID = VirtualCCHelper.GetIDByCCGameObject(x.OwnElement.AttachObject);
                    if (targetID >= 0)
                    {
                        BoTree<int> curNode = VirtualCCHelper.DrawTree.Nodes.Where(item => item.Data == targetID).FirstOrDefault();
                        if (!curNode.ReleationData.Any(item => item.Data == _id))
                        {
                            curNode.ReleationData.Add(frameTree);
                        }

                    }


                });
                // Hands over the id, the built object and its model for the stacking relation
                // update, as for the screen sash.
                UpdateStactReleation(_id, leafInLeaf, leaf);
            }
    }
}
