/*
 * Keeps the in-memory catalogues of maps and plan designs, and manages the files that belong to
 * each map. MapData is one map record with a Guid, creation and modification times and an alias.
 * MapOp is the static entry point that creates, copies and deletes maps: it keeps the MapsDataDB
 * and MapsInfoDB instances held by VirtualCCHelper in step and reads or removes the per-map files
 * under VirtualCCHelper.MapsFolderPath. DesignDatasDB pairs design Guids with ProductInfoKS
 * content and can write the shared instance to a JSON file. The other classes are small data
 * shapes for server records, uploaded map locations, drawing parameters and animation data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Assets.Scripts.Comm;
using UnityEngine;
namespace Assets.Scripts.Models
{
    #region 旧代码有用的Model
    /// <summary>
    /// php_index is nullable, so a record without that value still deserializes. The other numbers
    /// are plain ints.
    /// </summary>
    public class cc_design_mobile
    {
        public int id { get; set; }
       public int user_id { get; set; }
       public bool factory_user { get; set; }
      public string design_name { get; set; }
       public int? php_index { get; set; }
       public string url { get; set; }
      public string catelog_name { get; set; }
    }
    /// <summary>
    /// Server-side glazing strip record; thumb_url is the picture downloaded into GTFolder.
    /// </summary>
    public class cc_strip
    {
        public int id { get; set; }
        public string thumb_url { get; set; }
    }
    #endregion
    /// <summary>
    ///Guid：地图文件文件夹地址
    /// QrCodeGuid：地图二维码地址
    /// OssFoldPath：该地图上传的服务器地址(现用于删除oss上地图)
    /// ServerIP：地图上传的服务器IP(现用于删除oss上地图)
    /// ServerName：地图上传的服务器名称(现用于删除oss上地图)
    /// </summary>
    public class CXMCCDesignMapData
    {
        /// <summary>
        /// The map key is a string here rather than a Guid, matching how MapOp builds file names
        /// from Guid strings.
        /// </summary>
        public string MapGuid { get; set; }
        public string QrCodeGuid { get; set; }
        public string OssFoldPath { get; set; }
        public string ServerIP { get; set; }
        public string ServerName { get; set; }
    }

    /// <summary>
    /// WebPath:地图上传地址Path
    /// Index:二维码序号
    /// </summary>
    public class CXMCCCDesignMapResult
    {
        public string Result { get; set; }
        public int Index { get; set; }
        public string WebPath { get; set; }
    }

    public class DelCXMCCCDesignMapResult
    {
        public string Result { get; set; }
        public string Info { get; set; }

    }



    /// <summary>
    /// 绘制图片的参数
    /// </summary>
    [Serializable]
    public class DrawPictureParameter
    {
        /// <summary>
        /// 订单编号
        /// </summary>
        public int produceID { get; set; }

        /// <summary>
        /// 总的尺寸
        /// </summary>
        public float totalWidthMM { get; set; }

        /// <summary>
        /// 总的高度
        /// </summary>
        public float totalHeightMM { get; set; }
        /// <summary>
        /// 产品名称
        /// </summary>
        public string produceName { get; set; }

        /// <summary>
        /// 活动与固定玻璃
        /// </summary>
        public string leafAndFixedGlass { get; set; }
        /// <summary>
        /// 内外颜色
        /// </summary>
        public string inAndOutColor { get; set; }

        /// <summary>
        /// 数量或面积
        /// </summary>
        public string countAndArea { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public string price { get; set; }

        /// <summary>
        /// 订单的格式
        /// </summary>
        public string orderFormat { get; set; }
        /// <summary>
        /// Joins width and height with "*": for example, 1200 and 1500 give "1200*1500".
        /// float.ToString uses the current culture, so a fractional size may print with a comma as
        /// the decimal separator.
        /// </summary>
        public string Size
        {
            get
            {
                return totalWidthMM.ToString() + "*" + totalHeightMM.ToString();
            }
        }


        /// <summary>
        /// 三围线或者J3Z的对角线线段
        /// </summary>
        public Vector3 minMVector3 { get; set; }
        /// <summary>
        /// The far end of the segment whose near end is minMVector3.
        /// </summary>
        public Vector3 maxMVector3 { get; set; }


        /// <summary>
        /// 开孔信息
        /// </summary>
        public List<Vector3> holeList { get; set; }
    }


    /// <summary>
    /// 图片上要显示动画的信息：
    /// 旋转信息：RotationList
    /// 前进或后退信息：MoveList
    /// </summary>
    public class FBXData
    {
        public FBXData()
        {
            // Both lists use the global-namespace RotationItem and MoveItem types, not the
            // same-named classes declared below in this namespace, so objects of those local
            // classes cannot be added here.
            RotationList = new List<global::RotationItem>();
            MoveList = new List<global::MoveItem>();
        }

        public List<global::RotationItem> RotationList { get; set; }
        public List<global::MoveItem> MoveList { get; set; }
    }


    /// <summary>
    /// 用于旋转的信息，包括节点名称和终止位置的角度(起始位置，默认为0，0，0）
    /// </summary>
    public class RotationItem
    {
        public string ItemName { get; set; }
        public Vector3 EndRotation { get; set; }
    }

    /// <summary>
    /// 果钻的夹角信息，因果钻没有动画，故不使用，而是按照一定比例往里推
    /// </summary>
    public class MoveItem
    {
        public string ItemName { get; set; }
        public float XOffset { get; set; }
    }

    
    /// <summary>
    /// 渲染图数据
    /// </summary>
    public class RenderData
    {
        public RenderData()
        {
        }
        public string guidStr { get; set; }
    }
    #region 地图数据DB
    public class MapData
    {
        public MapData()
        {
            // Each parameterless construction draws a new random Guid, so two maps built this way
            // never share an identity unless Guid is reassigned afterwards, as CreateMap(Guid) and
            // Map_Create do.
            this.Guid = System.Guid.NewGuid(); //地图的Guid
            string NowTime = VirtualCCHelper.GetTimeNow(); //现在的时间
            // Creation and modification times come from one GetTimeNow call, so a fresh map starts
            // with equal timestamps. Only UpdateMap moves LastModifyTime on.
            this.CreateTime = NowTime;//创建的时间
            this.LastModifyTime = NowTime;//最后修改的时间
            //用于记录用户修改了这个图的名字
            this.Alias = VirtualCCHelper.GetGuidString(this.Guid);
            this.Selected = false;
        }

        public MapData(string guidStr)
        {
            // The Guid is parsed from guidStr through VirtualCCHelper.GetGuid. The rest matches
            // the parameterless constructor.
            this.Guid = VirtualCCHelper.GetGuid(guidStr); //地图的Guid
            string NowTime = VirtualCCHelper.GetTimeNow(); //现在的时间
            this.CreateTime = NowTime;//创建的时间
            this.LastModifyTime = NowTime;//最后修改的时间
                                          //用于记录用户修改了这个图的名字
            this.Alias = VirtualCCHelper.GetGuidString(this.Guid);
            this.Selected = false;
        }

        public System.Guid Guid { get; set; }//地图Guid
        public string CreateTime { get; set; }//地图创建时间
        public string LastModifyTime { get; set; }//最后修改时间
        public string Alias { get; set; }//用于记录用户修改了这个图的名字(就地图的名字)
        public bool Selected { get; set; }//是否选中
    }

    public static class MapOp
    {
        /// <summary>
        /// 判断地图的文件是否存在
        /// </summary>
        /// <param name="guid">文件对应的guid值</param>
        public static bool ExistsMap(string guid)
        {
            // An empty string returns false before any path is built or the file system is
            // touched.
            if (guid == string.Empty)
            {
                return false;
            }
            var MapsFolder = VirtualCCHelper.MapsFolderPath;
            // The path names the map's zip archive: for Guid string g it is MapsFolderPath + g +
            // ".zip".
            string fileFullPath = MapsFolder + guid + $".zip";
            System.IO.FileInfo file = new System.IO.FileInfo(fileFullPath);
            if (null == file)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 判断地图的文件是否存在
        /// </summary>
        /// <param name="mapInfo">地图信息</param>     
        public static bool ExistsMap(MapData mapInfo)
        {
            if (null == mapInfo)
            {
                return false;
            }
            // A null map or an empty Guid is treated as absent before any conversion to a string.
            if (mapInfo.Guid == System.Guid.Empty)
            {
                return false;
            }

            // Delegates to the string overload, so both overloads reach the same zip path.
            return ExistsMap(VirtualCCHelper.GetGuidString(mapInfo.Guid));
        }

        /// <summary>
        /// 创建一个地图
        /// </summary>
        /// <returns></returns>
        public static MapData CreateMap()
        {
            // The new map gets a fresh Guid and is registered in both catalogues with the source
            // "OrderCar". Add on either catalogue ignores a Guid that is already present.
            MapData result = new MapData();
            VirtualCCHelper.MapsDataDB.Add(result);
            VirtualCCHelper.MapsInfoDB.Add(result, "OrderCar");
            return result;
        }

        public static MapData CreateMap(System.Guid guid)
        {
            // The constructor's random Guid is overwritten with the given one, and Alias is reset
            // to match. If that Guid is already registered, both Add calls do nothing, and the
            // returned object is not the one stored in the lists.
            MapData result = new MapData();
            result.Guid = guid;
            result.Alias = VirtualCCHelper.GetGuidString(guid);
            VirtualCCHelper.MapsDataDB.Add(result);
            VirtualCCHelper.MapsInfoDB.Add(result, "OrderCar");
            return result;
        }

        /// <summary>
        /// MapInfo对象会被修改，并持久化(只修改时间和别名等数据）
        /// </summary>
        /// <param name="mapInfo"></param>
        public static void UpdateMap(MapData mapInfo)
        {
            //仅将时间修改下，然后持久化
            mapInfo.LastModifyTime = VirtualCCHelper.GetTimeNow();
            // Replaces the stored entry with this object. When the Guid is not registered, Update
            // logs an error and changes nothing, but mapInfo has already received the new
            // timestamp.
            VirtualCCHelper.MapsDataDB.Update(mapInfo);
        }


        /// <summary>
        /// 删除地图
        /// </summary>
        public static void Map_Delete(MapData mapInfo)
        {
            // A null map returns silently, without logging.
            if (null == mapInfo)
            {
                return;
            }

            //修改为使用DataDB的对象，从我那出来的，是UI的绑定数据源
            VirtualCCHelper.MapsDataDB.Del(mapInfo);
            // Each catalogue logs its own error if the Guid is absent. File deletion still runs
            // after both calls.
            VirtualCCHelper.MapsInfoDB.Del(mapInfo);
            DeleteMap(VirtualCCHelper.GetGuidString(mapInfo.Guid));
        }

        /// <summary>
        /// 删除地图
        /// </summary>
        public static void Map_Delete(string guidStr)
        {
            // Unlike the MapData overload, this one matches entries by their Guid string and
            // removes only the first match in each list. A list that lacks the Guid is skipped
            // silently, with no log.
            if (guidStr == string.Empty)
            {
                return;
            }
            int dataIndex = VirtualCCHelper.MapsDataDB.MapDataList.FindIndex(item => { return VirtualCCHelper.GetGuidString(item.Guid) == guidStr; });
            if (dataIndex >= 0)
            {
                VirtualCCHelper.MapsDataDB.MapDataList.RemoveAt(dataIndex);
            }
            int infoIndex = VirtualCCHelper.MapsInfoDB.MapsList.FindIndex(item => { return VirtualCCHelper.GetGuidString(item.Guid) == guidStr; });
            if (infoIndex >= 0)
            {
                VirtualCCHelper.MapsInfoDB.MapsList.RemoveAt(infoIndex);
            }
            DeleteMap(guidStr);
        }

        /// <summary>
        /// 删除本地对应的Map文件
        /// </summary>
        private static void DeleteMap(string guidStr)
        {
            // Files are removed only when ExistsMap reports the map for this Guid string.
            if (!ExistsMap(guidStr))
            {
                return;
            }
            var MapsFolder = VirtualCCHelper.MapsFolderPath;
            // Every file of a map is named with the Guid string as its prefix: the bare name, the
            // S.png and L.png previews, CCData, WHData and the .zip, with .fbx and .animation
            // handled at the end.
            string filePathHLHD = MapsFolder + guidStr;
            string filePathPreviewSmall = MapsFolder + guidStr + $"S.png";
            string filePathPreviewLarge = MapsFolder + guidStr + $"L.png";
            string filePathDesignData = MapsFolder + guidStr + $"CCData";
            string filePathMapSize = MapsFolder + guidStr + $"WHData";
            string filePathZip = MapsFolder + guidStr + $".zip";
            System.IO.FileInfo file;
            file = new System.IO.FileInfo(filePathHLHD);
            if (null != file)
            {
                // FileInfo.Delete does nothing for a file that does not exist, so a missing piece
                // does not stop the others from being deleted.
                file.Delete();
            }

            file = new System.IO.FileInfo(filePathPreviewSmall);
            if (null != file)
            {
                file.Delete();
            }

            file = new System.IO.FileInfo(filePathPreviewLarge);
            if (null != file)
            {
                file.Delete();
            }

            file = new System.IO.FileInfo(filePathDesignData);
            if (null != file)
            {
                file.Delete();
            }

            file = new System.IO.FileInfo(filePathMapSize);
            if (null != file)
            {
                file.Delete();
            }
            file = new System.IO.FileInfo(filePathZip);
            if (null != file)
            {
                file.Delete();
            }
            new System.IO.FileInfo(MapsFolder + guidStr + $".fbx").Delete();
            new System.IO.FileInfo(MapsFolder + guidStr + $".animation").Delete();
        }

        /// <summary>
        /// 拷贝一份地图
        /// </summary>
        public static MapData CopyMap(MapData mapInfo)
        {
            if (null == mapInfo)
            {
                return null;
            }

            if (mapInfo.Guid == System.Guid.Empty)
            {
                return null;
            }

            // Copies the files under a new Guid and registers that Guid through CreateMap(Guid)
            // with the source "OrderCar". A Guid.Empty result from the string overload is passed
            // on to CreateMap unchanged.
            return CreateMap(CopyMap(VirtualCCHelper.GetGuidString(mapInfo.Guid)));
        }

        public static MapData CopyMap(System.Guid guid)
        {
            // Unlike the MapData overload, this one does not check for Guid.Empty first.
            return CreateMap(CopyMap(VirtualCCHelper.GetGuidString(guid)));
        }

        /// <summary>
        /// 拷贝一份地图
        /// </summary>
        public static System.Guid CopyMap(string guidStr)
        {
            if (!ExistsMap(guidStr))
            {
                return System.Guid.Empty;
            }
            var MapsFolder = VirtualCCHelper.MapsFolderPath;
            // The copy gets a new random Guid, so every File.Copy targets a name that does not
            // exist yet. File.Copy without overwrite throws if the destination already exists.
            System.Guid newGuid = System.Guid.NewGuid();
            var oringPath = MapsFolder + guidStr;
            var desPath = MapsFolder + VirtualCCHelper.GetGuidString(newGuid);
            List<string> filePathList = new List<string>();
            // Each CopyData call copies a file only if it exists and records the destination, so
            // the list ends up holding only the pieces this map has.
            CopyData(oringPath, desPath, ref filePathList);
            CopyData(oringPath + $"S.png", desPath + $"S.png", ref filePathList);
            CopyData(oringPath + $"L.png", desPath + $"L.png", ref filePathList);
            CopyData(oringPath + $"CCData", desPath + $"CCData", ref filePathList);
            CopyData(oringPath + $"WHData", desPath + $"WHData", ref filePathList);
            CopyData(oringPath + $".fbx", desPath + $".fbx", ref filePathList);
            CopyData(oringPath + $".animation", desPath + $".animation", ref filePathList);
            // The original zip is not copied. The new map's zip is built from the copied pieces
            // collected in filePathList.
            ZipUtility.Zip(filePathList.ToArray(), desPath + $".zip", null, null);
            return newGuid;
        }

        /// <summary>
        /// Existence is checked through VirtualCCHelper.JudgeFileExist_Local. The destination is
        /// added to fileList only after File.Copy returns.
        /// </summary>
        private static void CopyData(string ori, string des, ref List<string> fileList)
        {
            if (VirtualCCHelper.JudgeFileExist_Local(ori))
            {
                System.IO.File.Copy(ori, des);
                fileList.Add(des);
            }
        }

        public static void Map_Create(List<System.Guid> guidList)
        {
            // Registers each Guid with the default source "厂家图库". Guids already present are
            // skipped by both catalogues.
            guidList.ForEach(item =>
            {
                Map_Create(item);
            });
        }

        /// <summary>
        /// Touches no files: it only adds a catalogue entry to each list, and directory becomes the
        /// Source recorded in MapsInfoDB.
        /// </summary>
        public static void Map_Create(System.Guid guid, string directory = "厂家图库")
        {
            MapData result = new MapData();
            result.Guid = guid;
            result.Alias = VirtualCCHelper.GetGuidString(guid);
            VirtualCCHelper.MapsDataDB.Add(result);
            VirtualCCHelper.MapsInfoDB.Add(result, directory);
        }
    }

    public class MapsDataDB
    {

        /// <summary>
        /// The instance is created lazily by GetInstance. The constructor is public, so other
        /// instances can exist beside the one GetInstance returns.
        /// </summary>
        static MapsDataDB instance;
        public MapsDataDB()
        {
            mapDataList = new List<MapData>();
        }
        public static MapsDataDB GetInstance()
        {
            if (instance == null)
            {
                instance = new MapsDataDB();
            }
            return instance;
        }


        //------------------------------------------------property-------------------------------

        List<MapData> mapDataList;

        public List<MapData> MapDataList
        {
            get
            {
                return mapDataList;
            }

            set
            {
                mapDataList = value;
            }
        }

        public void Add(MapData mapData)
        {
            // Duplicates by Guid are dropped silently, so the first object registered for a Guid
            // is the one kept.
            bool isHave = mapDataList.Exists(item => { return item.Guid == mapData.Guid; });
            if (isHave)
            {
                return;
            }
            this.mapDataList.Add(mapData);
        }

        public void Del(MapData mapData)
        {
            bool isExist = mapDataList.Exists(item => { return item.Guid == mapData.Guid; });
            if (!isExist)
            {
                Debug.LogError("当前MapsDataDB里面不存在Guid");
                return;
            }
            // RemoveAll clears every entry with that Guid, including duplicates that a list
            // assigned through MapDataList could hold.
            this.mapDataList.RemoveAll(item => { return item.Guid == mapData.Guid; });
        }


        public void Update(MapData mapData)
        {
            int index = mapDataList.FindIndex(item => { return item.Guid == mapData.Guid; });
            if (index < 0)
            {
                Debug.LogError("当前MapsDataDB里面不存在Guid");
                return;
            }
            // Swaps in the caller's object at the found index rather than copying its fields onto
            // the stored one.
            this.mapDataList[index] = mapData;
        }
    }
    #endregion
    #region 地图区分地图来源
    /// <summary>
    /// 地图区分地图来源
    /// </summary>
    public class MapsInfoDB
    {
        /// <summary>
        /// Same lazy singleton pattern as MapsDataDB, with a public constructor as well.
        /// </summary>
        static MapsInfoDB instance;
        public MapsInfoDB()
        {
            mapsList = new List<MapClass>();
        }
        public static MapsInfoDB GetInstance()
        {
            if (instance == null)
            {
                instance = new MapsInfoDB();
            }
            return instance;
        }

        //------------------------------------------------property-------------------------------
        List<MapClass> mapsList;

        public List<MapClass> MapsList
        {
            get
            {
                return mapsList;
            }

            set
            {
                mapsList = value;
            }
        }

        /// <summary>
        /// A Guid that is already listed keeps its existing Source. If it was registered as
        /// "OrderCar", it stays that way and does not appear in GetFactoryMaps.
        /// </summary>
        public void AddFactoryMaps(List<Guid> guidList)
        {
            guidList.ForEach(item =>
            {
                if (!mapsList.Exists(map => { return map.Guid == item; }))
                {
                    mapsList.Add(new MapClass() { Guid = item, Source = "Factorys" });
                }
            });
        }

        public List<System.Guid> GetFactoryMaps()
        {
            // Filters on the exact label "Factorys". Maps registered by Map_Create under its
            // default "厂家图库" label are not returned.
            return mapsList.Where(item => { return item.Source == "Factorys"; }).Select(item => { return item.Guid; }).ToList();
        }

        public void Add(MapData mapData, string source = "OrderCar")
        {
            bool isHave = mapsList.Exists(item => { return item.Guid == mapData.Guid; });
            if (isHave)
            {
                return;
            }
            // The source defaults to "OrderCar", the same label that MapOp.CreateMap passes.
            this.mapsList.Add(new MapClass() { Guid = mapData.Guid, Source = source });
        }

        public void Del(MapData mapData)
        {
            // Removes only the first entry with the Guid, and logs an error and changes nothing
            // when none is found.
            int index = mapsList.FindIndex(item => { return item.Guid == mapData.Guid; });
            if (index < 0)
            {
                Debug.LogError("当前MapsInfoDB里面不存在Guid");
                return;
            }
            this.mapsList.RemoveAt(index);
        }
    }
    public class MapClass
    {
        /// <summary>
        /// Source holds a free-text label such as "OrderCar", "Factorys" or a directory name passed
        /// to Map_Create.
        /// </summary>
        public Guid Guid { get; set; }
        public string Source { get; set; }
    }
    #endregion

    #region 方案的Model

    /// <summary>
    /// 里面包含单个方案中的所有款式的Guid和其中单个款式的路径
    ///注意: 因为这边不是数据库，而是Json文件，故采用Json与对象的相互转换
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class DesignDatasDB
    {
        /// <summary>
        /// Lazy singleton like the map catalogues, with a public constructor that Json.NET can also
        /// use.
        /// </summary>
        static DesignDatasDB instance;
        public DesignDatasDB()
        {
            designDataList = new List<DesignData>();
        }
        public static DesignDatasDB GetInstance()
        {
            if (instance == null)
            {
                instance = new DesignDatasDB();
            }
            return instance;
        }

        //------------------------------------------------property-------------------------------
        [JsonIgnore]
        List<DesignData> designDataList;
        /// <summary>
        /// A null list is left out of the JSON. When such a file is read back, the constructor's
        /// empty list stays in place.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<DesignData> DesignDataList
        {
            get
            {
                return designDataList;
            }

            set
            {
                designDataList = value;
            }
        }

        //------------------------------------------------方法-------------------------------

        /// <summary>
        /// 将里面数据同步到本地文件中(采用Json文件序列化）
        /// </summary>
        public void SyncData()
        {
           
            // Like Solutions.SyncData, this writes the global VirtualCCHelper.DesignDatasDB
            // instance rather than this object. The file is named after the runtime type, for
            // example ConfigFolderPath + "DesignDatasDB", and is truncated on every sync.
            if (VirtualCCHelper.DesignDatasDB != null)
            {
                string jsonStr = JsonConvert.SerializeObject(VirtualCCHelper.DesignDatasDB);
                var path = VirtualCCHelper.ConfigFolderPath + this.GetType().Name;
                FileStream fileStream = new FileStream(path, FileMode.Create);
                var bytes = System.Text.Encoding.UTF8.GetBytes(jsonStr);
                fileStream.Write(bytes, 0, bytes.Length);
                fileStream?.Close();

            }
        }



        /// <summary>
        /// 方案中新建一个款式
        /// </summary>
        public void Add(System.Guid guid, ProductInfoKS design)
        {
            // Keeps the first design added for a Guid: a second Add with the same Guid does
            // nothing, so Update is the way to replace it.
            DesignData designData = new DesignData();
            designData.Guid = guid;
            designData.Design = design;
            int index = designDataList.FindIndex(item => { return item.Guid == guid; });
            if (index < 0)
            {
                designDataList.Add(designData);
            }
        }

        /// <summary>
        /// 方案中更新一个款式(用方案再保存一遍)
        /// </summary>
        public void Update(string guidStr, ProductInfoKS design)
        {
           // The string is parsed through VirtualCCHelper.GetGuid before the Guid overload runs.
           Update(VirtualCCHelper.GetGuid(guidStr),  design);
        }

        public void Update(System.Guid guid, ProductInfoKS design)
        {
            DesignData designData = new DesignData();
            designData.Guid = guid;
            designData.Design = design;
            // Update only replaces an existing entry with a new DesignData. An unknown Guid is
            // ignored without a log, unlike MapsDataDB.Update.
            int index = designDataList.FindIndex(item => { return item.Guid == guid; });
            if (index >= 0)
            {
                designDataList[index] = designData;
            }
        }
    }

    /// <summary>
    /// 包含方案款式的Guid唯一标识符和产品中相应的款式内容
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class DesignData
    {
        /// <summary>
        /// With OptOut both public properties would be serialized anyway. JsonProperty marks them
        /// explicitly as the two JSON members.
        /// </summary>
        [JsonProperty]
        public Guid Guid { get; set; }
        [JsonIgnore]
        ProductInfoKS design;
        [JsonProperty]
        public ProductInfoKS Design
        {
            get
            {
                return design;
            }

            set
            {
                design = value;
            }
        }
    }

    #endregion
}
