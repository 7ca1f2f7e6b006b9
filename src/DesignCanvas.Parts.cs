/*
 * Builds the scene objects for walls, glass panes and bars that a frame model has just created,
 * and rebuilds a frame's dimension labels between its bars. Each Add method first resolves the
 * owning Frame. It then asks that frame to create the element at a world position and turns the
 * returned geometry into a mesh on a new prefab instance parented under the frame's object.
 * Finally it records the element's id in VirtualCCHelper.DrawTree and links it to the nodes of the
 * elements the model reports as related. AddBar also calls CreateBarInfo, which destroys and
 * recreates the frame's label objects so the labels follow the bar layout after each new bar.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Scripts.Views;
using DestMath;

partial class DesignCanvas : MonoBehaviour
{
    /// <summary>
    /// Creates a wall inside the parameter's frame, together with its game object; _id is the
    /// drawing id stored in the new DrawTree node. Nothing is built when the frame's AddWall
    /// returns null or a struct whose ccBase is not a Wall.
    /// </summary>
    void AddWall(WallParameter parameter, int _id)
    {
        // With no frame on the parameter, it is looked up by OwnID in ReleationMap; the mapped
        // element only replaces it if it is a Frame.
        if(parameter.OwnFrame == null)
        {
            if(VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
            {
                var targetFrm = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
                if (targetFrm != null)
                {
                    parameter.OwnFrame = targetFrm;
                }
            }
        }
        // A frame without an AttachObject cannot parent the new wall, so the map entry for OwnID
        // is tried again. This check relies on OwnFrame having been set by now, either by the
        // caller or by the lookup above.
        if (parameter.OwnFrame.AttachObject == null)
        {
            if (VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
            {
                var targetFrm = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
                if (targetFrm != null)
                {
                    parameter.OwnFrame = targetFrm;
                }
            }
        }
        GameObject wall = null;
        Frame frame = parameter.OwnFrame;
        Wall addWall = null;
        // The frame model places the wall from the world position; the returned struct also lists
        // the elements the new wall relates to, which are used below for the draw tree.
        CCBaseStruct ccStruct = frame.AddWall(parameter.WorldPos);
        if(ccStruct != null)
        {
            addWall = ccStruct.ccBase as Wall;
        }

        if (addWall != null)
        {
            addWall.OwnID = parameter.OwnID;

            wall = GameObject.Instantiate(_wallPrefab) as GameObject;
            wall.name = "Wall-" + Convert.ToString(this.GetGuidHashCode());
            var meshFilter = wall.GetComponent<MeshFilter>();
            // Each wall gets its own Mesh built from the model's arrays; triangles are assigned
            // after vertices because Unity checks triangle indices against the current vertex
            // count.
            var mesh = new Mesh();
            mesh.vertices = addWall.Vertices;
            mesh.triangles = addWall.Triangles;
            mesh.uv = addWall.UVS;
            mesh.normals = addWall.Normals;
            meshFilter.mesh = mesh;
            var meshAgent = wall.GetComponent<MeshCollider>();
            // The collider is only added when the prefab lacks one, so the object never ends up
            // with two.
            if (meshAgent == null)
            {
                wall.AddComponent<MeshCollider>();
            }

            // Copies each vertex into _vertices4World index by index, so _vertices4World must be
            // at least as long as Vertices.
            for (int i = 0; i < addWall.Vertices.Length; i++)
            {
                addWall._vertices4World[i] = addWall.Vertices[i];
            }
            // localPosition is set while the object still has no parent, so it acts as a world
            // position; SetParent keeps the world position by default, leaving PosOffset3M as the
            // wall's world placement.
            wall.transform.localPosition = addWall.PosOffset3M;
            wall.transform.SetParent(frame.AttachObject.transform);
            addWall.AttachObject = wall;

            // Registers the wall under _id in the draw tree. Then, for each related element, its
            // id is found from its game object and this node is added to that element's relation
            // list.
            BoTree<int> frameTree = new BoTree<int>();
            frameTree.Data = _id;
            VirtualCCHelper.DrawTree.AddNode(frameTree);
            ccStruct.releationlist.ForEach(x => {
                int targetID = VirtualCCHelper.GetIDByCCGameObject(x.OwnElement.AttachObject);
                // Only non-negative ids are linked; any other result skips that related element.
                if(targetID >= 0)
                {
                    // Only the first node with the target id is updated, and the Any check keeps a
                    // node with the same _id from being added to it twice.
                    var existNode = VirtualCCHelper.DrawTree.Nodes.Where(item => item.Data == targetID).FirstOrDefault();
                    bool exist = existNode.ReleationData.Any(item => item.Data == _id);
                    if(!exist)
                    {
                        existNode.ReleationData.Add(frameTree);
                    }
                }
            });
            // Runs last, once the model, its game object and its draw-tree node all exist.
            UpdateStactReleation(_id, wall, addWall);
        }
    }

    /// <summary>
    /// Follows the same frame lookup, mesh and draw-tree steps as AddWall, and adds SelfManager
    /// setup, a child object per hole and an optional line press. Returns without building anything
    /// when the frame gives back no Glass.
    /// </summary>
    void AddGlass(GlassParameter parameter, int _id)
    {
        if (parameter.OwnFrame == null)
        {
            if (VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
            {
                var targetFrm = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
                if (targetFrm != null)
                {
                    parameter.OwnFrame = targetFrm;
                }
            }
        }
        if (parameter.OwnFrame.AttachObject == null)
        {
            if (VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
            {
                var targetFrm = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
                if (targetFrm != null)
                {
                    parameter.OwnFrame = targetFrm;
                }
            }
        }
        GameObject glass = null;
        Frame frame = parameter.OwnFrame;
        Glass addGlass = null;
        CCBaseStruct ccStruct = frame.AddGlass(parameter.WorldPos);
        if(ccStruct != null)
        {
            addGlass = ccStruct.ccBase as Glass;
        }
        if (addGlass != null)
        {
            addGlass.OwnID = parameter.OwnID;

            glass = GameObject.Instantiate(_glassPrefab) as GameObject;
            glass.name = "Glass-" + Convert.ToString(this.GetGuidHashCode());
            var meshFilter = glass.GetComponent<MeshFilter>();
            var mesh = new Mesh();
            mesh.vertices = addGlass.Vertices;
            mesh.triangles = addGlass.Triangles;
            mesh.uv = addGlass.UVS;
            mesh.normals = addGlass.Normals;
            meshFilter.mesh = mesh;
            var meshAgent = glass.GetComponent<MeshCollider>();
            if (meshAgent == null)
            {
                glass.AddComponent<MeshCollider>();
            }

            for(int i = 0; i < addGlass.Vertices.Length; i++)
            {
                addGlass._vertices4World[i] = addGlass.Vertices[i];
            }
            glass.transform.localPosition = addGlass.PosOffset3M;
            // The SelfManager is fetched without a null check, so the glass prefab must carry one;
            // ptNumber is set to the length of the model's Vertices4World.
            var selfManager = glass.GetComponent<SelfManager>();
            selfManager.typeName = addGlass.TypeName;
            selfManager.Vertices4World = addGlass._vertices4World;
            selfManager.Vertices4 = addGlass.Vertices4;
            selfManager.ptNumber = addGlass.Vertices4World.Length;
            selfManager.OwnGameObject = glass;
            glass.transform.SetParent(frame.AttachObject.transform);
            addGlass.AttachObject = glass;

            BoTree<int> frameTree = new BoTree<int>();
            frameTree.Data = _id;
            VirtualCCHelper.DrawTree.AddNode(frameTree);
            ccStruct.releationlist.ForEach(x => {
                int targetID = VirtualCCHelper.GetIDByCCGameObject(x.OwnElement.AttachObject);
                if (targetID >= 0)
                {
                    var existNode = VirtualCCHelper.DrawTree.Nodes.Where(item => item.Data == targetID).FirstOrDefault();
                    bool exist = existNode.ReleationData.Any(item => item.Data == _id);
                    if (!exist)
                    {
                        existNode.ReleationData.Add(frameTree);
                    }
                }
            });
            UpdateStactReleation(_id, glass, addGlass);
        }
        // Holes and the line press are parented under the glass object, so nothing after this
        // point runs without a glass model.
        if (addGlass == null)
        {
            return;
        }
        //*********** Add Holes
        if(addGlass.CircleHoleList != null)
        {
            // Each circular hole becomes a child of the glass object, placed at the hole position
            // minus the glass centre. For example, a centre of (1.0, 0.5) and a hole at (1.2, 0.8)
            // give a local position of (0.2, 0.3, HoleZValue). The parent is set before
            // localPosition, so the offset is relative to the glass.
            addGlass.CircleHoleList.ForEach(x => {
                Vector2 holePosM = addGlass.GetHolePosM(x);
                Debug.Log(addGlass.CenterPtM.ToString("F4"));
                Debug.Log(holePosM.ToString("F4"));
                GameObject holeOb = GameObject.Instantiate(_glassHolePrefab) as GameObject;
                holeOb.name = "GlassHole";
                MeshFilter holeMeshFilter = holeOb.GetComponent<MeshFilter>();
                holeMeshFilter.mesh = addGlass.GetHoleMesh(x);
                holeOb.transform.SetParent(addGlass.AttachObject.transform);
                holeOb.transform.localPosition = new Vector3((holePosM - addGlass.CenterPtM).x, (holePosM - addGlass.CenterPtM).y, Glass.HoleZValue);
                x.AttachObject = holeOb;
            });
        }
        if (addGlass.RectHoleList != null)
        {
            // Rectangular holes go through the same steps as circular ones: the same hole prefab,
            // with each hole's own mesh from GetHoleMesh.
            addGlass.RectHoleList.ForEach(x => {
                Vector2 holePosM = addGlass.GetHolePosM(x);
                Debug.Log(addGlass.CenterPtM.ToString("F4"));
                Debug.Log(holePosM.ToString("F4"));
                GameObject holeOb = GameObject.Instantiate(_glassHolePrefab) as GameObject;
                holeOb.name = "GlassHole";
                MeshFilter holeMeshFilter = holeOb.GetComponent<MeshFilter>();
                holeMeshFilter.mesh = addGlass.GetHoleMesh(x);
                holeOb.transform.SetParent(addGlass.AttachObject.transform);
                holeOb.transform.localPosition = new Vector3((holePosM - addGlass.CenterPtM).x, (holePosM - addGlass.CenterPtM).y, Glass.HoleZValue);
                x.AttachObject = holeOb;
            });
        }

        //*********** Add Line Press
        if (addGlass.LinePress != null)
        {
            Debug.Log("Glass LinePress is not null");
            // The line press prefab is loaded from Resources at Prefab/LinePress on every call, so
            // it must exist at that path.
            UnityEngine.Object linePressPrefab = Resources.Load("Prefab/LinePress", typeof(GameObject));
            GameObject linePress = GameObject.Instantiate(linePressPrefab) as GameObject;
            linePress.name = "LinePress-" + Convert.ToString(this.GetGuidHashCode());
            var meshFilter = linePress.GetComponent<MeshFilter>();
            var mesh = new Mesh();
            mesh.vertices = addGlass.LinePress.Vertices;
            mesh.triangles = addGlass.LinePress.Triangles;
            mesh.uv = addGlass.LinePress.UVS;
            mesh.normals = addGlass.LinePress.Normals;
            meshFilter.mesh = mesh;
            linePress.transform.SetParent(addGlass.AttachObject.transform);
            // The line press sits at the glass object's origin and is offset only in z by
            // LinePressZValue, so its mesh vertices are taken as local to the glass.
            linePress.transform.localPosition = new Vector3(0, 0, Glass.LinePressZValue);
            addGlass.LinePress.AttachObject = linePress;
            // The point list is handed over as an array only when it exists and the prefab carries
            // a PressLineSelfManager; otherwise VerticesWorld is left unset.
            if (addGlass.LinePress.LinePressPtList != null)
            {
                PressLineSelfManager selfManager = linePress.GetComponent<PressLineSelfManager>();
                if(selfManager != null)
                {
                    selfManager.VerticesWorld = addGlass.LinePress.LinePressPtList.ToArray();
                }
            }
        }

    }

    /// <summary>
    /// Adds a bar at the world position with the requested BarPosition and rebuilds the frame's
    /// dimension labels. It then builds the bar object, picks an arc or straight bar view and links
    /// the bar into the draw tree.
    /// </summary>
    void AddBar(BarParameter parameter, int _id)
    {
        if (parameter.OwnFrame == null)
        {
            if (VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
            {
                var targetFrm = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
                if (targetFrm != null)
                {
                    parameter.OwnFrame = targetFrm;
                }
            }
        }
        if (parameter.OwnFrame.AttachObject == null)
        {
            if (VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
            {
                var targetFrm = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
                if (targetFrm != null)
                {
                    parameter.OwnFrame = targetFrm;
                }
            }
        }
        GameObject bar = null;
        Frame frame = parameter.OwnFrame;
        Bar addBar = null;
        BarStruct barStruct = frame.AddBar(parameter.WorldPos, parameter.BarPosition);
        if(barStruct != null)
        {
            addBar = barStruct.bar;
        }
        
        // Labels are rebuilt before the bar's game object exists, because CreateBarInfo works from
        // the frame's bar lists and edge bars rather than from this object; frame.UpdateInfo
        // follows it.
        if (addBar != null)
        {
            // Set Frame Bar Info
            addBar.OwnID = parameter.OwnID;
            if (frame != null)
            {
                CreateBarInfo(frame);
                frame.UpdateInfo();
            }
        }

        if (addBar != null)
        {
            bar = GameObject.Instantiate(_barPrefab) as GameObject;
            // The name starts with the BarPosition value, for example Vertical, followed by a dash
            // and the GetGuidHashCode result.
            bar.name = addBar._barPosition.ToString() + "-" + Convert.ToString(this.GetGuidHashCode());
            var meshFilter = bar.GetComponent<MeshFilter>();
            var mesh = new Mesh();
            mesh.vertices = addBar.Vertices;
            mesh.triangles = addBar.Triangles;
            mesh.uv = addBar.UVS;
            mesh.normals = addBar.Normals;
            meshFilter.mesh = mesh;
            var meshAgent = bar.GetComponent<MeshCollider>();
            if (meshAgent == null)
            {
                bar.AddComponent<MeshCollider>();
            }

            for (int i = 0; i < addBar.Vertices.Length; i++)
            {
                addBar._vertices4World[i] = addBar.Vertices[i];
            }
            bar.transform.localPosition = addBar.PosOffset3M;
            // As with glass, the bar prefab must carry a SelfManager, which is used here without a
            // null check.
            var selfManager = bar.GetComponent<SelfManager>();
            selfManager.Vertices4World = addBar._vertices4World;
            selfManager.Vertices4 = addBar.Vertices4;
            selfManager.ptNumber = addBar.Vertices4World.Length;
            selfManager.OwnGameObject = bar;
            // localPosition is set before parenting here as well, so PosOffset3M is kept as the
            // world position.
            bar.transform.SetParent(frame.AttachObject.transform);
            addBar.AttachObject = bar;

            // Only a frame whose TypeName is FrameSA can report an arc bar, and it decides from
            // the same world position and orientation passed to AddBar; every other frame gets a
            // straight bar view.
            bool isArc = false;
            if (frame.TypeName == "FrameSA")
            {
                isArc = (frame as FrameSA).CheckInArc(parameter.WorldPos, parameter.BarPosition);
            }
            // View components are only added when missing, so a prefab that already has one keeps
            // its existing _barType. An added arc view only receives a type for vertical bars.
            if (isArc)
            {
                CCArcBarView arcBarView = bar.GetComponent<CCArcBarView>();
                if (arcBarView == null)
                {
                    arcBarView = bar.AddComponent<CCArcBarView>();
                    if (addBar._barPosition == BarPosition.Vertical)
                    {
                        arcBarView._barType = LineBarType.Vertical;
                    }
                }
            }
            else
            {
                CCBarView barView = bar.GetComponent<CCBarView>();
                if (barView == null)
                {
                    barView = bar.AddComponent<CCBarView>();
                    if (addBar._barPosition == BarPosition.Horizental)
                    {
                        barView._barType = LineBarType.Horizental;
                    }
                    else if (addBar._barPosition == BarPosition.Vertical)
                    {
                        barView._barType = LineBarType.Vertical;
                    }
                }
            }
            // Links the bar into the draw tree the same way as AddWall, except that every node
            // whose Data equals the related id is updated, not only the first.
            BoTree<int> barTree = new BoTree<int>();
            barTree.Data = _id;
            VirtualCCHelper.DrawTree.AddNode(barTree);

            barStruct.releationlist.ForEach(x => {
                int targetID = VirtualCCHelper.GetIDByCCGameObject(x.OwnElement.AttachObject);
                if (targetID >= 0)
                {
                    foreach (var item in VirtualCCHelper.DrawTree.Nodes)
                    {
                        if (item.Data == targetID)
                        {
                            bool exist = false;
                            item.ReleationData.ForEach(element => {
                                if (element.Data == _id)
                                {
                                    exist = true;
                                }
                            });
                            if (!exist)
                            {
                                item.ReleationData.Add(barTree);
                            }
                        }
                    }
                }
            });

            UpdateStactReleation(_id, bar, addBar);
        }
    }
    
    /// <summary>
    /// Rebuilds the dimension labels between neighbouring bars of frm: a row of spans between
    /// vertical bars and a column of spans between horizontal bars. Old label objects are destroyed
    /// and both lists cleared first, so repeated calls leave a single set of labels. A null frame
    /// does nothing.
    /// </summary>
    void CreateBarInfo(Frame frm)
    {
        if (frm == null)
            return;

        #region Info
        frm.VBarInfoList.ForEach(x => Destroy(x.AttachObject));
        frm.VBarInfoList.Clear();
        frm.HBarInfoList.ForEach(x => Destroy(x.AttachObject));
        frm.HBarInfoList.Clear();

        // Vertical spans are made only with at least one inner vertical bar and a mode other than
        // None. The left and right edge bars bracket the inner bars and all are sorted by P1M.x,
        // so each adjacent pair gives one label. For edge bars at x 0 and 1.5 and one inner bar at
        // 0.6, there are three entries and two labels: HInfo0 from 0 to 0.6 and HInfo1 from 0.6 to
        // 1.5.
        if (frm.VBarList != null && frm.VBarList.Count > 0 && frm.VBarInfoMode != VBarInfoModeEnum.None)
        {
            List<Bar> VList = new List<Bar>();
            VList.Add(frm.leftBar);
            frm.VBarList.ForEach(x => { VList.Add(x); });
            VList.Add(frm.rightBar);
            VList = VList.OrderBy(x => x.P1M.x).ToList();

            for (int i = 0; i < (VList.Count - 1); i++)
            {
                if(VList.Count == 2)
                {
                    break;
                }
                // The span runs between the two bars' AlignPM.x values along the frame's top edge
                // (P2M.y), pointing up, or along the bottom edge (P1M.y), pointing down, when
                // VBarInfoMode is Down. _hUpInfoLabelPrefab is used in both cases.
                InfoLabel infoLabel = new InfoLabel(new Vector2(VList[i].AlignPM.x, frm.P2M.y), new Vector2(VList[i + 1].AlignPM.x, frm.P2M.y), InfoLabelType.Level1, InfoLabelDirection.HorizentalUp);
                if(frm.VBarInfoMode == VBarInfoModeEnum.Down)
                {
                    infoLabel = new InfoLabel(new Vector2(VList[i].AlignPM.x, frm.P1M.y), new Vector2(VList[i + 1].AlignPM.x, frm.P1M.y), InfoLabelType.Level1, InfoLabelDirection.HorizentalDown);
                }

                GameObject infoLabelOb = UnityEngine.Object.Instantiate(_hUpInfoLabelPrefab) as GameObject;
                // BarAncillaryData records which pair of bars the label measures; for vertical
                // bars only LeftBar and RightBar are set.
                BarAncillaryData ancillaryData = infoLabelOb.AddComponent<BarAncillaryData>();
                ancillaryData.TopBar = null;
                ancillaryData.DownBar = null;
                ancillaryData.LeftBar = VList[i];
                ancillaryData.RightBar = VList[i + 1];

                float measure = 0;

                infoLabelOb.name = "HInfo" + i.ToString();
                infoLabelOb.transform.SetParent(frm.AttachObject.transform);

                // Prefab children are matched by name. LLine and RLine receive the label's
                // end-line points, and CValue is moved to the label centre and shows the measured
                // length. Children with other names are left as they are.
                for (int j = 0; j < infoLabelOb.transform.childCount; j++)
                {
                    if (infoLabelOb.transform.GetChild(j).name == "LLine")
                    {
                        var llineRenderer = infoLabelOb.transform.GetChild(j).GetComponent<LineRenderer>();
                        if (llineRenderer != null)
                        {
                            llineRenderer.SetPositions(infoLabel.LLineArray);
                        }
                    }
                    else if (infoLabelOb.transform.GetChild(j).name == "RLine")
                    {
                        var rlineRenderer = infoLabelOb.transform.GetChild(j).GetComponent<LineRenderer>();
                        if (rlineRenderer != null)
                        {
                            rlineRenderer.SetPositions(infoLabel.RLineArray);
                        }
                    }
                    else if (infoLabelOb.transform.GetChild(j).name == "CValue")
                    {
                        infoLabelOb.transform.GetChild(j).transform.position = infoLabel.CenterPos;
                        // Horizontal labels measure the x difference of P1MM and P2MM and vertical
                        // ones the y difference; any other direction falls back to x.
                        if (infoLabel._infoDir == InfoLabelDirection.HorizentalDown || infoLabel._infoDir == InfoLabelDirection.HorizentalUp)
                        {
                            measure = infoLabel.P2MM.x - infoLabel.P1MM.x;
                        }
                        else if (infoLabel._infoDir == InfoLabelDirection.VerticalLeft || infoLabel._infoDir == InfoLabelDirection.VerticalRight)
                        {
                            measure = infoLabel.P2MM.y - infoLabel.P1MM.y;
                        }
                        else
                        {
                            measure = infoLabel.P2MM.x - infoLabel.P1MM.x;
                        }
                        TextMesh textMesh = infoLabelOb.transform.GetChild(j).GetComponent<TextMesh>();
                        if(textMesh != null)
                        {
                            measure = VirtualCCHelper.RoundMM(measure);
                            textMesh.text = measure.ToString(VirtualCCHelper.MMAccuracy);
                            VirtualCCHelper.UpdateTextSize(textMesh, infoLabel._infoType);
                        }
                    }
                    else
                    {

                    }
                }
                infoLabel.AttachObject = infoLabelOb;
                // Spans below AncillaryThreshold are hidden, not dropped, so they stay in
                // VBarInfoList and are destroyed on the next rebuild. This includes a measure of 0
                // when no CValue child was found.
                if(measure < VirtualCCHelper.AncillaryThreshold)
                {
                    infoLabelOb.SetActive(false);
                }
                frm.VBarInfoList.Add(infoLabel);
            }
        }

        // Horizontal bars follow the same scheme: the bottom and top edge bars bracket HBarList
        // and are sorted by P1M.y. Each adjacent pair gives a label along the frame's left edge
        // (P1M.x), or along the right edge (P2M.x) when HBarInfoMode is Right.
        if (frm.HBarList != null && frm.HBarList.Count > 0 && frm.HBarInfoMode != HBarInfoModeEnum.None)
        {
            List<Bar> HList = new List<Bar>();
            HList.Add(frm.bottomBar);
            frm.HBarList.ForEach(x => { HList.Add(x); });
            HList.Add(frm.topBar);
            HList = HList.OrderBy(x => x.P1M.y).ToList();

            for (int i = 0; i < (HList.Count - 1); i++)
            {
                if (HList.Count == 2)
                {
                    break;
                }
                InfoLabel infoLabel = new InfoLabel(new Vector2(frm.P1M.x, HList[i].AlignPM.y), new Vector2(frm.P1M.x, HList[i+1].AlignPM.y), InfoLabelType.Level1, InfoLabelDirection.VerticalLeft);
                if(frm.HBarInfoMode == HBarInfoModeEnum.Right)
                {
                    infoLabel = new InfoLabel(new Vector2(frm.P2M.x, HList[i].AlignPM.y), new Vector2(frm.P2M.x, HList[i + 1].AlignPM.y), InfoLabelType.Level1, InfoLabelDirection.VerticalRight);
                }

                // _vLeftInfoLabelPrefab is used for both the left and the right side.
                GameObject infoLabelOb = UnityEngine.Object.Instantiate(_vLeftInfoLabelPrefab) as GameObject;
                BarAncillaryData ancillaryData = infoLabelOb.AddComponent<BarAncillaryData>();
                // The lower bar of the pair becomes DownBar and the upper one TopBar; LeftBar and
                // RightBar stay null.
                ancillaryData.TopBar = HList[i+1];
                ancillaryData.DownBar = HList[i];
                ancillaryData.LeftBar = null;
                ancillaryData.RightBar = null;
                infoLabelOb.name = "VInfo" + i.ToString();
                infoLabelOb.transform.SetParent(frm.AttachObject.transform);

                float measure = 0;

                for (int j = 0; j < infoLabelOb.transform.childCount; j++)
                {
                    // The vertical label prefab names its end lines TLine and BLine, which take
                    // TLineArray and BLineArray.
                    if (infoLabelOb.transform.GetChild(j).name == "TLine")
                    {
                        var llineRenderer = infoLabelOb.transform.GetChild(j).GetComponent<LineRenderer>();
                        if (llineRenderer != null)
                        {
                            llineRenderer.SetPositions(infoLabel.TLineArray);
                        }
                    }
                    else if (infoLabelOb.transform.GetChild(j).name == "BLine")
                    {
                        var rlineRenderer = infoLabelOb.transform.GetChild(j).GetComponent<LineRenderer>();
                        if (rlineRenderer != null)
                        {
                            rlineRenderer.SetPositions(infoLabel.BLineArray);
                        }
                    }
                    else if (infoLabelOb.transform.GetChild(j).name == "CValue")
                    {
                        infoLabelOb.transform.GetChild(j).transform.position = infoLabel.CenterPos;
                        if (infoLabel._infoDir == InfoLabelDirection.HorizentalDown || infoLabel._infoDir == InfoLabelDirection.HorizentalUp)
                        {
                            measure = infoLabel.P2MM.x - infoLabel.P1MM.x;
                        }
                        else if (infoLabel._infoDir == InfoLabelDirection.VerticalLeft || infoLabel._infoDir == InfoLabelDirection.VerticalRight)
                        {
                            measure = infoLabel.P2MM.y - infoLabel.P1MM.y;
                        }
                        else
                        {
                            measure = infoLabel.P2MM.x - infoLabel.P1MM.x;
                        }
                        TextMesh textMesh = infoLabelOb.transform.GetChild(j).GetComponent<TextMesh>();
                        if(textMesh != null)
                        {
                            measure = VirtualCCHelper.RoundMM(measure);
                            textMesh.text = measure.ToString(VirtualCCHelper.MMAccuracy);
                            VirtualCCHelper.UpdateTextSize(textMesh, infoLabel._infoType);
                        }
                    }
                    else
                    {

                    }
                }
                infoLabel.AttachObject = infoLabelOb;
                // As with the vertical spans, labels below AncillaryThreshold are deactivated but
                // kept in HBarInfoList.
                if(measure < VirtualCCHelper.AncillaryThreshold)
                {
                    infoLabelOb.SetActive(false);
                }
                frm.HBarInfoList.Add(infoLabel);
            }
        }
        #endregion
    }
}
