using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using Assets.Scripts.Views;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

/// <summary>
/// The draw scene's output jobs (jobs.md §2.D 55-69): clearing, view modes, animation, saving and
/// uploading, render hand-off, 3D web QR, QR codes, CAD/DXF export, colours, order format, sample
/// room, room photo and return.
/// </summary>
public class DrawOutputJobsTests
{
    readonly ITestOutputHelper log;
    public DrawOutputJobsTests(ITestOutputHelper log) { this.log = log; }

    static ContextView context;

    static T Signal<T>() => context.context.injectionBinder.GetInstance<T>();

    /// <summary>
    /// Scene_Draw as the player loads it after the login scene's start helpers ran, with what the
    /// real scene holds: the drawing root carries CCCenterView, DesignCanvas and ComExport, the
    /// capture object a camera, the prefabs their meshes; then a 1500x1200 frame with a glass leaf
    /// is drawn through MS_CommandCtr.
    /// </summary>
    static CCCenterView OpenDrawing(bool draw = true)
    {
        World.Reset();
        VirtualCCHelper.JsonFileName = null;
        VirtualCCHelper.IsFactoryUser = false;
        VirtualCCHelper.DrawType = 0;
        VirtualCCHelper.KJLData = false;
        VirtualCCHelper.Solutions = null;
        VirtualCCHelper.CurrentSolutionID = -1;
        VirtualCCHelper.FactoryMaps = null;
        VirtualCCHelper.ServerURL = "cc.example";
        VirtualCCHelper.ServerPath = "winc";
        var start = new GameObject("Start");
        start.AddComponent<InitPath>();
        start.AddComponent<InitParaConfig>();
        World.Frames(1);
        foreach (var name in new[] { "Bar", "Glass", "GlassLeaf", "ScreenLeaf", "Wall", "LockGroup/Lock", "LockGroup/Hinger", "BrickWall" })
        {
            var prefab = (GameObject)Resources.Load("Prefab/" + name, typeof(GameObject));
            prefab.AddComponent<MeshFilter>();
            prefab.AddComponent<MeshRenderer>();
            prefab.AddComponent<SelfManager>();
        }
        Assert.True(Scenes.Load("Scene_Draw"));
        World.Frames(3);
        context = UnityEngine.Object.FindObjectOfType<ContextView>();
        var center = UnityEngine.Object.FindObjectOfType<CCCenterView>();
        center.gameObject.AddComponent(Type.GetType("DesignCanvas, Game"));
        center.gameObject.AddComponent<ComExport>();
        VirtualCCHelper.RootGroupObject = center.gameObject;
        typeof(CCCenterView).GetField("captureCamera", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(center, VirtualCCHelper.CameraCaptureObject.AddComponent<Camera>());
        new GameObject("Text").AddComponent<Text>().transform.SetParent(VirtualCCHelper.ccShowModeView.LoadCorner.transform);
        if (draw)
        {
            var ctr = Signal<MS_CommandCtr>();
            ctr.Dispatch(new FrameParameter(Vector2.zero, 1500, 1200, FrameJoinType.Null, FrameJoinPos.Null) { ProductID = VirtualCCHelper.CurrentProductID });
            var frame = (Frame)VirtualCCHelper.ReleationMap[0];
            ctr.Dispatch(new LeafParameter(CommandType.Create_GlassLeaf, 0, frame, Vector3.zero, new Vector3(0.75f, 0.6f, 0)));
        }
        return center;
    }

    /// <summary>The loading overlays' prefabs, as their singletons expect them.</summary>
    static void LoadingPrefabs()
    {
        var loader = (GameObject)Resources.Load("Prefab/Comm/AsyncSceneMgr", typeof(GameObject));
        var scene = loader.AddComponent<AsyncSceneSingleton>();
        scene.canvas = loader.AddComponent<Canvas>();
        scene.circleOutline = loader.AddComponent<Image>();
        var overlay = (GameObject)Resources.Load("Prefab/Comm/AsyncLoadingMgr", typeof(GameObject));
        var loading = overlay.AddComponent<AsyncLoadingSingleton>();
        loading.canvas = overlay.AddComponent<Canvas>();
        loading.text = overlay.AddComponent<Text>();
    }

    /// <summary>Messages the draw scene shows (MS_Draw_Info).</summary>
    static List<string> Infos()
    {
        var infos = new List<string>();
        Signal<MS_Draw_Info>().AddListener(infos.Add);
        return infos;
    }

    /// <summary>An order of the current customer, as the Home scene opens the drawing for it.</summary>
    static OrderItem Order()
    {
        var order = new OrderItem
        {
            SolutionId = 12, MapsList = new List<Guid>(), ConfirmMapsList = new List<Guid>(),
            SendMapsList = new List<Guid>(), MapsRoomList = new List<RoomMapInfo>(),
            OrderStatusList = new List<OrderStatusInfo>(),
        };
        VirtualCCHelper.Solutions = new Solutions();
        VirtualCCHelper.Solutions.OrderItems.Add(order);
        VirtualCCHelper.CurrentSolutionID = 12;
        VirtualCCHelper.SceneDraw_LoadType = DrawLoadType.CreateOrder;
        return order;
    }

    static FakeWeb.Request[] Sent(string method, string urlPart) =>
        FakeWeb.Requests.ToArray().Where(r => r.Method == method && r.Url.Contains(urlPart)).ToArray();

    [Fact]
    public void FactorySaveUploadsTheDesignRegistersItsQrCodeAndReturnsToTheFactoryScene()
    {
        OpenDrawing();
        VirtualCCHelper.IsFactoryUser = true;
        VirtualCCHelper.FactoryMaps = new FactoryMaps();
        VirtualCCHelper.DomainID = "2";
        VirtualCCHelper.RegisterID = "3";
        LoadingPrefabs();
        FakeWeb.Reply = r => r.Url.Contains("cc-profiles")
            ? (200, "{\"code\":0,\"message\":\"\",\"data\":{\"id\":7,\"url\":\"http://op-api.example/qr/7\",\"map_guid\":\"x\"}}")
            : (200, "{}");

        Signal<MS_Draw_Save>().Dispatch();
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_FactoryMain", 600));

        string name = VirtualCCHelper.JsonFileName;
        string maps = VirtualCCHelper.MapsFolderPath + name;
        foreach (var suffix in new[] { "", "CCData", "WHData", ".animation", "S.png", "L.png", ".fbx", ".zip" })
            Assert.True(File.Exists(maps + suffix), suffix);
        Assert.StartsWith("100---", File.ReadAllText(maps));
        Assert.Contains(VirtualCCHelper.FactoryMaps.productList, m => VirtualCCHelper.GetGuidString(m.Guid) == name);
        foreach (var key in new[] { ".png", ".zip", ".fbx", ".ccdata", "QR.png" })
            Assert.Single(Sent("PUT", "/CX/Maps/xge/" + name + key));
        Assert.Contains("http://op-api.example/qr/7", new ZXing.BarcodeReader().Decode(Png(QRGenerate.GetInstance().Path + name + "QR.png")).Text);
        var design = Sent("POST", "/api/CCDesignMobile/Postcc_design_mobile").Single();
        Assert.Equal("http://cc.example:8089/winc/api/CCDesignMobile/Postcc_design_mobile", design.Url);
        Assert.Contains("\"php_index\":7", design.Text);
        Assert.Contains("\"url\":\"http://files.example/CX/Maps/xge/" + name + "\"", design.Text);
    }

    static ZXing.LuminanceSource Png(string path)
    {
        var image = StbImageSharp.ImageResult.FromMemory(File.ReadAllBytes(path), StbImageSharp.ColorComponents.RedGreenBlueAlpha);
        return new ZXing.RGBLuminanceSource(image.Data, image.Width, image.Height, ZXing.RGBLuminanceSource.BitmapFormat.RGBA32);
    }

    [Fact]
    public void LibrarySavePostsTheMapToTheCcServerAndCallsTheLibraryBack()
    {
        OpenDrawing();
        VirtualCCHelper.DrawType = 1;
        VirtualCCHelper.CurrentAgencyId = 41;
        VirtualCCHelper.CurrentMapsDBTypeName = "Doors";
        VirtualCCHelper.CurrentMapData = new List<cc_design_mobile>();
        VirtualCCHelper.SceneDraw_LoadType = DrawLoadType.CreateMap;
        bool back = false;
        VirtualCCHelper.OnMapCreate = () => back = true;
        LoadingPrefabs();
        FakeWeb.Reply = r => (200, "{}");

        Signal<MS_Draw_Save>().Dispatch();
        Assert.True(World.Until(() => back, 600));

        string name = VirtualCCHelper.JsonFileName;
        foreach (var key in new[] { ".png", ".zip", ".fbx", ".ccdata" })
            Assert.Single(Sent("PUT", "/CX/Maps/xge/" + name + key));
        var design = Newtonsoft.Json.JsonConvert.DeserializeObject<cc_design_mobile>(Sent("POST", "Postcc_design_mobile").Single().Text);
        Assert.Equal((name, 41, "Doors", false), (design.design_name, design.user_id, design.catelog_name, design.factory_user));
        Assert.Equal("http://files.example/CX/Maps/xge/" + name, design.url);
        Assert.Equal(name, VirtualCCHelper.CurrentMapData.Single().design_name);
    }

    [Fact]
    public void OrderSaveAddsTheMapToTheOrderAndPatchesIt()
    {
        OpenDrawing();
        var order = Order();
        bool back = false;
        VirtualCCHelper.OnOrderCreate = () => back = true;
        LoadingPrefabs();
        FakeWeb.Reply = r => (200, "{\"code\":0,\"message\":\"\"}");

        Signal<MS_Draw_Save>().Dispatch();
        Assert.True(World.Until(() => back, 600));

        string name = VirtualCCHelper.JsonFileName;
        Guid guid = VirtualCCHelper.GetGuid(name);
        Assert.Equal(new[] { guid }, order.MapsList);
        Assert.Equal(("1500*1200", "1扇/0固"), (order.MapsRoomList.Single().sizeInfo, order.MapsRoomList.Single().countInfo));
        Assert.Equal(MapOperationEnum.Create, order.OrderStatusList.Single().mapOperations.Single().mapOperations);
        foreach (var key in new[] { ".png", ".zip", ".fbx" })
            Assert.Single(Sent("PUT", "/CX/Maps/xge/" + name + key));
        Assert.Single(Sent("HEAD", "http://files.example/CX/Maps/xge/" + name + ".zip"));
        var patch = Sent("PATCH", "/api/account/orders/12?detail=").Single();
        Assert.Contains(name, Uri.UnescapeDataString(patch.Url));
    }

    /// <summary>
    /// The order save stops with a message when the order is missing, when the zip did not reach
    /// the file server, or when the order server refuses the update; the scene is kept.
    /// </summary>
    [Theory]
    [InlineData("no order", "当前Order为空")]
    [InlineData("zip missing", "保存异常: 远端文件上传失败")]
    [InlineData("refused", "保存异常: System.Exception: order closed")]
    public void OrderSaveStopsWithAMessage(string fault, string message)
    {
        OpenDrawing();
        Order();
        if (fault == "no order") VirtualCCHelper.CurrentSolutionID = 13;
        bool back = false;
        VirtualCCHelper.OnOrderCreate = () => back = true;
        LoadingPrefabs();
        var infos = Infos();
        FakeWeb.Reply = r => fault == "zip missing" && r.Method == "HEAD" ? (404, "")
            : (200, "{\"code\":" + (fault == "refused" ? 3 : 0) + ",\"message\":\"order closed\"}");

        Signal<MS_Draw_Save>().Dispatch();
        Assert.True(World.Until(() => infos.Count > 0, 600));

        Assert.StartsWith(message, infos.Single());
        World.Frames(10);
        Assert.False(back);
        Assert.Equal(fault == "refused" ? 1 : 0, Sent("PATCH", "/api/account/orders/").Length);
    }
}
