/*
 * Builds the scene objects for two kinds of frame, FrameBEW and FrameTR, from a FrameParameter and
 * an integer id. Each Add method builds the frame model, calls CalFrame and creates an empty root
 * GameObject. It then hands the root to UpdateBoTreeAndPos, which records the id in
 * VirtualCCHelper.DrawTree under its parent's node and places the root in the hierarchy. Next, the
 * Add method registers the model in the parent bar's FrameList and instantiates a prefab for each
 * bar, each dimension label and the brick wall under that root, linking each model part to its
 * GameObject through AttachObject. Finally it hides the facing vertical labels on the joined side
 * and passes everything to UpdateStactReleation.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

partial class DesignCanvas : MonoBehaviour
{
    #region private 方法

    /// <summary>
    /// Registers the id in the shared relation tree and places frameObject in the hierarchy. A
    /// DependOnID below zero marks a top-level frame, which goes straight under this canvas. A
    /// non-negative DependOnID needs the parent's tree node and GameObject to exist already,
    /// because the lookup results are used without a null check. SetParent keeps world position, so
    /// the new empty root stays at the world origin wherever it is attached.
    /// </summary>
    void UpdateBoTreeAndPos(FrameParameter frameParameter, int _id, GameObject frameObject)
    {
        // A fresh node is made and added to DrawTree on every call, before any parent handling, so
        // the frame has its own node whether or not it depends on another object.
        var treeSource = new BoTree<int>();
        treeSource.Data = _id;
        VirtualCCHelper.DrawTree.AddNode(treeSource);
        if (frameParameter.DependOnID >= 0)
        {
            //杆件依附于某一个对象新增
            var dependOnNode = frameParameter.DependOnID;
            if (dependOnNode >= 0)
            {
                // Takes the first node whose Data equals the parent id. The Any check skips the
                // link when a child with this id is already listed, so repeating the call for the
                // same pair does not add a second relation.
                var treeRelaData = VirtualCCHelper.DrawTree.Nodes.Where(item => item.Data == dependOnNode).FirstOrDefault();
                //防止重复插入现象
                if (!treeRelaData.ReleationData.Any(item => item.Data == _id))
                    treeRelaData.ReleationData.Add(treeSource);
            }
            //依附于直接父层对象
            if (frameParameter.FrmJoinType == FrameJoinType.WithOutFrameCorner
                || frameParameter.FrmJoinType == FrameJoinType.WithFrameCorner)
            {
                // Corner joins hang the frame under the parent's child named SideCorner.
                // Transform.Find with a plain name searches only direct children, so SideCorner
                // must sit directly under the parent's GameObject.
                var ccbase = VirtualCCHelper.GetCCGameObjectByID(frameParameter.DependOnID);
                var cor = ccbase.transform.Find("SideCorner");
                frameObject.transform.SetParent(cor.transform);
            }
            else if (frameParameter.FrmJoinType == FrameJoinType.SeparationWithJoin
                || frameParameter.FrmJoinType == FrameJoinType.MiddleInFrame
                || frameParameter.FrmJoinType == FrameJoinType.SeparationWithOutJoin)
            {
                // Separation and middle joins attach the frame to the parent's GameObject itself.
                // A join type in neither list leaves frameObject with no parent, at the scene
                // root.
                var ccbase = VirtualCCHelper.GetCCGameObjectByID(frameParameter.DependOnID);
                frameObject.transform.SetParent((ccbase.transform));
            }
        }
        else
        {
            // Frames without a dependency are parented to the canvas object.
            frameObject.transform.SetParent(this.transform);
        }

    }
    /// <summary>
    /// Creates a FrameBEW model with BarJoinType.Straight45 and builds its GameObjects: one per
    /// bar, up to four labels and an optional brick wall. hDownInfoLabel and hUpInfoLabel display
    /// WidthMM, while vRightInfoLabel and vLeftInfoLabel display HeightMM. Any part the model
    /// leaves null gets no object.
    /// </summary>
    void AddFrameBEW(FrameParameter frameParameter, int _id)
    {
        var tempFrame = new FrameBEW(frameParameter, BarJoinType.Straight45);
        // CalFrame runs before anything else because FrameBarList, the info labels and brickWall
        // are all read from the model afterwards.
        tempFrame.CalFrame();
        // The root exists before UpdateBoTreeAndPos so it can be placed in the hierarchy. Its name
        // and the model's AttachObject link are set only after the parent registration.
        GameObject frameObject = new GameObject();

        //更新关系树和物体层级
        UpdateBoTreeAndPos(frameParameter, _id, frameObject);
        //添加依附关系层级  依附于父亲节点
        //依附于直接父层对象
        Frame parentFrame = null;
        // Registering the frame in the parent bar's FrameList mirrors the tree link made above.
        // parentFrame stays null for a top-level frame or for a join type in neither list, and
        // then only the new frame's labels change at the end.
        if (frameParameter.DependOnID >= 0)
        {
            if (frameParameter.FrmJoinType == FrameJoinType.WithOutFrameCorner
                || frameParameter.FrmJoinType == FrameJoinType.WithFrameCorner)
            {
                // Corner join types require DependOnID to name a CornerBarGroup, since the result
                // of the as-cast is dereferenced directly.
                var parentBar = VirtualCCHelper.GetCCBaseByID(frameParameter.DependOnID) as CornerBarGroup;
                parentBar.FrameList.Add(tempFrame);
                parentFrame = parentBar.ParentFrame;
            }
            else if (frameParameter.FrmJoinType == FrameJoinType.SeparationWithJoin
                || frameParameter.FrmJoinType == FrameJoinType.MiddleInFrame
                || frameParameter.FrmJoinType == FrameJoinType.SeparationWithOutJoin)
            {
                // The three other join types require DependOnID to name a JoinBar in the same way.
                var parentBar = VirtualCCHelper.GetCCBaseByID(frameParameter.DependOnID) as JoinBar;
                parentBar.FrameList.Add(tempFrame);
                parentFrame = parentBar.ParentFrame;
            }
        }
        // The root name is fixed, and the model points at its root before any child object is
        // built.
        frameObject.name = "FrameBEW";
        tempFrame.AttachObject = frameObject;
        //mesh信息生成
        #region 生成杆件
        //生成框的时候生成
        if (tempFrame.FrameBarList != null)
        {
            // One prefab instance per bar. The lambda captures frameObject, which each bar's
            // SelfManager stores as OwnGameObject.
            tempFrame.FrameBarList.ForEach(x =>
            {
                GameObject go = Instantiate(_barPrefab) as GameObject;
                go.name = x._barPosition + "-" + GetGuidHashCode();
                MeshFilter meshFilter = go.GetComponent<MeshFilter>();
                Mesh mesh = new Mesh();
                // Vertices are assigned before triangles because Unity rejects a triangle array
                // whose indices reach past the current vertex count.
                mesh.vertices = x.Vertices;
                mesh.triangles = x.Triangles;
                mesh.uv = x.UVS;
                mesh.normals = x.Normals;
                meshFilter.mesh = mesh;
                MeshCollider msh = go.GetComponent<MeshCollider>();
                // A MeshCollider is added only when the prefab does not already have one.
                if (msh == null)
                {
                    go.AddComponent<MeshCollider>();
                }
                // Copies element by element into the bar's existing _vertices4World array, which
                // must be at least as long as Vertices. That same array object is then given to
                // SelfManager, so the model and the component share one buffer.
                for (int i = 0; i < x.Vertices.Length; i++)
                {
                    x._vertices4World[i] = x.Vertices[i];
                }
                // localPosition is set while go has no parent, so here it equals the world
                // position. SetParent below keeps world position, and frameObject itself sits at
                // the world origin, so PosOffset3M ends up as the bar's offset from the root.
                go.transform.localPosition = x.PosOffset3M;
                var selfManager = go.GetComponent<SelfManager>();
                selfManager.OwnGameObject = frameObject;
                selfManager.typeName = x._barPosition.ToString();
                selfManager.Vertices4World = x._vertices4World;
                selfManager.Vertices4 = x.Vertices4;
                selfManager.ptNumber = x.Vertices4World.Length;
                go.transform.SetParent((frameObject.transform));
                // Links the bar model to the instance just made.
                x.AttachObject = go;
            });
        }
        #endregion
        //生成标签
        #region 生成标签
        if (tempFrame.hDownInfoLabel != null)
        {
            // Each label prefab is parented first and then filled by walking its direct children
            // by name. LLine and RLine receive the model's point arrays, and CValue is moved and
            // given text. Children with other names, or without the expected component, are left
            // unchanged.
            GameObject go = Instantiate(_frameHDownInfoLabelPrefab) as GameObject;
            go.name = "FrameHDown" + tempFrame.hDownInfoLabel._infoDir.ToString();
            go.transform.SetParent((frameObject.transform));
            for (int i = 0; i < go.transform.childCount; i++)
            {
                if (go.transform.GetChild(i).name == "LLine")
                {
                    LineRenderer lLine = go.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lLine != null)
                    {
                        lLine.SetPositions(tempFrame.hDownInfoLabel.LLineArray);
                    }
                }
                else if (go.transform.GetChild(i).name == "RLine")
                {
                    LineRenderer lLine = go.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lLine != null)
                    {
                        lLine.SetPositions(tempFrame.hDownInfoLabel.RLineArray);
                    }
                }
                else if (go.transform.GetChild(i).name == "CValue")
                {
                    // transform.position is world space, so CenterPos is used as a world point
                    // regardless of where frameObject sits.
                    go.transform.GetChild(i).transform.position = tempFrame.hDownInfoLabel.CenterPos;
                    TextMesh text = go.transform.GetChild(i).GetComponent<TextMesh>();
                    if (text != null)
                    {
                        VirtualCCHelper.UpdateTextSize(text, tempFrame.hDownInfoLabel._infoType);
                        // Shows the width rounded by RoundMM and formatted with MMAccuracy. Both
                        // horizontal labels display the same WidthMM value.
                        var tempWidth = VirtualCCHelper.RoundMM(tempFrame.WidthMM);
                        text.text = tempWidth.ToString(VirtualCCHelper.MMAccuracy);
                    }
                }
            }
            // The label model keeps its GameObject in AttachObject, as the bars do.
            tempFrame.hDownInfoLabel.AttachObject = go;
        }
        if (tempFrame.hUpInfoLabel != null)
        {
            // Same steps as the label above, using the hUp prefab and line arrays. Only the name
            // prefix differs.
            GameObject go = Instantiate(_frameHUpInfoLabelPrefab) as GameObject;
            go.name = "FrameHUp" + tempFrame.hUpInfoLabel._infoDir.ToString();
            go.transform.SetParent((frameObject.transform));
            for (int i = 0; i < go.transform.childCount; i++)
            {
                if (go.transform.GetChild(i).name == "LLine")
                {
                    LineRenderer lLine = go.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lLine != null)
                    {
                        lLine.SetPositions(tempFrame.hUpInfoLabel.LLineArray);
                    }
                }
                else if (go.transform.GetChild(i).name == "RLine")
                {
                    LineRenderer lLine = go.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lLine != null)
                    {
                        lLine.SetPositions(tempFrame.hUpInfoLabel.RLineArray);
                    }
                }
                else if (go.transform.GetChild(i).name == "CValue")
                {
                    go.transform.GetChild(i).transform.position = tempFrame.hUpInfoLabel.CenterPos;
                    TextMesh text = go.transform.GetChild(i).GetComponent<TextMesh>();
                    if (text != null)
                    {
                        VirtualCCHelper.UpdateTextSize(text, tempFrame.hUpInfoLabel._infoType);
                        var tempWidth = VirtualCCHelper.RoundMM(tempFrame.WidthMM);
                        text.text = tempWidth.ToString(VirtualCCHelper.MMAccuracy);
                    }
                }
            }
            tempFrame.hUpInfoLabel.AttachObject = go;
        }

        if (tempFrame.vRightInfoLabel != null)
        {
            // Vertical labels use TLine and BLine children instead of LLine and RLine, and their
            // CValue text shows HeightMM.
            GameObject go = Instantiate(_frameVRightInfoLabelPrefab) as GameObject;
            go.name = "FrameVRight" + tempFrame.vRightInfoLabel._infoDir.ToString();
            go.transform.SetParent((frameObject.transform));
            for (int i = 0; i < go.transform.childCount; i++)
            {
                if (go.transform.GetChild(i).name == "TLine")
                {
                    LineRenderer lLine = go.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lLine != null)
                    {
                        lLine.SetPositions(tempFrame.vRightInfoLabel.TLineArray);
                    }
                }
                else if (go.transform.GetChild(i).name == "BLine")
                {
                    LineRenderer lLine = go.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lLine != null)
                    {
                        lLine.SetPositions(tempFrame.vRightInfoLabel.BLineArray);
                    }
                }
                else if (go.transform.GetChild(i).name == "CValue")
                {
                    go.transform.GetChild(i).transform.position = tempFrame.vRightInfoLabel.CenterPos;
                    TextMesh text = go.transform.GetChild(i).GetComponent<TextMesh>();
                    if (text != null)
                    {
                        VirtualCCHelper.UpdateTextSize(text, tempFrame.vRightInfoLabel._infoType);
                        var tempHeight = VirtualCCHelper.RoundMM(tempFrame.HeightMM);
                        text.text = tempHeight.ToString(VirtualCCHelper.MMAccuracy);
                    }
                }
            }
            tempFrame.vRightInfoLabel.AttachObject = go;
        }

        if (tempFrame.vLeftInfoLabel != null)
        {
            // Same as the right label, filled from the left label's arrays.
            var go = Instantiate(_frameVLeftInfoLabelPrefab) as GameObject;
            go.name = "FrameVLeft" + tempFrame.vLeftInfoLabel._infoDir.ToString();
            go.transform.SetParent((frameObject.transform));
            for (int i = 0; i < go.transform.childCount; i++)
            {
                if (go.transform.GetChild(i).name == "TLine")
                {
                    LineRenderer lLine = go.transform.GetChild(i).GetComponent<LineRenderer>();
                    if(lLine != null)
                    {
                        lLine.SetPositions(tempFrame.vLeftInfoLabel.TLineArray);
                    }                    
                }
                else if (go.transform.GetChild(i).name == "BLine")
                {
                    LineRenderer lLine = go.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lLine != null)
                    {
                        lLine.SetPositions(tempFrame.vLeftInfoLabel.BLineArray);
                    }
                }
                else if (go.transform.GetChild(i).name == "CValue")
                {
                    go.transform.GetChild(i).transform.position = tempFrame.vLeftInfoLabel.CenterPos;
                    TextMesh text = go.transform.GetChild(i).GetComponent<TextMesh>();
                    if (text != null)
                    {
                        VirtualCCHelper.UpdateTextSize(text, tempFrame.vLeftInfoLabel._infoType);
                        var tempHeight = VirtualCCHelper.RoundMM(tempFrame.HeightMM);
                        text.text = tempHeight.ToString(VirtualCCHelper.MMAccuracy);
                    }
                }
            }
            tempFrame.vLeftInfoLabel.AttachObject = go;
        }
        #endregion
        #region 生成墙面
        if (tempFrame.brickWall != null)
        {
            // The wall receives vertices, triangles and uv but no normals. Unlike the bars, no
            // MeshCollider is added.
            GameObject go = Instantiate(_brickWallPrefab) as GameObject;
            go.name = "BrickWall";
            // The wall is parented before its position is set, so the zero localPosition below
            // puts it exactly at frameObject's origin instead of keeping a world position.
            go.transform.SetParent((frameObject.transform));
            MeshFilter meshFilter = go.GetComponent<MeshFilter>();
            Mesh mesh = new Mesh();
            mesh.vertices = tempFrame.brickWall.Vertices;
            mesh.triangles = tempFrame.brickWall.Triangles;
            mesh.uv = tempFrame.brickWall.UVS;
            meshFilter.mesh = mesh;

            // Same element-wise copy as for the bars: the model's _vertices4World array is filled
            // and then shared with SelfManager.
            for (int i = 0; i < tempFrame.brickWall.Vertices.Length; i++)
            {
                tempFrame.brickWall._vertices4World[i] = tempFrame.brickWall.Vertices[i];
            }

            //防止生成z-fighting
            go.transform.localPosition = Vector3.zero;
            var selManager = go.GetComponent<SelfManager>();
            selManager.Vertices4World = tempFrame.brickWall._vertices4World;
            selManager.Vertices4 = tempFrame.brickWall.Vertices4;
            selManager.ptNumber = tempFrame.brickWall.Vertices4World.Length;
            selManager.OwnGameObject = frameObject;
            tempFrame.brickWall.AttachObject = go;
        }
        #endregion

        //使用框架定位
        if (frameParameter.FrmJoinPos == FrameJoinPos.Left)
        {
            //右侧不显示
            tempFrame.vRightShow = false;
            // Joining on the Left turns off the new frame's right vertical label and, when a
            // parent frame was found, the parent's left one. UpdateInfo is called after each flag
            // change. Any FrmJoinPos other than Left or Right leaves every label flag as the model
            // set it.
            tempFrame.UpdateInfo();
            if (parentFrame != null)
            {
                parentFrame.vLeftShow = false;
                parentFrame.UpdateInfo();
            }
            
        }
        else if (frameParameter.FrmJoinPos == FrameJoinPos.Right)
        {
            //左侧不显示
            tempFrame.vLeftShow = false;
            // Right mirrors the Left case: the new frame drops its left label and the parent drops
            // its right one.
            tempFrame.UpdateInfo();
            if (parentFrame != null)
            {
                parentFrame.vRightShow = false;
                parentFrame.UpdateInfo(); ;
            }
            
        }
        // Called last, once the tree link, the hierarchy, every AttachObject link and the label
        // flags are all in place.
        UpdateStactReleation(_id, frameObject, tempFrame);
    }

    /// <summary>
    /// Builds a FrameTR the same way AddFrameBEW builds its frame, but with three labels:
    /// hDownInfoLabel (WidthMM), vRightInfoLabel (HeightMM) and vTopHeightInfoLabel
    /// (TriagnelHeightMM). The hDown and vRight label objects are named "Frame" plus the direction,
    /// without the HDown or VRight part that AddFrameBEW uses.
    /// </summary>
    void AddFrameTR(FrameParameter frameParameter, int _id)
    {
        var tempFrame = new FrameTR(frameParameter, BarJoinType.Straight45);
        tempFrame.CalFrame();
        GameObject frameObject = new GameObject();

        //更新关系树和物体层级
        UpdateBoTreeAndPos(frameParameter, _id, frameObject);

        Frame parentFrame = null;
        // Parent registration follows the same join-type rules as in AddFrameBEW, and parentFrame
        // stays null when no rule matches.
        if (frameParameter.DependOnID >= 0)
        {
            if (frameParameter.FrmJoinType == FrameJoinType.WithOutFrameCorner
                || frameParameter.FrmJoinType == FrameJoinType.WithFrameCorner)
            {
                var parentBar = VirtualCCHelper.GetCCBaseByID(frameParameter.DependOnID) as CornerBarGroup;
                parentBar.FrameList.Add(tempFrame);
                parentFrame = parentBar.ParentFrame;
            }
            else if (frameParameter.FrmJoinType == FrameJoinType.SeparationWithJoin
                || frameParameter.FrmJoinType == FrameJoinType.MiddleInFrame
                || frameParameter.FrmJoinType == FrameJoinType.SeparationWithOutJoin)
            {
                var parentBar = VirtualCCHelper.GetCCBaseByID(frameParameter.DependOnID) as JoinBar;
                parentBar.FrameList.Add(tempFrame);
                parentFrame = parentBar.ParentFrame;
            }

        }
        frameObject.name = "FrameTR";
        tempFrame.AttachObject = frameObject;
        //mesh信息生成
        #region 生成杆件

        if (tempFrame.FrameBarList != null)
        {
            // Bars are built exactly as in AddFrameBEW. Vertices are set before triangles, a
            // collider is added only if missing, _vertices4World is filled and shared with
            // SelfManager, and placement is set before parenting.
            tempFrame.FrameBarList.ForEach(x =>
            {
                GameObject go = Instantiate(_barPrefab) as GameObject;
                go.name = x._barPosition + "-" + GetGuidHashCode();
                MeshFilter meshFilter = go.GetComponent<MeshFilter>();
                Mesh mesh = new Mesh();
                mesh.vertices = x.Vertices;
                mesh.triangles = x.Triangles;
                mesh.uv = x.UVS;
                mesh.normals = x.Normals;
                meshFilter.mesh = mesh;
                MeshCollider msh = go.GetComponent<MeshCollider>();
                if (msh == null)
                {
                    go.AddComponent<MeshCollider>();
                }
                for (int i = 0; i < x.Vertices.Length; i++)
                {
                    x._vertices4World[i] = x.Vertices[i];
                }
                go.transform.localPosition = x.PosOffset3M;
                var selfManager = go.GetComponent<SelfManager>();
                selfManager.OwnGameObject = frameObject;
                selfManager.typeName = x._barPosition.ToString();
                selfManager.Vertices4World = x._vertices4World;
                selfManager.Vertices4 = x.Vertices4;
                selfManager.ptNumber = x.Vertices4World.Length;
                go.transform.SetParent((frameObject.transform));
                x.AttachObject = go;
            });
        }       
        #endregion
        #region 添加标签
        // Horizontal label with LLine, RLine and CValue children, showing the rounded WidthMM.
        if (tempFrame.hDownInfoLabel != null)
        {
            GameObject go = Instantiate(_frameHDownInfoLabelPrefab) as GameObject;
            go.name = "Frame" + tempFrame.hDownInfoLabel._infoDir.ToString();
            go.transform.SetParent((frameObject.transform));
            for (int i = 0; i < go.transform.childCount; i++)
            {
                if (go.transform.GetChild(i).name == "LLine")
                {
                    LineRenderer lLine = go.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lLine != null)
                    {
                        lLine.SetPositions(tempFrame.hDownInfoLabel.LLineArray);
                    }
                }
                else if (go.transform.GetChild(i).name == "RLine")
                {
                    LineRenderer lLine = go.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lLine != null)
                    {
                        lLine.SetPositions(tempFrame.hDownInfoLabel.RLineArray);
                    }
                }
                else if (go.transform.GetChild(i).name == "CValue")
                {
                    go.transform.GetChild(i).transform.position = tempFrame.hDownInfoLabel.CenterPos;
                    TextMesh text = go.transform.GetChild(i).GetComponent<TextMesh>();
                    if (text != null)
                    {
                        VirtualCCHelper.UpdateTextSize(text, tempFrame.hDownInfoLabel._infoType);
                        var tempWidth = VirtualCCHelper.RoundMM(tempFrame.WidthMM);
                        text.text = tempWidth.ToString(VirtualCCHelper.MMAccuracy);
                    }
                }
            }
            tempFrame.hDownInfoLabel.AttachObject = go;
        }

        // Vertical label with TLine, BLine and CValue children, showing the rounded HeightMM.
        if (tempFrame.vRightInfoLabel != null)
        {
            GameObject go = Instantiate(_frameVRightInfoLabelPrefab) as GameObject;
            go.name = "Frame" + tempFrame.vRightInfoLabel._infoDir.ToString();
            go.transform.SetParent((frameObject.transform));
            for (int i = 0; i < go.transform.childCount; i++)
            {
                if (go.transform.GetChild(i).name == "TLine")
                {
                    LineRenderer lLine = go.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lLine != null)
                    {
                        lLine.SetPositions(tempFrame.vRightInfoLabel.TLineArray);
                    }
                }
                else if (go.transform.GetChild(i).name == "BLine")
                {
                    LineRenderer lLine = go.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lLine != null)
                    {
                        lLine.SetPositions(tempFrame.vRightInfoLabel.BLineArray);
                    }
                }
                else if (go.transform.GetChild(i).name == "CValue")
                {
                    go.transform.GetChild(i).transform.position = tempFrame.vRightInfoLabel.CenterPos;
                    TextMesh text = go.transform.GetChild(i).GetComponent<TextMesh>();
                    if (text != null)
                    {
                        VirtualCCHelper.UpdateTextSize(text, tempFrame.vRightInfoLabel._infoType);
                        var tempHeight = VirtualCCHelper.RoundMM(tempFrame.HeightMM);
                        text.text = tempHeight.ToString(VirtualCCHelper.MMAccuracy);
                    }
                }
            }
            tempFrame.vRightInfoLabel.AttachObject = go;
        }

        // The top height label uses the vertical TLine, BLine and CValue layout. Its text comes
        // from TriagnelHeightMM instead of HeightMM, and its name has no direction suffix.
        if (tempFrame.vTopHeightInfoLabel != null)
        {
            GameObject go = Instantiate(_frameTopHeightInfoLabelPrefab) as GameObject;
            go.name = "FrameTopHeightInfoLabel";
            go.transform.SetParent((frameObject.transform));
            for (int i = 0; i < go.transform.childCount; i++)
            {
                if (go.transform.GetChild(i).name == "TLine")
                {
                    LineRenderer lLine = go.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lLine != null)
                    {
                        lLine.SetPositions(tempFrame.vTopHeightInfoLabel.TLineArray);
                    }
                    
                }
                else if (go.transform.GetChild(i).name == "BLine")
                {
                    LineRenderer lLine = go.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lLine != null)
                    {
                        lLine.SetPositions(tempFrame.vTopHeightInfoLabel.BLineArray);
                    }
                    
                }
                else if (go.transform.GetChild(i).name == "CValue")
                {
                    go.transform.GetChild(i).transform.position = tempFrame.vTopHeightInfoLabel.CenterPos;
                    TextMesh text = go.transform.GetChild(i).GetComponent<TextMesh>();
                    if (text != null)
                    {
                        VirtualCCHelper.UpdateTextSize(text, tempFrame.vTopHeightInfoLabel._infoType);
                        var tempHeight = VirtualCCHelper.RoundMM(tempFrame.TriagnelHeightMM);
                        text.text = tempHeight.ToString(VirtualCCHelper.MMAccuracy);
                    }
                }
            }
            tempFrame.vTopHeightInfoLabel.AttachObject = go;
        }

        #endregion

        #region 生成墙面
        if (tempFrame.brickWall != null)
        {
            // Wall handling matches AddFrameBEW: the wall is parented first, then given a zero
            // localPosition, with no normals and no collider.
            GameObject go = Instantiate(_brickWallPrefab) as GameObject;
            go.name = "BrickWall";
            go.transform.SetParent((frameObject.transform));
            MeshFilter meshFilter = go.GetComponent<MeshFilter>();
            Mesh mesh = new Mesh();
            mesh.vertices = tempFrame.brickWall.Vertices;
            mesh.triangles = tempFrame.brickWall.Triangles;
            mesh.uv = tempFrame.brickWall.UVS;
            meshFilter.mesh = mesh;

            for (int i = 0; i < tempFrame.brickWall.Vertices.Length; i++)
            {
                tempFrame.brickWall._vertices4World[i] = tempFrame.brickWall.Vertices[i];
            }

            //防止生成z-fighting
            go.transform.localPosition = Vector3.zero;
            var selManager = go.GetComponent<SelfManager>();
            selManager.Vertices4World = tempFrame.brickWall._vertices4World;
            selManager.Vertices4 = tempFrame.brickWall.Vertices4;
            selManager.ptNumber = tempFrame.brickWall.Vertices4World.Length;
            selManager.OwnGameObject = frameObject;

            tempFrame.brickWall.AttachObject = go;
        }
        #endregion

        //使用框架定位
        if (frameParameter.FrmJoinPos == FrameJoinPos.Left)
        {
            //右侧不显示
            tempFrame.vRightShow = false;
            // Same side-hiding rules as in AddFrameBEW. parentFrame is typed as Frame, so the
            // parent's flag is changed whatever kind of frame it is.
            tempFrame.UpdateInfo();
            if (parentFrame != null)
            {
                parentFrame.vLeftShow = false;
                parentFrame.UpdateInfo();
            }
        }
        else if (frameParameter.FrmJoinPos == FrameJoinPos.Right)
        {
            //左侧不显示
            tempFrame.vLeftShow = false;
            tempFrame.UpdateInfo();
            if (parentFrame != null)
            {
                parentFrame.vRightShow = false;
                parentFrame.UpdateInfo();
            }
        }
        // Final step, run after all objects and flags are set, as in AddFrameBEW.
        UpdateStactReleation(_id, frameObject, tempFrame);
    }
    #endregion


}
