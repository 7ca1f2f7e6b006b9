/*
 * Produces a JPEG snapshot of every frame. The mediator calls Init on registration, which caches
 * the camera and publishes the view through a static helper. SaveCapture then fits the camera to
 * the combined outline of every AnyFrame and starts a coroutine that renders one screen-sized
 * image and writes it to the export path.
 */
using Assets.Comm.Scripts;
using Assets.Scripts.Comm;
using Assets.Scripts.Signals;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Views
{
    public class CCSHCaptureMediator : strange.extensions.mediation.impl.Mediator
    {
        public CCSHCaptureMediator()
        {
        }
        [Inject]
        public CCSHCaptureView ccSHCaptureView { get; set; }
        public override void OnRegister()
        {
            // Init has to run before SaveCapture can be reached through
            // VirtualSunHouseHelper.CCCaptureView.
            ccSHCaptureView.Init();
        }
    }
    public class CCSHCaptureView : strange.extensions.mediation.impl.View
    {
        private Camera renderCamera;
        public CCSHCaptureView()
        {

        }
        internal void Init()
        {
            if (renderCamera == null)
            {
                renderCamera = GetComponent<Camera>();
            }
            VirtualSunHouseHelper.CCCaptureView = this;
        }
        public void SaveCapture()
        {
            // Builds the file name from the export path, the export name and the picture
            // extension; WriteAllBytes overwrites any existing file with that name.
            string ls_PicSavePath = SunHouseHelper.ExportPath + SunHouseHelper.ExportName + "." + SunHouseHelper.ExportPic;
            SetCamera();
            StartCoroutine(CaptureTexture(renderCamera, new Rect(0f, 0f, Screen.width, Screen.height), ls_PicSavePath));
        }

        /// <summary>
        /// 设置位置和视角
        /// </summary>
        void SetCamera()
        {
            if (renderCamera == null)
            {
                renderCamera = GetComponent<Camera>();
            }
            // The bounds start inverted so that the first point found replaces them; with no
            // AnyFrame entries they keep these starting values.
            double minX = 1000, maxX = -1000, minY = 1000, maxY = -1000;
            foreach (var itemPair in VirtualSunHouseHelper.GALSARENReleationMap)
            {
                // Only AnyFrame entries count, and both the outer points and the outside points of
                // each bar widen the box.
                if (itemPair.Value.TypeName == "AnyFrame")
                {
                    var itemFrame = itemPair.Value as AnyFrame;
                    if (itemFrame != null)
                    {
                        minX = Math.Min(minX, itemFrame.PtOutGroup.Min(item => item.x));
                        minY = Math.Min(minY, itemFrame.PtOutGroup.Min(item => item.y));
                        maxX = Math.Max(maxX, itemFrame.PtOutGroup.Max(item => item.x));
                        maxY = Math.Max(maxY, itemFrame.PtOutGroup.Max(item => item.y));
                        itemFrame.FrameBarGroup.ForEach(item => minX = Math.Min(minX, item.GetBarOutSidePt().Min(pt => pt.x)));
                        itemFrame.FrameBarGroup.ForEach(item => minY = Math.Min(minY, item.GetBarOutSidePt().Min(pt => pt.y)));
                        itemFrame.FrameBarGroup.ForEach(item => maxX = Math.Max(maxX, item.GetBarOutSidePt().Max(pt => pt.x)));
                        itemFrame.FrameBarGroup.ForEach(item => maxY = Math.Max(maxY, item.GetBarOutSidePt().Max(pt => pt.y)));
                    }
                }
            }
            // Centres the camera on the box and places it 10 units back along local z.
            Vector2d centerPoint = new Vector2d((minX) + (maxX - minX) * 0.5, (minY) + (maxY - minY) * 0.5);
            transform.localPosition = new Vector3((float)centerPoint.x, (float)centerPoint.y, -10);
            // Sets the vertical field of view that fits the box plus 0.8 of margin at distance 10,
            // using the larger of height+0.8 and (width+0.8)/aspect. For a 4 by 2 box at aspect
            // 1.78, that is max(2.8, 2.7) = 2.8, and atan(1.4/10) ≈ 7.97°, which doubles to about
            // 15.9°.
            renderCamera.fieldOfView = VirtualCCHelper.ConvertRadiansToDegrees((float)Math.Atan(Math.Max(maxY - minY + 0.8f, (maxX - minX + 0.8f) / renderCamera.aspect) * 0.5f / 10)) * 2;
        }

        IEnumerator CaptureTexture(Camera mCamera, Rect mRect, string mLargeFileName)
        {
            // Waits until the current frame has finished rendering before reusing the camera.
            yield return new WaitForEndOfFrame();
            // The camera renders into a screen-sized texture with a 32-bit depth buffer.
            // ReadPixels copies from whichever RenderTexture is active, so this one is made active
            // first.
            RenderTexture mRender = new RenderTexture((int)mRect.width, (int)mRect.height, 32);
            mCamera.targetTexture = mRender;
            mCamera.Render();
            RenderTexture.active = mRender;
            Texture2D mTexture = new Texture2D((int)mRect.width, (int)mRect.height, TextureFormat.RGBA32, false);
            mTexture.ReadPixels(mRect, 0, 0);
            mTexture.Apply();
            // Clearing both targets sends the camera back to rendering to the screen, after which
            // the temporary texture is released.
            mCamera.targetTexture = null;
            RenderTexture.active = null;
            Destroy(mRender);
            // Yielding a plain object waits one more frame before the image is encoded at full
            // JPEG quality.
            yield return mTexture;
            byte[] byteLarges = mTexture.EncodeToJPG(100);
            System.IO.File.WriteAllBytes(mLargeFileName, byteLarges);
            mTexture = null;
            byteLarges = null;
            // Drops the large buffers, then frees unreferenced assets and runs a garbage
            // collection.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }
}
