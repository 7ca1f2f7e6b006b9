/*
 * Turns geometry held by the Comm model objects into Unity GameObjects for the variable parts of a
 * design, and removes them again. Each Add method instantiates a prefab or a new GameObject, fills
 * a new Mesh from the element's Vertices, Triangles, UVS and Normals, and fills in SelfManager
 * data where the prefab carries it. It then parents the object under the owning model's scene
 * object and stores it back in the element's AttachObject. The Clean methods destroy what those
 * references point to, or for glass every child of the glass object, and several also null the
 * references or clear the model lists. Overloads taking UI parameter objects only unwrap the model
 * and pass it on.
 */
using Assets.Scripts.Models;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Comm = Assets.Scripts.Comm;

/// <summary>
/// 设计面板处理
/// </summary>
partial class DesignCanvas : MonoBehaviour
{
    /// <summary>
    /// 增加可变物EXT_FRAME_A 
    /// </summary>
    /// <param name="frameA"></param>
    public void AddFrameAVariable(Comm.FrameA frameA)
    {
        if (frameA == null)
        {
            return;
        }

        // frameObject is the parent of every object built below and the OwnGameObject given to
        // each SelfManager, so frameA.AttachObject must already exist.
        var frameObject = frameA.AttachObject;

        //可变Bar
        frameA.InFrameVariableBarList.ForEach(x =>
        {
            // Each bar in the list gets its own new prefab instance on every call.
            GameObject variableBarObj = Instantiate(_barPrefab) as GameObject;
            variableBarObj.name = "VariableBar_" + x._barPosition + "-" + GetGuidHashCode();
            MeshFilter variableBarMF = variableBarObj.GetComponent<MeshFilter>();

            Mesh variableBar_mesh = new Mesh();
            // Vertices are assigned before triangles because Unity checks triangle indices against
            // the current vertex count when triangles are set.
            variableBar_mesh.vertices = x.Vertices;
            variableBar_mesh.triangles = x.Triangles;
            variableBar_mesh.uv = x.UVS;
            variableBar_mesh.normals = x.Normals;
            variableBarMF.mesh = variableBar_mesh;

            MeshCollider variableBarMC = variableBarObj.GetComponent<MeshCollider>();
            // A collider is added only when the prefab lacks one. A MeshCollider added after the
            // MeshFilter holds its mesh takes that mesh, while a collider already on the prefab is
            // left as it is.
            if (variableBarMC == null)
            {
                variableBarObj.AddComponent<MeshCollider>();
            }
            // The position is set while the object has no parent, so it acts as a world position.
            // SetParent below keeps world position by default, so the bar stays at CenterPtM3's x
            // and y, with z fixed at -0.001, whatever the frame's transform is.
            variableBarObj.transform.localPosition = new Vector3(x.CenterPtM3.x, x.CenterPtM3.y, -0.001f);

            SelfManager variableBar_self = variableBarObj.GetComponent<SelfManager>();
            variableBar_self.OwnGameObject = frameObject;
            // Top bars that carry outline points give SelfManager those points, their count and
            // Vertices4. Every other bar hands over its mesh vertices and uses the enum name as
            // typeName, leaving Vertices4 unset; for example, a Top bar with null LineVertices
            // gets "Top".
            if (x._barPosition == BarPosition.Top && x.LineVertices != null)
            {
                variableBar_self.typeName = x.TypeName;
                variableBar_self.Vertices4World = x.LineVertices;
                variableBar_self.Vertices4 = x.LineVertices;
                variableBar_self.ptNumber = x.LineVertices.Length;
            }
            else
            {
                variableBar_self.typeName = x._barPosition.ToString();
                variableBar_self.Vertices4World = x.Vertices;
                variableBar_self.ptNumber = x.Vertices4World.Length;
            }

            variableBarObj.transform.SetParent(frameObject.transform);
            // The model keeps the link from the bar data to its scene object. A second call
            // overwrites it without destroying the earlier instance.
            x.AttachObject = variableBarObj;
        });
        //可变Glass
        frameA.InFrameVariableGlassList.ForEach(x =>
        {
            // Glass panes share one fixed name, so they cannot be told apart by name; the
            // element's AttachObject is the way back to each one.
            GameObject variableGlassObj = Instantiate(_glassPrefab) as GameObject;
            variableGlassObj.name = "FrameAVariableGlass";
            MeshFilter variableGlassMF = variableGlassObj.GetComponent<MeshFilter>();

            Mesh variableBar_mesh = new Mesh();
            variableBar_mesh.vertices = x.Vertices;
            variableBar_mesh.triangles = x.Triangles;
            variableBar_mesh.uv = x.UVS;
            variableBar_mesh.normals = x.Normals;
            variableGlassMF.mesh = variableBar_mesh;

            MeshCollider variableGlassMC = variableGlassObj.GetComponent<MeshCollider>();
            if (variableGlassMC == null)
            {
                variableGlassObj.AddComponent<MeshCollider>();
            }
            // As with the bars, PosOffset3M is applied before parenting and so is kept as a world
            // position, here including its own z.
            variableGlassObj.transform.localPosition = x.PosOffset3M;

            SelfManager variableGlass_self = variableGlassObj.GetComponent<SelfManager>();
            // Unlike the bars, glass always passes TypeName and its mesh vertices to SelfManager,
            // and Vertices4 is not set.
            variableGlass_self.typeName = x.TypeName;
            variableGlass_self.Vertices4World = x.Vertices;
            variableGlass_self.ptNumber = x.Vertices4World.Length;
            variableGlass_self.OwnGameObject = frameObject;

            variableGlassObj.transform.SetParent(frameObject.transform);
            x.AttachObject = variableGlassObj;
        });

        //二号弧线内边
        if (frameA.SecondArc)
        {
            // The inner arc bar is built only when SecondArc is set and ArcBarIn exists. If either
            // condition fails, the frame keeps just the list parts above.
            if (frameA.ArcBarIn != null)
            {
                GameObject barInObject = Instantiate(_barPrefab) as GameObject;
                barInObject.name = frameA.ArcBarIn._barPosition + "ArcBarIn";
                MeshFilter barIn_MF = barInObject.GetComponent<MeshFilter>();

                Mesh barIn_mesh = new Mesh();
                barIn_mesh.vertices = frameA.ArcBarIn.Vertices;
                barIn_mesh.triangles = frameA.ArcBarIn.Triangles;
                barIn_mesh.uv = frameA.ArcBarIn.UVS;
                barIn_mesh.normals = frameA.ArcBarIn.Normals;
                barIn_MF.mesh = barIn_mesh;

                MeshCollider barIn_MC = barInObject.GetComponent<MeshCollider>();
                if (barIn_MC == null)
                {
                    barInObject.AddComponent<MeshCollider>();
                }
                // The arc bar is placed from PosOffset3M rather than a center point, with the same
                // -0.001 z. Assigning before SetParent has the same world-position effect as for
                // the other bars.
                barInObject.transform.localPosition = new Vector3(frameA.ArcBarIn.PosOffset3M.x, frameA.ArcBarIn.PosOffset3M.y, -0.001f);

                SelfManager barIn_self = barInObject.GetComponent<SelfManager>();
                barIn_self.OwnGameObject = frameObject;
                barIn_self.typeName = frameA.ArcBarIn.TypeName;
                // SelfManager always receives LineVertices here, so ArcBarIn.LineVertices must not
                // be null whenever ArcBarIn exists.
                barIn_self.Vertices4World = frameA.ArcBarIn.LineVertices;
                barIn_self.Vertices4 = frameA.ArcBarIn.LineVertices;
                barIn_self.ptNumber = frameA.ArcBarIn.LineVertices.Length;
                barInObject.transform.SetParent(frameObject.transform);
                frameA.ArcBarIn.AttachObject = barInObject;
            }
        }
    }

    /// <summary>
    /// 清除面板可变物体
    /// </summary>
    /// <param name="paramterObj"></param>
    public void CleanFrameUCVariable(UIFrameUCParameter paramterObj)
    {
        // A null Frame is skipped, but paramterObj itself has to be non-null.
        if (paramterObj.Frame != null)
        {
            CleanFrameUCVariable(paramterObj.Frame);
        }
    }

    /// <summary>
    /// 清除面板可变物体
    /// </summary>
    /// <param name="frameUC"></param>
    public void CleanFrameUCVariable(Comm.FrameUC frameUC)
    {
        if (frameUC != null)
        {
            // Each corner's four slots are passed by ref, so DeleteBar and DeleteArcBar null the
            // corner's own field and not a copy. All four corners must be non-null, but an empty
            // slot inside a corner is skipped.
            DeleteBar(ref frameUC.uCorner0.rectangleHBar);
            DeleteBar(ref frameUC.uCorner0.rectangleVBar);
            DeleteBar(ref frameUC.uCorner0.bevelEdgeBar);
            DeleteArcBar(ref frameUC.uCorner0.arcBar);

            DeleteBar(ref frameUC.uCorner1.rectangleHBar);
            DeleteBar(ref frameUC.uCorner1.rectangleVBar);
            DeleteBar(ref frameUC.uCorner1.bevelEdgeBar);
            DeleteArcBar(ref frameUC.uCorner1.arcBar);

            DeleteBar(ref frameUC.uCorner2.rectangleHBar);
            DeleteBar(ref frameUC.uCorner2.rectangleVBar);
            DeleteBar(ref frameUC.uCorner2.bevelEdgeBar);
            DeleteArcBar(ref frameUC.uCorner2.arcBar);

            DeleteBar(ref frameUC.uCorner3.rectangleHBar);
            DeleteBar(ref frameUC.uCorner3.rectangleVBar);
            DeleteBar(ref frameUC.uCorner3.bevelEdgeBar);
            DeleteArcBar(ref frameUC.uCorner3.arcBar);
        }
    }

    /// <summary>
    /// Destroys the bar's scene object if it has one, then drops the model reference through ref.
    /// Unity's Destroy takes effect at the end of the frame, so the GameObject is still in the
    /// hierarchy until then, while the bar reference is gone at once.
    /// </summary>
    private void DeleteBar(ref Comm.Bar _target)
    {
        if (_target != null)
        {
            if (_target.AttachObject != null)
            {
                GameObject.Destroy(_target.AttachObject);
            }
            _target = null;
        }
    }

    /// <summary>
    /// Same steps as DeleteBar for the ArcBar type. A separate method is needed because a ref
    /// argument must match the parameter type exactly.
    /// </summary>
    private void DeleteArcBar(ref Comm.ArcBar _target)
    {
        if (_target != null)
        {
            if (_target.AttachObject != null)
            {
                GameObject.Destroy(_target.AttachObject);
            }
            _target = null;
        }
    }

    /// <summary>
    /// 增加面板可变物体
    /// </summary>
    /// <param name="paramterObj"></param>
    public void AddFrameUCVariable(UIFrameUCParameter paramterObj)
    {
        // Unlike the Clean overload, this passes Frame on without a null check, and the called
        // method then returns on null.
        AddFrameUCVariable(paramterObj.Frame);
    }

    /// <summary>
    /// 增加面板可变物体
    /// </summary>
    /// <param name="frameUC"></param>
    public void AddFrameUCVariable(Comm.FrameUC frameUC)
    {
        if (frameUC == null)
        {
            return;
        }
        // The same frameObject is handed to AddFrameUC for each of the four corners, processed in
        // order 0 to 3.
        GameObject frameObject = frameUC.AttachObject;

        AddFrameUC(frameObject, frameUC.uCorner0);
        AddFrameUC(frameObject, frameUC.uCorner1);
        AddFrameUC(frameObject, frameUC.uCorner2);
        AddFrameUC(frameObject, frameUC.uCorner3);
    }

    /// <summary>
    /// 清除面板可变物体
    /// </summary>
    /// <param name="paramterObj"></param>
    public void CleanGlassVariable(UIGlassParameter paramterObj)
    {
        if (paramterObj.Glass != null)
        {
            CleanGlassVariable(paramterObj.Glass);
        }
    }

    /// <summary>
    /// 清除面板可变物体
    /// </summary>
    /// <param name="glass"></param>
    void CleanGlassVariable(Comm.Glass glass)
    {
        if (glass != null)
        {
            // Walks the children from last to first and destroys each one. This removes the holes,
            // line press and GT objects the Add methods parent here, as well as any other child.
            // glass.AttachObject must exist, and because Destroy is deferred, childCount does not
            // shrink during the loop.
            for (int i = glass.AttachObject.transform.childCount - 1; i >= 0; i--)
            {
                if (glass.AttachObject.transform.GetChild(i) != null)
                {
                    GameObject.Destroy(glass.AttachObject.transform.GetChild(i).gameObject);
                }
            }
        }
    }

    /// <summary>
    /// 增加面板可变物体
    /// </summary>
    /// <param name="paramterObj"></param>
    public void AddGlassVariable(UIGlassParameter paramterObj)
    {
        // The four builders run in this order, and each returns on a null glass. None of them
        // removes earlier children, so objects from a previous call stay until CleanGlassVariable
        // destroys them.
        AddGlassHoleVariable(paramterObj.Glass);
        AddGlassLinePressVariable(paramterObj.Glass);
        AddGlassGT_NormalVariable(paramterObj.Glass);
        AddGlassGT_CCVariable(paramterObj.Glass);
    }

    /// <summary>
    /// 增加面板可变物体
    /// </summary>
    /// <param name="glass"></param>
    void AddGlassHoleVariable(Comm.Glass glass)
    {
        if (glass == null)
        {
            return;
        }

        //孔洞
        if (glass.CircleHoleList != null)
        {
            glass.CircleHoleList.ForEach(x =>
            {
                // GetHolePosM gives the hole position, and subtracting CenterPtM makes it relative
                // to the glass object. For example, a hole at (1.2, 0.8) on glass centred at (1.0,
                // 0.5) lands at local (0.2, 0.3), with z set to HoleZValue.
                Vector2 _holeOffsetPt = glass.GetHolePosM(x);
                GameObject glassHoleObject = Instantiate(_glassHolePrefab) as GameObject;
                glassHoleObject.name = "GlassHole-" + GetGuidHashCode();
                MeshFilter glassHole_MF = glassHoleObject.GetComponent<MeshFilter>();

                // The hole mesh comes ready-made from GetHoleMesh instead of being filled from
                // arrays here.
                glassHole_MF.mesh = glass.GetHoleMesh(x);
                // Here SetParent comes before localPosition, so the value really is local to the
                // glass, unlike in the bar code above.
                glassHoleObject.transform.SetParent(glass.AttachObject.transform);
                glassHoleObject.transform.localPosition = new Vector3((_holeOffsetPt - glass.CenterPtM).x, (_holeOffsetPt - glass.CenterPtM).y, Comm.Glass.HoleZValue);
                x.AttachObject = glassHoleObject;
            });
        }

        if (glass.RectHoleList != null)
        {
            // Rectangular holes follow the same steps as circular ones, with the same prefab and
            // the same GetHolePosM and GetHoleMesh calls.
            glass.RectHoleList.ForEach(x =>
            {
                Vector2 _holeOffsetPt = glass.GetHolePosM(x);
                GameObject glassHoleObject = Instantiate(_glassHolePrefab) as GameObject;
                glassHoleObject.name = "GlassHole-" + GetGuidHashCode();
                MeshFilter glassHole_MF = glassHoleObject.GetComponent<MeshFilter>();

                glassHole_MF.mesh = glass.GetHoleMesh(x);
                glassHoleObject.transform.SetParent(glass.AttachObject.transform);
                glassHoleObject.transform.localPosition = new Vector3((_holeOffsetPt - glass.CenterPtM).x, (_holeOffsetPt - glass.CenterPtM).y, Comm.Glass.HoleZValue);
                x.AttachObject = glassHoleObject;
            });
        }
    }

    /// <summary>
    /// 增加面板可变物体
    /// </summary>
    /// <param name="glass"></param>
    void AddGlassLinePressVariable(Comm.Glass glass)
    {
        if (glass == null)
        {
            return;
        }

        if (glass.LinePress != null)
        {
            var LPPrefab = Resources.Load("Prefab/LinePress", typeof(GameObject));
            GameObject glassLinePressObject = Instantiate(LPPrefab) as GameObject;
            glassLinePressObject.name = "LinePress-" + Math.Abs(Guid.NewGuid().ToString().GetHashCode()) + "-"
                + GetGuidHashCode();
            MeshFilter glassHole_MF = glassLinePressObject.GetComponent<MeshFilter>();

            Mesh linePress_mesh = new Mesh();
            linePress_mesh.vertices = glass.LinePress.Vertices;
            linePress_mesh.triangles = glass.LinePress.Triangles;
            linePress_mesh.uv = glass.LinePress.UVS;
            linePress_mesh.normals = glass.LinePress.Normals;
            glassHole_MF.mesh = linePress_mesh;

            glassLinePressObject.transform.SetParent(glass.AttachObject.transform);
            // The line press sits at the glass origin, offset only in z by LinePressZValue, so its
            // vertices are placed relative to the glass object's origin.
            glassLinePressObject.transform.localPosition = new Vector3(0, 0, Comm.Glass.LinePressZValue);
            glass.LinePress.AttachObject = glassLinePressObject;

            //线压射线拾取数据联动
            if (glass.LinePress.LinePressPtList != null)
            {
                PressLineSelfManager p_Self = glassLinePressObject.GetComponent<PressLineSelfManager>();

                if (p_Self != null)
                {
                    p_Self.VerticesWorld = glass.LinePress.LinePressPtList.ToArray();
                }
            }
        }
    }

    /// <summary>
    /// 增加面板可变物体
    /// </summary>
    /// <param name="glass"></param>
    void AddGlassGT_NormalVariable(Comm.Glass glass)
    {
        if (glass == null)
        {
            return;
        }

        if (glass.Gt_Normal != null)
        {
            // GTNormal is placed like the line press, at the glass origin with GT_NormalZValue as
            // z, and it keeps the prefab's own material.
            GameObject prefab = Resources.Load("Prefab/Draw/GTNormal", typeof(GameObject)) as GameObject;
            GameObject glassGT_NormalObject = Instantiate(prefab);
            glassGT_NormalObject.name = "GTNormal-" + Math.Abs(Guid.NewGuid().ToString().GetHashCode());
            MeshFilter glassGT_NormalObject_MF = glassGT_NormalObject.GetComponent<MeshFilter>();

            Mesh glassGT_NormalObject_Mesh = new Mesh();
            glassGT_NormalObject_Mesh.vertices = glass.Gt_Normal.Vertices;
            glassGT_NormalObject_Mesh.triangles = glass.Gt_Normal.Triangles;
            glassGT_NormalObject_Mesh.uv = glass.Gt_Normal.UVS;
            glassGT_NormalObject_Mesh.normals = glass.Gt_Normal.Normals;
            glassGT_NormalObject_MF.mesh = glassGT_NormalObject_Mesh;

            glassGT_NormalObject.transform.SetParent(glass.AttachObject.transform);
            glassGT_NormalObject.transform.localPosition = new Vector3(0, 0, Comm.Glass.GT_NormalZValue);
            glass.Gt_Normal.AttachObject = glassGT_NormalObject;
        }
    }

    /// <summary>
    /// 增加面板可变物体
    /// </summary>
    /// <param name="glass"></param>
    void AddGlassGT_CCVariable(Comm.Glass glass)
    {
        if (glass == null)
        {
            return;
        }

        if (glass.Gt_CC != null)
        {
            // A negative CurrentCCGTIndex stops the method before any object or mesh is created,
            // so nothing needs undoing.
            if (glass.CurrentCCGTIndex < 0)
                return;

            GameObject prefab = Resources.Load("Prefab/Draw/GTCC", typeof(GameObject)) as GameObject;
            GameObject glassGT_CCObject = Instantiate(prefab);
            glassGT_CCObject.name = "GTCC-" + Math.Abs(Guid.NewGuid().ToString().GetHashCode());
            MeshFilter glassGT_CCObject_MF = glassGT_CCObject.GetComponent<MeshFilter>();

            Mesh glassGT_CCObject_Mesh = new Mesh();
            glassGT_CCObject_Mesh.vertices = glass.Gt_CC.Vertices;
            glassGT_CCObject_Mesh.triangles = glass.Gt_CC.Triangles;
            glassGT_CCObject_Mesh.uv = glass.Gt_CC.UVS;
            glassGT_CCObject_Mesh.normals = glass.Gt_CC.Normals;
            glassGT_CCObject_MF.mesh = glassGT_CCObject_Mesh;

            // new Material copies the shared asset, so the texture loaded below changes only this
            // instance and not Mat_GT_CC itself.
            Material gt_cc_mat = new Material(Resources.Load<Material>("Materials/Mat_GT_CC"));

            // The index is matched against each entry's id and is not used as a list position. For
            // example, index 3 picks the entry whose id is 3, wherever it sits in the list.
            var cc_gt = Comm.VirtualCCHelper.CurrentGTData.Find(item => item.id == glass.CurrentCCGTIndex);
            if (cc_gt == null)
            {
                // On a miss, the material, mesh and instance made so far are destroyed, and
                // Gt_CC.AttachObject keeps its previous value.
                Debug.LogError("获取cc 隔条 对象错误 index:" + glass.CurrentCCGTIndex);
                Destroy(gt_cc_mat);
                Destroy(glassGT_CCObject_Mesh);
                Destroy(glassGT_CCObject);
                return;
            }

            // Only the file name of thumb_url is kept and joined to GTFolderPath. For example, a
            // thumb_url ending in "gt/a.png" gives GTFolderPath plus "a.png", which is handed to
            // the loader together with gt_cc_mat.
            AsyncLoadImageSingleton.Instance.LoadMatTexture(gt_cc_mat, Comm.VirtualCCHelper.GTFolderPath + System.IO.Path.GetFileName(cc_gt.thumb_url));

            MeshRenderer glassGT_CCObject_Mesh_MR = glassGT_CCObject.GetComponent<MeshRenderer>();

            glassGT_CCObject_Mesh_MR.material = gt_cc_mat;

            glassGT_CCObject.transform.SetParent(glass.AttachObject.transform);
            glassGT_CCObject.transform.localPosition = new Vector3(0, 0, Comm.Glass.GT_CCZValue);
            glass.Gt_CC.AttachObject = glassGT_CCObject;
        }
    }

    /// <summary>
    /// 清除面板可变物体
    /// </summary>
    /// <param name="paramterObj"></param>
    public void CleanFrameTFVariable(UIFrameTFParameter paramterObj)
    {
        if (paramterObj.Frame != null)
        {
            CleanFrameTFVariable(paramterObj.Frame);
        }
    }

    /// <summary>
    /// 清除面板可变物体
    /// </summary>
    /// <param name="frameTF"></param>
    public void CleanFrameTFVariable(Comm.FrameTF frameTF)
    {
        if (frameTF != null)
        {
            // Every divide bar and divide glass object is destroyed and both lists are emptied, so
            // the model drops the divide data itself and not just the scene objects. An
            // AddFrameTFVariable call afterwards finds empty lists and builds nothing.
            frameTF.DivideBarList.ForEach(x => { GameObject.Destroy(x.AttachObject); });
            frameTF.DivideBarList.Clear();
            frameTF.DivideGlassList.ForEach(x => { GameObject.Destroy(x.AttachObject); });
            frameTF.DivideGlassList.Clear();
        }
    }

    /// <summary>
    /// 增加面板可变物体
    /// </summary>
    /// <param name="paramterObj"></param>
    public void AddFrameTFVariable(UIFrameTFParameter paramterObj)
    {
        if (paramterObj.Frame != null)
        {
            AddFrameTFVariable(paramterObj.Frame);
        }
    }

    /// <summary>
    /// 增加面板可变物体
    /// </summary>
    /// <param name="frameTF"></param>
    public void AddFrameTFVariable(Comm.FrameTF frameTF)
    {
        if (frameTF == null)
        {
            return;
        }

        // frameObject is the parent and the SelfManager owner for every divide part, so
        // frameTF.AttachObject must exist.
        GameObject frameObject = frameTF.AttachObject;

        // Divide bars repeat the variable-bar steps of AddFrameAVariable, except that CenterPtM3
        // is used whole, z included, instead of a fixed -0.001.
        frameTF.DivideBarList.ForEach(x =>
        {
            GameObject divideBarObj = Instantiate(_barPrefab) as GameObject;
            divideBarObj.name = "DivideBar-" + GetGuidHashCode();
            MeshFilter variableBarMF = divideBarObj.GetComponent<MeshFilter>();

            Mesh divideBar_mesh = new Mesh();
            divideBar_mesh.vertices = x.Vertices;
            divideBar_mesh.triangles = x.Triangles;
            divideBar_mesh.uv = x.UVS;
            divideBar_mesh.normals = x.Normals;
            variableBarMF.mesh = divideBar_mesh;

            MeshCollider variableBarMC = divideBarObj.GetComponent<MeshCollider>();
            if (variableBarMC == null)
            {
                divideBarObj.AddComponent<MeshCollider>();
            }
            // This is assigned before SetParent, so it is kept as a world position.
            divideBarObj.transform.localPosition = x.CenterPtM3;

            SelfManager barIn_self = divideBarObj.GetComponent<SelfManager>();
            barIn_self.OwnGameObject = frameObject;
            if (x._barPosition == BarPosition.Top && x.LineVertices != null)
            {
                barIn_self.typeName = x.TypeName;
                barIn_self.Vertices4World = x.LineVertices;
                barIn_self.Vertices4 = x.LineVertices;
                barIn_self.ptNumber = x.LineVertices.Length;
            }
            else
            {
                barIn_self.typeName = x._barPosition.ToString();
                barIn_self.Vertices4World = x.Vertices;
                barIn_self.ptNumber = x.Vertices4World.Length;
            }

            divideBarObj.transform.SetParent(frameObject.transform);
            x.AttachObject = divideBarObj;
        });

        // Divide glass follows the frameA glass steps, with a generated name instead of a fixed
        // one.
        frameTF.DivideGlassList.ForEach(x =>
        {
            GameObject glassObj = Instantiate(_glassPrefab) as GameObject;
            glassObj.name = "DivideGlass-" + GetGuidHashCode();
            MeshFilter glassMF = glassObj.GetComponent<MeshFilter>();

            Mesh glass_mesh = new Mesh();
            glass_mesh.vertices = x.Vertices;
            glass_mesh.triangles = x.Triangles;
            glass_mesh.uv = x.UVS;
            glass_mesh.normals = x.Normals;
            glassMF.mesh = glass_mesh;

            MeshCollider variableBarMC = glassObj.GetComponent<MeshCollider>();
            if (variableBarMC == null)
            {
                glassObj.AddComponent<MeshCollider>();
            }
            glassObj.transform.localPosition = x.PosOffset3M;

            SelfManager glassObj_self = glassObj.GetComponent<SelfManager>();
            glassObj_self.typeName = x.TypeName;
            glassObj_self.Vertices4World = x.Vertices;
            glassObj_self.ptNumber = x.Vertices4World.Length;
            glassObj_self.OwnGameObject = frameObject;

            glassObj.transform.SetParent(frameObject.transform);
            x.AttachObject = glassObj;
        });
    }

    /// <summary>
    /// 清除防护窗可变物
    /// </summary>
    /// <param name="_securityFrame"></param>
    public void CleanSecurityFrameVariable(Comm.SecurityFrame _securityFrame)
    {
        if (_securityFrame == null)
        {
            return;
        }

        // Without a scene object, the bar list is left as it is and not even cleared; both checks
        // must pass before anything is destroyed.
        if (_securityFrame.AttachObject == null)
        {
            return;
        }

        _securityFrame.SecurityBarList.ForEach(item =>
        {
            GameObject.Destroy(item.AttachObject);
        });
        // Clearing the list discards the bar data, so a later AddSecurityFrameBarVariable has
        // nothing to build until the list is filled again.
        _securityFrame.SecurityBarList.Clear();
    }

    /// <summary>
    /// 增加防护窗可变物体
    /// </summary>
    /// <param name="_securityFrame"></param>
    public void AddSecurityFrameBarVariable(Comm.SecurityFrame _securityFrame)
    {
        // Bars are parented to SecurityListGameObject, while their SelfManager owner is the
        // frame's AttachObject. Both must exist, and _securityFrame must be non-null because it is
        // not checked.
        GameObject securityBarObject = _securityFrame.SecurityListGameObject;
        _securityFrame.SecurityBarList.ForEach(SecBar =>
        {
            GameObject barInObject = Instantiate(_barPrefab) as GameObject;
            barInObject.name = "SecBar-" + GetGuidHashCode();

            MeshFilter barIn_MF = barInObject.GetComponent<MeshFilter>();

            Mesh barIn_mesh = new Mesh();
            barIn_mesh.vertices = SecBar.Vertices;
            barIn_mesh.triangles = SecBar.Triangles;
            barIn_mesh.uv = SecBar.UVS;
            barIn_mesh.normals = SecBar.Normals;
            barIn_MF.mesh = barIn_mesh;

            MeshCollider barIn_MC = barInObject.GetComponent<MeshCollider>();
            if (barIn_MC == null)
            {
                barInObject.AddComponent<MeshCollider>();
            }

            // Copies each mesh vertex into _vertices4World element by element, so that array must
            // already hold at least Vertices.Length entries. The existing array is filled rather
            // than replaced, so anything holding it sees the new values.
            for (int i = 0; i < SecBar.Vertices.Length; i++)
            {
                SecBar._vertices4World[i] = SecBar.Vertices[i];
            }
            barInObject.transform.localPosition = SecBar.PosOffset3M;

            SelfManager barIn_self = barInObject.GetComponent<SelfManager>();
            // SelfManager receives the _vertices4World array itself, while ptNumber is read from
            // the Vertices4World property.
            barIn_self.Vertices4World = SecBar._vertices4World;
            barIn_self.Vertices4 = SecBar.Vertices4;

            barIn_self.ptNumber = SecBar.Vertices4World.Length;
            barIn_self.OwnGameObject = _securityFrame.AttachObject;
            barInObject.transform.SetParent(securityBarObject.transform);
            SecBar.AttachObject = barInObject;
        });
    }

    /// <summary>
    /// 清除开扇KFC物体
    /// </summary>
    /// <param name="paramterObj"></param>
    public void CleanGlassLeafTORMENEXVariable(UIGlassLeafParameter paramterObj)
    {
        if (paramterObj.GlassLeaf != null)
        {
            CleanGlassLeafTORMENEXVariable(paramterObj.GlassLeaf);
        }
    }

    /// <summary>
    /// 清除开扇KFC物体
    /// </summary>
    /// <param name="glassLeaf"></param>
    void CleanGlassLeafTORMENEXVariable(Comm.Leaf glassLeaf)
    {
        if (glassLeaf != null)
        {
            // Only the TORMENEX container is destroyed, taking its children with it; the leaf's
            // Object_TORMENEX field is not cleared here.
            if (glassLeaf.Object_TORMENEX != null)
            {
                GameObject.Destroy(glassLeaf.Object_TORMENEX);
            }
        }
    }

    /// <summary>
    /// 增加开扇KFC物体
    /// </summary>
    /// <param name="paramterObj"></param>
    public void AddGlassLeafTORMENEXVariable(UIGlassLeafParameter paramterObj)
    {
        if (paramterObj == null || paramterObj.GlassLeaf == null)
        {
            return;
        }

        // With None nothing is built, and an earlier TORMENEX object is not removed here.
        if (paramterObj.GlassLeaf.DoorTORMENEX == Comm.DoorTORMENEXEnum.None)
        {
            return;
        }
        CreateTORMENEXLeaf(paramterObj.GlassLeaf);
    }

    //增加开扇KFC物体(单扇)
    void CreateTORMENEXLeaf(Comm.Leaf _leaf)
    {
        Comm.Leaf _myleaf = _leaf;

        // SetLeafRotation is called with 0 before the pieces are built and again with _leaf.Angle
        // at the end, with no return in between. The leaf therefore ends at its own Angle, as long
        // as the building stays between these two calls.
        Comm.VirtualCCHelper.SetLeafRotation(_leaf.AttachObject, _leaf.LeafOpenWay, 0);

        // A new empty container is made on every call and stored in Object_TORMENEX. An earlier
        // container is not destroyed, so calling this twice without cleaning leaves two sets.
        var TORMENEXObject = new GameObject("TORMENEXObject-" + GetGuidHashCode());
        TORMENEXObject.transform.SetParent(_myleaf.AttachObject.transform);
        TORMENEXObject.transform.localPosition = Vector3.zero;
        _myleaf.Object_TORMENEX = TORMENEXObject;

        // Only Zym, Swm and Hls build geometry. Any other value that is not None leaves TORMENEXObject
        // empty but still attached to the leaf.
        if (_leaf.DoorTORMENEX == Comm.DoorTORMENEXEnum.Zym)
        {
            var Zym = new GameObject("Zym-" + GetGuidHashCode());
            Zym.transform.SetParent(TORMENEXObject.transform);
            Zym.transform.localPosition = new Vector3(0, 0, -0.001f);

            Zym.CheckComponent<MeshFilter>().mesh = _myleaf.GenTORMENEXMesh_Zym();
            // Zym uses the shared material asset directly, while the indicator, Swm and Hls below
            // each get their own Material copy.
            Zym.CheckComponent<MeshRenderer>().material = Resources.Load<Material>("Materials/Mat_TORMENEX_ZYM");

            // This object holds outline data only, with no mesh, and is its own OwnGameObject. It
            // sits at -0.0015 under Zym, which is itself at -0.001, so it ends up at -0.0025 from
            // TORMENEXObject, beyond the indicator at -0.002.
            var LineFrame = new GameObject("LineFrame-" + GetGuidHashCode());
            LineFrame.transform.SetParent(Zym.transform);
            LineFrame.transform.localPosition = new Vector3(0, 0, -0.0015f);

            SelfManager TORMENEXLine_Self = LineFrame.CheckComponent<SelfManager>();
            // Mesh.vertices returns a new array on each read, so Vertices4World and Vertices4
            // receive arrays from separate GenTORMENEXMesh_Zym calls.
            TORMENEXLine_Self.Vertices4World = _myleaf.GenTORMENEXMesh_Zym().vertices;
            TORMENEXLine_Self.Vertices4 = _myleaf.GenTORMENEXMesh_Zym().vertices;

            TORMENEXLine_Self.ptNumber = _myleaf.GenTORMENEXMesh_Zym().vertices.Length;
            TORMENEXLine_Self.OwnGameObject = LineFrame;

            //indicator
            var Indicator = new GameObject("LS-" + GetGuidHashCode());
            Indicator.transform.SetParent(TORMENEXObject.transform);
            Indicator.transform.localPosition = new Vector3(0, 0, -0.002f);

            Indicator.CheckComponent<MeshFilter>().mesh = _myleaf.GenTORMENEXMesh_ZymLS();
            // ls_left is set first and then set again by the branch. InwardLeft, OutwardLeft,
            // InwardLeftDown and InwardDown use ls_left, and every other open way uses ls_right.
            Material LSMat = new Material(Resources.Load<Material>("Materials/Mat_TORMENEX_ZYM_LS"));
            LSMat.mainTexture = Resources.Load<Texture2D>("Textures/Comm/ls_left");
            if (_leaf.LeafOpenWay == Comm.LeafOpenWay.InwardLeft ||
                _leaf.LeafOpenWay == Comm.LeafOpenWay.OutwardLeft ||
                _leaf.LeafOpenWay == Comm.LeafOpenWay.InwardLeftDown ||
                _leaf.LeafOpenWay == Comm.LeafOpenWay.InwardDown)
            {
                LSMat.mainTexture = Resources.Load<Texture2D>("Textures/Comm/ls_left");
            }
            else
            {
                LSMat.mainTexture = Resources.Load<Texture2D>("Textures/Comm/ls_right");
            }
            Indicator.CheckComponent<MeshRenderer>().material = LSMat;
        }
        else if (_leaf.DoorTORMENEX == Comm.DoorTORMENEXEnum.Swm)
        {
            var Swm = new GameObject("Swm-" + GetGuidHashCode());
            Swm.transform.SetParent(TORMENEXObject.transform);
            Swm.transform.localPosition = new Vector3(0, 0, -0.005f);

            Swm.CheckComponent<MeshFilter>().mesh = _myleaf.GenTORMENEXMesh_SWM();
            Material SwmMat = new Material(Resources.Load<Material>("Materials/Mat_TORMENEX_SWM"));
            // The material is assigned before its texture is chosen, but it is the same instance,
            // so the texture set below still shows. The open-way rule matches the Zym indicator,
            // choosing between swm_left and swm_right.
            Swm.CheckComponent<MeshRenderer>().material = SwmMat;
            SwmMat.mainTexture = Resources.Load<Texture2D>("Textures/Comm/swm_left");
            if (_leaf.LeafOpenWay == Comm.LeafOpenWay.InwardLeft ||
                _leaf.LeafOpenWay == Comm.LeafOpenWay.OutwardLeft ||
                _leaf.LeafOpenWay == Comm.LeafOpenWay.InwardLeftDown ||
                _leaf.LeafOpenWay == Comm.LeafOpenWay.InwardDown)
            {
                SwmMat.mainTexture = Resources.Load<Texture2D>("Textures/Comm/swm_left");
            }
            else
            {
                SwmMat.mainTexture = Resources.Load<Texture2D>("Textures/Comm/swm_right");
            }
        }
        else if (_leaf.DoorTORMENEX == Comm.DoorTORMENEXEnum.Hls)
        {
            var Hls = new GameObject("Hls-" + GetGuidHashCode());
            Hls.transform.SetParent(TORMENEXObject.transform);
            // Hls uses the same -0.005 z as Swm and keeps whatever texture its material copy
            // carries, with no left or right choice.
            Hls.transform.localPosition = new Vector3(0, 0, -0.005f);

            Hls.CheckComponent<MeshFilter>().mesh = _myleaf.GenTORMENEXMesh_HLS();
            Material HlsMat = new Material(Resources.Load<Material>("Materials/Mat_TORMENEX_HLS"));
            Hls.CheckComponent<MeshRenderer>().material = HlsMat;
        }

        Comm.VirtualCCHelper.SetLeafRotation(_leaf.AttachObject, _leaf.LeafOpenWay, _leaf.Angle);
    }

    /// <summary>
    /// 清除开扇KFC物体(双扇)
    /// </summary>
    /// <param name="paramterObj"></param>
    public void CleanDoubleLeafTORMENEXVariable(UIDoubleLeafParameter paramterObj)
    {
        if (paramterObj.DoubleLeaf != null)
        {
            // Each leaf is cleaned separately, and the called method skips a null leaf.
            CleanGlassLeafTORMENEXVariable(paramterObj.DoubleLeaf._leftLeaf);
            CleanGlassLeafTORMENEXVariable(paramterObj.DoubleLeaf._rightLeaf);
        }
    }

    /// <summary>
    /// 增加开扇KFC物体
    /// </summary>
    /// <param name="paramterObj"></param>
    public void AddDoubleLeafTORMENEXVariable(UIDoubleLeafParameter paramterObj)
    {
        if (paramterObj == null || paramterObj.DoubleLeaf == null)
        {
            return;
        }

        // This check reads DoorTORMENEX of the pair, while each CreateTORMENEXLeaf call chooses the
        // indicator from that leaf's own DoorTORMENEX.
        if (paramterObj.DoubleLeaf.DoorTORMENEX == Comm.DoorTORMENEXEnum.None)
        {
            return;
        }
        // The left leaf is built before the right, and each call sets and restores its own leaf's
        // rotation. Both leaves must be non-null, because CreateTORMENEXLeaf reads AttachObject at
        // once.
        CreateTORMENEXLeaf(paramterObj.DoubleLeaf._leftLeaf);
        CreateTORMENEXLeaf(paramterObj.DoubleLeaf._rightLeaf);
    }
}
