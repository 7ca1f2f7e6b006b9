using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using static Stage;

/// <summary>
/// The Home scene's jobs (orders, the map library, the web pages, settings), run
/// through the scene the player loads, as a dealer's login leaves it, with the user's input played
/// through the player (Actions) on the scene's own controls.
/// </summary>
public class HomeJobsTests
{
    const string Orders = "http://op-api.example/api/account/orders";
    const string OrderView = "HomeBootstrap/CCHomeOrderMgrView/", Self = OrderView + "SelfGameObject/", Form = Self + "AddSolutionPanel/",
        Row = OrderView + "solutionContentObj/Home_OrderMgr_SolutionItem(Clone)/", Details = Self + "SolutionDetailsPanel/",
        Window = Details + "Content/ViewPort/Content/Home_OrderMgr_SolutionDetails_MapItem(Clone)/", Library = "HomeBootstrap/CCHomeMapsView/";

    // ---- the scene, as the login leaves it ----

    /// <summary>
    /// Scene_Home as a dealer's login leaves it (Scene_Login.LoginRole): the platform account's
    /// token, its factory from account_agency_registers, the sync not yet run (the login scene's
    /// start-up helpers reset it). The servers are seeded first; a restart keeps the data folder
    /// of the run before. Returns when the sync is over and the first page of orders is listed.
    /// </summary>
    static void Home(Action seed = null, bool restart = false)
    {
        World.Reset(restart);
        Site.Account("13800000000", 7);
        seed?.Invoke();
        // A new run: nothing is left of an earlier one, and the start-up helpers run again.
        VirtualCCHelper.LocalDBFolderPath = null;
        VirtualCCHelper.Solutions = null;
        VirtualCCHelper.JsonFileName = null;
        VirtualCCHelper.CurrentAgencyId = 0;
        VirtualCCHelper.CurrentFactoryID = null;
        VirtualCCHelper.CurrentMapData = null;
        VirtualCCHelper.isTest = false;
        VirtualCCHelper.IsFactoryUser = false;
        VirtualCCHelper.HomeSceneType = 0;
        VirtualCCHelper.PHPAccessToken = "token";
        VirtualCCHelper.FactoryInfoList = new List<FactoryInfo> { Factory("Factory", "d1", "7", "cc.example", "p") };
        Scene_Login.isTourist = false;
        int listed = Site.Asked("GET", Orders).Length;
        Assert.True(Scenes.Load("Scene_Home"));
        Assert.True(World.Until(() => VirtualCCHelper.IsCompleteSyncServerData && Site.Asked("GET", Orders).Length == listed + 1 && Loaded(), 900));
    }

    static FactoryInfo Factory(string company, string domain, string agency, string url, string path) =>
        new FactoryInfo { RegisterAgencyData = new RegisterAgencyData { company = company, domain_id = domain, agencyId = agency, wincc_url = url, wincc_path = path } };

    /// <summary>The loading overlay is down: the order request that raised it has been answered.</summary>
    static bool Loaded() => !AsyncLoadingSingleton.GetInstance().canvas.enabled;

    /// <summary>The active objects under the path and what they show (`show`).</summary>
    static string Screen(string path) => Play("show " + path.TrimEnd('/'));

    /// <summary>What the object at the path shows (`show`).</summary>
    static string Shown(string path) => Regex.Match(Play("show " + path), "^" + Regex.Escape(path) + "( .*)?$", RegexOptions.Multiline).Groups[1].Value.Trim();

    /// <summary>The message the Home scene's info pop-up shows.</summary>
    static string Info() => Part("CCHomeInfoCenterView").GetComponent<Assets.Scripts.Views.CCHomeInfoCenterView>().contents.text;

    /// <summary>The scene's object at the path under its context view (hidden or not).</summary>
    static Transform Part(string path) => GameObject.Find("HomeBootstrap").transform.Find(path);

    static Transform Rows => Part("CCHomeOrderMgrView/solutionContentObj");

    // ---- orders ----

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
    static Action OnPlatform(params OrderItem[] orders) => () =>
    {
        foreach (var o in orders)
            Site.Put(new { id = o.SolutionId, account_id = 7, detail = JsonConvert.SerializeObject(o) }, "platform", "orders", o.SolutionId + ".json");
    };

    /// <summary>A window drawn earlier on this device: its size data, design data and preview in the maps folder.</summary>
    static void Map(Guid guid)
    {
        string path = VirtualCCHelper.MapsFolderPath + VirtualCCHelper.GetGuidString(guid);
        Directory.CreateDirectory(VirtualCCHelper.MapsFolderPath);
        File.WriteAllText(path + "WHData", JsonConvert.SerializeObject(new DrawPictureParameter { totalWidthMM = 1500, totalHeightMM = 2000, leafAndFixedGlass = "1/2", countAndArea = "3" }));
        File.WriteAllText(path + "CCData", "1---{}");
        File.WriteAllText(path + "L.png", "png");
    }

    /// <summary>Home with the orders on the platform, their windows drawn on this device.</summary>
    static void HomeWith(params OrderItem[] orders)
    {
        Home(OnPlatform(orders));
        foreach (var map in orders.SelectMany(o => o.MapsList)) Map(map);
    }

    /// <summary>Opens the first order's details.</summary>
    static void OpenDetails() => Play("click " + Row + "EnterDetails");

    /// <summary>Adds a window in the kitchen to the first order: the draw scene opens over Home.</summary>
    static void AddWindow()
    {
        OpenDetails();
        Play("click " + Details + "Bottom/AddMap", "type " + Details + "Room/Panel/UnDefinedRoom Kitchen", "click " + Details + "Room/Panel/AddBtn");
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_Draw"));
    }

    /// <summary>The order as the platform keeps it.</summary>
    static OrderItem Patched(int id) => JsonConvert.DeserializeObject<OrderItem>((string)Site.Kept("platform", "orders").Find(id)["detail"]);

    /// <summary>A design in the factory's library: its record on the factory's server, its files in the store.</summary>
    static string Design(int id, bool factory, string catalog = null)
    {
        string design = Guid.NewGuid().ToString();
        Site.Put(new cc_design_mobile { id = id, user_id = factory ? 0 : 7, factory_user = factory, design_name = design, catelog_name = catalog }, "cc", "cc.example", "p", "designs", id + ".json");
        Site.Put(JsonConvert.SerializeObject(new DrawPictureParameter { totalWidthMM = 1500, totalHeightMM = 2000 }), "oss", "CX", "Maps", "xge", design + "WHData");
        foreach (var suffix in new[] { "", ".png", "L.png", "CCData" })
            Site.Put(design + suffix, "oss", "CX", "Maps", "xge", design + suffix);
        return design;
    }

    // ---- jobs ----

    [Fact]
    public void SyncingFactoryDataFetchesEachFactorysDataAndDownloadsItsMaps()
    {
        string design = null;
        // No zip in the store: the map's files are fetched one by one.
        Home(() => design = Design(3, false, "Doors"));
        var factory = VirtualCCHelper.FactoryInfoList[0];
        Assert.NotNull(factory.ProductInfoData);
        Assert.Equal(design, factory.RemoteMapsListData.Single().design_name);
        Assert.Equal(design + "CCData", File.ReadAllText(VirtualCCHelper.MapsFolderPath + design + "CCData"));
        Assert.Equal(100, VirtualCCHelper.SyncServerLoadingValue);
        Assert.DoesNotContain("targetSyncServer", Play("show HomeBootstrap/CCHomeLocalDataView"));
    }

    [Fact]
    public void OrdersAreListedSixToAPage()
    {
        Home(OnPlatform(Enumerable.Range(1, 8).Select(i => Order(i, Guid.NewGuid())).ToArray()));
        Assert.Equal("Text=\"1/2\"", Shown(OrderView + "PageText"));
        Assert.Equal("Text=\"Street 8 / \"", Shown(Row + "Top/Title"));
        Assert.Equal(6, Rows.childCount);
        // The page's maps that are not on disk are looked up on OSS before they are fetched.
        Assert.True(World.Until(() => Site.Asked("HEAD", VirtualCCHelper.OssFactorFolderPath).Length == 6));
        Play("click " + OrderView + "BtnNext");
        Assert.True(World.Until(() => Site.Asked("GET", Orders).Length == 2 && Loaded()));
        Assert.Equal("Text=\"2/2\"", Shown(OrderView + "PageText"));
    }

    [Fact]
    public void QuickOrderListsTheOrdersAndOpensTheNewOrderForm()
    {
        Home(OnPlatform(Order(1)));
        Assert.DoesNotContain(Form, Screen(Self));
        Play("click HomeBootstrap/CCHomeFastToolView/yxdBtn");
        Assert.True(World.Until(() => Site.Asked("GET", Orders).Length == 2 && Loaded()));
        Assert.Contains(Form + "Top/Save", Screen(Self));
    }

    /// <summary>The order is the platform's, under the id it gives: after a restart over the same
    /// data folder it is listed again.</summary>
    [Fact]
    public void CreatingAnOrderKeepsItOnThePlatformUnderItsId()
    {
        Home(OnPlatform(Order(1)));
        Play("click " + Self + "Top/SolutionAdd", "type " + Form + "Address/Input Road 1&2=B #3", "type " + Form + "User/Input Li", "click " + Form + "Top/Save");
        Assert.True(World.Until(() => Rows.childCount == 2 && Loaded()));
        Assert.Equal(("Road 1&2=B -3", "Li", 2), (Patched(2).CustomerInfo.Address, Patched(2).CustomerInfo.Name, Patched(2).SolutionId));
        Assert.Equal("Text=\"Road 1&2=B -3 / \"", Shown(Row + "Top/Title"));

        Home(restart: true);
        Assert.Equal("Text=\"Road 1&2=B -3 / \"", Shown(Row + "Top/Title"));
        Assert.Equal(2, Rows.childCount);
    }

    [Fact]
    public void ChoosingTheOrdersFactorySwitchesTheFactoryServer()
    {
        Home(OnPlatform(Order(1)));
        VirtualCCHelper.FactoryInfoList.Add(Factory("Second", "d2", "9", "cc2.example", "q"));
        Play("click " + Self + "Top/SolutionAdd", "click " + Form + "Company/More", "click " + Form + "FactoryPanel/Panel/Content/Group/d2");
        Assert.Equal(("cc2.example", "q", 9), (VirtualCCHelper.ServerURL, VirtualCCHelper.ServerPath, VirtualCCHelper.CurrentAgencyId));
        Assert.Equal("Text=\"Second\"", Shown(Form + "Company/FactoryLabel"));
        Play("type " + Form + "Address/Input Road 3", "click " + Form + "Top/Save");
        Assert.True(World.Until(() => Rows.childCount == 2 && Loaded()));
        Assert.Equal("d2", Patched(2).domainID);
    }

    [Fact]
    public void DeletingAnOrderSendsItsIdAndReloadsThePage()
    {
        Home(OnPlatform(Order(5), Order(6)));
        Play("hold " + Row + "EnterDetails", "click " + Row + "DelPanel/DelBtn");
        Assert.True(World.Until(() => Site.Asked("GET", Orders).Length == 2 && Loaded()));
        Assert.Null(Site.Kept("platform", "orders").Find(6));
        Assert.NotNull(Site.Kept("platform", "orders").Find(5));
        Assert.Equal("Text=\"Street 5 / \"", Shown(Row + "Top/Title"));
    }

    [Fact]
    public void SharingAnOrderOpensItsSharePage()
    {
        Home(OnPlatform(Order(5)));
        Assert.Contains("Application.OpenURL: http://share.orders.example/mobile.html?id=5", Play("click " + Row + "Top/Share"));
    }

    [Fact]
    public void OrderDetailsShowEachMapsRoomSizePriceAndHistory()
    {
        var order = Order(5, Guid.NewGuid());
        order.OrderStatusList.Add(new OrderStatusInfo { guid = order.MapsList[0], money = "300", mapOperations = new List<OrderStatusInfoItem> { new OrderStatusInfoItem { operationTime = "t1", mapOperations = MapOperationEnum.Create, name = "Li" } } });
        HomeWith(order);
        OpenDetails();
        Assert.Equal("Text=\"项目地址:Street 5\"", Shown(Details + "Info/Address/Name"));
        Assert.Equal("Text=\"位置:Kitchen\"", Shown(Window + "Bottom/Room"));
        Assert.Equal("Text=\"金额:<color=#FF0000> ¥300</color>\"", Shown(Window + "Bottom/Money"));
        Assert.Equal("Text=\"尺寸: 1500*2000;\\n数量: 1/2/3\"", Shown(Window + "Center/Label_Info"));
        Play("click " + Window + "Btn_Operation");
        Assert.Equal("Text=\"t1  订单创建  Li\\n\"", Shown(Window + "Panel_Operations/Panel/Infos"));
    }

    [Fact]
    public void AddingAWindowOpensTheDrawSceneOverTheOrderUntilItIsSaved()
    {
        Home(OnPlatform(Order(5)));
        AddWindow();
        Assert.Equal((DrawLoadType.CreateOrder, 5, "Kitchen"), (VirtualCCHelper.SceneDraw_LoadType, VirtualCCHelper.CurrentSolutionID, VirtualCCHelper.FileRoomName));
        Assert.DoesNotContain(OrderView, Play("show"));
        // Saved in the draw scene, the window is the order's, and Home is back with it listed.
        Play("click DrawBootstrap/CCTopMenuView/saveBtn");
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_Home" && Patched(5).MapsList.Count == 1, 600));
        Assert.Null(SceneManager.GetSceneByName("Scene_Draw").name);
        Assert.Equal("Kitchen", Patched(5).MapsRoomList.Single().roomName);
        Assert.Equal("Text=\"位置:Kitchen\"", Shown(Window + "Bottom/Room"));
    }

    /// <summary>The factory's products reach the order format of a window drawn from an order
    /// whichever of the factory's lists the servers answer first: here the designs, then the products.</summary>
    [Fact]
    public void AnOrdersNewWindowListsTheFactorysSeriesWhenTheProductsAnswerLast()
    {
        Home(() =>
        {
            OnPlatform(Order(5))();
            Site.Put(new { ProductInfoList = new[] { new { Id = 1, ParentId = 0, Name = "Series" } } }, "cc", "cc.example", "p", "products.json");
            // The products are refused, and asked again, until the designs are in.
            Site.Fault(r => r.Url.AbsolutePath.Contains("/api/product/byagent/") && VirtualCCHelper.FactoryInfoList[0].RemoteMapsListData == null, 500);
        });
        AddWindow();
        Play("click DrawBootstrap/CCDrawOrderFormatView/MenuOpenOrderFormatBtn", "click DrawBootstrap/CCDrawOrderFormatView/SelfObject/Center/Title_Products/Btn");
        Assert.Contains("SelfObject/Content_Products/Serious/Group/Item-Series", Screen("DrawBootstrap/CCDrawOrderFormatView"));
    }

    /// <summary>
    /// The library's windows reach the picker through the factory sync, with no factory chosen
    /// since the login; the copies' preview and archive go to the store under the names the order
    /// list reads ({guid}.png), and the order is updated with them.
    /// </summary>
    [Fact]
    public void ImportingLibraryWindowsCopiesThemUploadsTheirFilesAndUpdatesTheOrder()
    {
        string source = null;
        Home(() => { OnPlatform(Order(5))(); source = Design(3, true); });
        OpenDetails();
        Play("click " + Details + "Bottom/ImportMap", "type " + Details + "Room/Panel/UnDefinedRoom Kitchen", "click " + Details + "Room/Panel/AddBtn",
            "click HomeBootstrap/Panel_CC_Import(Clone)/mapItemGroup/Home_Import_MapItem(Clone)/IsSelect", "click HomeBootstrap/Panel_CC_Import(Clone)/AddBtn");
        Assert.True(World.Until(() => Site.Asked("PATCH", Orders + "/5").Length == 1 && Patched(5).MapsList.Count == 1, 600));
        var copy = Patched(5).MapsList.Single();
        Assert.NotEqual(source, copy.ToString());
        Assert.Equal("Kitchen", Patched(5).MapsRoomList.Single().roomName);
        string name = VirtualCCHelper.GetGuidString(copy);
        Assert.True(File.Exists(Site.File("oss", "CX", "Maps", "xge", name + ".png")));
        Assert.True(File.Exists(Site.File("oss", "CX", "Maps", "xge", name + ".zip")));
        Assert.True(File.Exists(VirtualCCHelper.MapsFolderPath + name + "WHData"));
        // Once the order is updated, its details show the copy.
        Assert.True(World.Until(() => Screen(Details).Contains(Window + "Center/EnterModify")));
    }

    [Fact]
    public void EditingAWindowOpensItInTheDrawSceneOverTheOrder()
    {
        var map = Guid.NewGuid();
        HomeWith(Order(5, map));
        OpenDetails();
        Play("click " + Window + "Center/EnterModify");
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_Draw"));
        Assert.Equal((DrawLoadType.UpdateOrder, VirtualCCHelper.GetGuidString(map), 31), (VirtualCCHelper.SceneDraw_LoadType, VirtualCCHelper.JsonFileName, VirtualCCHelper.HomeSceneType));
        // Saved in the draw scene, the window's new size is the order's, and Home is back.
        Play("click DrawBootstrap/CCTopMenuView/saveBtn");
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_Home" && Site.Asked("PATCH", Orders + "/5").Length == 1, 600));
        Assert.NotNull(Patched(5).MapsRoomList.Single().sizeInfo);
        Assert.Null(SceneManager.GetSceneByName("Scene_Draw").name);
    }

    /// <summary>A window saved from an order and reopened keeps the render button, whose
    /// capture sends the reopened window.</summary>
    [Fact]
    public void AReopenedWindowIsSentToTheRenderAppWithItsSize()
    {
        Home(OnPlatform(Order(5)));
        AddWindow();
        Play(DrawJobsTests.Frame().Concat(DrawJobsTests.Use("Create_GlassLeaf", 0.75f, 0.6f)).Append("click DrawBootstrap/CCTopMenuView/saveBtn").ToArray());
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_Home" && Screen(Details).Contains(Window + "Center/EnterModify"), 600));
        Play("click " + Window + "Center/EnterModify");
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_Draw"));

        string output = Play("wait 10", "click DrawBootstrap/DoRender", "wait 3", "click DrawBootstrap/CCCaptureCameraView/SendBtnObject");
        string url = output.Split('\n').Single(l => l.StartsWith("Application.OpenURL: cc://")).Substring(26).Trim();
        var data = JsonUtility.FromJson<JsonKShowData>(Uri.UnescapeDataString(url));
        var render = JsonUtility.FromJson<JsonKShowRenderData>(data.jsonData);
        Assert.Equal((1.5f, 1.2f), ((float)Math.Round(render.width, 3), (float)Math.Round(render.height, 3)));
    }

    [Fact]
    public void RemovingAWindowUpdatesTheOrderWithoutIt()
    {
        Guid keep = Guid.NewGuid(), remove = Guid.NewGuid();
        HomeWith(Order(5, keep, remove));
        OpenDetails();
        // The newest window is listed first.
        Play("hold " + Window + "Touch", "click " + Window + "DelPanel/DelBtn");
        Assert.True(World.Until(() => Site.Asked("PATCH", Orders + "/5").Length == 1));
        Assert.Equal(new[] { keep }, Patched(5).MapsList);
        World.Frames(2);
        Assert.Equal(1, Regex.Matches(Screen(Details), Regex.Escape(Window + "Touch")).Count);
    }

    [Fact]
    public void PricingAWindowByHandStoresThePriceInTheOrder()
    {
        HomeWith(Order(5, Guid.NewGuid()));
        OpenDetails();
        Play("click " + Window + "SetMoneyButton", "type " + Window + "SetMoneyPanel 120", "click " + Window + "SetMoneyPanel/OKButton");
        Assert.True(World.Until(() => Patched(5).OrderStatusList.Count == 1));
        Assert.Equal("120", Patched(5).OrderStatusList.Single().money);
        Assert.Equal("Text=\"金额:<color=#FF0000> ¥120</color>\"", Shown(Window + "Bottom/Money"));
    }

    /// <summary>Ticks the first window of the open details and sends it to the factory.</summary>
    static void SendTicked() => Play("click " + Window + "Top/IsSelected", "click " + Details + "Top/SendOrderButton", "click " + Details + "Top/SendOrderPanel/CCButton");

    [Fact]
    public void SendingAWindowToTheFactoryUploadsItsPreviewPostsTheOrderAndMarksItSent()
    {
        var map = Guid.NewGuid();
        HomeWith(Order(5, map));
        OpenDetails();
        SendTicked();
        Assert.True(World.Until(() => Site.Asked("PATCH", Orders + "/5").Length == 2));
        string name = VirtualCCHelper.GetGuidString(map);
        string sent = Site.Kept("intake", "orders").All.Single()["data"].ToString(Formatting.None);
        Assert.Contains("\"thumb_url\":\"http://files.example/CX/Maps/xge/" + name + "L.png\"", sent);
        Assert.Contains("\"width\":1500.0", sent);
        Assert.Contains("\"user_id\":7", sent);
        // The area in square metres, as the order list shows it.
        Assert.Equal(3.0, double.Parse(Regex.Match(sent, "\"area\":([0-9.E-]+)").Groups[1].Value), 3);
        Assert.True(File.Exists(Site.File("oss", "CX", "Maps", "xge", name + "L.png")));
        Assert.Contains(map, Patched(5).SendMapsList);
        Assert.True(World.Until(() => Shown(Window + "Top/IsSelected") == "Toggle=off"));
        Assert.Contains(Window + "Center/MapPicture/StatusButton_Send", Screen(Window + "Center"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void SendingAnOrderToAFriendPostsACopyWithTheChosenWindows(bool refused)
    {
        Guid other = Guid.NewGuid(), chosen = Guid.NewGuid();
        HomeWith(Order(5, other, chosen));
        Site.Account("13900000000", 12, "wang", new { name = "Wang" });
        if (refused) Site.Fault(r => r.Path == "/api/orders", 500);
        OpenDetails();
        Play("click " + Window + "Top/IsSelected", "click " + Details + "Top/SendOrderButton", "click " + Details + "Top/SendOrderPanel/FriendButton");
        Assert.True(World.Until(() => Screen(Self + "FriendPanel").Contains("Home_Friend_Item(Clone)/IsSelected")));
        Play("click " + Self + "FriendPanel/Content/ViewPort/Content/Home_Friend_Item(Clone)/IsSelected", "click " + Self + "FriendPanel/Top/SendFriendOrderButton");
        // Told it was forwarded only once the platform has taken the copy; a refusal is told as such.
        Assert.True(World.Until(() => refused ? Info() == "转发订单失败" : Forwarded()));
        Assert.Equal(!refused, Forwarded());
        if (refused) return;
        // The copy is stored for the friend, and the order records that it was sent.
        Assert.True(World.Until(() => Site.Asked("PATCH", Orders + "/6").Length == 1 && Site.Asked("PATCH", Orders + "/5").Length == 1));
        Assert.Equal(12, (int)Site.Kept("platform", "orders").Find(6)["account_id"]);
        var copy = Patched(6);
        Assert.Equal(new[] { chosen }, copy.MapsList);
        Assert.Equal(7, copy.senderId);
        Assert.False(copy.isOpen);
    }

    static bool Forwarded() => UnityEngine.Object.FindObjectsOfType<IdentifyConfirmManager>().Any(m => m.infoLabel.text == "转发订单成功");

    /// <summary>A window whose size file is missing here is listed without its size; the order's
    /// other windows are listed too, and the new order is marked opened.</summary>
    [Fact]
    public void AWindowWithoutItsSizeFileLeavesTheOthersListedAndTheOrderOpened()
    {
        var order = Order(5, Guid.NewGuid(), Guid.NewGuid());
        order.isOpen = false;
        HomeWith(order);
        File.Delete(VirtualCCHelper.MapsFolderPath + VirtualCCHelper.GetGuidString(order.MapsList[0]) + "WHData");
        OpenDetails();
        Assert.Equal(2, Regex.Matches(Screen(Details), Regex.Escape(Window + "Center/EnterModify")).Count);
        Assert.True(World.Until(() => Patched(5).isOpen));
    }

    // ---- the map library ----

    /// <summary>Home after the sync brought a factory design and one of the dealer's own ("Doors"); the library opened from the functions panel.</summary>
    static (string factory, string own) OpenLibrary()
    {
        (string, string) designs = default;
        Home(() => designs = (Design(1, true), Design(2, false, "Doors")));
        Play("click HomeBootstrap/CCHomeFunctionsView/mapDBBtn");
        return designs;
    }

    static string[] Listed(string group) => Regex.Matches(Screen(Library + group), "^" + Regex.Escape(Library + group) + "/([^/ ]+)(?: |$)", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();

    [Fact]
    public void TheMapLibraryListsTheDealersDirectoriesAndMaps()
    {
        OpenLibrary();
        Assert.Equal("Text=\"Factory\"", Shown(Library + "Center/FactoryLabel"));
        Assert.Equal(new[] { "全部", "厂家图库", "Doors" }, Listed("mapsTypeGroup"));
        Assert.Equal(2, Listed("mapItemGroup").Length);
        Play("click " + Library + "mapsTypeGroup/Doors");
        Assert.Single(Listed("mapItemGroup"));
    }

    /// <summary>The library's return button closes it; the functions panel opens it again.</summary>
    [Fact]
    public void TheMapLibraryClosesWithItsReturnButtonAndOpensAgain()
    {
        OpenLibrary();
        Assert.DoesNotContain(Library + "mapsTypeGroup", Play("click " + Library + "returnBtn", "show HomeBootstrap"));
        Play("click HomeBootstrap/CCHomeFunctionsView/mapDBBtn");
        Assert.Equal(2, Listed("mapItemGroup").Length);
    }

    [Fact]
    public void DrawingANewLibraryMapSavesItToTheFactoryAndComesBackToTheLibrary()
    {
        OpenLibrary();
        // Maps are drawn into one of the dealer's own directories.
        Play("click " + Library + "mapsTypeGroup/Doors", "click " + Library + "addMapsBtn");
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_Draw"));
        Assert.Equal((1, null, 32), (VirtualCCHelper.DrawType, VirtualCCHelper.JsonFileName, VirtualCCHelper.HomeSceneType));
        // Saved in the draw scene, the map is the dealer's on the factory's server, and Home opens
        // again on the library, the map in its directory.
        Play("click DrawBootstrap/CCTopMenuView/saveBtn");
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_Home" && Loaded(), 600));
        var saved = Site.Kept("cc", "cc.example", "p", "designs").All.Select(d => d.ToObject<cc_design_mobile>()).Single(d => d.id > 2);
        Assert.Equal((7, "Doors", false), (saved.user_id, saved.catelog_name, saved.factory_user));
        World.Frames(2);
        Play("click " + Library + "mapsTypeGroup/Doors");
        Assert.Equal(2, Listed("mapItemGroup").Length);
    }

    [Fact]
    public void DeletingLibraryMapsDeletesThemOnTheFactoryServerAndOnDisk()
    {
        var (_, own) = OpenLibrary();
        Play("click " + Library + "mapsTypeGroup/Doors", "click " + Library + "mapItemGroup/Home_Import_MapItem(Clone)/IsSelect", "click " + Library + "delMapsBtn");
        Assert.True(World.Until(() => Site.Kept("cc", "cc.example", "p", "designs").Find(2) == null));
        Assert.NotNull(Site.Kept("cc", "cc.example", "p", "designs").Find(1));
        Assert.True(World.Until(() => !File.Exists(VirtualCCHelper.MapsFolderPath + own + "WHData")));
        World.Frames(1);
        Assert.Empty(Listed("mapItemGroup"));
    }

    [Fact]
    public void AddingALibraryDirectoryListsAndSelectsIt()
    {
        OpenLibrary();
        Play("click " + Library + "addDirectoryBtn", "type " + Library + "addDirectoryPanel_nameInput Balcony", "click " + Library + "addDirectoryPanel_submitBtn");
        Assert.Equal(new[] { "全部", "厂家图库", "Doors", "Balcony" }, Listed("mapsTypeGroup"));
        Assert.Equal("Toggle=on", Shown(Library + "mapsTypeGroup/Balcony"));
        Assert.Empty(Listed("mapItemGroup"));
    }

    // ---- web pages, partner sites, the sunroom app, settings ----

    [Fact]
    public void TheBottomTabsLoadTheirMobilePagesInTheWebView()
    {
        Home();
        var web = UnityEngine.Object.FindObjectOfType<UniWebView>();
        Play("click HomeBootstrap/CCHomeBottomFunView/ToggleGroup/Btn_ChatList");
        Assert.Equal("http://op-mobile.example/home", web.Url);
        Play("click HomeBootstrap/CCHomeBottomFunView/ToggleGroup/Btn_Config");
        Assert.Equal("http://op-mobile.example/mine", web.Url);
    }

    [Fact]
    public void OneBottomTabIsOnAtATime()
    {
        Home();
        const string Tabs = "HomeBootstrap/CCHomeBottomFunView/ToggleGroup/";
        Play("click " + Tabs + "Btn_ChatList", "click " + Tabs + "Btn_Config");
        Assert.Equal(("Toggle=off", "Toggle=on"), (Shown(Tabs + "Btn_ChatList"), Shown(Tabs + "Btn_Config")));
        Assert.Equal("http://op-mobile.example/mine", UnityEngine.Object.FindObjectOfType<UniWebView>().Url);
    }

    [Fact]
    public void ThePartnerButtonsOpenThePartnerSites()
    {
        Home();
        Assert.Contains("Application.OpenURL: http://sunroom.partner-one.example/register/preview", Play("click HomeBootstrap/CCHomeDesignHelperView/ygfBtn"));
        Assert.Contains("Application.OpenURL: http://h5.partner-two.example/", Play("click HomeBootstrap/CCHomeDesignHelperView/qdhBtn"));
    }

    /// <summary>On a phone without the sunroom app the button opens its download page (the app
    /// itself, another program, can't be started here).</summary>
    [Theory]
    [InlineData(RuntimePlatform.Android, "https://www.pgyer.com/bBv6")]
    [InlineData(RuntimePlatform.IPhonePlayer, "https://www.pgyer.com/X9h6")]
    public void TheSunhouseButtonOpensTheSunroomAppsDownloadPage(RuntimePlatform platform, string page)
    {
        Home(OnPlatform(Order(1)));
        Host.Platform = platform;
        Assert.Contains("Application.OpenURL: " + page, Play("click " + Self + "Top/Sunhouse"));
    }

    [Fact]
    public void ClearingTheCacheWipesTheLocalDataAndReturnsToLogin()
    {
        HomeWith(Order(5, Guid.NewGuid()));
        var map = Directory.GetFiles(VirtualCCHelper.MapsFolderPath).First();
        Play("click HomeBootstrap/CCHomeFunctionsView/settingBtn", "click HomeBootstrap/CCHomeSettingView/delCacheBtn", "click IdentifyConfirm(Clone)/button_Ok");
        Assert.Null(VirtualCCHelper.Solutions);
        Assert.False(File.Exists(map));
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_Login"));
    }

    /// <summary>The settings screen opens from the functions panel, closes with its return button,
    /// and opens again.</summary>
    [Fact]
    public void TheSettingsScreenOpensAgainAfterItsReturn()
    {
        Home();
        const string Setting = "HomeBootstrap/CCHomeSettingView/delCacheBtn";
        Assert.DoesNotContain(Setting, Play("show HomeBootstrap"));
        Assert.Contains(Setting, Play("click HomeBootstrap/CCHomeFunctionsView/settingBtn", "show HomeBootstrap"));
        Assert.DoesNotContain(Setting, Play("click HomeBootstrap/CCHomeSettingView/returnBtn", "show HomeBootstrap"));
        Assert.Contains(Setting, Play("click HomeBootstrap/CCHomeFunctionsView/settingBtn", "show HomeBootstrap"));
    }

    // ---- rules and error paths ----

    /// <summary>Home loaded again from the draw scene (HOME_CREATION) redraws the orders it holds at
    /// once, without asking the platform.</summary>
    [Fact]
    public void BackFromDrawingAnOrdersWindowTheOrdersAreRedrawn()
    {
        Home(OnPlatform(Order(1)));
        VirtualCCHelper.HomeSceneType = (int)EHomeScene.HOME_CREATION;
        Assert.True(Scenes.Load("Scene_Home"));
        // The UI manager redraws 0.02 s in, before the order view's own first page (0.1 s).
        World.Frames(2);
        Assert.Equal("Street 1 / ", Rows.GetChild(0).Find("Top/Title").GetComponent<Text>().text);
        Assert.Single(Site.Asked("GET", Orders));
    }

    [Fact]
    public void ARefusedOrderIsReportedAndNotAdded()
    {
        Home(OnPlatform(Order(1)));
        Site.Fault(r => r.Method == "POST" && r.Url.ToString() == Orders, 200, JsonConvert.SerializeObject(new { code = 1, message = "refused" }));
        Play("click " + Self + "Top/SolutionAdd", "type " + Form + "Address/Input Road 3", "click " + Form + "Top/Save");
        Assert.True(World.Until(() => Info() == "refused"));
        Assert.Single(VirtualCCHelper.Solutions.OrderItems);
        Assert.Single(Site.Kept("platform", "orders").All);
    }

    /// <summary>The platform adds the new order but refuses its update: that is reported too, the
    /// order is not listed and the loading overlay goes.</summary>
    [Fact]
    public void AnOrderWhoseUpdateIsRefusedIsReportedAndNotAdded()
    {
        Home(OnPlatform(Order(1)));
        Site.Fault(r => r.Method == "PATCH" && r.Url.ToString().StartsWith(Orders + "/"), 200, JsonConvert.SerializeObject(new { code = 1, message = "refused" }));
        Play("click " + Self + "Top/SolutionAdd", "type " + Form + "Address/Input Road 3", "click " + Form + "Top/Save");
        Assert.True(World.Until(() => Info() == "refused" && Loaded()));
        Assert.Single(VirtualCCHelper.Solutions.OrderItems);
    }

    [Fact]
    public void AnOrderIntakeThatKeepsFailingIsTriedFiveTimesThenReported()
    {
        HomeWith(Order(5, Guid.NewGuid()));
        Site.Fault(r => r.Url.Host == "fc.example", 500);
        OpenDetails();
        SendTicked();
        Assert.True(World.Until(() => Info() == "网络异常:保存数据到cc出错"));
        Assert.Equal(5, Site.Asked("POST", "http://fc.example/api/sendCcOrders").Length);
        // Each try records it in the order's history.
        Assert.True(World.Until(() => Site.Asked("PATCH", Orders + "/5").Length == 5));
        Assert.Empty(Patched(5).SendMapsList);
        Assert.Equal("Text=\"发送窗型\"", Shown(Window + "Center/MapPicture/StatusButton_UnSend"));
    }

    // ---- slips seen on ordinary input ----

    /// <summary>A new dealer's factory has no designs yet: the sync keeps the empty list it was
    /// given, and the library opens with its two fixed directories only.</summary>
    [Fact]
    public void AFactoryWithNoDesignsYetOpensAnEmptyLibrary()
    {
        Home();
        Play("click HomeBootstrap/CCHomeFunctionsView/mapDBBtn");
        Assert.Equal(new[] { "全部", "厂家图库" }, Listed("mapsTypeGroup"));
        Assert.Empty(Listed("mapItemGroup"));
    }

    /// <summary>Each order row sums the areas of its own windows, whatever order their size files
    /// arrive in after the rows are drawn (as after a login).</summary>
    [Fact]
    public void EachOrderRowShowsTheAreaOfItsOwnWindows()
    {
        Guid[] first = { Guid.NewGuid(), Guid.NewGuid() }, second = { Guid.NewGuid(), Guid.NewGuid() };
        Home(OnPlatform(Order(1, first), Order(2, second)));
        foreach (var map in new[] { first[0], second[0], second[1], first[1] })
        {
            File.WriteAllText(VirtualCCHelper.MapsFolderPath + VirtualCCHelper.GetGuidString(map) + "WHData",
                JsonConvert.SerializeObject(new DrawPictureParameter { totalWidthMM = 1000, totalHeightMM = 1000 }));
            World.Frames(1);
        }
        var shown = Screen(OrderView + "solutionContentObj");
        Assert.Equal(2, Regex.Matches(shown, Regex.Escape("TotalInfo Text=\"数量:2个/2樘/2.00平米\"")).Count);
    }

    /// <summary>Reopening an order's details leaves the shared send button with the new rows'
    /// handlers only: a window ticked again is sent once.</summary>
    [Fact]
    public void AWindowTickedAfterReopeningTheDetailsIsSentOnce()
    {
        HomeWith(Order(5, Guid.NewGuid()));
        OpenDetails();
        Play("click " + Window + "Top/IsSelected", "click " + Details + "Top/Return");
        OpenDetails();
        SendTicked();
        Assert.True(World.Until(() => Site.Asked("PATCH", Orders + "/5").Length >= 2));
        World.Frames(30);
        Assert.Single(Site.Kept("intake", "orders").All);
        Assert.Equal(2, Site.Asked("PATCH", Orders + "/5").Length);
    }

    /// <summary>A second long press on a window of the details, or on the order's row, adds no
    /// second delete: the window goes with one update, the order with one DELETE.</summary>
    [Fact]
    public void LongPressingTwiceStillDeletesOnce()
    {
        HomeWith(Order(5, Guid.NewGuid(), Guid.NewGuid()));
        OpenDetails();
        Play("hold " + Window + "Touch", "hold " + Window + "Touch", "click " + Window + "DelPanel/DelBtn");
        Assert.True(World.Until(() => Site.Asked("PATCH", Orders + "/5").Length >= 1));
        Play("click " + Details + "Top/Return", "hold " + Row + "EnterDetails", "hold " + Row + "EnterDetails", "click " + Row + "DelPanel/DelBtn");
        Assert.True(World.Until(() => Site.Asked("GET", Orders).Length >= 2 && Loaded()));
        World.Frames(30);
        Assert.Single(Site.Asked("PATCH", Orders + "/5"));
        Assert.Single(Site.Asked("DELETE", Orders + "/5"));
    }
}
