/*
 * Builds the Unity scene objects for a screen sash or a glass sash placed on an owning frame, then
 * registers the new sash in the draw tree. Each method first asks the frame model to create the
 * sash at the given world position. For every sash leaf it then instantiates a leaf mesh, an empty
 * holder for the leaf's frame bars, and a direction arrow textured by the opening way. Only the
 * screen version also builds a line-press mesh. Afterwards the group is parented under the frame's
 * object, a DrawTree node is added and linked to related elements, and UpdateStactReleation runs
 * last.
 */
#region

using System;
using System.Linq;
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using UnityEngine;
using Debug = UnityEngine.Debug;

#endregion

internal partial class DesignCanvas : MonoBehaviour
{
	/// <summary>
	/// Creates one screen sash group in the scene for the frame identified by parameter.OwnID,
	/// using _id as the DrawTree key for the new sash.
	/// </summary>
	private void AddScreenSashs(SashParameter parameter, int _id)
	{
		// When no frame object was passed in, it is looked up in ReleationMap by OwnID. It is
		// replaced only when the map entry exists and is a Frame.
		if (parameter.OwnFrame == null)
		{
			if (VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
			{
				var frame = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
				if (frame != null) parameter.OwnFrame = frame;
			}
		}
		// If the held frame has no scene object yet, the Frame stored in ReleationMap is fetched
		// again and takes its place, again only when that entry is a Frame.
		if (parameter.OwnFrame.AttachObject == null)
		{
			if (VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
			{
				var frame = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
				if (frame != null) parameter.OwnFrame = frame;
			}
		}
		GameObject ScreenSashObject = null;

		var owner = parameter.OwnFrame;
		ScreenSash wideSash = null;
		// The model creates the sash at WorldPos and returns a holder with ccBase and
		// releationlist. If the holder is null or ccBase is not a ScreenSash, nothing is
		// instantiated or registered.
		var wideSashStuct = owner.AddScreenSash(parameter.WorldPos);
		if (wideSashStuct != null) wideSash = wideSashStuct.ccBase as ScreenSash;

		if (wideSash != null)
		{
			wideSash.OwnID = parameter.OwnID;
			// The group object is the parent of every leaf. SelfManager components on leaves and
			// bars keep it as OwnGameObject.
			ScreenSashObject = Instantiate(_SashGroupPrefab) as GameObject;
			ScreenSashObject.transform.localPosition = Vector3.zero;
			ScreenSashObject.name = "ScreenSashs-" + GetGuidHashCode();
			wideSash.AttachObject = ScreenSashObject;

			// Each entry of _sashElementList yields exactly one leaf object built from its
			// _sashLeaf.
			for (var i = 0; i < wideSash._sashElementList.Count; i++)
			{
				var _sashLeaf = (SashLeaf) wideSash._sashElementList[i]._sashLeaf;

				var obj = Instantiate(_ScreenSashLeafPrefab) as GameObject;
				obj.transform.SetParent(ScreenSashObject.transform);
				var mf = obj.GetComponent<MeshFilter>();
				var mesh = new Mesh();
				// The mesh takes the leaf's arrays as they are. A MeshCollider is added only when
				// the prefab does not already carry one.
				mesh.vertices = _sashLeaf.Vertices;
				mesh.triangles = _sashLeaf.Triangles;
				mesh.uv = _sashLeaf.UVS;
				mesh.normals = _sashLeaf.Normals;
				mf.mesh = mesh;
				var col = obj.GetComponent<MeshCollider>();
				if (col == null) obj.AddComponent<MeshCollider>();

				// Copies Vertices into _vertices4World index by index, so _vertices4World must be
				// at least Vertices.Length long. For example, 4 vertices fill indices 0 to 3.
				for (var j = 0; j < _sashLeaf.Vertices.Length; j++)
					_sashLeaf._vertices4World[j] = _sashLeaf.Vertices[j];

				// The empty holder under the leaf becomes the leaf frame's AttachObject, and every
				// frame bar is parented to it below.
				var frameObject = new GameObject();
				frameObject.transform.SetParent(obj.transform);
				frameObject.name = "LeafFrame";
				_sashLeaf._frame.AttachObject = frameObject;

				if (_sashLeaf._frame.FrameBarList != null)
					_sashLeaf._frame.FrameBarList.ForEach(x =>
					{
						var o = Instantiate(_barPrefab) as GameObject;
						o.name = x._barPosition + "-" + GetGuidHashCode();
						var mf2 = o.GetComponent<MeshFilter>();
						var mesh2 = new Mesh();
						mesh2.vertices = x.Vertices;
						mesh2.triangles = x.Triangles;
						mesh2.uv = x.UVS;
						mesh2.normals = x.Normals;
						mf2.mesh = mesh2;
						var col2 = o.GetComponent<MeshCollider>();
						if (col2 == null) o.AddComponent<MeshCollider>();

						for (var k = 0; k < x.Vertices.Length; k++)
							x._vertices4World[k] = x.Vertices[k];

						// The bar has no parent yet, so this sets its world position to
						// PosOffset3M. SetParent at the end keeps that world position by default.
						o.transform.localPosition = x.PosOffset3M;
						var selfData = o.GetComponent<SelfManager>();
						selfData.typeName = x._barPosition.ToString();
						// SelfManager gets the same _vertices4World array reference the bar model
						// holds, and ptNumber equals its length.
						selfData.Vertices4World = x._vertices4World;
						selfData.Vertices4 = x.Vertices4;
						selfData.ptNumber = x.Vertices4World.Length;
						selfData.OwnGameObject = ScreenSashObject;
						o.transform.SetParent(frameObject.transform);

						x.AttachObject = o;
					});

				// The leaf is already parented to the group, so its offset is local to the group.
				// The bar holder, by contrast, is placed in world space at P1M3.
				obj.transform.localPosition = _sashLeaf.PosOffset3M;
				frameObject.transform.position = _sashLeaf.P1M3;

				_sashLeaf.AttachObject = obj;

				// The line-press prefab is loaded from Resources on every leaf that has a
				// LinePress. It is set 0.001 units toward negative local z relative to the leaf.
				if (_sashLeaf.LinePress != null)
				{
					Debug.Log("Glass LinePress is not null");
					UnityEngine.Object tempPrefab = Resources.Load("Prefab/LinePress", typeof(GameObject));
					var linepressObj = Instantiate(tempPrefab) as GameObject;
					linepressObj.name = "LinePress-" + GetGuidHashCode();
					var mf3 = linepressObj.GetComponent<MeshFilter>();
					var mesh3 = new Mesh();
					mesh3.vertices = _sashLeaf.LinePress.Vertices;
					mesh3.triangles = _sashLeaf.LinePress.Triangles;
					mesh3.uv = _sashLeaf.LinePress.UVS;
					mesh3.normals = _sashLeaf.LinePress.Normals;
					mf3.mesh = mesh3;

					linepressObj.transform.SetParent(_sashLeaf.AttachObject.transform);
					linepressObj.transform.localPosition = new Vector3(0, 0, -1 * 0.001f);


					_sashLeaf.LinePress.AttachObject = linepressObj;

					if (_sashLeaf.LinePress.LinePressPtList != null)
					{
						var pressLineSenf = linepressObj.GetComponent<PressLineSelfManager>();
						if (pressLineSenf != null)
						{
							// ToArray gives the PressLineSelfManager its own array of the
							// line-press points. The copy happens only when both the list and the
							// component exist.
							pressLineSenf.VerticesWorld = _sashLeaf.LinePress.LinePressPtList.ToArray();
						}
					}
				}

				// The leaf's own SelfManager is filled the same way as each bar's, but without a
				// typeName.
				var selfData2 = obj.GetComponent<SelfManager>();
				selfData2.Vertices4World = _sashLeaf._vertices4World;
				selfData2.Vertices4 = _sashLeaf.Vertices4;
				selfData2.ptNumber = _sashLeaf.Vertices4World.Length;
				selfData2.OwnGameObject = ScreenSashObject;

				//开启方向箭头
				if (obj.transform.childCount > 0)
				{
					// The leaf prefab's first child is treated as the arrow. Its position is set
					// in world coordinates, not relative to the leaf.
					var arrowObj = obj.transform.GetChild(0).gameObject;
					arrowObj.name = "Arrow-" + GetGuidHashCode();
					arrowObj.transform.position = new Vector3(0, 0, -1 * 0.001f);
					var arrowMeashFilter = arrowObj.GetComponent<MeshFilter>();
					arrowMeashFilter.mesh = _sashLeaf.GetArrowMesh();
					var mat = arrowObj.GetComponent<MeshRenderer>().material;
					Texture2D t = null;
					// The arrow texture follows LeafOpenWay. Any other opening way leaves t null,
					// and the material keeps its current texture.
					if (_sashLeaf.LeafOpenWay == LeafOpenWay.LeftPush) t = Resources.Load("Textures/Arrow/left") as Texture2D;
					else if (_sashLeaf.LeafOpenWay == LeafOpenWay.RigthPush) t = Resources.Load("Textures/Arrow/right") as Texture2D;
					else if (_sashLeaf.LeafOpenWay == LeafOpenWay.LeftRigthPush) t = Resources.Load ("Textures/Arrow/leftright") as Texture2D;
					else if (_sashLeaf.LeafOpenWay == LeafOpenWay.UpPush) t = Resources.Load("Textures/Arrow/up") as Texture2D;
					else if (_sashLeaf.LeafOpenWay == LeafOpenWay.DownPush) t = Resources.Load("Textures/Arrow/down") as Texture2D;
					else if (_sashLeaf.LeafOpenWay == LeafOpenWay.UpDownPush) t = Resources.Load ("Textures/Arrow/updown") as Texture2D;
					if (t != null) mat.SetTexture("_MainTex", t);
				}

				// PathWay is added to the leaf's local z last, which shifts the leaf along with
				// its frame bars, line press and arrow.
				obj.transform.localPosition += new Vector3(0, 0, _sashLeaf.PathWay);
			}

			// The finished group is parented under the frame's object, keeping its world position.
			ScreenSashObject.transform.SetParent(owner.AttachObject.transform);
			var wideSashTree = new BoTree<int>();
			wideSashTree.Data = _id;
			VirtualCCHelper.DrawTree.AddNode(wideSashTree);

			// For each related element with a known id (0 or more), the first DrawTree node with
			// that id gets the new node appended. This is skipped if the node already lists _id.
			// For example, with target id 3 and _id 7, node 3 gains node 7 only once.
			wideSashStuct.releationlist.ForEach(x =>
			{
				var targetID = VirtualCCHelper.GetIDByCCGameObject(x.OwnElement.AttachObject);
				if (targetID >= 0)
				{
					var target = VirtualCCHelper.DrawTree.Nodes
						.Where(item => item.Data == targetID)
						.FirstOrDefault();
					if (target.ReleationData.Any(item => item.Data == _id) == false) target.ReleationData.Add(wideSashTree);
				}
			});

			// Runs only after the group is parented and the tree links exist.
			UpdateStactReleation(_id, ScreenSashObject, wideSash);
		}
	}

	/// <summary>
	/// Same flow as AddScreenSashs for a GlassSash. The leaf's AttachObject is set right after
	/// instantiation, the leaf and bar holder get suffixed names, the arrow object is stored on the
	/// leaf, and no line press is built.
	/// </summary>
	private void AddGlassSashs(SashParameter parameter, int _id)
	{
		if (parameter.OwnFrame == null)
		{
			if (VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
			{
				var frame = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
				if (frame != null) parameter.OwnFrame = frame;
			}
		}
		if (parameter.OwnFrame.AttachObject == null)
		{
			if (VirtualCCHelper.ReleationMap.ContainsKey(parameter.OwnID))
			{
				var frame = VirtualCCHelper.ReleationMap[parameter.OwnID] as Frame;
				if (frame != null) parameter.OwnFrame = frame;
			}
		}
		GameObject GlassSashObject = null;

		var owner = parameter.OwnFrame;
		GlassSash wideSash = null;
		// If AddGlassSash returns null or a non-GlassSash, the method ends without creating any
		// scene object.
		var wideSashStuct = owner.AddGlassSash(parameter.WorldPos);
		if (wideSashStuct != null) wideSash = wideSashStuct.ccBase as GlassSash;

		if (wideSash != null)
		{
			wideSash.OwnID = parameter.OwnID;
			GlassSashObject = Instantiate(_SashGroupPrefab) as GameObject;
			GlassSashObject.transform.localPosition = Vector3.zero;
			GlassSashObject.name = "GlassSashs-" + GetGuidHashCode();
			wideSash.AttachObject = GlassSashObject;

			for (var i = 0; i < wideSash._sashElementList.Count; i++)
			{
				var _sashLeaf = (SashLeaf) wideSash._sashElementList[i]._sashLeaf;

				// Uses the glass leaf prefab, whose first child is expected to be the arrow.
				var obj = Instantiate(_GlassSashLeafPrefab) as GameObject;
				obj.transform.SetParent(GlassSashObject.transform);
				obj.name = "GlassSash-" + GetGuidHashCode();
				_sashLeaf.AttachObject = obj;

				var mf = obj.GetComponent<MeshFilter>();
				var mesh = new Mesh();
				mesh.vertices = _sashLeaf.Vertices;
				mesh.triangles = _sashLeaf.Triangles;
				mesh.uv = _sashLeaf.UVS;
				mesh.normals = _sashLeaf.Normals;
				mf.mesh = mesh;
				var col = obj.GetComponent<MeshCollider>();
				if (col == null) obj.AddComponent<MeshCollider>();

				for (var j = 0; j < _sashLeaf.Vertices.Length; j++)
					_sashLeaf._vertices4World[j] = _sashLeaf.Vertices[j];

				var frameObject = new GameObject();
				frameObject.transform.SetParent(obj.transform);
				frameObject.name = "LeafFrame-" + GetGuidHashCode();
				_sashLeaf._frame.AttachObject = frameObject;

				if (_sashLeaf._frame.FrameBarList != null)
					_sashLeaf._frame.FrameBarList.ForEach(x =>
					{
						var o = Instantiate(_barPrefab) as GameObject;
						o.name = x._barPosition + "-" + GetGuidHashCode();
						var mf2 = o.GetComponent<MeshFilter>();
						var mesh2 = new Mesh();
						mesh2.vertices = x.Vertices;
						mesh2.triangles = x.Triangles;
						mesh2.uv = x.UVS;
						mesh2.normals = x.Normals;
						mf2.mesh = mesh2;
						var col2 = o.GetComponent<MeshCollider>();
						if (col2 == null) o.AddComponent<MeshCollider>();

						for (var k = 0; k < x.Vertices.Length; k++)
							x._vertices4World[k] = x.Vertices[k];

						// As with screen sashes, this is a world position until the parent is set
						// at the end of the lambda.
						o.transform.localPosition = x.PosOffset3M;
						var selfData = o.GetComponent<SelfManager>();
						selfData.typeName = x._barPosition.ToString();
						selfData.Vertices4World = x._vertices4World;
						selfData.Vertices4 = x.Vertices4;
						selfData.ptNumber = x.Vertices4World.Length;
						selfData.OwnGameObject = GlassSashObject;
						o.transform.SetParent(frameObject.transform);

						x.AttachObject = o;
					});

				obj.transform.localPosition = _sashLeaf.PosOffset3M;
				frameObject.transform.position = _sashLeaf.P1M3;

				var selfData2 = obj.GetComponent<SelfManager>();
				selfData2.Vertices4World = _sashLeaf._vertices4World;
				selfData2.Vertices4 = _sashLeaf.Vertices4;
				selfData2.ptNumber = _sashLeaf.Vertices4World.Length;
				selfData2.OwnGameObject = GlassSashObject;



				//开启方向箭头
				if (obj.transform.childCount > 0)
				{
					var arrowObj = obj.transform.GetChild(0).gameObject;
					arrowObj.name = "Arrow-" + GetGuidHashCode();
					// Unlike the screen version, the arrow object is kept on the leaf as
					// AttachArrow.
					_sashLeaf.AttachArrow = arrowObj;
					arrowObj.transform.position = new Vector3(0, 0, -1 * 0.001f);
					var arrowMeashFilter = arrowObj.GetComponent<MeshFilter>();
					arrowMeashFilter.mesh = _sashLeaf.GetArrowMesh();
					var mat = arrowObj.GetComponent<MeshRenderer>().material;
					Texture2D t = null;
					if (_sashLeaf.LeafOpenWay == LeafOpenWay.LeftPush) t = Resources.Load("Textures/Arrow/left") as Texture2D;
					else if (_sashLeaf.LeafOpenWay == LeafOpenWay.RigthPush) t = Resources.Load("Textures/Arrow/right") as Texture2D;
					else if (_sashLeaf.LeafOpenWay == LeafOpenWay.LeftRigthPush) t = Resources.Load("Textures/Arrow/leftright") as Texture2D;
					else if (_sashLeaf.LeafOpenWay == LeafOpenWay.UpPush) t = Resources.Load("Textures/Arrow/up") as Texture2D;
					else if (_sashLeaf.LeafOpenWay == LeafOpenWay.DownPush) t = Resources.Load("Textures/Arrow/down") as Texture2D;
					else if (_sashLeaf.LeafOpenWay == LeafOpenWay.UpDownPush) t = Resources.Load("Textures/Arrow/updown") as Texture2D;
					if (t != null) mat.SetTexture("_MainTex", t);
				}

				// The depth offset from PathWay is applied after all child objects are placed.
				obj.transform.localPosition += new Vector3(0, 0, _sashLeaf.PathWay);
			}

			GlassSashObject.transform.SetParent(owner.AttachObject.transform);
			var wideSashTree = new BoTree<int>();
			wideSashTree.Data = _id;
			VirtualCCHelper.DrawTree.AddNode(wideSashTree);
			// Links the new DrawTree node into related nodes exactly as in AddScreenSashs, without
			// adding duplicates by _id.
			wideSashStuct.releationlist.ForEach(x =>
			{
				var targetID = VirtualCCHelper.GetIDByCCGameObject(x.OwnElement.AttachObject);
				if (targetID >= 0)
				{
					var target = VirtualCCHelper.DrawTree.Nodes
						.Where(item => item.Data == targetID)
						.FirstOrDefault();
					if (target.ReleationData.Any(item => item.Data == _id) == false) target.ReleationData.Add(wideSashTree);
				}
			});
			// Called last, with the glass sash group and model.
			UpdateStactReleation(_id, GlassSashObject, wideSash);
		}
	}
}
