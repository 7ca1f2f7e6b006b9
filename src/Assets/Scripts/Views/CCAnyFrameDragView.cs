/*
 * Lets the user drag out a rectangle on screen, shows it as a flat preview mesh, and turns the
 * finished shape into a frame parameter sent on FrameClickSignal. A drag start stores a world
 * anchor, and each drag update rebuilds the preview through UpdateMesh from the shared vertices
 * array. A drag end clears the preview and passes a normalised rectangle to LoadFrame, which
 * serialises, reparses and dispatches it. Update adds keyboard shortcuts: T sends a fixed
 * eight-point outline the same way, and C and F1 to F4 each build a CSG model from points read
 * from a DXF file. Init must run before a drag so the child mesh components are found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Comm;
using DG.Tweening;
using strange.extensions.command.impl;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCAnyFrameDragView : View{
        
        /// <summary>
        /// Carries the parameter rebuilt by LoadFrame; the mediator listens here and forwards it to
        /// the command signal.
        /// </summary>
        public Signal<AnyBaseParameter> FrameClickSignal = new Signal<AnyBaseParameter>();

        public SHCommandType type;

        private GameObject drawAreaObject;

        /// <summary>
        /// Polygon shared by drag handling, UpdateMesh and LoadFrame; each drag update, drag end or
        /// T press replaces it with a new array.
        /// </summary>
        public Vector3[] vertices;

        /// <summary>
        /// World-space anchor set when a drag starts; an update that arrives with no prior start
        /// uses the default origin.
        /// </summary>
        private Vector3 startPos;

        private MeshRenderer mRenderer;
        private MeshFilter mFilter;
        /// <summary>
        /// Last mesh made by UpdateMesh, kept so it can be destroyed when the next preview replaces
        /// it; CleanMesh only detaches it from the filter.
        /// </summary>
        private Mesh previewMesh;

        public  Vector2 deltaMove;
        public  Vector2 totalMove;

        
        /// <summary>
        /// Takes the first child as the drawing area and caches its renderer and filter;
        /// GetChild(0) throws if the object has no children.
        /// </summary>
        internal void Init() {
           drawAreaObject = this.gameObject.transform.GetChild(0).gameObject;
           if (drawAreaObject != null) {
               mRenderer = drawAreaObject.GetComponent<MeshRenderer>();
               mFilter = drawAreaObject.GetComponent<MeshFilter>();
           }
        }

        /// <summary>
        /// Handles the three phases of a drag gesture; screen points are converted to world space
        /// at a depth of 5 units in front of the main camera.
        /// </summary>
        private void OnDrag(DragGesture gesture)
        {
            Debug.Log($"OnDrag Pos:{gesture.Position}");
            var phase = gesture.Phase;
            if (phase == ContinuousGesturePhase.Started) {
                Vector3 worldStartPos = Camera.main.ScreenToWorldPoint(new Vector3(gesture.Position.x,gesture.Position.y,5));
                this.startPos = worldStartPos;
                Debug.Log($"Start World Pos:{worldStartPos}");
            }

            if (phase == ContinuousGesturePhase.Updated) {
                Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(gesture.Position.x,gesture.Position.y,5));
                // Corners go start, (current x, start y), current, (start x, current y), walking
                // round the rectangle so the triangulator receives the outline in order.
                this.vertices = new Vector3[4];
                vertices[0] = startPos;
                vertices[1] = new Vector3(worldPos.x,startPos.y,worldPos.z);
                vertices[2] = worldPos;
                vertices[3] = new Vector3(startPos.x,worldPos.y,worldPos.z);
                this.UpdateMesh();
            }

            if (phase == ContinuousGesturePhase.Ended) {
                Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(gesture.Position.x,gesture.Position.y,5));
                this.vertices = new Vector3[4];
                //计算最小x,y
                float minX = Math.Min(startPos.x,worldPos.x);
                float maxX = Math.Max(startPos.x,worldPos.x);
                float minY = Math.Min(startPos.y,worldPos.y);
                float maxY = Math.Max(startPos.y,worldPos.y);
                
                // The normalised order is bottom-left, top-left, top-right, bottom-right at z 0
                // whatever the drag direction; for example start (3,1) and end (1,4) give (1,1),
                // (1,4), (3,4), (3,1).
                vertices[0] = new Vector3(minX,minY,0);
                vertices[1] = new Vector3(minX,maxY,0);
                vertices[2] = new Vector3(maxX,maxY,0);
                vertices[3] = new Vector3(maxX,minY,0);
                
                Debug.Log($"startPos:{startPos}    endPos:{worldPos}");
                this.CleanMesh();
                this.LoadFrame(vertices.ToList());
            }
        }
        
        
        private void OnFingerDown(FingerDownEvent e)
        {
            Debug.Log($"FingerDown Pos:{e.Position}");
           
        }

        /// <summary>
        /// Each key is checked on its own, so several keys pressed in the same frame all run.
        /// </summary>
        private void Update() {

            if (Input.GetKeyDown(KeyCode.T)) {
                // Fixed eight-point outline spanning x 0 to 5 and y 0 to 2, shown as a preview and
                // also sent through LoadFrame.
                vertices = new Vector3[8];
                vertices[0] = new Vector3(0,0,0);
                vertices[1] = new Vector3(0,2,0);
                vertices[2] = new Vector3(2,2,0);
                vertices[3] = new Vector3(2,1,0);
                vertices[4] = new Vector3(4,1,0);
                vertices[5] = new Vector3(4,2,0);
                vertices[6] = new Vector3(5,2,0);
                vertices[7] = new Vector3(5,0,0);
                this.UpdateMesh();
                this.LoadFrame(vertices.ToList());
            }

            if (Input.GetKeyDown(KeyCode.C)) {
                // Uses the same points, path, vectors and object name as LoadDownToUpLeft, so C
                // and F1 build identical objects.
                var filename = "D:\\Code\\Velrivex\\VirtualCC\\DXF\\frame.dxf";
                var points = DxfExtension.GetPoints(filename);
                var extPoints = new List<Vector3> {  new Vector3(0, 0f, 0),new Vector3(1, 0f, 0),new Vector3(0, 0f, 1),new Vector3(0f,-1,0)};
                var pp = new List<Vector3>();
                pp.Add(new Vector3(0, 0f, 0));
                pp.Add(new Vector3(0,1f, 0));
                var go1 = new GameObject("TestCSG_DownToUp");
                go1.AddComponent<MeshFilter>();
                var mr = go1.AddComponent<MeshRenderer>();
                var material = mr.material;
                
                CsgModelUtil.CreateModel(pp, points, extPoints, material, go1);
            }

            if (Input.GetKeyDown(KeyCode.F1)) {
                LoadDownToUpLeft();
            }
            
            if (Input.GetKeyDown(KeyCode.F2)) {
                LoadLeftToRightUp();
            }
            
            if (Input.GetKeyDown(KeyCode.F3)) {
                LoadDownToUpRight();
            }
            
            if (Input.GetKeyDown(KeyCode.F4)) {
                LoadLeftToRightDown();
            }
        }
        
        /// <summary>
        /// 对接  从下到上 左边竖梃不用转换
        /// </summary>
        private void LoadDownToUpLeft() {
            // Reads the profile points from the DXF file, then passes them to
            // CsgModelUtil.CreateModel with a two-point path from (0,0,0) to (0,1,0), four fixed
            // vectors and a new object holding a mesh filter and renderer.
            var filename = "D:\\Code\\Velrivex\\VirtualCC\\DXF\\frame.dxf";
            var points = DxfExtension.GetPoints(filename);
            var extPoints = new List<Vector3> {  new Vector3(0, 0f, 0),new Vector3(1, 0f, 0),new Vector3(0, 0f, 1),new Vector3(0f,-1,0)};
            var pp = new List<Vector3>();
            pp.Add(new Vector3(0, 0f, 0));
            pp.Add(new Vector3(0,1f, 0));
            var go1 = new GameObject("TestCSG_DownToUp");
            go1.AddComponent<MeshFilter>();
            var mr = go1.AddComponent<MeshRenderer>();
            // Reading mr.material gives the renderer its own material instance, and that instance
            // is what CreateModel receives.
            var material = mr.material;
            
            CsgModelUtil.CreateModel(pp, points, extPoints, material, go1);
        }
        
        /// <summary>
        /// 对接  从下到上 左边竖挺要反并向右移动竖挺的宽度
        /// </summary>
        private void LoadDownToUpRight() {
            // Differs from the F1 variant in the path end (-1,1,0) and in the second and fourth
            // vectors, which point along -x and +y instead of +x and -y.
            var filename = "D:\\Code\\Velrivex\\VirtualCC\\DXF\\frame.dxf";
            var points = DxfExtension.GetPoints(filename);
            var extPoints = new List<Vector3> {  new Vector3(0, 0f, 0),new Vector3(-1, 0f, 0),new Vector3(0, 0f, 1),new Vector3(0f,1,0)};
            var pp = new List<Vector3>();
            pp.Add(new Vector3(0, 0f, 0));
            pp.Add(new Vector3(-1,1f, 0));
            var go1 = new GameObject("TestCSG_DownToUpRight");
            go1.AddComponent<MeshFilter>();
            var mr = go1.AddComponent<MeshRenderer>();
            var material = mr.material;
            CsgModelUtil.CreateModel(pp, points, extPoints, material, go1);
        }

        /// <summary>
        /// 对接操作 从左到右  下面的不旋转
        /// </summary>
        private void LoadLeftToRightUp() {
            // Uses a horizontal path from (0,1,0) to (2,1,0); the vectors start at (0,1,0), with
            // -y and -x as the second and fourth entries.
            var filename = "D:\\Code\\Velrivex\\VirtualCC\\DXF\\frame.dxf";
            var points = DxfExtension.GetPoints(filename);
            var extPoints = new List<Vector3> {  new Vector3(0, 1f, 0),new Vector3(0, -1f, 0),new Vector3(0, 0f, 1),new Vector3(-1f,0,0)};
            var pp = new List<Vector3>();
            pp.Add(new Vector3(0, 1f, 0));
            pp.Add(new Vector3(2,1f, 0));
            var go1 = new GameObject("TestCSG_LeftToRightUp");
            go1.AddComponent<MeshFilter>();
            var mr = go1.AddComponent<MeshRenderer>();
            var material = mr.material;
            CsgModelUtil.CreateModel(pp, points, extPoints, material, go1);
        }
        


        /// <summary>
        /// 对接操作 从左到右  下面的需要转换
        /// </summary>
        private void LoadLeftToRightDown() {
            // Shares the horizontal path of LoadLeftToRightUp but starts the vectors at the
            // origin, with +y and +x as the second and fourth entries.
            var filename = "D:\\Code\\Velrivex\\VirtualCC\\DXF\\frame.dxf";
            var points = DxfExtension.GetPoints(filename);
            var extPoints = new List<Vector3> {  new Vector3(0, 0f, 0),new Vector3(0, 1f, 0),new Vector3(0, 0f, 1),new Vector3(1f,0,0)};
            var pp = new List<Vector3>();
            pp.Add(new Vector3(0, 1f, 0));
            pp.Add(new Vector3(2,1f, 0));
            var go1 = new GameObject("TestCSG_LeftToRightUp");
            go1.AddComponent<MeshFilter>();
            var mr = go1.AddComponent<MeshRenderer>();
            var material = mr.material;
            CsgModelUtil.CreateModel(pp, points, extPoints, material, go1);
        }
        
        
        /// <summary>
        /// Builds a mesh from vertices and uses each point's x and y both as its UV and as
        /// triangulator input, so z plays no part in which triangles are formed.
        /// </summary>
        private void UpdateMesh() {
            var uvs = new Vector2[vertices.Length];
            var verts = new Vector3[vertices.Length];
            for (var i = 0; i < vertices.Length; i++) {
                var v = vertices[i];
                uvs[i] = new Vector2(v.x, v.y);
                verts[i] = v;
            }
            var triangulator = new Triangulator(uvs);
            var indices = triangulator.Triangulate();
            var mesh = new Mesh();
            mesh.vertices = verts;
            mesh.triangles = indices;
            mesh.uv = uvs;
            // Falls back to components found through CheckComponent on this object itself when
            // Init did not set them from the child.
            if (mRenderer == null) {
                mRenderer = gameObject.CheckComponent<MeshRenderer>();
            }
            if (mFilter == null) {
                mFilter = gameObject.CheckComponent<MeshFilter>();
            }
            // A mesh created at runtime is not released when its reference is dropped, so the
            // previous preview is destroyed before it is replaced.
            if (previewMesh != null) {
                Destroy(previewMesh);
            }
            previewMesh = mesh;
            mFilter.mesh = mesh;
        }

        private void CleanMesh() {
            mFilter.mesh = null;
        }


        /// <summary>
        /// Turns a world-space outline into a custom frame parameter. Points are scaled into the 0
        /// to 1 range of their bounding box, and the box origin, width and height are stored with
        /// them, along with a zero height for each point.
        /// </summary>
        private void LoadFrame( List<Vector3> _framePtList) {
		    var ptList = new List<Vector3d>();
		    _framePtList.ForEach(item => ptList.Add(new Vector3d(item)));
		    var heightList = new List<double>();
		    _framePtList.ForEach(item => heightList.Add(0));
		
            var minInX = ptList.Min(item => item.x);
            var minInY = ptList.Min(item => item.y);
            var maxInX = ptList.Max(item => item.x);
            var maxInY = ptList.Max(item => item.y);
            
		    var width = maxInX - minInX;
		    var height = maxInY - minInY;
            // For example, the drag rectangle (1,1), (1,4), (3,4), (3,1) has origin (1,1), width 2
            // and height 3, and becomes (0,0), (0,1), (1,1), (1,0); in the T outline, (2,1)
            // becomes (0.4,0.5).
            for (int i = 0; i < ptList.Count; i++) {
                Vector3d item = ptList[i];
                ptList[i] =new Vector3d((item.x - minInX)/width, (item.y - minInY)/ height,0);
            }
            var jsonStr = CCJsonHelper.ToJson(new AnyFrameParameter_Custom("AnyFrame", AnyFrameType.Custom,
                new Vector2((float) minInX, (float) minInY), width,
                height, ptList.ToArray(), heightList.ToArray()));
                
                
            // The frame JSON is wrapped and then parsed back straight away, so the dispatched
            // object is the one CCJsonHelper.FromJson builds from the text, not the instance
            // constructed above.
            var str = JsonUtility.ToJson(new JsonSunRoomData("JSRFrameNormal", "123456789", jsonStr));
            // Any exception while parsing is logged and swallowed and nothing is dispatched; a
            // null wrapper or a null parameter also ends without a dispatch.
            try {
                var obj = JsonUtility.FromJson<JsonSunRoomData>(str);
                if (obj == null) {
                    return;
                }
                AnyBaseParameter parameter = new AnyBaseParameter();
                CCJsonHelper.FromJson(obj.jsonData,out parameter);

                if (parameter == null) {
                    return;
                }
                FrameClickSignal.Dispatch(parameter);
            } catch (Exception ex) {
                Debug.Log(ex.ToString());
            }
		}
    }
}
