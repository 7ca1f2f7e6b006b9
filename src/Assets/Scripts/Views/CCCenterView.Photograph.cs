/*
 * Saves a design snapshot and its drawing data to disk, and measures the outline of the frames.
 * SavePhotograph first captures two PNG images through SaveCapture, which aims the capture camera
 * with SetCamera and recolours line renderers with ResetGameObject, and then writes the undo
 * list's commands as text. SavePhotographParameter and GetDrawWidthHeight both walk the frames in
 * VirtualCCHelper.ReleationMap to build a bounding box in metres. SavePhotographParameter also
 * collects outline points, counts leaves and fixed glass, and writes the result as JSON. Both save
 * methods do nothing unless VirtualCCHelper.SaveToLocalDB is set, and ZipCCData packs a file list
 * into a zip.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Views
{
    public partial class CCCenterView : strange.extensions.mediation.impl.View
    {
        /// <summary>
        /// Writes the commands in undoList to the file _path + _fileName, one line per command: its
        /// ID, then "---", then its SaveToString text, with no newline after the last. Two commands
        /// A and B give "A-id---A-text\nB-id---B-text". Paths are joined with no separator, so
        /// _path must end with one. FileMode.Create replaces any earlier file of that name, and an
        /// empty undoList gives an empty file.
        /// </summary>
        private void SavePhotograph(string _path, string _fileName)
        {
            if (!VirtualCCHelper.SaveToLocalDB)
                return;
            // The captures are written first, under the same name plus S.png and L.png, so the
            // images already exist before the command file is opened.
            SaveCapture(_path, _fileName);
            string xmlFileName = _fileName;
            string fileName = _path + xmlFileName;
            System.IO.FileStream fw = new System.IO.FileStream(fileName, System.IO.FileMode.Create);
            string strData = string.Empty;
            for (int i = 0; i < undoList.Count; i++)
            {
                // Every entry must implement ICmd, because the as cast gives null otherwise and
                // the call on it throws.
                strData += (undoList[i] as ICmd).GetCmdID() + "---" + (undoList[i] as ICmd).SaveToString();
                if (i < undoList.Count - 1)
                    strData += "\n";
            }
            byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(strData);
            fw.Write(byteArray, 0, byteArray.Length);
            if (fw != null)
                fw.Close();
        }

        /// <summary>
        /// Builds drawPictureParameter from the frames in VirtualCCHelper.ReleationMap and writes
        /// it as JSON to _path + _fileName + "WHData". The bounds are in metres and start at the
        /// sentinels 1000 and -1000. A design with no frames keeps those values, so the width
        /// becomes 1000 * (-1000 - 1000) = -2000000 mm. Each recognised frame type widens the
        /// running box and then appends its outline to holeList. Because the box is shared, a later
        /// frame's corners use the bounds of all frames seen so far.
        /// </summary>
        private void SavePhotographParameter(string _path, string _fileName)
        {
            if (!VirtualCCHelper.SaveToLocalDB)
                return;
            if (captureCamera != null)
            {
                captureCamera = captureCameraObject.GetComponent<Camera>();
            }

            // A fresh parameter object is made on each call, so holeList never carries points from
            // an earlier save.
            drawPictureParameter = new DrawPictureParameter();
            drawPictureParameter.holeList = new List<Vector3>();
            float minX = 1000f, minY = 1000f, maxX = -1000f, maxY = -1000f;
            int produceId = 666666;
            foreach (var item in VirtualCCHelper.ReleationMap)
            {
                // Plain rectangle: its corners are added in the order (minX,minY), (minX,maxY),
                // (maxX,maxY), (maxX,minY) of the running box. Example: as the first frame, P1M
                // (0,0), WidthM 1.2 and HeightM 1.5 give (0,0), (0,1.5), (1.2,1.5), (1.2,0).
                if (item.Value.TypeName == "Frame")
                {
                    var frame = item.Value as Frame;
                    if (frame != null)
                        produceId = frame.ProductID;
                    if (item.Value.P1M.x < minX)
                        minX = item.Value.P1M.x;
                    if (item.Value.P1M.y < minY)
                        minY = item.Value.P1M.y;
                    if (item.Value.P1M.x + item.Value.WidthM > maxX)
                        maxX = item.Value.P1M.x + item.Value.WidthM;
                    if (item.Value.P1M.y + item.Value.HeightM > maxY)
                        maxY = item.Value.P1M.y + item.Value.HeightM;
                    drawPictureParameter.holeList.Add(new Vector3(minX, minY));
                    drawPictureParameter.holeList.Add(new Vector3(minX, maxY));
                    drawPictureParameter.holeList.Add(new Vector3(maxX, maxY));
                    drawPictureParameter.holeList.Add(new Vector3(maxX, minY));
                }

                // The box is sized by BEWWidthM and MaxHeight, while the top corners use the side
                // heights below.
                if (item.Value.TypeName == "FrameBEW")
                {
                    var frame = item.Value as FrameBEW;
                    if (frame != null)
                        produceId = frame.ProductID;

                    if (frame.P1M.x < minX)
                        minX = frame.P1M.x;
                    if (frame.P1M.y < minY)
                        minY = frame.P1M.y;
                    if (frame.P1M.x + frame.BEWWidthM > maxX)
                        maxX = frame.P1M.x + frame.BEWWidthM;
                    if (frame.P1M.y + frame.MaxHeight > maxY)
                        maxY = frame.P1M.y + frame.MaxHeight;
                    drawPictureParameter.holeList.Add(new Vector3(minX, minY));
                    // The two top corners sit at the frame's left and right heights above P1M.y,
                    // so the top edge can slope.
                    drawPictureParameter.holeList.Add(new Vector3(minX, frame.P1M.y + frame.LeftHeightM));
                    drawPictureParameter.holeList.Add(new Vector3(maxX, frame.P1M.y + frame.RightHeightM));
                    drawPictureParameter.holeList.Add(new Vector3(maxX, minY));
                }

                // Rectangle with a triangle on top. The box reaches HeightM + TriagnelHeightM, and
                // five points run from the left base up the left side to HeightM, then to the
                // apex, then down the right side to the right base.
                if (item.Value.TypeName == "FrameTR")
                {
                    var frame = item.Value as FrameTR;
                    if (frame != null)
                        produceId = frame.ProductID;

                    if (frame.P1M.x < minX)
                        minX = frame.P1M.x;
                    if (frame.P1M.y < minY)
                        minY = frame.P1M.y;
                    if (frame.P1M.x + frame.WidthM > maxX)
                        maxX = frame.P1M.x + frame.WidthM;
                    if (frame.P1M.y + frame.HeightM + frame.TriagnelHeightM > maxY)
                        maxY = frame.P1M.y + frame.HeightM + frame.TriagnelHeightM;
                    drawPictureParameter.holeList.Add(new Vector3(minX, minY));
                    drawPictureParameter.holeList.Add(new Vector3(minX, frame.P1M.y + frame.HeightM));
                    // Apex at mid-width. Example: P1M.y 0, minX 0, maxX 2, HeightM 1,
                    // TriagnelHeightM 0.5 gives (1, 1.5).
                    drawPictureParameter.holeList.Add(new Vector3(0.5f * (minX + maxX), frame.P1M.y + frame.HeightM + frame.TriagnelHeightM));
                    drawPictureParameter.holeList.Add(new Vector3(maxX, frame.P1M.y + frame.HeightM));
                    drawPictureParameter.holeList.Add(new Vector3(maxX, minY));
                }

                // The box includes ArcHeightM, but only its four corners are added, so the arc
                // itself is not traced.
                if (item.Value.TypeName == "FrameSA")
                {
                    var frame = item.Value as FrameSA;
                    if (frame != null)
                        produceId = frame.ProductID;
                    if (frame.P1M.x < minX)
                        minX = frame.P1M.x;
                    if (frame.P1M.y < minY)
                        minY = frame.P1M.y;
                    if (frame.P1M.x + frame.WidthM > maxX)
                        maxX = frame.P1M.x + frame.WidthM;
                    if (frame.P1M.y + frame.HeightM + frame.ArcHeightM > maxY)
                        maxY = frame.P1M.y + frame.HeightM + frame.ArcHeightM;
                    drawPictureParameter.holeList.Add(new Vector3(minX, minY));
                    drawPictureParameter.holeList.Add(new Vector3(minX, maxY));
                    drawPictureParameter.holeList.Add(new Vector3(maxX, maxY));
                    drawPictureParameter.holeList.Add(new Vector3(maxX, minY));
                }

                // The outline goes from the left base corner along an arc, then to the right base
                // corner. GetArcCenterPt takes the two shoulders at HeightM and the mid-width
                // point ArcHeightM higher, and GenArcPtList generates points from the left
                // shoulder to the right shoulder about that centre.
                if (item.Value.TypeName == "FrameCA")
                {
                    var frame = item.Value as FrameCA;
                    if (frame != null)
                        produceId = frame.ProductID;
                    if (frame.P1M.x < minX)
                        minX = frame.P1M.x;
                    if (frame.P1M.y < minY)
                        minY = frame.P1M.y;
                    if (frame.P1M.x + frame.WidthM > maxX)
                        maxX = frame.P1M.x + frame.WidthM;
                    if (frame.P1M.y + frame.HeightM + frame.ArcHeightM > maxY)
                        maxY = frame.P1M.y + frame.HeightM + frame.ArcHeightM;
                    drawPictureParameter.holeList.Add(new Vector3(minX, minY));
                    var center = VirtualSunHouseHelper.GetArcCenterPt(new Vector2(minX, frame.P1M.y + frame.HeightM), new Vector2(maxX, frame.P1M.y + frame.HeightM), new Vector2(0.5f * (minX + maxX), frame.P1M.y + frame.HeightM + frame.ArcHeightM));
                    List<Vector3> ptList = VirtualCCHelper.GenArcPtList(new Vector2(minX, frame.P1M.y + frame.HeightM), new Vector2(maxX, frame.P1M.y + frame.HeightM), center);
                    ptList.ForEach(pt => drawPictureParameter.holeList.Add(pt));
                    drawPictureParameter.holeList.Add(new Vector3(maxX, minY));
                }

                // Handled exactly like FrameCA.
                if (item.Value.TypeName == "FrameCAS")
                {
                    var frame = item.Value as FrameCAS;
                    if (frame != null)
                        produceId = frame.ProductID;

                    if (frame.P1M.x < minX)
                        minX = frame.P1M.x;
                    if (frame.P1M.y < minY)
                        minY = frame.P1M.y;
                    if (frame.P1M.x + frame.WidthM > maxX)
                        maxX = frame.P1M.x + frame.WidthM;
                    if (frame.P1M.y + frame.HeightM + frame.ArcHeightM > maxY)
                        maxY = frame.P1M.y + frame.HeightM + frame.ArcHeightM;
                    drawPictureParameter.holeList.Add(new Vector3(minX, minY));
                    var center = VirtualSunHouseHelper.GetArcCenterPt(new Vector2(minX, frame.P1M.y + frame.HeightM), new Vector2(maxX, frame.P1M.y + frame.HeightM), new Vector2(0.5f * (minX + maxX), frame.P1M.y + frame.HeightM + frame.ArcHeightM));
                    List<Vector3> ptList = VirtualCCHelper.GenArcPtList(new Vector2(minX, frame.P1M.y + frame.HeightM), new Vector2(maxX, frame.P1M.y + frame.HeightM), center);
                    ptList.ForEach(pt => drawPictureParameter.holeList.Add(pt));
                    drawPictureParameter.holeList.Add(new Vector3(maxX, minY));
                }

                // Unlike FrameSA and FrameCA, the height here is HeightM alone, and no separate
                // corner points are added; the outline is made of arc points only.
                if (item.Value.TypeName == "FrameA")
                {
                    var frame = item.Value as FrameA;
                    if (frame != null)
                        produceId = frame.ProductID;

                    if (frame.P1M.x < minX)
                        minX = frame.P1M.x;
                    if (frame.P1M.y < minY)
                        minY = frame.P1M.y;
                    if (frame.P1M.x + frame.WidthM > maxX)
                        maxX = frame.P1M.x + frame.WidthM;
                    if (frame.P1M.y + frame.HeightM > maxY)
                        maxY = frame.P1M.y + frame.HeightM;
                    // FrameA computes the arc centre from the base line at P1M.y and the peak at
                    // the top, and generates the arc points from the left base corner over the
                    // peak to the right base corner, in two halves, as each half spans less than
                    // a half circle. It then appends the points to holeList, after points from
                    // frames visited earlier. Frames visited later add to this same list.
                    var peak = new Vector2(0.5f * (minX + maxX), frame.P1M.y + frame.HeightM);
                    var center = VirtualSunHouseHelper.GetArcCenterPt(new Vector2(minX, frame.P1M.y), new Vector2(maxX, frame.P1M.y), peak);
                    var ptList = VirtualCCHelper.GenArcPtList(new Vector2(minX, frame.P1M.y), peak, center);
                    ptList.AddRange(VirtualCCHelper.GenArcPtList(peak, new Vector2(maxX, frame.P1M.y), center).Skip(1));
                    ptList.ForEach(pt => drawPictureParameter.holeList.Add(pt));
                }

                // Plain rectangle, with the same four corners as Frame.
                if (item.Value.TypeName =="FrameUC")
                {
                    var frame = item.Value as FrameUC;
                    if (frame != null)
                        produceId = frame.ProductID;

                    if (frame.P1M.x < minX)
                        minX = frame.P1M.x;
                    if (frame.P1M.y < minY)
                        minY = frame.P1M.y;
                    if (frame.P1M.x + frame.WidthM > maxX)
                        maxX = frame.P1M.x + frame.WidthM;
                    if (frame.P1M.y + frame.HeightM > maxY)
                        maxY = frame.P1M.y + frame.HeightM;
                    drawPictureParameter.holeList.Add(new Vector3(minX, minY));
                    drawPictureParameter.holeList.Add(new Vector3(minX, maxY));
                    drawPictureParameter.holeList.Add(new Vector3(maxX, maxY));
                    drawPictureParameter.holeList.Add(new Vector3(maxX, minY));
                }

                // Triangle: left base, then the apex at mid-width on the top edge, then right
                // base, so three points only.
                if (item.Value.TypeName == "FrameTF")
                {
                    var frame = item.Value as FrameTF;
                    if (frame != null)
                        produceId = frame.ProductID;
                    if (frame.P1M.x < minX)
                        minX = frame.P1M.x;
                    if (frame.P1M.y < minY)
                        minY = frame.P1M.y;
                    if (frame.P1M.x + frame.WidthM > maxX)
                        maxX = frame.P1M.x + frame.WidthM;
                    if (frame.P1M.y + frame.HeightM > maxY)
                        maxY = frame.P1M.y + frame.HeightM;
                    drawPictureParameter.holeList.Add(new Vector3(minX, minY));
                    drawPictureParameter.holeList.Add(new Vector3(0.5f*(minX+maxX), maxY));
                    drawPictureParameter.holeList.Add(new Vector3(maxX, minY));
                }
            }
            // The stored bounds are the box over all frames, not just the last frame.
            drawPictureParameter.minMVector3 = new Vector3(minX, minY);
            drawPictureParameter.maxMVector3 = new Vector3(maxX, maxY);

            // This is serialized with Unity's JsonUtility, while the whole parameter below uses
            // Newtonsoft. orderFormat therefore ends up as a JSON string nested as a string value.
            string orderFormatJson = JsonUtility.ToJson(VirtualCCHelper.CurrentProductInfoKS);
            var ccList = VirtualCCHelper.ReleationMap.Values.ToList();

            // Only elements typed exactly "Glass" count as fixed glass.
            int fixdEleCount = ccList.Count(item => item.TypeName == "Glass");

            // Leaf count: each GlassLeaf or ScreenLeaf counts one, each double leaf counts two,
            // each sash adds its Count, and each FoldLeaf adds its LeftCount + RightCount.
            // Example: one GlassLeaf, one DoubleScreenLeaf, a GlassSash with Count 3 and a
            // FoldLeaf with 2 and 2 give 1 + 2 + 3 + 4 = 10.
            int leafCount = ccList.Count(item => item.TypeName == "GlassLeaf" || item.TypeName == "ScreenLeaf");
            int doubleCount = ccList.Count(item => item.TypeName == "DoubleGlassLeaf" || item.TypeName == "DoubleScreenLeaf") * 2;
            leafCount += doubleCount;
            var glassSash = ccList.Where(w => w.TypeName == "GlassSash").ToList();
            glassSash.ForEach(f => {
                // This direct cast throws InvalidCastException if an element typed GlassSash is
                // not a BaseSash; the casts for ScreenSash and FoldLeaf below work the same way.
                var g = (BaseSash) f;
                leafCount += g.Count;
            });
            var screenSash = ccList.Where(w => w.TypeName == "ScreenSash").ToList();
            screenSash.ForEach(f => {
                var g = (BaseSash) f;
                leafCount += g.Count;
            });
            var foldLeaf = ccList.Where(w => w.TypeName == "FoldLeaf").ToList();
            foldLeaf.ForEach(f => {
                var fl = (FoldLeaf) f;
                leafCount += fl.LeftCount + fl.RightCount;
            });
            // Factory users and a missing product both get 666666.
            drawPictureParameter.produceID = VirtualCCHelper.IsFactoryUser
                ? 666666
                : (VirtualCCHelper.CurrentProductInfoKS == null ? 666666 : VirtualCCHelper.CurrentProductInfoKS.Id);
            // Metres to millimetres: a box from x 0 to 1.5 gives 1500.
            drawPictureParameter.totalWidthMM = 1000 * (maxX - minX);
            drawPictureParameter.totalHeightMM = 1000 * (maxY - minY);
            drawPictureParameter.produceName = VirtualCCHelper.CurrentProductInfoKS != null ? VirtualCCHelper.CurrentProductInfoKS.Name : string.Empty;
            // Example: 10 leaves and 2 fixed panes give "10扇/2固".
            drawPictureParameter.leafAndFixedGlass = leafCount + "扇/" + fixdEleCount + "固";
            drawPictureParameter.inAndOutColor = "内无/外无";
            // Area in square metres of the bounding box, not of the traced outline, in float's
            // default text form: 1.5 by 2 gives "3㎡".
            drawPictureParameter.countAndArea = ((maxX - minX) * (maxY - minY)) + "㎡";
            drawPictureParameter.orderFormat = orderFormatJson;

            var jsonStr = JsonConvert.SerializeObject(drawPictureParameter);
            Debug.Log("data:" + jsonStr);
            var byteArray = System.Text.Encoding.UTF8.GetBytes(jsonStr);
            // The data file shares the capture's base name with WHData appended and has no
            // extension; FileMode.Create replaces it if it is already there.
            string xmlFileName = _fileName + "WHData";
            string fileName = _path + xmlFileName;
            System.IO.FileStream fw = new System.IO.FileStream(fileName, System.IO.FileMode.Create);
            fw.Write(byteArray, 0, byteArray.Length);
            if (fw != null)
                fw.Close();
        }

        /// <summary>
        /// Renders the capture camera twice, once at full screen size and once at 30% of it, trims
        /// each image with ClipBlank, and writes them as _fileName + "L.png" (full) and _fileName +
        /// "S.png" (small). SetCamera runs first so the camera frames the whole design.
        /// ResetGameObject then makes every line renderer under the root black, with sorting order
        /// 1, before rendering. Example: a 1920 by 1080 screen gives a 1920 by 1080 large image and
        /// a 576 by 324 small one before trimming.
        /// </summary>
        private void SaveCapture(string _path, string _fileName)
        {
            string fileName = _path + _fileName + "S.png", fileName2 = _path + _fileName + "L.png";

            SetCamera();
            ResetGameObject(VirtualCCHelper.RootGroupObject);
            Camera camera = captureCamera;
            // The bar material's texture is kept here and put back at the end.
            Texture texture = barMaterial.mainTexture;

            // 创建新纹理Texture2D.  
            Rect rect = new Rect(0, 0, Screen.width, Screen.height);
            // Renders off screen: the camera draws into this target, and the target is made active
            // so ReadPixels copies from it. Both are then cleared before it is destroyed, so later
            // rendering goes back to the screen.
            RenderTexture render = new RenderTexture((int)rect.width, (int)rect.height, 32);
            camera.targetTexture = render;
            camera.Render();
            RenderTexture.active = render;
            Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.ARGB32, false);
            // ReadPixels copies from the active render texture into the Texture2D, and Apply
            // uploads the change.
            screenShot.ReadPixels(rect, 0, 0);
            screenShot.Apply();
            camera.targetTexture = null;
            RenderTexture.active = null;
            UnityEngine.Object.Destroy(render);

            // The (int) casts truncate, and rect2 matches render2, so ReadPixels reads the whole
            // small target.
            Rect rect2 = new Rect(0, 0, Screen.width * 0.3f, Screen.height * 0.3f);
            RenderTexture render2 = new RenderTexture((int)rect2.width, (int)rect2.height, 32);
            camera.targetTexture = render2;
            camera.Render();
            RenderTexture.active = render2;
            Texture2D screenShot2 = new Texture2D((int)(rect2.width), (int)(rect2.height), TextureFormat.ARGB32, false);
            screenShot2.ReadPixels(rect2, 0, 0);
            screenShot2.Apply();
            camera.targetTexture = null;
            RenderTexture.active = null;
            UnityEngine.Object.Destroy(render2);

            // The small image goes to the S.png name and the full one to the L.png name.
            byte[] bytes2 = VirtualCCHelper.ClipBlank(screenShot2).EncodeToPNG();
            System.IO.File.WriteAllBytes(fileName, bytes2);
            byte[] bytes = VirtualCCHelper.ClipBlank(screenShot).EncodeToPNG();
            System.IO.File.WriteAllBytes(fileName2, bytes);

            barMaterial.mainTexture = texture;
            screenShot = null;
            bytes = null;
            // Frees unused assets and forces a garbage collection after the large textures are
            // dropped.
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }

        /// <summary>
        /// Goes depth-first over parentGameObject and all its descendants, setting each
        /// LineRenderer's material _Color to black and its sortingOrder to 1. Objects without one
        /// are just passed through to their children.
        /// </summary>
        private void ResetGameObject(GameObject parentGameObject)
        {
            LineRenderer lr = parentGameObject.GetComponent<LineRenderer>();
            if (lr != null)
            {
                Material mtl = lr.material;
                if (mtl != null)
                    mtl.SetColor("_Color", Color.black);
                lr.sortingOrder = 1;
            }
            foreach (Transform childTransform in parentGameObject.transform)
                ResetGameObject(childTransform.gameObject);
        }

        /// <summary>
        /// Collects files with LoadFileList from _path + _fileName and zips them to the same path
        /// plus ".zip".
        /// </summary>
        private void ZipCCData(string _path, string _fileName)
        {
            List<string> fileList = new List<string>();
            VirtualCCHelper.LoadFileList(ref fileList, _path + _fileName);
            ZipUtility.Zip(fileList.ToArray(), _path + _fileName + ".zip");
        }

        /// <summary>
        /// Centres the capture camera on the design's bounds and sets its vertical field of view so
        /// that the bounds, plus a margin of 1 on each side, fit at a distance of 10.
        /// </summary>
        void SetCamera()
        {
            if (captureCamera != null)
            {
                captureCamera = captureCameraObject.GetComponent<Camera>();
            }
            float xMin = 0, xMax = 0, yMin = 0, yMax = 0;
            // GetMinMaxXY fills the four bounds by reference; they start at 0.
            VirtualCCHelper.GetMinMaxXY(ref xMin, ref xMax, ref yMin, ref yMax);
            var pt = (xMax + xMin) / 2 * new Vector2(1, 0) + (yMax + yMin) / 2 * new Vector2(0, 1);
            // z = -10 puts the camera 10 units from the z = 0 plane, which is the 10 used in the
            // field-of-view formula.
            captureCameraObject.transform.localPosition = new Vector3(pt.x, pt.y, -10);
            // fieldOfView is vertical, so the width plus margin is divided by aspect to compare it
            // as a height. The larger half-extent over the distance 10 gives the half-angle.
            // Example: width 4, height 2, aspect 2 give max(2 + 2, (4 + 2) / 2) = 4, half 2,
            // atan(0.2) ≈ 11.31°, so 22.62°.
            captureCamera.fieldOfView = VirtualCCHelper.ConvertRadiansToDegrees((float)Math.Atan(Math.Max(yMax - yMin + 2, (xMax - xMin + 2) / captureCamera.aspect) * 0.5f / 10)) * 2;
        }

        /// <summary>
        /// Measures the same frame bounding box as SavePhotographParameter, with the same heights
        /// per frame type, but adds no outline and writes nothing. produceID is the ProductID of
        /// the last recognised frame in the map's order, or 666666 if there is none. With no
        /// frames, the width and height are both -2000000 mm from the sentinels.
        /// </summary>
        public DrawPictureParameter GetDrawWidthHeight()
        {
            float minX = 1000f, minY = 1000f, maxX = -1000f, maxY = -1000f;
            int produceId = 666666;
            foreach (var item in VirtualCCHelper.ReleationMap)
            {
                if (item.Value.TypeName == "Frame")
                {
                    var frame = item.Value as Frame;
                    if (frame != null)
                        produceId = frame.ProductID;
                    if (item.Value.P1M.x < minX)
                        minX = item.Value.P1M.x;
                    if (item.Value.P1M.y < minY)
                        minY = item.Value.P1M.y;
                    if (item.Value.P1M.x + item.Value.WidthM > maxX)
                        maxX = item.Value.P1M.x + item.Value.WidthM;
                    if (item.Value.P1M.y + item.Value.HeightM > maxY)
                        maxY = item.Value.P1M.y + item.Value.HeightM;
                }

                if (item.Value.TypeName == "FrameBEW")
                {
                    var frame = item.Value as FrameBEW;
                    if (frame != null)
                        produceId = frame.ProductID;
                    if (frame.P1M.x < minX)
                        minX = frame.P1M.x;
                    if (frame.P1M.y < minY)
                        minY = frame.P1M.y;
                    if (frame.P1M.x + frame.BEWWidthM > maxX)
                        maxX = frame.P1M.x + frame.BEWWidthM;
                    if (frame.P1M.y + frame.MaxHeight > maxY)
                        maxY = frame.P1M.y + frame.MaxHeight;
                }

                if (item.Value.TypeName == "FrameTR")
                {
                    var frame = item.Value as FrameTR;
                    if (frame != null)
                        produceId = frame.ProductID;
                    if (frame.P1M.x < minX)
                        minX = frame.P1M.x;
                    if (frame.P1M.y < minY)
                        minY = frame.P1M.y;
                    if (frame.P1M.x + frame.WidthM > maxX)
                        maxX = frame.P1M.x + frame.WidthM;
                    if (frame.P1M.y + frame.HeightM + frame.TriagnelHeightM > maxY)
                        maxY = frame.P1M.y + frame.HeightM + frame.TriagnelHeightM;
                }

                if (item.Value.TypeName == "FrameSA")
                {
                    var frame = item.Value as FrameSA;
                    if (frame != null)
                        produceId = frame.ProductID;
                    if (frame.P1M.x < minX)
                        minX = frame.P1M.x;
                    if (frame.P1M.y < minY)
                        minY = frame.P1M.y;
                    if (frame.P1M.x + frame.WidthM > maxX)
                        maxX = frame.P1M.x + frame.WidthM;
                    if (frame.P1M.y + frame.HeightM + frame.ArcHeightM > maxY)
                        maxY = frame.P1M.y + frame.HeightM + frame.ArcHeightM;
                }

                if (item.Value.TypeName =="FrameCA")
                {
                    var frame = item.Value as FrameCA;
                    if (frame != null)
                        produceId = frame.ProductID;
                    if (frame.P1M.x < minX)
                        minX = frame.P1M.x;
                    if (frame.P1M.y < minY)
                        minY = frame.P1M.y;
                    if (frame.P1M.x + frame.WidthM > maxX)
                        maxX = frame.P1M.x + frame.WidthM;
                    if (frame.P1M.y + frame.HeightM + frame.ArcHeightM > maxY)
                        maxY = frame.P1M.y + frame.HeightM + frame.ArcHeightM;
                }

                if (item.Value.TypeName == "FrameCAS")
                {
                    var frame = item.Value as FrameCAS;
                    if (frame != null)
                        produceId = frame.ProductID;
                    if (frame.P1M.x < minX)
                        minX = frame.P1M.x;
                    if (frame.P1M.y < minY)
                        minY = frame.P1M.y;
                    if (frame.P1M.x + frame.WidthM > maxX)
                        maxX = frame.P1M.x + frame.WidthM;
                    if (frame.P1M.y + frame.HeightM + frame.ArcHeightM > maxY)
                        maxY = frame.P1M.y + frame.HeightM + frame.ArcHeightM;
                }

                if (item.Value.TypeName == "FrameA")
                {
                    var frame = item.Value as FrameA;
                    if (frame != null)
                        produceId = frame.ProductID;
                    if (frame.P1M.x < minX)
                        minX = frame.P1M.x;
                    if (frame.P1M.y < minY)
                        minY = frame.P1M.y;
                    if (frame.P1M.x + frame.WidthM > maxX)
                        maxX = frame.P1M.x + frame.WidthM;
                    if (frame.P1M.y + frame.HeightM > maxY)
                        maxY = frame.P1M.y + frame.HeightM;
                }

                if (item.Value.TypeName =="FrameUC")
                {
                    var frame = item.Value as FrameUC;
                    if (frame != null)
                        produceId = frame.ProductID;
                    if (frame.P1M.x < minX)
                        minX = frame.P1M.x;
                    if (frame.P1M.y < minY)
                        minY = frame.P1M.y;
                    if (frame.P1M.x + frame.WidthM > maxX)
                        maxX = frame.P1M.x + frame.WidthM;
                    if (frame.P1M.y + frame.HeightM > maxY)
                        maxY = frame.P1M.y + frame.HeightM;
                }

                if (item.Value.TypeName == "FrameTF")
                {
                    var frame = item.Value as FrameTF;
                    if (frame != null)
                        produceId = frame.ProductID;
                    if (frame.P1M.x < minX)
                        minX = frame.P1M.x;
                    if (frame.P1M.y < minY)
                        minY = frame.P1M.y;
                    if (frame.P1M.x + frame.WidthM > maxX)
                        maxX = frame.P1M.x + frame.WidthM;
                    if (frame.P1M.y + frame.HeightM > maxY)
                        maxY = frame.P1M.y + frame.HeightM;
                }
            }
            // Only these three fields are set; the others keep their defaults.
            return new DrawPictureParameter { produceID = produceId, totalWidthMM = 1000 * (maxX - minX), totalHeightMM = 1000 * (maxY - minY) };
        }
    }
}
