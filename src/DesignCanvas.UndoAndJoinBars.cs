/*
 * Undoes a drawn element, and adds join bars and corner-bar groups to a frame. OnUndo finds the
 * game object for an id and scans every frame in VirtualCCHelper.ReleationMap. It removes each
 * bar, component and join or corner entry whose AttachObject is that object, then unlinks the id's
 * node from DrawTree, drops it from ObjectScript and ReleationMap, destroys it and refreshes the
 * bar label. The five add methods follow one sequence: resolve the frame by DependOnID, build a
 * JoinBar or CornerBarGroup from millimetre points scaled to metres, record it in the frame's
 * total list and its position list, and parent a game object under the frame's object. They then
 * add a DrawTree node for the new id linked under the frame's node, set CurrentJoinBarCorner and
 * call UpdateStactReleation. OnUndo finds things only by AttachObject, so what each add method
 * stores there decides what a later undo can reach.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Assets.Scripts.AutoCorrectJoinBarM5;
using Assets.Scripts.Comm;
using Assets.Scripts.Common;
using Assets.Scripts.Common.CustomerFrame;
using Assets.Scripts.Common.NodeProcessor;
using Assets.Scripts.Common.SolutionCutting;
using Assets.Scripts.CustomerFrame.Common;
using Assets.Scripts.DAL;
using Assets.Scripts.Entity;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using Assets.Scripts.Parsers;
using Assets.Scripts.Utils;
using DG.Tweening;
using MathNet.Numerics.Providers.LinearAlgebra;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Random = System.Random;

partial class DesignCanvas : MonoBehaviour
{
    /// <summary>
    /// Reverses the creation of the element registered under _id, and does nothing when no game
    /// object is found for that id. Removal goes by object identity: any list entry whose
    /// AttachObject is the same GameObject is dropped. The same test therefore covers plain bars,
    /// placed components, join bars and corner groups.
    /// </summary>
    public void OnUndo(int _id)
    {
        GameObject temp = VirtualCCHelper.GetCCGameObjectByID(_id);
        if (temp != null)
        {
            // Every entry of ReleationMap is scanned, not just one parent, because the id alone
            // does not say which frame holds the object. Frames with no reference to it are left
            // unchanged.
            foreach (var item in VirtualCCHelper.ReleationMap)
            {
                // These five type names are all handled through the Frame bar lists. FrameCAS is
                // handled in its own branch below, with its own cast and its extra left and right
                // lists.
                if (item.Value.TypeName == "Frame" || item.Value.TypeName == "FrameBEW"
                                                   || item.Value.TypeName == "FrameTR" ||
                                                   item.Value.TypeName == "FrameCA"
                                                   || item.Value.TypeName == "FrameUC")
                {
                    // The as cast gives null when the stored object is not a Frame, and the entry
                    // is then skipped even though its type name matched.
                    Frame frame = item.Value as Frame;
                    if (frame != null)
                    {
                        Bar bar = null;
                        // Each loop runs from the last index down, so RemoveAt never shifts an
                        // entry that has not been visited yet. With matches at indices 1 and 2,
                        // index 2 is removed first and index 1 is still in place when it is
                        // checked. Every match is removed, not only the first.
                        for (int i = frame.HBarList.Count - 1; i >= 0; i--)
                        {
                            if (frame.HBarList[i].AttachObject == temp)
                            {
                                bar = frame.HBarList[i];
                                frame.HBarList.RemoveAt(i);
                            }
                        }

                        // The vertical list is cleaned the same way, after the horizontal one.
                        for (int i = frame.VBarList.Count - 1; i >= 0; i--)
                        {
                            if (frame.VBarList[i].AttachObject == temp)
                            {
                                bar = frame.VBarList[i];
                                frame.VBarList.RemoveAt(i);
                            }
                        }

                        // HVBarList is the third bar list of a frame and is searched like the
                        // other two.
                        for (int i = frame.HVBarList.Count - 1; i >= 0; i--)
                        {
                            if (frame.HVBarList[i].AttachObject == temp)
                            {
                                bar = frame.HVBarList[i];
                                frame.HVBarList.RemoveAt(i);
                            }
                        }

                        if (bar != null)
                        {
                            bar = null;
                        }

                        // CCBaseList holds the components placed on the frame, and entries
                        // pointing at the undone object are dropped from it as well.
                        for (int i = frame.CCBaseList.Count - 1; i >= 0; i--)
                        {
                            if (frame.CCBaseList[i].AttachObject == temp)
                            {
                                frame.CCBaseList.RemoveAt(i);
                            }
                        }

                        // For these frame types, join and corner entries are removed by the frame
                        // itself through DelJoinBarCorner, which is given the same game object.
                        frame.DelJoinBarCorner(temp);
                    }
                }
                else if (item.Value.TypeName == "FrameCAS")
                {
                    // FrameCAS keeps a main set of bar lists plus CASLeft and CASRight sets, and
                    // all nine are searched because the object could sit in any of them.
                    FrameCAS frame = item.Value as FrameCAS;
                    if (frame != null)
                    {
                        Bar bar = null;

                        for (int i = frame.HBarList.Count - 1; i >= 0; i--)
                        {
                            if (frame.HBarList[i].AttachObject == temp)
                            {
                                bar = frame.HBarList[i];
                                frame.HBarList.RemoveAt(i);
                            }
                        }

                        for (int i = frame.VBarList.Count - 1; i >= 0; i--)
                        {
                            if (frame.VBarList[i].AttachObject == temp)
                            {
                                bar = frame.VBarList[i];
                                frame.VBarList.RemoveAt(i);
                            }
                        }

                        for (int i = frame.HVBarList.Count - 1; i >= 0; i--)
                        {
                            if (frame.HVBarList[i].AttachObject == temp)
                            {
                                bar = frame.HVBarList[i];
                                frame.HVBarList.RemoveAt(i);
                            }
                        }

                        // The CASLeft lists hold the left side's H, V and HV bars and are cleaned
                        // in the same back-to-front way.
                        for (int i = frame.HBarListCASLeft.Count - 1; i >= 0; i--)
                        {
                            if (frame.HBarListCASLeft[i].AttachObject == temp)
                            {
                                bar = frame.HBarListCASLeft[i];
                                frame.HBarListCASLeft.RemoveAt(i);
                            }
                        }

                        for (int i = frame.VBarListCASLeft.Count - 1; i >= 0; i--)
                        {
                            if (frame.VBarListCASLeft[i].AttachObject == temp)
                            {
                                bar = frame.VBarListCASLeft[i];
                                frame.VBarListCASLeft.RemoveAt(i);
                            }
                        }

                        for (int i = frame.HVBarListCASLeft.Count - 1; i >= 0; i--)
                        {
                            if (frame.HVBarListCASLeft[i].AttachObject == temp)
                            {
                                bar = frame.HVBarListCASLeft[i];
                                frame.HVBarListCASLeft.RemoveAt(i);
                            }
                        }

                        // The CASRight lists hold the matching right-side bars.
                        for (int i = frame.HBarListCASRight.Count - 1; i >= 0; i--)
                        {
                            if (frame.HBarListCASRight[i].AttachObject == temp)
                            {
                                bar = frame.HBarListCASRight[i];
                                frame.HBarListCASRight.RemoveAt(i);
                            }
                        }

                        for (int i = frame.VBarListCASRight.Count - 1; i >= 0; i--)
                        {
                            if (frame.VBarListCASRight[i].AttachObject == temp)
                            {
                                bar = frame.VBarListCASRight[i];
                                frame.VBarListCASRight.RemoveAt(i);
                            }
                        }

                        for (int i = frame.HVBarListCASRight.Count - 1; i >= 0; i--)
                        {
                            if (frame.HVBarListCASRight[i].AttachObject == temp)
                            {
                                bar = frame.HVBarListCASRight[i];
                                frame.HVBarListCASRight.RemoveAt(i);
                            }
                        }

                        if (bar != null)
                        {
                            bar = null;
                        }

                        // The three component lists, main, left and right, are cleaned one after
                        // another.
                        for (int i = frame.CCBaseList.Count - 1; i >= 0; i--)
                        {
                            if (frame.CCBaseList[i].AttachObject == temp)
                            {
                                frame.CCBaseList.RemoveAt(i);
                            }
                        }

                        for (int i = frame.CCBaseListCASLeft.Count - 1; i >= 0; i--)
                        {
                            if (frame.CCBaseListCASLeft[i].AttachObject == temp)
                            {
                                frame.CCBaseListCASLeft.RemoveAt(i);
                            }
                        }

                        for (int i = frame.CCBaseListCASRight.Count - 1; i >= 0; i--)
                        {
                            if (frame.CCBaseListCASRight[i].AttachObject == temp)
                            {
                                frame.CCBaseListCASRight.RemoveAt(i);
                            }
                        }

                        // Unlike the Frame branch, FrameCAS join and corner entries are removed
                        // here directly from the total lists by AttachObject. For a corner group
                        // this is the CornerGroup parent object, not one of its bars.
                        for (int i = frame.JoinBarTotalList.Count - 1; i >= 0; i--)
                        {
                            if (frame.JoinBarTotalList[i].AttachObject == temp)
                            {
                                frame.JoinBarTotalList.RemoveAt(i);
                            }
                        }

                        for (int i = frame.CornerBarTotalList.Count - 1; i >= 0; i--)
                        {
                            if (frame.CornerBarTotalList[i].AttachObject == temp)
                            {
                                frame.CornerBarTotalList.RemoveAt(i);
                            }
                        }
                    }
                }
            }

            // The tree node for _id is first detached from every other node's ReleationData, so no
            // parent still lists it, and only then removed from DrawTree itself.
            var tempBotree = VirtualCCHelper.GetBoTree(_id);
            if (tempBotree != null)
            {
                // The lambda changes the ReleationData of other nodes, not the Nodes collection
                // being walked, so the ForEach is not disturbed. The node whose Data equals _id is
                // skipped.
                VirtualCCHelper.DrawTree.Nodes.ForEach(x =>
                {
                    if (x.Data != _id)
                    {
                        if (x.ReleationData.Contains(tempBotree))
                        {
                            x.ReleationData.Remove(tempBotree);
                        }
                    }
                });
                VirtualCCHelper.DrawTree.Remove(tempBotree);
            }

            // ObjectScript is keyed by the game object and ReleationMap by id. ReleationMap is
            // only changed for ids of zero or more.
            VirtualCCHelper.ObjectScript.Remove(temp);
            if (_id >= 0)
            {
                VirtualCCHelper.ReleationMap.Remove(_id);
            }

            // Destroy comes after all the bookkeeping, so no list is left pointing at the
            // destroyed object. UpdateBarInfoLabel then reads the updated lists.
            Destroy(temp);
            UpdateBarInfoLabel();
        }
    }

    /// <summary>
    /// Adds a join bar of the separation-without-join kind to the frame named by DependOnID. P1MM
    /// and P2MM are scaled by .001 from millimetres to metres, so (1200, 800) becomes (1.2, 0.8).
    /// Unlike the other two join-bar methods, this one assigns a new Mesh with no vertices and sets
    /// up no collider or SelfManager.
    /// </summary>
    private void AddJoinBarSWOJ(JoinBarParameter frameParameter, int _id)
    {
        GameObject dependObject = VirtualCCHelper.GetCCGameObjectByID(frameParameter.DependOnID);
        Frame frame = VirtualCCHelper.GetCCBaseByID(frameParameter.DependOnID) as Frame;
        JoinBar joinBar = new JoinBar(frameParameter.P1MM * .001f, frameParameter.P2MM * .001f,
            frameParameter.JoinBarPosition,
            VirtualCCHelper.JoinBarWidthM, FrameJoinType.SeparationWithOutJoin);
        // Every join bar goes into JoinBarTotalList. A position other than Left, Right or Up is
        // recorded only in that total list.
        frame.JoinBarTotalList.Add(joinBar);
        if (frameParameter.JoinBarPosition == JoinBarPosition.Left)
        {
            frame.JoinBarLeftList.Add(joinBar);
        }
        else if (frameParameter.JoinBarPosition == JoinBarPosition.Right)
        {
            frame.JoinBarRightList.Add(joinBar);
        }
        else if (frameParameter.JoinBarPosition == JoinBarPosition.Up)
        {
            frame.JoinBarUpList.Add(joinBar);
        }

        // ParentFrame links the bar model back to the frame that owns it.
        joinBar.ParentFrame = frame;
        if (joinBar != null)
        {
            // The object is parented under the frame's game object, so CenterPtM3 is applied as a
            // position relative to the frame.
            GameObject barGO = Instantiate(_joinBarPrefab) as GameObject;
            barGO.name = "JoinBar";
            barGO.transform.SetParent(dependObject.transform);
            barGO.transform.localPosition = joinBar.CenterPtM3;
            MeshFilter meshBar = barGO.GetComponent<MeshFilter>();
            Mesh barMesh = new Mesh();
            meshBar.mesh = barMesh;
            // AttachObject is what OnUndo later compares against to find and remove this bar.
            joinBar.AttachObject = barGO;

            // One DrawTree node is created for the new id and then linked under the frame's node.
            // The Any check stops a second link to a node with the same id.
            BoTree<int> botree = new BoTree<int>();
            botree.Data = _id;
            VirtualCCHelper.DrawTree.AddNode(botree);

            int targetID = frameParameter.DependOnID;
            // A negative DependOnID skips the parent lookup, so the new node stays unlinked.
            if (targetID >= 0)
            {
                BoTree<int> targetBotree = VirtualCCHelper.DrawTree.Nodes
                    .Where(item => item.Data == targetID).FirstOrDefault();
                if (!targetBotree.ReleationData.Any(item => item.Data == _id))
                {
                    targetBotree.ReleationData.Add(botree);
                }
            }

            // CurrentJoinBarCorner holds the most recently created object. UpdateStactReleation
            // then receives the id, the object and the bar model.
            VirtualCCHelper.CurrentJoinBarCorner = barGO;
            UpdateStactReleation(_id, barGO, joinBar);
        }
    }

    /// <summary>
    /// Follows the same steps as AddJoinBarSWOJ for the separation-with-join kind. It also fills
    /// the mesh from the bar's vertices, triangles, UVs and normals, makes sure a MeshCollider is
    /// present and sets up SelfManager.
    /// </summary>
    private void AddJoinBarSWJ(JoinBarParameter frameParameter, int _id)
    {
        GameObject dependObject = VirtualCCHelper.GetCCGameObjectByID(frameParameter.DependOnID);
        Frame frame = VirtualCCHelper.GetCCBaseByID(frameParameter.DependOnID) as Frame;
        JoinBar joinBar = new JoinBar(frameParameter.P1MM * .001f, frameParameter.P2MM * .001f,
            frameParameter.JoinBarPosition,
            VirtualCCHelper.JoinBarWidthM, FrameJoinType.SeparationWithJoin);
        frame.JoinBarTotalList.Add(joinBar);
        if (frameParameter.JoinBarPosition == JoinBarPosition.Left)
        {
            frame.JoinBarLeftList.Add(joinBar);
        }
        else if (frameParameter.JoinBarPosition == JoinBarPosition.Right)
        {
            frame.JoinBarRightList.Add(joinBar);
        }
        else if (frameParameter.JoinBarPosition == JoinBarPosition.Up)
        {
            frame.JoinBarUpList.Add(joinBar);
        }

        joinBar.ParentFrame = frame;
        if (joinBar != null)
        {
            GameObject barGO = Instantiate(_joinBarPrefab) as GameObject;
            barGO.name = "JoinBar";
            barGO.transform.SetParent(dependObject.transform);
            MeshFilter meshBar = barGO.GetComponent<MeshFilter>();
            Mesh barMesh = new Mesh();
            // Vertices are assigned before triangles because Unity checks triangle indices against
            // the mesh's current vertex count.
            barMesh.vertices = joinBar.Vertices;
            barMesh.triangles = joinBar.Triangles;
            barMesh.uv = joinBar.UVS;
            barMesh.normals = joinBar.Normals;
            meshBar.mesh = barMesh;
            barGO.transform.localPosition = joinBar.CenterPtM3;
            // A MeshCollider is added only when the prefab does not already carry one.
            MeshCollider collider = barGO.GetComponent<MeshCollider>();
            if (collider == null)
            {
                barGO.AddComponent<MeshCollider>();
            }

            // SelfManager receives the bar's vertices and their count. Here OwnGameObject is the
            // bar object itself, whereas corner bars point it at their group.
            SelfManager scriptSelf = barGO.GetComponent<SelfManager>();
            scriptSelf.Vertices4World = joinBar.Vertices;
            scriptSelf.ptNumber = joinBar.Vertices.Length;
            scriptSelf.OwnGameObject = barGO;
            joinBar.AttachObject = barGO;

            BoTree<int> botree = new BoTree<int>();
            botree.Data = _id;
            VirtualCCHelper.DrawTree.AddNode(botree);

            int targetID = frameParameter.DependOnID;
            if (targetID >= 0)
            {
                BoTree<int> targetBotree = VirtualCCHelper.DrawTree.Nodes
                    .Where(item => item.Data == targetID).FirstOrDefault();
                if (!targetBotree.ReleationData.Any(item => item.Data == _id))
                {
                    targetBotree.ReleationData.Add(botree);
                }
            }

            VirtualCCHelper.CurrentJoinBarCorner = barGO;
            UpdateStactReleation(_id, barGO, joinBar);
        }
    }

    /// <summary>
    /// Adds a join bar of the middle-in-frame kind. It is the only add method here that checks that
    /// DependOnID resolves, logging and returning before anything is created when it does not.
    /// </summary>
    private void AddJoinBarMID(JoinBarParameter frameParameter, int _id)
    {
        CCBase seletcCCBASE = VirtualCCHelper.GetCCBaseByID(frameParameter.DependOnID);

        if (seletcCCBASE == null)
        {
            Debug.Log("In AddJoinBarMID   Error  DependOnID = " + frameParameter.DependOnID);
            return;
        }

        GameObject dependObject = VirtualCCHelper.GetCCGameObjectByID(frameParameter.DependOnID);
        // The same id is resolved again, this time cast to Frame to reach its join-bar lists.
        Frame frame = VirtualCCHelper.GetCCBaseByID(frameParameter.DependOnID) as Frame;

        //如果连接条输入的2点高于主接点 赋予主接点相同的Y值
        Vector2 p2NewM = frameParameter.P2MM * .001f;
        // Example: with the parent's P2M.y at 1.5 and P2MM (600, 900), the scaled point (0.6, 0.9)
        // becomes (0.6, 1.5). A y already at or above the parent's value is kept.
        if (seletcCCBASE.P2M.y > p2NewM.y)
            p2NewM = new Vector2(p2NewM.x, seletcCCBASE.P2M.y);

        // Only the second point is adjusted; P1MM is converted unchanged.
        JoinBar joinBar = new JoinBar(frameParameter.P1MM * .001f, p2NewM,
            frameParameter.JoinBarPosition,
            VirtualCCHelper.JoinBarWidthM, FrameJoinType.MiddleInFrame);
        frame.JoinBarTotalList.Add(joinBar);
        if (frameParameter.JoinBarPosition == JoinBarPosition.Left)
        {
            frame.JoinBarLeftList.Add(joinBar);
        }
        else if (frameParameter.JoinBarPosition == JoinBarPosition.Right)
        {
            frame.JoinBarRightList.Add(joinBar);
        }
        else if (frameParameter.JoinBarPosition == JoinBarPosition.Up)
        {
            frame.JoinBarUpList.Add(joinBar);
        }

        joinBar.ParentFrame = frame;
        if (joinBar != null)
        {
            GameObject barGO = Instantiate(_joinBarPrefab) as GameObject;
            barGO.name = "JoinBar";
            barGO.transform.SetParent(dependObject.transform);
            MeshFilter meshBar = barGO.GetComponent<MeshFilter>();
            Mesh barMesh = new Mesh();
            barMesh.vertices = joinBar.Vertices;
            barMesh.triangles = joinBar.Triangles;
            barMesh.uv = joinBar.UVS;
            barMesh.normals = joinBar.Normals;
            meshBar.mesh = barMesh;
            barGO.transform.localPosition = joinBar.CenterPtM3;
            MeshCollider collider = barGO.GetComponent<MeshCollider>();
            if (collider == null)
            {
                barGO.AddComponent<MeshCollider>();
            }

            SelfManager scriptSelf = barGO.GetComponent<SelfManager>();
            scriptSelf.Vertices4World = joinBar.Vertices;
            scriptSelf.ptNumber = joinBar.Vertices.Length;
            scriptSelf.OwnGameObject = barGO;
            joinBar.AttachObject = barGO;

            BoTree<int> botree = new BoTree<int>();
            botree.Data = _id;
            VirtualCCHelper.DrawTree.AddNode(botree);

            int targetID = frameParameter.DependOnID;
            if (targetID >= 0)
            {
                BoTree<int> targetBotree = VirtualCCHelper.DrawTree.Nodes
                    .Where(item => item.Data == targetID).FirstOrDefault();
                if (!targetBotree.ReleationData.Any(item => item.Data == _id))
                {
                    targetBotree.ReleationData.Add(botree);
                }
            }

            VirtualCCHelper.CurrentJoinBarCorner = barGO;
            UpdateStactReleation(_id, barGO, joinBar);
        }
    }

    /// <summary>
    /// Adds a corner-bar group of the without-frame-corner kind. The group is an empty CornerGroup
    /// object at OriPtM3 with SideCorner and HeadCorner children at its origin. The group's head
    /// and side bars each become a mesh object under the matching child.
    /// </summary>
    private void AddJoinBarWOFC(CornerBarParameter frameParameter, int _id)
    {
        GameObject dependObject = VirtualCCHelper.GetCCGameObjectByID(frameParameter.DependOnID);
        Frame frame = VirtualCCHelper.GetCCBaseByID(frameParameter.DependOnID) as Frame;
        CornerBarGroup cornerBarGroup = new CornerBarGroup(frameParameter.P1MM * .001f, frameParameter.P2MM * .001f,
            frameParameter.CornerBarPosition,
            frameParameter.FrameJoinPos, frameParameter.CornerAngle, FrameJoinType.WithOutFrameCorner);

        // As with join bars, the group is recorded in CornerBarTotalList and in the list for its
        // position.
        frame.CornerBarTotalList.Add(cornerBarGroup);
        if (frameParameter.CornerBarPosition == CornerBarPosition.Left)
        {
            frame.CornerBarLeftList.Add(cornerBarGroup);
        }
        else if (frameParameter.CornerBarPosition == CornerBarPosition.Right)
        {
            frame.CornerBarRightList.Add(cornerBarGroup);
        }
        else if (frameParameter.CornerBarPosition == CornerBarPosition.Up)
        {
            frame.CornerBarUpList.Add(cornerBarGroup);
        }

        cornerBarGroup.ParentFrame = frame;

        GameObject groupGO = new GameObject();
        groupGO.name = "CornerGroup";
        groupGO.transform.SetParent(dependObject.transform);
        groupGO.transform.localPosition = cornerBarGroup.OriPtM3;
        // The group object, not a bar object, is the group's AttachObject, so an undo matched on
        // it takes the whole group.
        cornerBarGroup.AttachObject = groupGO;

        GameObject sideCorner = new GameObject();
        sideCorner.name = "SideCorner";
        sideCorner.transform.SetParent(groupGO.transform);
        sideCorner.transform.localPosition = Vector3.zero;

        GameObject headConer = new GameObject();
        headConer.name = "HeadCorner";
        headConer.transform.SetParent(groupGO.transform);
        headConer.transform.localPosition = Vector3.zero;

        // CreateCornorAngleInfo is called after the group object exists and before the bar meshes
        // are built, and receives both the model and the group object.
        CreateCornorAngleInfo(cornerBarGroup, groupGO);
        CornerBar headBar = cornerBarGroup.HeadCornerBar;
        // Either bar may be null and is then skipped, while the group still gets its child objects
        // and its tree node.
        if (headBar != null)
        {
            GameObject barGO = Instantiate(_joinBarPrefab) as GameObject;
            barGO.name = "CornerBar";
            barGO.transform.SetParent(headConer.transform);
            MeshFilter meshBar = barGO.GetComponent<MeshFilter>();
            Mesh barMesh = new Mesh();
            barMesh.vertices = headBar.Vertices;
            barMesh.triangles = headBar.Triangles;
            barMesh.uv = headBar.UVS;
            barMesh.normals = headBar.Normals;
            meshBar.mesh = barMesh;
            // The bar's CenterPtM3 is local to HeadCorner, which sits at the group origin, so in
            // effect it is an offset from OriPtM3.
            barGO.transform.localPosition = headBar.CenterPtM3;
            MeshCollider collider = barGO.GetComponent<MeshCollider>();

            if (collider == null)
            {
                barGO.AddComponent<MeshCollider>();
            }

            SelfManager scriptSelf = barGO.GetComponent<SelfManager>();
            scriptSelf.Vertices4World = headBar.Vertices;
            scriptSelf.ptNumber = headBar.Vertices.Length;
            // OwnGameObject points at the group, so both bars of a group report the same owner.
            scriptSelf.OwnGameObject = groupGO;
            // Each bar keeps its own mesh object as AttachObject, separate from the group's.
            headBar.AttachObject = barGO;
        }

        CornerBar sideBar = cornerBarGroup.SideCornerBar;
        if (sideBar != null)
        {
            // The side bar is built the same way as the head bar but parented under SideCorner.
            GameObject barGO = Instantiate(_joinBarPrefab) as GameObject;
            barGO.name = "CornerBar";
            barGO.transform.SetParent(sideCorner.transform);
            MeshFilter meshBar = barGO.GetComponent<MeshFilter>();
            Mesh barMesh = new Mesh();
            barMesh.vertices = sideBar.Vertices;
            barMesh.triangles = sideBar.Triangles;
            barMesh.uv = sideBar.UVS;
            barMesh.normals = sideBar.Normals;
            meshBar.mesh = barMesh;
            barGO.transform.localPosition = sideBar.CenterPtM3;
            MeshCollider collider = barGO.GetComponent<MeshCollider>();

            if (collider == null)
            {
                barGO.AddComponent<MeshCollider>();
            }

            SelfManager scriptSelf = barGO.GetComponent<SelfManager>();
            scriptSelf.Vertices4World = sideBar.Vertices;
            scriptSelf.ptNumber = sideBar.Vertices.Length;
            scriptSelf.OwnGameObject = groupGO;
            sideBar.AttachObject = barGO;
        }

        // One DrawTree node is made for the whole group, not one per bar.
        BoTree<int> botree = new BoTree<int>();
        botree.Data = _id;
        VirtualCCHelper.DrawTree.AddNode(botree);

        int targetID = frameParameter.DependOnID;
        if (targetID >= 0)
        {
            BoTree<int> targetBotree = VirtualCCHelper.DrawTree.Nodes
                .Where(item => item.Data == targetID).FirstOrDefault();
            if (!targetBotree.ReleationData.Any(item => item.Data == _id))
            {
                targetBotree.ReleationData.Add(botree);
            }
        }

        // Here UpdateStactReleation runs before CurrentJoinBarCorner is set, and the current
        // object is the SideCorner child rather than the group.
        UpdateStactReleation(_id, groupGO, cornerBarGroup);
        VirtualCCHelper.CurrentJoinBarCorner = sideCorner;
    }


    /// <summary>
    /// Matches AddJoinBarWOFC step for step. The only difference is the with-frame-corner join type
    /// passed to CornerBarGroup, so any difference in shape comes from that model.
    /// </summary>
    private void AddJoinBarWFC(CornerBarParameter frameParameter, int _id)
    {
        GameObject dependObject = VirtualCCHelper.GetCCGameObjectByID(frameParameter.DependOnID);
        Frame frame = VirtualCCHelper.GetCCBaseByID(frameParameter.DependOnID) as Frame;
        CornerBarGroup cornerBarGroup = new CornerBarGroup(frameParameter.P1MM * .001f, frameParameter.P2MM * .001f,
            frameParameter.CornerBarPosition,
            frameParameter.FrameJoinPos, frameParameter.CornerAngle, FrameJoinType.WithFrameCorner);

        frame.CornerBarTotalList.Add(cornerBarGroup);
        if (frameParameter.CornerBarPosition == CornerBarPosition.Left)
        {
            frame.CornerBarLeftList.Add(cornerBarGroup);
        }
        else if (frameParameter.CornerBarPosition == CornerBarPosition.Right)
        {
            frame.CornerBarRightList.Add(cornerBarGroup);
        }
        else if (frameParameter.CornerBarPosition == CornerBarPosition.Up)
        {
            frame.CornerBarUpList.Add(cornerBarGroup);
        }

        cornerBarGroup.ParentFrame = frame;
        //先生成一个对象表徵带帽角鐵，在此基础上添加Script
        GameObject groupGO = new GameObject();
        groupGO.name = "CornerGroup";
        groupGO.transform.SetParent(dependObject.transform);
        groupGO.transform.localPosition = cornerBarGroup.OriPtM3;
        cornerBarGroup.AttachObject = groupGO;
        GameObject sideCorner = new GameObject();
        sideCorner.name = "SideCorner";
        sideCorner.transform.SetParent(groupGO.transform);
        sideCorner.transform.localPosition = Vector3.zero;

        GameObject headConer = new GameObject();
        headConer.name = "HeadCorner";
        headConer.transform.SetParent(groupGO.transform);
        headConer.transform.localPosition = Vector3.zero;

        // The angle information is created for the group before either bar mesh exists, as in the
        // without-corner method.
        CreateCornorAngleInfo(cornerBarGroup, groupGO);

        // Only bars that are not null get objects. The head bar goes under HeadCorner and the side
        // bar under SideCorner.
        CornerBar headBar = cornerBarGroup.HeadCornerBar;
        if (headBar != null)
        {
            GameObject barGO = Instantiate(_joinBarPrefab) as GameObject;
            barGO.name = "CornerBar";
            barGO.transform.SetParent(headConer.transform);
            MeshFilter meshBar = barGO.GetComponent<MeshFilter>();
            Mesh barMesh = new Mesh();
            barMesh.vertices = headBar.Vertices;
            barMesh.triangles = headBar.Triangles;
            barMesh.uv = headBar.UVS;
            barMesh.normals = headBar.Normals;
            meshBar.mesh = barMesh;
            barGO.transform.localPosition = headBar.CenterPtM3;
            MeshCollider collider = barGO.GetComponent<MeshCollider>();
            if (collider == null)
            {
                barGO.AddComponent<MeshCollider>();
            }

            SelfManager scriptSelf = barGO.GetComponent<SelfManager>();
            scriptSelf.Vertices4World = headBar.Vertices;
            scriptSelf.ptNumber = headBar.Vertices.Length;
            // Pointing OwnGameObject at groupGO makes SelfManager on either bar refer back to the
            // group.
            scriptSelf.OwnGameObject = groupGO;
            headBar.AttachObject = barGO;
        }

        CornerBar sideBar = cornerBarGroup.SideCornerBar;
        if (sideBar != null)
        {
            GameObject barGO = Instantiate(_joinBarPrefab) as GameObject;
            barGO.name = "CornerBar";
            barGO.transform.SetParent(sideCorner.transform);
            MeshFilter meshBar = barGO.GetComponent<MeshFilter>();
            Mesh barMesh = new Mesh();
            barMesh.vertices = sideBar.Vertices;
            barMesh.triangles = sideBar.Triangles;
            barMesh.uv = sideBar.UVS;
            barMesh.normals = sideBar.Normals;
            meshBar.mesh = barMesh;
            barGO.transform.localPosition = sideBar.CenterPtM3;
            MeshCollider collider = barGO.GetComponent<MeshCollider>();

            if (collider == null)
            {
                barGO.AddComponent<MeshCollider>();
            }

            SelfManager scriptSelf = barGO.GetComponent<SelfManager>();
            scriptSelf.Vertices4World = sideBar.Vertices;
            scriptSelf.ptNumber = sideBar.Vertices.Length;
            scriptSelf.OwnGameObject = groupGO;
            // The side bar's own mesh object is stored as its AttachObject, while the group keeps
            // groupGO.
            sideBar.AttachObject = barGO;
        }

        // The group's node is linked under the frame's node with the same duplicate-id check used
        // for join bars.
        BoTree<int> botree = new BoTree<int>();
        botree.Data = _id;
        VirtualCCHelper.DrawTree.AddNode(botree);
        int targetID = frameParameter.DependOnID;
        if (targetID >= 0)
        {
            BoTree<int> targetBotree = VirtualCCHelper.DrawTree.Nodes
                .Where(item => item.Data == targetID).FirstOrDefault();
            if (!targetBotree.ReleationData.Any(item => item.Data == _id))
            {
                targetBotree.ReleationData.Add(botree);
            }
        }

        UpdateStactReleation(_id, groupGO, cornerBarGroup);
        // The SideCorner child becomes the current join or corner object, set after the relation
        // update.
        VirtualCCHelper.CurrentJoinBarCorner = sideCorner;
    }
}
