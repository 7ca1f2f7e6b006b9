/*
 * Turns a FrameParameter into a frame model and a tree of scene objects, in two variants: a
 * FrameCAS built from bar and glass lists, and a FrameA built from a bottom bar, arc bars and an
 * arc glass. Each method first computes the model with CalFrame and creates an empty root
 * GameObject. If the frame depends on another part, the model is added to that part's frame list
 * and the part's parent frame is remembered. Each computed piece then gets its own prefab instance
 * and Mesh, and its SelfManager is filled with vertex data and pointed back at the root. Dimension
 * labels are filled through child objects found by name. A Left or Right join hides the facing
 * vertical labels on both frames, and UpdateStactReleation is called last with the finished root
 * and model.
 */
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using Assets.Scripts.Models;
using Assets.Scripts.Comm;
using DestMath;

partial class DesignCanvas
{
    /// <summary>
    /// Builds a FrameCAS with BarJoinType.Straight45 and runs CalFrame before any of its bar lists,
    /// glass list, labels or brick wall are read, since the rest of the method only copies data
    /// from those computed members into scene objects.
    /// </summary>
    void AddFrameCAS(FrameParameter frameParameter, int _id)
    {
        FrameCAS FrameCAS = new FrameCAS(frameParameter, BarJoinType.Straight45);
        FrameCAS.CalFrame();
        GameObject tFrame = new GameObject();
        // The root object is handed over while it is still unnamed and has no children; every
        // piece created below is parented under it.
        UpdateBoTreeAndPos(frameParameter, _id, tFrame);

        Frame preFrame = null;
        // A negative DependOnID means the frame stands alone: preFrame stays null, and the join
        // section at the end changes only this frame's labels.
        if (frameParameter.DependOnID >= 0)
        {
            if (frameParameter.FrmJoinType == FrameJoinType.WithOutFrameCorner ||
                frameParameter.FrmJoinType == FrameJoinType.WithFrameCorner)
            {
                // For the two corner join types, the ID must resolve to a CornerBarGroup, because
                // the result is used without a null check on the next line.
                CornerBarGroup cornerBarGroup = VirtualCCHelper.GetCCBaseByID(frameParameter.DependOnID) as CornerBarGroup;
                //联接的框加入到角部联接的框列表中
                cornerBarGroup.FrameList.Add(FrameCAS);
                // preFrame is the frame that owns the corner group; its vertical label may be
                // hidden further down, depending on FrmJoinPos.
                preFrame = cornerBarGroup.ParentFrame;
            }
            else if (frameParameter.FrmJoinType == FrameJoinType.SeparationWithJoin ||
               frameParameter.FrmJoinType == FrameJoinType.MiddleInFrame ||
               frameParameter.FrmJoinType == FrameJoinType.SeparationWithOutJoin
               )
            {
                // For the three separation or in-frame join types, the ID must resolve to a
                // JoinBar instead; any other join type leaves preFrame null even when DependOnID
                // is set.
                JoinBar joinBar = VirtualCCHelper.GetCCBaseByID(frameParameter.DependOnID) as JoinBar;
                //联接的框加入到联接杆的框列表中
                joinBar.FrameList.Add(FrameCAS);
                preFrame = joinBar.ParentFrame;
            }
        }
        tFrame.name = "FrameCAS";
        // Links the model to its scene root, so later code can reach the GameObject from the
        // FrameCAS.
        FrameCAS.AttachObject = tFrame;
        #region 创建框所有构建
        //FrameBarList
        if (FrameCAS.FrameBarList != null)
        {
            (FrameCAS.FrameBarList).ForEach(x =>
            {
                // Each outer bar gets a fresh prefab instance and a new Mesh filled from the bar's
                // computed vertices, triangles, UVs and normals. The name joins the bar position
                // with the value from GetGuidHashCode.
                GameObject obj = GameObject.Instantiate(_barPrefab) as GameObject;
                obj.name = x._barPosition.ToString() + "-" + GetGuidHashCode();
                MeshFilter MF = obj.GetComponent<MeshFilter>();
                Mesh me = new Mesh();
                me.vertices = x.Vertices;
                me.triangles = x.Triangles;
                me.uv = x.UVS;
                me.normals = x.Normals;
                MF.mesh = me;

                // A MeshCollider is added only when the prefab does not already carry one, so an
                // existing prefab collider is kept as it is.
                MeshCollider mc = obj.GetComponent<MeshCollider>();
                if (mc == null)
                    obj.AddComponent<MeshCollider>();

                // This is set while obj has no parent, so it acts as a world position; the
                // SetParent call below keeps world position by default.
                obj.transform.localPosition = x.PosOffset3M;

                #region SelfManager
                // The prefab must carry a SelfManager, because it is written to without a null
                // check.
                SelfManager selfManager = obj.GetComponent<SelfManager>();
                selfManager.OwnGameObject = tFrame;
                // Top bars register their LineVertices and TypeName. Every other position
                // registers the full mesh vertices and uses its position name as typeName. Unlike
                // the inner bar lists, this branch does not check LineVertices for null.
                if (x._barPosition == BarPosition.Top)
                {
                    selfManager.typeName = x.TypeName;
                    selfManager.Vertices4World = x.LineVertices;
                    selfManager.ptNumber = x.LineVertices.Length;
                }
                else
                {
                    selfManager.typeName = x._barPosition.ToString();
                    selfManager.Vertices4World = x.Vertices;
                    selfManager.ptNumber = x.Vertices.Length;
                }
                #endregion
                obj.transform.SetParent(tFrame.transform);
                // Stores the scene object on the bar model, so the model can later find its own
                // GameObject.
                x.AttachObject = obj;

            });

            ////画框内固定构件
            FrameCAS.InFrameFixedBarList.ForEach(x =>
            {
                // The inner fixed bars are built only inside the FrameBarList null check, and the
                // list itself is not null-checked. They are placed by CenterPtM3 instead of
                // PosOffset3M.
                GameObject obj = GameObject.Instantiate(_barPrefab) as GameObject;
                obj.name = "FixedBar-" + GetGuidHashCode();
                MeshFilter MF = obj.GetComponent<MeshFilter>();
                Mesh me = new Mesh();
                me.vertices = x.Vertices;
                me.triangles = x.Triangles;
                me.uv = x.UVS;
                me.normals = x.Normals;
                MF.mesh = me;

                MeshCollider mc = obj.GetComponent<MeshCollider>();
                if (mc == null)
                    obj.AddComponent<MeshCollider>();

                obj.transform.localPosition = x.CenterPtM3;

                #region SelfManager
                SelfManager selfManager = obj.GetComponent<SelfManager>();
                selfManager.OwnGameObject = tFrame;
                // A Top bar falls back to the full mesh vertices when it has no LineVertices, so
                // ptNumber always matches the array that is actually registered.
                if (x._barPosition == BarPosition.Top && x.LineVertices != null)
                {
                    selfManager.typeName = x.TypeName;
                    selfManager.Vertices4World = x.LineVertices;
                    selfManager.ptNumber = x.LineVertices.Length;
                }
                else
                {
                    selfManager.typeName = x._barPosition.ToString();
                    selfManager.Vertices4World = x.Vertices;
                    selfManager.ptNumber = x.Vertices.Length;
                }
                #endregion
                obj.transform.SetParent(tFrame.transform);
                x.AttachObject = obj;
            });

            ////画框内可变构件
            FrameCAS.InFrameVariableBarList.ForEach(x =>
            {
                // Inner variable bars follow exactly the fixed-bar steps. Only the name prefix
                // differs, and the same CenterPtM3 placement and Top/LineVertices fallback apply.
                GameObject obj = GameObject.Instantiate(_barPrefab) as GameObject;
                obj.name = "VariableBar-" + GetGuidHashCode();
                MeshFilter MF = obj.GetComponent<MeshFilter>();
                Mesh me = new Mesh();
                me.vertices = x.Vertices;
                me.triangles = x.Triangles;
                me.uv = x.UVS;
                me.normals = x.Normals;
                MF.mesh = me;

                MeshCollider mc = obj.GetComponent<MeshCollider>();
                if (mc == null)
                    obj.AddComponent<MeshCollider>();

                obj.transform.localPosition = x.CenterPtM3;

                #region SelfManager
                SelfManager selfManager = obj.GetComponent<SelfManager>();
                selfManager.OwnGameObject = tFrame;
                if (x._barPosition == BarPosition.Top && x.LineVertices != null)
                {
                    selfManager.typeName = x.TypeName;
                    selfManager.Vertices4World = x.LineVertices;
                    selfManager.ptNumber = x.LineVertices.Length;
                }
                else
                {
                    selfManager.typeName = x._barPosition.ToString();
                    selfManager.Vertices4World = x.Vertices;
                    selfManager.ptNumber = x.Vertices.Length;
                }
                #endregion
                obj.transform.SetParent(tFrame.transform);
                x.AttachObject = obj;
            });

            //画框内可变玻璃
            FrameCAS.InFrameVariableGlassList.ForEach(x =>
            {
                // Variable glass uses _glassPrefab and is placed by PosOffset3M. It always
                // registers TypeName and the full vertices, plus Vertices4, with no Top-position
                // branch.
                GameObject obj = GameObject.Instantiate(_glassPrefab) as GameObject;
                obj.name = "FrameCASVariableGlass-" + GetGuidHashCode();
                MeshFilter MF = obj.GetComponent<MeshFilter>();
                Mesh me = new Mesh();
                me.vertices = x.Vertices;
                me.triangles = x.Triangles;
                me.uv = x.UVS;
                me.normals = x.Normals;
                MF.mesh = me;

                MeshCollider mc = obj.GetComponent<MeshCollider>();
                if (mc == null)
                    obj.AddComponent<MeshCollider>();

                obj.transform.localPosition = x.PosOffset3M;

                #region SelfManager
                SelfManager selfManager = obj.GetComponent<SelfManager>();
                selfManager.typeName = x.TypeName;
                selfManager.Vertices4World = x.Vertices;
                selfManager.Vertices4 = x.Vertices4;
                selfManager.ptNumber = x.Vertices.Length;
                // The glass's OwnGameObject points at the frame root, not at the glass object, the
                // same as for every bar.
                selfManager.OwnGameObject = tFrame;
                #endregion
                obj.transform.SetParent(tFrame.transform);
                x.AttachObject = obj;
            });
        }
        #region 标注线部分
        // The bottom horizontal label is optional. Its prefab is expected to have children named
        // LLine, RLine and CValue; any other child name is ignored, and a child without the
        // expected component is skipped.
        if (FrameCAS.hDownInfoLabel != null)
        {
            GameObject obj = GameObject.Instantiate(_frameHDownInfoLabelPrefab) as GameObject;
            obj.name = "Frame" + FrameCAS.hDownInfoLabel._infoDir.ToString();
            // Parented right away, so the CValue child positioned below with world coordinates
            // ends up under the frame root.
            obj.transform.SetParent(tFrame.transform);
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                if (obj.transform.GetChild(i).name == "LLine")
                {
                    LineRenderer LLine = obj.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (LLine != null)
                    {
                        // SetPositions writes LLineArray into the LineRenderer's existing
                        // positions, so the prefab's position count decides how many points are
                        // used.
                        LLine.SetPositions(FrameCAS.hDownInfoLabel.LLineArray);
                    }
                }
                else if (obj.transform.GetChild(i).name == "RLine")
                {
                    LineRenderer RLine = obj.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (RLine != null)
                    {
                        RLine.SetPositions(FrameCAS.hDownInfoLabel.RLineArray);
                    }
                }
                else if (obj.transform.GetChild(i).name == "CValue")
                {
                    // Uses transform.position, so CenterPos is a world coordinate, unlike the
                    // localPosition used for the mesh pieces.
                    obj.transform.GetChild(i).transform.position = FrameCAS.hDownInfoLabel.CenterPos;
                    TextMesh textMesh = obj.transform.GetChild(i).GetComponent<TextMesh>();
                    if (textMesh != null)
                    {
                        // The text size is set from the label's _infoType before the text is
                        // written. The text is the frame width, rounded by RoundMM and formatted
                        // with MMAccuracy.
                        VirtualCCHelper.UpdateTextSize(textMesh, FrameCAS.hDownInfoLabel._infoType);
                        var _text = VirtualCCHelper.RoundMM(FrameCAS.WidthMM);
                        textMesh.text = _text.ToString(VirtualCCHelper.MMAccuracy);
                    }
                }
            }
            FrameCAS.hDownInfoLabel.AttachObject = obj;
        }
        // The right vertical label works like the bottom one. It uses TLine and BLine children,
        // and shows the rounded HeightMM instead of the width.
        if (FrameCAS.vRightInfoLabel != null)
        {
            GameObject obj = GameObject.Instantiate(_frameVRightInfoLabelPrefab) as GameObject;
            obj.name = "Frame" + FrameCAS.vRightInfoLabel._infoDir.ToString();
            obj.transform.SetParent(tFrame.transform);
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                if (obj.transform.GetChild(i).name == "TLine")
                {
                    LineRenderer TLine = obj.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (TLine != null)
                    {
                        TLine.SetPositions(FrameCAS.vRightInfoLabel.TLineArray);
                    }
                }
                else if (obj.transform.GetChild(i).name == "BLine")
                {
                    LineRenderer TLine = obj.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (TLine != null)
                    {
                        TLine.SetPositions(FrameCAS.vRightInfoLabel.BLineArray);
                    }
                }
                else if (obj.transform.GetChild(i).name == "CValue")
                {
                    obj.transform.GetChild(i).transform.position = FrameCAS.vRightInfoLabel.CenterPos;
                    TextMesh textMesh = obj.transform.GetChild(i).GetComponent<TextMesh>();
                    if (textMesh != null)
                    {
                        VirtualCCHelper.UpdateTextSize(textMesh, FrameCAS.vRightInfoLabel._infoType);
                        var _text = VirtualCCHelper.RoundMM(FrameCAS.HeightMM);
                        textMesh.text = _text.ToString(VirtualCCHelper.MMAccuracy);
                    }
                }
            }
            FrameCAS.vRightInfoLabel.AttachObject = obj;
        }
        #endregion
        // The optional brick wall is parented before its position is set, so Vector3.zero here is
        // local and puts it at the root's origin. Its mesh gets vertices, triangles and UVs but no
        // normals.
        if (FrameCAS.brickWall != null)
        {
            GameObject obj = GameObject.Instantiate(_brickWallPrefab) as GameObject;
            obj.name = "BrickWall";
            obj.transform.SetParent(tFrame.transform);
            MeshFilter MF = obj.GetComponent<MeshFilter>();
            Mesh me = new Mesh();
            me.vertices = FrameCAS.brickWall.Vertices;
            me.triangles = FrameCAS.brickWall.Triangles;
            me.uv = FrameCAS.brickWall.UVS;
            MF.mesh = me;
            // Copies each vertex into _vertices4World by index, so that array must be at least as
            // long as Vertices. For example, 4 vertices fill indices 0 to 3.
            for (int i = 0; i < FrameCAS.brickWall.Vertices.Length; i++)
            {
                FrameCAS.brickWall._vertices4World[i] = FrameCAS.brickWall.Vertices[i];
            }
            obj.transform.localPosition = Vector3.zero;
            SelfManager selfManager = obj.GetComponent<SelfManager>();
            // SelfManager gets the _vertices4World array just filled, but ptNumber is read from
            // the Vertices4World member.
            selfManager.Vertices4World = FrameCAS.brickWall._vertices4World;
            selfManager.Vertices4 = FrameCAS.brickWall.Vertices4;
            selfManager.ptNumber = FrameCAS.brickWall.Vertices4World.Length;
            selfManager.OwnGameObject = tFrame;
            FrameCAS.brickWall.AttachObject = obj;
        }

        #endregion

        #region 框联接部分
        // A Left join hides this frame's right vertical label and preFrame's left one; these are
        // the sides that face each other when the new frame lies left of preFrame. UpdateInfo is
        // called after each flag change so the change takes effect.
        if (frameParameter.FrmJoinPos == FrameJoinPos.Left)
        {
            FrameCAS.vRightShow = false;
            FrameCAS.UpdateInfo();
            if (preFrame != null)
            {
                preFrame.vLeftShow = false;
                preFrame.UpdateInfo();
            }
        }
        else if (frameParameter.FrmJoinPos == FrameJoinPos.Right)
        {
            FrameCAS.vLeftShow = false;
            FrameCAS.UpdateInfo();
            if (preFrame != null)
            {
                preFrame.vRightShow = false;
                preFrame.UpdateInfo();
            }
        }
        #endregion

        // Called last, so it receives the root with all its children, labels and visibility flags
        // already set.
        UpdateStactReleation(_id, tFrame, FrameCAS);

    }

    /// <summary>
    /// Builds a FrameA from the parameter alone, with no bar join type. Its pieces are single
    /// members rather than lists: a bottom bar, an outer arc bar, an arc glass and an optional
    /// inner arc bar. It uses a top horizontal label and a right vertical label.
    /// </summary>
    void AddFrameA(FrameParameter frameParameter, int _id)
    {
        FrameA FrameA = new FrameA(frameParameter);
        FrameA.CalFrame();
        GameObject tFrame = new GameObject();
        UpdateBoTreeAndPos(frameParameter, _id, tFrame);
        Frame preFrame = null;
        // The dependency lookup and preFrame choice are the same as in AddFrameCAS. The ID's
        // object must match the join type, since the cast result is used unchecked.
        if (frameParameter.DependOnID >= 0)
        {
            if (frameParameter.FrmJoinType == FrameJoinType.WithOutFrameCorner ||
                frameParameter.FrmJoinType == FrameJoinType.WithFrameCorner)
            {
                CornerBarGroup cornerBarGroup = VirtualCCHelper.GetCCBaseByID(frameParameter.DependOnID) as CornerBarGroup;
                //联接的框加入到角部联接的框列表中
                cornerBarGroup.FrameList.Add(FrameA);
                preFrame = cornerBarGroup.ParentFrame;
            }
            else if (frameParameter.FrmJoinType == FrameJoinType.SeparationWithJoin ||
               frameParameter.FrmJoinType == FrameJoinType.MiddleInFrame ||
               frameParameter.FrmJoinType == FrameJoinType.SeparationWithOutJoin
               )
            {
                JoinBar joinBar = VirtualCCHelper.GetCCBaseByID(frameParameter.DependOnID) as JoinBar;
                //联接的框加入到联接杆的框列表中
                joinBar.FrameList.Add(FrameA);
                preFrame = joinBar.ParentFrame;
            }
        }
        tFrame.name = "FrameA";
        FrameA.AttachObject = tFrame;
        #region 创建框所有构建
        //BottomBar
        if (FrameA.BottomBar != null)
        {
            // Unlike the FrameCAS outer bars, the bottom bar copies its vertices into
            // _vertices4World, which must be at least as long as Vertices. It then registers that
            // array together with Vertices4, and uses its position name as typeName.
            Bar x = FrameA.BottomBar;
            GameObject obj = GameObject.Instantiate(_barPrefab) as GameObject;
            obj.name = x._barPosition.ToString() + "-" + GetGuidHashCode();
            MeshFilter MF = obj.GetComponent<MeshFilter>();
            Mesh me = new Mesh();
            me.vertices = x.Vertices;
            me.triangles = x.Triangles;
            me.uv = x.UVS;
            me.normals = x.Normals;
            MF.mesh = me;

            MeshCollider mc = obj.GetComponent<MeshCollider>();
            if (mc == null)
                obj.AddComponent<MeshCollider>();

            for (int i = 0; i < x.Vertices.Length; i++)
                x._vertices4World[i] = x.Vertices[i];

            // Set before parenting, so this is a world position that SetParent keeps.
            obj.transform.localPosition = x.PosOffset3M;

            #region SelfManager
            SelfManager selfManager = obj.GetComponent<SelfManager>();
            selfManager.OwnGameObject = tFrame;
            selfManager.typeName = x._barPosition.ToString();
            selfManager.Vertices4World = x._vertices4World;
            selfManager.Vertices4 = x.Vertices4;
            selfManager.ptNumber = x.Vertices4World.Length;

            #endregion
            obj.transform.SetParent(tFrame.transform);
            x.AttachObject = obj;

        }
        ////ArcBarOut
        if (FrameA.ArcBarOut != null)
        {
            GameObject obj = GameObject.Instantiate(_barPrefab) as GameObject;
            // This name has no GetGuidHashCode suffix, unlike the other pieces.
            obj.name = FrameA.ArcBarOut._barPosition.ToString() + "ArcBarOut";
            MeshFilter MF = obj.GetComponent<MeshFilter>();
            Mesh me = new Mesh();
            me.vertices = FrameA.ArcBarOut.Vertices;
            me.triangles = FrameA.ArcBarOut.Triangles;
            me.uv = FrameA.ArcBarOut.UVS;
            me.normals = FrameA.ArcBarOut.Normals;
            MF.mesh = me;

            MeshCollider mc = obj.GetComponent<MeshCollider>();
            if (mc == null)
                obj.AddComponent<MeshCollider>();

            // _vertices4World is filled here, but SelfManager below registers LineVertices for
            // both Vertices4World and Vertices4, with ptNumber taken from LineVertices.
            for (int i = 0; i < FrameA.ArcBarOut.Vertices.Length; i++)
                FrameA.ArcBarOut._vertices4World[i] = FrameA.ArcBarOut.Vertices[i];

            obj.transform.localPosition = FrameA.ArcBarOut.PosOffset3M;

            #region SelfManager
            SelfManager selfManager = obj.GetComponent<SelfManager>();
            selfManager.OwnGameObject = tFrame;
            selfManager.typeName = FrameA.ArcBarOut.TypeName;
            selfManager.Vertices4World = FrameA.ArcBarOut.LineVertices;
            selfManager.Vertices4 = FrameA.ArcBarOut.LineVertices;
            selfManager.ptNumber = FrameA.ArcBarOut.LineVertices.Length;
            #endregion
            obj.transform.SetParent(tFrame.transform);
            FrameA.ArcBarOut.AttachObject = obj;
        }
        if (FrameA.ArcGlass != null)
        {
            // The arc glass uses _glassPrefab. Like the bottom bar, it copies its vertices into
            // _vertices4World and registers that array with Vertices4.
            Glass x = FrameA.ArcGlass;
            GameObject obj = GameObject.Instantiate(_glassPrefab) as GameObject;
            obj.name = "ArcGlass-" + GetGuidHashCode();
            MeshFilter MF = obj.GetComponent<MeshFilter>();
            Mesh me = new Mesh();
            me.vertices = x.Vertices;
            me.triangles = x.Triangles;
            me.uv = x.UVS;
            me.normals = x.Normals;
            MF.mesh = me;

            MeshCollider mc = obj.GetComponent<MeshCollider>();
            if (mc == null)
                obj.AddComponent<MeshCollider>();

            for (int i = 0; i < x.Vertices.Length; i++)
                x._vertices4World[i] = x.Vertices[i];

            obj.transform.localPosition = x.PosOffset3M;

            #region SelfManager
            SelfManager selfManager = obj.GetComponent<SelfManager>();
            selfManager.typeName = x.TypeName;
            selfManager.Vertices4World = x._vertices4World;
            selfManager.Vertices4 = x.Vertices4;
            selfManager.ptNumber = x.Vertices4World.Length;
            #endregion

            // OwnGameObject is set after the SelfManager region. Nothing in between reads it, so
            // the order has no effect.
            selfManager.OwnGameObject = tFrame;
            obj.transform.SetParent(tFrame.transform);
            x.AttachObject = obj;
        }
        // The inner arc bar is built only when SecondArc is true and the bar exists. It follows
        // the outer arc steps, but its name carries a GetGuidHashCode suffix.
        if (FrameA.SecondArc && FrameA.ArcBarIn != null)
        {
            GameObject obj = GameObject.Instantiate(_barPrefab) as GameObject;
            obj.name = FrameA.ArcBarIn._barPosition.ToString() + "ArcBarIn-" + GetGuidHashCode();
            MeshFilter MF = obj.GetComponent<MeshFilter>();
            Mesh me = new Mesh();
            me.vertices = FrameA.ArcBarIn.Vertices;
            me.triangles = FrameA.ArcBarIn.Triangles;
            me.uv = FrameA.ArcBarIn.UVS;
            me.normals = FrameA.ArcBarIn.Normals;
            MF.mesh = me;

            MeshCollider mc = obj.GetComponent<MeshCollider>();
            if (mc == null)
                obj.AddComponent<MeshCollider>();

            for (int i = 0; i < FrameA.ArcBarIn.Vertices.Length; i++)
                FrameA.ArcBarIn._vertices4World[i] = FrameA.ArcBarIn.Vertices[i];

            obj.transform.localPosition = FrameA.ArcBarIn.PosOffset3M;

            #region SelfManager
            SelfManager selfManager = obj.GetComponent<SelfManager>();
            selfManager.OwnGameObject = tFrame;
            selfManager.typeName = FrameA.ArcBarIn.TypeName;
            selfManager.Vertices4World = FrameA.ArcBarIn.LineVertices;
            selfManager.Vertices4 = FrameA.ArcBarIn.LineVertices;
            selfManager.ptNumber = FrameA.ArcBarIn.LineVertices.Length;
            #endregion
            obj.transform.SetParent(tFrame.transform);
            FrameA.ArcBarIn.AttachObject = obj;
        }

        #endregion

        #region 标注线部分
        // The top horizontal label uses _frameHUpInfoLabelPrefab and a "FrameHUp" name prefix. It
        // fills the same LLine, RLine and CValue children and shows the rounded WidthMM.
        if (FrameA.hUpInfoLabel != null)
        {
            GameObject obj = GameObject.Instantiate(_frameHUpInfoLabelPrefab) as GameObject;
            obj.name = "FrameHUp" + FrameA.hUpInfoLabel._infoDir.ToString();
            obj.transform.SetParent(tFrame.transform);
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                if (obj.transform.GetChild(i).name == "LLine")
                {
                    LineRenderer LLine = obj.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (LLine != null)
                    {
                        LLine.SetPositions(FrameA.hUpInfoLabel.LLineArray);
                    }
                }
                else if (obj.transform.GetChild(i).name == "RLine")
                {
                    LineRenderer RLine = obj.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (RLine != null)
                    {
                        RLine.SetPositions(FrameA.hUpInfoLabel.RLineArray);
                    }
                }
                else if (obj.transform.GetChild(i).name == "CValue")
                {
                    // CenterPos is applied as a world position, which is correct only because the
                    // label is already parented at this point.
                    obj.transform.GetChild(i).transform.position = FrameA.hUpInfoLabel.CenterPos;
                    TextMesh textMesh = obj.transform.GetChild(i).GetComponent<TextMesh>();
                    if (textMesh != null)
                    {
                        VirtualCCHelper.UpdateTextSize(textMesh, FrameA.hUpInfoLabel._infoType);
                        var _text = VirtualCCHelper.RoundMM(FrameA.WidthMM);
                        textMesh.text = _text.ToString(VirtualCCHelper.MMAccuracy);
                    }
                }
            }
            FrameA.hUpInfoLabel.AttachObject = obj;
        }
        // The right vertical label is filled exactly as in AddFrameCAS, with the rounded HeightMM
        // as text.
        if (FrameA.vRightInfoLabel != null)
        {
            GameObject obj = GameObject.Instantiate(_frameVRightInfoLabelPrefab) as GameObject;
            obj.name = "Frame" + FrameA.vRightInfoLabel._infoDir.ToString();
            obj.transform.SetParent(tFrame.transform);
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                if (obj.transform.GetChild(i).name == "TLine")
                {
                    LineRenderer TLine = obj.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (TLine != null)
                    {
                        TLine.SetPositions(FrameA.vRightInfoLabel.TLineArray);
                    }
                }
                else if (obj.transform.GetChild(i).name == "BLine")
                {
                    LineRenderer TLine = obj.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (TLine != null)
                    {
                        TLine.SetPositions(FrameA.vRightInfoLabel.BLineArray);
                    }
                }
                else if (obj.transform.GetChild(i).name == "CValue")
                {
                    obj.transform.GetChild(i).transform.position = FrameA.vRightInfoLabel.CenterPos;
                    TextMesh textMesh = obj.transform.GetChild(i).GetComponent<TextMesh>();
                    if (textMesh != null)
                    {
                        VirtualCCHelper.UpdateTextSize(textMesh, FrameA.vRightInfoLabel._infoType);
                        var _text = VirtualCCHelper.RoundMM(FrameA.HeightMM);
                        textMesh.text = _text.ToString(VirtualCCHelper.MMAccuracy);
                    }
                }
            }
            FrameA.vRightInfoLabel.AttachObject = obj;
        }
        #endregion

        #region 框联接部分
        // Same visibility rule as AddFrameCAS. A Left join hides FrameA's right label and
        // preFrame's left label, calling UpdateInfo after each change.
        if (frameParameter.FrmJoinPos == FrameJoinPos.Left)
        {
            FrameA.vRightShow = false;
            FrameA.UpdateInfo();
            if (preFrame != null)
            {
                preFrame.vLeftShow = false;
                preFrame.UpdateInfo();
            }
        }
        else if (frameParameter.FrmJoinPos == FrameJoinPos.Right)
        {
            FrameA.vLeftShow = false;
            FrameA.UpdateInfo();
            if (preFrame != null)
            {
                preFrame.vRightShow = false;
                preFrame.UpdateInfo();
            }
        }
        #endregion

        // Runs last, after every FrameA piece, label and visibility flag is in place.
        UpdateStactReleation(_id, tFrame, FrameA);

    }
}
