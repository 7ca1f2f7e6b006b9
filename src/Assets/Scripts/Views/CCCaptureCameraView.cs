/*
 * Renders the current frame design off screen, uploads the images to OSS storage, and passes their
 * links to another app through a URL. DoubleRender or SignalRender picks a mode, creates a
 * time-stamped local folder and starts a capture coroutine. Before the coroutine starts, SetCamera
 * fits the camera to the bounding box of every frame in VirtualCCHelper.ReleationMap. The
 * multi-image path puts each texture from Resources Textures/Profile into barMaterial, renders it,
 * writes a PNG, uploads it, deletes the file and updates the progress bar; the single path renders
 * once with no bar texture. ossPath, widthM and heightM hold the results until SendSolraTro calls
 * OpenURL.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Comm;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Views
{
    /// <summary>
    /// Call Init first, then one of the two public render methods, then SendSolraTro once the send
    /// button appears. Each capture clears ossPath, so SendSolraTro sends only the latest render's
    /// links.
    /// </summary>
    public class CCCaptureCameraView : strange.extensions.mediation.impl.View
    {
        /// <summary>
        /// This is the camera on this same GameObject, so when SetCamera moves this transform it
        /// moves the camera.
        /// </summary>
        private Camera renderCamera;
        /// <summary>
        /// Its mainTexture is set to each profile texture before a render. Init and the end of
        /// every capture reset it to barOriTexture.
        /// </summary>
        public Material barMaterial;
        public Texture2D barOriTexture;
       
        /// <summary>
        /// Local folder for the PNGs. It ends in a slash because file names are appended to it
        /// directly. CreateFolder sets it and DelFolder removes it.
        /// </summary>
        public static string FolderPath;
        
        [SerializeField] public int targetProcess;
        [SerializeField] public float speed;
        [SerializeField] public Image process;

        [SerializeField] public Text indicator;
        [SerializeField] public Text label;
        /// <summary>
        /// Progress percentage in the 0 to 100 range, shown by SetUI.
        /// </summary>
        private float currentAmout;

        [SerializeField] public Text MessageCenter;

        private OssApi ossApi;

        [SerializeField] public GameObject Progress;
        [SerializeField] public GameObject SendBtnObject;
        [SerializeField] public UnityEngine.UI.Button CloseBtn;

        /// <summary>
        /// Design width and height in the frames' own units. SetCamera measures them and OpenURL
        /// sends them with the links.
        /// </summary>
        private float widthM;
        private float heightM;
        private RenderMode renderMode;
        /// <summary>
        /// Uploaded object URIs in render order. Each capture clears the list and UpLoadFile fills
        /// it.
        /// </summary>
        private List<string> ossPath = new List<string>();
        /// <summary>
        /// Middle gives a scale of 2 in GetRenderLevelScale, so captures render at twice the screen
        /// size by default.
        /// </summary>
        private KShowRenderLevel renderLevel = KShowRenderLevel.Middle;
        
        /// <summary>
        /// Must run before any render: it gets the OSS client and the camera, restores the original
        /// bar texture and hides the progress panel.
        /// </summary>
        internal void Init()
        {
            ossApi = OssApi.GetInstance();
            renderCamera = gameObject.GetComponent<Camera>();
            barMaterial.mainTexture = barOriTexture;
            Progress.SetActive(false);
        }
        
        private void SetCamera()
        {
            if (renderCamera != null)
            {
                renderCamera = GetComponent<Camera>();
            }

            // The bounds start at zero, not at the first frame, so the origin is always inside the
            // box. For example, one frame at (1,1) with width 2 gives minX 0 and maxX 3.
            float minX = 0;
            float maxX = 0;
            float minY = 0;
            float maxY = 0;
            // Each frame type measures its extent differently. FrameBEW uses BEWWidthM and
            // MaxHeight, FrameTR adds TriagnelHeightM to HeightM, and FrameSA and FrameCA add
            // ArcHeightM to HeightM. Entries with any other TypeName are ignored.
            foreach (var item in VirtualCCHelper.ReleationMap)
            {
                if (item.Value.TypeName == "Frame")
                {
                    if (item.Value.P1M.x < minX)
                    {
                        minX = item.Value.P1M.x;
                    }

                    if (item.Value.P1M.y < minY)
                    {
                        minY = item.Value.P1M.y;
                    }

                    if (item.Value.P1M.x + item.Value.WidthM > maxX)
                    {
                        maxX = item.Value.P1M.x + item.Value.WidthM;
                    }

                    if (item.Value.P1M.y + item.Value.HeightM > maxY)
                    {
                        maxY = item.Value.P1M.y + item.Value.HeightM;
                    }
                }

                if (item.Value.TypeName == "FrameBEW")
                {
                    FrameBEW frameBew = item.Value as FrameBEW;
                    if (frameBew.P1M.x < minX)
                    {
                        minX = frameBew.P1M.x;
                    }

                    if (frameBew.P1M.y < minY)
                    {
                        minY = frameBew.P1M.y;
                    }

                    if (frameBew.P1M.x + frameBew.BEWWidthM > maxX)
                    {
                        maxX = frameBew.P1M.x + frameBew.BEWWidthM;
                    }

                    if (frameBew.P1M.y + frameBew.MaxHeight > maxY)
                    {
                        maxY = frameBew.P1M.y + frameBew.MaxHeight;
                    }
                }

                if (item.Value.TypeName == "FrameTR")
                {
                    FrameTR frameTr = item.Value as FrameTR;
                    if (frameTr.P1M.x < minX)
                    {
                        minX = frameTr.P1M.x;
                    }

                    if (frameTr.P1M.y < minY)
                    {
                        minY = frameTr.P1M.y;
                    }

                    if (frameTr.P1M.x + frameTr.WidthM > maxX)
                    {
                        maxX = frameTr.P1M.x + frameTr.WidthM;
                    }

                    if (frameTr.P1M.y + frameTr.HeightM + frameTr.TriagnelHeightM > maxY)
                    {
                        maxY = frameTr.P1M.y + frameTr.HeightM + frameTr.TriagnelHeightM;
                    }
                }
                
                if (item.Value.TypeName == "FrameSA")
                {
                    FrameSA framesa = item.Value as FrameSA;
                    if (framesa.P1M.x < minX)
                    {
                        minX = framesa.P1M.x;
                    }

                    if (framesa.P1M.y < minY)
                    {
                        minY = framesa.P1M.y;
                    }

                    if (framesa.P1M.x + framesa.WidthM > maxX)
                    {
                        maxX = framesa.P1M.x + framesa.WidthM;
                    }

                    if (framesa.P1M.y + framesa.HeightM+ framesa.ArcHeightM > maxY)
                    {
                        maxY = framesa.P1M.y + framesa.HeightM + framesa.ArcHeightM;
                    }
                }
                if (item.Value.TypeName == "FrameCA")
                {
                    FrameCA frameCA = item.Value as FrameCA;
                    if (frameCA.P1M.x < minX)
                    {
                        minX = frameCA.P1M.x;
                    }
                    if (frameCA.P1M.y < minY)
                    {
                        minY = frameCA.P1M.y;
                    }
                    if (frameCA.P1M.x + frameCA.WidthM > maxX)
                    {
                        maxX = frameCA.P1M.x + frameCA.WidthM;
                    }
                    if (frameCA.P1M.y + frameCA.HeightM + frameCA.ArcHeightM > maxY)
                    {
                        maxY = frameCA.P1M.y + frameCA.HeightM + frameCA.ArcHeightM;
                    }
                }
            }

            // If no frame matched, both sizes stay 0 and the camera centres on the origin.
            widthM = maxX - minX;
            heightM = maxY - minY;
            
            Vector2 position = new Vector2(minX + (maxX - minX) / 2, minY + (maxY - minY) / 2);
            // The camera sits 10 units in front of the design plane, at its centre. The divisor 10
            // in the angle below is this same distance.
            transform.localPosition = new Vector3(position.x, position.y, -10);
            if (renderMode == RenderMode.DoubleRender)
            {
                // Unity's fieldOfView is the vertical angle, so the width is divided by aspect and
                // the larger of the two fits. Example: a 4 by 2 design with aspect 2 gives max(2,
                // 2) = 2, then atan(2*0.5/10) = atan(0.1), about 5.71 degrees, doubled to about
                // 11.42.
                renderCamera.fieldOfView = 2 * VirtualCCHelper.ConvertRadiansToDegrees((float)System.Math.Atan(System.Math.Max((maxY - minY), (maxX - minX) / renderCamera.aspect) * 0.5f / 10));       
            }
            else if (renderMode == RenderMode.SignalRernder)
            {
                // Same fit, but 0.8 is added to both extents to leave a margin around the single
                // snapshot.
                renderCamera.fieldOfView = 2 * VirtualCCHelper.ConvertRadiansToDegrees((float)System.Math.Atan(System.Math.Max((maxY - minY + 0.8f), 
                                               (maxX - minX + 0.8f) / renderCamera.aspect) * 0.5f / 10));                
            }
        }

        /// <summary>
        /// Hides labels and dimension bars so they stay out of the images, then fits the camera. It
        /// then renders once per asset under Resources Textures/Profile at the scaled screen size;
        /// at Middle, a 1080 by 1920 screen becomes 2160 by 3840.
        /// </summary>
        private void SaveCapture(string _path,string _folderName)
        {
            currentAmout = 0;
            SetDraw();
            SetCamera();
            Object[] textureArray = Resources.LoadAll("Textures/Profile/");
            var scale = GetRenderLevelScale();
            StartCoroutine(CaptureTexture(textureArray, renderCamera, new Rect(0, 0, Screen.width*scale, Screen.height*scale),
                _path,_folderName));
        }

        /// <summary>
        /// Unlike SaveCapture, it leaves labels as they are and renders one image with no bar
        /// texture.
        /// </summary>
        private void SavePhotp(string _path,string _folderName)
        {
            currentAmout = 0;
            SetCamera();
            var scale = GetRenderLevelScale();
            StartCoroutine(CaptureTexture(renderCamera, new Rect(0, 0, Screen.width*scale, Screen.height*scale), _path,_folderName));
        }

        /// <summary>
        /// Switches the object's own MeshRenderer and the first LineRenderer found on it or below
        /// it, then repeats for every child. Deeper line renderers are reached through this
        /// recursion.
        /// </summary>
        private void UpdateGameObject(GameObject _obj, bool _value)
        {
            if (_obj != null)
            {
                MeshRenderer meshRenderer = _obj.GetComponent<MeshRenderer>();
                if (meshRenderer != null)
                {
                    meshRenderer.enabled = _value;
                }
                LineRenderer lineRenderer = _obj.GetComponentInChildren<LineRenderer>();
                if (lineRenderer != null)
                {
                    lineRenderer.enabled = _value;
                }
                foreach (Transform childg in _obj.transform)
                {
                    UpdateGameObject(childg.gameObject, _value);
                }
            }
        }

        /// <summary>
        /// Each frame type is cast to its own class to reach its label objects, and the entry is
        /// skipped if the cast fails. FrameBEW also hides its upper and left labels, and FrameSA
        /// also hides its arc bar list.
        /// </summary>
        private void SetDraw()
        {

            foreach (var item in VirtualCCHelper.ReleationMap)
            {
                if (item.Value.TypeName == "Frame")
                {
                    var tmp = item.Value as Frame;
                    if (tmp != null)
                    {
                        UpdateAllText(tmp.AttachObject.gameObject, false);
                        tmp.HBarInfoList.ForEach(a =>
                        {
                            a.AttachObject.SetActive(false);
                        });
                        tmp.VBarInfoList.ForEach(a =>
                        {
                            a.AttachObject.SetActive(false);
                        });
                        tmp.hDownInfoLabel.AttachObject.SetActive(false);
                        tmp.vRightInfoLabel.AttachObject.SetActive(false);
                    }
                }
                else if (item.Value.TypeName == "FrameBEW")
                {
                    var tmp = item.Value as FrameBEW;
                    if (tmp != null)
                    {
                        UpdateAllText(tmp.AttachObject.gameObject, false);
                        tmp.HBarInfoList.ForEach(a =>
                        {
                            a.AttachObject.SetActive(false);
                        });
                        tmp.VBarInfoList.ForEach(a =>
                        {
                            a.AttachObject.SetActive(false);
                        });
                        tmp.hUpInfoLabel.AttachObject.SetActive(false);
                        tmp.hDownInfoLabel.AttachObject.SetActive(false);
                        tmp.vRightInfoLabel.AttachObject.SetActive(false);
                        tmp.vLeftInfoLabel.AttachObject.SetActive(false);
                    }
                }else if (item.Value.TypeName == "FrameTR")
                {
                    var tmp = item.Value as FrameTR;
                    if (tmp != null)
                    {
                        UpdateAllText(tmp.AttachObject.gameObject, false);
                        tmp.HBarInfoList.ForEach(a =>
                        {
                            a.AttachObject.SetActive(false);
                        });
                        tmp.VBarInfoList.ForEach(a =>
                        {
                            a.AttachObject.SetActive(false);
                        });
                        tmp.hDownInfoLabel.AttachObject.SetActive(false);
                        tmp.vRightInfoLabel.AttachObject.SetActive(false);
                    }
                } 
                else if (item.Value.TypeName == "FrameSA")
                {
                    var tmp = item.Value as FrameSA;
                    if (tmp != null)
                    {
                        UpdateAllText(tmp.AttachObject.gameObject, false);
                        tmp.HBarInfoList.ForEach(a =>
                        {
                            a.AttachObject.SetActive(false);
                        });
                        tmp.VBarInfoList.ForEach(a =>
                        {
                            a.AttachObject.SetActive(false);
                        });
                        tmp.ArcVBarInfoList.ForEach(a =>
                        {
                            a.AttachObject.SetActive(false);
                        });
                        tmp.hDownInfoLabel.AttachObject.SetActive(false);
                        tmp.vRightInfoLabel.AttachObject.SetActive(false);
                    }
                }
                else if (item.Value.TypeName == "FrameCA")
                {
                    var tmp = item.Value as FrameCA;
                    if (tmp != null)
                    {
                        UpdateAllText(tmp.AttachObject.gameObject, false);
                        tmp.HBarInfoList.ForEach(a =>
                        {
                            a.AttachObject.SetActive(false);
                        });
                        tmp.VBarInfoList.ForEach(a =>
                        {
                            a.AttachObject.SetActive(false);
                        });
                        tmp.hDownInfoLabel.AttachObject.SetActive(false);
                        tmp.vRightInfoLabel.AttachObject.SetActive(false);
                    }
                }
            }
        }

        private void UpdateAllLine(GameObject _obj, bool _value)
        {

            // GetComponentInChildren checks this object first and then its descendants. The
            // recursion below reaches the rest.
            LineRenderer lineRenderer = _obj.GetComponentInChildren<LineRenderer>();
            if (lineRenderer != null)
            {
                lineRenderer.enabled = _value;
            }

            if (_value)
            {
                foreach (Transform childg in _obj.transform)
                {
                    {
                        UpdateAllLine(childg.gameObject, true);
                    }
                }
            }
            else
            {
                foreach (Transform childg in _obj.transform)
                {
                    {
                        UpdateAllLine(childg.gameObject, false);
                    }
                }
            }
        }

        private void UpdateAllText(GameObject _obj, bool _value)
        {
            // The check finds a TextMesh anywhere below, but the switch applies to this object's
            // own MeshRenderer. So every ancestor of a TextMesh is toggled, not only the text
            // object itself.
            TextMesh textMesh = _obj.GetComponentInChildren<TextMesh>();
            if (textMesh != null)
            {
                var child = _obj;
                MeshRenderer meshRenderer = child.GetComponent<MeshRenderer>();
                if (meshRenderer != null)
                {
                    meshRenderer.enabled = _value;
                }
            }

            foreach (Transform childg in _obj.transform)
            {
                {
                    var child = childg;
                    UpdateAllText(child.gameObject, _value);
                }
            }
        }

        /// <summary>
        /// Multiplier for the screen width and height that gives the capture size. Any other level
        /// falls back to 1.
        /// </summary>
        private float GetRenderLevelScale()
        {
            float scale = 1.0f;
            if (renderLevel == KShowRenderLevel.XLow)
            {
                scale = 0.5f;
            }
            else if (renderLevel == KShowRenderLevel.Low)
            {
                scale = 1f;
            }
            else if (renderLevel == KShowRenderLevel.Middle)
            {
                scale = 2.0f;
            }
            else if (renderLevel == KShowRenderLevel.Hight)
            {
                scale = 4.0f;
            }
            else if (renderLevel == KShowRenderLevel.XHight)
            {
                scale = 8.0f;
            }
            else
            {
                scale = 1.0f;
            }
            return scale;
        }

        /// <summary>
        /// Seconds for each level: 0.5 for Middle and for any other level.
        /// </summary>
        private float GetRenderLevelTime()
        {
            float time = 0.5f;
            if (renderLevel == KShowRenderLevel.XLow)
            {
                time = 0.1f;
            }
            else if (renderLevel == KShowRenderLevel.Low)
            {
                time = 0.2f;
            }
            else if (renderLevel == KShowRenderLevel.Middle)
            {
                time = 0.5f;
            }
            else if (renderLevel == KShowRenderLevel.Hight)
            {
                time = 2.0f;
            }
            else if (renderLevel == KShowRenderLevel.XHight)
            {
                time = 5.0f;
            }
            else
            {
                time = 0.5f;
            }
            return time;
        }
        
        /// <summary>
        /// For each texture, the coroutine applies it to barMaterial and waits one frame so the
        /// change is drawn. It then renders the camera manually into a new RenderTexture with a
        /// 32-bit depth buffer.
        /// </summary>
        private IEnumerator CaptureTexture(Object[] TextObjectArray, Camera mCamera, Rect mRect,string _path,string _folderName)
        {
            Debug.Log("mRect width:" + mRect.width + "  height:" + mRect.height);
            ossPath.Clear();
            for (var i = 0; i < TextObjectArray.Length; ++i)
            {
                // Logs the entry for this file before rendering; the result is appended after the
                // upload.
                MessageCenter.text += "[" + (i + 1) + "/" + TextObjectArray.Length +"]    文件："+ (i + 1) + "     上传中...";
                int width = (int) mRect.width;
                int height = (int) mRect.height;
                // The local name is the index, a dash and the asset name, e.g. 0-wood.png. The
                // index keeps names distinct when two assets share a name.
                string largefullPath = _path  + i.ToString() + "-" + TextObjectArray[i].name + ".png";

                // Every asset in the folder must be a Texture2D, or this cast throws and ends the
                // coroutine.
                barMaterial.mainTexture = (Texture2D) TextObjectArray[i];
                yield return new WaitForEndOfFrame();
                RenderTexture mRender = new RenderTexture(width, height, 32);
                mCamera.targetTexture = mRender;
                mCamera.Render();
                // ReadPixels copies from whichever RenderTexture is active, so it is set before
                // the read and cleared after.
                RenderTexture.active = mRender;
                Texture2D mTexture = new Texture2D(width, height, TextureFormat.RGBA32, false);
                mTexture.ReadPixels(mRect, 0, 0);
                mTexture.Apply();
                mCamera.targetTexture = null;
                RenderTexture.active = null;
                Destroy(mRender);
                // Yielding the texture only waits one frame. The yields stay outside the try
                // because C# does not allow yield return inside a try block that has a catch
                // clause.
                yield return mTexture;

                try
                {
                    byte[] byteLarges = mTexture.EncodeToPNG();
                    System.IO.File.WriteAllBytes(largefullPath, byteLarges);
                    // First half of this file's step: once the file is written, progress is 50
                    // times the finished count over the total, e.g. 16.67 for the first of three.
                    currentAmout = 50f*(i + 1) / TextObjectArray.Length;
                    SetUI();
                    mTexture = null;
                    byteLarges = null;
                    Resources.UnloadUnusedAssets();
                    System.GC.Collect();
                   // The upload key has no dash between index and name, unlike the local file
                   // name.
                   string key = string.Format("{0}/{1}", _folderName, i.ToString() + TextObjectArray[i].name + ".png");
                   // StartCoroutine runs UpLoadFile up to its first yield immediately, and the
                   // upload call comes before that yield. So the URI is already in ossPath on the
                   // next line.
                   StartCoroutine(this.UpLoadFile(largefullPath, key, ossPath));
                   // Integer arithmetic truncates here: the first of three gives 100/3 = 33, and
                   // the last gives exactly 100.
                   currentAmout = 100*(i + 1) / TextObjectArray.Length; 
                   SetUI();
                   if (System.IO.File.Exists(largefullPath))
                   {
                       // The PNG is removed once uploaded, so the folder is empty when DelFolder
                       // runs.
                       System.IO.File.Delete(largefullPath);
                   }
                   MessageCenter.text += "      上传成功\n";
                   // Shows the link UpLoadFile just added, or an earlier one if nothing was added.
                   MessageCenter.text += "     Path：" + ossPath.LastOrDefault() + "\n";

                }
                catch (System.Exception ex)
                {
                    // A failed write or upload is logged, and the loop moves on to the next
                    // texture.
                    MessageCenter.text += "上传失败         原因:" + ex.ToString() + "\n";
                }
            }
            // Restores the bar texture, removes the folder and re-enables the send and close
            // controls, even if some files failed.
            barMaterial.mainTexture = barOriTexture;
            DelFolder();
            SendBtnObject.SetActive(true);
            CloseBtn.interactable = true;
            MessageCenter.text += "所有文件上传成功\n";
        }

        private IEnumerator CaptureTexture(Camera mCamera, Rect mRect,string _path,string _folderName)
        {
            Debug.Log("mRect width:" + mRect.width + "  height:" + mRect.height);
            // Clears ossPath so only this snapshot's link is sent.
            ossPath.Clear();
            int width = (int) mRect.width;
            int height = (int) mRect.height;
            string largefullPath = _path  + "cc.png";

            // No bar texture is set, so the bars render with the material's texture cleared.
            barMaterial.mainTexture = null;
            yield return new WaitForEndOfFrame();
            RenderTexture mRender = new RenderTexture(width, height, 32);
            mCamera.targetTexture = mRender;
            mCamera.Render();
            RenderTexture.active = mRender;
            Texture2D mTexture = new Texture2D(width, height, TextureFormat.RGBA32, false);
            mTexture.ReadPixels(mRect, 0, 0);
            mTexture.Apply();
            mCamera.targetTexture = null;
            RenderTexture.active = null;
            Destroy(mRender);
            yield return mTexture;

            try
            {
                byte[] byteLarges = mTexture.EncodeToPNG();
                System.IO.File.WriteAllBytes(largefullPath, byteLarges);
                currentAmout = 50f;
                SetUI();
                mTexture = null;
                byteLarges = null;
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                // The single image always uses the key folderName/cc.png.
                string key = string.Format("{0}/{1}", _folderName, "cc.png");
                StartCoroutine(this.UpLoadFile(largefullPath, key, ossPath));
                currentAmout = 100f;
                SetUI();
                if (System.IO.File.Exists(largefullPath))
                {
                    System.IO.File.Delete(largefullPath);
                }
                MessageCenter.text += "      上传成功\n";
                MessageCenter.text += "     Path：" + ossPath.LastOrDefault() + "\n";

            }
            catch (System.Exception ex)
            {
                MessageCenter.text += "上传失败         原因:" + ex.ToString() + "\n";
            }
            DelFolder();
            barMaterial.mainTexture = barOriTexture;
            SendBtnObject.SetActive(true);
            CloseBtn.interactable = true;
            MessageCenter.text += "所有文件上传成功\n";
        }


        /// <summary>
        /// Builds a two-level JSON message. The inner object holds the links and design size; the
        /// outer object holds the inner type's name and its JSON text. DoubleRender sends every
        /// path and SignalRender only the first. The outer JSON is URL-escaped and appended to
        /// TargetScheme. In any other mode, nothing is opened.
        /// </summary>
        private void OpenURL()
        {
            try
            {
                JsonKShowData jsonKShowData = null;
                if (renderMode == RenderMode.DoubleRender)
                {
                    var JsonKShowRenderData = new JsonKShowRenderData(ossPath, widthM, heightM);
                    var jsonKShowRenderJson = JsonUtility.ToJson(JsonKShowRenderData);
                    jsonKShowData = new JsonKShowData(JsonKShowRenderData.GetType().ToString(), jsonKShowRenderJson);
                }
                else if(renderMode == RenderMode.SignalRernder)
                {
                    var jsonKShowSignalRenderData = new JsonKShowSignalRenderData(ossPath.FirstOrDefault(), widthM, heightM);
                    var jsonKShowSignalRenderJson = JsonUtility.ToJson(jsonKShowSignalRenderData);
                    
                    Debug.Log("jsonKShowSignalRenderData:" + jsonKShowSignalRenderJson);
                    jsonKShowData = new JsonKShowData(jsonKShowSignalRenderData.GetType().ToString(), jsonKShowSignalRenderJson);
                }
                if(jsonKShowData == null){
                    return;
                }
                string json = JsonUtility.ToJson(jsonKShowData);
                string url = VirtualCCHelper.TargetScheme + WWW.EscapeURL(json);

                // Every platform branch makes the same call.
                if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    Application.OpenURL(url);
                }
                else if (Application.platform == RuntimePlatform.Android)
                {
                    Application.OpenURL(url);
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    Application.OpenURL(url);
                }
                else
                {
                    Application.OpenURL(url);
                }
            }
            catch (System.Exception ex)
            {
                // Failures are only logged; SendSolraTro has already hidden the send button by this
                // point.
                Debug.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// The label shows the truncated whole percent, so 33.3 becomes 33%. The image fill takes a
        /// value from 0 to 1.
        /// </summary>
        private void SetUI()
        {
            indicator.text = ((int) currentAmout).ToString() + "%";
            this.process.fillAmount = currentAmout / 100.0f;
        }

        /// <summary>
        /// The upload call runs before the only yield. If there is no client, nothing is added, and
        /// the caller's LastOrDefault shows the previous entry or null.
        /// </summary>
        private IEnumerator UpLoadFile(string largefullPath, string key, List<string> ossPath)
        {
            if (ossApi == null)
            {

                Debug.LogError("ossApi is null");
            }
            else
            {
                string uri = ossApi.UploadFile(largefullPath, key, false);
                ossPath.Add(uri);

            }

            yield return null;
        }

        /// <summary>
        /// Samples the source bilinearly at normalized coordinates j/width and i/height, so the
        /// last column samples just short of 1. The result keeps the source format and has no
        /// mipmaps.
        /// </summary>
        private Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
        {
            Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, false);
            float incX = 1.0f / targetWidth;
            float incY = 1.0f / targetHeight;
            for (int i = 0; i < result.height; ++i)
            {
                for (int j = 0; j < result.width; ++j)
                {
                    Color newColor = source.GetPixelBilinear((float) j / (float) result.width,
                        (float) i / (float) result.height);
                    result.SetPixel(j, i, newColor);
                }
            }
            result.Apply();
            return result;
        }

        /// <summary>
        /// The mode must be set first because SetCamera and OpenURL branch on it. With no network,
        /// only a message is logged and the close button stays usable. Otherwise, close and send
        /// stay locked until the coroutine ends.
        /// </summary>
        public void DoubleRender()
        {
            renderMode = RenderMode.DoubleRender;
            Progress.SetActive(true);
            MessageCenter.text += "开始渲染\n";
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                MessageCenter.text += "网络不可用\n";
                CloseBtn.interactable = true;
            }
            else
            {
                CloseBtn.interactable = false;
                MessageCenter.text += "已连接Wifi\n";
                SendBtnObject.SetActive(false);
                CreateFolder();
                SaveCapture(FolderPath,folderName);
            }
        }

        /// <summary>
        /// Same flow as DoubleRender, but takes one snapshot through SavePhotp.
        /// </summary>
        public void SignalRender()
        {
            renderMode = RenderMode.SignalRernder;
            Progress.SetActive(true);
            MessageCenter.text += "开始渲染\n";
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                MessageCenter.text += "网络不可用\n";
                CloseBtn.interactable = true;
            }
            else
            {
                CloseBtn.interactable = false;
                MessageCenter.text += "已连接Wifi\n";
                SendBtnObject.SetActive(false);
                CreateFolder();
                SavePhotp(FolderPath,folderName);
            }
        }

        /// <summary>
        /// Static folder name shared as the prefix of every OSS key; each CreateFolder call
        /// replaces it.
        /// </summary>
        public static string folderName = "Demo";
        private void CreateFolder()
        {
            // A timestamp plus a random number. Random.Range with integers excludes the upper
            // bound, so the suffix runs from 1000 to 9998.
            folderName = string.Format("{0:yyyy-MMdd-HHmmss}", System.DateTime.Now) + "-" + Random.Range(1000, 9999);
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
            {
                // Desktop builds write beside the data folder. Everything after the last slash is
                // cut off, so /App/App_Data gives /App/LocalDB/<name>/.
                string outStr = Application.dataPath;
                outStr = outStr.Substring(0, outStr.LastIndexOf("/"));
                FolderPath = outStr + "/LocalDB/" + folderName + "/";
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                // Mobile platforms use persistentDataPath, which the app can write to there.
                FolderPath = Application.persistentDataPath + "/LocalDB/" + folderName + "/";
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                FolderPath = Application.persistentDataPath + "/LocalDB/" + folderName + "/";
            }
            else
            {
                string outStr = Application.dataPath;
                outStr = outStr.Substring(0, outStr.LastIndexOf("/"));
                FolderPath = outStr + "/LocalDB/" + folderName + "/";
            }
            if (!System.IO.Directory.Exists(FolderPath))
            {
                //创建pic文件夹 
                System.IO.Directory.CreateDirectory(FolderPath);
            }
        }

        /// <summary>
        /// Directory.Delete without the recursive flag removes only an empty folder, so this relies
        /// on each PNG having been deleted after its upload.
        /// </summary>
        private void DelFolder()
        {
            if (System.IO.Directory.Exists(FolderPath))
            {
                System.IO.Directory.Delete(FolderPath);
            }
        }

        /// <summary>
        /// Hides the send button and progress panel before opening the viewer app, so each capture
        /// is sent once.
        /// </summary>
        public void SendSolraTro()
        {
            SendBtnObject.SetActive(false);
            Progress.SetActive(false);
            OpenURL();
        }
    }
}
