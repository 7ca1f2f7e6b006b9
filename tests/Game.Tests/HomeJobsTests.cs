using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using Assets.Scripts.Views;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Stage;

/// <summary>
/// The Home scene's jobs (orders, the map library, the web pages, settings), run through the scene
/// the player loads, its signals and the views' buttons. The Unity scene and prefabs are not in the
/// repo, so each test builds the objects a view looks up, as the scene or prefab would hold them.
/// </summary>
public class HomeJobsTests
{
    const string Orders = "http://op-api.example/api/account/orders";

    // ---- the scene, as the login leaves it ----

    /// <summary>Scene_Home with what the login leaves: the account's token (its account on the
    /// platform) and its factory; a restart keeps the data folder of the run before.</summary>
    static void Home(bool restart = false)
    {
        World.Reset(restart);
        Site.Account("13800000000", 7);
        new GameObject("InitPath").AddComponent<InitPath>();
        World.Frames(1);
        VirtualCCHelper.isTest = false;
        VirtualCCHelper.HomeSceneType = 0;
        VirtualCCHelper.IsCompleteSyncServerData = true;
        VirtualCCHelper.PHPAccessToken = "token";
        VirtualCCHelper.Solutions = null;
        VirtualCCHelper.JsonFileName = null;
        VirtualCCHelper.CurrentAgencyId = 7;
        VirtualCCHelper.CurrentFactoryID = null;
        VirtualCCHelper.FactoryInfoList = new List<FactoryInfo> { new FactoryInfo { RegisterAgencyData = new RegisterAgencyData { company = "Factory", domain_id = "d1", agencyId = "7", wincc_url = "cc.example", wincc_path = "p" } } };
        Scene_Login.isTourist = false;
        int listed = Site.Asked("GET", Orders).Length;
        Assert.True(Scenes.Load("Scene_Home"));
        // The scene's own order view asks for the first page once; that load is over
        // before a test builds the view it drives.
        Assert.True(World.Until(() => Site.Asked("GET", Orders).Length == listed + 1 && Loaded()));
    }

    /// <summary>The loading overlay is down: the order request that raised it has been answered.</summary>
    static bool Loaded() => !AsyncLoadingSingleton.GetInstance().canvas.enabled;

    static T Signal<T>() => UnityEngine.Object.FindObjectOfType<HomeBootstrap>().context.injectionBinder.GetInstance<T>();

    /// <summary>A view of the scene, woken under its context (Stage.Wake).</summary>
    static T View<T>(Action<T> fill) where T : MonoBehaviour => Wake(UnityEngine.Object.FindObjectOfType<HomeBootstrap>().gameObject, fill);

    static readonly Type[] UiParts = { typeof(Button), typeof(Text), typeof(InputField), typeof(Toggle), typeof(Image), typeof(RawImage), typeof(ObservableLongPointerDownTrigger) };

    /// <summary>The objects on the given paths under root, each with the UI parts views look up on it.</summary>
    static GameObject Ui(GameObject root, params string[] paths)
    {
        foreach (var path in paths)
        {
            var t = root.transform;
            foreach (var part in path.Split('/'))
            {
                var child = t.Find(part);
                if (child == null)
                {
                    child = new GameObject(part).transform;
                    child.SetParent(t, false);
                    foreach (var type in UiParts) child.gameObject.AddComponent(type);
                }
                t = child;
            }
        }
        return root;
    }

    /// <summary>A prefab the code loads from Resources: its root and the given children carry the UI parts.</summary>
    static GameObject Prefab(string path, params string[] children)
    {
        var prefab = (GameObject)Resources.Load(path, typeof(GameObject));
        foreach (var type in UiParts) prefab.AddComponent(type);
        return Ui(prefab, children);
    }

    /// <summary>Sets each empty inspector field of the view to an object of its own, as the scene would.</summary>
    static void Inspector(MonoBehaviour view)
    {
        foreach (var f in view.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.GetValue(view) != null || !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)) continue;
            var go = Ui(view.gameObject, f.Name).transform.Find(f.Name).gameObject;
            f.SetValue(view, f.FieldType == typeof(GameObject) ? go : go.GetComponents<Component>().FirstOrDefault(f.FieldType.IsInstanceOfType) ?? go.AddComponent(f.FieldType));
        }
    }

    static void Click(Transform t, string path) => t.Find(path).GetComponent<Button>().onClick.Invoke();

    // ---- the order manager, as Scene_Home and its prefabs hold it ----

    static OrderItem Order(int id, params Guid[] maps) => new OrderItem
    {
        SolutionId = id,
        SolutionName = "Street " + id,
        Enable = true,
        isOpen = true,
        CustomerInfo = new CustomerInfo { Address = "Street " + id, Other = "note" },
        MapsList = maps.ToList(),
        ConfirmMapsList = new List<Guid>(),
        SendMapsList = new List<Guid>(),
        MapsRoomList = maps.Select(m => new RoomMapInfo { guid = m, roomName = "Kitchen" }).ToList(),
        OrderStatusList = new List<OrderStatusInfo>(),
    };

    /// <summary>The account's orders, on the platform.</summary>
    static void OrdersServer(params OrderItem[] orders)
    {
        foreach (var o in orders)
            Site.Put(new { id = o.SolutionId, account_id = 7, detail = JsonConvert.SerializeObject(o) }, "platform", "orders", o.SolutionId + ".json");
    }

    /// <summary>A map drawn earlier: its size data, design data and preview in the maps folder.</summary>
    static Guid Map()
    {
        var guid = Guid.NewGuid();
        string path = VirtualCCHelper.MapsFolderPath + VirtualCCHelper.GetGuidString(guid);
        File.WriteAllText(path + "WHData", JsonConvert.SerializeObject(new DrawPictureParameter { totalWidthMM = 1500, totalHeightMM = 2000, leafAndFixedGlass = "1/2", countAndArea = "3" }));
        File.WriteAllText(path + "CCData", "1---{}");
        File.WriteAllText(path + "L.png", "png");
        return guid;
    }

    /// <summary>The order manager with the orders listed (first page drawn).</summary>
    static CCHomeOrderMgrView OrderManager(params OrderItem[] orders)
    {
        OrdersServer(orders);
        var scrollbar = Ui(new GameObject("Scroll"), "Bar").transform.Find("Bar").gameObject;
        scrollbar.AddComponent<Scrollbar>();
        scrollbar.tag = "ScrollbarControl";
        Ui(new GameObject("Bottom"), "CountImage", "CountText");
        Prefab("Prefab/Home/Home_OrderMgr_SolutionItem", "EnterDetails", "Top/Share", "Top/Title", "DelPanel/DelBtn", "Content/Panel/Group",
            "Total/TotalInfo", "Total/CreateTime", "Total/OrderTime", "Total/TotalMoney", "Total/Note",
            "Bottom/AuditInfo", "Bottom/SendInfo", "Bottom/SourceInfo", "Bottom/NewOrderImage");
        Prefab("Prefab/Home/Home_OrderMgr_SolutionItem_MapItem", "Status_Send");
        Prefab("Prefab/Home/Home_OrderMgr_SolutionDetails_MapItem", "DelPanel/DelBtn", "SetMoneyPanel/OKButton", "SetMoneyPanel/NOButton", "SetMoneyButton",
            "Bottom/Room", "Bottom/Money", "Touch", "Center/EnterModify", "Center/MapPicture/StatusButton_UnSend", "Center/MapPicture/StatusButton_Send",
            "Center/Label_Info", "Center/UnContinesOrderFormat", "Btn_Operation", "Panel_Operations/Panel/Infos", "Top/IsSelected");
        Prefab("Prefab/Home/Home_CC_Functions_Maps_FactoryItem");
        Prefab("Prefab/Home/Home_Friend_Item", "IsSelected", "CustomerName");
        var view = View<CCHomeOrderMgrView>(v =>
        {
            v.SelfGameObject = Ui(v.gameObject, "Top/Sunhouse", "Top/SolutionAdd",
                "AddSolutionPanel/FactoryPanel/Panel/Content/Group", "AddSolutionPanel/Address/Input", "AddSolutionPanel/User/Input",
                "AddSolutionPanel/Phone/Input", "AddSolutionPanel/Measure/Input", "AddSolutionPanel/Install/Input", "AddSolutionPanel/Other/Input",
                "AddSolutionPanel/Company/FactoryLabel", "AddSolutionPanel/Company/More", "AddSolutionPanel/Top/Save", "AddSolutionPanel/Top/Return",
                "SolutionDetailsPanel/Content/ViewPort/Content", "SolutionDetailsPanel/Info/Address/Name", "SolutionDetailsPanel/Info/Other/Name",
                "SolutionDetailsPanel/Info/FactoryLabel", "SolutionDetailsPanel/Info/User/Name", "SolutionDetailsPanel/Info/Phone/Name",
                "SolutionDetailsPanel/Info/Measure/Name", "SolutionDetailsPanel/Info/Install/Name", "SolutionDetailsPanel/Info/ModifyCompany",
                "SolutionDetailsPanel/Bottom/AddMap", "SolutionDetailsPanel/Bottom/ImportMap", "SolutionDetailsPanel/FactoryPanel/Panel/Content/Group",
                "SolutionDetailsPanel/Room/Panel/UnDefinedRoom", "SolutionDetailsPanel/Room/Panel/AddBtn", "SolutionDetailsPanel/Room/Panel/Panel/Group/Kitchen",
                "SolutionDetailsPanel/Top/Return", "SolutionDetailsPanel/Top/SendOrderPanel/CCButton", "SolutionDetailsPanel/Top/SendOrderPanel/FriendButton",
                "SolutionDetailsPanel/Top/SendOrderButton", "FriendPanel/Content/ViewPort/Content", "FriendPanel/Top/SendFriendOrderButton", "FriendPanel/Top/ReturnButton");
            v.addSolutionPanel = v.transform.Find("AddSolutionPanel").gameObject;
            v.transform.Find("SolutionDetailsPanel/Room/Panel/Panel/Group/Kitchen").GetComponent<Text>().text = "Kitchen";
            Inspector(v);
        });
        int count = Site.Kept("platform", "orders").All.Count();
        Assert.True(World.Until(() => view.solutionContentObj.transform.childCount == Math.Min(6, count) && Loaded()));
        return view;
    }

    static Transform Row(CCHomeOrderMgrView view, int index) => view.solutionContentObj.transform.GetChild(index);

    /// <summary>Opens the first order's details; returns the newest map row, if any.</summary>
    static Transform Details(CCHomeOrderMgrView view)
    {
        Click(Row(view, 0), "EnterDetails");
        var maps = view.transform.Find("SolutionDetailsPanel/Content/ViewPort/Content");
        return maps.childCount > 0 ? maps.GetChild(0) : null;
    }

    /// <summary>The order as the platform keeps it.</summary>
    static OrderItem Patched(int id) => JsonConvert.DeserializeObject<OrderItem>((string)Site.Kept("platform", "orders").Find(id)["detail"]);

    // ---- jobs ----

    [Fact]
    public void SyncingFactoryDataFetchesEachFactorysDataAndDownloadsItsMaps()
    {
        Home();
        VirtualCCHelper.IsCompleteSyncServerData = false;
        string design = Guid.NewGuid().ToString();
        Site.Put(new cc_design_mobile { id = 3, user_id = 7, design_name = design, catelog_name = "Doors" }, "cc", "cc.example", "p", "designs", "3.json");
        // No zip in the store: the map's files are fetched one by one.
        foreach (var suffix in new[] { "", ".png", "L.png", "CCData", "WHData" })
            Site.Put(design + suffix, "oss", "CX", "Maps", "xge", design + suffix);
        View<CCHomeLocalDataView>(v => v.targetSyncServer = Ui(v.gameObject, "Sync/LoadingPanel/Panel/Loading/Center", "Sync/LoadingPanel/Panel/PercentNum").transform.Find("Sync"));
        Assert.True(World.Until(() => VirtualCCHelper.IsCompleteSyncServerData, 600));
        var factory = VirtualCCHelper.FactoryInfoList[0];
        Assert.NotNull(factory.ProductInfoData);
        Assert.Equal(design, factory.RemoteMapsListData.Single().design_name);
        Assert.Equal(design + "WHData", File.ReadAllText(VirtualCCHelper.MapsFolderPath + design + "WHData"));
        Assert.Equal(100, VirtualCCHelper.SyncServerLoadingValue);
    }

    [Fact]
    public void OrdersAreListedSixToAPage()
    {
        Home();
        var view = OrderManager(Enumerable.Range(1, 8).Select(i => Order(i, Guid.NewGuid())).ToArray());
        Assert.Equal("1/2", view.PageText.text);
        Assert.Equal("Street 8 / ", Row(view, 0).Find("Top/Title").GetComponent<Text>().text);
        // The page's maps that are not on disk are looked up on OSS before they are fetched.
        Assert.True(World.Until(() => Site.Asked("HEAD", VirtualCCHelper.OssFactorFolderPath).Length == 6));
        view.BtnNext.onClick.Invoke();
        Assert.True(World.Until(() => view.PageText.text == "2/2" && Site.Asked("GET", Orders).Length == 3 && Loaded()));
    }

    [Fact]
    public void QuickOrderListsTheOrdersAndOpensTheNewOrderForm()
    {
        Home();
        var view = OrderManager(Order(1));
        int listed = Site.Asked("GET", Orders).Length;
        UnityEngine.Object.FindObjectOfType<CCHomeFastToolView>().yxdBtn.onClick.Invoke();
        Assert.True(World.Until(() => view.addSolutionPanel.activeSelf));
        Assert.Equal(listed + 1, Site.Asked("GET", Orders).Length);
    }

    /// <summary>The order is the platform's, under the id it gives: after a restart over the same
    /// data folder it is listed again.</summary>
    [Fact]
    public void CreatingAnOrderKeepsItOnThePlatformUnderItsId()
    {
        Home();
        var view = OrderManager(Order(1));
        Click(view.transform, "Top/SolutionAdd");
        view.transform.Find("AddSolutionPanel/Address/Input").GetComponent<InputField>().text = "Road #3";
        view.transform.Find("AddSolutionPanel/User/Input").GetComponent<InputField>().text = "Li";
        Click(view.transform, "AddSolutionPanel/Top/Save");
        Assert.True(World.Until(() => VirtualCCHelper.Solutions.OrderItems[0].SolutionId == 2));
        Assert.Equal(("Road -3", "Li", 2), (Patched(2).CustomerInfo.Address, Patched(2).CustomerInfo.Name, Patched(2).SolutionId));
        Assert.True(World.Until(() => view.solutionContentObj.transform.childCount == 2));

        Home(restart: true);
        view = OrderManager();
        Assert.Equal("Road -3 / ", Row(view, 0).Find("Top/Title").GetComponent<Text>().text);
    }

    [Fact]
    public void ChoosingTheOrdersFactorySwitchesTheFactoryServer()
    {
        Home();
        VirtualCCHelper.FactoryInfoList.Add(new FactoryInfo { RegisterAgencyData = new RegisterAgencyData { company = "Second", domain_id = "d2", agencyId = "9", wincc_url = "cc2.example", wincc_path = "q" } });
        var view = OrderManager(Order(1));
        Click(view.transform, "Top/SolutionAdd");
        Click(view.transform, "AddSolutionPanel/Company/More");
        var group = view.transform.Find("AddSolutionPanel/FactoryPanel/Panel/Content/Group");
        group.GetChild(1).GetComponent<Button>().onClick.Invoke();
        Assert.Equal("cc2.example", VirtualCCHelper.ServerURL);
        Assert.Equal("q", VirtualCCHelper.ServerPath);
        Assert.Equal(9, VirtualCCHelper.CurrentAgencyId);
        Assert.Equal("Second", view.transform.Find("AddSolutionPanel/Company/FactoryLabel").GetComponent<Text>().text);
    }

    [Fact]
    public void DeletingAnOrderSendsItsIdAndReloadsThePage()
    {
        Home();
        var view = OrderManager(Order(5));
        Row(view, 0).Find("EnterDetails").GetComponent<ObservableLongPointerDownTrigger>().OnPointerDown(null);
        World.Frames(40);
        Click(Row(view, 0), "DelPanel/DelBtn");
        Assert.True(World.Until(() => Site.Asked("GET", Orders).Length == 3 && Loaded()));
        Assert.Null(Site.Kept("platform", "orders").Find(5));
    }

    [Fact]
    public void SharingAnOrderOpensItsSharePage()
    {
        Home();
        var view = OrderManager(Order(5));
        Assert.Contains("Application.OpenURL: http://share.orders.example/mobile.html?id=5", Output(() => Click(Row(view, 0), "Top/Share")));
    }

    [Fact]
    public void OrderDetailsShowEachMapsRoomSizePriceAndHistory()
    {
        Home();
        var map = Map();
        var order = Order(5, map);
        order.OrderStatusList.Add(new OrderStatusInfo { guid = map, money = "300", mapOperations = new List<OrderStatusInfoItem> { new OrderStatusInfoItem { operationTime = "t1", mapOperations = MapOperationEnum.Create, name = "Li" } } });
        var view = OrderManager(order);
        var item = Details(view);
        Assert.Equal("项目地址:Street 5", view.transform.Find("SolutionDetailsPanel/Info/Address/Name").GetComponent<Text>().text);
        Assert.Equal("位置:Kitchen", item.Find("Bottom/Room").GetComponent<Text>().text);
        Assert.Equal("金额:<color=#FF0000> ¥300</color>", item.Find("Bottom/Money").GetComponent<Text>().text);
        Assert.Equal("尺寸: 1500*2000;\n数量: 1/2/3", item.Find("Center/Label_Info").GetComponent<Text>().text);
        Click(item, "Btn_Operation");
        Assert.Equal("t1  订单创建  Li\n", item.Find("Panel_Operations/Panel/Infos").GetComponent<Text>().text);
    }

    [Fact]
    public void AddingAWindowOpensTheDrawSceneOverTheOrderUntilItIsSaved()
    {
        Home();
        var view = OrderManager(Order(5));
        Details(view);
        Click(view.transform, "SolutionDetailsPanel/Bottom/AddMap");
        Click(view.transform, "SolutionDetailsPanel/Room/Panel/Panel/Group/Kitchen");
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_Draw"));
        Assert.Equal(DrawLoadType.CreateOrder, VirtualCCHelper.SceneDraw_LoadType);
        Assert.Equal(5, VirtualCCHelper.CurrentSolutionID);
        Assert.Equal("Kitchen", VirtualCCHelper.FileRoomName);
        Assert.False(view.gameObject.activeInHierarchy);
        VirtualCCHelper.OnOrderCreate();
        World.Frames(2);
        Assert.Null(SceneManager.GetSceneByName("Scene_Draw").name);
        Assert.Equal("Scene_Home", SceneManager.GetActiveScene().name);
        Assert.True(view.gameObject.activeInHierarchy);
    }

    [Fact]
    public void ImportingLibraryWindowsCopiesThemUploadsTheirFilesAndUpdatesTheOrder()
    {
        Home();
        var source = Map();
        VirtualCCHelper.CurrentMapData = new List<cc_design_mobile> { new cc_design_mobile { id = 3, factory_user = true, design_name = VirtualCCHelper.GetGuidString(source) } };
        var import = Prefab("Prefab/Home/Panel_CC_Import", "Add", "Cancel", "Maps", "Types").AddComponent<CCHomeImport>();
        import.AddBtn = import.transform.Find("Add").GetComponent<Button>();
        import.CancelBtn = import.transform.Find("Cancel").GetComponent<Button>();
        import.mapItemGroup = import.transform.Find("Maps").gameObject;
        import.mapsTypeGroup = import.transform.Find("Types").gameObject;
        Prefab("Prefab/Home/Home_CC_Functions_Maps_Type_Item", "Select", "UnSelect");
        Prefab("Prefab/Home/Home_Import_MapItem", "MapPicture", "Info", "IsSelect");
        var view = OrderManager(Order(5));
        Details(view);
        Click(view.transform, "SolutionDetailsPanel/Bottom/ImportMap");
        Click(view.transform, "SolutionDetailsPanel/Room/Panel/Panel/Group/Kitchen");
        var picker = UnityEngine.Object.FindObjectOfType<CCHomeImport>();
        picker.mapItemGroup.transform.GetChild(0).Find("IsSelect").GetComponent<Toggle>().isOn = true;
        picker.AddBtn.onClick.Invoke();
        var order = VirtualCCHelper.Solutions.OrderItems[0];
        var copy = order.MapsList.Single();
        Assert.NotEqual(source, copy);
        string name = VirtualCCHelper.GetGuidString(copy);
        // Once the order is updated, its details show the copy.
        Assert.True(World.Until(() => view.transform.Find("SolutionDetailsPanel/Content/ViewPort/Content").childCount == 1));
        Assert.Equal(copy, Patched(5).MapsList.Single());
        Assert.Equal("Kitchen", Patched(5).MapsRoomList.Single().roomName);
        // The copy's preview and archive go to the bucket under the folder the maps are fetched from,
        // the preview under the name the order list and details read ({guid}.png).
        Assert.True(File.Exists(Site.File("oss", "CX", "Maps", "xge", name + ".png")));
        Assert.True(File.Exists(Site.File("oss", "CX", "Maps", "xge", name + ".zip")));
        Assert.True(File.Exists(VirtualCCHelper.MapsFolderPath + name + "WHData"));
    }

    [Fact]
    public void EditingAWindowOpensItInTheDrawSceneOverTheOrder()
    {
        Home();
        var map = Map();
        var view = OrderManager(Order(5, map));
        Click(Details(view), "Center/EnterModify");
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_Draw"));
        Assert.Equal(DrawLoadType.UpdateOrder, VirtualCCHelper.SceneDraw_LoadType);
        Assert.Equal(VirtualCCHelper.GetGuidString(map), VirtualCCHelper.JsonFileName);
        Assert.Equal(31, VirtualCCHelper.HomeSceneType);
        VirtualCCHelper.OnOrderUpdate();
        World.Frames(2);
        Assert.Equal("Scene_Home", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RemovingAWindowUpdatesTheOrderWithoutIt()
    {
        Home();
        var keep = Map();
        var remove = Map();
        var view = OrderManager(Order(5, keep, remove));
        var item = Details(view);
        item.Find("Touch").GetComponent<ObservableLongPointerDownTrigger>().OnPointerDown(null);
        World.Frames(40);
        Click(item, "DelPanel/DelBtn");
        Assert.True(World.Until(() => item == null));
        Assert.Equal(new[] { keep }, Patched(5).MapsList);
    }

    [Fact]
    public void PricingAWindowByHandStoresThePriceInTheOrder()
    {
        Home();
        var view = OrderManager(Order(5, Map()));
        var item = Details(view);
        Click(item, "SetMoneyButton");
        item.Find("SetMoneyPanel").GetComponent<InputField>().text = "120";
        Click(item, "SetMoneyPanel/OKButton");
        Assert.True(World.Until(() => Patched(5).OrderStatusList.Count == 1));
        Assert.Equal("120", Patched(5).OrderStatusList.Single().money);
        Assert.Equal("金额:<color=#FF0000> ¥120</color>", Details(view).Find("Bottom/Money").GetComponent<Text>().text);
    }

    [Fact]
    public void SendingAWindowToTheFactoryUploadsItsPreviewPostsTheOrderAndMarksItSent()
    {
        Home();
        var map = Map();
        var view = OrderManager(Order(5, map));
        var item = Details(view);
        item.Find("Top/IsSelected").GetComponent<Toggle>().isOn = true;
        Click(view.transform, "SolutionDetailsPanel/Top/SendOrderButton");
        Click(view.transform, "SolutionDetailsPanel/Top/SendOrderPanel/CCButton");
        Assert.True(World.Until(() => VirtualCCHelper.Solutions.OrderItems[0].SendMapsList.Contains(map)));
        string name = VirtualCCHelper.GetGuidString(map);
        string sent = Site.Kept("intake", "orders").All.Single()["data"].ToString(Formatting.None);
        Assert.Contains("\"thumb_url\":\"http://files.example/CX/Maps/xge/" + name + "L.png\"", sent);
        Assert.Contains("\"width\":1500.0", sent);
        // The area in square metres, as the order list shows it.
        Assert.Equal(3.0, double.Parse(Regex.Match(sent, "\"area\":([0-9.E-]+)").Groups[1].Value), 3);
        Assert.True(File.Exists(Site.File("oss", "CX", "Maps", "xge", name + "L.png")));
        Assert.True(World.Until(() => !item.Find("Top/IsSelected").GetComponent<Toggle>().interactable));
        Assert.Contains(map, Patched(5).SendMapsList);
    }

    [Fact]
    public void SendingAnOrderToAFriendPostsACopyWithTheChosenWindows()
    {
        Home();
        var chosen = Map();
        var view = OrderManager(Order(5, Map(), chosen));
        Site.Account("13900000000", 12, "wang", new { name = "Wang" });
        Details(view).Find("Top/IsSelected").GetComponent<Toggle>().isOn = true;
        Click(view.transform, "SolutionDetailsPanel/Top/SendOrderPanel/FriendButton");
        var friends = view.transform.Find("FriendPanel/Content/ViewPort/Content");
        Assert.True(World.Until(() => friends.childCount == 1));
        friends.GetChild(0).Find("IsSelected").GetComponent<Toggle>().isOn = true;
        Click(view.transform, "FriendPanel/Top/SendFriendOrderButton");
        // The copy is stored for the friend, and the order records that it was sent.
        Assert.True(World.Until(() => Site.Asked("PATCH", Orders + "/6").Length == 1 && Site.Asked("PATCH", Orders + "/5").Length == 1));
        Assert.Equal(12, (int)Site.Kept("platform", "orders").Find(6)["account_id"]);
        var copy = Patched(6);
        Assert.Equal(new[] { chosen }, copy.MapsList);
        Assert.Equal(7, copy.senderId);
        Assert.False(copy.isOpen);
    }

    // ---- the map library ----

    static CCHomeMapsView Library()
    {
        VirtualCCHelper.FactoryInfoList[0].RemoteMapsListData = new List<cc_design_mobile>
        {
            new cc_design_mobile { id = 1, factory_user = true, design_name = VirtualCCHelper.GetGuidString(Map()) },
            new cc_design_mobile { id = 2, user_id = 7, design_name = VirtualCCHelper.GetGuidString(Map()), catelog_name = "Doors" },
        };
        foreach (var design in VirtualCCHelper.FactoryInfoList[0].RemoteMapsListData)
            Site.Put(design, "cc", "cc.example", "p", "designs", design.id + ".json");
        return OpenLibrary();
    }

    /// <summary>Opens the map library from the functions panel; it shows the first factory's maps.</summary>
    static CCHomeMapsView OpenLibrary()
    {
        Prefab("Prefab/Home/Home_CC_Functions_Maps_Type_Item", "Select", "UnSelect");
        Prefab("Prefab/Home/Home_Import_MapItem", "MapPicture", "Info", "IsSelect");
        var library = View<CCHomeMapsView>(v =>
        {
            v.selfGameObject = Ui(v.gameObject, "Center/More", "Center/FactoryLabel");
            Inspector(v);
            v.mapsTypeGroup.AddComponent<ToggleGroup>();
        });
        var functions = View<CCHomeFunctionsView>(v =>
        {
            v.MapDB = library.gameObject;
            Inspector(v);
        });
        functions.mapDBBtn.onClick.Invoke();
        World.Frames(1);
        return library;
    }

    static string[] Names(GameObject group) => group.transform.Cast<Transform>().Select(t => t.name).ToArray();

    [Fact]
    public void TheMapLibraryListsTheDealersDirectoriesAndMaps()
    {
        Home();
        var library = Library();
        Assert.True(library.gameObject.activeSelf);
        Assert.Equal(new[] { "全部", "厂家图库", "Doors" }, Names(library.mapsTypeGroup));
        Assert.Equal(2, library.mapItemGroup.transform.childCount);
        library.mapsTypeGroup.transform.Find("Doors").GetComponent<Toggle>().isOn = true;
        World.Frames(1);
        Assert.Equal(1, library.mapItemGroup.transform.childCount);
    }

    [Fact]
    public void DrawingANewLibraryMapOpensTheDrawScene()
    {
        Home();
        var library = Library();
        library.addMapsBtn.onClick.Invoke();
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_Draw"));
        Assert.Equal(1, VirtualCCHelper.DrawType);
        Assert.Null(VirtualCCHelper.JsonFileName);
        Assert.Equal(32, VirtualCCHelper.HomeSceneType);
    }

    [Fact]
    public void DeletingLibraryMapsDeletesThemOnTheFactoryServerAndOnDisk()
    {
        Home();
        var library = Library();
        string name = VirtualCCHelper.CurrentMapData[1].design_name;
        library.mapItemGroup.transform.GetChild(1).Find("IsSelect").GetComponent<Toggle>().isOn = true;
        library.delMapsBtn.onClick.Invoke();
        Assert.True(World.Until(() => VirtualCCHelper.CurrentMapData.Count == 1));
        Assert.Null(Site.Kept("cc", "cc.example", "p", "designs").Find(2));
        Assert.NotNull(Site.Kept("cc", "cc.example", "p", "designs").Find(1));
        Assert.False(File.Exists(VirtualCCHelper.MapsFolderPath + name + "WHData"));
        World.Frames(1);
        Assert.Equal(1, library.mapItemGroup.transform.childCount);
    }

    [Fact]
    public void AddingALibraryDirectoryListsAndSelectsIt()
    {
        Home();
        var library = Library();
        library.addDirectoryBtn.onClick.Invoke();
        Assert.True(library.addDirectoryPanel.activeSelf);
        library.addDirectoryPanel_nameInput.text = "Balcony";
        library.addDirectoryPanel_submitBtn.onClick.Invoke();
        World.Frames(1);
        Assert.Equal(new[] { "全部", "厂家图库", "Doors", "Balcony" }, Names(library.mapsTypeGroup));
        Assert.Equal("Balcony", VirtualCCHelper.CurrentMapsDBTypeName);
        Assert.Equal(0, library.mapItemGroup.transform.childCount);
        Assert.True(library.addMapsBtn.interactable);
    }

    // ---- web pages, partner sites, settings ----

    [Fact]
    public void TheBottomTabsLoadTheirMobilePagesInTheWebView()
    {
        Home();
        string[] tabs = { "Btn_ChatList", "Btn_AddressList", "Btn_CC", "Btn_SampleList", "Btn_Config" };
        var bar = View<CCHomeBottomFunView>(v => Ui(v.gameObject, tabs.Select(t => "ToggleGroup/" + t + "/UnSelect").Append("ToggleGroup/Btn_CC/CountImage").ToArray()));
        var web = UnityEngine.Object.FindObjectOfType<UniWebView>();
        bar.transform.Find("ToggleGroup/Btn_ChatList").GetComponent<Toggle>().isOn = true;
        Assert.Equal("http://op-mobile.example/home", web.Url);
        bar.transform.Find("ToggleGroup/Btn_Config").GetComponent<Toggle>().isOn = true;
        Assert.Equal("http://op-mobile.example/mine", web.Url);
    }

    [Fact]
    public void ThePartnerButtonsOpenThePartnerSites()
    {
        Home();
        var helper = UnityEngine.Object.FindObjectOfType<CCHomeDesignHelperView>();
        Assert.Contains("Application.OpenURL: http://sunroom.partner-one.example/register/preview", Output(() => helper.ygfBtn.onClick.Invoke()));
        Assert.Contains("Application.OpenURL: http://h5.partner-two.example/", Output(() => helper.qdhBtn.onClick.Invoke()));
    }

    [Fact]
    public void ClearingTheCacheWipesTheLocalDataAndReturnsToLogin()
    {
        Home();
        var map = Map();
        VirtualCCHelper.Solutions = new Solutions();
        UnityEngine.Object.FindObjectOfType<CCHomeSettingView>().delCacheBtn.onClick.Invoke();
        UnityEngine.Object.FindObjectOfType<IdentifyConfirmManager>().button_Ok.onClick.Invoke();
        Assert.Null(VirtualCCHelper.Solutions);
        Assert.False(File.Exists(VirtualCCHelper.MapsFolderPath + VirtualCCHelper.GetGuidString(map) + "WHData"));
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_Login"));
    }

    // ---- rules and error paths ----

    [Fact]
    public void BackFromDrawingAnOrdersWindowTheOrdersAreRedrawn()
    {
        World.Reset();
        VirtualCCHelper.Solutions = new Solutions();
        VirtualCCHelper.HomeSceneType = (int)EHomeScene.HOME_CREATION;
        Scenes.Load("Scene_Home");
        World.Frames(1);
        int redrawn = 0;
        Signal<MS_Home_ResponseSolutionData>().AddListener(() => redrawn++);
        // The UI manager asks for the orders 0.02 s in, before the order view's own first page (0.1 s).
        World.Frames(1);
        Assert.Equal(1, redrawn);
    }

    [Fact]
    public void ARefusedOrderIsReportedAndNotAdded()
    {
        Home();
        var view = OrderManager(Order(1));
        var info = new List<string>();
        Signal<MS_Home_Info>().AddListener(info.Add);
        Site.Fault(r => r.Method == "POST" && r.Url.ToString() == Orders, 200, JsonConvert.SerializeObject(new { code = 1, message = "refused" }));
        Click(view.transform, "Top/SolutionAdd");
        view.transform.Find("AddSolutionPanel/Address/Input").GetComponent<InputField>().text = "Road 3";
        Click(view.transform, "AddSolutionPanel/Top/Save");
        Assert.True(World.Until(() => info.Contains("refused")));
        Assert.Single(VirtualCCHelper.Solutions.OrderItems);
        Assert.Single(Site.Kept("platform", "orders").All);
    }

    [Fact]
    public void AnOrderIntakeThatKeepsFailingIsTriedFiveTimesThenReported()
    {
        Home();
        var map = Map();
        var view = OrderManager(Order(5, map));
        var info = new List<string>();
        Signal<MS_Home_Info>().AddListener(info.Add);
        Site.Fault(r => r.Url.Host == "fc.example", 500);
        var item = Details(view);
        item.Find("Top/IsSelected").GetComponent<Toggle>().isOn = true;
        Click(view.transform, "SolutionDetailsPanel/Top/SendOrderPanel/CCButton");
        Assert.True(World.Until(() => info.Contains("网络异常:保存数据到cc出错")));
        Assert.Equal(5, Site.Asked("POST", "http://fc.example/api/sendCcOrders").Length);
        // Each try records it in the order's history.
        Assert.True(World.Until(() => Site.Asked("PATCH", Orders + "/5").Length == 5));
        Assert.Empty(VirtualCCHelper.Solutions.OrderItems[0].SendMapsList);
        Assert.True(item.Find("Center/MapPicture/StatusButton_UnSend").GetComponent<Button>().interactable);
    }

    // ---- slips seen on ordinary input ----

    /// <summary>A new dealer's factory has no designs yet: the sync keeps the empty list it was
    /// given, and the library opens with its two fixed directories only.</summary>
    [Fact]
    public void AFactoryWithNoDesignsYetOpensAnEmptyLibrary()
    {
        Home();
        VirtualCCHelper.IsCompleteSyncServerData = false;
        View<CCHomeLocalDataView>(v => v.targetSyncServer = Ui(v.gameObject, "Sync/LoadingPanel/Panel/Loading/Center", "Sync/LoadingPanel/Panel/PercentNum").transform.Find("Sync"));
        Assert.True(World.Until(() => VirtualCCHelper.IsCompleteSyncServerData, 600));
        var library = OpenLibrary();
        Assert.Equal(new[] { "全部", "厂家图库" }, Names(library.mapsTypeGroup));
        Assert.Equal(0, library.mapItemGroup.transform.childCount);
    }

    /// <summary>Each order row sums the areas of its own windows, whatever order their size files
    /// arrive in after the rows are drawn (as after a login).</summary>
    [Fact]
    public void EachOrderRowShowsTheAreaOfItsOwnWindows()
    {
        Home();
        Guid[] first = { Guid.NewGuid(), Guid.NewGuid() }, second = { Guid.NewGuid(), Guid.NewGuid() };
        var view = OrderManager(Order(1, first), Order(2, second));
        foreach (var map in new[] { first[0], second[0], second[1], first[1] })
        {
            File.WriteAllText(VirtualCCHelper.MapsFolderPath + VirtualCCHelper.GetGuidString(map) + "WHData",
                JsonConvert.SerializeObject(new DrawPictureParameter { totalWidthMM = 1000, totalHeightMM = 1000 }));
            World.Frames(1);
        }
        foreach (Transform row in view.solutionContentObj.transform)
            Assert.Equal("数量:2个/2樘/2.00平米", row.Find("Total/TotalInfo").GetComponent<Text>().text);
    }

    /// <summary>Reopening an order's details leaves the shared send button with the new rows'
    /// handlers only: a window ticked again is sent once.</summary>
    [Fact]
    public void AWindowTickedAfterReopeningTheDetailsIsSentOnce()
    {
        Home();
        var view = OrderManager(Order(5, Map()));
        Details(view).Find("Top/IsSelected").GetComponent<Toggle>().isOn = true;
        Details(view).Find("Top/IsSelected").GetComponent<Toggle>().isOn = true;
        Click(view.transform, "SolutionDetailsPanel/Top/SendOrderButton");
        Click(view.transform, "SolutionDetailsPanel/Top/SendOrderPanel/CCButton");
        Assert.True(World.Until(() => VirtualCCHelper.Solutions.OrderItems[0].SendMapsList.Count == 1));
        World.Frames(30);
        Assert.Single(Site.Kept("intake", "orders").All);
    }

    /// <summary>A second long press on a window of the details, or on the order's row, adds no
    /// second delete: the window goes with one update, the order with one DELETE.</summary>
    [Fact]
    public void LongPressingTwiceStillDeletesOnce()
    {
        Home();
        var view = OrderManager(Order(5, Map(), Map()));
        var window = Details(view);
        foreach (var touch in new[] { window.Find("Touch"), Row(view, 0).Find("EnterDetails") })
            for (int i = 0; i < 2; i++)
            {
                touch.GetComponent<ObservableLongPointerDownTrigger>().OnPointerDown(null);
                World.Frames(40);
            }
        Click(window, "DelPanel/DelBtn");
        Assert.True(World.Until(() => window == null));
        Click(Row(view, 0), "DelPanel/DelBtn");
        Assert.True(World.Until(() => Site.Asked("GET", Orders).Length >= 3 && Loaded()));
        World.Frames(30);
        Assert.Single(Site.Asked("PATCH", Orders + "/5"));
        Assert.Single(Site.Asked("DELETE", Orders + "/5"));
    }
}
