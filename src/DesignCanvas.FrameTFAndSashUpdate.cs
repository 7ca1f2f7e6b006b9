/*
 * Turns window design data into Unity scene objects. AddFrameTF computes a FrameTF from a
 * FrameParameter and creates an empty parent GameObject. Under it, it builds one mesh object for
 * each bar that exists, one for each divided glass pane and one for each dimension label, and
 * links each model part to its object through AttachObject. When the frame depends on a corner bar
 * group or join bar, the new frame is added to that element's FrameList, and a vertical label is
 * hidden on the joined side. UpdateSash dispatches on sash type. UpdateGlassSash clears the sash
 * object's children, recalculates the sash, then rebuilds each leaf with its own bar frame and
 * either an arrow or an opening-way mesh. In both paths the model calculation (CalFrame,
 * ReCalSash) must run before any Vertices, Triangles or label arrays are read.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using UnityEngine;

/// <summary>
/// /设计画布,在用户提交设计参数之后，重新加载窗子模型，生成场景。即TF,
/// </summary>
internal partial class DesignCanvas : MonoBehaviour
{
    #region public Method

    /// <summary>
    /// Builds the whole scene subtree for one frame; _id is only passed on to UpdateBoTreeAndPos
    /// and UpdateStactReleation.
    /// </summary>
    private void AddFrameTF(FrameParameter frameParameter, int _id)
    {
        //边框
        FrameTF _frameTf = new FrameTF(frameParameter);
        // Must run before anything below reads bars, glass or labels, because every mesh and label
        // is filled from arrays this calculation leaves on _frameTf.
        _frameTf.CalFrame();
        // Empty parent for every bar, glass pane and label created below, so moving or destroying
        // it carries all of them along.
        GameObject frameObject = new GameObject();
        UpdateBoTreeAndPos(frameParameter, _id, frameObject);
        Frame _frame = null;
        // A negative DependOnID means a standalone frame: _frame stays null, and the label hiding
        // near the end touches only the new frame.
        if (frameParameter.DependOnID >= 0)
        {
            if (frameParameter.FrmJoinType == FrameJoinType.WithOutFrameCorner ||
                frameParameter.FrmJoinType == FrameJoinType.WithFrameCorner)
            {
                // The as-cast yields null if the ID resolves to some other kind of element, and
                // the FrameList access on the next line would then throw.
                CornerBarGroup cornerBarGroup = VirtualCCHelper.GetCCBaseByID(frameParameter.DependOnID) as CornerBarGroup;
                cornerBarGroup.FrameList.Add(_frameTf);
                // _frame is the existing frame this one joins; it is kept so its label on the
                // shared side can be hidden at the end.
                _frame = cornerBarGroup.ParentFrame;
            }
            else if (frameParameter.FrmJoinType == FrameJoinType.SeparationWithJoin ||
                     frameParameter.FrmJoinType == FrameJoinType.MiddleInFrame ||
                     frameParameter.FrmJoinType == FrameJoinType.SeparationWithOutJoin)
            {
                // Covers the three separation or middle join types; any other join type with a
                // DependOnID registers nowhere and leaves _frame null.
                JoinBar joinBar = VirtualCCHelper.GetCCBaseByID(frameParameter.DependOnID) as JoinBar;
                joinBar.FrameList.Add(_frameTf);
                _frame = joinBar.ParentFrame;
            }
        }

        frameObject.name = "FrameTF";
        _frameTf.AttachObject = frameObject;
        //底梁
        if (_frameTf.BottomBar != null)
        {
            // The bottom, right and left bar blocks repeat the same steps; a null bar gets no
            // object at all.
            Bar _frameTfBottomBar = _frameTf.BottomBar;
            GameObject frameBottomBarObject = Instantiate(_barPrefab) as GameObject;
            frameBottomBarObject.name = "BottomBar-" + GetGuidHashCode();
            MeshFilter meshFilter = frameBottomBarObject.GetComponent<MeshFilter>();
            // Each bar gets a fresh Mesh. Vertices are assigned before triangles because Unity
            // rejects triangle indices beyond the current vertex count.
            Mesh aMesh = new Mesh();
            aMesh.vertices = _frameTfBottomBar.Vertices;
            aMesh.triangles = _frameTfBottomBar.Triangles;
            aMesh.uv = _frameTfBottomBar.UVS;
            aMesh.normals = _frameTfBottomBar.Normals;
            meshFilter.mesh = aMesh;
            MeshCollider meshCollider = frameBottomBarObject.GetComponent<MeshCollider>();
            // The prefab may already carry a MeshCollider, so one is added only when it is absent.
            // Adding it after the mesh is assigned lets Unity take the collider shape from that
            // mesh.
            if (meshCollider == null)
            {
                frameBottomBarObject.AddComponent<MeshCollider>();
            }

            // Copies into the bar's existing _vertices4World array rather than replacing it, so
            // that array must be at least as long as Vertices. For example, 24 vertices into an
            // array of 8 throws on index 8.
            for (int i = 0; i < _frameTfBottomBar.Vertices.Length; i++)
            {
                _frameTfBottomBar._vertices4World[i] = _frameTfBottomBar.Vertices[i];
            }

            // Set while the object is still unparented. SetParent below keeps world position by
            // default, so this offset becomes the bar's world position.
            frameBottomBarObject.transform.localPosition = _frameTfBottomBar.PosOffset3M;
            // Assumes the bar prefab carries a SelfManager; if not, GetComponent returns null and
            // the next line throws.
            SelfManager selfManager = frameBottomBarObject.GetComponent<SelfManager>();
            selfManager.OwnGameObject = frameObject;
            selfManager.typeName = _frameTfBottomBar._barPosition.ToString();
            // Hands over the same array reference, so later edits to the bar's _vertices4World are
            // also seen through the SelfManager.
            selfManager.Vertices4World = _frameTfBottomBar._vertices4World;
            selfManager.Vertices4 = _frameTfBottomBar.Vertices4;
            selfManager.ptNumber = _frameTfBottomBar.Vertices4World.Length;
            frameBottomBarObject.transform.SetParent(frameObject.transform);
            _frameTfBottomBar.AttachObject = frameBottomBarObject;
        }

        if (_frameTf.RightBar != null)
        {
            // Same steps as the bottom bar, applied to the right bar.
            Bar _frameTfRightBar = _frameTf.RightBar;
            GameObject frameRightBarObject = Instantiate(_barPrefab) as GameObject;
            frameRightBarObject.name = "RightBar-" + GetGuidHashCode();
            MeshFilter meshFilter = frameRightBarObject.GetComponent<MeshFilter>();
            Mesh aMesh = new Mesh();
            aMesh.vertices = _frameTfRightBar.Vertices;
            aMesh.triangles = _frameTfRightBar.Triangles;
            aMesh.uv = _frameTfRightBar.UVS;
            aMesh.normals = _frameTfRightBar.Normals;
            meshFilter.mesh = aMesh;
            MeshCollider meshCollider = frameRightBarObject.GetComponent<MeshCollider>();
            if (meshCollider == null)
            {
                frameRightBarObject.AddComponent<MeshCollider>();
            }

            for (int i = 0; i < _frameTfRightBar.Vertices.Length; i++)
            {
                _frameTfRightBar._vertices4World[i] = _frameTfRightBar.Vertices[i];
            }

            frameRightBarObject.transform.localPosition = _frameTfRightBar.PosOffset3M;
            SelfManager selfManager = frameRightBarObject.GetComponent<SelfManager>();
            selfManager.OwnGameObject = frameObject;
            selfManager.typeName = _frameTfRightBar._barPosition.ToString();
            selfManager.Vertices4World = _frameTfRightBar._vertices4World;
            selfManager.Vertices4 = _frameTfRightBar.Vertices4;
            selfManager.ptNumber = _frameTfRightBar.Vertices4World.Length;
            frameRightBarObject.transform.SetParent(frameObject.transform);
            _frameTfRightBar.AttachObject = frameRightBarObject;
        }

        if (_frameTf.LeftBar != null)
        {
            // Same steps as the bottom bar, applied to the left bar.
            Bar _frameTfLeftBar = _frameTf.LeftBar;
            GameObject frameLeftBarObject = Instantiate(_barPrefab) as GameObject;
            frameLeftBarObject.name = "LeftBar-" + GetGuidHashCode();
            MeshFilter meshFilter = frameLeftBarObject.GetComponent<MeshFilter>();
            Mesh aMesh = new Mesh();
            aMesh.vertices = _frameTfLeftBar.Vertices;
            aMesh.triangles = _frameTfLeftBar.Triangles;
            aMesh.uv = _frameTfLeftBar.UVS;
            aMesh.normals = _frameTfLeftBar.Normals;
            meshFilter.mesh = aMesh;
            MeshCollider meshCollider = frameLeftBarObject.GetComponent<MeshCollider>();
            if (meshCollider == null)
            {
                frameLeftBarObject.AddComponent<MeshCollider>();
            }

            for (int i = 0; i < _frameTfLeftBar.Vertices.Length; i++)
            {
                _frameTfLeftBar._vertices4World[i] = _frameTfLeftBar.Vertices[i];
            }

            frameLeftBarObject.transform.localPosition = _frameTfLeftBar.PosOffset3M;
            SelfManager selfManager = frameLeftBarObject.GetComponent<SelfManager>();
            selfManager.OwnGameObject = frameObject;
            selfManager.typeName = _frameTfLeftBar._barPosition.ToString();
            selfManager.Vertices4World = _frameTfLeftBar._vertices4World;
            selfManager.Vertices4 = _frameTfLeftBar.Vertices4;
            selfManager.ptNumber = _frameTfLeftBar.Vertices4World.Length;
            frameLeftBarObject.transform.SetParent(frameObject.transform);
            _frameTfLeftBar.AttachObject = frameLeftBarObject;
        }

        //玻璃
        if (_frameTf.DivideGlassList != null)
        {
            // Each glass pane gets a mesh like a bar, with two differences: no vertex copy is
            // made, and x.Vertices itself goes to Vertices4World. No Vertices4 is set.
            _frameTf.DivideGlassList.ForEach(x =>
            {
                GameObject divideGlassObject = Instantiate(_glassPrefab) as GameObject;
                divideGlassObject.name = "DivideGlass-" + GetGuidHashCode();
                MeshFilter meshFilter = divideGlassObject.GetComponent<MeshFilter>();
                Mesh aMesh = new Mesh();
                aMesh.vertices = x.Vertices;
                aMesh.triangles = x.Triangles;
                aMesh.uv = x.UVS;
                aMesh.normals = x.Normals;
                meshFilter.mesh = aMesh;
                MeshCollider meshCollider = divideGlassObject.GetComponent<MeshCollider>();
                if (meshCollider == null)
                {
                    divideGlassObject.AddComponent<MeshCollider>();
                }

                divideGlassObject.transform.localPosition = x.PosOffset3M;
                SelfManager selfManager = divideGlassObject.GetComponent<SelfManager>();
                selfManager.typeName = x.TypeName;
                selfManager.Vertices4World = x.Vertices;
                selfManager.ptNumber = x.Vertices4World.Length;
                selfManager.OwnGameObject = frameObject;
                divideGlassObject.transform.SetParent(frameObject.transform);
                x.AttachObject = divideGlassObject;
            });
        }

        //信息标注
        if (_frameTf.hUpInfoLabel != null)
        {
            // The label prefab's children are matched by name: LLine and RLine receive line points
            // and CValue receives the text. Children with other names are left alone, and a
            // missing name simply leaves that part unset.
            GameObject frameHUpInfoLabelObject = Instantiate(
                _frameHUpInfoLabelPrefab) as GameObject;
            frameHUpInfoLabelObject.name = "FrameHUp" + _frameTf.hUpInfoLabel._infoDir.ToString();
            frameHUpInfoLabelObject.transform.SetParent(frameObject.transform);

            for (int i = 0; i < frameHUpInfoLabelObject.transform.childCount; i++)
            {
                if (frameHUpInfoLabelObject.transform.GetChild(i).name == "LLine")
                {
                    LineRenderer lR = frameHUpInfoLabelObject.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lR != null)
                    {
                        lR.SetPositions(_frameTf.hUpInfoLabel.LLineArray);
                    }
                }
                else if (frameHUpInfoLabelObject.transform.GetChild(i).name == "RLine")
                {
                    LineRenderer lR = frameHUpInfoLabelObject.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lR != null)
                    {
                        lR.SetPositions(_frameTf.hUpInfoLabel.RLineArray);
                    }
                }
                else if (frameHUpInfoLabelObject.transform.GetChild(i).name == "CValue")
                {
                    // Uses world position, unlike the bars' localPosition, so CenterPos is applied
                    // as-is whatever the parent's placement.
                    frameHUpInfoLabelObject.transform.GetChild(i).transform.position =
                        _frameTf.hUpInfoLabel.CenterPos;
                    TextMesh textMesh = frameHUpInfoLabelObject.transform.GetChild(i).GetComponent<TextMesh>();
                    if (textMesh != null)
                    {
                        VirtualCCHelper.UpdateTextSize(textMesh, _frameTf.hUpInfoLabel._infoType);
                        // The overall width in millimetres is rounded and then formatted with the
                        // shared MMAccuracy format string.
                        float colWidth = VirtualCCHelper.RoundMM(_frameTf.WidthMM);
                        textMesh.text = colWidth.ToString(VirtualCCHelper.MMAccuracy);
                    }
                }
            }

            _frameTf.hUpInfoLabel.AttachObject = frameHUpInfoLabelObject;
        }

        if (_frameTf.hUpW1InfoLabel != null)
        {
            // A second top label built from the same prefab shows Width1MM instead of WidthMM.
            GameObject framehUpW1InfoLabelObject = Instantiate(
                _frameHUpInfoLabelPrefab) as GameObject;
            framehUpW1InfoLabelObject.name = "FrameHUp" + _frameTf.hUpW1InfoLabel._infoDir.ToString();
            framehUpW1InfoLabelObject.transform.SetParent(frameObject.transform);

            for (int i = 0; i < framehUpW1InfoLabelObject.transform.childCount; i++)
            {
                if (framehUpW1InfoLabelObject.transform.GetChild(i).name == "LLine")
                {
                    LineRenderer lR = framehUpW1InfoLabelObject.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lR != null)
                    {
                        lR.SetPositions(_frameTf.hUpW1InfoLabel.LLineArray);
                    }
                }
                else if (framehUpW1InfoLabelObject.transform.GetChild(i).name == "RLine")
                {
                    LineRenderer lR = framehUpW1InfoLabelObject.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lR != null)
                    {
                        lR.SetPositions(_frameTf.hUpW1InfoLabel.RLineArray);
                    }
                }
                else if (framehUpW1InfoLabelObject.transform.GetChild(i).name == "CValue")
                {
                    framehUpW1InfoLabelObject.transform.GetChild(i).transform.position =
                        _frameTf.hUpW1InfoLabel.CenterPos;
                    TextMesh textMesh = framehUpW1InfoLabelObject.transform.GetChild(i).GetComponent<TextMesh>();
                    if (textMesh != null)
                    {
                        VirtualCCHelper.UpdateTextSize(textMesh, _frameTf.hUpW1InfoLabel._infoType);
                        float colWidth = VirtualCCHelper.RoundMM(_frameTf.Width1MM);
                        textMesh.text = colWidth.ToString(VirtualCCHelper.MMAccuracy);
                    }
                }
            }

            _frameTf.hUpW1InfoLabel.AttachObject = framehUpW1InfoLabelObject;
            // The label is still created and linked, but it is hidden when Width1MM is below 400.
            // For example, 350 gives an inactive object, while 400 stays visible.
            if (_frameTf.Width1MM < 400)
            {
                _frameTf.hUpW1InfoLabel.AttachObject.SetActive(false);
            }
        }

        if (_frameTf.vRightInfoLabel != null)
        {
            // The vertical label uses TLine and BLine instead of LLine and RLine, and its value
            // comes from HeightMM.
            GameObject frameVLeftInfoLabelObject = Instantiate(
                _frameVRightInfoLabelPrefab) as GameObject;
            frameVLeftInfoLabelObject.name = "Frame" + _frameTf.vRightInfoLabel._infoDir.ToString();
            frameVLeftInfoLabelObject.transform.SetParent(frameObject.transform);

            for (int i = 0; i < frameVLeftInfoLabelObject.transform.childCount; i++)
            {
                if (frameVLeftInfoLabelObject.transform.GetChild(i).name == "TLine")
                {
                    LineRenderer lR = frameVLeftInfoLabelObject.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lR != null)
                    {
                        lR.SetPositions(_frameTf.vRightInfoLabel.TLineArray);
                    }
                }
                else if (frameVLeftInfoLabelObject.transform.GetChild(i).name == "BLine")
                {
                    LineRenderer lR = frameVLeftInfoLabelObject.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lR != null)
                    {
                        lR.SetPositions(_frameTf.vRightInfoLabel.BLineArray);
                    }
                }
                else if (frameVLeftInfoLabelObject.transform.GetChild(i).name == "CValue")
                {
                    frameVLeftInfoLabelObject.transform.GetChild(i).transform.position =
                        _frameTf.vRightInfoLabel.CenterPos;
                    TextMesh textMesh = frameVLeftInfoLabelObject.transform.GetChild(i).GetComponent<TextMesh>();
                    if (textMesh != null)
                    {
                        VirtualCCHelper.UpdateTextSize(textMesh, _frameTf.vRightInfoLabel._infoType);
                        float colWidth = VirtualCCHelper.RoundMM(_frameTf.HeightMM);
                        textMesh.text = colWidth.ToString(VirtualCCHelper.MMAccuracy);
                    }
                }
            }

            _frameTf.vRightInfoLabel.AttachObject = frameVLeftInfoLabelObject;
        }

        // A left join clears the new frame's vRightShow and the existing frame's vLeftShow. Each
        // change is followed by UpdateInfo on that frame.
        if (frameParameter.FrmJoinPos == FrameJoinPos.Left)
        {
            _frameTf.vRightShow = false;
            _frameTf.UpdateInfo();
            if (_frame != null)
            {
                _frame.vLeftShow = false;
                _frame.UpdateInfo();
            }
        }
        else if (frameParameter.FrmJoinPos == FrameJoinPos.Right)
        {
            // The mirror case: a right join clears the new frame's vLeftShow and the existing
            // frame's vRightShow.
            _frameTf.vLeftShow = false;
            _frameTf.UpdateInfo();
            if (_frame != null)
            {
                _frame.vRightShow = false;
                _frame.UpdateInfo();
            }
        }

        // Called last, once every child object and AttachObject link exists.
        UpdateStactReleation(_id, frameObject, _frameTf);
    }

    #region 更新扇

    /// <summary>
    /// Only the glass and screen sash types lead anywhere; for any other sashType this call does
    /// nothing.
    /// </summary>
    public void UpdateSash(UIBaseSashParameter uiBaseSashParameter, UIBaseSashParaDetile uiBaseSashParaDetile)
    {
        if (uiBaseSashParameter.BaseSash.sashType == SashType.GlassSash)
        {
            UpdateGlassSash(uiBaseSashParameter.BaseSash, uiBaseSashParaDetile);
        }
        else if (uiBaseSashParameter.BaseSash.sashType == SashType.ScreenSash)
        {
            UpdateScreenSash(uiBaseSashParameter.BaseSash, uiBaseSashParaDetile);
        }
    }

    /// <summary>
    /// Rebuilds every leaf of a sash under its existing AttachObject, which must already be set.
    /// </summary>
    private void UpdateGlassSash(BaseSash _baseSash,
        UIBaseSashParaDetile uiBaseSashParaDetile)
    {
        // Destroy is deferred by Unity until the end of the frame, so the old children remain in
        // the hierarchy for the rest of this call. Counting down keeps the index valid while
        // children are queued.
        for (int i = _baseSash.AttachObject.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(_baseSash.AttachObject.transform.GetChild(i).gameObject);
        }

        // Recalculates only after the old objects are queued for removal and before any leaf data
        // is read.
        _baseSash.ReCalSash();

        // If the sash is not a GlassSash, the cast gives null: the old children are removed and
        // nothing is rebuilt.
        GlassSash _glassSash = _baseSash as GlassSash;

        GameObject GlassSashObject = _baseSash.AttachObject;
        if (_glassSash != null)
        {
            for (int j = 0; j < _glassSash._sashElementList.Count; j++)
            {
                // The branch is picked by the leaf's TypeName string; elements with any other name
                // are skipped.
                if (_glassSash._sashElementList[j]._sashLeaf.TypeName == "SashLeaf")
                {
                    SashLeaf _sashLeaf = (SashLeaf) _glassSash._sashElementList[j]._sashLeaf;

                    GameObject sashLeafObject = null;
                    // The prefab follows the element's _sashType. Any other type leaves
                    // sashLeafObject null, which triggers the return below.
                    if (_glassSash._sashElementList[j]._sashType == SashType.GlassSash)
                    {
                        sashLeafObject =
                            Instantiate(_GlassSashLeafPrefab) as GameObject;
                    }
                    else if (_glassSash._sashElementList[j]._sashType == SashType.ScreenSash)
                    {
                        sashLeafObject =
                            Instantiate(_ScreenSashLeafPrefab) as GameObject;
                    }

                    if (sashLeafObject == null)
                    {
                        Debug.LogError("targetObject is null");
                        // Returns from the whole method, so later elements are not built, while
                        // leaves already built stay in place.
                        return;
                    }

                    // Appends a suffix to the prefab clone's own name, so the original name is
                    // kept.
                    sashLeafObject.name = sashLeafObject.name + "-" + GetGuidHashCode();
                    _sashLeaf.AttachObject = sashLeafObject;
                    // The leaf is parented before it is positioned, so the localPosition set
                    // further down is relative to the sash object.
                    sashLeafObject.transform.SetParent(GlassSashObject.transform);

                    MeshFilter meshFilter = sashLeafObject.GetComponent<MeshFilter>();
                    Mesh aMesh = new Mesh();
                    aMesh.vertices = _sashLeaf.Vertices;
                    aMesh.triangles = _sashLeaf.Triangles;
                    aMesh.uv = _sashLeaf.UVS;
                    aMesh.normals = _sashLeaf.Normals;
                    meshFilter.mesh = aMesh;


                    MeshCollider meshCollider =
                        sashLeafObject.GetComponent<MeshCollider>();
                    if (meshCollider == null)
                    {
                        sashLeafObject.AddComponent<MeshCollider>();
                    }

                    for (int i = 0; i < _sashLeaf.Vertices.Length; i++)
                    {
                        _sashLeaf._vertices4World[i] = _sashLeaf.Vertices[i];
                    }

                    // A holder for the leaf's own bars, placed under the leaf and later moved to
                    // world position P1M3.
                    GameObject frameObject = new GameObject();
                    frameObject.transform.SetParent(sashLeafObject.transform);
                    frameObject.name = "LeafFrame-" + GetGuidHashCode();
                    _sashLeaf._frame.AttachObject = frameObject;

                    if (_sashLeaf._frame.FrameBarList != null)
                    {
                        _sashLeaf._frame.FrameBarList.ForEach(x =>
                        {
                            // Same bar-building steps as in AddFrameTF, repeated for each bar of
                            // the leaf frame.
                            GameObject frameBarObject = Instantiate(_barPrefab) as GameObject;
                            frameBarObject.name = x._barPosition.ToString() + "-" + GetGuidHashCode();
                            MeshFilter barMeshFilter =
                                frameBarObject.GetComponent<MeshFilter>();
                            Mesh barMesh = new Mesh();
                            barMesh.vertices = x.Vertices;
                            barMesh.triangles = x.Triangles;
                            barMesh.uv = x.UVS;
                            barMesh.normals = x.Normals;
                            barMeshFilter.mesh = barMesh;

                            MeshCollider barMeshCollider =
                                frameBarObject.GetComponent<MeshCollider>();
                            if (barMeshCollider == null)
                            {
                                frameBarObject.AddComponent<MeshCollider>();
                            }

                            for (int i = 0; i < x.Vertices.Length; i++)
                            {
                                x._vertices4World[i] = x.Vertices[i];
                            }

                            frameBarObject.transform.localPosition = x.PosOffset3M;
                            SelfManager selfManager = frameBarObject.GetComponent<SelfManager>();
                            selfManager.typeName = x._barPosition.ToString();
                            selfManager.Vertices4World = x._vertices4World;
                            selfManager.Vertices4 = x.Vertices4;
                            selfManager.ptNumber = x.Vertices4World.Length;
                            // In this branch each bar reports the whole sash object as its owner;
                            // the screen leaf branch uses the leaf object instead.
                            selfManager.OwnGameObject = GlassSashObject;
                            frameBarObject.transform.SetParent(frameObject.transform);
                            x.AttachObject = frameBarObject;
                        });
                    }

                    // The leaf's localPosition is set before the holder's world position, which
                    // then ignores the leaf offset.
                    sashLeafObject.transform.localPosition = _sashLeaf.PosOffset3M;
                    frameObject.transform.position = _sashLeaf.P1M3;

                    SelfManager selfManagerLeaf =
                        sashLeafObject.GetComponent<SelfManager>();
                    selfManagerLeaf.Vertices4World = _sashLeaf._vertices4World;
                    selfManagerLeaf.Vertices4 = _sashLeaf.Vertices4;
                    selfManagerLeaf.ptNumber = _sashLeaf.Vertices4World.Length;
                    selfManagerLeaf.OwnGameObject = GlassSashObject;

                    // Assumes the prefab's first child is the arrow, and skips it when the prefab
                    // has no children.
                    if (sashLeafObject.transform.childCount > 0)
                    {
                        GameObject arrowObject =
                            sashLeafObject.transform.GetChild(0).gameObject;
                        arrowObject.name = "Arrow-" + GetGuidHashCode();
                        _sashLeaf.AttachArrow = arrowObject;
                        // Sets a world position with zero x and y and a z of -0.001, not a
                        // position relative to the leaf.
                        arrowObject.transform.position = new Vector3(0, 0, -0.001f);
                        MeshFilter arrowMeshFilter = arrowObject.GetComponent<MeshFilter>();
                        arrowMeshFilter.mesh = _sashLeaf.GetArrowMesh();
                        // Reading .material gives this renderer its own material instance, so the
                        // texture change affects only this arrow.
                        Material material = arrowObject.GetComponent<MeshRenderer>().material;
                        Texture2D tex = null;
                        // The texture is picked from LeafOpenWay. Any other value leaves tex null,
                        // and the material keeps whatever texture it had.
                        if (_sashLeaf.LeafOpenWay == LeafOpenWay.LeftPush)
                        {
                            tex = (Texture2D) Resources.Load("Textures/Arrow/left");
                        }
                        else if (_sashLeaf.LeafOpenWay == LeafOpenWay.RigthPush)
                        {
                            tex = (Texture2D) Resources.Load("Textures/Arrow/right");
                        }
                        else if (_sashLeaf.LeafOpenWay == LeafOpenWay.LeftRigthPush)
                        {
                            tex = (Texture2D) Resources.Load("Textures/Arrow/leftright");
                        }
                        else if (_sashLeaf.LeafOpenWay == LeafOpenWay.UpPush)
                        {
                            tex = (Texture2D) Resources.Load("Textures/Arrow/up");
                        }
                        else if (_sashLeaf.LeafOpenWay == LeafOpenWay.DownPush)
                        {
                            tex = (Texture2D) Resources.Load("Textures/Arrow/down");
                        }
                        else if (_sashLeaf.LeafOpenWay == LeafOpenWay.UpDownPush)
                        {
                            tex = (Texture2D) Resources.Load("Textures/Arrow/updown");
                        }

                        if (tex != null)
                        {
                            material.SetTexture("_MainTex", tex);
                        }
                    }


                    // Added after the local position is set, so PathWay stacks on top of
                    // PosOffset3M along z.
                    sashLeafObject.transform.localPosition += new Vector3(0, 0, _sashLeaf.PathWay);
                }
                else if (_glassSash._sashElementList[j]._sashLeaf.TypeName == "ScreenLeaf")
                {
                    // Screen leaves always use _screenLeafPrefab, whatever _sashType says. They
                    // are parented only after all setup is done.
                    ScreenLeaf _screenLeaf = (ScreenLeaf) _glassSash._sashElementList[j]._sashLeaf;

                    GameObject sashLeafObject =
                        Instantiate(_screenLeafPrefab) as GameObject;
                    sashLeafObject.name = "ScreenLeaf-" + GetGuidHashCode();

                    MeshFilter meshFilter = sashLeafObject.GetComponent<MeshFilter>();
                    Mesh aMesh = new Mesh();
                    aMesh.vertices = _screenLeaf.Vertices;
                    aMesh.triangles = _screenLeaf.Triangles;
                    aMesh.uv = _screenLeaf.UVS;
                    aMesh.normals = _screenLeaf.Normals;
                    meshFilter.mesh = aMesh;

                    MeshCollider meshCollider =
                        sashLeafObject.GetComponent<MeshCollider>();
                    if (meshCollider == null)
                    {
                        sashLeafObject.AddComponent<MeshCollider>();
                    }

                    for (int i = 0; i < _screenLeaf.Vertices.Length; i++)
                    {
                        _screenLeaf._vertices4World[i] = _screenLeaf.Vertices[i];
                    }

                    GameObject frameObject = new GameObject();
                    frameObject.transform.SetParent(sashLeafObject.transform);
                    frameObject.name = "LeafFrame-" + GetGuidHashCode();
                    _screenLeaf._frame.AttachObject = frameObject;

                    if (_screenLeaf._frame.FrameBarList != null)
                    {
                        _screenLeaf._frame.FrameBarList.ForEach(x =>
                        {
                            // Same bar-building steps as the glass leaf frame, but here each bar's
                            // owner is the screen leaf object.
                            GameObject frameBarObject = Instantiate(_barPrefab) as GameObject;
                            frameBarObject.name = x._barPosition.ToString() + "-" + GetGuidHashCode();
                            MeshFilter barMeshFilter =
                                frameBarObject.GetComponent<MeshFilter>();
                            Mesh barMesh = new Mesh();
                            barMesh.vertices = x.Vertices;
                            barMesh.triangles = x.Triangles;
                            barMesh.uv = x.UVS;
                            barMesh.normals = x.Normals;
                            barMeshFilter.mesh = barMesh;

                            MeshCollider barMeshCollider =
                                frameBarObject.GetComponent<MeshCollider>();
                            if (barMeshCollider == null)
                            {
                                frameBarObject.AddComponent<MeshCollider>();
                            }

                            for (int i = 0; i < x.Vertices.Length; i++)
                            {
                                x._vertices4World[i] = x.Vertices[i];
                            }

                            frameBarObject.transform.localPosition = x.PosOffset3M;
                            SelfManager selfManager = frameBarObject.GetComponent<SelfManager>();
                            selfManager.typeName = x._barPosition.ToString();
                            selfManager.Vertices4World = x._vertices4World;
                            selfManager.Vertices4 = x.Vertices4;
                            selfManager.ptNumber = x.Vertices4World.Length;
                            selfManager.OwnGameObject = sashLeafObject;
                            frameBarObject.transform.SetParent(frameObject.transform);
                            x.AttachObject = frameBarObject;
                        });
                    }

                    // The leaf is still unparented here, so this value acts as its world position
                    // and is kept by SetParent later on.
                    sashLeafObject.transform.localPosition = _screenLeaf.PosOffset3M;
                    frameObject.transform.position = _screenLeaf.P1M3;

                    SelfManager selfManagerLeaf =
                        sashLeafObject.GetComponent<SelfManager>();
                    selfManagerLeaf.Vertices4World = _screenLeaf._vertices4World;
                    selfManagerLeaf.Vertices4 = _screenLeaf.Vertices4;
                    selfManagerLeaf.ptNumber = _screenLeaf.Vertices4World.Length;

                    selfManagerLeaf.OwnGameObject = sashLeafObject;

                    // Only children named OpenWay are filled: a z value looked up by name, a mesh
                    // built from the leaf's opening-way arrays without uv or normals, and the
                    // matching SelfManager data.
                    for (int i = 0; i < sashLeafObject.transform.childCount; i++)
                    {
                        if (sashLeafObject.transform.GetChild(i).gameObject.name == "OpenWay")
                        {
                            GameObject openWayObject = sashLeafObject.transform.GetChild(i).gameObject;

                            openWayObject.transform.localPosition = new Vector3(
                                openWayObject.transform.localPosition.x,
                                openWayObject.transform.localPosition.y,
                                VirtualCCHelper.GetZValue(openWayObject.name));

                            MeshFilter meshFilter1 = openWayObject.GetComponent<MeshFilter>();
                            Mesh aMesh1 = new Mesh();
                            aMesh1.vertices = _screenLeaf.OpenWayFrameVertices;
                            aMesh1.triangles = _screenLeaf.OpenWayTriangles;

                            meshFilter1.mesh = aMesh1;
                            SelfManager openWaySelfManager =
                                openWayObject.GetComponent<SelfManager>();
                            openWaySelfManager.Vertices4World = _screenLeaf.OpenWayVertices4World;
                            openWaySelfManager.Vertices4 = _screenLeaf.OpenWayVertices4;
                            openWaySelfManager.ptNumber = _screenLeaf.OpenWayPtLength;
                            // FullLine is 0 when LeafOpenWay's underlying value is below 6 and 1
                            // otherwise. For example, a value of 3 gives 0 and a value of 7 gives
                            // 1.
                            openWaySelfManager.FullLine = (int) _screenLeaf.LeafOpenWay < 6 ? 0 : 1;
                        }
                    }

                    sashLeafObject.transform.SetParent(GlassSashObject.transform);
                    _screenLeaf.AttachObject = sashLeafObject;


                    // The rotation is applied last, after parenting and all mesh setup, using the
                    // leaf's opening way and Angle.
                    VirtualCCHelper.SetLeafRotation(sashLeafObject, _screenLeaf.LeafOpenWay, _screenLeaf.Angle);
                }
            }
        }
    }

    #endregion

    #endregion
}
