/*
 * Saves the current design locally, uploads its files to remote storage and records the result on
 * the servers. DoFX is the entry point: it creates or updates the design record under
 * VirtualCCHelper.JsonFileName, writes the local files and links the design to the current order.
 * It then runs the FX_GeneralModel coroutine to export a model, and its callback calls
 * FX_UpFile_Agent_Order. Every UpFile method follows the same pattern: zip the local data, start
 * several uploads at once on background threads, wait for all of them, then return to the main
 * thread to call server APIs. State is shared through static VirtualCCHelper members, so
 * JsonFileName, CurrentSolutionID and MapsFolderPath must be set before the uploads run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using strange.extensions.mediation.impl;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using Assets.Scripts.Models;
using Newtonsoft.Json;
using BestHTTP;
using Assets.Scripts.Comm;
using System.IO;
using UniRx;

namespace Assets.Scripts.Views
{


    public partial class CCCenterView : View
    {
        /// <summary>
        /// Renders mCamera twice, once at full screen size and once at 30% of it, reads each render
        /// into a Texture2D and writes them as PNG files. For a 1920x1080 screen the thumbnail is
        /// 576x324. It must run with StartCoroutine because it first waits for the end of the
        /// frame.
        /// </summary>
        private IEnumerator CaptureTexture(Camera mCamera,string mSmallFileName,string mLargeFileName)
        {
            // The material's current texture is remembered here and assigned back after the files
            // are written, which reverts any change made to it while the coroutine was suspended.
            Texture barOriTexture = barMaterial.mainTexture;
            // Waiting for the end of the frame lets the current frame finish rendering before the
            // camera is redirected.
            yield return new WaitForEndOfFrame();


            //大图生成
            Rect mRect = new Rect(0, 0, Screen.width, Screen.height);
            RenderTexture mRender = new RenderTexture((int)mRect.width, (int)mRect.height, 32);
            // ReadPixels copies from the active render target, so the camera is pointed at the
            // render texture, rendered, and that texture is made active before reading.
            mCamera.targetTexture = mRender;
            mCamera.Render();
            RenderTexture.active = mRender;
            Texture2D mTexture = new Texture2D((int)mRect.width, (int)mRect.height, TextureFormat.RGB24, false);
            mTexture.ReadPixels(mRect, 0, 0);
            mTexture.Apply();
            // Clearing targetTexture and RenderTexture.active restores normal on-screen rendering.
            // The render texture can be destroyed because its pixels are already copied into
            // mTexture.
            mCamera.targetTexture = null;
            RenderTexture.active = null;
            GameObject.Destroy(mRender);
            // Yielding an object that is not a yield instruction suspends the coroutine for one
            // frame; Unity does not use the texture itself.
            yield return mTexture;


            //缩略图
            Rect mSmallRect = new Rect(0, 0, 0.3f * Screen.width, 0.3f * Screen.height);
            RenderTexture mSmallRender = new RenderTexture((int)mSmallRect.width, (int)mSmallRect.height, 32);
            mCamera.targetTexture = mSmallRender;
            mCamera.Render();
            RenderTexture.active = mSmallRender;
            Texture2D mSmallTexture = new Texture2D((int)mSmallRect.width, (int)mSmallRect.height, TextureFormat.RGB24, false);
            mSmallTexture.ReadPixels(mSmallRect, 0, 0);
            mSmallTexture.Apply();
            mCamera.targetTexture = null;
            RenderTexture.active = null;
            GameObject.Destroy(mSmallRender);
            yield return mSmallTexture;

            // Encoding and writing are wrapped so that an IO or encoding error is logged and does
            // not end the coroutine with an exception. Either way the finally block destroys the
            // textures.
            try
            {
                byte[] bytes = mSmallTexture.EncodeToPNG();
                // File.WriteAllBytes replaces an existing file of the same name, so saving again
                // overwrites the earlier images.
                File.WriteAllBytes(mSmallFileName, bytes);

                byte[] bytesL = mTexture.EncodeToPNG();
                File.WriteAllBytes(mLargeFileName, bytesL);


                barMaterial.mainTexture = barOriTexture;
                mTexture = null;
                bytesL = null;
                // Unloads unreferenced assets and forces a garbage collection after the large byte
                // buffer and texture reference are dropped.
                Resources.UnloadUnusedAssets();//卸载没有引用的资源
                System.GC.Collect();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
            finally
            {
                GameObject.Destroy(mSmallTexture);
                // On the success path mTexture was set to null above, so this Destroy runs only
                // when an exception was thrown before that assignment.
                if (mTexture != null)
                {
                    GameObject.Destroy(mTexture);
                }
            }
        }

        /// <summary>
        /// 生产图片
        /// </summary>
        public void DoFX()
        {
            // A null JsonFileName means the design has never been saved. In that case a new
            // MapData with a fresh Guid is created and registered; otherwise the existing name is
            // reused.
            string fileName = VirtualCCHelper.JsonFileName;

            if (VirtualCCHelper.JsonFileName == null)
            {

                MapData data = new MapData();

                // The file name is built from the Guid by GetGuidString, and GetGuid turns names
                // back into Guids for the lookups below.
                fileName = VirtualCCHelper.GetGuidString(data.Guid);
                VirtualCCHelper.MapsDataDB.Add(data);
                VirtualCCHelper.MapsInfoDB.Add(data, "OrderCar");

                VirtualCCHelper.DesignDatasDB.Add(data.Guid, VirtualCCHelper.CurrentProductInfoKS);
                // Once the name is stored here, later saves take the else branch, and the upload
                // methods read their paths from JsonFileName.
                VirtualCCHelper.JsonFileName = fileName;

            }
            else
            {
                // For an existing design, its design data is added when no entry has its Guid;
                // otherwise the entry is updated. Add is keyed by the Guid, while Update is given
                // the file name.
                DesignData designData = VirtualCCHelper.DesignDatasDB.DesignDataList.Find(item => item.Guid == VirtualCCHelper.GetGuid(VirtualCCHelper.JsonFileName));
                if (designData == null)
                {
                    VirtualCCHelper.DesignDatasDB.Add(VirtualCCHelper.GetGuid(VirtualCCHelper.JsonFileName), VirtualCCHelper.CurrentProductInfoKS);
                }
                else
                {
                    VirtualCCHelper.DesignDatasDB.Update(VirtualCCHelper.JsonFileName, VirtualCCHelper.CurrentProductInfoKS);
                }

            }


            // The local files are written under MapsFolderPath first because the upload methods
            // read them from there by the same file name.
            SavePhotographParameter(VirtualCCHelper.MapsFolderPath, fileName);
            SaveAnimationData(VirtualCCHelper.MapsFolderPath, fileName);
            SaveCCData(VirtualCCHelper.MapsFolderPath, fileName);
            SavePhotograph(VirtualCCHelper.MapsFolderPath, fileName);
            SyncLocalData();

            //订单绑定的动作（上传文件结束后）
            OrderItem targetOrder = VirtualCCHelper.Solutions.OrderItems.Find(item => item.SolutionId == VirtualCCHelper.CurrentSolutionID);
            if (targetOrder == null)
            {
                InfoSignal.Dispatch("当前Order为空   currentSolutionID" + VirtualCCHelper.CurrentSolutionID);
                return;
            }

            // On the design's first save into this order, it records the Guid, a room entry, and a
            // status entry holding one Create operation stamped with the current time. For
            // example, totalWidthMM 1200 and totalHeightMM 2100 give the sizeInfo "1200*2100".
            if (!targetOrder.MapsList.Contains(VirtualCCHelper.GetGuid(fileName)))
            {
                targetOrder.MapsList.Add(VirtualCCHelper.GetGuid(fileName));
                //门窗列表添加//文件夹名称，尺寸条件，数量
                targetOrder.MapsRoomList.Add(new RoomMapInfo { guid = VirtualCCHelper.GetGuid(fileName), roomName = VirtualCCHelper.FileRoomName,  sizeInfo = drawPictureParameter.totalWidthMM+"*"+drawPictureParameter.totalHeightMM, countInfo = drawPictureParameter.leafAndFixedGlass });
                var flowList = new List<OrderStatusInfoItem>();
                flowList.Add(new OrderStatusInfoItem { operationTime = System.DateTime.Now.ToString(), mapOperations = MapOperationEnum.Create });
                targetOrder.OrderStatusList.Add(new OrderStatusInfo
                {
                    guid = VirtualCCHelper.GetGuid(fileName),
                    mapOperations = flowList,
                    imageUrl = CCDrawColorView.currentOrderImageUrl
                });
            }
            else
            {
              
                // On a re-save, only size and count are refreshed on the existing room entry, and
                // no new status entry is added.
                RoomMapInfo roomMapInfo = targetOrder.MapsRoomList.Find(item => item.guid == VirtualCCHelper.GetGuid(fileName));
                if (roomMapInfo != null)
                {
                    roomMapInfo.sizeInfo = drawPictureParameter.totalWidthMM + "*" + drawPictureParameter.totalHeightMM;
                    roomMapInfo.countInfo = drawPictureParameter.leafAndFixedGlass;
                }
            }

            // The loading indicator stays up until FX_UpFile_Agent_Order hides it, on success or
            // on a reported failure.
            AsyncLoadingSingleton.GetInstance().ShowLoading("保存中...");

            // The upload starts only after the export coroutine finishes, through its callback.
            // targetOrder is captured so that its updated lists are serialized in the order
            // update.
            StartCoroutine(FX_GeneralModel(fileName, (string path) =>
            {
                Debug.Log("FBX Path:" + path);
                FX_UpFile_Agent_Order(VirtualCCHelper.MapsFolderPath, fileName, targetOrder);
            }));
        }

        /// <summary>
        /// Switches the view to three mode, exports a copy of the root group, switches back to two
        /// mode, then passes the export path to _action. The 0.1 second waits give the scene time
        /// to apply each change before the next step.
        /// </summary>
        private IEnumerator FX_GeneralModel(string _fileName, Action<string> _action)
        {
            VirtualCCHelper.GUIMenuObject.SetActive(true);
            VirtualCCHelper.ccShowModeView.DoThreeMode();

            yield return new WaitForSeconds(0.1f);

            // Export works on a clone named OutPut. It is destroyed afterwards, and the live
            // RootGroupObject is left in place.
            GameObject target = GameObject.Instantiate(VirtualCCHelper.RootGroupObject);
            target.name = "OutPut";
            ComExport comExport = ComponentTools.CheckComponent<ComExport>(target);
            comExport.RefrenceGameObject();

            yield return new WaitForSeconds(0.1f);

            // The path returned by DoExport is the one handed to _action at the end.
            string _path = comExport.DoExport(true, _fileName);

            yield return new WaitForSeconds(0.1f);

            VirtualCCHelper.ccShowModeView.DoTwoMode();
            yield return new WaitForSeconds(0.1f);
            VirtualCCHelper.GUIMenuObject.SetActive(false);

            GameObject.Destroy(target);

            // The callback runs only after the clone is destroyed and the view has been switched
            // back and the menu hidden.
            _action(_path);
        }

        //==============================================================我是分割线===========================================================================
        #region 生产端或经销商端订单添加
        //生产端或经销商端订单添加
        private void FX_UpFile_Agent_Order(string _folderPath, string _fileName, OrderItem orderItem)
        {
            // The archive is created first because the .zip upload below reads it from
            // MapsFolderPath.
            ZipCCData(VirtualCCHelper.MapsFolderPath, VirtualCCHelper.JsonFileName);
            //子线程中运行
            //fbx zip png  文件 
            var fbxPostRequest = Observable.Start(() => { return ossApi.UploadFile(VirtualCCHelper.MapsFolderPath + VirtualCCHelper.JsonFileName + ".fbx", string.Format("{0}/{1}.fbx", VirtualCCHelper.OssFactorFolderKey, VirtualCCHelper.JsonFileName)); });
            var smallPngPostRequest = Observable.Start(() => { return ossApi.UploadFile(VirtualCCHelper.MapsFolderPath + VirtualCCHelper.JsonFileName + "L.png", string.Format("{0}/{1}.png", VirtualCCHelper.OssFactorFolderKey, VirtualCCHelper.JsonFileName)); });
            var zipPngPostRequest = Observable.Start(() => { return ossApi.UploadFile(VirtualCCHelper.MapsFolderPath + VirtualCCHelper.JsonFileName + ".zip", string.Format("{0}/{1}.zip", VirtualCCHelper.OssFactorFolderKey, VirtualCCHelper.JsonFileName)); });


            var animationPostRequest = Observable.Start(() => { return ossApi.UploadFile(VirtualCCHelper.MapsFolderPath + VirtualCCHelper.JsonFileName + ".animation", string.Format("{0}/{1}.animation", VirtualCCHelper.OssFactorFolderKey, VirtualCCHelper.JsonFileName)); });

            // WhenAll emits once, after every upload has completed. If any of them errors, the
            // error is forwarded instead of calling this handler. ObserveOnMainThread moves the
            // handler back to Unity's main thread, which the UI and Instantiate calls below need.
            Observable.WhenAll(fbxPostRequest, smallPngPostRequest, zipPngPostRequest, animationPostRequest)
                    .ObserveOnMainThread()
                    .Subscribe(_ =>
                    {
                        string url = VirtualCCHelper.OssFactorFolderPath + VirtualCCHelper.JsonFileName + ".zip";
                        Debug.Log("上传Url:" + url);

                        // The remote zip's existence is the only check that the upload worked; if
                        // it is missing, the user is told to save again and the indicator is
                        // hidden.
                        if (VirtualCCHelper.JudgeFileExist(url) == false)
                        {
                            InfoSignal.Dispatch("保存异常: 远端文件上传失败，请重新保存");
                            AsyncLoadingSingleton.GetInstance().HideLoading();
                            return;
                        }

                        //订单更新
                        VirtualCCHelper.Request_Order_Update(VirtualCCHelper.CurrentSolutionID, orderItem.SeriousObject(),
                            (HTTPRequest req, HTTPResponse res) =>
                            {
                                try
                                {
                                    if (!res.IsSuccess)
                                        throw new Exception("更新订单 失败");

                                    string content = Encoding.UTF8.GetString(res.Data);
                                    Order_Add result = JsonConvert.DeserializeObject<Order_Add>(content);

                                    if (result == null)
                                    {
                                        throw new Exception("更新订单 失败（数据为空）");
                                    }

                                    if (result.code != 0)
                                    {
                                        throw new Exception(result.message);
                                    }

                                    Debug.Log("保存成功");
                                    AsyncLoadingSingleton.GetInstance().HideLoading();

                                    // The viewer source is the storage URL prefix, the folder key
                                    // and the file name joined without an extension.
                                    string cc_render_url = string.Format("{0}{1}/{2}", OssApi.GetInstance().FileUrlPrefix, VirtualCCHelper.OssFactorFolderKey, _fileName);

                                    Debug.Log("Save Url=" + cc_render_url);
                                    //生成二维码 
                                    UnityEngine.Object obj = Resources.Load("Prefab/Comm/QRShowPanel", typeof(GameObject));
                                    GameObject cube = Instantiate(obj) as GameObject;
                                    cube.SetActive(true);
                                    QRPanel qrpanel = cube.GetComponent<QRPanel>();

                                    string _url = string.Format("http://3d.zenravan.example/?mode=mobile&source={0}", cc_render_url);

                                    if (VirtualCCHelper.isTest)
                                    {
                                        _url = string.Format("http://3d.test.zenravan.example/?mode=mobile&source={0}", cc_render_url);
                                    }
                                    // Constructing the Uri throws on a malformed string, and that
                                    // exception is reported by the catch below.
                                    Uri uri = new Uri(_url);

                                    qrpanel.SetURL(uri.ToString());

                                }
                                catch (Exception e)
                                {
                                    Debug.LogError("Exception:" + e.ToString());

                                    InfoSignal.Dispatch("保存异常: " + e.ToString());

                                    AsyncLoadingSingleton.GetInstance().HideLoading();
                                }
                            })
                        .Send();

                    });
        }
        #endregion


        #region 工厂端订单保存
        /// <summary>
        /// 工厂端上传图纸
        /// </summary>
        private void UpFile_Factory(string _folderPath, string _fileName, bool _isAdd, bool jumpScene = true)
        {
            ZipCCData(_folderPath, _fileName);

            //缩略图 PNG
            var smallPngPost = Observable.Start(() => { return ossApi.UploadFile(_folderPath + _fileName + "L.png", string.Format("{0}/{1}.png", VirtualCCHelper.OssFactorFolderKey, _fileName)); });
            //压缩包
            var zipPostRequest = Observable.Start(() => { return ossApi.UploadFile(_folderPath + _fileName + ".zip", string.Format("{0}/{1}.zip", VirtualCCHelper.OssFactorFolderKey, _fileName)); });
            //fbx
            var fbxPost = Observable.Start(() => { return ossApi.UploadFile(_folderPath + _fileName + ".fbx", string.Format("{0}/{1}.fbx", VirtualCCHelper.OssFactorFolderKey, _fileName)); });
            //cc
            var ccPost = Observable.Start(() => { return ossApi.UploadFile(_folderPath + _fileName + "CCData", string.Format("{0}/{1}.ccdata", VirtualCCHelper.OssFactorFolderKey, _fileName)); });



            Observable.WhenAll(smallPngPost, zipPostRequest, fbxPost, ccPost)
                    .ObserveOnMainThread()
                    .Subscribe(_ =>
                    {
                        //通知服务器
                        //如果是添加,以PHP服务器返回结果为准
                        if (_isAdd)
                        {
                            //如果成功
                            PostToCCPHP(_folderPath, _fileName, jumpScene);
                        }
                        else
                        {
                            //CC服务器
                            if (jumpScene)
                            {
                                AsyncSceneSingleton.GetInstance().LoaderScene("Scene_FactoryMain");
                            }
                            else
                            {
                                SaveInfoToServer(_fileName);
                            }
                        }
                    });
        }
        #endregion

        #region 经销商端订单新增
        /// <summary>
        /// 经销商端上传订单
        /// </summary>
        private void UpFile_Agent(string _folderPath, string _fileName, bool jumpScene = true)
        {
            ZipCCData(_folderPath, _fileName);

            //缩略图 PNG
            var smallPngPost = Observable.Start(() => { return ossApi.UploadFile(_folderPath + _fileName + "L.png", string.Format("{0}/{1}.png", VirtualCCHelper.OssFactorFolderKey, _fileName)); });
            //压缩包
            var zipPostRequest = Observable.Start(() => { return ossApi.UploadFile(_folderPath + _fileName + ".zip", string.Format("{0}/{1}.zip", VirtualCCHelper.OssFactorFolderKey, _fileName)); });
            //fbx
            var fbxPost = Observable.Start(() => { return ossApi.UploadFile(_folderPath + _fileName + ".fbx", string.Format("{0}/{1}.fbx", VirtualCCHelper.OssFactorFolderKey, _fileName)); });
            //cc
            var ccPost = Observable.Start(() => { return ossApi.UploadFile(_folderPath + _fileName + "CCData", string.Format("{0}/{1}.ccdata", VirtualCCHelper.OssFactorFolderKey, _fileName)); });

            Observable.WhenAll(smallPngPost, zipPostRequest, fbxPost, ccPost)
                    .ObserveOnMainThread()
                    .Subscribe(_ =>
                    {
                        cc_design_mobile designData = new cc_design_mobile
                        {
                            id = -1,
                            user_id = VirtualCCHelper.CurrentAgencyId,  //保存的用户ID是客户，不是经销商
                            factory_user = false,
                            design_name = _fileName,
                            catelog_name = VirtualCCHelper.CurrentMapsDBTypeName,
                            url = ossApi.FileUrlPrefix + string.Format("{0}/{1}", VirtualCCHelper.OssFactorFolderKey, _fileName)
                        };

                        VirtualCCHelper.Request_AddCCDesignMobile(designData,
                            (HTTPRequest reqCC, HTTPResponse resCC) =>
                            {
                                if (resCC == null || !resCC.IsSuccess)
                                {
                                    InfoSignal.Dispatch("网络异常：保存到CC服务端出错");
                                    return;
                                }
                                if (jumpScene)
                                {
                                    SaveScene();
                                }
                                else
                                {
                                    SaveInfoToServer(_fileName);
                                }

                            }).Send();
                    });
        }
        #endregion

        #region 经销商新增产品
        /// <summary>
        /// 经销商新增产品
        /// </summary>
        private void UpFile_Agent_Order(string _folderPath, string _fileName, OrderItem orderItem, bool jumpScene = true)
        {
            Debug.Log("In UpFile_Agent_Order  fileName=" + _fileName);
            ZipCCData(VirtualCCHelper.MapsFolderPath, VirtualCCHelper.JsonFileName);
            //缩略图 PNG
            var smallPngPost = Observable.Start(() => { return ossApi.UploadFile(VirtualCCHelper.MapsFolderPath + VirtualCCHelper.JsonFileName + "L.png", string.Format("{0}/{1}.png", VirtualCCHelper.OssFactorFolderKey, VirtualCCHelper.JsonFileName)); });
            //fbx
            var fbxPostRequest = Observable.Start(() => { return ossApi.UploadFile(VirtualCCHelper.MapsFolderPath + VirtualCCHelper.JsonFileName + ".fbx", string.Format("{0}/{1}.fbx", VirtualCCHelper.OssFactorFolderKey, VirtualCCHelper.JsonFileName)); });
            //压缩包
            var zipPostRequest = Observable.Start(() => { return ossApi.UploadFile(VirtualCCHelper.MapsFolderPath + VirtualCCHelper.JsonFileName + ".zip", string.Format("{0}/{1}.zip", VirtualCCHelper.OssFactorFolderKey, VirtualCCHelper.JsonFileName)); });

        

            Observable.WhenAll(fbxPostRequest, smallPngPost, zipPostRequest)
                    .ObserveOnMainThread()
                    .Subscribe(_ =>
                    {
                        Debug.Log("In UpFile_Agent_Order  上传完成 fbx zip png");
                        string url = VirtualCCHelper.OssFactorFolderPath + VirtualCCHelper.JsonFileName + ".zip";
                        Debug.Log("上传Url:" + url);

                        if(VirtualCCHelper.JudgeFileExist(url)==false)
                        {
                            Debug.LogError("保存异常: 远端文件上传失败，请重新保存");
                            InfoSignal.Dispatch("保存异常: 远端文件上传失败，请重新保存");
                            AsyncLoadingSingleton.GetInstance().HideLoading();
                            return;
                        }
                        Debug.Log("VirtualCCHelper.CurrentSolutionID="+ VirtualCCHelper.CurrentSolutionID + "      serious="+ orderItem.SeriousObject());
                        //订单更新
                        VirtualCCHelper.Request_Order_Update(VirtualCCHelper.CurrentSolutionID, orderItem.SeriousObject(),
                            (HTTPRequest req,HTTPResponse res) =>
                            {
                                try
                                {
                                    // This URL is only placed into the exception text for logging
                                    // and is not requested.
                                    string success_url = "http://op-api.selmelix.example/api/account/orders/" + VirtualCCHelper.CurrentSolutionID + "?detail={...}";

                                    // A null response is handled here, and its text is included in
                                    // the message when present.
                                    if (res == null || !res.IsSuccess)
                                        throw new Exception("更新订单失败 url:" + success_url +"  res:"+(res == null ? "null" : res.DataAsText));
                                    string data = Encoding.UTF8.GetString(res.Data);
                                    Debug.Log("Json Data=" + data);
                                    Order_Add result = JsonConvert.DeserializeObject<Order_Add>(data);

                                    if(result==null)
                                    {
                                        throw new Exception("更新订单 失败（数据为空）");
                                    }

                                    if(result.code!=0)
                                    {
                                        throw new Exception(result.message);
                                    }
                                   
                                    Debug.Log("保存成功");
                                    AsyncLoadingSingleton.GetInstance().HideLoading();

                                    if (jumpScene)
                                    {
                                        SaveScene();
                                    }
                                    else
                                    {
                                        SaveInfoToServer(_fileName);
                                    }
                                }
                                catch (Exception e)
                                {
                                    Debug.LogError("In UpFile_Agent_Order  Request_Order_Update Exception:" + e.ToString());
                                    InfoSignal.Dispatch("保存异常: " + e.ToString());

                                    AsyncLoadingSingleton.GetInstance().HideLoading();
                                }
                        })
                        .Send();

                    });
        }
        #endregion

        //提交数据至云端并且生成二维码
        private void PostToCCPHP(string _folderPath, string _fileName, bool jumpScene = true)
        {
            //二维码生成 提交CC数据库(PHP)
            VirtualCCHelper.Request_PostGALSARENDesignMapData(_fileName,
                (HTTPRequest reqPHP, HTTPResponse resPHP) =>
                {
                    if (resPHP == null || !resPHP.IsSuccess)
                    {
                        Debug.Log("PHP保存报错 "+ (resPHP == null ? "null" : resPHP.DataAsText));
                        InfoSignal.Dispatch("网络异常：保存PHP后台失败");
                        return;
                    }
                    var phpResult = JsonConvert.DeserializeObject<PHPSaveCCProfileResult>(resPHP.DataAsText);

                   
                    if (phpResult == null)
                    {
                        Debug.LogError("PHP序列化出错,"+ resPHP.DataAsText);
                        return;
                    }
                    if (phpResult.code != 0)
                    {
                        Debug.LogError("php保存出错," + phpResult.message);
                        return;
                    }
                    if (phpResult.data==null)
                    {
                        Debug.LogError("php保存Data为空,"+phpResult.message);
                        return;
                    }

                    //cc服务端保存 
                    int phpIndex = phpResult.data.id;
                    //复制小图到资源目录下
                    System.IO.File.Copy(VirtualCCHelper.MapsFolderPath+_fileName + "L.png", qRGenerate.Path + _fileName + "L.png", true);
                    //生成二维码
                    qRGenerate.Generate(phpResult.data.url, _fileName);
                    //上传二维码到阿里云
                    ossApi.UploadFile(qRGenerate.Path + _fileName + "QR.png", string.Format("{0}/{1}QR.png", VirtualCCHelper.OssFactorFolderKey, _fileName));

                    // Factory users get the fixed catalog name 厂家图库; others use the current
                    // catalog type name.
                    cc_design_mobile designData = new cc_design_mobile
                    {
                        id = -1,
                        user_id = VirtualCCHelper.CurrentAgencyId,//保存的用户ID是客户，不是经销商
                        factory_user = VirtualCCHelper.IsFactoryUser,   //保存的身份类型
                        design_name = _fileName,
                        php_index = phpIndex,
                        catelog_name = VirtualCCHelper.IsFactoryUser ? "厂家图库" : VirtualCCHelper.CurrentMapsDBTypeName,
                        url = ossApi.FileUrlPrefix + string.Format("{0}/{1}", VirtualCCHelper.OssFactorFolderKey, _fileName)
                    };

                    VirtualCCHelper.Request_AddCCDesignMobile(designData,
                        (HTTPRequest reqCC, HTTPResponse resCC) =>
                        {
                            if (resCC == null || !resCC.IsSuccess)
                            {
                                InfoSignal.Dispatch("网络异常：保存到CC服务端出错");
                                return;
                            }

                            if (jumpScene)
                            {
                                AsyncSceneSingleton.GetInstance().LoaderScene("Scene_FactoryMain");
                            }
                            else
                            {
                                SaveInfoToServer(_fileName);
                            }
                        }).Send();

                }).Send();
        }

        /// <summary>
        /// On Android, the render app must be installed: if the package check fails, a download
        /// page is opened and nothing is posted. Otherwise it posts RenderData whose guidStr is the
        /// file name. Success needs an HTTP success, a body and a code of 0, and then hides the
        /// indicator and calls OpenForChild; errors show e.Message.
        /// </summary>
        private void SaveInfoToServer(string fileName)
        {

            if (UnityEngine.Application.platform == RuntimePlatform.Android)
            {
                string bundleId = "com.Garvazo.guiguirender";
                if (!CheckAPKInstall(bundleId))
                {
                    Application.OpenURL("https://www.pgyer.com/dXp0");
                    return;
                }

            }
            RenderData renderData = new RenderData
            {
                guidStr = fileName
            };

      
            string renderJson = JsonConvert.SerializeObject(renderData);

            VirtualCCHelper.Request_Render_Add(renderJson, 
                (HTTPRequest req,HTTPResponse res) =>
                {
                    
                    try
                    {
                    
                        if (!res.IsSuccess)
                            throw new Exception("渲染保存 失败");

                        string content = Encoding.UTF8.GetString(res.Data);
                        Render_Add result = JsonConvert.DeserializeObject<Render_Add>(content);

                        if (result == null)
                        {
                            throw new Exception("渲染新增 失败（数据为空）");
                        }

                        if (result.code != 0)
                        {
                            throw new Exception(result.message);
                        }

                        Debug.Log("渲染数据保存成功");
                        AsyncLoadingSingleton.GetInstance().HideLoading();
                        OpenForChild();
                    }
                    catch (Exception e)
                    {

                        Debug.LogError("Exception:"+e.ToString());
                        InfoSignal.Dispatch("渲染保存异常:"+e.Message.ToString());
                        AsyncLoadingSingleton.GetInstance().HideLoading();

                    }

                }
                ).Send();
        }

        /// <summary>  
        /// 唤起渲染应用（Windows平台下不处理）
        /// </summary>  
        private void OpenForChild()
        {
            // Windows does nothing. Android launches the render app's package through OpenPackage,
            // and every other platform opens a custom URL scheme.
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
            {
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                string bundleId = "com.Garvazo.guiguirender";
                OpenPackage(bundleId);

            }
            else
            {
                Application.OpenURL("forchild://");
            }
        }
    }
}
