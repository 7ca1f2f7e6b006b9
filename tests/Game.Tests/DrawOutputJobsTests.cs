/*
 * These tests drive the draw scene through scripted input lines passed to Play ("click", "type",
 * "file", "wait") and check what its output jobs leave behind: files in the maps and temp folders,
 * records the fake Site keeps, the object store, the active scene and statics on VirtualCCHelper.
 * Most tests begin with OpenDrawing, which resets the World and the helper statics, loads the
 * scene and caches its ContextView; Signal and Infos depend on that cache, so they only work after
 * OpenDrawing. Order and LoggedIn set up the platform order and token that the save paths read.
 * Stored, PlatformOrder and QrText read back what the jobs produced. The DXF and zip tests stand
 * apart and work on files they write themselves after World.Reset.
 */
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
using static Stage;

/// <summary>
/// The draw scene's output jobs: clearing, view modes, animation, saving and
/// uploading, render hand-off, 3D web QR, QR codes, CAD/DXF export, colours, order format, sample
/// room, room photo and return, from the scene's buttons (the player's input lines).
/// </summary>
public class DrawOutputJobsTests
{
    /// <summary>
    /// Set by OpenDrawing once the scene has started, so it always refers to the scene the most
    /// recent OpenDrawing loaded.
    /// </summary>
    static ContextView context;

    /// <summary>
    /// Resolves T through the scene context's injection binder; Infos uses this to attach a
    /// listener to the scene's message signal.
    /// </summary>
    static T Signal<T>() => context.context.injectionBinder.GetInstance<T>();

    /// <summary>
    /// Scene_Draw (Stage.DrawScene) as the player loads it after the login scene's start helpers
    /// ran; then the user draws a 1500x1200 frame with a glass leaf.
    /// </summary>
    static CCCenterView OpenDrawing(bool draw = true)
    {
        // The helper's fields are static and outlive a test, so each one that a test changes is
        // put back here before the scene loads.
        World.Reset();
        VirtualCCHelper.isTest = false;
        VirtualCCHelper.JsonFileName = null;
        VirtualCCHelper.IsFactoryUser = false;
        VirtualCCHelper.DrawType = 0;
        VirtualCCHelper.KJLData = false;
        VirtualCCHelper.CurrentSolutionID = -1;
        VirtualCCHelper.FactoryMaps = null;
        // The factory and library saves later expect these two values in the profile's server
        // fields and in the path where the cc designs are kept.
        VirtualCCHelper.ServerURL = "cc.example";
        VirtualCCHelper.ServerPath = "winc";
        VirtualCCHelper.Solutions = new Solutions();
        // Written before DrawScene so the scene reads it at start-up, which keeps the drawn leaf's
        // opening side the same in every test.
        PlayerPrefs.SetInt("ParaConfigLeafDefaultOpenWay", (int)LeafOpenWay.InwardLeft);
        DrawScene();
        // Two frames let the scene's start-up run before the context is looked up.
        World.Frames(2);
        context = UnityEngine.Object.FindObjectOfType<ContextView>();
        // With draw false the canvas stays empty, and the caller draws its own frame, such as an
        // arched or unfilled-corner one.
        if (draw) Play(DrawJobsTests.Frame().Concat(DrawJobsTests.Use("Create_GlassLeaf", 0.75f, 0.6f)).ToArray());
        // Looked up after drawing, so callers can count its children or compare it with
        // VirtualCCHelper.ccCenterView.
        return UnityEngine.Object.FindObjectOfType<CCCenterView>();
    }

    /// <summary>The sample room, entered from the menu in the 2D view.</summary>
    const string EnterRoom = "click DrawBootstrap/CCMenuView/TopSecond/DoRoom";

    /// <summary>Answers the yes/no dialog on screen.</summary>
    const string Confirm = "click IdentifyConfirm(Clone)/button_Ok";

    /// <summary>
    /// The top menu's save button and the second menu's clear button; the clear asks for
    /// confirmation, so tests follow it with Confirm.
    /// </summary>
    const string Save = "click DrawBootstrap/CCTopMenuView/saveBtn", Reset = "click DrawBootstrap/CCTopSecondMenuView/resetBtn";

    /// <summary>Messages the draw scene shows (MS_Draw_Info).</summary>
    static List<string> Infos()
    {
        // The list starts empty and fills as the signal fires, so call this before Play; a message
        // shown earlier is not captured.
        var infos = new List<string>();
        Signal<MS_Draw_Info>().AddListener(infos.Add);
        return infos;
    }

    /// <summary>
    /// An order of the logged-in customer, as the Home scene opens the drawing for it; the platform
    /// keeps it unless told otherwise.
    /// </summary>
    static OrderItem Order(bool onPlatform = true)
    {
        // The lists start empty so the save can add to them. Id 12 matches CurrentSolutionID
        // below, the platform file 12.json and PlatformOrder's lookup.
        var order = new OrderItem
        {
            SolutionId = 12, MapsList = new List<Guid>(), ConfirmMapsList = new List<Guid>(),
            SendMapsList = new List<Guid>(), MapsRoomList = new List<RoomMapInfo>(),
            OrderStatusList = new List<OrderStatusInfo>(),
        };
        // Order always logs in first, because the platform calls need the account and the token.
        LoggedIn();
        // The platform keeps the order as a JSON string in "detail". When onPlatform is false,
        // order 12 is missing there, which the "refused" case depends on.
        if (onPlatform) Site.Put(new { id = 12, account_id = 1, detail = Newtonsoft.Json.JsonConvert.SerializeObject(order) }, "platform", "orders", "12.json");
        VirtualCCHelper.Solutions = new Solutions();
        VirtualCCHelper.Solutions.OrderItems.Add(order);
        VirtualCCHelper.CurrentSolutionID = 12;
        // The load type tells the save that the drawing belongs to an order, so it goes through
        // the order path.
        VirtualCCHelper.SceneDraw_LoadType = DrawLoadType.CreateOrder;
        return order;
    }

    /// <summary>What a login leaves: the platform's account and its token.</summary>
    static void LoggedIn()
    {
        Site.Account("13800000000");
        // The token the platform calls send; the colour test sets it on its own for the same
        // reason.
        VirtualCCHelper.PHPAccessToken = "token";
    }

    /// <summary>A design's files in the object store.</summary>
    static string Stored(string file) => Site.File("oss", "CX", "Maps", "xge", file);

    /// <summary>
    /// A factory user's design saved in Scene_Draw lands in the store with its QR code,
    /// and Scene_FactoryMain's sync lists and downloads it on a device that does not have it.
    /// </summary>
    [Fact]
    public void FactorySaveUploadsTheDesignRegistersItsQrCodeAndTheFactorySceneSyncsIt()
    {
        // Marking the user as a factory user after the drawing exists sends Save down the factory
        // path, which finishes by loading Scene_FactoryMain.
        OpenDrawing();
        DrawJobsTests.FactoryUser();

        Play(Save);
        // The wait is up to 600 frames; the scene change shows the save and its uploads have
        // finished.
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_FactoryMain", 600));

        string name = VirtualCCHelper.JsonFileName;
        string maps = VirtualCCHelper.MapsFolderPath + name;
        // The suffix is passed as the assert message, so a failure names the missing file.
        foreach (var suffix in new[] { "", "CCData", "WHData", ".animation", "S.png", "L.png", ".fbx", ".zip" })
            Assert.True(File.Exists(maps + suffix), suffix);
        Assert.StartsWith("100---", File.ReadAllText(maps));
        Assert.Contains(VirtualCCHelper.FactoryMaps.productList, m => VirtualCCHelper.GetGuidString(m.Guid) == name);
        // The same design in the object store, plus the QR image that the local folder does not
        // keep.
        foreach (var key in new[] { ".png", ".zip", ".fbx", ".ccdata", "QR.png" })
            Assert.True(File.Exists(Stored(name + key)), key);
        var profile = Site.Kept("platform", "cc-profiles").All.Single();
        // The profile's server fields repeat what OpenDrawing set, and its map_guid ties it to the
        // design's name.
        Assert.Equal((name, "cc.example", "winc", "2", "3"), ((string)profile["map_guid"], (string)profile["server_ip"], (string)profile["server_name"], (string)profile["domain_id"], (string)profile["register_id"]));
        // The URL registered on the profile must be the text inside the QR image the save
        // generated, decoded by QrText.
        Assert.Equal((string)profile["url"], QrText(QRGenerate.GetInstance().Path + name + "QR.png"));
        var design = Site.Kept("cc", "cc.example", "winc", "designs").All.Single().ToObject<cc_design_mobile>();
        // php_index links the cc design record back to the platform profile by its id.
        Assert.Equal((name, (int)profile["id"], true), (design.design_name, design.php_index, design.factory_user));
        Assert.Equal("http://files.example/CX/Maps/xge/" + name, design.url);

        // Scene_FactoryMain started on another device (the design's files not there) syncs it.
        World.Frames(30);
        // Clearing the local maps, the sync flag and the product list puts the app in the state of
        // a device that never had the design.
        foreach (var file in Directory.GetFiles(VirtualCCHelper.MapsFolderPath)) File.Delete(file);
        VirtualCCHelper.IsCompleteSyncServerData = false;
        VirtualCCHelper.FactoryMaps = new FactoryMaps();
        Assert.True(Scenes.Load("Scene_FactoryMain"));
        // Loading the scene starts the sync; the flag turns true once it has finished.
        Assert.True(World.Until(() => VirtualCCHelper.IsCompleteSyncServerData, 600));
        // After the sync, the product list holds exactly one design, the saved one.
        Assert.Equal(name, VirtualCCHelper.GetGuidString(VirtualCCHelper.FactoryMaps.productList.Single().Guid));
        Assert.StartsWith("100---", File.ReadAllText(maps));
    }

    /// <summary>
    /// A saved 1500 x 1200 arched frame's outline (WHData) runs along its arch, from one base corner
    /// over the 1.2 m peak to the other, never below the base.
    /// </summary>
    [Fact]
    public void FactorySaveWritesTheArchedFramesOutline()
    {
        // draw false leaves the canvas empty, so the arched frame below is the only shape saved.
        OpenDrawing(false);
        DrawJobsTests.FactoryUser();

        Play(DrawJobsTests.Frame("ArcFrame").Append(Save).ToArray());
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_FactoryMain", 600));

        // WHData is JSON; holeList is the outline as points in metres.
        var outline = Newtonsoft.Json.JsonConvert.DeserializeObject<DrawPictureParameter>(File.ReadAllText(VirtualCCHelper.MapsFolderPath + VirtualCCHelper.JsonFileName + "WHData")).holeList;
        // Values are rounded to 3 places: the outline starts at (0,0), ends at (1.5,0), and the
        // arch peaks at y 1.2.
        Assert.Equal((0f, 0f), ((float)Math.Round(outline.First().x, 3), (float)Math.Round(outline.First().y, 3)));
        Assert.Equal((1.5f, 0f), ((float)Math.Round(outline.Last().x, 3), (float)Math.Round(outline.Last().y, 3)));
        Assert.Equal(1.2f, outline.Max(p => p.y), 3);
        // The small tolerances accept float noise, so a point may sit up to 0.001 below the base
        // and off the z=0 plane.
        Assert.All(outline, p => Assert.True(p.y > -0.001f && Math.Abs(p.z) < 0.001f));
    }

    /// <summary>
    /// A hole added to the glass (the panel places it from the bottom-left corner, pos 0) keeps that
    /// corner in the saved design (CCData), so a reader places it where the drawing shows it.
    /// </summary>
    [Fact]
    public void FactorySaveKeepsTheCornerAGlassHoleIsPlacedFrom()
    {
        const string Glass = "DrawBootstrap/CCUIGlassView/";
        OpenDrawing(false);
        DrawJobsTests.FactoryUser();

        // The frame gets plain glass and is opened for editing; a 50 x 30 hole is offset 100 and
        // 200 from the panel's default corner, then the hole, the glass and the design are
        // submitted and saved.
        Play(DrawJobsTests.Frame().Concat(DrawJobsTests.Use("Create_Glass", 0.75f, 0.6f)).Concat(DrawJobsTests.Edit(0.75f, 0.6f)).Concat(new[]
        {
            "click " + Glass + "AddHoleBtn", "type " + Glass + "OffsetX 100", "type " + Glass + "OffsetY 200", "type " + Glass + "Width 50",
            "type " + Glass + "Height 30", "click " + Glass + "AddHoleSubmitButton", "click " + Glass + "SubmitButton", Save,
        }).ToArray());
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_FactoryMain", 600));

        // CCData nests each frame as a JSON string in jsonData, so the hole is read by parsing
        // twice.
        var saved = JsonUtility.FromJson<JsonMobileCCData>(File.ReadAllText(VirtualCCHelper.MapsFolderPath + VirtualCCHelper.JsonFileName + "CCData"));
        var hole = JsonUtility.FromJson<JsonFrame>(saved.FrameList.Single().jsonData).Glasses.Single().rectHoleList.Single();
        // Corner index 0 together with the typed offsets shows the hole kept both the corner it
        // was placed from and its offsets in millimetres.
        Assert.Equal((0, 100f, 200f), (hole.pos, hole.offsetMM.x, hole.offsetMM.y));
    }

    /// <summary>The text of the QR code in the PNG file (a pure code: a few codes are not found otherwise).</summary>
    static string QrText(string path)
    {
        // The PNG is decoded to RGBA bytes, which is the layout the luminance source is told to
        // expect.
        var image = StbImageSharp.ImageResult.FromMemory(File.ReadAllBytes(path), StbImageSharp.ColorComponents.RedGreenBlueAlpha);
        var code = new ZXing.RGBLuminanceSource(image.Data, image.Width, image.Height, ZXing.RGBLuminanceSource.BitmapFormat.RGBA32);
        // PureBarcode makes the reader treat the image as nothing but the code. Decode returns
        // null when it finds no code, so a bad image fails the test here with an exception.
        return new ZXing.BarcodeReader { Options = { PureBarcode = true } }.Decode(code).Text;
    }

    /// <summary>
    /// A library map (DrawType 1, CreateMap) is saved for agency 41 under the "Doors" catalogue;
    /// the test waits for the OnMapCreate callback.
    /// </summary>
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

        Play(Save);
        Assert.True(World.Until(() => back, 600));

        string name = VirtualCCHelper.JsonFileName;
        foreach (var key in new[] { ".png", ".zip", ".fbx", ".ccdata" })
            Assert.True(File.Exists(Stored(name + key)), key);
        var design = Site.Kept("cc", "cc.example", "winc", "designs").All.Single().ToObject<cc_design_mobile>();
        // The design record takes its user id from CurrentAgencyId and its catalogue from
        // CurrentMapsDBTypeName, and it is not marked as a factory design.
        Assert.Equal((name, 41, "Doors", false), (design.design_name, design.user_id, design.catelog_name, design.factory_user));
        Assert.Equal("http://files.example/CX/Maps/xge/" + name, design.url);
        // The save also adds the new design to the in-memory list the library shows.
        Assert.Equal(name, VirtualCCHelper.CurrentMapData.Single().design_name);
    }

    /// <summary>
    /// An order save adds the map's guid to the order, records its size and a Create operation,
    /// uploads the files and patches the platform copy.
    /// </summary>
    [Fact]
    public void OrderSaveAddsTheMapToTheOrderAndPatchesIt()
    {
        OpenDrawing();
        var order = Order();
        bool back = false;
        VirtualCCHelper.OnOrderCreate = () => back = true;

        Play(Save);
        Assert.True(World.Until(() => back, 600));

        string name = VirtualCCHelper.JsonFileName;
        Guid guid = VirtualCCHelper.GetGuid(name);
        // JsonFileName is the guid's string form; GetGuid turns it back into the guid the order
        // stores.
        Assert.Equal(new[] { guid }, order.MapsList);
        // The size text is the drawn frame's 1500 by 1200; the count text is pinned as the scene
        // writes it.
        Assert.Equal(("1500*1200", "1扇/0固"), (order.MapsRoomList.Single().sizeInfo, order.MapsRoomList.Single().countInfo));
        Assert.Equal(MapOperationEnum.Create, order.OrderStatusList.Single().mapOperations.Single().mapOperations);
        foreach (var key in new[] { ".png", ".zip", ".fbx" })
            Assert.True(File.Exists(Stored(name + key)), key);
        // The platform's copy must carry the same map list as the local order, which shows the
        // PATCH was sent.
        Assert.Equal(new[] { guid }, PlatformOrder().MapsList);
    }

    /// <summary>The order as the platform keeps it.</summary>
    static OrderItem PlatformOrder() => Newtonsoft.Json.JsonConvert.DeserializeObject<OrderItem>((string)Site.Kept("platform", "orders").Find(12)["detail"]);

    /// <summary>
    /// The order save stops with a message when the order is missing, when the zip did not reach
    /// the file server (its upload failed), or when the platform refuses the update (it has no such
    /// order); the scene is kept.
    /// </summary>
    [Theory]
    [InlineData("no order", "当前Order为空")]
    [InlineData("zip missing", "保存异常: 远端文件上传失败")]
    [InlineData("refused", "保存异常: System.Exception: 订单不存在")]
    public void OrderSaveStopsWithAMessage(string fault, string message)
    {
        OpenDrawing();
        // Only the "refused" case leaves order 12 off the platform, so the platform's update has
        // nothing to change.
        Order(onPlatform: fault != "refused");
        // Id 13 matches no order in Solutions, so the save finds no current order.
        if (fault == "no order") VirtualCCHelper.CurrentSolutionID = 13;
        bool back = false;
        VirtualCCHelper.OnOrderCreate = () => back = true;
        var infos = Infos();
        // Only the zip PUT fails with 500; the other uploads still succeed.
        if (fault == "zip missing") Site.Fault(r => r.Method == "PUT" && r.Path.EndsWith(".zip"), 500);

        Play(Save);
        // The wait ends on the first message; StartsWith allows extra detail after the expected
        // text.
        Assert.True(World.Until(() => infos.Count > 0, 600));

        Assert.StartsWith(message, infos.Single());
        // Ten more frames give a late callback time to fire before the test checks it never did.
        World.Frames(10);
        Assert.False(back);
        // Only the refused case gets as far as the PATCH; the other two stop before it.
        Assert.Equal(fault == "refused" ? 1 : 0, Site.Asked("PATCH").Length);
    }

    /// <summary>
    /// Clearing and confirming empties the undo list and the map, resets the draw tree to -1 and
    /// the current index to 0, and removes every child of the canvas.
    /// </summary>
    [Fact]
    public void ClearingTheDrawingEmptiesTheHistoryAndTheCanvas()
    {
        var center = OpenDrawing();

        Play(Reset, Confirm);

        Assert.Empty(VirtualCCHelper.undoList);
        Assert.Empty(VirtualCCHelper.ReleationMap);
        Assert.Equal(-1, VirtualCCHelper.DrawTree.Data);
        Assert.Equal(0, CCCenterView.current);
        Assert.Equal(0, center.transform.childCount);
    }

    /// <summary>A map already sent with its order can be neither cleared nor saved again.</summary>
    [Theory]
    [InlineData("reset")]
    [InlineData("save")]
    public void ASentMapIsNeitherClearedNorSaved(string button)
    {
        OpenDrawing();
        var order = Order();
        // The drawing is given the sent map's name, so the scene treats it as that map.
        var guid = Guid.NewGuid();
        VirtualCCHelper.JsonFileName = VirtualCCHelper.GetGuidString(guid);
        order.MapsList.Add(guid);
        order.SendMapsList.Add(guid);
        var infos = Infos();

        // "wait 2" gives the scene time to show any dialog or write any file before the asserts
        // run.
        Play(button == "reset" ? Reset : Save, "wait 2");

        Assert.Equal(new[] { "已发送窗型 无法修改" }, infos);
        // No confirm dialog opens, and the undo list still holds its two steps (the frame and the
        // leaf).
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<IdentifyConfirmManager>());
        Assert.Equal(2, VirtualCCHelper.undoList.Count);
        Assert.False(File.Exists(VirtualCCHelper.MapsFolderPath + VirtualCCHelper.JsonFileName));
    }

    /// <summary>
    /// A factory map opened from Scene_FactoryMain is in no order (only the Home scene loads
    /// orders): it is undone, cleared and saved as any map.
    /// </summary>
    [Theory]
    [InlineData("undo")]
    [InlineData("reset")]
    [InlineData("save")]
    public void AMapOfNoOrderIsUndoneClearedAndSaved(string button)
    {
        // Solutions is null, as it is for a factory map; the drawing is given a fresh name that
        // belongs to no order.
        OpenDrawing();
        VirtualCCHelper.IsFactoryUser = true;
        VirtualCCHelper.Solutions = null;
        VirtualCCHelper.JsonFileName = VirtualCCHelper.GetGuidString(Guid.NewGuid());

        // Undo, clear or save is pressed with no order to block it.
        Play(button == "undo" ? "click DrawBootstrap/Undo" : button == "reset" ? Reset : Save, "wait 2");

        // Undo takes the leaf off and leaves one entry. Clear is not confirmed here, so it only
        // opens the dialog and both entries stay.
        Assert.Equal(button == "undo" ? 1 : 2, VirtualCCHelper.ReleationMap.Count);
        Assert.Equal(button == "reset", UnityEngine.Object.FindObjectsOfType<IdentifyConfirmManager>().Any());
        Assert.Equal(button == "save", File.Exists(VirtualCCHelper.MapsFolderPath + VirtualCCHelper.JsonFileName));
    }

    /// <summary>
    /// The 3D button turns on the 3D camera and hides the corner loader; the 2D button reverses
    /// both and leaves the drawing's root group shown.
    /// </summary>
    [Fact]
    public void ShowModesSwitchBetweenTheDrawingAndTheThreeDView()
    {
        OpenDrawing();
        var mode = VirtualCCHelper.ccShowModeView;

        Play("click DrawBootstrap/CCShowModeView/threeBtn");
        Assert.Equal((ShowMode.ThreeDMode, true, false), (VirtualCCHelper.GALSARENShowMode, mode.Camera3DObj.activeSelf, mode.LoadCorner.activeSelf));

        Play("click DrawBootstrap/CCShowModeView/twoBtn");
        Assert.Equal((ShowMode.TwoDMode, false, true), (VirtualCCHelper.GALSARENShowMode, mode.Camera3DObj.activeSelf, mode.LoadCorner.activeSelf));
        Assert.True(VirtualCCHelper.RootGroupObject.activeSelf);
    }

    /// <summary>The 3D view outlines an arched head along its outer edge, then back along its inner edge.</summary>
    [Fact]
    public void ThreeDViewOutlinesTheArchedHeadAlongItsEdges()
    {
        OpenDrawing(false);
        Play(DrawJobsTests.Frame("ConjoinedArc"));
        Play("click DrawBootstrap/CCShowModeView/threeBtn");
        var arc = ((Frame)VirtualCCHelper.ReleationMap[0]).FrameBarList.OfType<ArcBar>().Single();

        // The vertices hold one leading point, then segments+1 on the outer arc, then the rest on
        // the inner arc. For 43 vertices: segments = 20, indices 1 to 21 are outer and 22 to 42
        // are inner.
        int segments = (arc.LineVertices.Length - 3) / 2;
        // Every checked point must be OutRadius (then InRadius) from the arc centre, within 0.001;
        // index 0 is not checked.
        Assert.All(arc.LineVertices.Skip(1).Take(segments + 1), v => Assert.Equal(arc.OutRadius, Vector2.Distance(v, arc.ArcCenterPt), 0.001));
        Assert.All(arc.LineVertices.Skip(segments + 2), v => Assert.Equal(arc.InRadius, Vector2.Distance(v, arc.ArcCenterPt), 0.001));
    }

    /// <summary>The 3D view builds an unfilled corner made an outer arc in its frame's panel, outlined as the drawing shows it.</summary>
    [Fact]
    public void ThreeDViewBuildsTheUnfilledCornersArc()
    {
        const string uc = "click DrawBootstrap/CCUIFrameUCView/";
        OpenDrawing(false);
        // The frame is opened by a click near its edge, the right-up corner is set to an outer
        // arc, and the corner panel and then the frame panel are submitted.
        Play(DrawJobsTests.Frame("UnfilledCorner").Concat(DrawJobsTests.Edit(0.02f, 0.6f)).Concat(new[] { uc + "RightUpSetBtn", uc + "UCTypeGroupObject/OutArc", uc + "UCSubmitButton", uc + "SubmitObject" }).ToArray());
        var corner = ((FrameUC)VirtualCCHelper.ReleationMap[0]).uCorner3;
        // The drawing's 2D outline is taken before the switch, so the test can tell whether
        // building the 3D view changed it.
        var drawn = corner.arcBar.LineVertices.Select(v => (Vector2)v).ToArray();
        Play("click DrawBootstrap/CCShowModeView/threeBtn");

        Assert.Equal(drawn, corner.arcBar.LineVertices.Select(v => (Vector2)v));
        // Building the 3D view adds vertices off the z=0 plane; the test pins their count at 960.
        Assert.Equal(960, corner.arcBar.Vertices.Count(v => v.z != 0));
    }

    /// <summary>A screen leaf drawn in the 3D view recalculates there when its frame's width is edited.</summary>
    [Fact]
    public void ScreenLeafDrawnInTheThreeDViewFollowsAFrameWidthEdit()
    {
        OpenDrawing(false);
        // The screen leaf is created while the 3D view is shown, then the frame is reopened and
        // its width changed to 1800.
        Play(DrawJobsTests.Frame().Append("click DrawBootstrap/CCShowModeView/threeBtn").Concat(DrawJobsTests.Use("Create_ScreenLeaf", 0.75f, 0.6f))
            .Concat(DrawJobsTests.Edit(0.02f, 0.6f)).Concat(new[] { "type DrawBootstrap/CCUIFrameView/Group/Width/InputField 1800", "click DrawBootstrap/CCUIFrameView/SubmitObject" }).ToArray());

        var leaf = VirtualCCHelper.ReleationMap.Values.OfType<ScreenLeaf>().Single();
        // After the edit, the leaf's P2M.x is 1.762 and its mesh spans 1.724 in x, both in metres.
        Assert.Equal(1.762f, leaf.P2M.x, 4);
        Assert.Equal(1.724f, leaf.Vertices.Max(v => v.x) - leaf.Vertices.Min(v => v.x), 4);
    }

    /// <summary>
    /// The CAD button writes the window as JSON to the temp folder, draws it under the CAD
    /// singleton and hides the drawing; 2D mode brings the drawing back.
    /// </summary>
    [Fact]
    public void CadExportWritesTheWindowOutlineAndDrawsIt()
    {
        OpenDrawing();
        var cad = WindowGameObjectSingleton.GetInstance();

        Play("click DrawBootstrap/CCShowModeView/cadBtn");
        // The drawn parts appear a frame or more after the click, so the test waits for the first
        // child.
        Assert.True(World.Until(() => cad.transform.childCount > 0));

        Assert.False(VirtualCCHelper.RootGroupObject.activeSelf);
        var window = JsonUtility.FromJson<BrivoTra.Window.Json_Window>(File.ReadAllText(Directory.GetFiles(VirtualCCHelper.TempFolderName, "*.json").Single()));
        var frame = window.WindowList.Single().Frame.Path;
        // The frame path is closed: it starts and ends at the top-left corner (0,1.2) and passes
        // through all four corners of the 1.5 x 1.2 window.
        Assert.Equal(new[] { (0f, 1.2f), (0f, 0f), (1.5f, 0f), (1.5f, 1.2f), (0f, 1.2f) }, frame.Select(p => ((float)Math.Round(p.x, 3), (float)Math.Round(p.y, 3))));
        Assert.Single(window.WindowList.Single().GlassLeafList);
        // Names are sorted ordinally so the check does not depend on the order the parts were
        // created.
        Assert.Equal(new[] { "BB", "Frame", "Frame", "GlassLeaf", "LeafGlass", "LeafGlass" },
            Enumerable.Range(0, cad.transform.childCount).Select(i => cad.transform.GetChild(i).name).OrderBy(n => n, StringComparer.Ordinal));

        Play("click DrawBootstrap/CCShowModeView/twoBtn");
        Assert.True(VirtualCCHelper.RootGroupObject.activeSelf);
        // Returning to 2D removes every CAD child, so the next export starts from empty.
        Assert.Equal(0, cad.transform.childCount);
    }

    /// <summary>A phone has no save dialog: its CAD export goes to the temp folder too and is drawn.</summary>
    [Fact]
    public void CadExportOnAPhoneWritesToTheTempFolderAndDrawsIt()
    {
        OpenDrawing();
        // The host reports Android from this point, so the export takes the phone path.
        UnityStandIn.Host.Platform = RuntimePlatform.Android;
        var cad = WindowGameObjectSingleton.GetInstance();

        Play("click DrawBootstrap/CCShowModeView/cadBtn");
        Assert.True(World.Until(() => cad.transform.childCount > 0));
        Assert.Single(Directory.GetFiles(VirtualCCHelper.TempFolderName, "*.json"));
    }

    /// <summary>
    /// The animation button is disabled while the leaf runs; after 60 frames the leaf has swung
    /// open to 75 degrees, and 61 frames later it is shut at 0.
    /// </summary>
    [Fact]
    public void AnimationSwingsTheLeafOpenAndShut()
    {
        OpenDrawing();
        var menu = UnityEngine.Object.FindObjectOfType<CCTopSecondMenuView>();
        var leaf = VirtualCCHelper.ReleationMap.Values.OfType<GlassLeaf>().Single();

        Play("click DrawBootstrap/CCTopSecondMenuView/animationBtn");
        Assert.False(menu.animationBtn.interactable);
        World.Frames(60);
        Assert.Equal(75, leaf.Angle);
        // The leaf's model must turn with its Angle value, within 1 degree.
        Assert.Equal(75f, leaf.AttachObject.transform.localEulerAngles.y, 1);
        World.Frames(61);
        Assert.Equal(0, leaf.Angle);
        Assert.Equal(0f, leaf.AttachObject.transform.localEulerAngles.y, 1);
    }

    /// <summary>
    /// The render button saves the order's map, patches the platform order and posts the design's
    /// guid for the render app, without calling OnOrderCreate.
    /// </summary>
    [Fact]
    public void RenderButtonSavesTheOrderMapAndPostsItForTheRenderApp()
    {
        OpenDrawing();
        Order();
        bool back = false;
        VirtualCCHelper.OnOrderCreate = () => back = true;

        Play("click DrawBootstrap/CCTopMenuView/DoRender");
        Assert.True(World.Until(() => Site.Kept("platform", "temp-window-models").All.Any(), 600));

        // The posted detail is JSON holding only the map's guid string.
        Assert.Equal("{\"guidStr\":\"" + VirtualCCHelper.JsonFileName + "\"}", (string)Site.Kept("platform", "temp-window-models").All.Single()["detail"]);
        Assert.Equal(new[] { VirtualCCHelper.GetGuid(VirtualCCHelper.JsonFileName) }, PlatformOrder().MapsList);
        // Five more frames show that the render path never calls the order-create callback.
        World.Frames(5);
        Assert.False(back);
    }

    [Fact]
    public void RenderCaptureHandsTheDesignSizeToTheRenderApp()
    {
        OpenDrawing();
        var capture = UnityEngine.Object.FindObjectOfType<CCCaptureCameraView>();

        // The drawing's render button, then the capture's send button once it shows.
        Play("click DrawBootstrap/DoRender", "wait 3");
        // "wait 3" leaves time for the capture to finish, because the send button shows only after
        // it is done.
        Assert.True(capture.SendBtnObject.activeSelf);
        string output = Play("click DrawBootstrap/CCCaptureCameraView/SendBtnObject");

        // Play returns the host's output log; the prefix "Application.OpenURL: " is 21 characters
        // long, so Substring(21) leaves the URL.
        string url = output.Split('\n').Single(l => l.StartsWith("Application.OpenURL: ")).Substring(21).Trim();
        Assert.StartsWith("cc://", url);
        var data = JsonUtility.FromJson<JsonKShowData>(Uri.UnescapeDataString(url.Substring(5)));
        // The wrapper names its payload by full type name, and the payload itself is a second JSON
        // string.
        Assert.Equal(typeof(JsonKShowRenderData).ToString(), data.typeName);
        var render = JsonUtility.FromJson<JsonKShowRenderData>(data.jsonData);
        Assert.Equal((1.5f, 1.2f), ((float)Math.Round(render.width, 3), (float)Math.Round(render.height, 3)));
    }

    [Fact]
    public void WebQrSaveUploadsTheModelAndShowsItsThreeDLink()
    {
        OpenDrawing();
        Order();

        // The web QR button is in the sample room's GUI, so the test enters the room first.
        Play(EnterRoom, "click DrawBootstrap/RoomGui/DoFX");
        Assert.True(World.Until(() => UnityEngine.Object.FindObjectOfType<QRPanel>() != null, 600));
        string link = Path.Combine(World.Data, "link");
        // The "file" line supplies the path that the save picker returns; the PNG is written there
        // with ".png" added.
        Play("file " + link, "click QRShowPanel(Clone)/btn_Save");

        string name = VirtualCCHelper.JsonFileName;
        // The QR code holds the 3D viewer link, with the design's URL in the file store as its
        // source.
        Assert.Equal("http://3d.zenravan.example/?mode=mobile&source=http://files.example/CX/Maps/xge/" + name, QrText(link + ".png"));
        foreach (var key in new[] { ".png", ".zip", ".fbx", ".animation" })
            Assert.True(File.Exists(Stored(name + key)), key);
        Assert.Equal(new[] { VirtualCCHelper.GetGuid(name) }, PlatformOrder().MapsList);
    }

    /// <summary>The web QR save exports a copy of the drawing root; afterwards one undo still takes back one step.</summary>
    [Fact]
    public void AfterTheWebQrSaveACommandRunsOnce()
    {
        // This checks that the export's copy of the root does not leave commands running twice.
        var center = OpenDrawing();
        Order();

        Play(EnterRoom, "click DrawBootstrap/RoomGui/DoFX");
        string model = VirtualCCHelper.MapsFolderPath + VirtualCCHelper.JsonFileName + ".fbx";
        // The wait lasts until the model exists and only one centre view is left, so the exported
        // copy is gone.
        Assert.True(World.Until(() => File.Exists(model) && UnityEngine.Object.FindObjectsOfType<CCCenterView>().Length == 1, 600));
        Play("click DrawBootstrap/RoomGui/DoReturn", "click DrawBootstrap/Undo");

        // After returning, one undo takes off the leaf, and only the frame entry is left.
        Assert.IsType<Frame>(Assert.Single(VirtualCCHelper.ReleationMap).Value);
        // The helper still points to the scene's original centre view, not the copy.
        Assert.Same(center, VirtualCCHelper.ccCenterView);
    }

    /// <summary>The QR code file (decoded in the factory save's test) is kept inside its folder.</summary>
    [Fact]
    public void QrCodeFileCannotLeaveItsFolder()
    {
        OpenDrawing(draw: false);
        // A name that climbs out of the QR folder is rejected with ArgumentException.
        Assert.Throws<ArgumentException>(() => QRGenerate.GetInstance().Generate("x", "../../map9"));
        Assert.False(File.Exists(VirtualCCHelper.RootFolderPath + "map9QR.png"));
    }

    /// <summary>
    /// The colour panel opens from the second menu; typing profile 3 puts that texture on the bar
    /// material and records its resource path; the hide button closes the panel.
    /// </summary>
    [Fact]
    public void ColourPanelOpensAndAnOfficialColourGoesOnTheBars()
    {
        // Set before the scene loads, because the panel reads it once it opens.
        VirtualCCHelper.PHPAccessToken = "token"; // logged in, as the panel expects
        OpenDrawing();
        var colors = UnityEngine.Object.FindObjectOfType<CCDrawColorView>();

        Play("click DrawBootstrap/CCTopSecondMenuView/colorBtn");
        Assert.True(colors.IsOpenState && colors.SelfObject.activeSelf);
        Play("type DrawBootstrap/CCDrawColorView/DoClick_InProfile 3");

        var texture = Resources.Load<Texture>("Textures/Color_Profile/3");
        // The same texture instance as Resources.Load returns, not a copy.
        Assert.Same(texture, VirtualCCHelper.Mat_BarTwo.mainTexture);
        Assert.Equal("Textures/Color_Profile/3", CCDrawColorView.currentOrderImageUrl);
        Play("click DrawBootstrap/CCDrawColorView/hiddenBtn");
        Assert.False(colors.IsOpenState);
    }

    /// <summary>
    /// The format panel goes from a series to its product, saves the typed count into that
    /// product's count format, closes, and keeps the saved count when a later edit is cancelled.
    /// </summary>
    [Fact]
    public void OrderFormatPanelPicksAProductOfASeriesWithItsCount()
    {
        OpenDrawing();
        var count = new order_format { label = "樘数", combox_list = "" };
        var width = new order_format { label = "总宽", combox_list = "" };
        var product = new ProductInfoKS { Id = 5, ParentId = 1, Name = "P65", OrderFormats = new List<order_format> { count, width } };
        // Id 1 with parent 0 is the series, and product 5 with parent 1 belongs to it; the panel's
        // item names follow these names.
        VirtualCCHelper.CurrentProductData = new ProductInfoData { ProductInfoList = new List<ProductInfoKS> { new ProductInfoKS { Id = 1, ParentId = 0, Name = "Series" }, product } };
        VirtualCCHelper.CurrentProductInfoKS = null;
        var format = UnityEngine.Object.FindObjectOfType<CCDrawOrderFormatView>();
        var panel = format.SelfObject.transform;
        const string Panel = "DrawBootstrap/CCDrawOrderFormatView/SelfObject/";

        Play("click DrawBootstrap/CCDrawOrderFormatView/MenuOpenOrderFormatBtn", "click " + Panel + "Center/Title_Products/Btn",
            "click " + Panel + "Content_Products/Serious/Group/Item-Series", "click " + Panel + "Content_Products/Data/Group/Item-P65",
            "type " + Panel + "Center/Title_Count/InputField 3", "click " + Panel + "Bottom/Save");

        Assert.Same(product, VirtualCCHelper.CurrentProductInfoKS);
        Assert.Equal("3", count.value);
        // The first item row of the format list is pinned to 1500, the width of the frame
        // OpenDrawing draws.
        Assert.Equal("1500", panel.Find("Content_OrderFormat/OrderFormats/Group/Item-0").GetComponentInChildren<InputField>(true).text);
        Assert.False(format.OpenStatus);
        // Opened again, a count typed and cancelled leaves the saved product's count as saved.
        Play("click DrawBootstrap/CCDrawOrderFormatView/MenuOpenOrderFormatBtn", "type " + Panel + "Center/Title_Count/InputField 5", "click " + Panel + "Bottom/Cancel");
        // Cancelling leaves "3", so the typed 5 was never written back to the format.
        Assert.Equal("3", count.value);
    }

    /// <summary>
    /// In 3D the room button only shows a message; in 2D it opens the room GUI with the default
    /// backdrop, hides the menu, and returning restores the menu and clears the room.
    /// </summary>
    [Fact]
    public void SampleRoomOpensOnlyInTwoDAndReturnsToTheMenu()
    {
        OpenDrawing();
        var room = UnityEngine.Object.FindObjectOfType<CC3DRoomView>();
        var infos = Infos();

        Play("click DrawBootstrap/CCShowModeView/threeBtn", "click DrawBootstrap/CCMenuView/TopSecond/DoRoom");
        Assert.Equal(new[] { "请2D模式下进去样板间" }, infos);
        Assert.False(room.RoomGui.activeSelf);

        Play("click DrawBootstrap/CCShowModeView/twoBtn", EnterRoom);
        Assert.True(room.RoomGui.activeSelf && VirtualCCHelper.In2DRoomStatus);
        Assert.False(VirtualCCHelper.GUIMenuObject.activeSelf);
        Assert.Same(Resources.Load<Texture>("Textures/Color_Room/0"), room.transform.Find("RoomGui/Background").GetComponent<RawImage>().texture);

        Play("click DrawBootstrap/RoomGui/DoReturn");
        Assert.False(room.RoomGui.activeSelf || VirtualCCHelper.In2DRoomStatus);
        Assert.True(VirtualCCHelper.GUIMenuObject.activeSelf);
        // Returning also removes every child the room view created.
        Assert.Equal(0, room.transform.childCount);
    }

    /// <summary>
    /// A PNG picked through the room's photo panel becomes the room backdrop at its own size, and
    /// the panel closes.
    /// </summary>
    [Fact]
    public void RoomPhotoTheUserPicksBecomesTheBackdrop()
    {
        OpenDrawing();
        var photo = UnityEngine.Object.FindObjectOfType<CCRoomPhotoView>();
        string room = Path.Combine(World.Data, "room.png");
        // A blank 40 x 30 texture encoded as PNG, so the backdrop's size can be checked
        // afterwards.
        File.WriteAllBytes(room, new Texture2D(40, 30).EncodeToPNG());

        Play(EnterRoom, "click DrawBootstrap/RoomGui/DoPhoto");
        Assert.True(photo.SelfObject.activeSelf);
        Play("file " + room, "click DrawBootstrap/CCRoomPhotoView/SelfObject/Function/LocalPhoto");

        Assert.Equal((40, 30), (VirtualCCHelper.RoomRaw.texture.width, VirtualCCHelper.RoomRaw.texture.height));
        Assert.False(photo.SelfObject.activeSelf);
    }

    /// <summary>
    /// On Android the laser measure's buttons call its plug-in; the length it sends back
    /// (metres and a unit letter) lands in millimetres in the focused field, here the width of the
    /// single-dimension panel that a click on the frame's width label opens.
    /// </summary>
    [Fact]
    public void LaserMeasureFillsTheFocusedFieldInMillimetres()
    {
        OpenDrawing();
        UnityStandIn.Host.Platform = RuntimePlatform.Android;
        // The centre of the frame's bottom width label, where a click opens the single-dimension
        // panel.
        var label = ((Frame)VirtualCCHelper.ReleationMap[0]).hDownInfoLabel.CenterPos;

        // The opening clicks call the measure's plug-in, then the modification view is selected
        // and the label is clicked; Play returns the plug-in calls it logged.
        string calls = Play(new[] { "click CCBlueToothInput/liangChiBaoButton", "click CCBlueToothInput/onStartMeasureButtonClicked",
            "click DrawBootstrap/CCModificationMgrView" }.Concat(DrawJobsTests.Click(label.x, label.y)).ToArray());
        Assert.Contains(".openLiangChiBao()", calls);
        Assert.Contains(".startMeasure()", calls);
        // The plug-in's reading, which its native side sends to the object (UnitySendMessage).
        UnityEngine.Object.FindObjectOfType<CCBlueToothInput>().ReceiveData("1.234m");

        // "1.234m" becomes "1234": the metres are turned into millimetres.
        Assert.Equal("1234", UnityEngine.Object.FindObjectOfType<CCUIFrameAncillaryView>().WidthInputObject.GetComponentInChildren<InputField>().text);
    }

    /// <summary>
    /// After the return button is confirmed, a factory user lands in Scene_FactoryMain and any
    /// other user in Scene_Home.
    /// </summary>
    [Theory]
    [InlineData(false, "Scene_Home")]
    [InlineData(true, "Scene_FactoryMain")]
    public void ReturnAsksThenGoesBackToTheUsersStartScene(bool factory, string scene)
    {
        OpenDrawing(draw: false);
        VirtualCCHelper.IsFactoryUser = factory;

        Play("click DrawBootstrap/CCTopMenuView/retureBtn", Confirm);

        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == scene));
    }

    /// <summary>
    /// The reader turns each DXF entity into a child component and keeps its values as strings.
    /// </summary>
    [Fact]
    public void DxfReaderReadsLinesAndPolylines()
    {
        World.Reset();
        string path = Path.Combine(World.Data, "part.dxf");
        File.WriteAllText(path, Dxf);

        var reader = new GameObject("part").AddComponent<DFXFileAnalytic>();
        reader.Analytic(path);

        var line = reader.GetComponentInChildren<LINE>();
        Assert.Equal(("LINE", "Frame", "1.5", "2", "4", "6"), (line._PrimitiveType, line._Layer, line.Line_Start_x, line.Line_Start_Y, line.Line_Endpoint_x, line.Line_Endpoint_Y));
        var polyline = reader.GetComponentInChildren<LWPOLYLINE>();
        // Group 90 gives 3 vertices and group 70 gives flag 1, which DXF uses for a closed
        // polyline.
        Assert.Equal(("3", "1"), (polyline.LwpolyLine_Vertex, polyline.LwpolyLine_The_line_marking));
        Assert.Equal(new[] { "0", "2", "2" }, polyline.LwpolyLine_Vertex_x);
        Assert.Equal(new[] { "0", "0", "1" }, polyline.LwpolyLine_Vertex_Y);
    }

    /// <summary>
    /// MINEDxF writes the template with every read entity placed by its block, its multiline texts
    /// and dimensions too; its save button is drawn by OnGUI (the host's immediate GUI), so the test
    /// calls the method that button calls.
    /// </summary>
    [Fact]
    public void DxfComposerWritesTheEntitiesOfEachBlockIntoTheTemplate()
    {
        World.Reset();
        Directory.CreateDirectory(Application.dataPath + "/LoadFile");
        Directory.CreateDirectory(Application.dataPath + "/ComposeFile");
        // The template's ENTITIES section is empty, so every entity in the output comes from the
        // read part.
        File.WriteAllText(Application.dataPath + "/LoadFile/mould.dxf", "  0\nSECTION\n  2\nENTITIES\n  0\nENDSEC\n  0\nEOF\n");
        string path = Path.Combine(World.Data, "part.dxf");
        // The notes are added just before the part's ENDSEC, so they are read with its other
        // entities.
        File.WriteAllText(path, Dxf.Replace("  0\nENDSEC", Notes + "  0\nENDSEC"));
        var block = new GameObject("Block");
        block.transform.position = new Vector3(10, 0, 0);
        var reader = new GameObject("part").AddComponent<DFXFileAnalytic>();
        // The block sits at x=10, and worldPositionStays false leaves the part at its local origin
        // inside it, so every x read should be moved by 10.
        reader.transform.SetParent(block.transform, false);
        reader.Analytic(path);
        var composer = new GameObject("Composer").AddComponent<MINEDxF>();
        // The composer's lists are set here before Data runs.
        composer.dateFile = new List<string>();
        composer.OBJECT2 = new List<GameObject>();
        // One frame lets the new components start before Data is called.
        World.Frames(1);

        // Data is private, so it is invoked through reflection.
        typeof(MINEDxF).GetMethod("Data", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(composer, null);
        string saved = Application.dataPath + "/ComposeFile/Compose.dxf";
        // The wait lasts until the file exists and its trimmed text ends with "  0".
        Assert.True(World.Until(() => File.Exists(saved) && File.ReadAllText(saved).TrimEnd().EndsWith("  0")));

        var lines = File.ReadAllLines(saved);
        int entity = Array.IndexOf(lines, "AcDbLine");
        // The line from (1.5,2) to (4,6) moves by the block's 10 in x to 11.5 and 14, and z is
        // written as 0.0.
        Assert.Equal(new[] { " 10", "11.5", " 20", "2", " 30", "0.0", " 11", "14", " 21", "6" }, lines.Skip(entity + 1).Take(10));
        Assert.Contains("AcDbPolyline", lines);
        // The text at x 1 also moves to 11, and y stays 2.
        Assert.Equal(new[] { " 10", "11", " 20", "2" }, lines.SkipWhile(l => l != "Note").Skip(3).Take(4));
        Assert.Contains("Width 1500", lines);
        // The dimension keeps its block name *D1, and its first point stays at x 0.
        Assert.Equal(new[] { "*D1", " 10", "0" }, lines.SkipWhile(l => l != "AcDbDimension").Skip(2).Take(3));
        Assert.Contains("AcDbRotatedDimension", lines);
    }

    /// <summary>A multiline text and a dimension, as a DXF file gives them.</summary>
    const string Notes = "  0\nMTEXT\n  8\nNote\n 10\n1\n 20\n2\n 30\n0\n 40\n0.25\n  1\nWidth 1500\n" +
        "  0\nDIMENSION\n  8\nDim\n  2\n*D1\n 10\n0\n 20\n0\n 30\n0\n 42\n1500\n 13\n0\n 23\n0\n 33\n0\n 14\n1.5\n 24\n0\n 34\n0\n330\n4A\n";

    /// <summary>
    /// At start-up the scene downloads each DXF profile into the 0 folder, skipping a file that
    /// already exists.
    /// </summary>
    [Fact]
    public void DxfProfilesAreDownloadedOnlyWhenMissing()
    {
        World.Reset();
        foreach (var name in new[] { "bb", "frame", "leafglass", "leafscreen", "mullion", "yxfixglass", "zj" })
            Site.Put(Dxf, "storage", "dxf", "0", name + ".dxf");
        DrawScene();
        // The start-up helpers set the folders in the frame the scene loads at the end of; DXFMgr starts in the next.
        World.Frames(1);
        string folder = VirtualCCHelper.DXFFolderPath + "0/";
        Directory.CreateDirectory(folder);
        // frame.dxf is in place before the download starts, so it must be skipped.
        File.WriteAllText(folder + "frame.dxf", "kept");

        World.Frames(2);

        Assert.True(World.Until(() => File.Exists(folder + "mullion.dxf")));
        // Six requests are made: the seven profiles minus the one already there.
        Assert.Equal(6, Site.Asked("GET", "http://storage.example/dxf/0/").Length);
        Assert.Equal("kept", File.ReadAllText(folder + "frame.dxf"));
        Assert.Equal(Dxf, File.ReadAllText(folder + "mullion.dxf"));
    }

    /// <summary>
    /// One LINE on layer Frame from (1.5,2) to (4,6), and a closed three-point LWPOLYLINE at (0,0),
    /// (2,0) and (2,1).
    /// </summary>
    const string Dxf = "  0\nSECTION\n  2\nENTITIES\n" +
        "  0\nLINE\n  8\nFrame\n 10\n1.5\n 20\n2\n 11\n4\n 21\n6\n" +
        "  0\nLWPOLYLINE\n  8\nFrame\n 90\n3\n 70\n1\n 43\n0\n 10\n0\n 20\n0\n 10\n2\n 20\n0\n 10\n2\n 20\n1\n" +
        "  0\nENDSEC\n  0\nEOF\n";

    /// <summary>
    /// A folder, including a subfolder and binary bytes, survives a zip and unzip under its own
    /// name, and a missing path in the list does not stop the zip.
    /// </summary>
    [Fact]
    public void ZipUtilityRoundTripsAFolder()
    {
        World.Reset();
        string folder = Path.Combine(World.Data, "design");
        Directory.CreateDirectory(Path.Combine(folder, "parts"));
        File.WriteAllText(Path.Combine(folder, "a.txt"), "frame");
        File.WriteAllBytes(Path.Combine(folder, "parts", "b.bin"), new byte[] { 0, 1, 2, 255 });
        string zip = Path.Combine(World.Data, "design.zip");

        // The missing .fbx sits next to the folder in the list; the test only passes if Zip goes
        // on without throwing.
        ZipUtility.Zip(new[] { folder, Path.Combine(World.Data, "missing.fbx") }, zip);
        ZipUtility.UnzipFile(zip, Path.Combine(World.Data, "out"));

        // Unzipping keeps the folder's name, "design", as the top level under the output folder.
        Assert.Equal("frame", File.ReadAllText(Path.Combine(World.Data, "out", "design", "a.txt")));
        Assert.Equal(new byte[] { 0, 1, 2, 255 }, File.ReadAllBytes(Path.Combine(World.Data, "out", "design", "parts", "b.bin")));
    }
}
