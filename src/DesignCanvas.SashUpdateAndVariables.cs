/*
 * Rebuilds the scene objects of window parts after their model changes: screen-sash leaves, fold
 * leaves, and the variable bars and glass panes inside frames. The two leaf methods destroy the
 * old child objects themselves. The Add methods rely on a matching Clean method to have run first.
 * Each one instantiates a prefab per model element and gives it a new Mesh from the element's
 * vertices, triangles, UVs and normals, usually with a MeshCollider. It then stores the object
 * back in the element's AttachObject and fills most pieces' SelfManager with a type name, outline
 * points and the owning parent object. Two helpers work on the shared VirtualCCHelper maps: one
 * upserts an id and an object against a model, the other walks the object map to refresh frame bar
 * labels.
 */
using UnityEngine;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using Assets.Scripts.Comm;
using System.Linq;

internal partial class DesignCanvas : MonoBehaviour
{
    /// <summary>
    /// Rebuilds every leaf of a screen sash. Old children of the sash object are removed first.
    /// Each leaf then gets a leaf object, a frame holder with its bars, an optional line press and
    /// an arrow textured by its opening direction, and is finally shifted along z by its PathWay.
    /// </summary>
    void UpdateScreenSash(Assets.Scripts.Comm.BaseSash _baseSash,UIBaseSashParaDetile uiBaseSashParaDetile){
        // Destroy is deferred to the end of the frame, so the old children still exist while the
        // new ones are added below; each current child is queued for removal here.
        for (int i = _baseSash.AttachObject.transform.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(_baseSash.AttachObject.transform.GetChild(i).gameObject);
        }
        // Runs before the leaf list and any geometry are read below, so the rebuild uses the
        // sash's state after this call.
        _baseSash.ReCalSash();
        // For a sash that is not a ScreenSash the cast gives null, and the method ends after
        // clearing the children and recalculating, with nothing rebuilt.
        Assets.Scripts.Comm.ScreenSash screenSash = _baseSash as Assets.Scripts.Comm.ScreenSash;
        // Every leaf is parented to this object, and it is the owner recorded in every SelfManager
        // below.
        GameObject ScreenSashObject=_baseSash.AttachObject;
        if (screenSash != null)
        {
            // One leaf object per element; an empty list leaves the sash object with no new
            // children after the clear.
            for (int j = 0; j < screenSash._sashElementList.Count; j++)
            {
                // Hard cast: an element whose _sashLeaf is not a SashLeaf throws
                // InvalidCastException here.
                SashLeaf _sashLeafTemp = (SashLeaf)screenSash._sashElementList[j]._sashLeaf;
                GameObject _go = Instantiate(_ScreenSashLeafPrefab) as GameObject;
                // A failed instantiation stops the whole method; leaves built in earlier
                // iterations stay in place and later ones are skipped.
                if (_go == null)
                {
                    Debug.LogError("targetObject is null");
                    return;
                }
                _go.name = "ScreenSash-" + GetGuidHashCode();
                // Parented before its localPosition is set further down, so that position is
                // relative to the sash object.
                _go.transform.SetParent(ScreenSashObject.transform);
                _sashLeafTemp.AttachObject = _go;

                MeshFilter mf = _go.GetComponent<MeshFilter>();
                // Vertices are assigned before triangles because Unity checks triangle indices
                // against the current vertex count; uv and normals need one entry per vertex.
                Mesh mh = new Mesh();
                mh.vertices = _sashLeafTemp.Vertices;
                mh.triangles = _sashLeafTemp.Triangles;
                mh.uv = _sashLeafTemp.UVS;
                mh.normals = _sashLeafTemp.Normals;
                mf.mesh = mh;
                // A collider is only added when the prefab lacks one, so no leaf ends up with two.
                MeshCollider mc = _go.GetComponent<MeshCollider>();
                if (mc == null)
                {
                    _go.AddComponent<MeshCollider>();
                }
                //insert vertices
                for (int p = 0; p < _sashLeafTemp.Vertices.Length; p++)
                {
                    // Copies element by element into the existing _vertices4World array instead of
                    // replacing it, so anything holding that array sees the new values; the array
                    // needs at least as many slots as Vertices or this throws
                    // IndexOutOfRangeException.
                    _sashLeafTemp._vertices4World[p] = _sashLeafTemp.Vertices[p];
                }
                //部分
                GameObject frameObject = new GameObject();
                // An empty holder under the leaf that groups the frame bars; its world position is
                // set to P1M3 after the bars are added.
                frameObject.transform.SetParent(_go.transform);
                frameObject.name = "LeafFrame-" + GetGuidHashCode();
                _sashLeafTemp._frame.AttachObject = frameObject;
                // A null bar list leaves the frame holder empty.
                if (_sashLeafTemp._frame.FrameBarList != null)
                {
                    _sashLeafTemp._frame.FrameBarList.ForEach(x =>
                    {
                        // The new bar has no parent until the SetParent call at the end of this
                        // lambda, so its localPosition assignment below acts as a world position,
                        // and SetParent keeps that world position.
                        GameObject _frameBarTemp = Instantiate(_barPrefab) as GameObject;
                        _frameBarTemp.name = x._barPosition.ToString() + "-" + GetGuidHashCode();
                        MeshFilter mftemp = _frameBarTemp.GetComponent<MeshFilter>();
                        Mesh mhtemp = new Mesh();
                        mhtemp.vertices = x.Vertices;
                        mhtemp.triangles = x.Triangles;
                        mhtemp.uv = x.UVS;
                        mhtemp.normals = x.Normals;
                        mftemp.mesh = mhtemp;
                        MeshCollider mctemp = _frameBarTemp.GetComponent<MeshCollider>();
                        if (mctemp == null)
                        {
                            _frameBarTemp.AddComponent<MeshCollider>();
                        }
                        for (int p = 0; p < x.Vertices.Length; p++)
                        {
                            // Same in-place copy as for the leaf; the SelfManager below receives
                            // this same array.
                            x._vertices4World[p] = x.Vertices[p];
                        }
                        // PosOffset3M therefore lands in world space; moving this line after
                        // SetParent would make it relative to the frame holder instead.
                        _frameBarTemp.transform.localPosition = x.PosOffset3M;
                        //info
                        SelfManager sm = _frameBarTemp.GetComponent<SelfManager>();
                        // The bar's SelfManager records its position name, the shared point array,
                        // its point count and the sash object, not the frame holder, as owner.
                        sm.typeName = x._barPosition.ToString();
                        sm.Vertices4World = x._vertices4World;
                        sm.Vertices4 = x.Vertices4;
                        // The count comes from the Vertices4World property, not from the
                        // _vertices4World field handed over on the line above.
                        sm.ptNumber = x.Vertices4World.Length;
                        sm.OwnGameObject = ScreenSashObject;
                        _frameBarTemp.transform.SetParent(frameObject.transform);
                        x.AttachObject = _frameBarTemp;
                    });
                }
                // Set after _go was parented, so PosOffset3M is relative to the sash object; the
                // frame holder is already a child of _go and moves with it.
                _go.transform.localPosition = _sashLeafTemp.PosOffset3M;
                // A world position, so the frame holder sits at P1M3 wherever _go was just placed;
                // the PathWay shift at the end still moves it, because that shift moves _go with
                // all its children.
                frameObject.transform.position = _sashLeafTemp.P1M3;
                //LinePress
                if (_sashLeafTemp.LinePress != null)
                {
                    Debug.Log("Glass LinePress is not null");
                    // Loaded through Resources for each leaf that has a line press; if nothing
                    // exists at this path, Load returns null and Instantiate throws.
                    Object _linePressPefabTemp = Resources.Load("Prefab/LinePress", typeof(GameObject));
                    GameObject _linepressObjTemp = Instantiate(_linePressPefabTemp) as GameObject;
                    _linepressObjTemp.name = "LinePress-" + GetGuidHashCode();
                    MeshFilter mf1 = _linepressObjTemp.GetComponent<MeshFilter>();
                    Mesh mh2 = new Mesh();
                    mh2.vertices = _sashLeafTemp.LinePress.Vertices;
                    mh2.triangles = _sashLeafTemp.LinePress.Triangles;
                    mh2.uv = _sashLeafTemp.LinePress.UVS;
                    mh2.normals = _sashLeafTemp.LinePress.Normals;
                    mf1.mesh = mh2;
                    // Parented to the leaf object and pushed -0.001 along the leaf's local z so
                    // its surface does not coincide with the leaf's.
                    _linepressObjTemp.transform.SetParent(_sashLeafTemp.AttachObject.transform);
                    _linepressObjTemp.transform.localPosition = new Vector3(0, 0, -0.001f);
                    _sashLeafTemp.LinePress.AttachObject = _linepressObjTemp;
                    // Points are handed over only when the list exists and the prefab carries a
                    // PressLineSelfManager; otherwise the line press gets geometry but no point
                    // list.
                    if (_sashLeafTemp.LinePress.LinePressPtList != null)
                    {
                        PressLineSelfManager presslinemgr = _linepressObjTemp.GetComponent<PressLineSelfManager>();
                        if (presslinemgr != null)
                        {
                            presslinemgr.VerticesWorld = _sashLeafTemp.LinePress.LinePressPtList.ToArray();
                        }
                    }
                }
                //sash
                SelfManager _sashSelfManager = _go.GetComponent<SelfManager>();
                // The leaf's own SelfManager gets the in-place updated _vertices4World array and,
                // like the bars, the sash object as owner.
                _sashSelfManager.Vertices4World = _sashLeafTemp._vertices4World;
                _sashSelfManager.Vertices4 = _sashLeafTemp.Vertices4;
                _sashSelfManager.ptNumber = _sashLeafTemp.Vertices4World.Length;
                _sashSelfManager.OwnGameObject = ScreenSashObject;
                
                // Children added above were appended after any the prefab already carried, so
                // index 0 is the prefab's first child when it has one.
                if (_go.transform.childCount > 0)
                {
                    GameObject openWayobj = _go.transform.GetChild(0).gameObject;
                    openWayobj.name = "Arrow-" + GetGuidHashCode();
                    // This sets the world position, not the local one, so the arrow starts at
                    // world (0, 0, -0.001) whatever the leaf's position.
                    openWayobj.transform.position = new Vector3(0, 0, -0.001f);
                    MeshFilter mf3 = openWayobj.GetComponent<MeshFilter>();
                    mf3.mesh = _sashLeafTemp.GetArrowMesh();
                    // Reading .material gives this renderer its own material instance, so the
                    // texture set below changes only this arrow.
                    Material materialArrow = openWayobj.GetComponent<MeshRenderer>().material;
                    Texture2D _ArrowTexture = null;
                    // Each push direction maps to one texture under Textures/Arrow; any other
                    // LeafOpenWay value, or a texture that fails to load, leaves _ArrowTexture
                    // null and the material's current texture unchanged.
                    if (_sashLeafTemp.LeafOpenWay == LeafOpenWay.LeftPush)
                    {
                        _ArrowTexture = (Texture2D)Resources.Load("Textures/Arrow/left");
                    }
                    else if (_sashLeafTemp.LeafOpenWay == LeafOpenWay.RigthPush)
                    {
                        _ArrowTexture = (Texture2D)Resources.Load("Textures/Arrow/right");
                    }
                    else if (_sashLeafTemp.LeafOpenWay == LeafOpenWay.LeftRigthPush)
                    {
                        _ArrowTexture = (Texture2D)Resources.Load("Textures/Arrow/leftright");
                    }
                    else if (_sashLeafTemp.LeafOpenWay == LeafOpenWay.UpPush)
                    {
                        _ArrowTexture = (Texture2D)Resources.Load("Textures/Arrow/up");
                    }
                    else if (_sashLeafTemp.LeafOpenWay == LeafOpenWay.DownPush)
                    {
                        _ArrowTexture = (Texture2D)Resources.Load("Textures/Arrow/down");
                    }
                    else if (_sashLeafTemp.LeafOpenWay == LeafOpenWay.UpDownPush)
                    {
                        _ArrowTexture = (Texture2D)Resources.Load("Textures/Arrow/updown");
                    }
                    if (_ArrowTexture != null)
                    {
                        materialArrow.SetTexture("_MainTex", _ArrowTexture);
                    }
                }
                // Added after all children are placed, so the leaf, its frame holder, line press
                // and arrow all move together by PathWay along z.
                _go.transform.localPosition += new Vector3(0, 0, _sashLeafTemp.PathWay);
               
            }
        }
    }

    /// <summary>
    /// Rebuilds the glass leaves of a fold leaf in the same way UpdateScreenSash rebuilds sash
    /// leaves, but with no line press or PathWay shift, and with open-way markers filled from each
    /// leaf's open-way data. A null FoldLeaf on the parameter does nothing.
    /// </summary>
    public void UpdateFoldLeaf(UIFoldLeafParameter uiFoldLeafParameter)
    {
        FoldLeaf fl = uiFoldLeafParameter.FoldLeaf;
        if (fl == null)
        {
            return;
        }
        // As in UpdateScreenSash, Destroy is deferred to frame end, and ReCalFoldLeaf runs before
        // any leaf data is read.
        for (int i = fl.AttachObject.transform.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(fl.AttachObject.transform.GetChild(i).gameObject);
        }
        fl.ReCalFoldLeaf();
        Assets.Scripts.Comm.FoldLeaf foldLeaf = fl;
        GameObject FoldLeafObject = fl.AttachObject;
        if (foldLeaf != null)
        {
            // One glass-leaf object per element; an empty list rebuilds nothing after the clear.
            for (int j = 0; j < foldLeaf._leafElementList.Count; j++)
            {
                Leaf _leaf = foldLeaf._leafElementList[j];
                GameObject _go = Instantiate(_glassLeafPrefab) as GameObject;
                _go.name = "glassleaf-" + GetGuidHashCode();
                // Parented first, so the PosOffset3M assigned further down is local to the
                // fold-leaf object.
                _go.transform.SetParent(FoldLeafObject.transform);
                _leaf.AttachObject = _go;
                MeshFilter mf = _go.GetComponent<MeshFilter>();
                Mesh mh = new Mesh();
                mh.vertices = _leaf.Vertices;
                mh.triangles = _leaf.Triangles;
                mh.uv = _leaf.UVS;
                mh.normals = _leaf.Normals;
                mf.mesh = mh;
                MeshCollider mc = _go.GetComponent<MeshCollider>();
                if (mc == null)
                {
                    _go.AddComponent<MeshCollider>();
                }
                for (int p = 0; p < _leaf.Vertices.Length; p++)
                {
                    // In-place copy into the existing array, which must have at least as many
                    // slots as Vertices.
                    _leaf._vertices4World[p] = _leaf.Vertices[p];
                }
                //部分
                GameObject frameObject = new GameObject();
                frameObject.transform.SetParent(_go.transform);
                frameObject.name = "LeafFrame-" + GetGuidHashCode();
                _leaf._frame.AttachObject = frameObject;
                if (_leaf._frame.FrameBarList != null)
                {
                    _leaf._frame.FrameBarList.ForEach(x =>
                    {
                        // Parentless until the end of the lambda, so the localPosition below acts
                        // as a world position and SetParent keeps it.
                        GameObject _frameBarTemp = Instantiate(_barPrefab) as GameObject;
                        _frameBarTemp.name = x._barPosition.ToString() + "-" + GetGuidHashCode();
                        MeshFilter mf1 = _frameBarTemp.GetComponent<MeshFilter>();
                        Mesh mh1 = new Mesh();
                        mh1.vertices = x.Vertices;
                        mh1.triangles = x.Triangles;
                        mh1.uv = x.UVS;
                        mh1.normals = x.Normals;
                        mf1.mesh = mh1;
                        MeshCollider mc1 = _frameBarTemp.GetComponent<MeshCollider>();
                        if (mc1 == null)
                        {
                            _frameBarTemp.AddComponent<MeshCollider>();
                        }
                        for (int p = 0; p < x.Vertices.Length; p++)
                        {
                            x._vertices4World[p] = x.Vertices[p];
                        }
                        _frameBarTemp.transform.localPosition = x.PosOffset3M;
                        //info
                        SelfManager sm = _frameBarTemp.GetComponent<SelfManager>();
                        sm.typeName = x._barPosition.ToString();
                        sm.Vertices4World = x._vertices4World;
                        sm.Vertices4 = x.Vertices4;
                        sm.ptNumber = x.Vertices4World.Length;
                        // The owner is the fold-leaf object, matching the leaf's own SelfManager
                        // below.
                        sm.OwnGameObject = FoldLeafObject;
                        _frameBarTemp.transform.SetParent(frameObject.transform);
                        x.AttachObject = _frameBarTemp;
                    });
                }
                // Local to the fold-leaf object; the frame holder's world position is then set to
                // P1M3 on the next statement, independent of this offset.
                _go.transform.localPosition = _leaf.PosOffset3M;
                //位置调整
                frameObject.transform.position = _leaf.P1M3;
               
                SelfManager _glassSelfManager = _go.GetComponent<SelfManager>();
                _glassSelfManager.Vertices4World = _leaf._vertices4World;
                _glassSelfManager.Vertices4 = _leaf.Vertices4;
                _glassSelfManager.ptNumber = _leaf.Vertices4World.Length;
                _glassSelfManager.OwnGameObject = FoldLeafObject;
                // Only children named exactly "OpenWay" are updated; the frame holder created
                // above is named "LeafFrame-…" and never matches, and several matching children
                // would each get the same mesh.
                for (int i1 = 0; i1 < _go.transform.childCount; i1++)
                {
                    if (_go.transform.GetChild(i1).gameObject.name == "OpenWay")
                    {
                        GameObject openWayobj = _go.transform.GetChild(i1).gameObject;
                        // x and y are kept; only z is replaced by the value
                        // VirtualCCHelper.GetZValue returns for the child's name.
                        openWayobj.transform.localPosition = new Vector3(openWayobj.transform.localPosition.x, openWayobj.transform.localPosition.y, VirtualCCHelper.GetZValue(openWayobj.name));
                        MeshFilter mf2 = openWayobj.GetComponent<MeshFilter>();
                        // Built from vertices and triangles only; no UVs or normals are set on
                        // this mesh.
                        Mesh mh2 = new Mesh();
                        mh2.vertices = _leaf.OpenWayFrameVertices;
                        mh2.triangles = _leaf.OpenWayTriangles;
                        mf2.mesh = mh2;
                        SelfManager openWaySch = openWayobj.GetComponent<SelfManager>();
                        openWaySch.Vertices4World = _leaf.OpenWayVertices4World;
                        openWaySch.Vertices4 = _leaf.OpenWayVertices4;
                        openWaySch.ptNumber = _leaf.OpenWayPtLength;
                        // Compares the enum's underlying number: values 0 through 5 give FullLine
                        // 0 and any value from 6 up gives 1, so a value of 7 gives 1.
                        openWaySch.FullLine = (int)_leaf.LeafOpenWay < 6 ? 0 : 1;
                    }
                }
            }
        }
    }
    

    /// <summary>
    /// Records _ccBase as the model behind both an id and a scene object in the two VirtualCCHelper
    /// maps; a null object or model leaves both maps unchanged.
    /// </summary>
    void UpdateStactReleation(int _id,GameObject _obj, CCBase _ccBase)
    {
        if (_obj == null || _ccBase == null)
        {
            return;
        }

        // Insert or overwrite: afterwards the id maps to _ccBase whether or not it was present, so
        // a repeated id replaces the earlier model instead of adding a second entry.
        if (VirtualCCHelper.ReleationMap.ContainsKey(_id))
        {
            VirtualCCHelper.ReleationMap[_id] = _ccBase;
        }
        else
        {
            VirtualCCHelper.ReleationMap.Add(_id, _ccBase);
        }
        // Same insert-or-overwrite for the object key.
        if (VirtualCCHelper.ObjectScript.ContainsKey(_obj))
        {
            VirtualCCHelper.ObjectScript[_obj] = _ccBase;
        }
        else
        {
            VirtualCCHelper.ObjectScript.Add(_obj, _ccBase);
        }
    }

    /// <summary>
    /// Refreshes bar labels for every registered model that is a Frame or derives from it; the
    /// as-cast skips all other models in the map.
    /// </summary>
    public void UpdateBarInfoLabel()
    {
        foreach (var key in VirtualCCHelper.ObjectScript)
        {
            Assets.Scripts.Comm.Frame _frameTemp = key.Value as Assets.Scripts.Comm.Frame;
            if (_frameTemp != null)
            {
                // For each frame, CreateBarInfo runs before the frame's own UpdateInfo.
                CreateBarInfo(_frameTemp);
                _frameTemp.UpdateInfo();
            }
        }
    }
    /// <summary>
    /// Destroys the scene objects of a FrameCAS's variable bars and glass panes, then empties both
    /// lists; a parameter whose FrameCAS is null is ignored, and both lists must be non-null.
    /// </summary>
    public void CleanFrameCASVariable(UIFrameCASParameter paramterObj)
    {
        if (paramterObj.FrameCAS != null)
        {
            paramterObj.FrameCAS.InFrameVariableBarList.ForEach(x =>
            {
                Object.Destroy(x.AttachObject);
            });
            paramterObj.FrameCAS.InFrameVariableGlassList.ForEach(x =>
            {
                Object.Destroy(x.AttachObject);
            });
            // Cleared only after destroying, because the list entries hold the references used
            // here to reach those objects.
            paramterObj.FrameCAS.InFrameVariableBarList.Clear();
            paramterObj.FrameCAS.InFrameVariableGlassList.Clear();
        }
    }
    /// <summary>
    /// Same as the overload above, but taking the FrameCAS directly; null does nothing.
    /// </summary>
    public void CleanFrameCASVariable(FrameCAS frameCAS)
    {
        if (frameCAS != null)
        {
            frameCAS.InFrameVariableBarList.ForEach(x =>
            {
                Object.Destroy(x.AttachObject);
            });
            frameCAS.InFrameVariableGlassList.ForEach(x =>
            {
                Object.Destroy(x.AttachObject);
            });
            frameCAS.InFrameVariableBarList.Clear();
            frameCAS.InFrameVariableGlassList.Clear();
        }
    }
    /// <summary>
    /// Creates one scene object per variable bar and per variable glass pane under the frame's
    /// AttachObject, which must exist because every new object is parented to it. Objects from an
    /// earlier call are not removed here, and their AttachObject references are overwritten, so
    /// Clean must run before Add for the Clean methods to reach those objects.
    /// </summary>
    public void AddFrameCASVariable(UIFrameCASParameter paramterObj)
    {
        var frameCAS = paramterObj.FrameCAS;
        if (frameCAS == null)
        {
            return;
        }
        GameObject frameObject = frameCAS.AttachObject;
        frameCAS.InFrameVariableBarList.ForEach(x =>
        {
            GameObject _frameBarTemp = Instantiate(_barPrefab) as GameObject;
            _frameBarTemp.name = "VariableBar_" + x._barPosition.ToString() + "-" + GetGuidHashCode();
            MeshFilter mf1 = _frameBarTemp.GetComponent<MeshFilter>();
            Mesh mh1 = new Mesh();
            mh1.vertices = x.Vertices;
            mh1.triangles = x.Triangles;
            mh1.uv = x.UVS;
            mh1.normals = x.Normals;
            mf1.mesh = mh1;
            MeshCollider mc1 = _frameBarTemp.GetComponent<MeshCollider>();
            if (mc1 == null)
            {
                _frameBarTemp.AddComponent<MeshCollider>();
            }
            // Set while the bar has no parent, so CenterPtM3 acts as a world position and
            // SetParent keeps it.
            _frameBarTemp.transform.localPosition = x.CenterPtM3;
            //info
            SelfManager sm1 = _frameBarTemp.GetComponent<SelfManager>();
            sm1.OwnGameObject = frameObject;

            // A Top bar that has LineVertices is labelled by its TypeName and described by those
            // line points; every other bar uses its position name and mesh vertices. This overload
            // does not set Vertices4; the FrameCAS overload does, for the Top case.
            if (x._barPosition == BarPosition.Top && x.LineVertices != null)
            {
                sm1.typeName = x.TypeName;
                sm1.Vertices4World = x.LineVertices;
                sm1.ptNumber = x.LineVertices.Length;
            }
            else
            {
                sm1.typeName = x._barPosition.ToString();
                sm1.Vertices4World = x.Vertices;
                sm1.ptNumber = x.Vertices.Length;
            }
            _frameBarTemp.transform.SetParent(frameObject.transform);
            x.AttachObject = _frameBarTemp;
        });
        frameCAS.InFrameVariableGlassList.ForEach(x =>
        {
            // Glass panes come from _glassPrefab, are placed at PosOffset3M before parenting, and
            // are described by their TypeName and mesh vertices.
            GameObject _glassTemp = Instantiate(_glassPrefab) as GameObject;
            _glassTemp.name = "FrameCASVariableGlass-" + GetGuidHashCode();
            MeshFilter mf = _glassTemp.GetComponent<MeshFilter>();
            Mesh mh = new Mesh();
            mh.vertices = x.Vertices;
            mh.triangles = x.Triangles;
            mh.uv = x.UVS;
            mh.normals = x.Normals;
            mf.mesh = mh;
            MeshCollider mc = _glassTemp.GetComponent<MeshCollider>();
            if (mc == null)
            {
                _glassTemp.AddComponent<MeshCollider>();
            }
            _glassTemp.transform.localPosition = x.PosOffset3M;
            //info
            SelfManager sm = _glassTemp.GetComponent<SelfManager>();
            sm.typeName = x.TypeName;
            sm.Vertices4World = x.Vertices;
            sm.ptNumber = x.Vertices.Length;
            sm.OwnGameObject = frameObject;
            _glassTemp.transform.SetParent(frameObject.transform);
            x.AttachObject = _glassTemp;
        });
    }
    /// <summary>
    /// Same steps as the UIFrameCASParameter overload, but taking the FrameCAS directly; null does
    /// nothing.
    /// </summary>
    public void AddFrameCASVariable(FrameCAS frameCAS)
    {
        FrameCAS _frameCAS = frameCAS;
        if (_frameCAS == null)
        {
            return;
        }
        GameObject frameObject = _frameCAS.AttachObject;
        _frameCAS.InFrameVariableBarList.ForEach(x =>
        {
            GameObject _frameBarTemp = Instantiate(_barPrefab) as GameObject;
            _frameBarTemp.name = "VariableBar_" + x._barPosition.ToString() + "-" + GetGuidHashCode();
            MeshFilter mf1 = _frameBarTemp.GetComponent<MeshFilter>();
            Mesh mh1 = new Mesh();
            mh1.vertices = x.Vertices;
            mh1.triangles = x.Triangles;
            mh1.uv = x.UVS;
            mh1.normals = x.Normals;
            mf1.mesh = mh1;
            MeshCollider mc1 = _frameBarTemp.GetComponent<MeshCollider>();
            if (mc1 == null)
            {
                _frameBarTemp.AddComponent<MeshCollider>();
            }
            _frameBarTemp.transform.localPosition = x.CenterPtM3;
            //info
            SelfManager sm1 = _frameBarTemp.GetComponent<SelfManager>();
            sm1.OwnGameObject = frameObject;
            // Here the Top case also fills Vertices4 with the line points.
            if (x._barPosition == BarPosition.Top && x.LineVertices != null)
            {
                sm1.typeName = x.TypeName;
                sm1.Vertices4World = x.LineVertices;
                sm1.Vertices4 = x.LineVertices;
                sm1.ptNumber = x.LineVertices.Length;
            }
            else
            {
                sm1.typeName = x._barPosition.ToString();
                sm1.Vertices4World = x.Vertices;
                // The count comes from the bar's Vertices4World property, not from the Vertices
                // array handed to the SelfManager just above.
                sm1.ptNumber = x.Vertices4World.Length;
            }
            _frameBarTemp.transform.SetParent(frameObject.transform);
            x.AttachObject = _frameBarTemp;
        });
        _frameCAS.InFrameVariableGlassList.ForEach(x =>
        {
            GameObject _glassTemp = Instantiate(_glassPrefab) as GameObject;
            _glassTemp.name = "FrameCASVariableGlass-" + GetGuidHashCode();
            MeshFilter mf = _glassTemp.GetComponent<MeshFilter>();
            Mesh mh = new Mesh();
            mh.vertices = x.Vertices;
            mh.triangles = x.Triangles;
            mh.uv = x.UVS;
            mh.normals = x.Normals;
            mf.mesh = mh;
            MeshCollider mc = _glassTemp.GetComponent<MeshCollider>();
            if (mc == null)
            {
                _glassTemp.AddComponent<MeshCollider>();
            }
            _glassTemp.transform.localPosition = x.PosOffset3M;
            //info
            SelfManager sm = _glassTemp.GetComponent<SelfManager>();
            sm.typeName = x.TypeName;
            sm.Vertices4World = x.Vertices;
            sm.ptNumber = x.Vertices4World.Length;
            sm.OwnGameObject = frameObject;
            _glassTemp.transform.SetParent(frameObject.transform);
            x.AttachObject = _glassTemp;
        });
    }

    /// <summary>
    /// Works like CleanFrameCASVariable and also removes the inner arc bar: its scene object is
    /// destroyed when present, and ArcBarIn is set to null either way.
    /// </summary>
    public void CleanFrameAVariable(UIFrameAParameter paramterObj)
    {
        if (paramterObj.Frame != null)
        {
            paramterObj.Frame.InFrameVariableBarList.ForEach(x =>
            {
                Object.Destroy(x.AttachObject);
            });
            paramterObj.Frame.InFrameVariableGlassList.ForEach(x =>
            {
                Object.Destroy(x.AttachObject);
            });
            paramterObj.Frame.InFrameVariableBarList.Clear();
            paramterObj.Frame.InFrameVariableGlassList.Clear();
            if (paramterObj.Frame.ArcBarIn != null)
            {
                if (paramterObj.Frame.ArcBarIn.AttachObject != null)
                {
                    Object.Destroy(paramterObj.Frame.ArcBarIn.AttachObject);
                }
                // With ArcBarIn null, AddFrameAVariable builds no arc bar until ArcBarIn is
                // assigned again.
                paramterObj.Frame.ArcBarIn = null;
            }
        }
    }
    /// <summary>
    /// Same as the overload above, but taking the FrameA directly; null does nothing.
    /// </summary>
    public void CleanFrameAVariable(FrameA frameA)
    {
        if(frameA!= null)
        {
            frameA.InFrameVariableBarList.ForEach(x =>
            {
                Object.Destroy(x.AttachObject);
            });
            frameA.InFrameVariableGlassList.ForEach(x =>
            {
                Object.Destroy(x.AttachObject);
            });
            frameA.InFrameVariableBarList.Clear();
            frameA.InFrameVariableGlassList.Clear();
            if (frameA.ArcBarIn != null)
            {
                if (frameA.ArcBarIn.AttachObject != null)
                {
                    Object.Destroy(frameA.ArcBarIn.AttachObject);
                }
                frameA.ArcBarIn = null;
            }
        }
    }

    /// <summary>
    /// Builds FrameA variable bars and glass panes like AddFrameCASVariable, with each bar at z
    /// -0.001, plus one inner arc bar when SecondArc is set and ArcBarIn exists.
    /// </summary>
    public void AddFrameAVariable(UIFrameAParameter paramterObj)
    {
        var frameA = paramterObj.Frame;
        if (frameA==null )
        {
            return;
        }
        GameObject frameObject = frameA.AttachObject;
        frameA.InFrameVariableBarList.ForEach(x =>
        {
            GameObject _frameBarTemp = Instantiate(_barPrefab) as GameObject;
            _frameBarTemp.name = "VariableBar_" + x._barPosition.ToString() + "-" + GetGuidHashCode();
            MeshFilter mf1 = _frameBarTemp.GetComponent<MeshFilter>();
            Mesh mh1 = new Mesh();
            mh1.vertices = x.Vertices;
            mh1.triangles = x.Triangles;
            mh1.uv = x.UVS;
            mh1.normals = x.Normals;
            mf1.mesh = mh1;
            MeshCollider mc1 = _frameBarTemp.GetComponent<MeshCollider>();
            if (mc1 == null)
            {
                _frameBarTemp.AddComponent<MeshCollider>();
            }
            // Only x and y come from CenterPtM3; z is fixed at -0.001, and since the bar has no
            // parent yet this is a world position that SetParent keeps.
            _frameBarTemp.transform.localPosition = new Vector3(x.CenterPtM3.x, x.CenterPtM3.y, -0.001f);
            //info
            SelfManager sm1 = _frameBarTemp.GetComponent<SelfManager>();
            sm1.OwnGameObject = frameObject;
            if (x._barPosition == BarPosition.Top && x.LineVertices != null)
            {
                sm1.typeName = x.TypeName;
                sm1.Vertices4World = x.LineVertices;
                sm1.ptNumber = x.LineVertices.Length;
            }
            else
            {
                sm1.typeName = x._barPosition.ToString();
                sm1.Vertices4World = x.Vertices;
                sm1.ptNumber = x.Vertices.Length;
            }
            _frameBarTemp.transform.SetParent(frameObject.transform);
            x.AttachObject = _frameBarTemp;
        });
        frameA.InFrameVariableGlassList.ForEach(x =>
        {
            GameObject _glassTemp = Instantiate(_glassPrefab) as GameObject;
            _glassTemp.name = "FrameAVariableGlass-" + GetGuidHashCode();
            MeshFilter mf = _glassTemp.GetComponent<MeshFilter>();
            Mesh mh = new Mesh();
            mh.vertices = x.Vertices;
            mh.triangles = x.Triangles;
            mh.uv = x.UVS;
            mh.normals = x.Normals;
            mf.mesh = mh;
            MeshCollider mc = _glassTemp.GetComponent<MeshCollider>();
            if (mc == null)
            {
                _glassTemp.AddComponent<MeshCollider>();
            }
            _glassTemp.transform.localPosition = x.PosOffset3M;
            //info
            SelfManager sm = _glassTemp.GetComponent<SelfManager>();
            sm.typeName = x.TypeName;
            sm.Vertices4World = x.Vertices;
            sm.ptNumber = x.Vertices.Length;
            sm.OwnGameObject = frameObject;
            _glassTemp.transform.SetParent(frameObject.transform);
            x.AttachObject = _glassTemp;
        });
        // Both conditions are needed: SecondArc turns the arc on, and ArcBarIn is null after
        // CleanFrameAVariable.
        if (frameA.SecondArc&&frameA.ArcBarIn != null)
        {
            GameObject _arcInBarTemp = Instantiate(_barPrefab) as GameObject;
            _arcInBarTemp.name = frameA.ArcBarIn._barPosition.ToString() + "ArcBarIn-" + GetGuidHashCode();
            MeshFilter mfarc = _arcInBarTemp.GetComponent<MeshFilter>();
            Mesh mhacrc = new Mesh();
            mhacrc.vertices = frameA.ArcBarIn.Vertices;
            mhacrc.triangles = frameA.ArcBarIn.Triangles;
            mhacrc.uv = frameA.ArcBarIn.UVS;
            mhacrc.normals = frameA.ArcBarIn.Normals;
            mfarc.mesh = mhacrc;
            MeshCollider mcarc = _arcInBarTemp.GetComponent<MeshCollider>();
            if (mcarc == null)
            {
                _arcInBarTemp.AddComponent<MeshCollider>();
            }
            // Same z override as the bars: PosOffset3M supplies only x and y.
            _arcInBarTemp.transform.localPosition = new Vector3(frameA.ArcBarIn.PosOffset3M.x, frameA.ArcBarIn.PosOffset3M.y, -0.001f);
            //info
            SelfManager smarc = _arcInBarTemp.GetComponent<SelfManager>();
            smarc.OwnGameObject = frameObject;
            smarc.typeName = frameA.ArcBarIn.TypeName;
            // The arc bar is described by its line points, which must be non-null here because
            // their length is read without a check.
            smarc.Vertices4World = frameA.ArcBarIn.LineVertices;
            smarc.Vertices4 = frameA.ArcBarIn.LineVertices;
            smarc.ptNumber = frameA.ArcBarIn.LineVertices.Length;
            _arcInBarTemp.transform.SetParent(frameObject.transform);
            // Stored so that CleanFrameAVariable can destroy this object.
            frameA.ArcBarIn.AttachObject = _arcInBarTemp;
        }
    }
    
}
