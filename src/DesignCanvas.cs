/*
 * Builds the Unity scene objects for window-design elements from command parameters. Awake loads
 * every prefab from Resources and caches the CCCenterView on the same GameObject, so it must run
 * before any OnAdd call. OnAdd picks an Add method from the parameter's CommandType, and for
 * frames and join bars also from a subtype, and hands on the caller's id. AddGlassFoldLeaf asks
 * the owning Frame model to create the fold leaf, then builds a GameObject hierarchy with meshes
 * and SelfManager data for each leaf and its bars. It then records the new element in the static
 * VirtualCCHelper.DrawTree and links it to the nodes of related elements.
 */
using UnityEngine;
using System;
using System.Linq;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Views;
using Object = UnityEngine.Object;

partial class DesignCanvas : MonoBehaviour
{
    /// <summary>
    /// Prefab assets held as untyped Objects and filled by Awake; each trailing comment gives the
    /// asset path under a Resources folder, and the Add methods clone them with Instantiate.
    /// </summary>
    Object _frameHDownInfoLabelPrefab; //Prefab/FrameHDownInfo.prefab
    Object _frameVRightInfoLabelPrefab;//Prefab/FrameVRightInfo.prefab
    Object _frameHUpInfoLabelPrefab; //Prefab/FrameHUpInfo.prefab
    Object _frameVLeftInfoLabelPrefab;//Prefab/FrameVLeftInfo.prefab
    Object _barPrefab;//Prefab/Bar.prefab
    Object _joinBarPrefab;//Prefab/JoinBar.prefab
    Object _hUpInfoLabelPrefab; //Prefab/HUpInfo.prefab
    Object _archUpInfoLabelPrefab; //Prefab/ArcHUpInfo.prefab
    Object _hDownInfoLabelPrefab;////Prefab/HDownInfo.prefab
    Object _vRightInfoLabelPrefab; //Prefab/VRightInfo.prefab
    Object _vLeftInfoLabelPrefab; //Prefab/VLeftInfo.prefab

    Object _brickWallPrefab; //Prefab/BrickWall.prefab
    Object _glassPrefab; //Prefab/Glass.prefab
    Object _glassHolePrefab; //Prefab/GlassHole.prefab

    Object _flyScreenPrefab;//Prefab/FlyScreen.prefab
    Object _glassLeafPrefab; //Prefab/GlassLeaf.prefab
    Object _screenLeafPrefab;//Prefab/ScreenLeaf.prefab
    Object _leafInLeafPrefab; //Prefab/LeafInLeaf.prefab
    Object _doubleGlassLeafPrefab; //Prefab/DoubleGlassLeaf.prefab
    Object _doubleScreenLeafPrefab; //Prefab/DoubleScreenLeaf.prefab
    /// <summary>
    /// Loaded from "Prefab/GlassSashGroup" in Awake, so its asset name differs from the field name.
    /// </summary>
    Object _SashGroupPrefab;
    Object _GlassSashLeafPrefab;//Prefab /GlassSashLeaf.prefab
    /// <summary>
    /// Loaded from "Prefab/ScreenSashLeaf" in Awake.
    /// </summary>
    Object _ScreenSashLeafPrefab;

    Object _cornerPrefab; //Prefab/CornerInfo.prefab
    Object _frameTopHeightInfoLabelPrefab;//Prefab/FrameTopHeightInfo.prefab
    //LockGroup.prefab
    Object _lockPrefab; //Prefab/LockGroup/Lock.prefab
    Object _hingerPrefab; //Prefab/LockGroup/Hinger.prefab

    Object _wallPrefab; //Prefab/Wall.prefab


    /// <summary>
    /// Set in Awake from a component on this same GameObject; GetComponent gives null if that
    /// object has no CCCenterView.
    /// </summary>
    CCCenterView _ccCenterView;


    /// <summary>
    /// Resources.Load returns null when no asset exists at the path. The field then stays null, and
    /// a later Instantiate of it throws, so every prefab named here must exist in a Resources
    /// folder.
    /// </summary>
    void Awake()
    {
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

        // The lock and hinge prefabs sit in a LockGroup subfolder, so their paths carry the extra
        // segment.
        _lockPrefab = Resources.Load("Prefab/LockGroup/Lock", typeof(GameObject));
        _hingerPrefab = Resources.Load("Prefab/LockGroup/Hinger", typeof(GameObject));

        // Runs after all loads, so the Add methods can count on both the prefabs and this view
        // once Awake has finished.
        _ccCenterView = GetComponent<CCCenterView>();
    }

    /// <summary>
    /// 根据Paramter命令，生成相应的配件
    /// </summary>
    /// <param name="paramterObj"></param>
    public void OnAdd(BaseParameter paramterObj,int _id)
    {
        // Each branch casts paramterObj to a concrete parameter type with a direct cast. A
        // parameter whose runtime class does not match its type field throws InvalidCastException,
        // and a CommandType not listed here makes OnAdd do nothing.
        if (paramterObj.type == CommandType.Create_Frame)
        {
            var frameParamter = (FrameParameter)paramterObj;
            // Frames are further split by FrameType, and each shape has its own builder.
            if(frameParamter.FrameType==FrameType.Normal)
            {
                AddFrameNormal(frameParamter, _id);//具体操作
            }
            else if(frameParamter.FrameType==FrameType.UnfilledCorner)
            {
                AddFrameUnfilledCorner(frameParamter, _id);
            }
            else if(frameParamter.FrameType==FrameType.BevelEdgeWindow)
            {
                AddFrameBEW(frameParamter, _id);
            }
            else if(frameParamter.FrameType==FrameType.TriangleRoof)
            {
                AddFrameTR(frameParamter, _id);
            }
            else if(frameParamter.FrameType==FrameType.SeparationArc)
            {
                AddFrameSA(frameParamter, _id);
            }
            else if(frameParamter.FrameType==FrameType.ConjoinedArc)
            {
                AddFrameCA(frameParamter, _id);
            }
            else if(frameParamter.FrameType==FrameType.ConjoinedArcSecond)
            {
                AddFrameCAS(frameParamter, _id);
            }
            else if (frameParamter.FrameType == FrameType.ArcFrame)
            {
                AddFrameA(frameParamter, _id);
            }
            else if(frameParamter.FrameType==FrameType.TriangleFrame)
            {
                AddFrameTF(frameParamter, _id);
            }
            else
            {
                // Any FrameType not matched above, including values added to the enum later, is
                // built as a normal frame.
                AddFrameNormal(frameParamter, _id);
            }
        }
        else if (paramterObj.type == CommandType.Create_HBar)
        {
            // Horizontal and vertical bars both go to AddBar, so the orientation has to travel
            // inside the BarParameter itself.
            var barParamter = (BarParameter)paramterObj;
            AddBar(barParamter, _id);//具体操作
        }
        else if (paramterObj.type == CommandType.Create_VBar)
        {
            var barParamter = (BarParameter)paramterObj;
            AddBar(barParamter, _id);//具体操作
        }
        else if (paramterObj.type == CommandType.Create_Glass)
        {
            var glassParamter = (GlassParameter)paramterObj;
            AddGlass(glassParamter, _id);//具体操作
        }
        else if (paramterObj.type == CommandType.Create_FlyScreen)
        {
            var flyScreenParamter = (FlyScreenParameter)paramterObj;
            AddFlyScreen(flyScreenParamter, _id);//具体操作
        }
        else if (paramterObj.type == CommandType.Create_GlassLeaf)
        {
            var leafParamter = (LeafParameter)paramterObj;
            AddGlassLeaf(leafParamter, _id);//具体操作
        }
        else if (paramterObj.type == CommandType.Create_ScreenLeaf)
        {
            var leafParamter = (LeafParameter)paramterObj;
            AddScreenLeaf(leafParamter, _id);//具体操作
        }
        else if (paramterObj.type == CommandType.Create_SecurityFrame)
        {
            var securityParamter = (SecurityParameter)paramterObj;
            AddSecurityFrame(securityParamter, _id);//具体操作
        }
        else if (paramterObj.type == CommandType.Create_LeafInLeaf)
        {
            var leafParamter = (LeafParameter)paramterObj;
            AddLeafInLeaf(leafParamter, _id);//具体操作
        }
        else if (paramterObj.type == CommandType.Create_DoubleGlassLeaf)
        {
            var leafParamter = (DoubleLeafParameter)paramterObj;
            AddDoubleGlassLeaf(leafParamter, _id);//具体操作
        }
        else if(paramterObj.type==CommandType.Create_DoubleScreenLeaf)
        {
            var leafParamter = (DoubleLeafParameter)paramterObj;
            AddDoubleScreenLeaf(leafParamter,_id);
        }
        else if(paramterObj.type==CommandType.Create_GlassSashs)
        {
            var leafParamter = (SashParameter)paramterObj;
            AddGlassSashs(leafParamter, _id);
        }
        else if(paramterObj.type==CommandType.Create_ScreenSashs)
        {
            var leafParamter = (SashParameter)paramterObj;
            AddScreenSashs(leafParamter, _id);
        }
     
        else if (paramterObj.type == CommandType.Create_FoldLeaf)
        {
            var leafParamter = (FoldLeafParameter)paramterObj;
            AddGlassFoldLeaf(leafParamter, _id);//具体操作
        }
        else if (paramterObj.type == CommandType.Create_JoinBar)
        {
            var barParamter = (JoinBarParameter)paramterObj;
            // Only these three FrameJoinType values are handled. A JoinBarParameter with any other
            // join type produces nothing.
            if(barParamter.FrameJoinType==FrameJoinType.SeparationWithJoin)
            {
                AddJoinBarSWJ(barParamter, _id);   
            }
            else if(barParamter.FrameJoinType==FrameJoinType.SeparationWithOutJoin)
            {
                AddJoinBarSWOJ(barParamter, _id);
            }
            else if(barParamter.FrameJoinType==FrameJoinType.MiddleInFrame)
            {
                AddJoinBarMID(barParamter, _id);
            }
        }
        else if (paramterObj.type == CommandType.Create_CornerBar)
        {
            var barParamter = (CornerBarParameter)paramterObj;
            // Corner bars reuse the FrameJoinType field, and only the two corner values create
            // anything.
            if(barParamter.FrameJoinType==FrameJoinType.WithOutFrameCorner)
            {
                AddJoinBarWOFC(barParamter, _id);
            }
            else if(barParamter.FrameJoinType==FrameJoinType.WithFrameCorner)
            {
                AddJoinBarWFC(barParamter, _id);
            }
        }
        else if (paramterObj.type == CommandType.Create_Wall)
        {
            var wallParamter = (WallParameter)paramterObj;
            AddWall(wallParamter, _id);
        }
    }

    /// <summary>
    /// 添加一个二次开关扇
    /// </summary>
    /// <param name="parameter"></param>
    /// <param name="_id"></param>
    void AddGlassFoldLeaf(FoldLeafParameter parameter,int _id)
    {
        // When the parameter arrives without its frame, the frame is looked up by OwnID in
        // VirtualCCHelper.ReleationMap. The 'as' cast yields null for a non-Frame entry, and
        // OwnFrame is then left unchanged.
        if (parameter.OwnFrame == null && VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
        {
            var outFrame = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
            if (outFrame != null)
            {
                parameter.OwnFrame = outFrame;
            }
        }
        // A frame without an AttachObject has no GameObject yet. The map entry is tried instead
        // because the fold-leaf root is later parented to outFrame1.AttachObject.transform.
        if (parameter.OwnFrame.AttachObject == null && VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
        {
            var outFrame = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
            if (outFrame != null)
            {
                parameter.OwnFrame = outFrame;
            }
        }
            GameObject FoldLeafObject=null;
            Frame outFrame1 = parameter.OwnFrame;
            FoldLeaf foldLeaf = null;
          // The frame model creates the fold leaf at the given world position. It returns a struct
          // whose ccBase holds the new model and whose releationlist holds the elements it is tied
          // to. A null result, or a ccBase that is not a FoldLeaf, skips all building below.
          CCBaseStruct outStruct = outFrame1.AddFoldLeaf(parameter.WorldPos);
          if (outStruct != null)
          {
              foldLeaf = outStruct.ccBase as FoldLeaf;
          }
          if (foldLeaf != null)
          {
              // The new model keeps the same owner id as the parameter so later lookups by OwnID
              // reach it.
              foldLeaf.OwnID = parameter.OwnID;
              //add frame gameobject
              FoldLeafObject = new GameObject();
              // The root has no parent at this point, so a zero local position places it at the
              // world origin. Each leaf's local offset below is therefore measured from there.
              FoldLeafObject.transform.localPosition = Vector3.zero;
              // The name gets a hash-based suffix from GetGuidHashCode to tell this fold leaf's
              // root from others in the hierarchy.
              FoldLeafObject.name = "FoldLeaf-" + GetGuidHashCode();
              foldLeaf.AttachObject = FoldLeafObject;

              //带出先中的gameobject
              for (int i = 0; i < foldLeaf._leafElementList.Count;i++ )
              {
                  Leaf leaf = foldLeaf._leafElementList[i];
                  GameObject obj = Instantiate(_glassLeafPrefab) as GameObject;
                  obj.transform.SetParent(FoldLeafObject.transform);
                  leaf.AttachObject = obj;

                  MeshFilter mf = obj.GetComponent<MeshFilter>();
                  // A new Mesh is built for each leaf. Vertices are assigned before triangles
                  // because Unity rejects a triangle array whose indices point past the current
                  // vertex count.
                  Mesh mesh = new Mesh();
                  mesh.vertices = leaf.Vertices;
                  mesh.triangles = leaf.Triangles;
                  mesh.uv = leaf.UVS;
                  mesh.normals = leaf.Normals;
                  mf.mesh = mesh;

                  // A MeshCollider is added only when the prefab lacks one, so a collider already
                  // on the prefab is never duplicated.
                  MeshCollider mc = obj.GetComponent<MeshCollider>();
                  if (mc == null)
                  {
                      obj.AddComponent<MeshCollider>();
                  }

                  // The world-vertex array is filled in place rather than replaced, so the same
                  // array instance handed to SelfManager below holds these values. It must be at
                  // least as long as Vertices.
                  for (int j = 0; j < leaf.Vertices.Length; j++)
                  {
                      leaf._vertices4World[j] = leaf.Vertices[j];
                  }
                  //局部坐标
                  GameObject frameObject = new GameObject();
                  frameObject.transform.SetParent(obj.transform);
                  frameObject.name = "LeafFrame";
                  leaf._frame.AttachObject = frameObject;
                  if (leaf._frame.FrameBarList != null)
                  {
                      // Each bar of the leaf's frame is cloned from the bar prefab, named after
                      // its bar position, and given a mesh built in the same way as the leaf's.
                      leaf._frame.FrameBarList.ForEach(x =>
                      {
                          GameObject barObject = Instantiate(_barPrefab) as GameObject;
                          barObject.name = x._barPosition.ToString();
                          MeshFilter mf1 = barObject.GetComponent<MeshFilter>();
                          Mesh mesh1 = new Mesh();
                          mesh1.vertices = x.Vertices;
                          mesh1.triangles = x.Triangles;
                          mesh1.uv = x.UVS;
                          mesh1.normals = x.Normals;
                          mf1.mesh = mesh1;

                          MeshCollider barC = barObject.GetComponent<MeshCollider>();
                          if (barC == null)
                          {
                              barObject.AddComponent<MeshCollider>();
                          }

                          for (int k = 0; k < x.Vertices.Length; k++)
                          {
                              x._vertices4World[k] = x.Vertices[k];
                          }
                          // The bar is still unparented here, and SetParent keeps world position
                          // by default. PosOffset3M therefore acts as the bar's world position
                          // when it joins frameObject, and moving frameObject afterwards shifts
                          // every bar by the same amount.
                          barObject.transform.localPosition = x.PosOffset3M;
                          SelfManager selfManager = barObject.GetComponent<SelfManager>();
                          // The bar's SelfManager receives its name, vertex data and point count.
                          // OwnGameObject points every bar at the fold-leaf root rather than at
                          // its own leaf.
                          selfManager.typeName = x._barPosition.ToString();
                          selfManager.Vertices4World = x._vertices4World;
                          selfManager.Vertices4 = x.Vertices4;
                          selfManager.ptNumber = x.Vertices4World.Length;
                          selfManager.OwnGameObject = FoldLeafObject;

                          barObject.transform.SetParent(frameObject.transform);
                          x.AttachObject = barObject;
                      });
                  }

                  //位置
                  obj.transform.localPosition = leaf.PosOffset3M;
                  // Setting the world position after all bars are parented carries the whole bar
                  // set to P1M3 in one step.
                  frameObject.transform.position = leaf.P1M3;

                  // The leaf's own SelfManager gets the same fields as the bars and points at the
                  // same root.
                  SelfManager manager = obj.GetComponent<SelfManager>();
                  manager.Vertices4World = leaf._vertices4World;
                  manager.Vertices4 = leaf.Vertices4;
                  manager.ptNumber = leaf.Vertices4World.Length;
                  manager.OwnGameObject = FoldLeafObject;


                  //------wayopen
                  for (int k = 0; k < obj.transform.childCount; k++)
                  {
                      if (obj.transform.GetChild(k).gameObject.name == "OpenWay")
                      {
                          GameObject way = obj.transform.GetChild(k).gameObject;

                          // x and y are kept. The depth comes from
                          // VirtualCCHelper.GetZValue keyed by the child's name, which at this
                          // point is always "OpenWay".
                          way.transform.localPosition = new Vector3(way.transform.localPosition.x, way.transform.localPosition.y, VirtualCCHelper.GetZValue(way.name));
                          MeshFilter mw1 = way.GetComponent<MeshFilter>();
                          Mesh mesh2 = new Mesh();
                          // The marker mesh uses the leaf's open-way vertex and triangle arrays
                          // and gets no UVs or normals.
                          mesh2.vertices = leaf.OpenWayFrameVertices;
                          mesh2.triangles = leaf.OpenWayTriangles;
                          mw1.mesh = mesh2;

                          // The marker's SelfManager takes its point count from OpenWayPtLength
                          // rather than from an array length.
                          SelfManager waySelfManager = way.GetComponent<SelfManager>();
                          waySelfManager.Vertices4World = leaf.OpenWayVertices4World;
                          waySelfManager.Vertices4 = leaf.OpenWayVertices4;
                          waySelfManager.ptNumber = leaf.OpenWayPtLength;
                          // This depends on the declaration order of LeafOpenWay: every value
                          // declared before InwardRight gets FullLine 0 and InwardRight and later get 1.
                          if (leaf.LeafOpenWay < LeafOpenWay.InwardRight)
                          {
                              waySelfManager.FullLine = 0;
                          }
                          else
                          {
                              waySelfManager.FullLine = 1;
                          }
                      }
                  }

              }
              // Parenting keeps the root's world placement at the origin, so the root's local
              // position under the frame object becomes the negated world position of the frame
              // object.
              FoldLeafObject.transform.SetParent(outFrame1.AttachObject.transform);

              // A new DrawTree node carries the caller's id, and the relation links below attach
              // this same node object to other nodes.
              BoTree<int> frameTree = new BoTree<int>();
              frameTree.Data = _id;
              VirtualCCHelper.DrawTree.AddNode(frameTree);
              var tree=VirtualCCHelper.DrawTree.Nodes;
              outStruct.releationlist.ForEach(x =>
              {
                  // Each related element is mapped back to an id through its GameObject. A
                  // negative id means the element is not registered, and that relation is skipped.
                  int newID=VirtualCCHelper.GetIDByCCGameObject(x.OwnElement.AttachObject);
                  if(newID>=0)
                  {
                     var searchData= tree.Where(item => item.Data == newID).FirstOrDefault();
                     // The link is added only if the related node does not already reference _id,
                     // so repeated relations to the same element create just one link.
                     if(!searchData.ReleationData.Any(item=>item.Data==_id))
                     {
                         searchData.ReleationData.Add(frameTree);
                     }
                  }
              });

              // Runs last, after the GameObject hierarchy and the tree links exist, and gets the
              // id, the root object and the model.
              UpdateStactReleation(_id, FoldLeafObject, foldLeaf);
          }

  }
      /// <summary>
      /// Returns the absolute value of the hash of a new GUID string as decimal text, used only as
      /// a name suffix. Math.Abs throws OverflowException if the hash equals int.MinValue.
      /// </summary>
      string GetGuidHashCode()
    {
        return Math.Abs(Guid.NewGuid().ToString().GetHashCode()).ToString();
    }
}
