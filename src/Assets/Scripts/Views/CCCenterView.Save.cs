/*
 * Saves the current CC design. SaveCC takes one of three routes, by account kind: factory user,
 * DrawType 1, or neither. Each route first settles a file name: when VirtualCCHelper.JsonFileName
 * is null it derives a name from a fresh MapData guid, registers it, and stores it back so later
 * saves reuse it. Each route then writes the photograph parameters, CC data, animation data and
 * photograph under MapsFolderPath and syncs local data. Last, it runs the GeneralModel coroutine,
 * which exports a model and then calls the route's upload step.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Helper;
using Assets.Scripts.Models;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Views
{
    public partial class CCCenterView : strange.extensions.mediation.impl.View
    {
        #region                                     Save CC's Logic

        /// <summary>
        /// jumpScene is only passed through to the upload method of the chosen route. In every
        /// route, the upload waits for the GeneralModel callback, so it runs only after the model
        /// export has returned a path.
        /// </summary>
        public void SaveCC(bool jumpScene = true)
        {
            mtaManager.MtaSendSaveInfo();

            if (VirtualCCHelper.IsFactoryUser)   //厂家账号的保存方法
            {
                // Records whether this save created the map entry, so UpFile_Factory can tell a
                // first save from a re-save.
                bool isAdd = false;
                string fileName;

                // A null JsonFileName means this design has no saved name yet. A new MapData
                // supplies the guid for the name, and writing the name back to JsonFileName sends
                // every later save to the else branch, so it reuses the same name.
                if (VirtualCCHelper.JsonFileName == null)
                {
                    MapData newMapData = new MapData();
                    fileName = VirtualCCHelper.GetGuidString(newMapData.Guid);
                    VirtualCCHelper.JsonFileName = fileName;
                    // When productList is null the new MapData is not added anywhere, yet isAdd is
                    // still set to true below.
                    if (VirtualCCHelper.FactoryMaps.productList != null)
                    {
                        VirtualCCHelper.FactoryMaps.productList.Add(newMapData);
                    }
                    isAdd = true;
                }
                else
                {
                    fileName = VirtualCCHelper.JsonFileName;
                }

                // All four writers get the same folder and base name, so a design's outputs are
                // grouped under one name; SaveAnimationData, for example, writes name +
                // ".animation". This route writes CC data before animation data, while the other
                // two routes write animation data first.
                SavePhotographParameter(VirtualCCHelper.MapsFolderPath, fileName);
                SaveCCData(VirtualCCHelper.MapsFolderPath, fileName);
                SaveAnimationData(VirtualCCHelper.MapsFolderPath, fileName);
                SavePhotograph(VirtualCCHelper.MapsFolderPath, fileName);
                SyncLocalData();
                // fileName and isAdd are captured by the closure, so the upload uses this save's
                // values even though it runs frames later.
                StartCoroutine(GeneralModel(fileName, (string path) =>
                {
                    UpFile_Factory(VirtualCCHelper.MapsFolderPath, fileName, isAdd,jumpScene);
                }));
            }
            else if (VirtualCCHelper.DrawType == 1)   //代理商的保存方法
            {
                string fileName;

                if (VirtualCCHelper.JsonFileName == null)
                {
                    MapData newMapData = new MapData();
                    fileName = VirtualCCHelper.GetGuidString(newMapData.Guid);

                    VirtualCCHelper.JsonFileName = fileName;

                    // The url is ossApi.FileUrlPrefix followed by
                    // "{OssFactorFolderKey}/{fileName}"; with folder key "k" and name "n" it
                    // becomes prefix + "k/n".
                    cc_design_mobile newMapModel = new cc_design_mobile { id = -1, user_id = VirtualCCHelper.CurrentAgencyId, factory_user = false, design_name = fileName, catelog_name = VirtualCCHelper.CurrentMapsDBTypeName, url = ossApi.FileUrlPrefix + string.Format("{0}/{1}", VirtualCCHelper.OssFactorFolderKey, fileName) };
                    VirtualCCHelper.CurrentMapData.Add(newMapModel);
                    // The guid given to Map_Create is parsed back from design_name, which is
                    // fileName, so the created map and the saved outputs share one guid.
                    MapOp.Map_Create(VirtualCCHelper.GetGuid(newMapModel.design_name), newMapModel.catelog_name);
                }
                else
                {
                    fileName = VirtualCCHelper.JsonFileName;
                }

                SavePhotographParameter(VirtualCCHelper.MapsFolderPath, fileName);
                SaveAnimationData(VirtualCCHelper.MapsFolderPath, fileName);
                SaveCCData(VirtualCCHelper.MapsFolderPath, fileName);
                SavePhotograph(VirtualCCHelper.MapsFolderPath, fileName);

                SyncLocalData();

                StartCoroutine(GeneralModel(fileName, (string path) =>
                {
                    UpFile_Agent(VirtualCCHelper.MapsFolderPath, fileName, jumpScene);
                }));
            }
            else                       //代经纪的保存方法
            {
                string fileName;
                if (VirtualCCHelper.JsonFileName == null)
                {
                    MapData newMapData = new MapData();
                    fileName = VirtualCCHelper.GetGuidString(newMapData.Guid);
                    // A new design is registered in three stores: MapsDataDB, MapsInfoDB under
                    // "OrderCar", and DesignDatasDB keyed by the guid with CurrentProductInfoKS.
                    VirtualCCHelper.MapsDataDB.Add(newMapData);
                    VirtualCCHelper.MapsInfoDB.Add(newMapData, "OrderCar");
                    VirtualCCHelper.DesignDatasDB.Add(newMapData.Guid, VirtualCCHelper.CurrentProductInfoKS);

                    VirtualCCHelper.JsonFileName = fileName;
                }
                else
                {
                    fileName = VirtualCCHelper.JsonFileName;
                    // On a re-save, the design data is found by the guid parsed from JsonFileName.
                    // It is added when missing and updated otherwise; Update is given the file
                    // name itself, while Add is given the parsed guid.
                    DesignData currentDesignData = VirtualCCHelper.DesignDatasDB.DesignDataList.Find(item => item.Guid == VirtualCCHelper.GetGuid(VirtualCCHelper.JsonFileName));
                    if (currentDesignData == null)
                    {
                        VirtualCCHelper.DesignDatasDB.Add(VirtualCCHelper.GetGuid(VirtualCCHelper.JsonFileName), VirtualCCHelper.CurrentProductInfoKS);
                    }
                    else
                    {
                        VirtualCCHelper.DesignDatasDB.Update(VirtualCCHelper.JsonFileName, VirtualCCHelper.CurrentProductInfoKS);
                    }
                }

                SavePhotographParameter(VirtualCCHelper.MapsFolderPath, fileName);
                SaveAnimationData(VirtualCCHelper.MapsFolderPath, fileName);
                SaveCCData(VirtualCCHelper.MapsFolderPath, fileName);
                SavePhotograph(VirtualCCHelper.MapsFolderPath, fileName);
                SyncLocalData();

                // The order is matched by CurrentSolutionID. If none matches, the local writes
                // above have already happened, but the method returns before any export or upload.
                OrderItem targetOrder = VirtualCCHelper.Solutions.OrderItems.Find(item => item.SolutionId == VirtualCCHelper.CurrentSolutionID);

                if (targetOrder == null)
                {
                    InfoSignal.Dispatch("当前Order为空   currentSolutionID" + VirtualCCHelper.CurrentSolutionID);
                    return;
                }

                // Whether the guid is already in MapsList decides create or update. On the first
                // save the guid is added to MapsList, a status entry holding a single Create item
                // is added, and a room entry is added. On later saves an Update item is appended
                // instead.
                if (!targetOrder.MapsList.Contains(VirtualCCHelper.GetGuid(fileName)))
                {
                    List<OrderStatusInfoItem> list = new List<OrderStatusInfoItem>();
                    list.Add(new OrderStatusInfoItem() { operationTime = DateTime.Now.ToString(), mapOperations = MapOperationEnum.Create });
                    targetOrder.MapsList.Add(VirtualCCHelper.GetGuid(fileName));
                    // imageUrl is set only when an order image URL exists; otherwise the status
                    // entry is created without one.
                    if (CCDrawColorView.currentOrderImageUrl != null)
                    {
                        targetOrder.OrderStatusList.Add(new OrderStatusInfo() { guid = VirtualCCHelper.GetGuid(fileName), mapOperations = list, imageUrl= CCDrawColorView.currentOrderImageUrl });
                    }
                    else
                    {
                        targetOrder.OrderStatusList.Add(new OrderStatusInfo() { guid = VirtualCCHelper.GetGuid(fileName), mapOperations = list});
                    }
                    
                    // sizeInfo joins the total width and height in millimetres with "*"; for
                    // example, 1200 and 2400 give "1200*2400".
                    targetOrder.MapsRoomList.Add(new RoomMapInfo()
                    {
                        guid = VirtualCCHelper.GetGuid(fileName),
                        roomName = VirtualCCHelper.FileRoomName,
                        sizeInfo = drawPictureParameter.totalWidthMM.ToString() + "*" + drawPictureParameter.totalHeightMM,
                        countInfo = drawPictureParameter.leafAndFixedGlass
                    });
                }
                else
                {
                    // If the status entry or the room entry cannot be found, that part is skipped;
                    // neither entry is recreated here.
                    OrderStatusInfo fitronOrderStatusInfo = targetOrder.OrderStatusList.Find(item => item.guid == VirtualCCHelper.GetGuid(fileName));
                    if (fitronOrderStatusInfo != null)
                    {
                        fitronOrderStatusInfo.mapOperations.Add(new OrderStatusInfoItem() { operationTime = DateTime.Now.ToString(), mapOperations = MapOperationEnum.Update });
                        if (CCDrawColorView.currentOrderImageUrl != null)
                        {
                            fitronOrderStatusInfo.imageUrl = CCDrawColorView.currentOrderImageUrl;
                        }
                    }

                    RoomMapInfo roomMapInfo = targetOrder.MapsRoomList.Find(item => item.guid == VirtualCCHelper.GetGuid(fileName));
                    if (roomMapInfo != null)
                    {
                        roomMapInfo.sizeInfo = drawPictureParameter.totalWidthMM.ToString() + "*" + drawPictureParameter.totalHeightMM;
                        roomMapInfo.countInfo = drawPictureParameter.leafAndFixedGlass;
                    }
                }

                // The loading message appears before the export starts, and the upload follows in
                // the callback.
                AsyncLoadingSingleton.GetInstance().ShowLoading($"保存中...");
                StartCoroutine(GeneralModel(fileName, (string path) =>
                {
                    Debug.Log("FBX Path:" + path);
                    UpFile_Agent_Order(VirtualCCHelper.MapsFolderPath, fileName, targetOrder, jumpScene);
                }));
            }
        }


        /// <summary>
        /// Picks one of four VirtualCCHelper hooks by SceneDraw_LoadType; any other value only logs
        /// an error.
        /// </summary>
        void SaveScene()
        {
            Debug.Log("In Save Scene, DoRecall");
            if (VirtualCCHelper.SceneDraw_LoadType == DrawLoadType.CreateOrder)
            {
                VirtualCCHelper.OnOrderCreate();
            }
            else if (VirtualCCHelper.SceneDraw_LoadType == DrawLoadType.UpdateOrder)
            {
                VirtualCCHelper.OnOrderUpdate();
            }
            else if (VirtualCCHelper.SceneDraw_LoadType == DrawLoadType.CreateMap)
            {
                VirtualCCHelper.OnMapCreate();
            }
            else if (VirtualCCHelper.SceneDraw_LoadType == DrawLoadType.UpdateMap)
            {
                VirtualCCHelper.OnMapUpdate();
            }
            else
            {
                Debug.LogError("当前SceneDraw_LoadType 为空");
            }
        }

        /// <summary>
        /// The order of steps matters. The view switches to three mode, waits 0.1 s, refreshes the
        /// export's object reference, waits again, and then exports. The callback receives the
        /// returned path while the view is still in three mode, and the view returns to two mode
        /// only afterwards. The waits add up to about half a second.
        /// </summary>
        IEnumerator GeneralModel(string _fileName, Action<string> _action)
        {
            ComExport ComExport = VirtualCCHelper.RootGroupObject.GetComponent<ComExport>();
            VirtualCCHelper.ccShowModeView.DoThreeMode();
            yield return new WaitForSeconds(0.1F);
            ComExport.RefrenceGameObject();
            yield return new WaitForSeconds(0.1F);

            // The first argument is true, and the name is this save's file name; the path it
            // returns is the one handed to the callback.
            string _path = ComExport.DoExport(true, _fileName);
            yield return new WaitForSeconds(0.1F);
            _action(_path);
            yield return new WaitForSeconds(0.1F);

            VirtualCCHelper.ccShowModeView.DoTwoMode();
            yield return new WaitForSeconds(0.1F);
        }

        /// <summary>
        /// Adds one rotation entry for one half of a double leaf. A null leaf, or one without an
        /// AttachObject, adds nothing. Only four open ways are mapped here; any other way is still
        /// added, with a zero rotation.
        /// </summary>
        void SaveFixedLeaf(FBXData fbxData, Leaf _fixedLeaf)
        {
            if (_fixedLeaf == null) return;

            if (_fixedLeaf.AttachObject == null) return;

            // Sign rule about Y: inward-left and outward-right turn +90, while inward-right and
            // outward-left turn -90.
            Vector3 endRotation = Vector3.zero;
            switch (_fixedLeaf.LeafOpenWay)
            {
                case LeafOpenWay.InwardLeft:
                    endRotation = new Vector3(0, 90, 0);
                    break;
                case LeafOpenWay.InwardRight:
                    endRotation = new Vector3(0, -90, 0);
                    break;
                case LeafOpenWay.OutwardLeft:
                    endRotation = new Vector3(0, -90, 0);
                    break;
                case LeafOpenWay.OutwardRight:
                    endRotation = new Vector3(0, 90, 0);
                    break;
            }

            fbxData.RotationList.Add(new RotationItem() { ItemName = _fixedLeaf.AttachObject.name, EndRotation = endRotation });
        }

        /// <summary>
        /// The path is plain concatenation, so _path must already end with a separator; for
        /// example, "maps/" and "abc" give "maps/abc.animation".
        /// </summary>
        void SaveAnimationData(string _path, string _fileName)
        {
            string path = _path + _fileName + ".animation";
            Debug.Log("AnimationData  Save:" + path);

            FBXData fbxData = new FBXData();
            // Single glass and screen leaves map their open way to an end rotation directly.
            // Double leaves pass each half to SaveFixedLeaf.
            foreach (var item in VirtualCCHelper.ReleationMap)
            {
                if (item.Value is GlassLeaf)
                {
                    GlassLeaf openInward = item.Value as GlassLeaf;
                    Vector3 endRotation = Vector3.zero;

                    // Left and right ways, including their Down or Up variants, turn ±90 about Y.
                    // InwardDown and OutwardUp instead turn 90 about X. Any open way not listed
                    // keeps Vector3.zero.
                    switch (openInward.LeafOpenWay)
                    {
                        case LeafOpenWay.InwardLeft:
                        case LeafOpenWay.InwardLeftDown:
                            endRotation = new Vector3(0, 90, 0);
                            break;
                        case LeafOpenWay.InwardRight:
                        case LeafOpenWay.InwardRightDown:
                            endRotation = new Vector3(0, -90, 0);
                            break;
                        case LeafOpenWay.InwardDown:
                            endRotation = new Vector3(90, 0, 0);
                            break;
                        case LeafOpenWay.OutwardLeft:
                        case LeafOpenWay.OutwardLeftUp:
                            endRotation = new Vector3(0, -90, 0);
                            break;
                        case LeafOpenWay.OutwardRight:
                        case LeafOpenWay.OutwardRightUp:
                            endRotation = new Vector3(0, 90, 0);
                            break;
                        case LeafOpenWay.OutwardUp:
                            endRotation = new Vector3(90, 0, 0);
                            break;
                    }

                    // Each entry is keyed by the attached GameObject's name. Unlike SaveFixedLeaf,
                    // this path reads AttachObject without a null check.
                    fbxData.RotationList.Add(new RotationItem() { ItemName = openInward.AttachObject.name, EndRotation = endRotation });
                }
                if (item.Value is ScreenLeaf)
                {
                    // Uses the same open-way table as glass leaves, so both leaf kinds get the
                    // same end rotation for the same open way.
                    ScreenLeaf openInward = item.Value as ScreenLeaf;
                    Vector3 endRotation = Vector3.zero;
                    switch (openInward.LeafOpenWay)
                    {
                        case LeafOpenWay.InwardLeft:
                        case LeafOpenWay.InwardLeftDown:
                            endRotation = new Vector3(0, 90, 0);
                            break;
                        case LeafOpenWay.InwardRight:
                        case LeafOpenWay.InwardRightDown:
                            endRotation = new Vector3(0, -90, 0);
                            break;
                        case LeafOpenWay.InwardDown:
                            endRotation = new Vector3(90, 0, 0);
                            break;
                        case LeafOpenWay.OutwardLeft:
                        case LeafOpenWay.OutwardLeftUp:
                            endRotation = new Vector3(0, -90, 0);
                            break;
                        case LeafOpenWay.OutwardRight:
                        case LeafOpenWay.OutwardRightUp:
                            endRotation = new Vector3(0, 90, 0);
                            break;
                        case LeafOpenWay.OutwardUp:
                            endRotation = new Vector3(90, 0, 0);
                            break;
                    }

                    fbxData.RotationList.Add(new RotationItem() { ItemName = openInward.AttachObject.name, EndRotation = endRotation });
                }
                if (item.Value is DoubleGlassLeaf)
                {
                    DoubleGlassLeaf doubleOpenInward = item.Value as DoubleGlassLeaf;
                    // Each half is checked inside SaveFixedLeaf, so a double leaf missing a half
                    // or its object adds fewer than two entries.
                    SaveFixedLeaf(fbxData, doubleOpenInward._leftLeaf);
                    SaveFixedLeaf(fbxData, doubleOpenInward._rightLeaf);
                }
                if (item.Value is DoubleScreenLeaf)
                {
                    DoubleScreenLeaf doubleOpenInward = item.Value as DoubleScreenLeaf;
                    SaveFixedLeaf(fbxData, doubleOpenInward._leftLeaf);
                    SaveFixedLeaf(fbxData, doubleOpenInward._rightLeaf);
                }
            }
            // With NullValueHandling.Ignore, null properties are left out of the JSON instead of
            // being written as null.
            JsonSerializerSettings jsSettings = new JsonSerializerSettings();
            jsSettings.NullValueHandling = NullValueHandling.Ignore;
            string jsonStr = Newtonsoft.Json.JsonConvert.SerializeObject(fbxData, jsSettings);
            byte[] jsonByte = System.Text.Encoding.UTF8.GetBytes(jsonStr);

            // FileMode.Create replaces any existing file, so a re-save overwrites the previous
            // animation data for that name.
            FileStream stream = new FileStream(path, FileMode.Create);
            stream.Write(jsonByte, 0, jsonByte.Length);
            if (stream != null)
                stream.Close();
        }
      
        #endregion
    }
}
