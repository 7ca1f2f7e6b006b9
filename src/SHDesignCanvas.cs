/*
 * Turns creation commands into Unity scene objects for window frames and everything placed inside
 * them, removes them again on undo, and rebuilds each frame's dimension labels. OnAdd routes a
 * parameter by cmdType to an Add method. That method finds the owning frame model by OwnID, asks
 * it to add the element, copies the returned geometry into Meshes on prefab instances and parents
 * them under the frame's GameObject. Each element is then linked into the shared
 * VirtualSunHouseHelper DrawTree and recorded in its id and GameObject maps, which OnUndo later
 * walks back. A frame must exist before anything that names it as owner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Threading;
using UnityEngine.UI;
using Assets.Scripts.Comm;
using Assets.Scripts;
using Assets.Scripts.Views;
using UniRx;
using Object = UnityEngine.Object;

/// <summary>
/// Holds one loaded prefab per kind of scene piece, plus a handle to the sibling CCSHCenterView. It
/// keeps no element state of its own: every element it creates is tracked in the static
/// VirtualSunHouseHelper.GALSARENReleationMap, GALSARENObjectScript and DrawTree. OnAdd, OnUndo and the label
/// methods all read and write these same structures, so a change to how one of them stores an
/// element must be matched in the others.
/// </summary>
class SHDesignCanvas : MonoBehaviour
{
    //尺寸Prefab
    #region bar info label
    Object _frameHDownInfoLabelPrefab;
    /// <summary>
    /// Like every prefab field here, this holds the loaded asset, not a scene instance; Instantiate
    /// copies it. Awake fills it from a Resources path, and it stays null when that path does not
    /// resolve to an asset.
    /// </summary>
    Object _frameVRightInfoLabelPrefab;
    Object _frameHUpInfoLabelPrefab;
    Object _frameVLeftInfoLabelPrefab;
    Object _barPrefab;
    Object _joinBarPrefab;
    Object _hUpInfoLabelPrefab;
    Object _archUpInfoLabelPrefab;
    Object _hDownInfoLabelPrefab;
    Object _vRightInfoLabelPrefab;
    Object _vLeftInfoLabelPrefab;
    Object _brickWallPrefab;
    #endregion
    /// <summary>
    /// These glass, leaf, sash and wall prefabs come from the top-level Prefab folder, not the
    /// AnyFrame folder; Awake loads them alongside the any-frame set.
    /// </summary>
    Object _glassPrefab;
    Object _glassHolePrefab;
    Object _flyScreenPrefab;
    Object _glassLeafPrefab;
    Object _screenLeafPrefab;
    Object _leafInLeafPrefab;
    Object _doubleGlassLeafPrefab;
    Object _doubleScreenLeafPrefab;
    Object _SashGroupPrefab;
    Object _GlassSashLeafPrefab;
    Object _ScreenSashLeafPrefab;

    /// <summary>
    /// The corner, top-height and lock prefabs are loaded in Awake from the same top-level folder;
    /// LockGroup/Lock is a nested path.
    /// </summary>
    Object _cornerPrefab;
    Object _frameTopHeightInfoLabelPrefab;
    Object _lockPrefab;
    Object _wallPrefab;
    //_anyFrame
    #region any frame preb
    Object _anyBarPrefab;
    /// <summary>
    /// Instantiated for each line-press strip that borders a glass or screen pane. AddAnyArcUniform
    /// also uses it for the dividing bars of an arch. Every instance gets its mesh replaced, so the
    /// prefab only supplies components and material.
    /// </summary>
    Object _anyLinePressPrefab;
    Object _anyLeafBarPrefab;
    /// <summary>
    /// Prefab for the corner markers of a frame. Each instance receives its own new Material and a
    /// PosPointData that ties it back to the frame and to one corner index.
    /// </summary>
    Object _posPointPrefab;
    /// <summary>
    /// Used for plain glass panes, for glass inside leaves and doors, for the triangular roof mesh
    /// and for the fill of an arch, so a change to it affects all of them.
    /// </summary>
    Object _anyGlassPrefab;
    Object _anyFlyScreenPrefab;
    /// <summary>
    /// Used only by AddAnyGRB; the element model is still an AnyGlass, so only this prefab tells a
    /// GRB apart from a plain pane in the scene.
    /// </summary>
    Object _anyGRBPrefab;
    /// <summary>
    /// Background pane of an HQB group, built from the group's AnyGlass; the grid bars on top of it
    /// use the HQB bar prefab on the next line.
    /// </summary>
    Object _anyHQBPrefab;
    Object _anyHQBBarPrefab;
    Object _anyWallPrefab;
    /// <summary>
    /// Hardware prefabs for window locks, door locks, hinges and sash locks. The builders overwrite
    /// only their mesh, name, position and parent, and give them no MeshCollider or AnyBarSelfMgr.
    /// </summary>
    Object _anyLockPrefab;
    Object _anyDoorLockPrefab;
    Object _anyHingePrefab;
    Object _anySashLockPrefab;
    Object _anySashDoorLockPrefab;

    /// <summary>
    /// Dimension-label prefabs. CreateAnyInfo instantiates them under the frame's GameObject; the
    /// frame prefabs show the outer size, the others the spans between bars and the arch.
    /// </summary>
    Object _anyFrameHInfoLabelPrefab;
    Object _anyFrameVInfoLabelPrefab;
    Object _anyHInfoLabelPrefab;
    Object _anyVInfoLabelPrefab;
    Object _anyArcInfoLabelPrefab;
    #endregion
    /// <summary>
    /// Fetched from the same GameObject in Awake; it is null if no CCSHCenterView sits beside this
    /// component.
    /// </summary>
    private CCSHCenterView _ccCenterView;//用来实现一些canvas与CenterView之间的操作

    /// <summary>
    /// Loads every prefab once before the component is used. OnAdd and the label methods
    /// instantiate these fields, so they must not run before Awake. Resources.Load returns null for
    /// a wrong path, and the first Instantiate of that null field then throws.
    /// </summary>
    void Awake()
    {
        //这是新aframe的prefab
        #region load prefab
        _posPointPrefab = Resources.Load("Prefab/AnyFrame/PosPoint", typeof(GameObject));
        _anyBarPrefab = Resources.Load("Prefab/AnyFrame/AnyBar", typeof(GameObject));
        _anyGlassPrefab = Resources.Load("Prefab/AnyFrame/AnyGlass", typeof(GameObject));
        _anyFlyScreenPrefab = Resources.Load("Prefab/AnyFrame/AnyFlyScreen", typeof(GameObject));
        _anyGRBPrefab = Resources.Load("Prefab/AnyFrame/AnyGRB", typeof(GameObject));
        _anyHQBPrefab = Resources.Load("Prefab/AnyFrame/AnyHQB", typeof(GameObject));
        _anyHQBBarPrefab = Resources.Load("Prefab/AnyFrame/AnyHQBBar", typeof(GameObject));
        _anyWallPrefab = Resources.Load("Prefab/AnyFrame/AnyWall", typeof(GameObject));
        _anyLinePressPrefab = Resources.Load("Prefab/AnyFrame/AnyLinePress", typeof(GameObject));
        _anyLeafBarPrefab = Resources.Load("Prefab/AnyFrame/AnyLeafBar", typeof(GameObject));
        _anyLockPrefab = Resources.Load("Prefab/AnyFrame/AnyLock", typeof(GameObject));
        _anyDoorLockPrefab = Resources.Load("Prefab/AnyFrame/AnyDoorLock", typeof(GameObject));
        _anyHingePrefab = Resources.Load("Prefab/AnyFrame/AnyHinge", typeof(GameObject));
        _anySashLockPrefab = Resources.Load("Prefab/AnyFrame/AnySashLock", typeof(GameObject));
        _anySashDoorLockPrefab = Resources.Load("Prefab/AnyFrame/AnySashDoorLock", typeof(GameObject));
        // Label prefabs live under an InfoLabel subfolder. CreateAnyInfo needs all five; if one is
        // missing, the label refresh at the end of AddAnyFrame or AddAnyBar fails.
        _anyFrameHInfoLabelPrefab = Resources.Load("Prefab/AnyFrame/InfoLabel/AnyFrameHInfo", typeof(GameObject));
        _anyFrameVInfoLabelPrefab = Resources.Load("Prefab/AnyFrame/InfoLabel/AnyFrameVInfo", typeof(GameObject));
        _anyHInfoLabelPrefab = Resources.Load("Prefab/AnyFrame/InfoLabel/AnyHInfo", typeof(GameObject));
        _anyVInfoLabelPrefab = Resources.Load("Prefab/AnyFrame/InfoLabel/AnyVInfo", typeof(GameObject));
        _anyArcInfoLabelPrefab = Resources.Load("Prefab/AnyFrame/InfoLabel/AnyArcInfo", typeof(GameObject));

        //这是老prefab
        _barPrefab = Resources.Load("Prefab/Bar", typeof(GameObject));
        _joinBarPrefab = Resources.Load("Prefab/JoinBar", typeof(GameObject));
        _frameHDownInfoLabelPrefab = Resources.Load("Prefab/FrameHDownInfo", typeof(GameObject));
        _frameVRightInfoLabelPrefab = Resources.Load("Prefab/FrameVRightInfo", typeof(GameObject));
        _frameHUpInfoLabelPrefab = Resources.Load("Prefab/FrameHUpInfo", typeof(GameObject));
        _frameVLeftInfoLabelPrefab = Resources.Load("Prefab/FrameVLeftInfo", typeof(GameObject));
        _frameTopHeightInfoLabelPrefab = Resources.Load("Prefab/FrameTopHeightInfo", typeof(GameObject));
        _hUpInfoLabelPrefab = Resources.Load("Prefab/HUpInfo", typeof(GameObject));
        _archUpInfoLabelPrefab = Resources.Load("Prefab/ArcHUpInfo", typeof(GameObject));
        _hDownInfoLabelPrefab = Resources.Load("Prefab/HDownInfo", typeof(GameObject));
        _vRightInfoLabelPrefab = Resources.Load("Prefab/VRightInfo", typeof(GameObject));
        _vLeftInfoLabelPrefab = Resources.Load("Prefab/VLeftInfo", typeof(GameObject));
        _glassPrefab = Resources.Load("Prefab/Glass", typeof(GameObject));
        _glassHolePrefab = Resources.Load("Prefab/GlassHole", typeof(GameObject));
        _flyScreenPrefab = Resources.Load("Prefab/FlyScreen", typeof(GameObject));
        _wallPrefab = Resources.Load("Prefab/Wall", typeof(GameObject));
        _glassLeafPrefab = Resources.Load("Prefab/GlassLeaf", typeof(GameObject));
        _screenLeafPrefab = Resources.Load("Prefab/ScreenLeaf", typeof(GameObject));
        _leafInLeafPrefab = Resources.Load("Prefab/LeafInLeaf", typeof(GameObject));
        _brickWallPrefab = Resources.Load("Prefab/BrickWall", typeof(GameObject));
        _doubleGlassLeafPrefab = Resources.Load("Prefab/DoubleGlassLeaf", typeof(GameObject));
        _doubleScreenLeafPrefab = Resources.Load("Prefab/DoubleScreenLeaf", typeof(GameObject));
        _GlassSashLeafPrefab = Resources.Load("Prefab/GlassSashLeaf", typeof(GameObject));
        _ScreenSashLeafPrefab = Resources.Load("Prefab/ScreenSashLeaf", typeof(GameObject));
        _SashGroupPrefab = Resources.Load("Prefab/GlassSashGroup", typeof(GameObject));
        _cornerPrefab = Resources.Load("Prefab/CornerInfo", typeof(GameObject));
        // Lock prefab path is one folder deeper than its neighbours, inside LockGroup.
        _lockPrefab = Resources.Load("Prefab/LockGroup/Lock", typeof(GameObject));
        #endregion
        // Looked up on this GameObject rather than searched for in the scene, so the canvas and
        // the centre view must be components of one object.
        _ccCenterView = this.GetComponent<CCSHCenterView>();
    }

    /// <summary>
    /// Entry point for creation and redo. _id is the key under which the new element is registered
    /// in GALSARENReleationMap and in DrawTree, so the caller must pass the same id again when replaying
    /// a step. Every handler reads the concrete parameter class it expects through an 'as' cast.
    /// </summary>
    public void OnAdd(AnyBaseParameter paramterObj, int _id)
    {
        // Several command types share one handler. The handler then reads parameter.cmdType again
        // to choose prefab, object name or element subtype, so adding a new command type can mean
        // touching both this switch and that handler.
        switch (paramterObj.cmdType)
        {
            #region anyframe
            // Frames are created first; every other handler finds its frame through
            // parameter.OwnID, which must be the id a frame was created under here.
            case SHCommandType.Create_AnyFrame: AddAnyFrame(paramterObj as AnyFrameParameter, _id); break;
            // Horizontal and vertical mullions share AddAnyBar. The direction travels in
            // parameter.BarPosition to frame.AddBar, not in the command type.
            case SHCommandType.Create_AnyHBar: AddAnyBar(paramterObj as GALSARENBarParameter, _id); break;
            case SHCommandType.Create_AnyVBar: AddAnyBar(paramterObj as GALSARENBarParameter, _id); break;
            case SHCommandType.Create_AnyWall: AddAnyWall(paramterObj as GALSARENSingleDrawParameter, _id); break;
            // Glass and fly screen share AddAnySingleDraw, which instantiates the glass or
            // fly-screen prefab depending on cmdType; both come back from the frame as AnyGlass.
            case SHCommandType.Create_AnyGlass: AddAnySingleDraw(paramterObj as GALSARENSingleDrawParameter, _id); break;
            case SHCommandType.Create_AnyFlyScreen: AddAnySingleDraw(paramterObj as GALSARENSingleDrawParameter, _id); break;
            // GRB goes through frame.AddGlass as well, but with its own handler and prefab, and
            // without the line-press strips that AddAnySingleDraw builds.
            case SHCommandType.Create_AnyGRB: AddAnyGRB(paramterObj as GALSARENSingleDrawParameter, _id); break;
            case SHCommandType.Create_AnyHQB: AddAnyHQB(paramterObj as GALSARENDrawBaseParameter, _id); break;
            // Glass and screen leaves share AddAnyLeaf. The leaf's pane becomes glass for
            // Create_AnyGlassLeaf and a fly screen for any other command routed there.
            case SHCommandType.Create_AnyGlassLeaf: AddAnyLeaf(paramterObj as GALSARENDrawBaseParameter, _id); break;
            case SHCommandType.Create_AnyScreenLeaf: AddAnyLeaf(paramterObj as GALSARENDrawBaseParameter, _id); break;
            case SHCommandType.Create_AnyDoubleGlassLeaf: AddAnyDoubleLeaf(paramterObj as GALSARENDrawBaseParameter, _id); break;
            case SHCommandType.Create_AnyDoubleScreenLeaf: AddAnyDoubleLeaf(paramterObj as GALSARENDrawBaseParameter, _id); break;
            // Sliding sash groups pass parameter.SashType along with cmdType to
            // frame.AddGlassSashs; each sash leaf is built by CreateSashFixedLeaf.
            case SHCommandType.Create_AnyGlassSashs: AddAnyGlassSashs(paramterObj as GALSARENDrawBaseParameter, _id); break;
            case SHCommandType.Create_AnyTriangleRoofUniformFour: AddAnyTriRoof(paramterObj as GALSARENSingleDrawParameter, _id); break;
            // Three, four and six part arches share AddAnyArcUniform; the cmdType passed to
            // frame.AddArcUniform is the only thing that tells them apart here.
            case SHCommandType.Create_AnyArcUniformThree: AddAnyArcUniform(paramterObj as GALSARENSingleDrawParameter, _id); break;
            case SHCommandType.Create_AnyArcUniformFour: AddAnyArcUniform(paramterObj as GALSARENSingleDrawParameter, _id); break;
            case SHCommandType.Create_AnyArcUniformSix: AddAnyArcUniform(paramterObj as GALSARENSingleDrawParameter, _id); break;
            // The door commands mirror the leaf and sash commands but build door locks as well,
            // through their own handlers.
            case SHCommandType.Create_AnyLeafDoor: AddAnyLeafDoor(paramterObj as GALSARENDrawBaseParameter, _id); break;
            case SHCommandType.Create_AnyDoubleLeafDoor: AddAnyDoubleLeafDoor(paramterObj as GALSARENDrawBaseParameter, _id); break;
            case SHCommandType.Create_AnySashDoor: AddAnySashsDoor(paramterObj as GALSARENDrawBaseParameter, _id); break;
            #endregion

            // Any other command type creates nothing: no GameObject, no DrawTree node and no map
            // entry is made for _id.
            default: break;
        }
    }

    /// <summary>
    /// Removes the element registered under _id. Its GameObject is looked up, any frame list that
    /// still points at that object drops the entry, the DrawTree node and every link to it are
    /// removed, both maps forget it and the object is destroyed. If no object is found for the id,
    /// nothing is changed at all, including the tree and maps.
    /// </summary>
    public void OnUndo(int _id)
    {
        // 因为关系树的原因，所以删除不是最上面的直接删除，好些还有额外的会产生一些副作用
        GameObject target = VirtualSunHouseHelper.GetCCGameObjectByID(_id);
        // 如果这个组件中包含了目标，直接删除，不然将目标在引用的地方除去，不然就会报空
        if (target != null)
        {
            // Scans every registered element, because the frame that owns the target is not stored
            // with the id; only the entries whose TypeName is "AnyFrame" are examined.
            foreach (var item in VirtualSunHouseHelper.GALSARENReleationMap)
            {
                // TypeName is a plain string compare, so a frame model whose TypeName differs is
                // skipped even if it owns the target.
                if (item.Value.TypeName == "AnyFrame")
                {
                    AnyFrame frame = item.Value as AnyFrame;
                    if (frame != null)
                    {
                        //删除的是bar
                        MullionBar TDel = null;
                        // Loops run from the end so RemoveAt does not shift entries that are still
                        // to be checked. With three bars and a match at index 1, i goes 2, 1, 0;
                        // removing index 1 moves the old index 2 down, but it has already been
                        // checked.
                        for (int i = frame.HBarList.Count - 1; i >= 0; i--)
                        {
                            if (frame.HBarList[i].AttachObject == target)
                            {
                                // TDel keeps the last match found across the three bar lists; the
                                // bar has already left its list before DelBar is handed it below.
                                TDel = frame.HBarList[i];
                                frame.HBarList.RemoveAt(i);
                            }
                        }
                        for (int i = frame.VBarList.Count - 1; i >= 0; i--)
                        {
                            if (frame.VBarList[i].AttachObject == target)
                            {
                                TDel = frame.VBarList[i];
                                frame.VBarList.RemoveAt(i);
                            }
                        }
                        for (int i = frame.HVBarList.Count - 1; i >= 0; i--)
                        {
                            if (frame.HVBarList[i].AttachObject == target)
                            {
                                TDel = frame.HVBarList[i];
                                frame.HVBarList.RemoveAt(i);
                            }
                        }
                        //删bar的逻辑额外额外处理了
                        if(TDel != null)
                        {
                            // DelBar runs once, after all three lists are cleaned, and only when
                            // one of the frame's bars belonged to the target.
                            frame.DelBar(TDel);
                        }

                        //删除的是非bar
                        for (int i = frame.GALSARENDrawList.Count - 1; i >= 0; i--)
                        {
                            // Non-bar elements such as walls, glass, leaves and roofs are matched
                            // the same way, by the GameObject they are attached to.
                            if (frame.GALSARENDrawList[i].AttachObject == target)
                            {
                                // DelGALSARENDrawBase receives the entry while it is still in
                                // GALSARENDrawList; RemoveAt then drops it from the list.
                                frame.DelGALSARENDrawBase(frame.GALSARENDrawList[i]);
                                frame.GALSARENDrawList.RemoveAt(i);
                            }
                        }
                        GALSARENDrawBase del = frame.GALSARENDrawList.Find(draw=> draw.AttachObject == target);
                        if(del != null)
                        {
                            frame.DelGALSARENDrawBase(del);
                        }
                    }
                }
            }
            // The tree node carries the same int as the maps. If none exists, for example because
            // the element was never registered through UpdateReleationList, the link cleanup is
            // skipped but the maps and object are still cleared.
            BoTree<int> node = VirtualSunHouseHelper.GetBoTree(_id);
            if (node != null)
            {
                // Other nodes hold direct references to this node in ReleationData;
                // UpdateReleationList adds them there. Without this pass those nodes would keep
                // pointing at a node that is no longer in the tree.
                VirtualSunHouseHelper.DrawTree.Nodes.ForEach(x =>
                {
                    // The node's own entry is excluded. Contains compares node references, so only
                    // this exact BoTree instance is removed, not another node that happens to
                    // carry the same Data.
                    if (x.Data != _id && x.ReleationData.Contains(node))
                    {
                        x.ReleationData.Remove(node);
                    }
                });
                // Removed after the links, so no remaining node's ReleationData refers to it when
                // it leaves DrawTree.
                VirtualSunHouseHelper.DrawTree.Remove(node);
            }
            // GALSARENObjectScript is keyed by GameObject, so the removal uses the target object, not
            // the id.
            VirtualSunHouseHelper.GALSARENObjectScript.Remove(target);
            // Only non-negative ids are removed from GALSARENReleationMap; a negative _id leaves that
            // map unchanged while the other structures are still cleaned.
            if (_id >= 0)
            {
                VirtualSunHouseHelper.GALSARENReleationMap.Remove(_id);
            }
            // Destroying a GameObject also destroys its children, so removing a frame object takes
            // its bars, panes and labels with it. Unity carries out Destroy at the end of the
            // current frame, so the object is still present for the rest of this one.
            UnityEngine.Object.Destroy(target);
        }
    }

    #region 回退或者前进时，需要替换的数据
    /// <summary>
    /// Records an element in both shared maps, overwriting any entry already there. On redo the
    /// same id comes back: if GALSARENReleationMap already holds id 7, entry 7 is replaced rather than
    /// added twice, and Dictionary.Add is never called with a key that exists.
    /// </summary>
    private void UpdateStactReleation(int _id, GameObject _obj, GALSARENBase _ccBase)
    {
        // With a null object or model nothing is recorded, so the element cannot later be found by
        // id or by GameObject.
        if (_obj == null || _ccBase == null)
        {
            return;
        }
        // GALSARENReleationMap goes from id to model; LoadParameterFrame and OnUndo's frame scan read
        // it.
        if (VirtualSunHouseHelper.GALSARENReleationMap.ContainsKey(_id))
            VirtualSunHouseHelper.GALSARENReleationMap[_id] = _ccBase;
        else
            VirtualSunHouseHelper.GALSARENReleationMap.Add(_id, _ccBase);
        // GALSARENObjectScript goes from GameObject to model; UpdateAllAnyInfo scans it for frames and
        // OnUndo removes from it.
        if (VirtualSunHouseHelper.GALSARENObjectScript.ContainsKey(_obj))
            VirtualSunHouseHelper.GALSARENObjectScript[_obj] = _ccBase;
        else
            VirtualSunHouseHelper.GALSARENObjectScript.Add(_obj, _ccBase);
    }
    #endregion

    #region anyFrame 逻辑处理
    /// <summary>
    /// Builds a frame from its parameter. The frame model is created, a container GameObject is
    /// made under the canvas, one mesh object is made per frame bar, a marker per corner point
    /// follows, then the frame becomes a root node in DrawTree, is registered and gets its
    /// dimension labels.
    /// </summary>
    private void AddAnyFrame(AnyFrameParameter anyframeParameter, int _id)
    {
        FrameBase frame = null;
        // Only the FrameTypeName "AnyFrame" produces a model. Any other name leaves frame null,
        // and the method returns before creating anything or registering _id.
        if (anyframeParameter.FrameTypeName == "AnyFrame")
        {
            frame = AnyFrameFactory.CreateCustom(anyframeParameter);
        }

        if (frame == null)
        {
            return;
        }
        // The suffix is the int hash of a fresh Guid, so it can be negative, for example
        // "Frame-1043"; the code in this class finds elements through the maps, not through these
        // names.
        GameObject frameObject = new GameObject("Frame" + Guid.NewGuid().GetHashCode());
        // The frame container sits directly under the canvas; every element built later for this
        // frame is parented under it.
        frameObject.transform.SetParent(this.transform);
        // Set before the bars are built because later steps read it: UpdateAnyInfo parents labels
        // to the frame's AttachObject, and every other Add method parents its objects under the
        // AttachObject returned by LoadParameterFrame.
        frame.AttachObject = frameObject;
        // 添加横竖框的mesh
        if (frame.FrameBarGroup != null)
        {
            // Each frame bar carries its own geometry; the lambda turns one bar into one prefab
            // instance.
            frame.FrameBarGroup.ForEach(x =>
            {
                var framebar = Instantiate(_anyBarPrefab) as GameObject;
                framebar.name = "FrameBar" + Guid.NewGuid().GetHashCode();
                //添加到gameobject上面
                var meshfilter = framebar.GetComponent<MeshFilter>();
                Mesh mesh = new Mesh();
                // Vertices must be assigned before triangles; Unity rejects triangle indices that
                // point past the current vertex count. The UV and normal arrays must have the same
                // length as the vertex array.
                mesh.vertices = x.Vertices.TransVectorDToVectorArray();
                mesh.triangles = x.Triangles;
                mesh.uv = x.Uvs.TransVectorDToVectorArray();
                mesh.normals = x.Normals.TransVectorDToVectorArray();
                meshfilter.mesh = mesh;
                var collider = framebar.GetComponent<MeshCollider>();
                // The collider is added only when the prefab does not already have one, so it is
                // never added twice.
                if (collider == null)
                {
                    framebar.AddComponent<MeshCollider>();
                }

                // Set while the instance still has no parent, so this local position is a world
                // position. SetParent below keeps the world position by default, which means
                // DrawCenterPt3 acts as a world-space point.
                framebar.transform.localPosition = x.DrawCenterPt3;
                var selfMgr = framebar.GetComponent<AnyBarSelfMgr>();
                // The selection component gets the outline points, which differ from the render
                // Vertices used for the mesh.
                selfMgr.Vertices = x.OutLineVertices;
                selfMgr.OwnGameObject = framebar;
                // Every selectable piece records both itself and its frame container, so a
                // selection can be traced back to the frame.
                selfMgr.OwnFrameGameObject = frameObject;
                framebar.transform.SetParent(frameObject.transform);

                // OwnElement points back to the frame model. UpdateReleationList reads
                // OwnElement.AttachObject from relation entries, so an element related to this bar
                // resolves to the frame's registered id.
                x.AttachObject = framebar;
                x.OwnElement = frame;
            });
        }

        if (frame.PosPointList != null)
        {
            // One marker per entry in PosPointList; each entry names a frame and an index into
            // that frame's PtOutGroup.
            frame.PosPointList.ForEach(item =>
            {
                var posPoint = Instantiate(_posPointPrefab) as GameObject;
                posPoint.name = "PosPoint_" + Guid.NewGuid().GetHashCode();
                // Markers are parented to the canvas itself, not to frameObject, so they sit
                // outside the frame's hierarchy.
                posPoint.transform.SetParent(this.transform);
                // World position is read from the outer point list at item.Index; an index past
                // the end of PtOutGroup throws here.
                posPoint.transform.position = item.FrameBase.PtOutGroup[item.Index];
                // A new Material is made from the loaded asset for every marker, so changing one
                // marker's material leaves the others and the asset untouched.
                posPoint.GetComponent<MeshRenderer>().material = new Material(Resources.Load<Material>("Materials/AnyFrame/Mat_PosPoint"));
                // PosPointData receives the new frame model itself and the corner index.
                posPoint.GetComponent<PosPointData>().SetData(frame, item.Index);
                item.AttachObject = posPoint;
            });
        }
        // 将框加入基本图形链表中，作为基本图形链的头节点
        BoTree<int> frameTree = new BoTree<int>();
        // The frame node has no parent; later elements add their own nodes and link them into this
        // node's ReleationData through UpdateReleationList.
        frameTree.Data = _id;
        VirtualSunHouseHelper.DrawTree.AddNode(frameTree);
        // Registration comes after the GameObjects exist, so the maps never hold a frame whose
        // container is missing.
        UpdateStactReleation(_id, frameObject, frame);
        // Labels are built last because they need both the frame's AttachObject and its
        // recalculated label data.
        UpdateAnyInfo(frame);
    }
    /// <summary>
    /// Adds a mullion to an existing frame. The frame model computes the bar and its relations, one
    /// mesh object is built for it, the bar is linked and registered, and the frame's labels are
    /// redrawn because a new bar changes the spans they show.
    /// </summary>
    private void AddAnyBar(GALSARENBarParameter parameter, int _id)
    {
        // Returns null when OwnID is not registered or not a frame, and the method then stops
        // before creating anything.
        FrameBase frame = LoadParameterFrame(parameter.OwnID);
        if (frame == null)
        {
            return;
        }

        GameObject barObject = null;
        MullionBar bar = null;
        // AddBar receives the click point and the bar direction and returns the new bar together
        // with the elements it relates to; null means the frame rejected the position.
        GALSARENBaseStruct barStruct = frame.AddBar(parameter.WorldPosVector, parameter.BarPosition);
        if (barStruct == null)
        {
            return;
        }
        // If the struct holds something other than a MullionBar, nothing is created and _id is not
        // registered.
        bar = barStruct.ccBase as MullionBar;
        if (bar == null)
        {
            return;
        }
        // Same mesh build as the frame bars: vertices, triangles, UVs and normals, then a collider
        // if the prefab lacks one.
        barObject = Instantiate(_anyBarPrefab) as GameObject;
        barObject.name = "MullionBar" + Guid.NewGuid().GetHashCode();
        //添加到gameobject上面
        var meshfilter = barObject.GetComponent<MeshFilter>();
        Mesh mesh = new Mesh();
        mesh.vertices = bar.Vertices.TransVectorDToVectorArray();
        mesh.triangles = bar.Triangles;
        mesh.uv = bar.Uvs.TransVectorDToVectorArray();
        mesh.normals = bar.Normals.TransVectorDToVectorArray();
        meshfilter.mesh = mesh;
        var collider = barObject.GetComponent<MeshCollider>();
        if (collider == null)
        {
            barObject.AddComponent<MeshCollider>();
        }

        // Positioned while still unparented, so DrawCenterPt3 acts as a world position, as with
        // the frame bars.
        barObject.transform.localPosition = bar.DrawCenterPt3;
        var selfMgr = barObject.GetComponent<AnyBarSelfMgr>();
        selfMgr.Vertices = bar.OutLineVertices;
        selfMgr.OwnGameObject = barObject;
        // The bar's selection component points at the frame container, not at a separate group
        // object.
        selfMgr.OwnFrameGameObject = frame.AttachObject;
        barObject.transform.SetParent(frame.AttachObject.transform);

        bar.AttachObject = barObject;

        // Links the bar into DrawTree before registering it; the linking reads only the ids of
        // already registered related elements, not this bar's own id.
        UpdateReleationList(_id, barStruct);
        UpdateStactReleation(_id, barObject, bar);
        // Only frames and bars refresh labels on creation; walls, glass, leaves and roofs leave
        // the existing labels as they are.
        UpdateAnyInfo(frame);
    }
    /// <summary>
    /// Adds a wall panel. frame.AddWall returns the wall model and its relations; only an AnyWall
    /// result leads to a mesh object, a DrawTree node and map entries.
    /// </summary>
    private void AddAnyWall(GALSARENSingleDrawParameter parameter, int _id)
    {
        FrameBase frame = LoadParameterFrame(parameter.OwnID);
        AnyWall anyWall = null;
        // Unlike AddAnyBar, this handler does not compare the looked-up frame with null before
        // calling it.
        GALSARENBaseStruct wallStruct = frame.AddWall(parameter.WorldPosVector);
        if (wallStruct != null)
        {
            anyWall = wallStruct.ccBase as AnyWall;
        }
        if (anyWall != null)
        {
            GameObject anyWallobject = null;

            // Walls use their own prefab but the same AnyBarSelfMgr selection component as bars.
            anyWallobject = Instantiate(_anyWallPrefab) as GameObject;
            anyWallobject.name = "AnyWall" + Guid.NewGuid().GetHashCode();
            //添加到gameobject上面
            var meshfilter = anyWallobject.GetComponent<MeshFilter>();
            Mesh mesh = new Mesh();
            mesh.vertices = anyWall.Vertices.TransVectorDToVectorArray();
            mesh.triangles = anyWall.Triangles;
            mesh.uv = anyWall.Uvs.TransVectorDToVectorArray();
            mesh.normals = anyWall.Normals.TransVectorDToVectorArray();
            meshfilter.mesh = mesh;
            var collider = anyWallobject.GetComponent<MeshCollider>();
            if (collider == null)
            {
                anyWallobject.AddComponent<MeshCollider>();
            }

            anyWallobject.transform.localPosition = anyWall.DrawCenterPt3;
            // The selection component comes from the prefab; GetComponent returns null if the
            // prefab lacks one.
            var selfMgr = anyWallobject.GetComponent<AnyBarSelfMgr>();
            selfMgr.Vertices = anyWall.OutLineVertices;
            selfMgr.OwnGameObject = anyWallobject;
            selfMgr.OwnFrameGameObject = frame.AttachObject;
            anyWallobject.transform.SetParent(frame.AttachObject.transform);
            anyWall.AttachObject = anyWallobject;

            // A null wallStruct or non-wall result skips this, so a refused wall leaves no trace
            // in DrawTree or the maps.
            UpdateReleationList(_id, wallStruct);
            UpdateStactReleation(_id, anyWallobject, anyWall);
        }
    }
    /// <summary>
    /// Adds a GRB pane. The frame builds it through AddGlass with the GRB command type, so the
    /// model is an AnyGlass, and this method instantiates the GRB prefab for it. Line-press strips
    /// are not built here.
    /// </summary>
    private void AddAnyGRB(GALSARENSingleDrawParameter parameter, int _id)
    {
        FrameBase frame = LoadParameterFrame(parameter.OwnID);
        AnyGlass anyGRB = null;
        // The command type passed to AddGlass is what makes the frame build a GRB rather than a
        // plain pane.
        GALSARENBaseStruct GRBStruct = frame.AddGlass(parameter.WorldPosVector, parameter.cmdType);
        if (GRBStruct != null)
        {
            anyGRB = GRBStruct.ccBase as AnyGlass;
        }
        if (anyGRB != null)
        {
            GameObject anyGRBobject = null;

            // Only the prefab separates a GRB from a glass pane in the scene.
            anyGRBobject = Instantiate(_anyGRBPrefab) as GameObject;
            anyGRBobject.name = "AnyGRB" + Guid.NewGuid().GetHashCode();
            //添加到gameobject上面
            var meshfilter = anyGRBobject.GetComponent<MeshFilter>();
            Mesh mesh = new Mesh();
            mesh.vertices = anyGRB.Vertices.TransVectorDToVectorArray();
            mesh.triangles = anyGRB.Triangles;
            mesh.uv = anyGRB.Uvs.TransVectorDToVectorArray();
            mesh.normals = anyGRB.Normals.TransVectorDToVectorArray();
            meshfilter.mesh = mesh;
            var collider = anyGRBobject.GetComponent<MeshCollider>();
            if (collider == null)
            {
                anyGRBobject.AddComponent<MeshCollider>();
            }

            anyGRBobject.transform.localPosition = anyGRB.DrawCenterPt3;
            var selfMgr = anyGRBobject.GetComponent<AnyBarSelfMgr>();
            selfMgr.Vertices = anyGRB.OutLineVertices;
            selfMgr.OwnGameObject = anyGRBobject;
            selfMgr.OwnFrameGameObject = frame.AttachObject;
            anyGRBobject.transform.SetParent(frame.AttachObject.transform);
            anyGRB.AttachObject = anyGRBobject;

            // Linked and registered the same way as any other single element.
            UpdateReleationList(_id, GRBStruct);
            UpdateStactReleation(_id, anyGRBobject, anyGRB);
        }
    }
    /// <summary>
    /// Adds an HQB group. An empty container is made under the frame, one mesh object per grid bar
    /// follows, then a background pane from the group's AnyGlass. The container, not its children,
    /// is what gets registered under _id.
    /// </summary>
    private void AddAnyHQB(GALSARENDrawBaseParameter parameter, int _id)
    {
        GameObject drawBaseObject = null;
        FrameBase frm = LoadParameterFrame(parameter.OwnID);
        AnyHQB cHQB = null;
        // AddHQB needs only the click point.
        GALSARENBaseStruct HQBBStruct = frm.AddHQB(parameter.WorldPosVector);
        if (HQBBStruct != null)
        {
            cHQB = HQBBStruct.ccBase as AnyHQB;
        }
        if (cHQB != null)
        {
            // The container has no mesh; it exists to group the bars and the background and to
            // carry the selection component.
            drawBaseObject = new GameObject("AnyHQB" + Guid.NewGuid().GetHashCode());
            // World position is set before parenting; SetParent keeps it, so the container sits at
            // the group's centre inside the frame.
            drawBaseObject.transform.position = cHQB.DrawCenterPt3;
            drawBaseObject.transform.SetParent(frm.AttachObject.transform);
            cHQB.AttachObject = drawBaseObject;
            //添加自身管理物体
            var selfMgr = drawBaseObject.AddComponent<AnyBarSelfMgr>();
            selfMgr.OwnGameObject = drawBaseObject;
            selfMgr.OwnFrameGameObject = frm.AttachObject;
            drawBaseObject.transform.SetParent(frm.AttachObject.transform);
            cHQB.AttachObject = drawBaseObject;
            //添加玻璃宫格
            if (cHQB.LeafBarList != null)
                cHQB.LeafBarList.ForEach(x =>
                {
                    // Each grid bar is parented before being positioned. Because
                    // transform.position is a world position, the order does not change where it
                    // ends up.
                    var glassBar = Instantiate(_anyHQBBarPrefab) as GameObject;
                    glassBar.transform.SetParent(drawBaseObject.transform);
                    glassBar.name = "AnyHQBBar" + Guid.NewGuid().GetHashCode();
                    //添加到gameobject上面
                    var meshfilter = glassBar.GetComponent<MeshFilter>();
                    Mesh mesh = new Mesh();
                    mesh.vertices = x.Vertices.TransVectorDToVectorArray();
                    mesh.triangles = x.Triangles;
                    mesh.uv = x.Uvs.TransVectorDToVectorArray();
                    mesh.normals = x.Normals.TransVectorDToVectorArray();
                    meshfilter.mesh = mesh;
                    var collider = glassBar.GetComponent<MeshCollider>();
                    if (collider == null)
                    {
                        glassBar.AddComponent<MeshCollider>();
                    }

                    glassBar.transform.position = x.DrawCenterPt3;
                    var barSelfMgr = glassBar.GetComponent<AnyBarSelfMgr>();
                    barSelfMgr.Vertices = x.OutLineVertices;
                    // A grid bar's OwnGameObject is the container, not the bar, so picking any
                    // grid bar resolves to the whole HQB group.
                    barSelfMgr.OwnGameObject = drawBaseObject;
                    barSelfMgr.OwnFrameGameObject = frm.AttachObject;
                    x.AttachObject = glassBar;
                });
            //添加一个背景
            if (cHQB.AnyGlass != null)
            {
                // The background is a separate AnyGlass inside the group, built with the HQB
                // prefab.
                var glassbg = cHQB.AnyGlass;
                if (glassbg != null)
                {
                    GameObject bgObject = Instantiate(_anyHQBPrefab) as GameObject;
                    bgObject.name = "AnyHQBBackground" + Guid.NewGuid().GetHashCode();
                    bgObject.transform.SetParent(drawBaseObject.transform);
                    //添加到gameobject上面
                    var meshfilter = bgObject.GetComponent<MeshFilter>();
                    Mesh mesh = new Mesh();
                    mesh.vertices = glassbg.Vertices.TransVectorDToVectorArray();
                    mesh.triangles = glassbg.Triangles;
                    mesh.uv = glassbg.Uvs.TransVectorDToVectorArray();
                    mesh.normals = glassbg.Normals.TransVectorDToVectorArray();
                    meshfilter.mesh = mesh;
                    var collider = bgObject.GetComponent<MeshCollider>();
                    if (collider == null)
                    {
                        bgObject.AddComponent<MeshCollider>();
                    }

                    bgObject.transform.position = glassbg.DrawCenterPt3;
                    var barSelfMgr = bgObject.GetComponent<AnyBarSelfMgr>();
                    barSelfMgr.Vertices = glassbg.OutLineVertices;
                    // The background names itself as owner, unlike the grid bars, so selecting it
                    // resolves to the pane rather than the whole group.
                    barSelfMgr.OwnGameObject = bgObject;
                    barSelfMgr.OwnFrameGameObject = frm.AttachObject;
                    glassbg.AttachObject = bgObject;
                }
            }
            // 加回退和更新链表的逻辑
            UpdateReleationList(_id, HQBBStruct);
            // Registers the container; children reach the model only through the AttachObject set
            // on each part.
            UpdateStactReleation(_id, drawBaseObject, cHQB);
        }
    }
    /// <summary>
    /// Adds a glass pane or fly screen. The frame's AddGlass builds the model from the click point
    /// and cmdType, a mesh object is made with the matching prefab, and any line-press strips
    /// become child mesh objects. The pane object is registered under _id.
    /// </summary>
    private void AddAnySingleDraw(GALSARENSingleDrawParameter parameter, int _id)
    {
        FrameBase frm = LoadParameterFrame(parameter.OwnID);
        AnyGlass anyGlass = null;
        // The same AddGlass call serves glass, screens and GRB; cmdType decides what the frame
        // builds.
        GALSARENBaseStruct singleDrawStruct = frm.AddGlass(parameter.WorldPosVector,parameter.cmdType);
        if (singleDrawStruct != null)
        {
            anyGlass = singleDrawStruct.ccBase as AnyGlass;
        }
        if (anyGlass != null)
        {
            GameObject singleDrawObject = null;
            // Create_AnyGlass and Create_AnyFlyScreen are the only command types OnAdd routes
            // here, and each has its prefab.
            if (parameter.cmdType == SHCommandType.Create_AnyGlass)
            {
                singleDrawObject = Instantiate(_anyGlassPrefab) as GameObject;
                singleDrawObject.name = "AnyGlass" + Guid.NewGuid().GetHashCode();
            }
            else if (parameter.cmdType == SHCommandType.Create_AnyFlyScreen)
            {
                singleDrawObject = Instantiate(_anyFlyScreenPrefab) as GameObject;
                singleDrawObject.name = "AnyFlyScreen" + Guid.NewGuid().GetHashCode();
            }
            else
            {
                singleDrawObject.name = "AnySingleDraw" + Guid.NewGuid().GetHashCode();
            }
            //添加到gameobject上面
            var meshfilter = singleDrawObject.GetComponent<MeshFilter>();
            Mesh mesh = new Mesh();
            mesh.vertices = anyGlass.Vertices.TransVectorDToVectorArray();
            mesh.triangles = anyGlass.Triangles;
            mesh.uv = anyGlass.Uvs.TransVectorDToVectorArray();
            mesh.normals = anyGlass.Normals.TransVectorDToVectorArray();
            meshfilter.mesh = mesh;
            var collider = singleDrawObject.GetComponent<MeshCollider>();
            if (collider == null)
            {
                singleDrawObject.AddComponent<MeshCollider>();
            }

            // Positioned while still unparented, so DrawCenterPt3 is used as a world position.
            singleDrawObject.transform.localPosition = anyGlass.DrawCenterPt3;
            var selfMgr = singleDrawObject.GetComponent<AnyBarSelfMgr>();
            selfMgr.Vertices = anyGlass.OutLineVertices;
            selfMgr.OwnGameObject = singleDrawObject;
            selfMgr.OwnFrameGameObject = frm.AttachObject;
            singleDrawObject.transform.SetParent(frm.AttachObject.transform);
            anyGlass.AttachObject = singleDrawObject;

            //处理压线
            if (anyGlass.AnyLinePressGroup != null && parameter.cmdType != SHCommandType.Create_AnyWall)
            {
                // The Create_AnyWall test is always true for the two command types that reach this
                // method; strips are skipped only when the model has no line-press group.
                anyGlass.AnyLinePressGroup.LinePressBarList.ForEach(x =>
                {
                    // Each strip is one LinePressBarList entry with its own geometry and a
                    // world-space centre.
                    var barPrefab = Instantiate(_anyLinePressPrefab) as GameObject;
                    barPrefab.transform.SetParent(singleDrawObject.transform);
                    barPrefab.name = "LinePress" + Guid.NewGuid().GetHashCode();
                    //添加到gameobject上面
                    var barmeshfilter = barPrefab.GetComponent<MeshFilter>();
                    Mesh barmesh = new Mesh();
                    barmesh.vertices = x.Vertices.TransVectorDToVectorArray();
                    barmesh.triangles = x.Triangles;
                    barmesh.uv = x.Uvs.TransVectorDToVectorArray();
                    barmesh.normals = x.Normals.TransVectorDToVectorArray();
                    barmeshfilter.mesh = barmesh;
                    var barcollider = barPrefab.GetComponent<MeshCollider>();
                    if (barcollider == null)
                    {
                        barPrefab.AddComponent<MeshCollider>();
                    }

                    // Set with transform.position after parenting, so the strip is placed by world
                    // coordinates even though it is a child of the pane.
                    barPrefab.transform.position = x.DrawCenterPt3;
                    var barSelfMgr = barPrefab.GetComponent<AnyBarSelfMgr>();
                    barSelfMgr.Vertices = x.OutLineVertices;
                    // A strip's owner is the pane, so selecting a strip resolves to the glass or
                    // screen it borders.
                    barSelfMgr.OwnGameObject = singleDrawObject;
                    barSelfMgr.OwnFrameGameObject = frm.AttachObject;
                    barPrefab.transform.SetParent(singleDrawObject.transform);
                    x.AttachObject = barPrefab;
                });
            }

            // 添加grb单一的物体回退和更新链表
            UpdateReleationList(_id, singleDrawStruct);
            // Only the pane is registered; strips are reachable through the model's
            // LinePressBarList and their AttachObject.
            UpdateStactReleation(_id, singleDrawObject, anyGlass);
        }
    }

    /// <summary>
    /// Adds an opening leaf. An empty container holds the leaf frame bars, the pane and its
    /// line-press strips, an opening-direction marker, a handle lock and up to two hinges. Every
    /// part is optional on the model; a null part is simply not built.
    /// </summary>
    private void AddAnyLeaf(GALSARENDrawBaseParameter parameter, int _id)
    {
        GameObject drawBaseObject = null;
        FrameBase frm = LoadParameterFrame(parameter.OwnID);
        AnyLeaf anyLeaf = null;
        // AddLeaf is shared with leaf doors; cmdType tells the frame which kind to build.
        GALSARENBaseStruct drawBaseStruct = frm.AddLeaf(parameter.WorldPosVector, parameter.cmdType);
        if (drawBaseStruct != null)
        {
            anyLeaf = drawBaseStruct.ccBase as AnyLeaf;
        }
        if (anyLeaf != null)
        {
            // Named per command type; OnAdd sends only glass and screen leaves here, so both
            // branches cover every case that arrives.
            drawBaseObject = new GameObject();
            if (parameter.cmdType == SHCommandType.Create_AnyGlassLeaf)
            {
                drawBaseObject.name = "AnyGlassLeaf" + Guid.NewGuid().GetHashCode();
            }
            else if (parameter.cmdType == SHCommandType.Create_AnyScreenLeaf)
            {
                drawBaseObject.name = "AnyScreenLeaf" + Guid.NewGuid().GetHashCode();
            }
            // World position set before parenting, as for the HQB container.
            drawBaseObject.transform.position = anyLeaf.DrawCenterPt3;
            drawBaseObject.transform.SetParent(frm.AttachObject.transform);
            anyLeaf.AttachObject = drawBaseObject;
            //添加自身管理物体
            var selfMgr = drawBaseObject.AddComponent<AnyBarSelfMgr>();
            selfMgr.OwnGameObject = drawBaseObject;
            selfMgr.OwnFrameGameObject = frm.AttachObject;
            drawBaseObject.transform.SetParent(frm.AttachObject.transform);
            anyLeaf.AttachObject = drawBaseObject;
            //添加扇梃
            if (anyLeaf.LeafBarList != null)
                anyLeaf.LeafBarList.ForEach(x =>
                {
                    // Leaf frame bars use their own prefab; each names the container as owner, so
                    // picking one selects the whole leaf.
                    var glassBar = Instantiate(_anyLeafBarPrefab) as GameObject;
                    glassBar.transform.SetParent(drawBaseObject.transform);
                    glassBar.name = "LeafBar" + Guid.NewGuid().GetHashCode();
                    //添加到gameobject上面
                    var meshfilter = glassBar.GetComponent<MeshFilter>();
                    Mesh mesh = new Mesh();
                    mesh.vertices = x.Vertices.TransVectorDToVectorArray();
                    mesh.triangles = x.Triangles;
                    mesh.uv = x.Uvs.TransVectorDToVectorArray();
                    mesh.normals = x.Normals.TransVectorDToVectorArray();
                    meshfilter.mesh = mesh;
                    var collider = glassBar.GetComponent<MeshCollider>();
                    if (collider == null)
                    {
                        glassBar.AddComponent<MeshCollider>();
                    }

                    glassBar.transform.position = x.DrawCenterPt3;
                    var barSelfMgr = glassBar.GetComponent<AnyBarSelfMgr>();
                    barSelfMgr.Vertices = x.OutLineVertices;
                    barSelfMgr.OwnGameObject = drawBaseObject;
                    barSelfMgr.OwnFrameGameObject = frm.AttachObject;
                    x.AttachObject = glassBar;
                });
            //添加玻璃
            if (anyLeaf.AnyGlass != null)
            {
                // The leaf's pane is a nested AnyGlass with its own line-press group.
                var glass = anyLeaf.AnyGlass;
                if (glass != null)
                {
                    GameObject glassObject = null;
                    // Glass for Create_AnyGlassLeaf, fly screen for every other command type
                    // reaching this branch.
                    if (parameter.cmdType == SHCommandType.Create_AnyGlassLeaf)
                    {
                        glassObject = Instantiate(_anyGlassPrefab) as GameObject;
                        glassObject.name = "AnyGlass" + Guid.NewGuid().GetHashCode();
                    }
                    else
                    {
                        glassObject = Instantiate(_anyFlyScreenPrefab) as GameObject;
                        glassObject.name = "AnyFlyScreen" + Guid.NewGuid().GetHashCode();
                    }
                    glassObject.transform.SetParent(drawBaseObject.transform);
                    //添加到gameobject上面
                    var meshfilter = glassObject.GetComponent<MeshFilter>();
                    Mesh mesh = new Mesh();
                    mesh.vertices = glass.Vertices.TransVectorDToVectorArray();
                    mesh.triangles = glass.Triangles;
                    mesh.uv = glass.Uvs.TransVectorDToVectorArray();
                    mesh.normals = glass.Normals.TransVectorDToVectorArray();
                    meshfilter.mesh = mesh;
                    var collider = glassObject.GetComponent<MeshCollider>();
                    if (collider == null)
                    {
                        glassObject.AddComponent<MeshCollider>();
                    }

                    // The pane names itself as owner while the strips below name the pane, so a
                    // strip selects the pane and the pane selects itself.
                    glassObject.transform.position = glass.DrawCenterPt3;
                    var barSelfMgr = glassObject.GetComponent<AnyBarSelfMgr>();
                    barSelfMgr.Vertices = glass.OutLineVertices;
                    barSelfMgr.OwnGameObject = glassObject;
                    barSelfMgr.OwnFrameGameObject = frm.AttachObject;
                    glass.AttachObject = glassObject;
                    //压线
                    if (glass.AnyLinePressGroup != null)
                    {
                        // Strips are built exactly as for a single pane but parented under the
                        // leaf's pane object.
                        glass.AnyLinePressGroup.LinePressBarList.ForEach(x =>
                        {
                            var barPrefab = Instantiate(_anyLinePressPrefab) as GameObject;
                            barPrefab.transform.SetParent(glassObject.transform);
                            barPrefab.name = "LinePress" + Guid.NewGuid().GetHashCode();
                            //添加到gameobject上面
                            var barmeshfilter = barPrefab.GetComponent<MeshFilter>();
                            Mesh barmesh = new Mesh();
                            barmesh.vertices = x.Vertices.TransVectorDToVectorArray();
                            barmesh.triangles = x.Triangles;
                            barmesh.uv = x.Uvs.TransVectorDToVectorArray();
                            barmesh.normals = x.Normals.TransVectorDToVectorArray();
                            barmeshfilter.mesh = barmesh;
                            var barcollider = barPrefab.GetComponent<MeshCollider>();
                            if (barcollider == null)
                            {
                                barPrefab.AddComponent<MeshCollider>();
                            }

                            barPrefab.transform.position = x.DrawCenterPt3;
                            var barSelfMgr1 = barPrefab.GetComponent<AnyBarSelfMgr>();
                            barSelfMgr1.Vertices = x.OutLineVertices;
                            barSelfMgr1.OwnGameObject = glassObject;
                            barSelfMgr1.OwnFrameGameObject = frm.AttachObject;
                            barPrefab.transform.SetParent(glassObject.transform);
                            x.AttachObject = barPrefab;
                        });
                    }
                }
            }
            //添加开启条
            if (anyLeaf.AnyLeafOpenWayObject != null)
            {
                // The opening marker has no mesh. AnyOpenWaySelfMgr receives the full line, the
                // length and the vertices, and is owned by the leaf container.
                GameObject openWayObject = new GameObject();
                openWayObject.transform.position = anyLeaf.AnyLeafOpenWayObject.DrawCenterPt3;
                openWayObject.transform.SetParent(drawBaseObject.transform);
                openWayObject.name = "LeafOpenWay" + Guid.NewGuid().GetHashCode();
                var openWaySelfMgr = openWayObject.AddComponent<AnyOpenWaySelfMgr>();
                openWaySelfMgr.FullLine = anyLeaf.AnyLeafOpenWayObject.FullLine;
                openWaySelfMgr.OpenWayLength = anyLeaf.AnyLeafOpenWayObject.OpenWayPtLength;
                openWaySelfMgr.Vertices = anyLeaf.AnyLeafOpenWayObject.OpenWayVertices;
                openWaySelfMgr.OwnGameObject = drawBaseObject;
                openWaySelfMgr.OwnFrameGameObject = frm.AttachObject;
                anyLeaf.AnyLeafOpenWayObject.AttachObject = openWayObject;
            }
            //添加拉手
            if (anyLeaf.AnyLeafLock != null)
            {
                // The handle gets a mesh but no collider or selection component here, so it is
                // placed but not given a way to be picked.
                GameObject leafLockObject = Instantiate(_anyLockPrefab) as GameObject;
                leafLockObject.transform.position = anyLeaf.AnyLeafLock.DrawCenterPt3;
                leafLockObject.transform.SetParent(drawBaseObject.transform);
                leafLockObject.name = "Lock" + Guid.NewGuid().GetHashCode();
                //添加到gameobject上面
                var meshfilter = leafLockObject.GetComponent<MeshFilter>();
                Mesh mesh = new Mesh();
                mesh.vertices = anyLeaf.AnyLeafLock.Vertices.TransVectorDToVectorArray();
                mesh.triangles = anyLeaf.AnyLeafLock.Triangles;
                mesh.uv = anyLeaf.AnyLeafLock.Uvs.TransVectorDToVectorArray();
                mesh.normals = anyLeaf.AnyLeafLock.Normals.TransVectorDToVectorArray();
                meshfilter.mesh = mesh;
                anyLeaf.AnyLeafLock.AttachObject = leafLockObject;
            }
            //添加铰链
            if (anyLeaf.AnyLeafHinge0 != null)
            {
                // Hinges are built independently; a leaf may have none, one or both.
                GameObject Hinge0Object = Instantiate(_anyHingePrefab) as GameObject;
                Hinge0Object.transform.position = anyLeaf.AnyLeafHinge0.DrawCenterPt3;
                Hinge0Object.transform.SetParent(drawBaseObject.transform);
                Hinge0Object.name = "Hinge0" + Guid.NewGuid().GetHashCode();
                //添加到gameobject上面
                var meshfilter = Hinge0Object.GetComponent<MeshFilter>();
                Mesh mesh = new Mesh();
                mesh.vertices = anyLeaf.AnyLeafHinge0.Vertices.TransVectorDToVectorArray();
                mesh.triangles = anyLeaf.AnyLeafHinge0.Triangles;
                mesh.uv = anyLeaf.AnyLeafHinge0.Uvs.TransVectorDToVectorArray();
                mesh.normals = anyLeaf.AnyLeafHinge0.Normals.TransVectorDToVectorArray();
                meshfilter.mesh = mesh;
                anyLeaf.AnyLeafHinge0.AttachObject = Hinge0Object;
            }
            if (anyLeaf.AnyLeafHinge1 != null)
            {
                GameObject Hinge0Object = Instantiate(_anyHingePrefab) as GameObject;
                Hinge0Object.transform.position = anyLeaf.AnyLeafHinge1.DrawCenterPt3;
                Hinge0Object.transform.SetParent(drawBaseObject.transform);
                Hinge0Object.name = "Hinge0" + Guid.NewGuid().GetHashCode();
                //添加到gameobject上面
                var meshfilter = Hinge0Object.GetComponent<MeshFilter>();
                Mesh mesh = new Mesh();
                mesh.vertices = anyLeaf.AnyLeafHinge1.Vertices.TransVectorDToVectorArray();
                mesh.triangles = anyLeaf.AnyLeafHinge1.Triangles;
                mesh.uv = anyLeaf.AnyLeafHinge1.Uvs.TransVectorDToVectorArray();
                mesh.normals = anyLeaf.AnyLeafHinge1.Normals.TransVectorDToVectorArray();
                meshfilter.mesh = mesh;
                anyLeaf.AnyLeafHinge1.AttachObject = Hinge0Object;
            }
            // 加回退和更新链表的逻辑
            UpdateReleationList(_id, drawBaseStruct);
            // The container is the element registered under _id; undo destroys it and all these
            // parts with it.
            UpdateStactReleation(_id, drawBaseObject, anyLeaf);
        }
    }
    /// <summary>
    /// Adds a pair of leaves. A container carries the selection component, CreateFixedLeaf builds
    /// the left and right leaves under it, and the container is registered under _id.
    /// </summary>
    private void AddAnyDoubleLeaf(GALSARENDrawBaseParameter parameter, int _id)
    {
        GameObject drawBaseObject = null;
        FrameBase frm = LoadParameterFrame(parameter.OwnID);
        AnyDoubleLeaf anyDoubleLeaf = null;
        // AddDoubleLeaf returns one AnyDoubleLeaf holding both halves; cmdType tells glass from
        // screen.
        GALSARENBaseStruct drawBaseStruct = frm.AddDoubleLeaf(parameter.WorldPosVector, parameter.cmdType);
        if (drawBaseStruct != null)
        {
            anyDoubleLeaf = drawBaseStruct.ccBase as AnyDoubleLeaf;
        }
        if (anyDoubleLeaf != null)
        {
            drawBaseObject = new GameObject();
            if (parameter.cmdType == SHCommandType.Create_AnyDoubleGlassLeaf)
            {
                drawBaseObject.name = "AnyDoubleGlassLeaf" + Guid.NewGuid().GetHashCode();
            }
            else if (parameter.cmdType == SHCommandType.Create_AnyDoubleScreenLeaf)
            {
                drawBaseObject.name = "AnyDoubleScreenLeaf" + Guid.NewGuid().GetHashCode();
            }

            drawBaseObject.transform.position = anyDoubleLeaf.DrawCenterPt3;
            drawBaseObject.transform.SetParent(frm.AttachObject.transform);
            anyDoubleLeaf.AttachObject = drawBaseObject;
            //添加自身管理物体
            var selfMgr = drawBaseObject.AddComponent<AnyBarSelfMgr>();
            selfMgr.OwnGameObject = drawBaseObject;
            selfMgr.OwnFrameGameObject = frm.AttachObject;
            drawBaseObject.transform.SetParent(frm.AttachObject.transform);
            //创建玻璃扇
            CreateFixedLeaf(parameter, drawBaseObject, anyDoubleLeaf.LeftLeaf);
            CreateFixedLeaf(parameter, drawBaseObject, anyDoubleLeaf.RightLeaf);

            // 加回退和更新链表的逻辑
            UpdateReleationList(_id, drawBaseStruct);
            // Only the pair container is registered; the halves have no ids of their own.
            UpdateStactReleation(_id, drawBaseObject, anyDoubleLeaf);
        }
    }
    /// <summary>
    /// Adds a sliding sash group: a container with a selection component, then one
    /// CreateSashFixedLeaf call per sash leaf in the model's SashLeafList.
    /// </summary>
    private void AddAnyGlassSashs(GALSARENDrawBaseParameter parameter, int _id)
    {
        GameObject doubleLeafObject = null;
        FrameBase frm = LoadParameterFrame(parameter.OwnID);
        AnyGlassSashs anySashs = null;
        // SashType is passed through to the frame, which decides the number and layout of sashes.
        GALSARENBaseStruct anySashsStruct = frm.AddGlassSashs(parameter.WorldPosVector, parameter.cmdType, parameter.SashType);
        if (anySashsStruct != null)
        {
            anySashs = anySashsStruct.ccBase as AnyGlassSashs;
        }
        if (anySashs != null)
        {
            doubleLeafObject = new GameObject();
            doubleLeafObject.name = "AnyGlassSashs" + Guid.NewGuid().GetHashCode();
            doubleLeafObject.transform.position = anySashs.DrawCenterPt3;
            doubleLeafObject.transform.SetParent(frm.AttachObject.transform);
            anySashs.AttachObject = doubleLeafObject;
            //添加自身管理物体
            var selfMgr = doubleLeafObject.AddComponent<AnyBarSelfMgr>();
            selfMgr.OwnGameObject = doubleLeafObject;
            selfMgr.OwnFrameGameObject = frm.AttachObject;
            doubleLeafObject.transform.SetParent(frm.AttachObject.transform);
            //创建扇片
            anySashs.SashLeafList.ForEach(item =>
            {
                // Each sash leaf is built under the same container, so every piece of the group is
                // destroyed together on undo.
                CreateSashFixedLeaf(parameter, doubleLeafObject, item);
            });

            // 加回退和更新链表的逻辑
            UpdateReleationList(_id, anySashsStruct);
            // The group container is what is registered under _id.
            UpdateStactReleation(_id, doubleLeafObject, anySashs);
        }
    }
    /// <summary>
    /// Adds a single-leaf door. It follows AddAnyLeaf, except that the pane is always glass and a
    /// door lock is built in addition to the handle and hinges.
    /// </summary>
    private void AddAnyLeafDoor(GALSARENDrawBaseParameter parameter, int _id)
    {
        GameObject drawBaseObject = null;
        FrameBase frm = LoadParameterFrame(parameter.OwnID);
        AnyLeaf anyLeaf = null;
        // AddLeaf with Create_AnyLeafDoor asks the frame for a door leaf rather than a window
        // leaf.
        GALSARENBaseStruct drawBaseStruct = frm.AddLeaf(parameter.WorldPosVector, parameter.cmdType);
        if (drawBaseStruct != null)
        {
            anyLeaf = drawBaseStruct.ccBase as AnyLeaf;
        }
        if (anyLeaf != null)
        {
            drawBaseObject = new GameObject();
            drawBaseObject.name = "AnyLeafDoor" + Guid.NewGuid().GetHashCode();
            drawBaseObject.transform.position = anyLeaf.DrawCenterPt3;
            drawBaseObject.transform.SetParent(frm.AttachObject.transform);
            anyLeaf.AttachObject = drawBaseObject;
            //添加自身管理物体
            var selfMgr = drawBaseObject.AddComponent<AnyBarSelfMgr>();
            selfMgr.OwnGameObject = drawBaseObject;
            selfMgr.OwnFrameGameObject = frm.AttachObject;
            drawBaseObject.transform.SetParent(frm.AttachObject.transform);
            anyLeaf.AttachObject = drawBaseObject;
            //添加扇梃
            if (anyLeaf.LeafBarList != null)
                anyLeaf.LeafBarList.ForEach(x =>
                {
                    var glassBar = Instantiate(_anyLeafBarPrefab) as GameObject;
                    glassBar.transform.SetParent(drawBaseObject.transform);
                    glassBar.name = "LeafBar" + Guid.NewGuid().GetHashCode();
                    //添加到gameobject上面
                    var meshfilter = glassBar.GetComponent<MeshFilter>();
                    Mesh mesh = new Mesh();
                    mesh.vertices = x.Vertices.TransVectorDToVectorArray();
                    mesh.triangles = x.Triangles;
                    mesh.uv = x.Uvs.TransVectorDToVectorArray();
                    mesh.normals = x.Normals.TransVectorDToVectorArray();
                    meshfilter.mesh = mesh;
                    var collider = glassBar.GetComponent<MeshCollider>();
                    if (collider == null)
                    {
                        glassBar.AddComponent<MeshCollider>();
                    }

                    glassBar.transform.position = x.DrawCenterPt3;
                    var barSelfMgr = glassBar.GetComponent<AnyBarSelfMgr>();
                    barSelfMgr.Vertices = x.OutLineVertices;
                    barSelfMgr.OwnGameObject = drawBaseObject;
                    barSelfMgr.OwnFrameGameObject = frm.AttachObject;
                    x.AttachObject = glassBar;
                });
            //添加玻璃
            if (anyLeaf.AnyGlass != null)
            {
                var glass = anyLeaf.AnyGlass;
                if (glass != null)
                {
                    // Doors always use the glass prefab; there is no screen branch here.
                    GameObject glassObject = Instantiate(_anyGlassPrefab) as GameObject;
                    glassObject.name = "AnyGlass" + Guid.NewGuid().GetHashCode();
                    glassObject.transform.SetParent(drawBaseObject.transform);
                    //添加到gameobject上面
                    var meshfilter = glassObject.GetComponent<MeshFilter>();
                    Mesh mesh = new Mesh();
                    mesh.vertices = glass.Vertices.TransVectorDToVectorArray();
                    mesh.triangles = glass.Triangles;
                    mesh.uv = glass.Uvs.TransVectorDToVectorArray();
                    mesh.normals = glass.Normals.TransVectorDToVectorArray();
                    meshfilter.mesh = mesh;
                    var collider = glassObject.GetComponent<MeshCollider>();
                    if (collider == null)
                    {
                        glassObject.AddComponent<MeshCollider>();
                    }

                    glassObject.transform.position = glass.DrawCenterPt3;
                    var barSelfMgr = glassObject.GetComponent<AnyBarSelfMgr>();
                    barSelfMgr.Vertices = glass.OutLineVertices;
                    barSelfMgr.OwnGameObject = glassObject;
                    barSelfMgr.OwnFrameGameObject = frm.AttachObject;
                    glass.AttachObject = glassObject;
                    //压线
                    if (glass.AnyLinePressGroup != null)
                    {
                        glass.AnyLinePressGroup.LinePressBarList.ForEach(x =>
                        {
                            var barPrefab = Instantiate(_anyLinePressPrefab) as GameObject;
                            barPrefab.transform.SetParent(glassObject.transform);
                            barPrefab.name = "LinePress" + Guid.NewGuid().GetHashCode();
                            //添加到gameobject上面
                            var barmeshfilter = barPrefab.GetComponent<MeshFilter>();
                            Mesh barmesh = new Mesh();
                            barmesh.vertices = x.Vertices.TransVectorDToVectorArray();
                            barmesh.triangles = x.Triangles;
                            barmesh.uv = x.Uvs.TransVectorDToVectorArray();
                            barmesh.normals = x.Normals.TransVectorDToVectorArray();
                            barmeshfilter.mesh = barmesh;
                            var barcollider = barPrefab.GetComponent<MeshCollider>();
                            if (barcollider == null)
                            {
                                barPrefab.AddComponent<MeshCollider>();
                            }

                            barPrefab.transform.position = x.DrawCenterPt3;
                            var barSelfMgr1 = barPrefab.GetComponent<AnyBarSelfMgr>();
                            barSelfMgr1.Vertices = x.OutLineVertices;
                            barSelfMgr1.OwnGameObject = glassObject;
                            barSelfMgr1.OwnFrameGameObject = frm.AttachObject;
                            barPrefab.transform.SetParent(glassObject.transform);
                            x.AttachObject = barPrefab;
                        });
                    }
                }
            }
            //添加开启条
            if (anyLeaf.AnyLeafOpenWayObject != null)
            {
                GameObject openWayObject = new GameObject();
                openWayObject.transform.position = anyLeaf.AnyLeafOpenWayObject.DrawCenterPt3;
                openWayObject.transform.SetParent(drawBaseObject.transform);
                openWayObject.name = "LeafOpenWay" + Guid.NewGuid().GetHashCode();
                var openWaySelfMgr = openWayObject.AddComponent<AnyOpenWaySelfMgr>();
                openWaySelfMgr.FullLine = anyLeaf.AnyLeafOpenWayObject.FullLine;
                openWaySelfMgr.OpenWayLength = anyLeaf.AnyLeafOpenWayObject.OpenWayPtLength;
                openWaySelfMgr.Vertices = anyLeaf.AnyLeafOpenWayObject.OpenWayVertices;
                openWaySelfMgr.OwnGameObject = drawBaseObject;
                openWaySelfMgr.OwnFrameGameObject = frm.AttachObject;
                anyLeaf.AnyLeafOpenWayObject.AttachObject = openWayObject;
            }
            //添加拉手
            if (anyLeaf.AnyLeafLock != null)
            {
                GameObject leafLockObject = Instantiate(_anyLockPrefab) as GameObject;
                leafLockObject.transform.position = anyLeaf.AnyLeafLock.DrawCenterPt3;
                leafLockObject.transform.SetParent(drawBaseObject.transform);
                leafLockObject.name = "Lock" + Guid.NewGuid().GetHashCode();
                //添加到gameobject上面
                var meshfilter = leafLockObject.GetComponent<MeshFilter>();
                Mesh mesh = new Mesh();
                mesh.vertices = anyLeaf.AnyLeafLock.Vertices.TransVectorDToVectorArray();
                mesh.triangles = anyLeaf.AnyLeafLock.Triangles;
                mesh.uv = anyLeaf.AnyLeafLock.Uvs.TransVectorDToVectorArray();
                mesh.normals = anyLeaf.AnyLeafLock.Normals.TransVectorDToVectorArray();
                meshfilter.mesh = mesh;
                anyLeaf.AnyLeafLock.AttachObject = leafLockObject;
            }
            //添加门锁
            if (anyLeaf.AnyLeafDoorLock != null)
            {
                // The door lock is an extra part that window leaves do not have; like the other
                // hardware it gets a mesh but no collider.
                GameObject DoorLockObject = Instantiate(_anyDoorLockPrefab) as GameObject;
                DoorLockObject.transform.position = anyLeaf.AnyLeafDoorLock.DrawCenterPt3;
                DoorLockObject.transform.SetParent(drawBaseObject.transform);
                DoorLockObject.name = "DoorLock" + Guid.NewGuid().GetHashCode();
                //添加到gameobject上面
                var meshfilter = DoorLockObject.GetComponent<MeshFilter>();
                Mesh mesh = new Mesh();
                mesh.vertices = anyLeaf.AnyLeafDoorLock.Vertices.TransVectorDToVectorArray();
                mesh.triangles = anyLeaf.AnyLeafDoorLock.Triangles;
                mesh.uv = anyLeaf.AnyLeafDoorLock.Uvs.TransVectorDToVectorArray();
                mesh.normals = anyLeaf.AnyLeafDoorLock.Normals.TransVectorDToVectorArray();
                meshfilter.mesh = mesh;
                anyLeaf.AnyLeafDoorLock.AttachObject = DoorLockObject;
            }
            //添加铰链
            if (anyLeaf.AnyLeafHinge0 != null)
            {
                GameObject Hinge0Object = Instantiate(_anyHingePrefab) as GameObject;
                Hinge0Object.transform.position = anyLeaf.AnyLeafHinge0.DrawCenterPt3;
                Hinge0Object.transform.SetParent(drawBaseObject.transform);
                Hinge0Object.name = "Hinge0" + Guid.NewGuid().GetHashCode();
                //添加到gameobject上面
                var meshfilter = Hinge0Object.GetComponent<MeshFilter>();
                Mesh mesh = new Mesh();
                mesh.vertices = anyLeaf.AnyLeafHinge0.Vertices.TransVectorDToVectorArray();
                mesh.triangles = anyLeaf.AnyLeafHinge0.Triangles;
                mesh.uv = anyLeaf.AnyLeafHinge0.Uvs.TransVectorDToVectorArray();
                mesh.normals = anyLeaf.AnyLeafHinge0.Normals.TransVectorDToVectorArray();
                meshfilter.mesh = mesh;
                anyLeaf.AnyLeafHinge0.AttachObject = Hinge0Object;
            }
            if (anyLeaf.AnyLeafHinge1 != null)
            {
                GameObject Hinge0Object = Instantiate(_anyHingePrefab) as GameObject;
                Hinge0Object.transform.position = anyLeaf.AnyLeafHinge1.DrawCenterPt3;
                Hinge0Object.transform.SetParent(drawBaseObject.transform);
                Hinge0Object.name = "Hinge0" + Guid.NewGuid().GetHashCode();
                //添加到gameobject上面
                var meshfilter = Hinge0Object.GetComponent<MeshFilter>();
                Mesh mesh = new Mesh();
                mesh.vertices = anyLeaf.AnyLeafHinge1.Vertices.TransVectorDToVectorArray();
                mesh.triangles = anyLeaf.AnyLeafHinge1.Triangles;
                mesh.uv = anyLeaf.AnyLeafHinge1.Uvs.TransVectorDToVectorArray();
                mesh.normals = anyLeaf.AnyLeafHinge1.Normals.TransVectorDToVectorArray();
                meshfilter.mesh = mesh;
                anyLeaf.AnyLeafHinge1.AttachObject = Hinge0Object;
            }
            // 加回退和更新链表的逻辑
            UpdateReleationList(_id, drawBaseStruct);
            // The door container is registered under _id like a window leaf's.
            UpdateStactReleation(_id, drawBaseObject, anyLeaf);

        }
    }
    /// <summary>
    /// Adds a pair of door leaves. It follows AddAnyDoubleLeaf but builds each half with
    /// CreateFixedDoor, which always uses glass and adds door locks.
    /// </summary>
    private void AddAnyDoubleLeafDoor(GALSARENDrawBaseParameter parameter, int _id)
    {
        GameObject drawBaseObject = null;
        FrameBase frm = LoadParameterFrame(parameter.OwnID);
        AnyDoubleLeaf anyDoubleLeaf = null;
        GALSARENBaseStruct drawBaseStruct = frm.AddDoubleLeaf(parameter.WorldPosVector, parameter.cmdType);
        if (drawBaseStruct != null)
        {
            anyDoubleLeaf = drawBaseStruct.ccBase as AnyDoubleLeaf;
        }
        if (anyDoubleLeaf != null)
        {
            drawBaseObject = new GameObject();
            drawBaseObject.name = "AnyDoubleLeafDoor" + Guid.NewGuid().GetHashCode();
            drawBaseObject.transform.position = anyDoubleLeaf.DrawCenterPt3;
            drawBaseObject.transform.SetParent(frm.AttachObject.transform);
            anyDoubleLeaf.AttachObject = drawBaseObject;
            //添加自身管理物体
            var selfMgr = drawBaseObject.AddComponent<AnyBarSelfMgr>();
            selfMgr.OwnGameObject = drawBaseObject;
            selfMgr.OwnFrameGameObject = frm.AttachObject;
            drawBaseObject.transform.SetParent(frm.AttachObject.transform);
            //创建玻璃扇
            CreateFixedDoor(parameter, drawBaseObject, anyDoubleLeaf.LeftLeaf);
            CreateFixedDoor(parameter, drawBaseObject, anyDoubleLeaf.RightLeaf);

            // 加回退和更新链表的逻辑
            UpdateReleationList(_id, drawBaseStruct);
            UpdateStactReleation(_id, drawBaseObject, anyDoubleLeaf);
        }
    }
    /// <summary>
    /// Adds a sliding sash door. It follows AddAnyGlassSashs but builds each sash with
    /// CreateSashFixedDoor, which adds the sash door lock.
    /// </summary>
    private void AddAnySashsDoor(GALSARENDrawBaseParameter parameter, int _id)
    {
        GameObject doubleLeafObject = null;
        FrameBase frm = LoadParameterFrame(parameter.OwnID);
        AnyGlassSashs anySashs = null;
        GALSARENBaseStruct anySashsStruct = frm.AddGlassSashs(parameter.WorldPosVector, parameter.cmdType, parameter.SashType);
        if (anySashsStruct != null)
        {
            anySashs = anySashsStruct.ccBase as AnyGlassSashs;
        }
        if (anySashs != null)
        {
            doubleLeafObject = new GameObject();
            doubleLeafObject.name = "AnySashsDoor" + Guid.NewGuid().GetHashCode();
            doubleLeafObject.transform.position = anySashs.DrawCenterPt3;
            doubleLeafObject.transform.SetParent(frm.AttachObject.transform);
            anySashs.AttachObject = doubleLeafObject;
            //添加自身管理物体
            var selfMgr = doubleLeafObject.AddComponent<AnyBarSelfMgr>();
            selfMgr.OwnGameObject = doubleLeafObject;
            selfMgr.OwnFrameGameObject = frm.AttachObject;
            doubleLeafObject.transform.SetParent(frm.AttachObject.transform);
            //创建扇片门
            anySashs.SashLeafList.ForEach(item =>
            {
                // Every sash door leaf shares the one container.
                CreateSashFixedDoor(parameter, doubleLeafObject, item);
            });

            // 加回退和更新链表的逻辑
            UpdateReleationList(_id, anySashsStruct);
            UpdateStactReleation(_id, doubleLeafObject, anySashs);
        }
    }

    /// <summary>
    /// Adds a triangular roof. The roof mesh is built with the glass prefab under the frame, and
    /// line-press strips go under the roof mesh. The roof mesh object is registered under _id.
    /// </summary>
    private void AddAnyTriRoof(GALSARENSingleDrawParameter parameter, int _id)
    {
        FrameBase frm = LoadParameterFrame(parameter.OwnID);
        AnyTriRoof anyTriRoof = null;
        // AddTriRoof takes only the click point.
        GALSARENBaseStruct triRoofStruct = frm.AddTriRoof(parameter.WorldPosVector);
        if (triRoofStruct != null)
        {
            anyTriRoof = triRoofStruct.ccBase as AnyTriRoof;
        }
        if (anyTriRoof != null)
        {
            GameObject singleDrawObject = null;
            // The roof reuses the glass prefab and is told apart only by its name.
            singleDrawObject = Instantiate(_anyGlassPrefab) as GameObject;
            singleDrawObject.name = "AnyTriRoof" + Guid.NewGuid().GetHashCode();
            //添加到gameobject上面
            var meshfilter = singleDrawObject.GetComponent<MeshFilter>();
            Mesh mesh = new Mesh();
            mesh.vertices = anyTriRoof.Vertices.TransVectorDToVectorArray();
            mesh.triangles = anyTriRoof.Triangles;
            mesh.uv = anyTriRoof.Uvs.TransVectorDToVectorArray();
            mesh.normals = anyTriRoof.Normals.TransVectorDToVectorArray();
            meshfilter.mesh = mesh;
            var collider = singleDrawObject.GetComponent<MeshCollider>();
            if (collider == null)
            {
                singleDrawObject.AddComponent<MeshCollider>();
            }

            // Positioned while still unparented, so DrawCenterPt3 is used as a world position.
            singleDrawObject.transform.localPosition = anyTriRoof.DrawCenterPt3;
            var selfMgr = singleDrawObject.GetComponent<AnyBarSelfMgr>();
            selfMgr.Vertices = anyTriRoof.OutLineVertices;
            selfMgr.OwnGameObject = singleDrawObject;
            selfMgr.OwnFrameGameObject = frm.AttachObject;
            singleDrawObject.transform.SetParent(frm.AttachObject.transform);
            anyTriRoof.AttachObject = singleDrawObject;

            //处理压线
            if (anyTriRoof.AnyLinePressGroup != null && parameter.cmdType != SHCommandType.Create_AnyWall)
            {
                // The strips hang under the roof mesh and name it as owner.
                anyTriRoof.AnyLinePressGroup.LinePressBarList.ForEach(x =>
                {
                    var barPrefab = Instantiate(_anyLinePressPrefab) as GameObject;
                    barPrefab.transform.SetParent(singleDrawObject.transform);
                    barPrefab.name = "LinePress" + Guid.NewGuid().GetHashCode();
                    //添加到gameobject上面
                    var barmeshfilter = barPrefab.GetComponent<MeshFilter>();
                    Mesh barmesh = new Mesh();
                    barmesh.vertices = x.Vertices.TransVectorDToVectorArray();
                    barmesh.triangles = x.Triangles;
                    barmesh.uv = x.Uvs.TransVectorDToVectorArray();
                    barmesh.normals = x.Normals.TransVectorDToVectorArray();
                    barmeshfilter.mesh = barmesh;
                    var barcollider = barPrefab.GetComponent<MeshCollider>();
                    if (barcollider == null)
                    {
                        barPrefab.AddComponent<MeshCollider>();
                    }

                    barPrefab.transform.position = x.DrawCenterPt3;
                    var barSelfMgr = barPrefab.GetComponent<AnyBarSelfMgr>();
                    barSelfMgr.Vertices = x.OutLineVertices;
                    barSelfMgr.OwnGameObject = singleDrawObject;
                    barSelfMgr.OwnFrameGameObject = frm.AttachObject;
                    barPrefab.transform.SetParent(singleDrawObject.transform);
                    x.AttachObject = barPrefab;
                });
            }
            // 加回退和更新链表的逻辑
            UpdateReleationList(_id, triRoofStruct);
            // Undo looks up the roof mesh object by _id, which is the one registered here.
            UpdateStactReleation(_id, singleDrawObject, anyTriRoof);
        }
    }
    /// <summary>
    /// Adds an arch divided into equal parts. A wrapper holds the arch fill, built with the glass
    /// prefab, and one mesh per dividing bar; the wrapper is registered under _id.
    /// </summary>
    private void AddAnyArcUniform(GALSARENSingleDrawParameter parameter, int _id)
    {
        FrameBase frm = LoadParameterFrame(parameter.OwnID);

        // cmdType carries the part count to the frame.
        GALSARENBaseStruct arcUniformStuct = frm.AddArcUniform(parameter.WorldPosVector, parameter.cmdType);
        if (arcUniformStuct == null)
        {
            return;
        }

        // A null struct or a non-arc result ends the method before any object exists.
        AnyArc arcUniform = arcUniformStuct.ccBase as AnyArc;
        if (arcUniform == null)
        {
            return;
        }
        if (arcUniform != null)
        {
            // The wrapper becomes the arch's AttachObject and its owner for selection of the
            // dividing bars.
            GameObject anyArcObject = new GameObject("AnyArc" + Guid.NewGuid().GetHashCode());
            anyArcObject.transform.SetParent(frm.AttachObject.transform);
            arcUniform.AttachObject = anyArcObject;

            // The fill gets its position while unparented, so DrawCenterPt3 acts as a world
            // position, and is then moved under the wrapper.
            GameObject singleDrawObject = Instantiate(_anyGlassPrefab) as GameObject;
            singleDrawObject.name = "AnyGlass" + Guid.NewGuid().GetHashCode();
            var copyArc = arcUniform;
            //添加到gameobject上面
            var meshfilter = singleDrawObject.GetComponent<MeshFilter>();
            Mesh mesh = new Mesh();
            mesh.vertices = copyArc.Vertices.TransVectorDToVectorArray();
            mesh.triangles = copyArc.Triangles;
            mesh.uv = copyArc.Uvs.TransVectorDToVectorArray();
            mesh.normals = copyArc.Normals.TransVectorDToVectorArray();
            meshfilter.mesh = mesh;
            var collider = singleDrawObject.GetComponent<MeshCollider>();
            if (collider == null)
            {
                singleDrawObject.AddComponent<MeshCollider>();
            }
            // Position set before SetParent, so the fill keeps its world position when it moves
            // under the wrapper.
            singleDrawObject.transform.localPosition = copyArc.DrawCenterPt3;
            var selfMgr = singleDrawObject.GetComponent<AnyBarSelfMgr>();
            selfMgr.Vertices = copyArc.OutLineVertices;
            selfMgr.OwnGameObject = singleDrawObject;
            selfMgr.OwnFrameGameObject = frm.AttachObject;
            // The fill names itself as owner, so picking it selects the fill, while picking a
            // dividing bar selects the wrapper.
            singleDrawObject.transform.SetParent(anyArcObject.transform);

            //处理圆拱均分条
            arcUniform.AnyMullionBarList.ForEach(x =>
            {
                // Dividing bars use the line-press prefab and are placed by world position after
                // parenting.
                var barPrefab = Instantiate(_anyLinePressPrefab) as GameObject;
                barPrefab.transform.SetParent(anyArcObject.transform);
                barPrefab.name = "AnyMullionBar" + Guid.NewGuid().GetHashCode();
                //添加到gameobject上面
                var barmeshfilter = barPrefab.GetComponent<MeshFilter>();
                Mesh barmesh = new Mesh();
                barmesh.vertices = x.Vertices.TransVectorDToVectorArray();
                barmesh.triangles = x.Triangles;
                barmesh.uv = x.Uvs.TransVectorDToVectorArray();
                barmesh.normals = x.Normals.TransVectorDToVectorArray();
                barmeshfilter.mesh = barmesh;
                var barcollider = barPrefab.GetComponent<MeshCollider>();
                if (barcollider == null)
                {
                    barPrefab.AddComponent<MeshCollider>();
                }

                barPrefab.transform.position = x.DrawCenterPt3;
                var barSelfMgr = barPrefab.GetComponent<AnyBarSelfMgr>();
                barSelfMgr.Vertices = x.OutLineVertices;
                // Owner is the wrapper, so any dividing bar selects the whole arch.
                barSelfMgr.OwnGameObject = anyArcObject;
                barSelfMgr.OwnFrameGameObject = frm.AttachObject;
                x.AttachObject = barPrefab;
            });
            // 加回退和更新链表的逻辑
            UpdateReleationList(_id, arcUniformStuct);
            // The wrapper is what is registered under _id.
            UpdateStactReleation(_id, anyArcObject, arcUniform);
        }
    }
    /// <summary>
    /// Returns the frame model registered under _ownID, or null when the id is missing or maps to
    /// something that is not a FrameBase.
    /// </summary>
    private static FrameBase LoadParameterFrame(int _ownID)
    {
        FrameBase frm = null;
        // ContainsKey guards the indexer, which throws for a missing key.
        if (VirtualSunHouseHelper.GALSARENReleationMap.ContainsKey(_ownID))
        {
            var _frm = VirtualSunHouseHelper.GALSARENReleationMap[_ownID] as FrameBase;
            if (_frm != null)
            {
                frm = _frm;
            }
        }

        if (frm != null && frm.AttachObject == null)
        {
            if (VirtualSunHouseHelper.GALSARENReleationMap.ContainsKey(_ownID))
            {
                var _frm = VirtualSunHouseHelper.GALSARENReleationMap[_ownID] as FrameBase;
                if (_frm != null)
                {
                    frm = _frm;
                }
            }
        }
        // Callers parent new objects under the returned frame's AttachObject.
        return frm;
    }

    /// <summary>
    /// Creates a DrawTree node for the new element and adds it to the ReleationData of each already
    /// registered element it relates to. Example: new id 12 with a relation whose owner object maps
    /// to id 3; node 3 gets node 12 in its ReleationData, and OnUndo later removes that link when
    /// id 12 is undone.
    /// </summary>
    private static void UpdateReleationList(int _id, GALSARENBaseStruct ccBaseStruct)
    {
        //再加入事件树
        BoTree<int> frameTree = new BoTree<int>();
        frameTree.Data = _id;
        // Every added element gets its own node, whether or not it has relations.
        VirtualSunHouseHelper.DrawTree.AddNode(frameTree);

        // Each relation entry is resolved to an id through the GameObject of its owning element,
        // so the owner must already be registered in the maps.
        ccBaseStruct.releationlist.ForEach(x =>
        {
            // A negative id is treated as not registered, and that relation is skipped.
            int targetID = VirtualSunHouseHelper.GetIDByCCGameObject(x.OwnElement.AttachObject);
            if (targetID >= 0)
            {
                // Only the first node with the matching Data receives the link.
                BoTree<int> ccNeedChange = VirtualSunHouseHelper.DrawTree.Nodes.Where(item => item.Data == targetID).FirstOrDefault();
                // Skips the add when the node already lists a node with Data _id, so replaying the
                // same id does not add a second link.
                if (!ccNeedChange.ReleationData.Any(item => item.Data == _id))
                    ccNeedChange.ReleationData.Add(frameTree);
            }
        });
    }

    /// <summary>
    /// Builds one half of a double leaf under the pair container: leaf frame bars, pane with
    /// line-press strips, opening marker, handle lock and hinges. The frame is looked up again from
    /// OwnID to get its container. Every part names the pair container as owner, except the pane,
    /// which owns itself, and the strips, which name the pane.
    /// </summary>
    private void CreateFixedLeaf(GALSARENDrawBaseParameter _parameter, GameObject _parentObject, AnyFixedLeaf _anyFixedLeaf)
    {
        // Re-reads the frame so this method needs only the parameter, not the frame model.
        FrameBase frm = LoadParameterFrame(_parameter.OwnID);
        if (_anyFixedLeaf != null)
        {
            var fixedLeaf = _anyFixedLeaf;
            GameObject frameObject = frm.AttachObject;
            // One object per half; its name prefix is fixed no matter what command type arrives.
            GameObject fixedLeafObject = new GameObject("AnyFixedLeaf" + Guid.NewGuid().GetHashCode());
            fixedLeafObject.transform.position = fixedLeaf.DrawCenterPt3;
            fixedLeafObject.transform.SetParent(_parentObject.transform);
            fixedLeaf.AttachObject = fixedLeafObject;
            //添加自身管理物体
            var selfMgr = fixedLeafObject.AddComponent<AnyBarSelfMgr>();
            // The half names the pair container as its owner, so selecting either half selects the
            // whole double leaf.
            selfMgr.OwnGameObject = _parentObject;
            selfMgr.OwnFrameGameObject = frameObject;
            fixedLeafObject.transform.SetParent(_parentObject.transform);
            //添加扇梃
            if (fixedLeaf.LeafBarList != null)
                fixedLeaf.LeafBarList.ForEach(x =>
                {
                    var glassBar = Instantiate(_anyLeafBarPrefab) as GameObject;
                    glassBar.transform.SetParent(fixedLeafObject.transform);
                    glassBar.name = "LeafBar" + Guid.NewGuid().GetHashCode();
                    //添加到gameobject上面
                    var meshfilter = glassBar.GetComponent<MeshFilter>();
                    Mesh mesh = new Mesh();
                    mesh.vertices = x.Vertices.TransVectorDToVectorArray();
                    mesh.triangles = x.Triangles;
                    mesh.uv = x.Uvs.TransVectorDToVectorArray();
                    mesh.normals = x.Normals.TransVectorDToVectorArray();
                    meshfilter.mesh = mesh;
                    var collider = glassBar.GetComponent<MeshCollider>();
                    if (collider == null)
                    {
                        glassBar.AddComponent<MeshCollider>();
                    }

                    glassBar.transform.position = x.DrawCenterPt3;
                    var barSelfMgr = glassBar.GetComponent<AnyBarSelfMgr>();
                    barSelfMgr.Vertices = x.OutLineVertices;
                    // Leaf bars also name the pair container, not the half they are parented
                    // under.
                    barSelfMgr.OwnGameObject = _parentObject;
                    barSelfMgr.OwnFrameGameObject = frameObject;
                    x.AttachObject = glassBar;
                });
            //添加玻璃
            if (fixedLeaf.AnyGlass != null)
            {
                var glass = fixedLeaf.AnyGlass;
                if (glass != null)
                {
                    GameObject glassObject = null;
                    // Glass for double glass leaves and double leaf doors; fly screen for double
                    // screen leaves.
                    if (_parameter.cmdType == SHCommandType.Create_AnyDoubleGlassLeaf || _parameter.cmdType == SHCommandType.Create_AnyDoubleLeafDoor)
                    {
                        glassObject = Instantiate(_anyGlassPrefab) as GameObject;
                        glassObject.name = "AnyGlass" + Guid.NewGuid().GetHashCode();
                    }
                    else if (_parameter.cmdType == SHCommandType.Create_AnyDoubleScreenLeaf)
                    {
                        glassObject = Instantiate(_anyFlyScreenPrefab) as GameObject;
                        glassObject.name = "AnyFlyScreen" + Guid.NewGuid().GetHashCode();
                    }
                    glassObject.transform.SetParent(fixedLeafObject.transform);
                    //添加到gameobject上面
                    var meshfilter = glassObject.GetComponent<MeshFilter>();
                    Mesh mesh = new Mesh();
                    mesh.vertices = glass.Vertices.TransVectorDToVectorArray();
                    mesh.triangles = glass.Triangles;
                    mesh.uv = glass.Uvs.TransVectorDToVectorArray();
                    mesh.normals = glass.Normals.TransVectorDToVectorArray();
                    meshfilter.mesh = mesh;
                    var collider = glassObject.GetComponent<MeshCollider>();
                    if (collider == null)
                    {
                        glassObject.AddComponent<MeshCollider>();
                    }

                    glassObject.transform.position = glass.DrawCenterPt3;
                    var barSelfMgr = glassObject.GetComponent<AnyBarSelfMgr>();
                    barSelfMgr.Vertices = glass.OutLineVertices;
                    // The pane owns itself, as in a single leaf.
                    barSelfMgr.OwnGameObject = glassObject;
                    barSelfMgr.OwnFrameGameObject = frameObject;
                    glass.AttachObject = glassObject;
                    //压线
                    if (glass.AnyLinePressGroup != null)
                    {
                        glass.AnyLinePressGroup.LinePressBarList.ForEach(x =>
                        {
                            var barPrefab = Instantiate(_anyLinePressPrefab) as GameObject;
                            barPrefab.transform.SetParent(glassObject.transform);
                            barPrefab.name = "LinePress" + Guid.NewGuid().GetHashCode();
                            //添加到gameobject上面
                            var barmeshfilter = barPrefab.GetComponent<MeshFilter>();
                            Mesh barmesh = new Mesh();
                            barmesh.vertices = x.Vertices.TransVectorDToVectorArray();
                            barmesh.triangles = x.Triangles;
                            barmesh.uv = x.Uvs.TransVectorDToVectorArray();
                            barmesh.normals = x.Normals.TransVectorDToVectorArray();
                            barmeshfilter.mesh = barmesh;
                            var barcollider = barPrefab.GetComponent<MeshCollider>();
                            if (barcollider == null)
                            {
                                barPrefab.AddComponent<MeshCollider>();
                            }

                            barPrefab.transform.position = x.DrawCenterPt3;
                            var barSelfMgr1 = barPrefab.GetComponent<AnyBarSelfMgr>();
                            barSelfMgr1.Vertices = x.OutLineVertices;
                            barSelfMgr1.OwnGameObject = glassObject;
                            barSelfMgr1.OwnFrameGameObject = frameObject;
                            barPrefab.transform.SetParent(glassObject.transform);
                            x.AttachObject = barPrefab;
                        });
                    }
                }
            }
            //添加开启条
            if (fixedLeaf.AnyLeafOpenWayObject != null)
            {
                GameObject openWayObject = new GameObject();
                openWayObject.transform.position = fixedLeaf.AnyLeafOpenWayObject.DrawCenterPt3;
                openWayObject.transform.SetParent(fixedLeafObject.transform);
                openWayObject.name = "LeafOpenWay" + Guid.NewGuid().GetHashCode();
                var openWaySelfMgr = openWayObject.AddComponent<AnyOpenWaySelfMgr>();
                openWaySelfMgr.FullLine = fixedLeaf.AnyLeafOpenWayObject.FullLine;
                openWaySelfMgr.OpenWayLength = fixedLeaf.AnyLeafOpenWayObject.OpenWayPtLength;
                openWaySelfMgr.Vertices = fixedLeaf.AnyLeafOpenWayObject.OpenWayVertices;
                // The opening marker is owned by the pair container.
                openWaySelfMgr.OwnGameObject = _parentObject;
                openWaySelfMgr.OwnFrameGameObject = frameObject;
                fixedLeaf.AnyLeafOpenWayObject.AttachObject = openWayObject;
            }
            //添加拉手
            if (fixedLeaf.AnyLeafLock != null)
            {
                // Handle lock with a mesh only; no collider is added.
                GameObject leafLockObject = Instantiate(_anyLockPrefab) as GameObject;
                leafLockObject.transform.position = fixedLeaf.AnyLeafLock.DrawCenterPt3;
                leafLockObject.transform.SetParent(fixedLeafObject.transform);
                leafLockObject.name = "Lock" + Guid.NewGuid().GetHashCode();
                //添加到gameobject上面
                var meshfilter = leafLockObject.GetComponent<MeshFilter>();
                Mesh mesh = new Mesh();
                mesh.vertices = fixedLeaf.AnyLeafLock.Vertices.TransVectorDToVectorArray();
                mesh.triangles = fixedLeaf.AnyLeafLock.Triangles;
                mesh.uv = fixedLeaf.AnyLeafLock.Uvs.TransVectorDToVectorArray();
                mesh.normals = fixedLeaf.AnyLeafLock.Normals.TransVectorDToVectorArray();
                meshfilter.mesh = mesh;
                fixedLeaf.AnyLeafLock.AttachObject = leafLockObject;
            }
            //添加铰链
            if (fixedLeaf.AnyLeafHinge0 != null)
            {
                GameObject Hinge0Object = Instantiate(_anyHingePrefab) as GameObject;
                Hinge0Object.transform.position = fixedLeaf.AnyLeafHinge0.DrawCenterPt3;
                Hinge0Object.transform.SetParent(fixedLeafObject.transform);
                Hinge0Object.name = "Hinge0" + Guid.NewGuid().GetHashCode();
                //添加到gameobject上面
                var meshfilter = Hinge0Object.GetComponent<MeshFilter>();
                Mesh mesh = new Mesh();
                mesh.vertices = fixedLeaf.AnyLeafHinge0.Vertices.TransVectorDToVectorArray();
                mesh.triangles = fixedLeaf.AnyLeafHinge0.Triangles;
                mesh.uv = fixedLeaf.AnyLeafHinge0.Uvs.TransVectorDToVectorArray();
                mesh.normals = fixedLeaf.AnyLeafHinge0.Normals.TransVectorDToVectorArray();
                meshfilter.mesh = mesh;
                fixedLeaf.AnyLeafHinge0.AttachObject = Hinge0Object;
            }
            if (fixedLeaf.AnyLeafHinge1 != null)
            {
                GameObject Hinge0Object = Instantiate(_anyHingePrefab) as GameObject;
                Hinge0Object.transform.position = fixedLeaf.AnyLeafHinge1.DrawCenterPt3;
                Hinge0Object.transform.SetParent(fixedLeafObject.transform);
                Hinge0Object.name = "Hinge0" + Guid.NewGuid().GetHashCode();
                //添加到gameobject上面
                var meshfilter = Hinge0Object.GetComponent<MeshFilter>();
                Mesh mesh = new Mesh();
                mesh.vertices = fixedLeaf.AnyLeafHinge1.Vertices.TransVectorDToVectorArray();
                mesh.triangles = fixedLeaf.AnyLeafHinge1.Triangles;
                mesh.uv = fixedLeaf.AnyLeafHinge1.Uvs.TransVectorDToVectorArray();
                mesh.normals = fixedLeaf.AnyLeafHinge1.Normals.TransVectorDToVectorArray();
                meshfilter.mesh = mesh;
                fixedLeaf.AnyLeafHinge1.AttachObject = Hinge0Object;
            }
        }
    }

    /// <summary>
    /// Builds one half of a double door. It matches CreateFixedLeaf except that the pane is always
    /// glass and a door lock is added; ownership follows the same pattern.
    /// </summary>
    private void CreateFixedDoor(GALSARENDrawBaseParameter _parameter, GameObject _parentObject, AnyFixedLeaf _anyFixedLeaf)
    {
        FrameBase frm = LoadParameterFrame(_parameter.OwnID);
        if (_anyFixedLeaf != null)
        {
            var fixedLeaf = _anyFixedLeaf;
            GameObject frameObject = frm.AttachObject;
            GameObject fixedLeafObject = new GameObject("AnyFixedDoor" + Guid.NewGuid().GetHashCode());
            fixedLeafObject.transform.position = fixedLeaf.DrawCenterPt3;
            fixedLeafObject.transform.SetParent(_parentObject.transform);
            fixedLeaf.AttachObject = fixedLeafObject;
            //添加自身管理物体
            var selfMgr = fixedLeafObject.AddComponent<AnyBarSelfMgr>();
            selfMgr.OwnGameObject = _parentObject;
            selfMgr.OwnFrameGameObject = frameObject;
            fixedLeafObject.transform.SetParent(_parentObject.transform);
            //添加扇梃
            if (fixedLeaf.LeafBarList != null)
                fixedLeaf.LeafBarList.ForEach(x =>
                {
                    var glassBar = Instantiate(_anyLeafBarPrefab) as GameObject;
                    glassBar.transform.SetParent(fixedLeafObject.transform);
                    glassBar.name = "LeafBar" + Guid.NewGuid().GetHashCode();
                    //添加到gameobject上面
                    var meshfilter = glassBar.GetComponent<MeshFilter>();
                    Mesh mesh = new Mesh();
                    mesh.vertices = x.Vertices.TransVectorDToVectorArray();
                    mesh.triangles = x.Triangles;
                    mesh.uv = x.Uvs.TransVectorDToVectorArray();
                    mesh.normals = x.Normals.TransVectorDToVectorArray();
                    meshfilter.mesh = mesh;
                    var collider = glassBar.GetComponent<MeshCollider>();
                    if (collider == null)
                    {
                        glassBar.AddComponent<MeshCollider>();
                    }

                    glassBar.transform.position = x.DrawCenterPt3;
                    var barSelfMgr = glassBar.GetComponent<AnyBarSelfMgr>();
                    barSelfMgr.Vertices = x.OutLineVertices;
                    barSelfMgr.OwnGameObject = _parentObject;
                    barSelfMgr.OwnFrameGameObject = frameObject;
                    x.AttachObject = glassBar;
                });
            //添加玻璃
            if (fixedLeaf.AnyGlass != null)
            {
                var glass = fixedLeaf.AnyGlass;
                if (glass != null)
                {
                    // Doors never get a fly screen.
                    GameObject glassObject = Instantiate(_anyGlassPrefab) as GameObject;
                    glassObject.name = "AnyGlass" + Guid.NewGuid().GetHashCode();
                    glassObject.transform.SetParent(fixedLeafObject.transform);
                    //添加到gameobject上面
                    var meshfilter = glassObject.GetComponent<MeshFilter>();
                    Mesh mesh = new Mesh();
                    mesh.vertices = glass.Vertices.TransVectorDToVectorArray();
                    mesh.triangles = glass.Triangles;
                    mesh.uv = glass.Uvs.TransVectorDToVectorArray();
                    mesh.normals = glass.Normals.TransVectorDToVectorArray();
                    meshfilter.mesh = mesh;
                    var collider = glassObject.GetComponent<MeshCollider>();
                    if (collider == null)
                    {
                        glassObject.AddComponent<MeshCollider>();
                    }

                    glassObject.transform.position = glass.DrawCenterPt3;
                    var barSelfMgr = glassObject.GetComponent<AnyBarSelfMgr>();
                    barSelfMgr.Vertices = glass.OutLineVertices;
                    barSelfMgr.OwnGameObject = glassObject;
                    barSelfMgr.OwnFrameGameObject = frameObject;
                    glass.AttachObject = glassObject;
                    //压线
                    if (glass.AnyLinePressGroup != null)
                    {
                        glass.AnyLinePressGroup.LinePressBarList.ForEach(x =>
                        {
                            var barPrefab = Instantiate(_anyLinePressPrefab) as GameObject;
                            barPrefab.transform.SetParent(glassObject.transform);
                            barPrefab.name = "LinePress" + Guid.NewGuid().GetHashCode();
                            //添加到gameobject上面
                            var barmeshfilter = barPrefab.GetComponent<MeshFilter>();
                            Mesh barmesh = new Mesh();
                            barmesh.vertices = x.Vertices.TransVectorDToVectorArray();
                            barmesh.triangles = x.Triangles;
                            barmesh.uv = x.Uvs.TransVectorDToVectorArray();
                            barmesh.normals = x.Normals.TransVectorDToVectorArray();
                            barmeshfilter.mesh = barmesh;
                            var barcollider = barPrefab.GetComponent<MeshCollider>();
                            if (barcollider == null)
                            {
                                barPrefab.AddComponent<MeshCollider>();
                            }

                            barPrefab.transform.position = x.DrawCenterPt3;
                            var barSelfMgr1 = barPrefab.GetComponent<AnyBarSelfMgr>();
                            barSelfMgr1.Vertices = x.OutLineVertices;
                            barSelfMgr1.OwnGameObject = glassObject;
                            barSelfMgr1.OwnFrameGameObject = frameObject;
                            barPrefab.transform.SetParent(glassObject.transform);
                            x.AttachObject = barPrefab;
                        });
                    }
                }
            }
            //添加开启条
            if (fixedLeaf.AnyLeafOpenWayObject != null)
            {
                GameObject openWayObject = new GameObject();
                openWayObject.transform.position = fixedLeaf.AnyLeafOpenWayObject.DrawCenterPt3;
                openWayObject.transform.SetParent(fixedLeafObject.transform);
                openWayObject.name = "LeafOpenWay" + Guid.NewGuid().GetHashCode();
                var openWaySelfMgr = openWayObject.AddComponent<AnyOpenWaySelfMgr>();
                openWaySelfMgr.FullLine = fixedLeaf.AnyLeafOpenWayObject.FullLine;
                openWaySelfMgr.OpenWayLength = fixedLeaf.AnyLeafOpenWayObject.OpenWayPtLength;
                openWaySelfMgr.Vertices = fixedLeaf.AnyLeafOpenWayObject.OpenWayVertices;
                openWaySelfMgr.OwnGameObject = _parentObject;
                openWaySelfMgr.OwnFrameGameObject = frameObject;
                fixedLeaf.AnyLeafOpenWayObject.AttachObject = openWayObject;
            }
            //添加拉手
            if (fixedLeaf.AnyLeafLock != null)
            {
                GameObject leafLockObject = Instantiate(_anyLockPrefab) as GameObject;
                leafLockObject.transform.position = fixedLeaf.AnyLeafLock.DrawCenterPt3;
                leafLockObject.transform.SetParent(fixedLeafObject.transform);
                leafLockObject.name = "Lock" + Guid.NewGuid().GetHashCode();
                //添加到gameobject上面
                var meshfilter = leafLockObject.GetComponent<MeshFilter>();
                Mesh mesh = new Mesh();
                mesh.vertices = fixedLeaf.AnyLeafLock.Vertices.TransVectorDToVectorArray();
                mesh.triangles = fixedLeaf.AnyLeafLock.Triangles;
                mesh.uv = fixedLeaf.AnyLeafLock.Uvs.TransVectorDToVectorArray();
                mesh.normals = fixedLeaf.AnyLeafLock.Normals.TransVectorDToVectorArray();
                meshfilter.mesh = mesh;
                fixedLeaf.AnyLeafLock.AttachObject = leafLockObject;
            }
            //添加门锁
            if (fixedLeaf.AnyLeafDoorLock != null)
            {
                // The door lock is built after the handle and before the hinges; each is
                // independent and skipped when null.
                GameObject DoorLockObject = Instantiate(_anyDoorLockPrefab) as GameObject;
                DoorLockObject.transform.position = fixedLeaf.AnyLeafDoorLock.DrawCenterPt3;
                DoorLockObject.transform.SetParent(fixedLeafObject.transform);
                DoorLockObject.name = "DoorLock" + Guid.NewGuid().GetHashCode();
                //添加到gameobject上面
                var meshfilter = DoorLockObject.GetComponent<MeshFilter>();
                Mesh mesh = new Mesh();
                mesh.vertices = fixedLeaf.AnyLeafDoorLock.Vertices.TransVectorDToVectorArray();
                mesh.triangles = fixedLeaf.AnyLeafDoorLock.Triangles;
                mesh.uv = fixedLeaf.AnyLeafDoorLock.Uvs.TransVectorDToVectorArray();
                mesh.normals = fixedLeaf.AnyLeafDoorLock.Normals.TransVectorDToVectorArray();
                meshfilter.mesh = mesh;
                fixedLeaf.AnyLeafDoorLock.AttachObject = DoorLockObject;
            }
            //添加铰链
            if (fixedLeaf.AnyLeafHinge0 != null)
            {
                GameObject Hinge0Object = Instantiate(_anyHingePrefab) as GameObject;
                Hinge0Object.transform.position = fixedLeaf.AnyLeafHinge0.DrawCenterPt3;
                Hinge0Object.transform.SetParent(fixedLeafObject.transform);
                Hinge0Object.name = "Hinge0" + Guid.NewGuid().GetHashCode();
                //添加到gameobject上面
                var meshfilter = Hinge0Object.GetComponent<MeshFilter>();
                Mesh mesh = new Mesh();
                mesh.vertices = fixedLeaf.AnyLeafHinge0.Vertices.TransVectorDToVectorArray();
                mesh.triangles = fixedLeaf.AnyLeafHinge0.Triangles;
                mesh.uv = fixedLeaf.AnyLeafHinge0.Uvs.TransVectorDToVectorArray();
                mesh.normals = fixedLeaf.AnyLeafHinge0.Normals.TransVectorDToVectorArray();
                meshfilter.mesh = mesh;
                fixedLeaf.AnyLeafHinge0.AttachObject = Hinge0Object;
            }
            if (fixedLeaf.AnyLeafHinge1 != null)
            {
                GameObject Hinge0Object = Instantiate(_anyHingePrefab) as GameObject;
                Hinge0Object.transform.position = fixedLeaf.AnyLeafHinge1.DrawCenterPt3;
                Hinge0Object.transform.SetParent(fixedLeafObject.transform);
                Hinge0Object.name = "Hinge0" + Guid.NewGuid().GetHashCode();
                //添加到gameobject上面
                var meshfilter = Hinge0Object.GetComponent<MeshFilter>();
                Mesh mesh = new Mesh();
                mesh.vertices = fixedLeaf.AnyLeafHinge1.Vertices.TransVectorDToVectorArray();
                mesh.triangles = fixedLeaf.AnyLeafHinge1.Triangles;
                mesh.uv = fixedLeaf.AnyLeafHinge1.Uvs.TransVectorDToVectorArray();
                mesh.normals = fixedLeaf.AnyLeafHinge1.Normals.TransVectorDToVectorArray();
                meshfilter.mesh = mesh;
                fixedLeaf.AnyLeafHinge1.AttachObject = Hinge0Object;
            }
        }
    }
    /// <summary>
    /// Builds one sash of a sliding group: bars, a pane chosen by the sash's own IsGlass flag,
    /// line-press strips and a sash handle lock. Sashes get no opening marker or hinges here.
    /// </summary>
    private void CreateSashFixedLeaf(GALSARENDrawBaseParameter _parameter, GameObject _parentObject, AnySashFixedLeaf _anyFixedLeaf)
    {
        FrameBase frm = LoadParameterFrame(_parameter.OwnID);
        if (_anyFixedLeaf != null)
        {
            var fixedLeaf = _anyFixedLeaf;
            GameObject frameObject = frm.AttachObject;
            GameObject fixedLeafObject = new GameObject("AnySashFixedLeaf" + Guid.NewGuid().GetHashCode());
            fixedLeafObject.transform.position = fixedLeaf.DrawCenterPt3;
            fixedLeafObject.transform.SetParent(_parentObject.transform);
            fixedLeaf.AttachObject = fixedLeafObject;
            //添加自身管理物体
            var selfMgr = fixedLeafObject.AddComponent<AnyBarSelfMgr>();
            selfMgr.OwnGameObject = _parentObject;
            selfMgr.OwnFrameGameObject = frameObject;
            fixedLeafObject.transform.SetParent(_parentObject.transform);
            //添加扇梃
            if (fixedLeaf.LeafBarList != null)
                fixedLeaf.LeafBarList.ForEach(x =>
                {
                    var glassBar = Instantiate(_anyLeafBarPrefab) as GameObject;
                    glassBar.transform.SetParent(fixedLeafObject.transform);
                    glassBar.name = "LeafBar" + Guid.NewGuid().GetHashCode();
                    //添加到gameobject上面
                    var meshfilter = glassBar.GetComponent<MeshFilter>();
                    Mesh mesh = new Mesh();
                    mesh.vertices = x.Vertices.TransVectorDToVectorArray();
                    mesh.triangles = x.Triangles;
                    mesh.uv = x.Uvs.TransVectorDToVectorArray();
                    mesh.normals = x.Normals.TransVectorDToVectorArray();
                    meshfilter.mesh = mesh;
                    var collider = glassBar.GetComponent<MeshCollider>();
                    if (collider == null)
                    {
                        glassBar.AddComponent<MeshCollider>();
                    }
                    glassBar.transform.position = x.DrawCenterPt3;
                    var barSelfMgr = glassBar.GetComponent<AnyBarSelfMgr>();
                    barSelfMgr.Vertices = x.OutLineVertices;
                    barSelfMgr.OwnGameObject = _parentObject;
                    barSelfMgr.OwnFrameGameObject = frameObject;
                    x.AttachObject = glassBar;
                });
            //添加玻璃
            if (fixedLeaf.AnyGlass != null)
            {
                var glass = fixedLeaf.AnyGlass;
                if (glass != null)
                {
                    GameObject glassObject = null;
                    // Glass or screen is decided per sash, so one group can mix both.
                    if (fixedLeaf.IsGlass)
                    {
                        glassObject = Instantiate(_anyGlassPrefab) as GameObject;
                        glassObject.name = "AnyGlass" + Guid.NewGuid().GetHashCode();
                    }
                    else
                    {
                        glassObject = Instantiate(_anyFlyScreenPrefab) as GameObject;
                        glassObject.name = "AnyFlyScreen" + Guid.NewGuid().GetHashCode();
                    }
                    glassObject.transform.SetParent(fixedLeafObject.transform);
                    //添加到gameobject上面
                    var meshfilter = glassObject.GetComponent<MeshFilter>();
                    Mesh mesh = new Mesh();
                    mesh.vertices = glass.Vertices.TransVectorDToVectorArray();
                    mesh.triangles = glass.Triangles;
                    mesh.uv = glass.Uvs.TransVectorDToVectorArray();
                    mesh.normals = glass.Normals.TransVectorDToVectorArray();
                    meshfilter.mesh = mesh;
                    var collider = glassObject.GetComponent<MeshCollider>();
                    if (collider == null)
                    {
                        glassObject.AddComponent<MeshCollider>();
                    }

                    glassObject.transform.position = glass.DrawCenterPt3;
                    var barSelfMgr = glassObject.GetComponent<AnyBarSelfMgr>();
                    barSelfMgr.Vertices = glass.OutLineVertices;
                    barSelfMgr.OwnGameObject = glassObject;
                    barSelfMgr.OwnFrameGameObject = frameObject;
                    glass.AttachObject = glassObject;
                    //压线
                    if (glass.AnyLinePressGroup != null)
                    {
                        glass.AnyLinePressGroup.LinePressBarList.ForEach(x =>
                        {
                            var barPrefab = Instantiate(_anyLinePressPrefab) as GameObject;
                            barPrefab.transform.SetParent(glassObject.transform);
                            barPrefab.name = "LinePress" + Guid.NewGuid().GetHashCode();
                            //添加到gameobject上面
                            var barmeshfilter = barPrefab.GetComponent<MeshFilter>();
                            Mesh barmesh = new Mesh();
                            barmesh.vertices = x.Vertices.TransVectorDToVectorArray();
                            barmesh.triangles = x.Triangles;
                            barmesh.uv = x.Uvs.TransVectorDToVectorArray();
                            barmesh.normals = x.Normals.TransVectorDToVectorArray();
                            barmeshfilter.mesh = barmesh;
                            var barcollider = barPrefab.GetComponent<MeshCollider>();
                            if (barcollider == null)
                            {
                                barPrefab.AddComponent<MeshCollider>();
                            }

                            barPrefab.transform.position = x.DrawCenterPt3;
                            var barSelfMgr1 = barPrefab.GetComponent<AnyBarSelfMgr>();
                            barSelfMgr1.Vertices = x.OutLineVertices;
                            barSelfMgr1.OwnGameObject = glassObject;
                            barSelfMgr1.OwnFrameGameObject = frameObject;
                            barPrefab.transform.SetParent(glassObject.transform);
                            x.AttachObject = barPrefab;
                        });
                    }
                }
            }
            //添加拉手
            if (fixedLeaf.AnyLeafLock != null)
            {
                // Sashes use the sash lock prefab rather than the leaf lock prefab.
                GameObject leafLockObject = Instantiate(_anySashLockPrefab) as GameObject;
                leafLockObject.transform.position = fixedLeaf.AnyLeafLock.DrawCenterPt3;
                leafLockObject.transform.SetParent(fixedLeafObject.transform);
                leafLockObject.name = "SashLock" + Guid.NewGuid().GetHashCode();
                //添加到gameobject上面
                var meshfilter = leafLockObject.GetComponent<MeshFilter>();
                Mesh mesh = new Mesh();
                mesh.vertices = fixedLeaf.AnyLeafLock.Vertices.TransVectorDToVectorArray();
                mesh.triangles = fixedLeaf.AnyLeafLock.Triangles;
                mesh.uv = fixedLeaf.AnyLeafLock.Uvs.TransVectorDToVectorArray();
                mesh.normals = fixedLeaf.AnyLeafLock.Normals.TransVectorDToVectorArray();
                meshfilter.mesh = mesh;
                fixedLeaf.AnyLeafLock.AttachObject = leafLockObject;
            }
        }
    }
    /// <summary>
    /// Builds one sash of a sliding door. It matches CreateSashFixedLeaf and adds the sash door
    /// lock from the model's AnyDoorLock.
    /// </summary>
    private void CreateSashFixedDoor(GALSARENDrawBaseParameter _parameter, GameObject _parentObject, AnySashFixedLeaf _anyFixedLeaf)
    {
        FrameBase frm = LoadParameterFrame(_parameter.OwnID);
        if (_anyFixedLeaf != null)
        {
            var fixedLeaf = _anyFixedLeaf;
            GameObject frameObject = frm.AttachObject;
            GameObject fixedLeafObject = new GameObject("AnySashFixedDoor" + Guid.NewGuid().GetHashCode());
            fixedLeafObject.transform.position = fixedLeaf.DrawCenterPt3;
            fixedLeafObject.transform.SetParent(_parentObject.transform);
            fixedLeaf.AttachObject = fixedLeafObject;
            //添加自身管理物体
            var selfMgr = fixedLeafObject.AddComponent<AnyBarSelfMgr>();
            selfMgr.OwnGameObject = _parentObject;
            selfMgr.OwnFrameGameObject = frameObject;
            fixedLeafObject.transform.SetParent(_parentObject.transform);
            //添加扇梃
            if (fixedLeaf.LeafBarList != null)
                fixedLeaf.LeafBarList.ForEach(x =>
                {
                    var glassBar = Instantiate(_anyLeafBarPrefab) as GameObject;
                    glassBar.transform.SetParent(fixedLeafObject.transform);
                    glassBar.name = "LeafBar" + Guid.NewGuid().GetHashCode();
                    //添加到gameobject上面
                    var meshfilter = glassBar.GetComponent<MeshFilter>();
                    Mesh mesh = new Mesh();
                    mesh.vertices = x.Vertices.TransVectorDToVectorArray();
                    mesh.triangles = x.Triangles;
                    mesh.uv = x.Uvs.TransVectorDToVectorArray();
                    mesh.normals = x.Normals.TransVectorDToVectorArray();
                    meshfilter.mesh = mesh;
                    var collider = glassBar.GetComponent<MeshCollider>();
                    if (collider == null)
                    {
                        glassBar.AddComponent<MeshCollider>();
                    }
                    glassBar.transform.position = x.DrawCenterPt3;
                    var barSelfMgr = glassBar.GetComponent<AnyBarSelfMgr>();
                    barSelfMgr.Vertices = x.OutLineVertices;
                    barSelfMgr.OwnGameObject = _parentObject;
                    barSelfMgr.OwnFrameGameObject = frameObject;
                    x.AttachObject = glassBar;
                });
            //添加玻璃
            if (fixedLeaf.AnyGlass != null)
            {
                var glass = fixedLeaf.AnyGlass;
                if (glass != null)
                {
                    GameObject glassObject = null;
                    // Unlike CreateFixedDoor, the pane still follows IsGlass, so a sash door can
                    // carry a screen.
                    if (fixedLeaf.IsGlass)
                    {
                        glassObject = Instantiate(_anyGlassPrefab) as GameObject;
                        glassObject.name = "AnyGlass" + Guid.NewGuid().GetHashCode();
                    }
                    else
                    {
                        glassObject = Instantiate(_anyFlyScreenPrefab) as GameObject;
                        glassObject.name = "AnyFlyScreen" + Guid.NewGuid().GetHashCode();
                    }
                    glassObject.transform.SetParent(fixedLeafObject.transform);
                    //添加到gameobject上面
                    var meshfilter = glassObject.GetComponent<MeshFilter>();
                    Mesh mesh = new Mesh();
                    mesh.vertices = glass.Vertices.TransVectorDToVectorArray();
                    mesh.triangles = glass.Triangles;
                    mesh.uv = glass.Uvs.TransVectorDToVectorArray();
                    mesh.normals = glass.Normals.TransVectorDToVectorArray();
                    meshfilter.mesh = mesh;
                    var collider = glassObject.GetComponent<MeshCollider>();
                    if (collider == null)
                    {
                        glassObject.AddComponent<MeshCollider>();
                    }
                    glassObject.transform.position = glass.DrawCenterPt3;
                    var barSelfMgr = glassObject.GetComponent<AnyBarSelfMgr>();
                    barSelfMgr.Vertices = glass.OutLineVertices;
                    barSelfMgr.OwnGameObject = glassObject;
                    barSelfMgr.OwnFrameGameObject = frameObject;
                    glass.AttachObject = glassObject;
                    //压线
                    if (glass.AnyLinePressGroup != null)
                    {
                        glass.AnyLinePressGroup.LinePressBarList.ForEach(x =>
                        {
                            var barPrefab = Instantiate(_anyLinePressPrefab) as GameObject;
                            barPrefab.transform.SetParent(glassObject.transform);
                            barPrefab.name = "LinePress" + Guid.NewGuid().GetHashCode();
                            //添加到gameobject上面
                            var barmeshfilter = barPrefab.GetComponent<MeshFilter>();
                            Mesh barmesh = new Mesh();
                            barmesh.vertices = x.Vertices.TransVectorDToVectorArray();
                            barmesh.triangles = x.Triangles;
                            barmesh.uv = x.Uvs.TransVectorDToVectorArray();
                            barmesh.normals = x.Normals.TransVectorDToVectorArray();
                            barmeshfilter.mesh = barmesh;
                            var barcollider = barPrefab.GetComponent<MeshCollider>();
                            if (barcollider == null)
                            {
                                barPrefab.AddComponent<MeshCollider>();
                            }

                            barPrefab.transform.position = x.DrawCenterPt3;
                            var barSelfMgr1 = barPrefab.GetComponent<AnyBarSelfMgr>();
                            barSelfMgr1.Vertices = x.OutLineVertices;
                            barSelfMgr1.OwnGameObject = glassObject;
                            barSelfMgr1.OwnFrameGameObject = frameObject;
                            barPrefab.transform.SetParent(glassObject.transform);
                            x.AttachObject = barPrefab;
                        });
                    }
                }
            }
            //添加拉手
            if (fixedLeaf.AnyLeafLock != null)
            {
                GameObject leafLockObject = Instantiate(_anySashLockPrefab) as GameObject;
                leafLockObject.transform.position = fixedLeaf.AnyLeafLock.DrawCenterPt3;
                leafLockObject.transform.SetParent(fixedLeafObject.transform);
                leafLockObject.name = "SashLock" + Guid.NewGuid().GetHashCode();
                //添加到gameobject上面
                var meshfilter = leafLockObject.GetComponent<MeshFilter>();
                Mesh mesh = new Mesh();
                mesh.vertices = fixedLeaf.AnyLeafLock.Vertices.TransVectorDToVectorArray();
                mesh.triangles = fixedLeaf.AnyLeafLock.Triangles;
                mesh.uv = fixedLeaf.AnyLeafLock.Uvs.TransVectorDToVectorArray();
                mesh.normals = fixedLeaf.AnyLeafLock.Normals.TransVectorDToVectorArray();
                meshfilter.mesh = mesh;
                fixedLeaf.AnyLeafLock.AttachObject = leafLockObject;
            }
            //添加门锁
            if (fixedLeaf.AnyDoorLock != null)
            {
                // Uses AnyDoorLock on the sash model, not AnyLeafDoorLock as the leaf doors do.
                GameObject DoorLockObject = Instantiate(_anySashDoorLockPrefab) as GameObject;
                DoorLockObject.transform.position = fixedLeaf.AnyDoorLock.DrawCenterPt3;
                DoorLockObject.transform.SetParent(fixedLeafObject.transform);
                DoorLockObject.name = "SashDoorLock" + Guid.NewGuid().GetHashCode();
                //添加到gameobject上面
                var meshfilter = DoorLockObject.GetComponent<MeshFilter>();
                Mesh mesh = new Mesh();
                mesh.vertices = fixedLeaf.AnyDoorLock.Vertices.TransVectorDToVectorArray();
                mesh.triangles = fixedLeaf.AnyDoorLock.Triangles;
                mesh.uv = fixedLeaf.AnyDoorLock.Uvs.TransVectorDToVectorArray();
                mesh.normals = fixedLeaf.AnyDoorLock.Normals.TransVectorDToVectorArray();
                meshfilter.mesh = mesh;
                fixedLeaf.AnyDoorLock.AttachObject = DoorLockObject;
            }
        }
    }
    #endregion

    #region anyframeinfo 添加尺寸线和数据 
    //更新所有尺寸
    public void UpdateAllAnyInfo()
    {
        // Visits every registered object and refreshes labels for the frame models; UpdateAnyInfo
        // does not change GALSARENObjectScript, so the enumeration stays valid.
        foreach (var item in VirtualSunHouseHelper.GALSARENObjectScript)
        {
            // Bars, glass and the rest fail the cast and are skipped.
            FrameBase frm = item.Value as FrameBase;
            if (frm != null)
            {
                this.UpdateAnyInfo(frm);
            }
        }
    }

    //更新单个Frame的尺寸信息
    public void UpdateAnyInfo(FrameBase _frm)
    {
        // Cleaning runs before creation, so the label objects still referenced by the current
        // entries are destroyed before the data is recomputed and new objects are attached.
        if (_frm == null)
        {
            return;
        }
        //先清除原来的label
        CleanAnyInfo(_frm);
        //创建新的尺寸label
        CreateAnyInfo(_frm);
    }

    //清除该frame的尺寸线
    private void CleanAnyInfo(FrameBase _frm)
    {
        // A null frame is ignored by the clean step as well.
        if (_frm == null)
        {
            return;
        }
        // Each entry's AttachObject is destroyed and the list is then cleared, so no entry still
        // points at a destroyed label. Unity defers Destroy to the end of the frame, so old and
        // new labels exist together until then.
        _frm.HBarInfoLabelList.ForEach(x =>
        {
            Destroy(x.AttachObject);
        });
        // The lists are cleared after the loops, because List.ForEach throws if its list changes
        // during the walk.
        _frm.HBarInfoLabelList.Clear();
        _frm.VBarInfoLabelList.ForEach(x =>
        {
            Destroy(x.AttachObject);
        });
        _frm.VBarInfoLabelList.Clear();
        _frm.FrameHProjectionInfoLabelList.ForEach(x =>
        {
            Destroy(x.AttachObject);
        });
        _frm.FrameHProjectionInfoLabelList.Clear();
        _frm.FrameVProjectionInfoLabelList.ForEach(x =>
        {
            Destroy(x.AttachObject);
        });
        _frm.FrameVProjectionInfoLabelList.Clear();
        _frm.ArcBarInfoLabelList.ForEach(x =>
        {
            Destroy(x.AttachObject);
        });
        _frm.ArcBarInfoLabelList.Clear();
    }
    //创建该frame的尺寸线
    private void CreateAnyInfo(FrameBase _frm)
    {
        // Recomputes the label data on the frame model, then instantiates one label per entry
        // under the frame container and points each entry's AttachObject at its label so the next
        // clean can destroy it.
        if (_frm == null)
        {
            return;
        }
        //重新计算尺寸数据
        _frm.ReCalInfoLabel();

        //创建基础框架的尺寸
        GameObject frameObject = _frm.AttachObject;
        // Outer size labels of the frame; they set anyInfoLabel but no attached bars.
        if (_frm.FrameHProjectionInfoLabelList != null)
        {
            _frm.FrameHProjectionInfoLabelList.ForEach(item =>
            {
                // Each label is a fresh instance; nothing is reused from the previous refresh.
                GameObject _frameHInfoLabel = Instantiate(_anyFrameHInfoLabelPrefab) as GameObject;
                _frameHInfoLabel.name = "InfoLabel_FrameH" + Guid.NewGuid().GetHashCode();
                // Parented to the frame container, so labels move with the frame and are destroyed
                // with it.
                _frameHInfoLabel.transform.SetParent(frameObject.transform);
                // The label component keeps the data entry, which links the scene label back to
                // the model.
                _frameHInfoLabel.GetComponent<AnyInfoLabelData>().anyInfoLabel = item;
                // Start and end lines come from the entry's SLineArray and ELineArray; the value
                // text is set from the entry.
                VirtualSunHouseHelper.SetLineRenderStart(_frameHInfoLabel, item.SLineArray);
                VirtualSunHouseHelper.SetLineRenderEnd(_frameHInfoLabel, item.ELineArray);
                VirtualSunHouseHelper.SetLineRenderValue(_frameHInfoLabel, item);
                item.AttachObject = _frameHInfoLabel;
            });
        }
        if (_frm.FrameVProjectionInfoLabelList != null)
        {
            _frm.FrameVProjectionInfoLabelList.ForEach(item =>
            {
                GameObject _frameVInfoLabel = Instantiate(_anyFrameVInfoLabelPrefab) as GameObject;
                _frameVInfoLabel.name = "InfoLabel_FrameV" + Guid.NewGuid().GetHashCode();
                _frameVInfoLabel.transform.SetParent(frameObject.transform);
                _frameVInfoLabel.GetComponent<AnyInfoLabelData>().anyInfoLabel = item;
                VirtualSunHouseHelper.SetLineRenderStart(_frameVInfoLabel, item.SLineArray);
                VirtualSunHouseHelper.SetLineRenderEnd(_frameVInfoLabel, item.ELineArray);
                VirtualSunHouseHelper.SetLineRenderValue(_frameVInfoLabel, item);
                item.AttachObject = _frameVInfoLabel;
            });
        }
        // Arch labels attach the same FrameBar as both min and max bar and leave anyInfoLabel
        // null, unlike the other kinds.
        if (_frm.ArcBarInfoLabelList != null)
        {
            _frm.ArcBarInfoLabelList.ForEach(item =>
            {
                GameObject _arcInfoLabel = Instantiate(_anyArcInfoLabelPrefab) as GameObject;
                _arcInfoLabel.name = "InfoLabel_FrameArcBar" + Guid.NewGuid().GetHashCode();
                _arcInfoLabel.transform.SetParent(frameObject.transform);
                // Min and max are the same bar because an arch label measures a single bar.
                _arcInfoLabel.GetComponent<AnyInfoLabelData>().attachMinBar = item.FrameBar;
                _arcInfoLabel.GetComponent<AnyInfoLabelData>().attachMaxBar = item.FrameBar;
                _arcInfoLabel.GetComponent<AnyInfoLabelData>().anyInfoLabel = null;
                VirtualSunHouseHelper.SetLineRenderStart(_arcInfoLabel, item.SLineArray);
                VirtualSunHouseHelper.SetLineRenderEnd(_arcInfoLabel, item.ELineArray);
                VirtualSunHouseHelper.SetLineRenderValue(_arcInfoLabel, item);
                item.AttachObject = _arcInfoLabel;
            });
        }
        // Horizontal-bar entries are drawn with the vertical label prefab and vertical-bar entries
        // with the horizontal one; keep this pairing when swapping prefabs.
        if (_frm.HBarInfoLabelList != null)
        {
            _frm.HBarInfoLabelList.ForEach(item =>
            {
                // These labels record the bars on both sides of the span they measure, through
                // AttachMinBar and AttachMaxBar.
                GameObject _VInfoLabel = Instantiate(_anyVInfoLabelPrefab) as GameObject;
                _VInfoLabel.name = "InfoLabel_MullionHBar" + Guid.NewGuid().GetHashCode();
                _VInfoLabel.transform.SetParent(frameObject.transform);
                _VInfoLabel.GetComponent<AnyInfoLabelData>().attachMinBar = item.AttachMinBar;
                _VInfoLabel.GetComponent<AnyInfoLabelData>().attachMaxBar = item.AttachMaxBar;
                _VInfoLabel.GetComponent<AnyInfoLabelData>().anyInfoLabel = item;
                VirtualSunHouseHelper.SetLineRenderStart(_VInfoLabel, item.SLineArray);
                VirtualSunHouseHelper.SetLineRenderEnd(_VInfoLabel, item.ELineArray);
                VirtualSunHouseHelper.SetLineRenderValue(_VInfoLabel, item);
                item.AttachObject = _VInfoLabel;
            });
        }
        // Vertical-bar spans use the horizontal label prefab and record their neighbouring bars
        // the same way.
        if (_frm.VBarInfoLabelList != null)
        {
            _frm.VBarInfoLabelList.ForEach(item =>
            {
                // Each new label is set as the entry's AttachObject, which is what CleanAnyInfo
                // destroys on the next refresh.
                GameObject _HInfoLabel = Instantiate(_anyHInfoLabelPrefab) as GameObject;
                _HInfoLabel.name = "InfoLabel_MullionV" + Guid.NewGuid().GetHashCode();
                _HInfoLabel.transform.SetParent(frameObject.transform);
                _HInfoLabel.GetComponent<AnyInfoLabelData>().attachMinBar = item.AttachMinBar;
                _HInfoLabel.GetComponent<AnyInfoLabelData>().attachMaxBar = item.AttachMaxBar;
                _HInfoLabel.GetComponent<AnyInfoLabelData>().anyInfoLabel = item;
                VirtualSunHouseHelper.SetLineRenderStart(_HInfoLabel, item.SLineArray);
                VirtualSunHouseHelper.SetLineRenderEnd(_HInfoLabel, item.ELineArray);
                VirtualSunHouseHelper.SetLineRenderValue(_HInfoLabel, item);
                item.AttachObject = _HInfoLabel;
            });
        }
    }
    #endregion
}
