/*
 * Turns the glass leaves, fly screens and security frames that an owner frame creates in the model
 * into Unity GameObjects. Each method follows the same path. It resolves the owner Frame through
 * VirtualCCHelper.ReleationMap by OwnID, asks that frame to build the model element, then builds
 * meshes, colliders and SelfManager data from the element's vertex arrays and parents the result
 * under the frame's AttachObject. Finally it adds a BoTree node carrying the caller's id to
 * VirtualCCHelper.DrawTree, links it to the nodes of the related elements, and hands everything to
 * UpdateStactReleation.
 */
using System.Linq;
using Assets.Scripts.Models;
using Assets.Scripts.Comm;
using UnityEngine;
using Debug = UnityEngine.Debug;

internal partial class DesignCanvas : MonoBehaviour
{
  #region 
  /// <summary>
  /// 添加玻璃扇
  /// </summary>
  private void AddGlassLeaf(LeafParameter parameter, int _id)
  {
    // When the parameter arrives without an owner frame, the owner is looked up in ReleationMap by
    // OwnID; an entry that is not a Frame leaves OwnFrame unchanged.
    if (parameter.OwnFrame == null && VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
    {
      Frame frame = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
      if (frame != null) parameter.OwnFrame = frame;
    }

    // A second lookup replaces a frame whose AttachObject is still null with the mapped Frame, so
    // that children below can be parented to a real GameObject; this line reads OwnFrame directly,
    // so it must be set by now.
    if (parameter.OwnFrame.AttachObject == null && VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
    {
      Frame frame = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
      if (frame != null) parameter.OwnFrame = frame;
    }

    //动态创建的gameobject
    GameObject glassLeafObject = null;

    var ownFrame = parameter.OwnFrame;

    GlassLeaf glassLeaf = null;

    // The frame builds the model leaf at WorldPos and returns a wrapper: ccBase is the new
    // element, and releationlist names the related elements that are linked in DrawTree at the
    // end. A null wrapper, or a ccBase that is not a GlassLeaf, skips all scene work.
    var rettmpct = ownFrame.AddGlassLeaf(parameter.WorldPos);
    if (rettmpct != null)
    {
      glassLeaf = rettmpct.ccBase as GlassLeaf;
    }

    if (glassLeaf != null)
    {
      //给创建好的模型添加GlassLeaf
      glassLeaf.OwnID = parameter.OwnID;
      //设置该玻璃扇的位置,把该玻璃扇放在该框下
      glassLeafObject = Instantiate(_glassLeafPrefab, ownFrame.AttachObject.transform) as GameObject;
      glassLeafObject.name = "GlassLeaf-" + GetGuidHashCode();
      glassLeaf.AttachObject = glassLeafObject;
      // The prefab is instantiated directly under the frame's object, so PosOffset3M is applied as
      // a position relative to that frame.
      glassLeafObject.transform.localPosition = glassLeaf.PosOffset3M;

      //创建扇
      var mf = glassLeafObject.GetComponent<MeshFilter>();

      // Vertices are assigned before triangles because Unity checks triangle indices against the
      // current vertex array.
      Mesh myMesh = new Mesh();
      myMesh.vertices = glassLeaf.Vertices;
      myMesh.triangles = glassLeaf.Triangles;
      myMesh.uv = glassLeaf.UVS;
      myMesh.normals = glassLeaf.Normals;
      mf.mesh = myMesh; //重设定mesh

      var mc = glassLeafObject.GetComponent<MeshCollider>();
      // The collider is added after the mesh is set, so a new MeshCollider picks up the leaf mesh
      // from the MeshFilter; a collider already on the prefab is left as it is.
      if (mc == null)
      {
        glassLeafObject.AddComponent<MeshCollider>();//添加粰撞盒
      }

      //获取全局位置的坐标
      for (int i = 0; i < glassLeaf.Vertices.Length; i++)
      {
        // Local vertices are copied unchanged into _vertices4World, which must be at least as long
        // as Vertices.
        glassLeaf._vertices4World[i] = glassLeaf.Vertices[i];
      }

      // LeafFrameObject starts at the world origin, and SetParent keeps its world pose, so it
      // stays there until it is moved below.
      GameObject LeafFrameObject = new GameObject("LeafFrame-" + GetGuidHashCode());
      LeafFrameObject.transform.SetParent(glassLeafObject.transform);
      glassLeaf._frame.AttachObject = LeafFrameObject;

      //位置进行建库时，Frame扇本身是0
      if (glassLeaf._frame.FrameBarList != null)
      {
        // Each bar of the leaf's own frame becomes a bar prefab instance with its own mesh,
        // collider and SelfManager, in the same way as the leaf itself.
        glassLeaf._frame.FrameBarList.ForEach(x =>
        {
          GameObject fakeTile = Instantiate(_barPrefab) as GameObject;
          fakeTile.name = x._barPosition.ToString() + "-" + GetGuidHashCode();
          var fakeTilemf = fakeTile.GetComponent<MeshFilter>();
          var mesh = new Mesh();
          mesh.vertices = x.Vertices;
          mesh.triangles = x.Triangles;
          mesh.uv = x.UVS;
          mesh.normals = x.Normals;
          fakeTilemf.mesh = mesh;

          var fakeTilemc = fakeTile.GetComponent<MeshCollider>();
          if (fakeTilemc == null)
          {
            fakeTile.AddComponent<MeshCollider>();
          }

          //获取全局位置的坐标
          for (int i = 0; i < x.Vertices.Length; i++)
          {
            x._vertices4World[i] = x.Vertices[i];
          }

          // This is set while the bar has no parent, so it is a world position; SetParent below
          // keeps it, which leaves the bar offset by PosOffset3M from LeafFrameObject, still at
          // the origin.
          fakeTile.transform.localPosition = x.PosOffset3M;

          var SelfM = fakeTile.GetComponent<SelfManager>();
          SelfM.typeName = x._barPosition.ToString();
          SelfM.Vertices4World = x._vertices4World;
          SelfM.Vertices4 = x.Vertices4;
          SelfM.ptNumber = x.Vertices4World.Length;
          // OwnGameObject is the glass leaf object rather than the bar, so the bar's SelfManager
          // refers back to the whole leaf.
          SelfM.OwnGameObject = glassLeafObject;

          fakeTile.transform.SetParent(LeafFrameObject.transform);

          x.AttachObject = fakeTile;
        });
      }

      // Moving LeafFrameObject after the bars are attached carries them along; the cast turns P1M
      // into a Vector3.
      LeafFrameObject.transform.position = (Vector3)glassLeaf.P1M;

      //自身坐标时，需要使用这步操作清除位置
      Vector3 pos = LeafFrameObject.transform.localPosition;
      // Only the local z is reset to 0, so the leaf frame takes the x and y of P1M but lies in the
      // leaf object's own plane.
      pos.Set(LeafFrameObject.transform.localPosition.x, LeafFrameObject.transform.localPosition.y, 0);
      LeafFrameObject.transform.localPosition = pos;

      // A lock is built only when the leaf has none yet.
      if (glassLeaf.LockObj == null)
      {
        GameObject fake = Instantiate(_lockPrefab) as GameObject;
        fake.name = "LockCenter-" + GetGuidHashCode();

        //防止嵌套太深，需要获取第一个mesh的
        var childMeshFilters = fake.GetComponentInChildren<MeshFilter>();
        // GetComponentInChildren checks the prefab root before its children and returns the first
        // MeshFilter it finds; the lock mesh is placed there.
        childMeshFilters.mesh = glassLeaf.GetLockMesh();
        childMeshFilters.gameObject.name = "LockPic-" + GetGuidHashCode();
        glassLeaf.LockObj = fake;
        fake.transform.SetParent(LeafFrameObject.transform);
        // The lock sits on the bar opposite the opening side: the right bar for left openings, the
        // left bar for right openings, the bottom bar turned 90° for OutwardUp, and the top bar
        // turned and mirrored in x for InwardDown. For any other open way it keeps the pose it had
        // when parented.
        if (glassLeaf.LeafOpenWay == LeafOpenWay.OutwardLeft ||
          glassLeaf.LeafOpenWay == LeafOpenWay.OutwardLeftUp ||
          glassLeaf.LeafOpenWay == LeafOpenWay.InwardLeft ||
          glassLeaf.LeafOpenWay == LeafOpenWay.InwardLeftDown)
        {
          fake.transform.localPosition = glassLeaf._frame.rightBar.CenterPtM3;
          fake.transform.localRotation = Quaternion.identity;
          fake.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else if (glassLeaf.LeafOpenWay == LeafOpenWay.OutwardRight ||
          glassLeaf.LeafOpenWay == LeafOpenWay.OutwardRightUp ||
          glassLeaf.LeafOpenWay == LeafOpenWay.InwardRight ||
          glassLeaf.LeafOpenWay == LeafOpenWay.InwardRightDown)
        {
          fake.transform.localPosition = glassLeaf._frame.leftBar.CenterPtM3;
          fake.transform.localRotation = Quaternion.identity;
          fake.transform.localScale = Vector3.one;
        }
        else if (glassLeaf.LeafOpenWay == LeafOpenWay.OutwardUp)
        {
          fake.transform.localPosition = glassLeaf._frame.bottomBar.CenterPtM3;
          fake.transform.localRotation = Quaternion.Euler(0, 0, 90);
          fake.transform.localScale = Vector3.one;
        }
        else if (glassLeaf.LeafOpenWay == LeafOpenWay.InwardDown)
        {
          fake.transform.localPosition = glassLeaf._frame.topBar.CenterPtM3;
          fake.transform.localRotation = Quaternion.Euler(0, 0, 90);
          fake.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
      }

      //设置铰链位置
      if (glassLeaf.Hinger0 == null)
      {
        // The first hinge sits at 75% of the frame's span. With P1M3 (0,0,0) and P2M3 (1,2,0), a
        // left-opening leaf puts it at (0,1.5,0).
        float scaleJustNum = 0.75f;
        GameObject fake = Instantiate(_hingerPrefab) as GameObject;
        fake.name = "HingerCenter-" + GetGuidHashCode();

        //防止嵌套太深，需要获取第一个mesh的
        var childMeshFilters = fake.GetComponentInChildren<MeshFilter>();
        childMeshFilters.mesh = glassLeaf.GetHingerMesh();
        childMeshFilters.gameObject.name = "HingerPic-" + GetGuidHashCode();
        glassLeaf.Hinger0 = fake;
        fake.transform.SetParent(LeafFrameObject.transform);
        if (glassLeaf.LeafOpenWay == LeafOpenWay.OutwardLeft ||
          glassLeaf.LeafOpenWay == LeafOpenWay.OutwardLeftUp ||
          glassLeaf.LeafOpenWay == LeafOpenWay.InwardLeft ||
          glassLeaf.LeafOpenWay == LeafOpenWay.InwardLeftDown)
        {
          fake.transform.localPosition = glassLeaf._frame.P1M3 + scaleJustNum * (glassLeaf._frame.P2M3 - glassLeaf._frame.P1M3).y * Vector3.up;
          fake.transform.localRotation = Quaternion.identity;
          fake.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else if (glassLeaf.LeafOpenWay == LeafOpenWay.OutwardRight ||
          glassLeaf.LeafOpenWay == LeafOpenWay.OutwardRightUp ||
          glassLeaf.LeafOpenWay == LeafOpenWay.InwardRight ||
          glassLeaf.LeafOpenWay == LeafOpenWay.InwardRightDown)
        {
          // P2M3.x is added as an absolute x, not as a width. With P1M3 (0,0,0) and P2M3 (1,2,0),
          // this gives (1,1.5,0).
          fake.transform.localPosition = glassLeaf._frame.P1M3 + glassLeaf._frame.P2M3.x * Vector3.right + scaleJustNum * (glassLeaf._frame.P2M3 - glassLeaf._frame.P1M3).y * Vector3.up;
          fake.transform.localRotation = Quaternion.identity;
          fake.transform.localScale = Vector3.one;
        }
        else if (glassLeaf.LeafOpenWay == LeafOpenWay.OutwardUp)
        {
          // For OutwardUp the first hinge lies 75% of the way along the top bar, from its P1M3
          // towards its P2M3.
          fake.transform.localPosition = glassLeaf._frame.topBar.P1M3 + scaleJustNum * (glassLeaf._frame.topBar.P2M3 - glassLeaf._frame.topBar.P1M3);
          fake.transform.localRotation = Quaternion.Euler(0, 0, 90);
          fake.transform.localScale = Vector3.one;
        }
        else if (glassLeaf.LeafOpenWay == LeafOpenWay.InwardDown)
        {
          // For InwardDown the first hinge lies 75% of the way along the bottom bar, turned 90°
          // and mirrored in x.
          fake.transform.localPosition = glassLeaf._frame.bottomBar.P1M3 + scaleJustNum * (glassLeaf._frame.bottomBar.P2M3 - glassLeaf._frame.bottomBar.P1M3);
          fake.transform.localRotation = Quaternion.Euler(0, 0, 90);
          fake.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
      }

      //设置铰链位置
      if (glassLeaf.Hinger1 == null)
      {
        // The second hinge uses 25%. With P1M3 (0,0,0) and P2M3 (1,2,0), it goes to (0,0.5,0) for
        // left openings and (1,0.5,0) for right openings.
        float scaleJustNum = 0.25f;
        GameObject fake = Instantiate(_hingerPrefab) as GameObject;
        fake.name = "HingerCenter-" + GetGuidHashCode();

        //防止嵌套太深，需要获取第一个mesh的
        var childMeshFilters = fake.GetComponentInChildren<MeshFilter>();
        childMeshFilters.mesh = glassLeaf.GetHingerMesh();
        childMeshFilters.gameObject.name = "HingerPic-" + GetGuidHashCode();
        glassLeaf.Hinger1 = fake;
        fake.transform.SetParent(LeafFrameObject.transform);
        if (glassLeaf.LeafOpenWay == LeafOpenWay.OutwardLeft ||
          glassLeaf.LeafOpenWay == LeafOpenWay.OutwardLeftUp ||
          glassLeaf.LeafOpenWay == LeafOpenWay.InwardLeft ||
          glassLeaf.LeafOpenWay == LeafOpenWay.InwardLeftDown)
        {
          fake.transform.localPosition = glassLeaf._frame.P1M3 + scaleJustNum * (glassLeaf._frame.P2M3 - glassLeaf._frame.P1M3).y * Vector3.up;
          fake.transform.localRotation = Quaternion.identity;
          fake.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else if (glassLeaf.LeafOpenWay == LeafOpenWay.OutwardRight ||
          glassLeaf.LeafOpenWay == LeafOpenWay.OutwardRightUp ||
          glassLeaf.LeafOpenWay == LeafOpenWay.InwardRight ||
          glassLeaf.LeafOpenWay == LeafOpenWay.InwardRightDown)
        {

          fake.transform.localPosition = glassLeaf._frame.P1M3 + glassLeaf._frame.P2M3.x * Vector3.right + scaleJustNum * (glassLeaf._frame.P2M3 - glassLeaf._frame.P1M3).y * Vector3.up;
          fake.transform.localRotation = Quaternion.identity;
          fake.transform.localScale = Vector3.one;
        }
        else if (glassLeaf.LeafOpenWay == LeafOpenWay.OutwardUp)
        {
          // For OutwardUp the hinge sits a quarter of the width in, at P2M3's height. With P1M3
          // (0,0,0) and P2M3 (1,2,0), that is (0.25,2,0).
          fake.transform.localPosition = glassLeaf._frame.P1M3 + scaleJustNum * (glassLeaf._frame.P2M3 - glassLeaf._frame.P1M3).x * Vector3.right + glassLeaf._frame.P2M3.y * Vector3.up;
          fake.transform.localRotation = Quaternion.Euler(0, 0, 90);
          fake.transform.localScale = Vector3.one;
        }
        else if (glassLeaf.LeafOpenWay == LeafOpenWay.InwardDown)
        {
          // For InwardDown it is a quarter of the width along x with no y offset: (0.25,0,0) for
          // the same frame.
          fake.transform.localPosition = glassLeaf._frame.P1M3 + scaleJustNum * (glassLeaf._frame.P2M3 - glassLeaf._frame.P1M3).x * Vector3.right + 0 * Vector3.up;
          fake.transform.localRotation = Quaternion.Euler(0, 0, 90);
          fake.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
      }

      //设置压线
      if (glassLeaf.LinePress != null)
      {
        Debug.Log("Glass LinePress is not null");
        // The press line prefab is loaded from the Resources path Prefab/LinePress rather than
        // from a serialized field.
        var linePressPrefab = Resources.Load("Prefab/LinePress", typeof(GameObject));
        GameObject linePress = Instantiate(linePressPrefab) as GameObject;
        linePress.name = "LinePress-" + GetGuidHashCode();

        //进行组装
        var mfLiner = linePress.GetComponent<MeshFilter>();

        Mesh myMeshLiner = new Mesh();
        myMeshLiner.vertices = glassLeaf.LinePress.Vertices;
        myMeshLiner.triangles = glassLeaf.LinePress.Triangles;
        myMeshLiner.uv = glassLeaf.LinePress.UVS;
        myMeshLiner.normals = glassLeaf.LinePress.Normals;
        mfLiner.mesh = myMeshLiner; //重设定mesh
        // It is parented to the glass leaf itself, not to the leaf frame, and shifted slightly
        // along local negative z so that it does not share the glass plane.
        linePress.transform.SetParent(glassLeaf.AttachObject.transform);
        linePress.transform.localPosition = new Vector3(0f, 0f, -0.001f);
        glassLeaf.LinePress.AttachObject = linePress;

        //横竖线压线顶点
        if (glassLeaf.LinePress.LinePressPtList != null)
        {
          // World points for the press lines are handed over only when the model has a point list
          // and the prefab carries a PressLineSelfManager.
          var presselfScript = linePress.GetComponent<PressLineSelfManager>();
          if (presselfScript != null)
            presselfScript.VerticesWorld = glassLeaf.LinePress.LinePressPtList.ToArray();
        }
      }


      //获取SelfManager的脚本
      var SelfManager = glassLeafObject.GetComponent<SelfManager>();
      //将世界坐标的点传过去
      SelfManager.Vertices4World = glassLeaf._vertices4World;
      //将本地坐标的点  传过去
      SelfManager.Vertices4 = glassLeaf.Vertices4;
      //将点的个数传过去
      SelfManager.ptNumber = glassLeaf.Vertices4World.Length;
      // The leaf's SelfManager gets the same array objects the model holds, so later writes to
      // _vertices4World show through it; ptNumber is read from the Vertices4World property.
      SelfManager.OwnGameObject = glassLeafObject;

      //设置开启方向
      for (int i = 0; i < glassLeafObject.transform.childCount; i++)
      {
        // Only direct children named exactly OpenWay are matched; deeper descendants are not
        // searched.
        if (glassLeafObject.transform.GetChild(i).gameObject.name == "OpenWay")
        {
          GameObject OpenWayframeObject = glassLeafObject.transform.GetChild(i).gameObject;
          // The opening-direction marker keeps its local x and y and takes its z from GetZValue,
          // keyed by the child's name.
          OpenWayframeObject.transform.localPosition = new Vector3(OpenWayframeObject.transform.localPosition.x, OpenWayframeObject.transform.localPosition.y, VirtualCCHelper.GetZValue(OpenWayframeObject.name));
          var openWayMf = OpenWayframeObject.GetComponent<MeshFilter>();
          // This mesh gets only vertices and triangles, with no UVs or normals.
          Mesh openWayMesh = new Mesh();
          openWayMesh.vertices = glassLeaf.OpenWayFrameVertices;
          openWayMesh.triangles = glassLeaf.OpenWayTriangles;
          openWayMf.mesh = openWayMesh; //重设定mesh
          var OpenWaySelfManager = OpenWayframeObject.GetComponent<SelfManager>();
          OpenWaySelfManager.Vertices4World = glassLeaf.OpenWayVertices4World;
          OpenWaySelfManager.Vertices4 = glassLeaf.OpenWayVertices4;
          OpenWaySelfManager.ptNumber = glassLeaf.OpenWayPtLength;
          // FullLine is 0 for every open way declared before OutwardDown in the enum and 1 from
          // OutwardDown onwards, so it depends on the enum's declaration order.
          OpenWaySelfManager.FullLine = glassLeaf.LeafOpenWay < LeafOpenWay.OutwardDown ? 0 : 1;
        }
      }

      // The rotation is applied after all children are attached, so the lock, hinges, bars and
      // press line turn with the leaf.
      VirtualCCHelper.SetLeafRotation(glassLeafObject, glassLeaf.LeafOpenWay, glassLeaf.Angle);

      // The new node is added to DrawTree before linking, so relation lists can point to a node
      // that is already registered.
      var frameTree = new BoTree<int>();
      frameTree.Data = _id;
      VirtualCCHelper.DrawTree.AddNode(frameTree);

      // For each related element, the node whose Data equals that element's id becomes the owner;
      // ids below 0 are skipped.
      rettmpct.releationlist.ForEach(x =>
      {
        var ownerID = VirtualCCHelper.GetIDByCCGameObject(x.OwnElement.AttachObject);
        if (ownerID >= 0)
        {
          var owner =
              VirtualCCHelper.DrawTree.Nodes.Where((item) => item.Data == ownerID)
                  .FirstOrDefault();
          // The node is added only if the owner has no relation with this id yet, so repeated
          // relations don't create duplicate links.
          if (owner.ReleationData.Any(item => item.Data == _id) == false)
          {
            owner.ReleationData.Add(frameTree);
          }
        }
      });

      // The new id, its root object and its model are passed on once the hierarchy and tree links
      // are complete.
      UpdateStactReleation(_id, glassLeafObject, glassLeaf);
    }

  }

  /// <summary>
  /// 添加纱窗
  /// </summary>
  private void AddFlyScreen(FlyScreenParameter parameter, int _id)
  {
    // Owner resolution works the same way as for glass leaves.
    if (parameter.OwnFrame == null && VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
    {
      Frame frame = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
      if (frame != null) parameter.OwnFrame = frame;
    }

    if (parameter.OwnFrame.AttachObject == null && VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
    {
      Frame frame = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
      if (frame != null) parameter.OwnFrame = frame;
    }

    //动态创建的gameobject
    GameObject fakeTile = null;

    var ownFrame = parameter.OwnFrame;

    FlyScreen flyScreen = null;

    // The frame builds the fly screen at WorldPos; nothing is created unless ccBase is a
    // FlyScreen.
    var rettmpct = ownFrame.AddFlyScreen(parameter.WorldPos);
    if (rettmpct != null)
    {
      flyScreen = rettmpct.ccBase as FlyScreen;
    }

    if (flyScreen != null)
    {
      flyScreen.OwnID = parameter.OwnID;
      //设置该窗框的位置,把该纱窗放在该框下
      fakeTile = Instantiate(_flyScreenPrefab) as GameObject;
      // Unlike the glass leaf, the screen is instantiated without a parent and attached to the
      // frame only after it is positioned.
      fakeTile.name = "FlyScreen-" + GetGuidHashCode();
      //加载模型
      var fakeTilemf = fakeTile.GetComponent<MeshFilter>();

      //模型由点、 三角形、 材质和贴图坐标组成 MESH
      var mesh = new Mesh();
      mesh.vertices = flyScreen.Vertices; //由顶点组成的一个V3数组 重要因素
      mesh.triangles = flyScreen.Triangles; //Int的数组，每个数值是点在顶点
      mesh.uv = flyScreen.UVS;
      mesh.normals = flyScreen.Normals;
      fakeTilemf.mesh = mesh;

      // The collider is added only when the prefab has none, after the mesh is assigned.
      var fakeTilemc = fakeTile.GetComponent<MeshCollider>();
      if (fakeTilemc == null)
      {
        fakeTile.AddComponent<MeshCollider>(); //添加粰撞盒
      }

      //获取全局位置的坐标
      for (int i = 0; i < flyScreen.Vertices.Length; i++)
      {
        // Local vertices are copied unchanged into _vertices4World, which must be at least as long
        // as Vertices.
        flyScreen._vertices4World[i] = flyScreen.Vertices[i];
      }

      // The screen has no parent yet, so PosOffset3M becomes its world position, and SetParent
      // below keeps that world position.
      fakeTile.transform.localPosition = flyScreen.PosOffset3M;

      //获取SelfManager的脚本
      var glassSelfManager = fakeTile.GetComponent<SelfManager>();
      //将世界坐标的点传过去
      glassSelfManager.Vertices4World = flyScreen._vertices4World;
      //将本地坐标的点  传过去
      glassSelfManager.Vertices4 = flyScreen.Vertices4;
      //将点的个数传过去
      glassSelfManager.ptNumber = flyScreen.Vertices4World.Length;
      // Here OwnGameObject is the screen object itself.
      glassSelfManager.OwnGameObject = fakeTile;

      // The frame's AttachObject must be set by now, because the screen is parented to it.
      fakeTile.transform.SetParent(ownFrame.AttachObject.transform);
      flyScreen.AttachObject = fakeTile;

      // The tree node and its owner links are built the same way as for a glass leaf.
      var frameTree = new BoTree<int>();
      frameTree.Data = _id;
      VirtualCCHelper.DrawTree.AddNode(frameTree);

      rettmpct.releationlist.ForEach(x =>
      {
        var ownerID = VirtualCCHelper.GetIDByCCGameObject(x.OwnElement.AttachObject);
        if (ownerID >= 0)
        {
          var owner =
          VirtualCCHelper.DrawTree.Nodes.Where((item) => item.Data == ownerID)
              .FirstOrDefault();
          if (owner.ReleationData.Any(item => item.Data == _id) == false)
          {
            owner.ReleationData.Add(frameTree);
          }
        }
      });


      // The new id, the screen object and its model are passed on once the screen is attached and
      // linked.
      UpdateStactReleation(_id, fakeTile, flyScreen);
    }
  }

  /// <summary>
  /// 添加防盗网窗框
  /// </summary>
  private void AddSecurityFrame(SecurityParameter parameter, int _id)
  {
    //根据ID进行是否在框中添加
    if (parameter.OwnFrame == null && VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
    {
      // The owner frame is resolved by OwnID in the same two steps as for leaves and screens.
      Frame frame = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
      if (frame != null) parameter.OwnFrame = frame;
    }

    if (parameter.OwnFrame.AttachObject == null && VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
    {
      Frame frame = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
      if (frame != null) parameter.OwnFrame = frame;
    }
    //根节点
    GameObject SecurityRoot = null;

    var ownFrame = parameter.OwnFrame;

    SecurityFrame securityFrame = null;

    // The whole parameter is passed to the frame, which builds the security frame model from it.
    var rettmpct = ownFrame.AddSecurityFrame(parameter);
    if (rettmpct != null)
    {
      securityFrame = rettmpct.ccBase as SecurityFrame;
    }

    if (securityFrame != null)
    {
      //加载防盗网的数据
      securityFrame.OwnID = parameter.OwnID;
      //创建防盗网根节点
      SecurityRoot = new GameObject("SecurityRoot-" + GetGuidHashCode());
      //设置防盗网自身
      securityFrame.AttachObject = SecurityRoot;
      //设置防盗网窗框
      GameObject frameObject = new GameObject();
      // The frame object is created at the origin under an unplaced root, so bars attached to it
      // keep their PosOffset3M as offsets from it.
      frameObject.transform.SetParent(SecurityRoot.transform); //将当前框添加到该窗框的下面
      frameObject.name = "LeafFrame";
      // The model's inner frame is tied to this empty object; its bars are attached below.
      securityFrame._frame.AttachObject = frameObject;

      //位置进行建库时，Frame扇本身是0
      if (securityFrame._frame.FrameBarList != null)
      {
        // Each bar of the inner frame becomes a bar prefab instance with its own mesh and
        // collider, parented under the frame object.
        securityFrame._frame.FrameBarList.ForEach(x =>
        {
          GameObject fakeTile = Instantiate(_barPrefab) as GameObject;
          fakeTile.name = x._barPosition.ToString() + "-" + GetGuidHashCode();
          var fakeTilemf = fakeTile.GetComponent<MeshFilter>();
          var mesh = new Mesh();
          mesh.vertices = x.Vertices;
          mesh.triangles = x.Triangles;
          mesh.uv = x.UVS;
          mesh.normals = x.Normals;
          fakeTilemf.mesh = mesh;

          var fakeTilemc = fakeTile.GetComponent<MeshCollider>();
          if (fakeTilemc == null)
          {
            fakeTile.AddComponent<MeshCollider>();
          }

          //获取全局位置的坐标
          for (int i = 0; i < x.Vertices.Length; i++)
          {
            x._vertices4World[i] = x.Vertices[i];
          }

          // This is set while the bar has no parent, so SetParent below turns it into an offset
          // from the frame object at the origin.
          fakeTile.transform.localPosition = x.PosOffset3M;

          var SelfM = fakeTile.GetComponent<SelfManager>();
          SelfM.typeName = x._barPosition.ToString();
          SelfM.Vertices4World = x._vertices4World;
          SelfM.Vertices4 = x.Vertices4;
          SelfM.ptNumber = x.Vertices4World.Length;
          // Every bar's SelfManager points to SecurityRoot, so each piece refers back to the whole
          // security frame.
          SelfM.OwnGameObject = SecurityRoot;


          fakeTile.transform.SetParent(frameObject.transform);

          x.AttachObject = fakeTile;
        });
      }


      //添加Security根节点的位置
      SecurityRoot.transform.localPosition = securityFrame.PosOffset3M;
      //添加窗框的位置
      frameObject.transform.position = securityFrame.P1M3;
      //附加到frame上
      SecurityRoot.transform.SetParent(ownFrame.AttachObject.transform);

      //添加防盗网
      GameObject securityBarObject = new GameObject("SecurityBarList");
      // The three steps above run in order: the root is moved to PosOffset3M, the frame object is
      // then set to world P1M3, and the root is finally parented keeping its world pose. This
      // holder is created afterwards at the world origin and keeps that world position when
      // parented.
      securityBarObject.transform.SetParent(SecurityRoot.transform);
      // SecurityBarList is iterated without a null check, unlike FrameBarList. Each security bar
      // gets its own mesh, collider and SelfManager.
      securityFrame.SecurityBarList.ForEach(SecBar =>
      {
        GameObject fakeTile = Instantiate(_barPrefab) as GameObject;
        fakeTile.name = "SecBar-" + GetGuidHashCode();
        var fakeTilemf = fakeTile.GetComponent<MeshFilter>();
        var mesh = new Mesh();
        mesh.vertices = SecBar.Vertices;
        mesh.triangles = SecBar.Triangles;
        mesh.uv = SecBar.UVS;
        mesh.normals = SecBar.Normals;
        fakeTilemf.mesh = mesh;
        var fakeTilemc = fakeTile.GetComponent<MeshCollider>();
        if (fakeTilemc == null)
        {
          fakeTile.AddComponent<MeshCollider>();
        }

        //获取全局位置的坐标
        for (int i = 0; i < SecBar.Vertices.Length; i++)
        {
          SecBar._vertices4World[i] = SecBar.Vertices[i];
        }

        // The bar has no parent yet, so PosOffset3M is its world position, and SetParent to the
        // holder below keeps it.
        fakeTile.transform.localPosition = SecBar.PosOffset3M;
        var securitySelfManager = fakeTile.GetComponent<SelfManager>();
        securitySelfManager.Vertices4World = SecBar._vertices4World;
        securitySelfManager.Vertices4 = SecBar.Vertices4;
        securitySelfManager.ptNumber = SecBar.Vertices4World.Length;
        // These bars also refer back to SecurityRoot rather than to themselves.
        securitySelfManager.OwnGameObject = SecurityRoot;
        fakeTile.transform.SetParent(securityBarObject.transform);
        SecBar.AttachObject = fakeTile;
      });
      // The model keeps a reference to the holder object of its security bars.
      securityFrame.SecurityListGameObject = securityBarObject;

      // The node is registered in DrawTree and linked to each related element's node, skipping
      // owners that already hold this id.
      var frameTree = new BoTree<int>();
      frameTree.Data = _id;
      VirtualCCHelper.DrawTree.AddNode(frameTree);

      rettmpct.releationlist.ForEach(x =>
      {
        var ownerID = VirtualCCHelper.GetIDByCCGameObject(x.OwnElement.AttachObject);
        if (ownerID >= 0)
        {
          var owner =
          VirtualCCHelper.DrawTree.Nodes.Where((item) => item.Data == ownerID)
              .FirstOrDefault();
          if(owner.ReleationData.Any(item => item.Data == _id) == false)
          {
            owner.ReleationData.Add(frameTree);
          }
        }
      });


      // The root object and its model are passed on once both bar groups exist and the tree links
      // are in place.
      UpdateStactReleation(_id, SecurityRoot, securityFrame);
    }
  }
  #endregion
}
