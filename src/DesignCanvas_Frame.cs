/*
 * Builds the Unity scene objects for two kinds of frame model, FrameSA and FrameCA, from a
 * FrameParameter. Each method first computes the model's geometry and creates an empty root
 * GameObject. If the parameter names a parent, it then registers the frame with a corner bar group
 * or join bar. Next it instantiates a prefab for each computed part (bars, an arc bar, dimension
 * labels, a brick wall) under the root, copies mesh data and fills each part's SelfManager, and
 * stores every created object back on the model's AttachObject. Finally it hides the vertical
 * labels on the joined sides according to FrmJoinPos and ends with UpdateStactReleation. Both
 * methods follow the same order of steps; the CA variant has no arc bar, treats its Top bar
 * specially and adds a top height label.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Interface;
using UnityEngine;

//把属于构件部件相关的操作，都放到本脚本
partial class DesignCanvas : MonoBehaviour
{
    /// <summary>
    /// Creates a FrameSA from frameParameter and builds its visual hierarchy; _id is only passed
    /// through to UpdateBoTreeAndPos and UpdateStactReleation.
    /// </summary>
    void AddFrameSA(FrameParameter frameParameter, int _id)
    {
        // The bar join type is fixed to Straight45 here, whatever frameParameter holds, and
        // CalFrame runs before any part list or label is read from the model below.
        FrameSA _frameSA = new FrameSA(frameParameter, BarJoinType.Straight45);
        _frameSA.CalFrame();

        // Every part created below is parented to this root, and each part's
        // SelfManager.OwnGameObject points back to it.
        GameObject frameObject = new GameObject();
        UpdateBoTreeAndPos(frameParameter, _id, frameObject);

        
        Frame _belongToFrame = null;
        // A negative DependOnID means the frame depends on nothing, so _belongToFrame stays null
        // and only the new frame is touched by the FrmJoinPos step at the end.
        if (frameParameter.DependOnID >= 0)
        {
            // Join types that are in neither list leave the frame unregistered and _belongToFrame
            // null even when DependOnID is set.
            if(frameParameter.FrmJoinType == FrameJoinType.WithOutFrameCorner || frameParameter.FrmJoinType == FrameJoinType.WithFrameCorner)
            {                
                // The id must resolve to a CornerBarGroup: the as-cast yields null for any other
                // type, and the Add on the next line would then throw a NullReferenceException.
                CornerBarGroup _cornerBarGroup = VirtualCCHelper.GetCCBaseByID(frameParameter.DependOnID) as CornerBarGroup;
                                
                // The new frame is appended to the group's FrameList, and its parent frame becomes
                // the group's ParentFrame, which the label visibility step uses later.
                _cornerBarGroup.FrameList.Add(_frameSA);
                _belongToFrame = _cornerBarGroup.ParentFrame;
            }
            else if (frameParameter.FrmJoinType == FrameJoinType.SeparationWithJoin || frameParameter.FrmJoinType == FrameJoinType.MiddleInFrame || frameParameter.FrmJoinType == FrameJoinType.SeparationWithOutJoin)
            {
                // Same precondition as the corner group case, but the id must resolve to a
                // JoinBar; the frame is added to that bar's FrameList and inherits its
                // ParentFrame.
                JoinBar _joinBar = VirtualCCHelper.GetCCBaseByID(frameParameter.DependOnID) as JoinBar;
                _joinBar.FrameList.Add(_frameSA);
                _belongToFrame = _joinBar.ParentFrame;
            }
        }

        frameObject.name = "FrameSA";
        // This links the model to its root object, so later code can reach the scene object from
        // the model.
        _frameSA.AttachObject = frameObject;

        //----------- 弧形条 墙体内边 - 钢框内边 ---------
        if (_frameSA.ArcBar != null)
        {
            // The arc bar is built from the shared bar prefab, which is expected to carry
            // MeshFilter and SelfManager components, since both are fetched below without null
            // checks.
            GameObject archBarObject = Instantiate(_barPrefab) as GameObject;
            archBarObject.name = _frameSA.ArcBar._barPosition.ToString() + "ArcBar";

            MeshFilter mesh = archBarObject.GetComponent<MeshFilter>();
            Mesh m_mesh = new Mesh();
            // Vertices are set before triangles because Unity checks triangle indices against the
            // current vertex count when the triangles are assigned.
            m_mesh.vertices = _frameSA.ArcBar.Vertices;
            m_mesh.triangles = _frameSA.ArcBar.Triangles;
            m_mesh.uv = _frameSA.ArcBar.UVS;
            m_mesh.normals = _frameSA.ArcBar.Normals;
            mesh.mesh = m_mesh;

            // The mesh is assigned before a collider is added, so a newly added MeshCollider can
            // take the filter's mesh; a collider already on the prefab is left as it is.
            var mc = archBarObject.GetComponent<MeshCollider>();
            if (mc == null)
            {
                archBarObject.AddComponent<MeshCollider>();
            }

            //---- 世界坐标 ----
            for (int i = 0; i < _frameSA.ArcBar.Vertices.Length; i++)
            {
                // Values are copied element by element into the existing _vertices4World array
                // rather than replacing it, so that array must be at least as long as Vertices or
                // an IndexOutOfRangeException is thrown.
                _frameSA.ArcBar._vertices4World[i] = _frameSA.ArcBar.Vertices[i];
            }

            //---- 位置调整 ----
            archBarObject.transform.localPosition = _frameSA.ArcBar.PosOffset3M;

            //---- 自身信息 ----
            SelfManager _selfManager = archBarObject.GetComponent<SelfManager>();
            // The arc bar gives SelfManager its LineVertices array for both Vertices4World and
            // Vertices4, so both fields share one array, and ptNumber is that array's length.
            _selfManager.OwnGameObject = frameObject;
            _selfManager.typeName = _frameSA.ArcBar.TypeName;
            _selfManager.Vertices4World = _frameSA.ArcBar.LineVertices;
            _selfManager.Vertices4 = _frameSA.ArcBar.LineVertices;
            _selfManager.ptNumber = _frameSA.ArcBar.LineVertices.Length;
            // The bar was positioned while it had no parent, and SetParent keeps world position by
            // default, so PosOffset3M ends up as the world position; for example, with an
            // unrotated, unscaled root at (1,0,0) and an offset of (0,2,0), the local position
            // after parenting is (-1,2,0).
            archBarObject.transform.SetParent(frameObject.transform);

            _frameSA.ArcBar.AttachObject = archBarObject;
        }

        //----------- 钢框 -----------
        if (_frameSA.FrameBarList != null)
        {
            // Each computed bar gets its own prefab instance, mesh, optional collider and
            // SelfManager data, following the same steps as the arc bar.
            _frameSA.FrameBarList.ForEach(x => {                
                GameObject barObject = Instantiate(_barPrefab) as GameObject;
                // The name is just the bar position, so two bars with the same position share a
                // name here; the CA variant appends a hash to tell them apart.
                barObject.name = x._barPosition.ToString();
                
                MeshFilter mesh = barObject.GetComponent<MeshFilter>();
                Mesh m_mesh = new Mesh();
                m_mesh.vertices = x.Vertices;
                m_mesh.triangles = x.Triangles;
                m_mesh.uv = x.UVS;
                m_mesh.normals = x.Normals;
                mesh.mesh = m_mesh;

                var mc = barObject.GetComponent<MeshCollider>();
                if (mc == null)
                {
                    barObject.AddComponent<MeshCollider>();
                }

                //---- 世界坐标 ----
                for (int i = 0; i < x.Vertices.Length; i++)
                {
                    // As with the arc bar, the existing world vertex array is filled in place and
                    // must be at least Vertices.Length long.
                    x._vertices4World[i] = x.Vertices[i];
                }

                //---- 位置调整 ----
                barObject.transform.localPosition = x.PosOffset3M;

                //---- 自身信息 ----
                SelfManager _selfManager = barObject.GetComponent<SelfManager>();
                // Unlike the arc bar, straight bars pass the world vertex array and Vertices4
                // separately, and use the bar position as the type name.
                _selfManager.OwnGameObject = frameObject;                
                _selfManager.typeName = x._barPosition.ToString();
                _selfManager.Vertices4World = x._vertices4World;
                _selfManager.Vertices4 = x.Vertices4;
                _selfManager.ptNumber = x.Vertices4World.Length;

                //上框，下框，左右框等信息
                barObject.transform.SetParent(frameObject.transform);

                // This stores the bar's scene object on its model, as for the arc bar and the
                // frame itself.
                x.AttachObject = barObject;
            });
        }

        //----------- 下框信息 -----------
        if (_frameSA.hDownInfoLabel != null)
        {
            // The label prefab is filled by child name: LLine and RLine receive the label's line
            // point arrays, and CValue receives the position and the text; children with other
            // names are ignored, and a missing child leaves that part unset.
            GameObject hDownInfoObject = Instantiate(_frameHDownInfoLabelPrefab) as GameObject;
            hDownInfoObject.name = "Frame" + _frameSA.hDownInfoLabel._infoDir.ToString();

            hDownInfoObject.transform.SetParent(frameObject.transform);
            // The label is parented before its children are edited; the CValue position below is
            // written in world space, so the parent does not shift it.
            for (int i = 0; i < hDownInfoObject.transform.childCount; i++)
            {
                if (hDownInfoObject.transform.GetChild(i).name == "LLine")
                {
                    LineRenderer lineRenderer = hDownInfoObject.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lineRenderer != null)
                    {
                        lineRenderer.SetPositions(_frameSA.hDownInfoLabel.LLineArray);
                    }
                }
                else if (hDownInfoObject.transform.GetChild(i).name == "RLine")
                {
                    LineRenderer lineRenderer = hDownInfoObject.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lineRenderer != null)
                    {
                        lineRenderer.SetPositions(_frameSA.hDownInfoLabel.RLineArray);
                    }
                }
                else if (hDownInfoObject.transform.GetChild(i).name == "CValue")
                {
                    // CValue is placed in world space at CenterPos before its text is set.
                    hDownInfoObject.transform.GetChild(i).transform.position = _frameSA.hDownInfoLabel.CenterPos;
                    TextMesh textMesh = hDownInfoObject.transform.GetChild(i).GetComponent<TextMesh>();
                    if (textMesh != null)
                    {
                        VirtualCCHelper.UpdateTextSize(textMesh, _frameSA.hDownInfoLabel._infoType);

                        // The frame width is rounded by RoundMM and then formatted with
                        // MMAccuracy, so the text shows the rounded value rather than the raw
                        // WidthMM.
                        float roundWidthMM = VirtualCCHelper.RoundMM(_frameSA.WidthMM);
                        textMesh.text = roundWidthMM.ToString(VirtualCCHelper.MMAccuracy);
                    }
                }
            }
            // This stores the width label's scene object on its model.
            _frameSA.hDownInfoLabel.AttachObject = hDownInfoObject;
        }

        //----------- 右框信息 -----------
        if (_frameSA.vRightInfoLabel != null)
        {
            // The vertical label follows the same child name scheme, with TLine and BLine in place
            // of LLine and RLine, and it shows HeightMM instead of the width.
            GameObject vRightInfoObject = Instantiate(_frameVRightInfoLabelPrefab) as GameObject;
            vRightInfoObject.name = "Frame" + _frameSA.vRightInfoLabel._infoDir.ToString();

            vRightInfoObject.transform.SetParent(frameObject.transform);
            for (int i = 0; i < vRightInfoObject.transform.childCount; i++)
            {
                if (vRightInfoObject.transform.GetChild(i).name == "TLine")
                {
                    LineRenderer lineRenderer = vRightInfoObject.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lineRenderer != null)
                    {
                        lineRenderer.SetPositions(_frameSA.vRightInfoLabel.TLineArray);
                    }
                }
                else if (vRightInfoObject.transform.GetChild(i).name == "BLine")
                {
                    LineRenderer lineRenderer = vRightInfoObject.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lineRenderer != null)
                    {
                        lineRenderer.SetPositions(_frameSA.vRightInfoLabel.BLineArray);
                    }
                }
                else if (vRightInfoObject.transform.GetChild(i).name == "CValue")
                {
                    vRightInfoObject.transform.GetChild(i).transform.position = _frameSA.vRightInfoLabel.CenterPos;
                    TextMesh textMesh = vRightInfoObject.transform.GetChild(i).GetComponent<TextMesh>();
                    if (textMesh != null)
                    {
                        VirtualCCHelper.UpdateTextSize(textMesh, _frameSA.vRightInfoLabel._infoType);

                        float roundHeightMM = VirtualCCHelper.RoundMM(_frameSA.HeightMM);
                        textMesh.text = roundHeightMM.ToString(VirtualCCHelper.MMAccuracy);
                    }
                }
            }
            // This stores the height label's scene object on its model.
            _frameSA.vRightInfoLabel.AttachObject = vRightInfoObject;
        }

        //----------- 砖墙矩形 -----------
        if (_frameSA.brickWall != null)
        {
            // The brick wall uses its own prefab and, unlike the bars, gets no normals, no
            // MeshCollider and no typeName.
            GameObject brickWallBarObject = Instantiate(_brickWallPrefab) as GameObject;
            brickWallBarObject.name = "BrickWall";

            // Here the object is parented first and its local position is then zeroed, so the wall
            // sits at the root's origin, and its vertices alone give its placement.
            brickWallBarObject.transform.SetParent(frameObject.transform);

            MeshFilter mesh = brickWallBarObject.GetComponent<MeshFilter>();
            Mesh m_mesh = new Mesh();
            m_mesh.vertices = _frameSA.brickWall.Vertices;
            m_mesh.triangles = _frameSA.brickWall.Triangles;
            m_mesh.uv = _frameSA.brickWall.UVS;
            mesh.mesh = m_mesh;

            //---- 世界坐标 ----
            for (int i = 0; i < _frameSA.brickWall.Vertices.Length; i++)
            {
                // The brick wall's world vertex array is filled in place, so it must be at least
                // as long as Vertices.
                _frameSA.brickWall._vertices4World[i] = _frameSA.brickWall.Vertices[i];
            }

            //---- 位置调整 ----
            brickWallBarObject.transform.localPosition = new Vector3(0, 0, 0);

            SelfManager _selfManager = brickWallBarObject.GetComponent<SelfManager>();
            _selfManager.Vertices4World = _frameSA.brickWall._vertices4World;
            _selfManager.Vertices4 = _frameSA.brickWall.Vertices4;
            _selfManager.ptNumber = _frameSA.brickWall.Vertices4World.Length;
            _selfManager.OwnGameObject = frameObject;

            _frameSA.brickWall.AttachObject = brickWallBarObject;
        }

        // For a Left join, the new frame clears vRightShow and the parent clears vLeftShow; for a
        // Right join, the flags are mirrored, and each frame's UpdateInfo runs after its flag is
        // changed. Any other FrmJoinPos leaves both frames' flags untouched.
        if (frameParameter.FrmJoinPos == FrameJoinPos.Left)
        {
            _frameSA.vRightShow = false;
            _frameSA.UpdateInfo();
            // The parent is null when DependOnID is negative or the join type matched neither
            // branch, and then only the new frame is updated.
            if (_belongToFrame != null)
            {
                _belongToFrame.vLeftShow = false;
                _belongToFrame.UpdateInfo();
            }
        }
        else if (frameParameter.FrmJoinPos == FrameJoinPos.Right)
        {
            _frameSA.vLeftShow = false;
            _frameSA.UpdateInfo();
            if (_belongToFrame != null)
            {
                _belongToFrame.vRightShow = false;
                _belongToFrame.UpdateInfo();
            }
        }
        
        // This runs last, after the whole hierarchy and every AttachObject link have been set up.
        UpdateStactReleation(_id, frameObject, _frameSA);
    }

    /// <summary>
    /// Builds a FrameCA the same way as AddFrameSA, but with no arc bar, a special case for the Top
    /// bar, and an extra top height label.
    /// </summary>
    void AddFrameCA(FrameParameter frameParameter, int _id)
    {
        // As in AddFrameSA, the join type is fixed to Straight45 and CalFrame runs before any part
        // is read.
        FrameCA _frameCA = new FrameCA(frameParameter, BarJoinType.Straight45);
        _frameCA.CalFrame();

        GameObject frameObject = new GameObject();
        UpdateBoTreeAndPos(frameParameter, _id, frameObject);

        //----- 嵌入 -----
        Frame _belongToFrame = null;
        if (frameParameter.DependOnID >= 0)
        {
            if (frameParameter.FrmJoinType == FrameJoinType.WithOutFrameCorner || frameParameter.FrmJoinType == FrameJoinType.WithFrameCorner)
            {
                // The id must resolve to a CornerBarGroup, or the null from the as-cast makes the
                // Add throw a NullReferenceException.
                CornerBarGroup _cornerBarGroup = VirtualCCHelper.GetCCBaseByID(frameParameter.DependOnID) as CornerBarGroup;
                _cornerBarGroup.FrameList.Add(_frameCA);
                _belongToFrame = _cornerBarGroup.ParentFrame;
            }
            else if (frameParameter.FrmJoinType == FrameJoinType.SeparationWithJoin || frameParameter.FrmJoinType == FrameJoinType.MiddleInFrame || frameParameter.FrmJoinType == FrameJoinType.SeparationWithOutJoin)
            {
                // The id must resolve to a JoinBar; the frame joins its FrameList and takes its
                // ParentFrame.
                JoinBar _joinBar = VirtualCCHelper.GetCCBaseByID(frameParameter.DependOnID) as JoinBar;
                _joinBar.FrameList.Add(_frameCA);
                _belongToFrame = _joinBar.ParentFrame;
            }
        }
        
        frameObject.name = "FrameCA";
        _frameCA.AttachObject = frameObject;

        //----------- 钢框 -----------
        if (_frameCA.FrameBarList != null)
        {
            _frameCA.FrameBarList.ForEach(x => {
                GameObject barObject = Instantiate(_barPrefab) as GameObject;
                // GetGuidHashCode is appended to the bar position, so bars that share a position
                // still get different object names.
                barObject.name = x._barPosition.ToString() + "-" + GetGuidHashCode();

                MeshFilter mesh = barObject.GetComponent<MeshFilter>();
                Mesh m_mesh = new Mesh();
                m_mesh.vertices = x.Vertices;
                m_mesh.triangles = x.Triangles;
                m_mesh.uv = x.UVS;
                m_mesh.normals = x.Normals;
                mesh.mesh = m_mesh;

                var mc = barObject.GetComponent<MeshCollider>();
                if (mc == null)
                {
                    barObject.AddComponent<MeshCollider>();
                }

                //---- 世界坐标 ----
                for (int i = 0; i < x.Vertices.Length; i++)
                {
                    // The world vertex array is filled in place and must be at least
                    // Vertices.Length long.
                    x._vertices4World[i] = x.Vertices[i];
                }

                //---- 位置调整 ----
                barObject.transform.localPosition = x.PosOffset3M;

                //---- 自身信息 ----
                SelfManager _selfManager = barObject.GetComponent<SelfManager>();
                _selfManager.OwnGameObject = frameObject;
                // The Top bar reports its TypeName and LineVertices, like the SA arc bar, with one
                // array for both vertex fields; all other bars use the bar position name and
                // separate world and Vertices4 arrays.
                if (x._barPosition == BarPosition.Top)
                {
                    _selfManager.typeName = x.TypeName;
                    _selfManager.Vertices4World = x.LineVertices;
                    _selfManager.Vertices4 = x.LineVertices;
                    _selfManager.ptNumber = x.LineVertices.Length;
                }
                else
                {
                    _selfManager.typeName = x._barPosition.ToString();
                    _selfManager.Vertices4World = x._vertices4World;
                    _selfManager.Vertices4 = x.Vertices4;
                    _selfManager.ptNumber = x.Vertices4World.Length;
                }

                //上框，下框，左右框等信息
                barObject.transform.SetParent(frameObject.transform);

                // This stores each bar's scene object on its model.
                x.AttachObject = barObject;
            });
        }

        //----------- 下框信息 -----------
        if (_frameCA.hDownInfoLabel != null)
        {
            // The width label is built exactly as in AddFrameSA and shows the rounded WidthMM.
            GameObject hDownInfoObject = Instantiate(_frameHDownInfoLabelPrefab) as GameObject;
            hDownInfoObject.name = "Frame" + _frameCA.hDownInfoLabel._infoDir.ToString();

            hDownInfoObject.transform.SetParent(frameObject.transform);
            for (int i = 0; i < hDownInfoObject.transform.childCount; i++)
            {
                if (hDownInfoObject.transform.GetChild(i).name == "LLine")
                {
                    LineRenderer lineRenderer = hDownInfoObject.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lineRenderer != null)
                    {
                        lineRenderer.SetPositions(_frameCA.hDownInfoLabel.LLineArray);
                    }
                }
                else if (hDownInfoObject.transform.GetChild(i).name == "RLine")
                {
                    LineRenderer lineRenderer = hDownInfoObject.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lineRenderer != null)
                    {
                        lineRenderer.SetPositions(_frameCA.hDownInfoLabel.RLineArray);
                    }
                }
                else if (hDownInfoObject.transform.GetChild(i).name == "CValue")
                {
                    hDownInfoObject.transform.GetChild(i).transform.position = _frameCA.hDownInfoLabel.CenterPos;
                    TextMesh textMesh = hDownInfoObject.transform.GetChild(i).GetComponent<TextMesh>();
                    if (textMesh != null)
                    {
                        VirtualCCHelper.UpdateTextSize(textMesh, _frameCA.hDownInfoLabel._infoType);

                        float roundWidthMM = VirtualCCHelper.RoundMM(_frameCA.WidthMM);            
                        textMesh.text = roundWidthMM.ToString(VirtualCCHelper.MMAccuracy);
                    }
                }
            }
            _frameCA.hDownInfoLabel.AttachObject = hDownInfoObject;
        }
        
        //----------- 右框信息 -----------
        if (_frameCA.vRightInfoLabel != null)
        {
            // The height label is built as in AddFrameSA and shows the rounded HeightMM.
            GameObject vRightInfoObject = Instantiate(_frameVRightInfoLabelPrefab) as GameObject;
            vRightInfoObject.name = "Frame" + _frameCA.vRightInfoLabel._infoDir.ToString();

            vRightInfoObject.transform.SetParent(frameObject.transform);
            for (int i = 0; i < vRightInfoObject.transform.childCount; i++)
            {
                if (vRightInfoObject.transform.GetChild(i).name == "TLine")
                {
                    LineRenderer lineRenderer = vRightInfoObject.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lineRenderer != null)
                    {
                        lineRenderer.SetPositions(_frameCA.vRightInfoLabel.TLineArray);
                    }
                }
                else if (vRightInfoObject.transform.GetChild(i).name == "BLine")
                {
                    LineRenderer lineRenderer = vRightInfoObject.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lineRenderer != null)
                    {
                        lineRenderer.SetPositions(_frameCA.vRightInfoLabel.BLineArray);
                    }
                }
                else if (vRightInfoObject.transform.GetChild(i).name == "CValue")
                {
                    vRightInfoObject.transform.GetChild(i).transform.position = _frameCA.vRightInfoLabel.CenterPos;
                    TextMesh textMesh = vRightInfoObject.transform.GetChild(i).GetComponent<TextMesh>();
                    if (textMesh != null)
                    {
                        VirtualCCHelper.UpdateTextSize(textMesh, _frameCA.vRightInfoLabel._infoType);

                        float roundHeightMM = VirtualCCHelper.RoundMM(_frameCA.HeightMM);
                        textMesh.text = roundHeightMM.ToString(VirtualCCHelper.MMAccuracy);
                    }
                }
            }
            _frameCA.vRightInfoLabel.AttachObject = vRightInfoObject;
        }

        //FrameTopHeightInfoLabel 墙体内边 - 连梁边 **** 标注 ****
        if (_frameCA.vTopHeightInfoLabel != null)
        {
            // This third label reuses the TLine, BLine and CValue child names but comes from its
            // own prefab and is always named FrameTopHeightInfoLabel.
            GameObject vTopHeightInfoObject = Instantiate(_frameTopHeightInfoLabelPrefab) as GameObject;
            vTopHeightInfoObject.name = "FrameTopHeightInfoLabel";

            vTopHeightInfoObject.transform.SetParent(frameObject.transform);
            for (int i = 0; i < vTopHeightInfoObject.transform.childCount; i++)
            {
                if (vTopHeightInfoObject.transform.GetChild(i).name == "TLine")
                {
                    LineRenderer lineRenderer = vTopHeightInfoObject.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lineRenderer != null)
                    {
                        lineRenderer.SetPositions(_frameCA.vTopHeightInfoLabel.TLineArray);
                    }
                }
                else if (vTopHeightInfoObject.transform.GetChild(i).name == "BLine")
                {
                    LineRenderer lineRenderer = vTopHeightInfoObject.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lineRenderer != null)
                    {
                        lineRenderer.SetPositions(_frameCA.vTopHeightInfoLabel.BLineArray);
                    }
                }
                else if (vTopHeightInfoObject.transform.GetChild(i).name == "CValue")
                {
                    vTopHeightInfoObject.transform.GetChild(i).transform.position = _frameCA.vTopHeightInfoLabel.CenterPos;
                    TextMesh textMesh = vTopHeightInfoObject.transform.GetChild(i).GetComponent<TextMesh>();
                    if (textMesh != null)
                    {
                        VirtualCCHelper.UpdateTextSize(textMesh, _frameCA.vTopHeightInfoLabel._infoType);

                        // The value shown is ArcHeightMM, rounded by RoundMM and formatted with
                        // MMAccuracy, rather than the width or height.
                        float roundArcHeightMM = VirtualCCHelper.RoundMM(_frameCA.ArcHeightMM);
                        textMesh.text = roundArcHeightMM.ToString(VirtualCCHelper.MMAccuracy);
                    }
                }
            }
            // This stores the top height label's scene object on its model.
            _frameCA.vTopHeightInfoLabel.AttachObject = vTopHeightInfoObject;
        }
        
        //----------- 砖墙矩形 -----------
        if (_frameCA.brickWall != null)
        {
            GameObject brickWallBarObject = Instantiate(_brickWallPrefab) as GameObject;
            brickWallBarObject.name = "BrickWall";

            // The wall is parented before being zeroed, so it sits at the root's origin, and it
            // gets no normals, collider or typeName.
            brickWallBarObject.transform.SetParent(frameObject.transform);

            MeshFilter mesh = brickWallBarObject.GetComponent<MeshFilter>();
            Mesh m_mesh = new Mesh();
            m_mesh.vertices = _frameCA.brickWall.Vertices;
            m_mesh.triangles = _frameCA.brickWall.Triangles;
            m_mesh.uv = _frameCA.brickWall.UVS;
            mesh.mesh = m_mesh;

            //---- 世界坐标 ----
            for (int i = 0; i < _frameCA.brickWall.Vertices.Length; i++)
            {
                _frameCA.brickWall._vertices4World[i] = _frameCA.brickWall.Vertices[i];
            }

            //---- 位置调整 ----
            brickWallBarObject.transform.localPosition = new Vector3(0, 0, 0);

            SelfManager _selfManager = brickWallBarObject.GetComponent<SelfManager>();
            _selfManager.Vertices4World = _frameCA.brickWall._vertices4World;
            _selfManager.Vertices4 = _frameCA.brickWall.Vertices4;
            _selfManager.ptNumber = _frameCA.brickWall.Vertices4World.Length;
            _selfManager.OwnGameObject = frameObject;

            _frameCA.brickWall.AttachObject = brickWallBarObject;
        }

        // The label flags are handled as in AddFrameSA: a Left join hides the new frame's right
        // label and the parent's left label, and a Right join does the reverse.
        if (frameParameter.FrmJoinPos == FrameJoinPos.Left)
        {
            _frameCA.vRightShow = false;
            _frameCA.UpdateInfo();
            if (_belongToFrame != null)
            {
                _belongToFrame.vLeftShow = false;
                _belongToFrame.UpdateInfo();
            }
        }
        else if (frameParameter.FrmJoinPos == FrameJoinPos.Right)
        {
            _frameCA.vLeftShow = false;
            _frameCA.UpdateInfo();
            if (_belongToFrame != null)
            {
                _belongToFrame.vRightShow = false;
                _belongToFrame.UpdateInfo();
            }
        }

        // This runs only after all parts, labels and visibility flags are in place.
        UpdateStactReleation(_id, frameObject, _frameCA);
    }
}
