using System;
using System.IO;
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
        var loader = (GameObject)Resources.Load("Prefab/Comm/AsyncSceneMgr", typeof(GameObject));
        var scene = loader.AddComponent<AsyncSceneSingleton>();
        scene.canvas = loader.AddComponent<Canvas>();
        scene.circleOutline = loader.AddComponent<Image>();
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
}
