/*
 * Defines the data shapes the app keeps locally and the shapes of the JSON replies it gets from
 * its servers. Solutions holds a list of OrderItem plans and can write the shared
 * VirtualCCHelper.Solutions object to a JSON file in the config folder. Each OrderItem nests
 * customer details, design entries, several lists of map Guids and per-map operation and room
 * records, all keyed by map Guid. The remaining classes mirror replies from the PHP, user-centre,
 * CC login and Space services. Many of them pair an int code and a message with a typed data
 * payload, and most expose public properties for Newtonsoft.Json.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Assets.Scripts.Comm;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using UnityEngine;
namespace Assets.Scripts.Models
{
    /// <summary>
    /// 方案信息集合
    /// </summary>
    public class Solutions
    {
        /// <summary>
        /// Starts with an empty list, so plans can be added to a new Solutions without a null
        /// check. A deserializer that assigns OrderItems replaces this list.
        /// </summary>
        public Solutions()
        {
            orderItems = new List<OrderItem>();
        }
        /// <summary>
        /// The private backing field is ignored, so the list reaches JSON only through the public
        /// OrderItems property, under that name.
        /// </summary>
        [JsonIgnore]
        List<OrderItem> orderItems;
        public List<OrderItem> OrderItems { get => orderItems; set => orderItems = value; }

        /// <summary>
        /// 将其保存到本地的Json文件中(注：Json序列化与反序列化会降低速度，当方案表达数据量很小的时候，这点可以忽略，数据量较大时候需要优化）
        /// </summary>
        public void SyncData()
        {
            // Saves the global VirtualCCHelper.Solutions instance rather than this object, so
            // calling it on any Solutions writes the same shared data. When that instance is null,
            // nothing is written and any existing file is left as it was.
            if (VirtualCCHelper.Solutions != null)
            {
                string jsonStr = JsonConvert.SerializeObject(VirtualCCHelper.Solutions);
                // The path is built by plain string concatenation, so ConfigFolderPath has to end
                // with a directory separator for the file to land inside that folder.
                var path = VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalSolutionName;
                // FileMode.Create creates the file or truncates an existing one, so each sync
                // replaces the whole previous JSON rather than appending to it.
                using (FileStream fileStream = new FileStream(path, FileMode.Create))
                {
                    // GetBytes emits no byte-order mark, so the file holds only the UTF-8 text of
                    // the JSON.
                    var bytes = System.Text.Encoding.UTF8.GetBytes(jsonStr);
                    fileStream.Write(bytes, 0, bytes.Length);
                    fileStream?.Close();
                }
            }
        }
    }

    /// <summary>
    /// 方案信息
    /// </summary>
    public class OrderItem
    {
        public OrderItem()
        {

        }

        /// <summary>
        /// Defaults to false on a new item. As a public property it is also written into the plan's
        /// JSON along with the other members.
        /// </summary>
        public bool isLoad { get; set; } = false;

        public int senderId { get; set; }

        public string username { get; set; }

        /// <summary>
        /// 方案编号
        /// </summary>
        public int SolutionId { get; set; }

        /// <summary>
        /// 方案名称
        /// </summary>
        public string SolutionName { get; set; }

        /// <summary>
        /// 方案状态
        /// </summary>
        public SolutionStaus SolutionStaus { get; set; }

        /// <summary>
        /// 客户信息
        /// </summary>
        public CustomerInfo CustomerInfo { get; set; }
        /// <summary>
        /// 是否折叠
        /// </summary>
        public bool isOpen = true;
        /// <summary>
        /// 款式列表
        /// </summary>
        public List<DesignData> DesignDataList { get; set; }

        /// <summary>
        /// 创建方案的时间
        /// </summary>
        public string CreateSolutionTime { get; set; }
        /// <summary>
        /// 方案个数
        /// </summary>
        public string SolutionCount { get; set; }
        /// <summary>
        /// Money is kept as a string, like SolutionCount, so any arithmetic on it needs a parse
        /// step first.
        /// </summary>
        public string SolutionMoney { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// 方案展开按钮的状态，让其与方案捆绑
        /// </summary>
        public bool IsOpenStatus { get; set; }
        /// <summary>
        /// 方案所属门户号，用于网络访问
        /// </summary>
        public string domainID { get; set; }
        /// <summary>
        /// 方案是否可用，一个备选项，相当于删除时不一定要彻底删除，可以设置为不可用
        /// </summary>
        public bool Enable { get; set; }
        /// <summary>
        /// 地图列表
        /// </summary>
        public List<System.Guid> MapsList { get; set; }
        /// <summary>
        /// 改单的最新地图列表
        /// </summary>
        public List<System.Guid> ConfirmMapsList { get; set; }
        /// <summary>
        /// 下单或改单地图列表
        /// </summary>
        public List<System.Guid> SendMapsList { get; set; }
        /// <summary>
        /// 地图所属的房间成员数据
        /// </summary>
        public List<RoomMapInfo> MapsRoomList { get; set; }

        /// <summary>
        /// 订单地图对应的操作信息列表
        /// </summary>
        public List<OrderStatusInfo> OrderStatusList { get; set; }
        
        /// <summary>
        /// 比较订单是否一致键(随机产生)
        /// </summary>
        public string Temp { get; set; }

        /// <summary>
        /// 序列化
        /// </summary>
        /// <returns></returns>
        public string SeriousObject()
        {
            // A fresh Guid goes into Temp on every call, so two serializations of the same
            // unchanged item never give equal strings. The item itself keeps the new Temp after
            // the call, so its current Temp matches the latest string returned.
            Temp = Guid.NewGuid().ToString();
            return JsonConvert.SerializeObject(this);
        }


    }

    /// <summary>
    /// 用户对地图操作的信息
    /// </summary>
    public class OrderStatusInfo
    {
        /// <summary>
        /// The Guid of the map these operations belong to, the same key used in OrderItem's map
        /// lists. mapOperations holds one OrderStatusInfoItem per recorded operation.
        /// </summary>
        public Guid guid { get; set; }
        public  List<OrderStatusInfoItem> mapOperations { get; set; }
        public int ucenterID{ get; set; }
        public string money { get; set; }
        public string imageUrl { get; set; }
    }
    
    /// <summary>
    ///改单中的地图操作信息
    /// </summary>
    public class OrderStatusInfoItem
    {
        /// <summary>
        /// 地图操作时间
        /// </summary>
        public string operationTime { get; set; }
        /// <summary>
        /// 地图操作方式（见具体的MapOperationEnum类型）
        /// </summary>
        public MapOperationEnum mapOperations { get; set; }
        /// <summary>
        ///地图操作的其他信息
        /// </summary>
        public string other { get; set; }
        /// <summary>
        ///订单名称
        /// </summary>
        public string name { get; set; }
    }

    /// <summary>
    /// 方案制作房间中地图所属房间信息
    /// </summary>
    public class RoomMapInfo
    {
        /// <summary>
        /// Keyed by the map Guid, as OrderStatusInfo is. Room name, size and count are carried as
        /// free text, not numbers.
        /// </summary>
        public Guid guid { get; set; }
        public string roomName { get; set; }
        public string sizeInfo { get; set; }
        public string countInfo { get; set; }
    }
    /// <summary>
    /// 客户信息
    /// </summary>
    public class CustomerInfo
    {
        /// <summary>
        /// Identity of the customer record, kept apart from the name so the name text can change
        /// without changing the key.
        /// </summary>
        public Guid guid { get; set; }
        /// <summary>
        /// 客户名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 电话号码
        /// </summary>
        public string TelePhone { get; set; }
        /// <summary>
        /// 地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 量房时间
        /// </summary>
        public string MeasureTime { get; set; }

        /// <summary>
        /// 安装时间
        /// </summary>
        public string InstallTime { get; set; }

        /// <summary>
        /// 其他
        /// </summary>
        public string Other { get; set; }


    }
    /// <summary>
    /// 创建单个方案所需要提交的参数
    /// </summary>
    public class AddSolutionData
    {
        public string solutionName { get; set; }
        public string otherInfo { get; set; }
        public CustomerInfo customerInfo { get; set; }
        /// <summary>
        /// The JSON key follows this property name as spelled, domianID, which differs from
        /// domainID on OrderItem.
        /// </summary>
        public string domianID { get; set; }
    }
    /// <summary>
    /// 获得工厂信息后的解析
    /// </summary>
    public class FactoryInfo
    {
        public RegisterAgencyData RegisterAgencyData { get; set; } //门户号
        public ProductInfoData ProductInfoData { get; set; } //产品信息
        public List<cc_design_mobile> RemoteMapsListData { get; set; } //厂家图库信息
        public List<cc_strip> RemoteGTListData { get; set; } //厂家果钻信息
        public List<CCColorProfileItem> RemoteColorsListData { get; set; } //厂家颜色信息
    }
    /// <summary>
    /// 门户注册信息
    /// </summary>
    public class RegisterData
    {
        public RegisterData()
        {

        }
        /// <summary>
        /// All values, id included, are strings. This type is the payload of SpaceData.register and
        /// the item type of Registers.data.
        /// </summary>
        public string id { get; set; }
        [SerializeField]
        public string company { get; set; }
        public string wincc_url { get; set; }
        public string wincc_path { get; set; }
        public string domain_id { get; set; }
    }
    /// <summary>
    /// 门户注册信息,与RegisterData功能类似，只是多了一个agencyId
    /// </summary>
    public class RegisterAgencyData
    {
        public RegisterAgencyData()
        {

        }
        public string id { get; set; }
        public string domain_id { get; set; }
        public string company { get; set; }
        public string wincc_url { get; set; }
        public string wincc_path { get; set; }
        public string agencyId { get; set; }
    }
    /// <summary>
    /// 颜色信息
    /// </summary>
    public class CCColorProfileItem
    {
        public CCColorProfileItem()
        {

        }
        /// <summary>
        /// id, catelog_id and sort are the only numeric members. The price and code values stay
        /// strings as received.
        /// </summary>
        public string cc_color_catelog { get; set; }

        public int id { get; set; }

        public int catelog_id { get; set; }

        public string name { get; set; }

        public string note { get; set; }

        public int sort { get; set; }

        public string code { get; set; }

        public string image { get; set; }

        public string power_code { get; set; }

        public string paper_code { get; set; }

        public string powder_price { get; set; }
    }
    /// <summary>
    /// Has no members, so it serializes to an empty JSON object.
    /// </summary>
    public class MapModel
    {
        public MapModel()
        {

        }
    }
    #region PHP系列
/// <summary>
/// PHP接口返回值的基本结构
/// </summary>
    public class Json_Php_Base
    {
        public Json_Php_Base()
        {

        }
        /// <summary>
        /// php返回的一个Code码，若返回200则表示正常执行
        /// </summary>
        public int code { get; set; }
           /// <summary>
           /// 当出现错误的时候，php服务器的一段解释文本
           /// </summary>
   public string message { get; set; }
    }
    /// <summary>
    /// PHP注册时返回的结果解析构造类型，根字段比普通返回值多一个data
    /// </summary>
    public class PhpServer_Account
    {
        /// <summary>
        /// Declares code and message itself rather than deriving from Json_Php_Base, so it cannot
        /// be passed where a Json_Php_Base is expected.
        /// </summary>
        public PhpServer_Account()
        {

        }
        public int code { get; set; }
   public string message { get; set; }
        public PhpServer_Account_Data data { get; set; }
    }
    /// <summary>
    /// PHP注册数据包
    /// </summary>
    public class PhpServer_Account_Data
    {
        public PhpServer_Account_Data()
        {

        }
        public int id { get; set; }
    public string phone { get; set; }
    public string api_token { get; set; }
    public string name { get; set; }
    public string ucenter_id { get; set; }
    /// <summary>
    /// The nullable ints let a JSON null in these fields deserialize to null, since Json.NET fails
    /// when it reads null into a plain int. Only id is declared non-nullable.
    /// </summary>
    public int? platform_roles_id { get; set; }
    public int? open_ways_id { get; set; }
    public string material_register_id { get; set; }
    public string factory_register_id { get; set; }
    public string agency_id { get; set; }
    public string register_at { get; set; }
    public string expire_at { get; set; }
    public string last_pay_at { get; set; }
    public int? is_stoped { get; set; }
    public int? salesman_id { get; set; }
    public int? user_id { get; set; }
    public string deleted_at { get; set; }
    public string created_at { get; set; }
    public string updated_at { get; set; }
    /// <summary>
    /// The account's factory registration as one nested object. Its agency registrations follow as
    /// a list, each carrying its own register and role.
    /// </summary>
    public Factory_register factory_register { get; set; }
    public List<Account_agency_registersItem> account_agency_registers { get; set; }
}
/// <summary>
/// PHP工厂数据包
/// </summary>
public class Factory_register
{
    public Factory_register()
    {

    }
    public int id { get; set; }
    public string company { get; set; }
    public string wincc_url { get; set; }
    public string wincc_path { get; set; }
    public string domain_id { get; set; }
}
/// <summary>
/// PHP门店数据包
/// </summary>
public class Account_agency_registersItem
{
    public Account_agency_registersItem()
    {
            
    }
    public int id { get; set; }
    public int? account_id { get; set; }
    public string agency_id { get; set; }
    public string agency_name { get; set; }
    public int? register_id { get; set; }
    public string agency_role_id { get; set; }
    public int? is_stoped { get; set; }
    public string deleted_at { get; set; }
    public string created_at { get; set; }
    public string updated_at { get; set; }
    /// <summary>
    /// Reuses the Factory_register shape, so the agency's register and the account's
    /// factory_register read the same way.
    /// </summary>
    public Factory_register register { get; set; }
    public Agency_role agency_role { get; set; }
}
/// <summary>
/// PHP角色数据包
/// </summary>
public class Agency_role
{
    public Agency_role()
    {
            
    }
    /// <summary>
    /// Nullable so that a role given with a null id still deserializes.
    /// </summary>
    public int? id { get; set; }
    public string name { get; set; }
}
    /// <summary>
    /// PHP获取订单信息返回结果
    /// </summary>
public class Order_GetAll
    {
       
public Order_GetAll()
        {

        }
        public int code { get; set; }
    public string message { get; set; }
    /// <summary>
    /// A list of orders, where Order_Add carries a single OrderInfo under the same data key.
    /// </summary>
    public List<OrderInfo> data { get; set; }
}

    /// <summary>
    /// PHP新建订单信息返回结果
    /// </summary>
    public class Order_Add
    {
        public Order_Add()
        {

        }
        public int code { get; set; }
    public string message { get; set; }
    public OrderInfo data { get; set; }
}
    /// <summary>
    /// PHP删除订单信息返回结果
    /// </summary>
    public class Order_Del
    {
        public Order_Del()
        {

        }
        public int code { get; set; }
    public string message { get; set; }
}
    /// <summary>
    /// PHP订单信息数据包
    /// </summary>
    public class OrderInfo
    {
        public OrderInfo()
        {
        }
        public int id { get; set; }
    /// <summary>
    /// All order content arrives in the one detail string. id is the only numeric field, and
    /// account_id stays a string.
    /// </summary>
    public string detail { get; set; }
    public string account_id { get; set; }
    public string updated_at { get; set; }
    public string created_at { get; set; }
}
    #region --- for 亲友 ---

    /// <summary>
    /// 亲友的订单信息
    /// </summary>
    public class FriendOrderInfoData
    {
        public FriendOrderInfoData()
        {
        }
        public int code { get; set; }
        public string message { get; set; }
        /// <summary>
        /// Same code, message and data layout as the order replies, with data holding a single
        /// FriendInfo.
        /// </summary>
        public FriendInfo data { get; set; }
    }

    /// <summary>
    /// 亲友的订单数据包
    /// </summary>
    public class FriendInfo
    {
        public FriendInfo()
        {
        }
        public int id { get; set; }
        public string detail { get; set; }
        public string account_id { get; set; }
    }
    #endregion
    /// <summary>
    /// PHP新建渲染信息结果
    /// </summary>
    public class Render_Add
    {
        public Render_Add()
        {
        }
        public int code { get; set; }
        public string message { get; set; }
    }
    /// <summary>
    /// PHP reply to saving a CC profile; data.url is the address the QR code points to.
    /// </summary>
    public class PHPSaveCCProfileResult
    {
        public int code { get; set; }
        public string message { get; set; }
        public PHPSaveCCProfileData data { get; set; }
    }
    public class PHPSaveCCProfileData
    {
        /// <summary>
        /// map_guid comes back as a string, unlike the Guid-typed map keys of OrderItem, so
        /// comparing the two needs a conversion.
        /// </summary>
        public int id { get; set; }
        public string url { get; set; }
        public string map_guid { get; set; }
    }
    #endregion

    #region CC登陆服务器设置模型
    /// <summary>
    /// 获得用户信息结果
    /// </summary>
    public class CC_GetUserData
    {
        public CC_GetUserData()
        {
        }
        /// <summary>
        /// Unlike the PHP replies, this service reports the outcome through the success flag and
        /// error text rather than a numeric code.
        /// </summary>
        public bool success { get; set; }
        public string error { get; set; }
        public CC_GetUserData_Result result { get; set; }

    }
    /// <summary>
    /// 获得用户信息数据包
    /// </summary>
    public class CC_GetUserData_Result
    {
        public CC_GetUserData_Result()
        {
        }
        public string username { get; set; }
        public string password { get; set; }
        public string ucenter_id { get; set; }
        public string Id { get; set; }
    }
    /// <summary>
    /// User-centre reply to the access token request.
    /// </summary>
    public class UcenterUser
    {
        /// <summary>
        /// Same code, message and data layout as the PHP replies. data carries only the access
        /// token.
        /// </summary>
        public int code { get; set; }
        public string message { get; set; }
        public UcenterUserData data { get; set; }
    }
    public class UcenterUserData
    {
        public string access_token { get; set; }
    }
    /// <summary>
    /// Reply of the agent price request; code "0" means success. Read with JsonUtility, so code is
    /// a field.
    /// </summary>
    [Serializable]
    public class CCAgentPriceResponse
    {
        public string code;
    }
    public class Scene_Login_Models
    {
        public Scene_Login_Models()
        {
        }

    }
    #endregion


    #region Space服务器返回值模型



    /// <summary>
    /// Uses public fields rather than properties for its message and status code.
    /// </summary>
    public class ResponseValue
    {
        public string Message;
        public int StatusCode;
    }
    public class SpaceResult
    {
        public SpaceResult()
        {
        }
        /// <summary>
        /// Carries a single register. SpaceListResult below carries a page of them.
        /// </summary>
        public SpaceData data { get; set; }
        public string message { get; set; }
        public int code { get; set; }
    }
    public class SpaceData
    {
        public SpaceData()
        {
        }
        public RegisterData register { get; set; }
    }
    public class Pagination
    {
        public Pagination()
        {
        }

        /// <summary>
        /// The total count of registers reported by the server, kept separate from the page held in
        /// Registers.data.
        /// </summary>
        public int total { get; set; }
    }
    public class Registers
    {
        public Registers()
        {
        }

        /// <summary>
        /// The page of registers together with its pagination block.
        /// </summary>
        public Pagination pagination { get; set; }
        public List<RegisterData> data { get; set; }
    }
    public class Data
    {
        public Data()
        {
        }

        public Registers registers { get; set; }
    }

    /// <summary>
    /// The register list sits two levels down: in
    /// {"data":{"registers":{"pagination":{"total":3},"data":[...]}},"code":200} the total is
    /// data.registers.pagination.total and the items are data.registers.data. There is no message
    /// field here, unlike SpaceResult.
    /// </summary>
    public class SpaceListResult
    {
        public SpaceListResult()
        {
        }

        public Data data { get; set; }
        public int code { get; set; }
    }
    #endregion
}
