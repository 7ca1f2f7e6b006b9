/*
 * Exports the current window design as a JSON geometry file and hands that file to the CAD loader,
 * showing an animated busy mask while it works. Init must run first: it finds the mask and its
 * circle image and builds two paused tweens that make the circle sweep and change colour. GenCAD
 * starts a coroutine that shows the mask, resumes tweens and runs genCADJson on a worker thread.
 * genCADJson walks every Frame in VirtualCCHelper.ReleationMap, turns its bars, fixed glass, glass
 * leaves and screen leaves into outlines with fixed depth offsets, serializes them and writes the
 * file. The resulting path comes back on the main thread, where it goes to LoadCAD, the tweens are
 * paused and the mask is hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;
using System.Collections;
using strange.extensions.signal.impl;
using DG.Tweening;
using UnityEngine.UI;
using DG.Tweening.Core;
using System.IO;
using Assets.Scripts.Comm;
using System;
using BrivoTra.Window;
using UniRx;
using Utils;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System.Text;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using Assets.Scripts.Interface;

namespace Assets.Scripts.Views
{
    //C#生成CAD图纸
    public class CCCADGroupView : View
    {
        /// <summary>
        /// Root of the exporter UI; Init looks up Mask and Mask/Panel/Circle beneath it, so this
        /// must be assigned before Init runs.
        /// </summary>
        public GameObject SelfGameObject;
        private GameObject maskObject;
        private Image circleOutline;
        /// <summary>
        /// Set to Application.dataPath in Init and used as the starting folder of the save dialog;
        /// the two-argument SaveData has a parameter of the same name that hides this field.
        /// </summary>
        private string path;

        internal void Init()
        {
            maskObject = SelfGameObject.transform.Find("Mask").gameObject;
            circleOutline = SelfGameObject.transform.Find("Mask/Panel/Circle").GetComponent<Image>();
            //获取当前应用程序数据路径 分析文件夹
            path = Application.dataPath;
            // Paused colour tween created up front; it only runs once GenCADEnumerator calls
            // DOTween.PlayAll, which resumes every tween in the scene, not just these.
            circleOutline.DOColor(RandomColor(), 1f).SetEase(Ease.Linear).Pause();
            // Spinner: the fill drains from its current amount to 0 over 1.5 s and restarts
            // forever (-1 loops); after each pass the sweep direction flips and a new 1 s tween
            // moves to another random colour. It is created paused so it only runs while the mask
            // is shown.
            circleOutline.DOFillAmount(0f, 1.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart).OnStepComplete(
                 () =>
                 {
                     circleOutline.fillClockwise = !circleOutline.fillClockwise;
                     circleOutline.DOColor(RandomColor(), 1f).SetEase(Ease.Linear);
                 }).Pause();
        }

        /// <summary>
        /// Returns an opaque colour with each RGB channel drawn independently between 0 and 1.
        /// </summary>
        Color RandomColor()
        {
            return new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1);
        }

        public Signal<string> InfoSignal = new Signal<string>();

        /// <summary>
        /// Entry point for an export; Init must have run, since the coroutine uses maskObject at
        /// once. Returns immediately while the work continues over later frames.
        /// </summary>
        internal void GenCAD()
        {
            Debug.Log("Gen CAD Files");

            StartCoroutine(GenCADEnumerator());
        }

        /// <summary>
        /// Pressing L calls LoadCAD with no path, separate from the export flow.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.L))
            {
                WindowGameObjectSingleton.GetInstance().LoadCAD();
            }
        }

        IEnumerator GenCADEnumerator()
        {
            maskObject.SetActive(true);
            // Resumes all tweens, including the paused spinner and colour tweens built in Init.
            DG.Tweening.DOTween.PlayAll();
            // Yields briefly so Unity can render the mask before the export work starts.
            yield return new WaitForSeconds(0.01f);
            // genCADJson runs on a worker thread through Observable.Start and reads
            // VirtualCCHelper.ReleationMap from there, so the frame loop does not block rendering
            // of the spinner.
            UniRx.IObservable<string> threadGenJson = Observable.Start(() =>
            {
                return genCADJson();
            });
            // WhenAll over the single source yields an array, so xs[0] is the path genCADJson
            // returned; ObserveOnMainThread moves the callback back to Unity's main thread, where
            // LoadCAD, DOTween and SetActive are called.
            Observable.WhenAll(threadGenJson)
                .ObserveOnMainThread()
                .Subscribe(xs =>
                {
                    Debug.Log("Path:" + xs[0]);
                    WindowGameObjectSingleton.GetInstance().LoadCAD(xs[0]);
                    // Pauses every tween globally, which stops the spinner until the next export.
                    DOTween.PauseAll();
                    maskObject.SetActive(false);
                });

        }
        /// <summary>
        /// Builds one Json_WindowItem per Frame and returns the path of the written JSON file.
        /// Geometry is in metres; each outline is a closed five-point loop whose last point repeats
        /// the first, with z holding a depth offset. With no frames in the map, an empty WindowList
        /// is still serialized and saved.
        /// </summary>
        private string genCADJson()
        {
            Json_Window json_Window = new Json_Window();
            List<Json_WindowItem> jsonWindowItemList = new List<Json_WindowItem>();

            json_Window.WindowList = jsonWindowItemList;
            //玻璃扇横梁和玻璃的偏移
            float glassLeafCrossMullion = 0.00685f;
            //固定玻璃与玻璃压线的偏移
            float fixGlassYXCross = 0.004f;
            // Gap between a glass leaf's inner edge and its glass, used with glassLeafCrossMullion
            // to size the leaf glass inset.
            float leafGlassCrossLeaf = 0.01f;
            //玻璃扇的 Z轴的偏移量
            float glassLeafZOffset = 0.0315f;
            //纱扇的 Z轴的偏移量
            float screenLeafZOffset = 0.0075f;

            // Same total depth recorded on every window item.
            float maxDepthm = 0.075f;
            // Entries are picked by their TypeName string; an entry with any other TypeName is
            // skipped, as is one that fails the as-cast to Frame.
            foreach (KeyValuePair<int, CCBase> releationItem in VirtualCCHelper.ReleationMap)
            {
                if (releationItem.Value.TypeName == "Frame")
                {
                    Frame frameItem = releationItem.Value as Frame;

                    if (frameItem != null)
                    {
                        Json_WindowItem json_WindowItem = new Json_WindowItem();
                        jsonWindowItemList.Add(json_WindowItem);
                        json_WindowItem.MaxDepthM = maxDepthm;
                        // Frame outline from its corners P1M and P2M at z 0, starting and ending
                        // at (P1M.x, P2M.y).
                        List<Vector3> frameMVector3List = new List<Vector3>()
                        {
                           new Vector3(frameItem.P1M.x, frameItem.P2M.y, 0),
                           new Vector3(frameItem.P1M.x, frameItem.P1M.y, 0),
                           new Vector3(frameItem.P2M.x, frameItem.P1M.y, 0),
                           new Vector3(frameItem.P2M.x, frameItem.P2M.y, 0),
                           new Vector3(frameItem.P1M.x, frameItem.P2M.y, 0),
                        };
                        json_WindowItem.Frame = new Json_WindowItem_Frame()
                        {
                            Path = frameMVector3List
                        };

                        json_WindowItem.MullionList = new List<Json_WindowItem_Bar>();
                        // Each bar in HVBarList becomes a mullion given by its two centre points.
                        frameItem.HVBarList.ForEach((item) =>
                        {
                            json_WindowItem.MullionList.Add(new Json_WindowItem_Bar { P1 = item.P1MCenter, P2 = item.P2MCenter });
                        });

                        json_WindowItem.FixGlassList = new List<Json_WindowItem_FixGlass>();

                        // First of two passes over the frame's children: this one takes only
                        // Glass, the next takes GlassLeaf and ScreenLeaf, and children with any
                        // other TypeName are ignored.
                        frameItem.CCBaseList.ForEach((x) =>
                        {
                            if (x.TypeName == "Glass")
                            {
                                Glass glassItem = (Glass)x;
                                if (glassItem != null)
                                {
                                    Json_WindowItem_FixGlass json_WindowItem_FixGlass = new Json_WindowItem_FixGlass();
                                    //固定玻璃的厚度
                                    float fixGlassDepth = 0.005f;
                                    //固定玻璃偏移框1的量
                                    float firstFixedGlassZOffset = 0.024f;
                                    //固定玻璃偏移框2的量
                                    float secondFixedGlassZOffset = 0.038f;
                                    // Only Normal glass yields points; for any other type the list
                                    // is empty, so both pane outlines get no points.
                                    List<Vector2> galsaRenResult = GetFixedGlassPoint(glassItem);

                                    List<Vector3> firstGlassVector3List = new List<Vector3>();
                                    // The same outline is written twice, at z 0.024 and 0.038,
                                    // giving the two faces of the pane.
                                    galsaRenResult.ForEach((vector2Item) =>
                                    {
                                        firstGlassVector3List.Add(new Vector3(vector2Item.x, vector2Item.y, firstFixedGlassZOffset));
                                    });
                                    List<Vector3> secondGlassVector3List = new List<Vector3>();
                                    galsaRenResult.ForEach((vector2Item) =>
                                    {
                                        secondGlassVector3List.Add(new Vector3(vector2Item.x, vector2Item.y, secondFixedGlassZOffset));
                                    });

                                    List<Vector3> fixGlassYXPtVector3List = new List<Vector3>();
                                    // Bead outline: the glass outline offset through
                                    // OutSideEnlarge by fixGlassYXCross (0.004) and placed at z 0.
                                    MathUtils.OutSideEnlarge(galsaRenResult, fixGlassYXCross).ForEach((vector2Item) =>
                                    {
                                        fixGlassYXPtVector3List.Add(new Vector3(vector2Item.x, vector2Item.y, 0));
                                    });

                                    json_WindowItem_FixGlass.FixedGlassDepth = fixGlassDepth;
                                    json_WindowItem_FixGlass.FirstGlassVector3List = firstGlassVector3List;
                                    json_WindowItem_FixGlass.SecondGlassVector3List = secondGlassVector3List;
                                    json_WindowItem_FixGlass.FixGlassYXPtVector3List = fixGlassYXPtVector3List;
                                    json_WindowItem.FixGlassList.Add(json_WindowItem_FixGlass);
                                }
                            }
                        });
                        json_WindowItem.GlassLeafList = new List<Json_WindowItem_GlassLeaf>();
                        json_WindowItem.ScreenLeafList = new List<Json_WindowItem_ScreenLeaf>();
                        json_WindowItem.BBList = new List<Json_WindowItem_BB>();
                        frameItem.CCBaseList.ForEach((item) =>
                        {
                            if (item.TypeName == "GlassLeaf")
                            {
                                GlassLeaf glassLeafItem = (GlassLeaf)item;
                                if (glassLeafItem != null)
                                {
                                    Json_WindowItem_GlassLeaf json_WindowItem_GlassLeaf = new Json_WindowItem_GlassLeaf();
                                    // A GlassLeaf entry and a BB entry are added together, so
                                    // GlassLeafList and BBList stay index-aligned; both are added
                                    // before being filled, which works because the lists hold
                                    // references.
                                    json_WindowItem.GlassLeafList.Add(json_WindowItem_GlassLeaf);

                                    Json_WindowItem_BB json_WindowItem_BB = new Json_WindowItem_BB();
                                    json_WindowItem.BBList.Add(json_WindowItem_BB);

                                    List<Vector2> glassLeafPath = new List<Vector2>()
                                    {
                                       new Vector2(item.P1M.x, item.P2M.y),
                                       new Vector2(item.P1M.x, item.P1M.y),
                                       new Vector2(item.P2M.x, item.P1M.y),
                                       new Vector2(item.P2M.x, item.P2M.y),
                                       new Vector2(item.P1M.x, item.P2M.y),
                                    };

                                    List<Vector3> leafPtVector3List = new List<Vector3>();
                                    // Leaf outline offset through OutSideEnlarge by
                                    // glassLeafCrossMullion and placed at the glass leaf depth of
                                    // 0.0315.
                                    MathUtils.OutSideEnlarge(glassLeafPath, glassLeafCrossMullion).ForEach((vector2Item) =>
                                    {
                                        leafPtVector3List.Add(new Vector3(vector2Item.x, vector2Item.y, glassLeafZOffset));
                                    });
                                    //玻璃扇玻璃的厚度
                                    float leafGlassDepth = 0.005f;
                                    //玻璃扇玻璃偏移玻璃扇1的量
                                    float firstFixedGlassZOffset = 0.041f;
                                    //玻璃扇玻璃偏移玻璃扇2的量
                                    float secondFixedGlassZOffset = 0.055f;

                                    // Inset from the leaf outline to its glass: the leaf profile
                                    // width less the two gaps. Example: a _leafWidthM of 0.06
                                    // gives 0.06 - 0.00685 - 0.01 = 0.04315.
                                    float inSizeEnlarge = glassLeafItem._leafWidthM - glassLeafCrossMullion - leafGlassCrossLeaf;
                                    List<Vector3> firstLeafGlassVector3List = new List<Vector3>();
                                    // The inset outline is written at z 0.041 and again at 0.055
                                    // for the two faces of the leaf glass; InSideEnlarge is called
                                    // once per face with the same arguments.
                                    MathUtils.InSideEnlarge(glassLeafPath, inSizeEnlarge).ForEach((vector2Item) =>
                                    {
                                        firstLeafGlassVector3List.Add(new Vector3(vector2Item.x, vector2Item.y, firstFixedGlassZOffset));
                                    });
                                    List<Vector3> secondLeafGlassVector3List = new List<Vector3>();
                                    MathUtils.InSideEnlarge(glassLeafPath, inSizeEnlarge).ForEach((vector2Item) =>
                                    {
                                        secondLeafGlassVector3List.Add(new Vector3(vector2Item.x, vector2Item.y, secondFixedGlassZOffset));
                                    });

                                    //BB面玻璃扇外扩的量
                                    float BB = 0.00524f;
                                    List<Vector3> bbPath = new List<Vector3>();
                                    // BB outline: the leaf rectangle enlarged outward by 0.00524
                                    // and placed at z 0.
                                    MathUtils.OutSideEnlarge(glassLeafPath, BB).ForEach((vector2Item) =>
                                    {
                                        bbPath.Add(new Vector3(vector2Item.x, vector2Item.y, 0));
                                    });

                                    json_WindowItem_GlassLeaf.ZOffset = glassLeafZOffset;
                                    json_WindowItem_GlassLeaf.LeafGlassDepth = leafGlassDepth;
                                    json_WindowItem_GlassLeaf.Path = leafPtVector3List;
                                    json_WindowItem_GlassLeaf.FirstLeafGlassVector3List = firstLeafGlassVector3List;
                                    json_WindowItem_GlassLeaf.SecondLeafGlassVector3List = secondLeafGlassVector3List;
                                    json_WindowItem_BB.Path = bbPath;
                                }
                            }
                            //纱扇
                            if (item.TypeName == "ScreenLeaf")
                            {
                                // A screen leaf is a single outline with no glass: its rectangle
                                // shrunk through InSideEnlarge by 0.01 and placed at z 0.0075.
                                ScreenLeaf screenLeafItem = (ScreenLeaf)item;
                                if (screenLeafItem != null)
                                {
                                    Json_WindowItem_ScreenLeaf json_WindowItem_ScreenLeaf = new Json_WindowItem_ScreenLeaf();
                                    json_WindowItem.ScreenLeafList.Add(json_WindowItem_ScreenLeaf);

                                    //纱扇内缩的大小
                                    float screenLeafInSizeEnlarge = 0.01f;

                                    List<Vector2> screenLeafPath = new List<Vector2>()
                                    {
                                       new Vector2(item.P1M.x, item.P2M.y),
                                       new Vector2(item.P1M.x, item.P1M.y),
                                       new Vector2(item.P2M.x, item.P1M.y),
                                       new Vector2(item.P2M.x, item.P2M.y),
                                       new Vector2(item.P1M.x, item.P2M.y),
                                    };

                                    List<Vector3> leafPtVector3List = new List<Vector3>();
                                    MathUtils.InSideEnlarge(screenLeafPath, screenLeafInSizeEnlarge).ForEach((vector2Item) =>
                                    {
                                        leafPtVector3List.Add(new Vector3(vector2Item.x, vector2Item.y, screenLeafZOffset));
                                    });

                                    json_WindowItem_ScreenLeaf.ZOffset = screenLeafZOffset;
                                    json_WindowItem_ScreenLeaf.Path = leafPtVector3List;
                                }
                            }
                        });
                    }
                }
            }
            // Serialized only after every frame is processed; SaveData writes it and returns the
            // same path.
            string strJsonResult = json_Window.SerializeJson();
            // Every platform writes to the temp folder under a new GUID name, so repeated exports
            // never share a file; mobile has no save dialog.
            return SaveData(strJsonResult, VirtualCCHelper.TempFolderName + VirtualCCHelper.GetGuidString(Guid.NewGuid()) + ".json");
        }

        /// <summary>
        /// Turns a glass's corners into a closed five-point outline in the same order as the frame
        /// outline. Only GlassTypeEnum.Normal adds points; any other type returns an empty list.
        /// </summary>
        private List<Vector2> GetFixedGlassPoint(Glass targetGlass)
        {
            List<Vector2> fixedGlassGALSARENResult = new List<Vector2>();
            if (targetGlass.GlassType == GlassTypeEnum.Normal)
            {
                Debug.Log("FixedGlass p1m" + targetGlass.P1M.ToString("F5") + " p2m:" + targetGlass.P2M.ToString("F5"));

                fixedGlassGALSARENResult.Add(new Vector2(targetGlass.P1M.x, targetGlass.P2M.y));
                fixedGlassGALSARENResult.Add(new Vector2(targetGlass.P1M.x, targetGlass.P1M.y));
                fixedGlassGALSARENResult.Add(new Vector2(targetGlass.P2M.x, targetGlass.P1M.y));
                fixedGlassGALSARENResult.Add(new Vector2(targetGlass.P2M.x, targetGlass.P2M.y));
                fixedGlassGALSARENResult.Add(new Vector2(targetGlass.P1M.x, targetGlass.P2M.y));
            }
            //不规则玻璃
            if (targetGlass.VertexArray != null)
            {
                if (targetGlass.VertexArray.Count == 4)
                {

                    Debug.Log("FixedGlass p1m" + targetGlass.P1M.ToString("F5") + " p2m:" + targetGlass.P2M.ToString("F5"));
                }
            }

            return fixedGlassGALSARENResult;
        }
        /// <summary>
        /// Asks for a file name through the native save dialog, starting in path, and writes value
        /// there as UTF-8. Returns the chosen file name, or an empty string when GetSaveFileName
        /// returns false.
        /// </summary>
        private string SaveData(string value)
        {
            SaveFileDlg saveFileDlg = new SaveFileDlg();
            saveFileDlg.structSize = Marshal.SizeOf(saveFileDlg);
            saveFileDlg.filter = "*" + ".json";
            // Blank 256- and 64-character buffers give the dialog room to write the chosen path
            // and title; maxFile and maxFileTitle pass those sizes along.
            saveFileDlg.file = new string(new char[256]);
            saveFileDlg.maxFile = saveFileDlg.file.Length;
            saveFileDlg.fileTitle = new string(new char[64]);
            saveFileDlg.maxFileTitle = saveFileDlg.fileTitle.Length;
            saveFileDlg.initialDir = path;
            saveFileDlg.title = "保存数据";
            saveFileDlg.defExt = "json";//显示文件的类型
            saveFileDlg.flags = 0x00080000 | 0x00001000 | 0x00000800 | 0x00000200 | 0x00000008;
            if (SaveFileDialog.GetSaveFileName(saveFileDlg))
            {
                string str = saveFileDlg.file;
                Debug.Log(str);
                var bytes = System.Text.Encoding.UTF8.GetBytes(value);
                var stream = new FileStream(str, FileMode.Create);
                stream.Write(bytes, 0, bytes.Length);
                stream?.Close();
                return str;
            }
            return string.Empty;
        }

        /// <summary>
        /// Writes value as UTF-8 to path, creating the file or replacing any existing one, and
        /// returns path so the coroutine can pass it to LoadCAD.
        /// </summary>
        private string SaveData(string value, string path)
        {
            Debug.Log(path);
            var bytes = System.Text.Encoding.UTF8.GetBytes(value);
            var stream = new FileStream(path, FileMode.Create);
            stream.Write(bytes, 0, bytes.Length);
            stream?.Close();
            return path;
        }

    }
}
