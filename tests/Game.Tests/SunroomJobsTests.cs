using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Comm.Scripts;
using Assets.Scripts;
using Assets.Scripts.Comm;
using Assets.Scripts.Signals;
using Assets.Scripts.Views;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using static Stage;

/// <summary>
/// The sunroom / free-shape editor (jobs.md §2.E, jobs 70-78), driven through its tool views, panels
/// and signals in the scene the player loads.
/// </summary>
public class SunroomJobsTests
{
    const string SeriesJson = "{\"ProductSeriousList\":[{\"Name\":\"S80\",\"FrameWidthM\":\"0.05\",\"MullionWidthM\":\"0.08\",\"LeafWidthM\":\"0.1\"}]}";

    static ContextView scene;

    static T View<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    static T Signal<T>() => scene.context.injectionBinder.GetInstance<T>();

    /// <summary>
    /// A view whose scene objects carry what the player's blank ones lack: they get it, and the view
    /// registers again through its mediator.
    /// </summary>
    static T Rewire<T>(Action<T> fill) where T : View => Rewire(View<T>(), fill);

    static T Rewire<T>(T view, Action<T> fill) where T : View
    {
        fill(view);
        view.GetComponent<Mediator>().OnRegister();
        return view;
    }

    static Button Button(GameObject target) => target.GetComponent<Button>() ?? target.AddComponent<Button>();

    static GameObject Prefab(string path, params Type[] components)
    {
        var prefab = (GameObject)Resources.Load(path, typeof(GameObject));
        foreach (var type in components) prefab.AddComponent(type);
        return prefab;
    }

    /// <summary>
    /// The sunroom editor as the player loads it; the server has the product series.
    /// </summary>
    static void Open(string exportName = "", string folder = null)
    {
        World.Reset();
        Site.Put(SeriesJson, "oss", "SunHouse", "ProductSerious", "ProductSerious.json");
        VirtualSunHouseHelper.MullionWidthM = 0.06f;
        VirtualSunHouseHelper.LeafWidthM = 0.08f;
        VirtualSunHouseHelper.CmdType = SHCommandType.None;
        VirtualSunHouseHelper.GALSARENShowMode = ShowMode.TwoDMode;
        VirtualSunHouseHelper.CurrentGameObject = null;
        SunHouseHelper.ExportPath = SunHouseHelper.ExportCCCmdPath = (folder ?? World.Data) + "/";
        SunHouseHelper.ExportName = exportName;
        SunHouseHelper.ExportMode = "fbx";
        SunHouseHelper.DesignCCResult = "";
        SunHouseHelper.OnCCSave = null;
        SunHouseHelper.ProductSerious = null;
        SunHouseHelper.IsAddToWindowsStorage = false;
        SunHouseHelper.WindowsDic.Clear();
        Assert.True(Scenes.Load("DrawAnyFrameBootstrap"));
        World.Frames(2);
        scene = View<DrawAnyFrameBootstrap>();
        // The 2D camera looks at the middle of the 3 x 2 m frames these tests draw.
        VirtualSunHouseHelper.CameraTwo.transform.position = new Vector3(1.5f, 1f, -10f);
        World.Frames(5);
    }

    /// <summary>The frame picker's choice, as its OK button hands it to the frame tool.</summary>
    static AnyFrame Draw(AnyFrameParameter shape)
    {
        shape.FrameTypeName = "AnyFrame";
        View<CCOpeEleAnyFrameView>().AnyFrameSignal.Dispatch(shape);
        World.Frames(1);
        return VirtualSunHouseHelper.GALSARENReleationMap.Values.OfType<AnyFrame>().Last();
    }

    static AnyFrameParameter Rectangle() =>
        new AnyFrameParameter_Rectangle { FrameType = AnyFrameType.Rectangle, WidthM = 3, HeightM = 2 };

    /// <summary>A frame split by a mullion at x 1.5, glass in its left opening and a glass leaf in its right.</summary>
    static AnyFrame DrawDesign()
    {
        var frame = Draw(Rectangle());
        Tool<CCOpeEleAnyBarView>(SHCommandType.Create_AnyVBar);
        Click(1.5, 1);
        Tool<CCOpeEleAnySingleDrawView>(SHCommandType.Create_AnyGlass);
        Click(0.75, 1);
        Tool<CCOpeEleAnyGalsarenDrawBaseView>(SHCommandType.Create_AnyGlassLeaf);
        Click(2.25, 1);
        VirtualSunHouseHelper.CmdType = SHCommandType.None;
        return frame;
    }

    /// <summary>A tool button: its inspector command on the view, and the command it makes current.</summary>
    static void Tool<T>(SHCommandType type) where T : View
    {
        typeof(T).GetField("type", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(View<T>(), type);
        VirtualSunHouseHelper.CmdType = type;
    }

    /// <summary>A left click at a point of the drawing plane.</summary>
    static void Click(double x, double y)
    {
        Host.MousePosition = Camera.main.WorldToScreenPoint(new Vector3((float)x, (float)y, 0));
        Host.SetMouseButton(0, true);
        World.Frames(1);
        Host.SetMouseButton(0, false);
        World.Frames(2);
    }

    /// <summary>The undo, redo and delete buttons: each is a CCSHOpeEleView with its command.</summary>
    static void Press(SHCommandType command)
    {
        var view = View<CCSHOpeEleView>();
        view.type = command;
        if (view.GetComponent<Button>() == null) Rewire(view, v => Button(v.gameObject));
        view.GetComponent<Button>().onClick.Invoke();
        World.Frames(2);
    }

    /// <summary>The top bar's confirm dialog with its OK button, as the scene holds it.</summary>
    static Button Dialog<T>(GameObject dialog) where T : ResetConfirmManager => dialog.GetComponent<T>().button_Ok;

    static GALSARENDrawBase Occupant(FrameBase frame, double x, double y) =>
        frame.HoleInfoGroup.Single(hole => VirtualSunHouseHelper.IsInPolygon(new Vector2d(x, y), hole.PtInPathList)).GalsarenDrawBase;

    /// <summary>The registered parts' types, by id.</summary>
    static IEnumerable<string> Parts() => VirtualSunHouseHelper.GALSARENReleationMap.OrderBy(item => item.Key).Select(item => item.Value.TypeName);

    static void AssertPoints(double[] expected, IEnumerable<Vector2d> actual)
    {
        var xy = actual.SelectMany(p => new[] { p.x, p.y }).ToArray();
        Assert.Equal(expected.Length, xy.Length);
        for (int i = 0; i < xy.Length; i++) Assert.Equal(expected[i], xy[i], 6);
    }

    public static IEnumerable<object[]> Shapes()
    {
        double w = VirtualSunHouseHelper.FrameWidthM;
        // Slanted top from (0, 1.2) to (3, 2): moved down by the frame width it rises 0.8 / 3 per
        // metre and lies w * 3.1048 / 3 lower.
        double slope = 0.8 / 3, drop = w * Math.Sqrt(3 * 3 + 0.8 * 0.8) / 3;
        var trapezium = new AnyFrameParameter_RightTrapeziumOnTopRight { FrameType = AnyFrameType.RightTrapeziumOnTopRight, WidthM = 3, HeightM = 2 };
        trapezium.H1 = 1.2;
        yield return new object[] { trapezium, new double[] { 0, 0, 0, 1.2, 3, 2, 3, 0 },
            new[] { w, w, w, 1.2 + slope * w - drop, 3 - w, 1.2 + slope * (3 - w) - drop, 3 - w, w } };
        // A corner in the middle of the bottom edge: the two bars continue each other, and the inner
        // point is the corner projected onto the inner line.
        var custom = new AnyFrameParameter_Custom("AnyFrame", AnyFrameType.Custom, Vector2.zero, 3, 2,
            new[] { new Vector3d(0, 0, 0), new Vector3d(0, 1, 0), new Vector3d(1, 1, 0), new Vector3d(1, 0, 0), new Vector3d(0.5, 0, 0) }, null);
        yield return new object[] { custom, new double[] { 0, 0, 0, 2, 3, 2, 3, 0, 1.5, 0 },
            new[] { w, w, w, 2 - w, 3 - w, 2 - w, 3 - w, w, 1.5, w } };
    }

    /// <summary>Job 70: a shape picked in the frame dialog becomes a frame with its outer corners and
    /// its inner corners one frame width inside, one bar object per side.</summary>
    [Theory]
    [MemberData(nameof(Shapes))]
    public void PickedShapeBecomesAFrameWithItsOuterAndInnerCorners(AnyFrameParameter shape, double[] outer, double[] inner)
    {
        Open();
        var frame = Draw(shape);
        AssertPoints(outer, frame.PtOutGroup.Select(p => (Vector2d)p));
        AssertPoints(inner, frame.PtInGroup.Select(p => (Vector2d)p));
        Assert.Equal(outer.Length / 2, frame.FrameBarGroup.Count(bar => bar.AttachObject.transform.parent == frame.AttachObject.transform));
    }

    /// <summary>Job 70: the frame tool opens the shape dialog; a shortcut shape gets one millimetre
    /// row per length, and OK draws that shape in metres.</summary>
    [Fact]
    public void FrameDialogDrawsTheShortcutShapeFromTheTypedMillimetres()
    {
        Open();
        var tool = View<CCOpeEleAnyFrameView>();
        var dialog = tool.GUIAnyFrame.GetComponent<UISHAnyFrameMgr>();
        tool.SelfObject.GetComponent<Toggle>().isOn = true;
        Assert.True(dialog.gameObject.activeSelf);
        dialog.FrameTrapOnRightUpBtn.onClick.Invoke();
        World.Frames(1);
        var typed = new Dictionary<string, string> { { "L", "3000" }, { "H", "2000" }, { "h1", "1200" } };
        Assert.Equal(typed.Keys.OrderBy(k => k), dialog.FrameParaContainers.transform.Cast<Transform>().Select(row => row.name).OrderBy(k => k));
        foreach (Transform row in dialog.FrameParaContainers.transform) row.GetComponent<InputField>().text = typed[row.name];
        dialog.button_Ok.onClick.Invoke();
        World.Frames(1);

        var frame = (AnyFrame)VirtualSunHouseHelper.GALSARENReleationMap[0];
        Assert.Equal(AnyFrameType.RightTrapeziumOnTopRight, frame.AnyFrameParameter.FrameType);
        AssertPoints(new double[] { 0, 0, 0, 1.2, 3, 2, 3, 0 }, frame.PtOutGroup.Select(p => (Vector2d)p));
        Assert.False(dialog.gameObject.activeSelf);
    }

    /// <summary>Job 70: dragging a rectangle on the drawing plane draws a custom frame there.</summary>
    [Fact]
    public void DraggingARectangleDrawsACustomFrameThere()
    {
        Open();
        Rewire<CCAnyFrameDragView>(view => new GameObject("DrawArea").transform.SetParent(view.transform)).gameObject.AddComponent<DragRecognizer>();
        // The drag starts once the finger has moved 5 pixels, where it then is.
        var start = Camera.main.WorldToScreenPoint(new Vector3(0.5f, 0.25f, 0));
        Host.MousePosition = start - new Vector3(5, 0, 0);
        Host.SetMouseButton(0, true);
        World.Frames(1);
        Host.MousePosition = start;
        World.Frames(1);
        Host.MousePosition = Camera.main.WorldToScreenPoint(new Vector3(2.5f, 1.75f, 0));
        World.Frames(1);
        Host.SetMouseButton(0, false);
        World.Frames(10);

        var frame = (AnyFrame)VirtualSunHouseHelper.GALSARENReleationMap.Values.Single();
        Assert.IsType<AnyFrameParameter_Custom>(frame.AnyFrameParameter);
        var outer = frame.PtOutGroup.SelectMany(p => new[] { p.x, p.y }).ToArray();
        var expected = new[] { 0.5, 0.25, 0.5, 1.75, 2.5, 1.75, 2.5, 0.25 };
        for (int i = 0; i < expected.Length; i++) Assert.Equal(expected[i], outer[i], 3);
    }

    /// <summary>Job 71: mullion clicks split a frame's opening; glass, GRB, wall and HQB clicks each
    /// fill the opening under the mouse; a click on a filled opening adds nothing.</summary>
    [Fact]
    public void ToolClicksSplitAFrameAndFillItsOpenings()
    {
        Open();
        var frame = Draw(Rectangle());
        Tool<CCOpeEleAnyBarView>(SHCommandType.Create_AnyVBar);
        Click(1.5, 1);
        Tool<CCOpeEleAnyBarView>(SHCommandType.Create_AnyHBar);
        Click(0.75, 1);
        Click(2.25, 1);
        Tool<CCOpeEleAnySingleDrawView>(SHCommandType.Create_AnyGlass);
        Click(0.75, 0.5);
        Tool<CCOpeEleAnySingleDrawView>(SHCommandType.Create_AnyGRB);
        Click(0.75, 1.5);
        Tool<CCOpeEleAnySingleDrawView>(SHCommandType.Create_AnyWall);
        Click(2.25, 0.5);
        Tool<CCOpeEleAnyGalsarenDrawBaseView>(SHCommandType.Create_AnyHQB);
        Click(2.25, 1.5);
        Tool<CCOpeEleAnySingleDrawView>(SHCommandType.Create_AnyWall);
        Click(0.75, 0.5);

        Assert.Equal(1.5, frame.VBarList.Single().P1M.x, 6);
        Assert.Equal(new[] { 1.0, 1.0 }, frame.HBarList.Select(bar => Math.Round(bar.P1M.y, 6)));
        Assert.Equal(QuationType.Glass, Occupant(frame, 0.75, 0.5).DrawQuationType);
        Assert.Equal(QuationType.GRB, Occupant(frame, 0.75, 1.5).DrawQuationType);
        Assert.IsType<AnyWall>(Occupant(frame, 2.25, 0.5));
        Assert.IsType<AnyHQB>(Occupant(frame, 2.25, 1.5));
        Assert.Equal(8, VirtualSunHouseHelper.GALSARENReleationMap.Count);
        Assert.All(frame.GALSARENDrawList, part => Assert.Same(frame.AttachObject.transform, part.AttachObject.transform.parent));
    }

    /// <summary>Job 72: each leaf, door and sash tool fills a four-corner opening with its part.</summary>
    [Theory]
    [InlineData(SHCommandType.Create_AnyGlassLeaf, typeof(AnyGlassLeaf))]
    [InlineData(SHCommandType.Create_AnyDoubleGlassLeaf, typeof(AnyDoubleGlassLeaf))]
    [InlineData(SHCommandType.Create_AnyLeafDoor, typeof(AnyGlassLeaf))]
    [InlineData(SHCommandType.Create_AnyDoubleLeafDoor, typeof(AnyDoubleGlassLeaf))]
    [InlineData(SHCommandType.Create_AnyGlassSashs, typeof(AnyGlassSashs))]
    [InlineData(SHCommandType.Create_AnySashDoor, typeof(AnyGlassSashs))]
    public void LeafDoorAndSashToolsFillTheOpening(SHCommandType command, Type part)
    {
        Open();
        var frame = Draw(Rectangle());
        if (command == SHCommandType.Create_AnyGlassSashs || command == SHCommandType.Create_AnySashDoor)
            Tool<CCOpeEleAnySashView>(command);
        else
            Tool<CCOpeEleAnyGalsarenDrawBaseView>(command);
        Click(1.5, 1);

        var made = Occupant(frame, 1.5, 1);
        Assert.IsType(part, made);
        Assert.NotNull(made.AttachObject);
        Assert.Same(made, VirtualSunHouseHelper.GALSARENReleationMap[1]);
    }

    /// <summary>Job 72: a screen leaf may join a glass leaf in its opening, a second glass leaf may not,
    /// and a pair of leaves needs a four-corner opening.</summary>
    [Fact]
    public void LeavesJoinOnlyTheirCounterpartAndPairsNeedFourCorners()
    {
        Open();
        var frame = Draw(Rectangle());
        Tool<CCOpeEleAnyGalsarenDrawBaseView>(SHCommandType.Create_AnyGlassLeaf);
        Click(1.5, 1);
        Click(1.5, 1);
        Tool<CCOpeEleAnyGalsarenDrawBaseView>(SHCommandType.Create_AnyScreenLeaf);
        Click(1.5, 1);
        var triangle = new AnyFrameParameter_IsoScelesTriangle { FrameType = AnyFrameType.IsoScelesTriangle, WidthM = 3, HeightM = 2 };
        triangle.P1M = new Vector2d(4, 0);
        Draw(triangle);
        Tool<CCOpeEleAnyGalsarenDrawBaseView>(SHCommandType.Create_AnyDoubleGlassLeaf);
        Click(5.5, 0.5);

        Assert.Equal(new[] { "AnyFrame", "AnyGlassLeaf", "AnyScreenLeaf", "AnyFrame" }, Parts());
        Assert.Equal(2, frame.GALSARENDrawList.Count);
    }

    /// <summary>Job 73: the equal split puts its mullion in the middle of the clicked opening, and
    /// completion glass fills every opening left empty.</summary>
    [Fact]
    public void EqualSplitAndCompletionGlassFillTheFrame()
    {
        Open();
        var frame = Draw(Rectangle());
        VirtualSunHouseHelper.CmdType = SHCommandType.Create_AnyUniform;
        Click(1, 1);
        World.Frames(3);
        Rewire<CCOpeEleCompletionGlassView>(view => Button(view.gameObject)).GetComponent<Button>().onClick.Invoke();
        World.Frames(5);

        Assert.Equal(1.5, frame.VBarList.Single().P1M.x, 6);
        Assert.All(frame.HoleInfoGroup, hole => Assert.IsType<AnyGlass>(hole.GalsarenDrawBase));
        Assert.Equal(2, frame.HoleInfoGroup.Count);
    }

    /// <summary>Job 73: completion glass fills the empty openings of every frame, not only of the last one drawn.</summary>
    [Fact]
    public void CompletionGlassFillsTheOpeningsOfEveryFrame()
    {
        Open();
        var first = Draw(Rectangle());
        var shape = Rectangle();
        shape.P1M = new Vector2d(4, 0);
        var second = Draw(shape);

        Rewire<CCOpeEleCompletionGlassView>(view => Button(view.gameObject)).GetComponent<Button>().onClick.Invoke();
        World.Frames(5);

        Assert.All(new[] { first, second }, frame => Assert.IsType<AnyGlass>(Assert.Single(frame.HoleInfoGroup).GalsarenDrawBase));
    }

    /// <summary>Job 73: the arc split divides a semi-oval's arch into four parts, and the triangle
    /// roof fills a triangle.</summary>
    [Fact]
    public void ArcSplitAndTriangleRoofFillTheirShapes()
    {
        Open();
        var arch = Draw(new AnyFrameParameter_SemiOval { FrameType = AnyFrameType.SemiOval, WidthM = 3, HeightM = 1.5 });
        var triangle = new AnyFrameParameter_IsoScelesTriangle { FrameType = AnyFrameType.IsoScelesTriangle, WidthM = 3, HeightM = 2 };
        triangle.P1M = new Vector2d(4, 0);
        var roof = Draw(triangle);
        VirtualSunHouseHelper.CmdType = SHCommandType.Create_AnyArcUniformFour;
        Click(1.5, 0.5);
        Tool<CCOpeEleUniformBevelEdgeBarView>(SHCommandType.Create_AnyTriangleRoofUniformFour);
        Click(5.5, 0.5);

        Assert.Equal(4, Assert.IsType<AnyArc>(Occupant(arch, 1.5, 0.5)).PartCount);
        Assert.IsType<AnyTriRoof>(Occupant(roof, 5.5, 0.5));
    }

    /// <summary>Job 74: a double-clicked mullion opens its panel with its offset; the offset typed and
    /// entered moves it and the glass beside it follows; undo puts it back.</summary>
    [Fact]
    public void MullionPanelMovesTheDoubleClickedMullion()
    {
        Open();
        var panel = Rewire(VirtualSunHouseHelper.ModiBarObject.GetComponent<CCSHUIBarView>(), view => view.BarValueObject.AddComponent<InputField>());
        Rewire<CCSHModificationMgrView>(view => Button(view.gameObject));
        Rewire<CCSHUIBackgroundView>(view => Child<Button>(view, "Close"));
        var frame = Draw(Rectangle());
        Tool<CCOpeEleAnyBarView>(SHCommandType.Create_AnyVBar);
        Click(1.5, 1);
        Tool<CCOpeEleAnySingleDrawView>(SHCommandType.Create_AnyGlass);
        Click(0.75, 1);
        var glass = (AnyGlass)Occupant(frame, 0.75, 1);
        double area = glass.Area;

        VirtualSunHouseHelper.CmdType = SHCommandType.None;
        Click(1.5, 1);
        Click(1.5, 1);
        var bar = frame.VBarList.Single();
        Assert.Same(bar.AttachObject, VirtualSunHouseHelper.CurrentGameObject);
        var input = panel.BarValueObject.GetComponent<InputField>();
        Assert.Equal("1500", input.text);
        input.text = "1200";
        Host.SetKey(KeyCode.Return, true);
        World.Frames(1);
        Host.SetKey(KeyCode.Return, false);
        World.Frames(1);

        Assert.Equal(1.2, bar.P1M.x, 6);
        Assert.Equal(area - 0.3 * 1.9, glass.Area, 3);
        Press(SHCommandType.Undo);
        Assert.Equal(1.5, bar.P1M.x, 6);
        Assert.Equal(area, glass.Area, 6);
    }

    /// <summary>Job 74: the frame's width typed in its value panel resizes a right triangle (right, up).</summary>
    [Fact]
    public void FrameValuePanelResizesARightTriangleOnTheRightUp()
    {
        Open();
        var panel = Rewire(VirtualSunHouseHelper.ModiFrameValueObject.GetComponent<CCSHUIFrameValueView>(), view =>
        {
            view.ValueObject.AddComponent<InputField>();
            Button(view.SubmitObject);
        });
        Rewire<CCSHModificationMgrView>(view => Button(view.gameObject));
        var frame = Draw(new AnyFrameParameter_RightTriangleOnRightUp { FrameType = AnyFrameType.RightTriangleOnRightUp, WidthM = 3, HeightM = 2 });

        VirtualSunHouseHelper.CurrentGameObject = Child(frame.FrameHProjectionInfoLabelList[0].AttachObject.transform, "Value/FrameValue");
        Signal<MS_AnyAutoModi>().Dispatch("FrameValue");
        panel.ValueObject.GetComponent<InputField>().text = "2500";
        panel.SubmitObject.GetComponent<Button>().onClick.Invoke();
        World.Frames(2);

        AssertPoints(new double[] { 0, 2, 2.5, 2, 2.5, 0 }, frame.PtOutGroup.Select(p => (Vector2d)p));
    }

    /// <summary>Job 75: a frame's own side cannot be deleted; delete removes the selected mullion and
    /// the glass that rests on it and merges its openings; undo brings both back and redo deletes them
    /// again.</summary>
    [Fact]
    public void DeleteUndoAndRedoActOnTheSelectedMullion()
    {
        Open();
        var frame = DrawDesign();
        Click(0.025, 1);
        Assert.Same(frame.FrameBarGroup[0].AttachObject, VirtualSunHouseHelper.CurrentGameObject);
        Press(SHCommandType.Delete);
        Assert.Equal(4, VirtualSunHouseHelper.undoList.Count);

        Click(1.5, 1);
        Press(SHCommandType.Delete);
        Assert.Equal(new[] { "AnyFrame" }, Parts());
        Assert.Single(frame.HoleInfoGroup);
        Press(SHCommandType.Undo);

        Assert.Equal(new[] { "AnyFrame", "MullionBar", "AnyGlass", "AnyGlassLeaf" }, Parts());
        Assert.IsType<AnyGlass>(Occupant(frame, 0.75, 1));
        Assert.NotNull(frame.VBarList.Single().AttachObject);
        Press(SHCommandType.Redo);
        Assert.Equal(new[] { "AnyFrame" }, Parts());
    }

    /// <summary>Job 75: the confirmed reset clears the drawing and its history, so the next frame
    /// starts the ids again.</summary>
    [Fact]
    public void ConfirmedResetClearsTheDrawingAndItsHistory()
    {
        Open();
        var ok = Dialog<ResetConfirmManager>(VirtualSunHouseHelper.ResetConfirmObject);
        DrawDesign();
        View<CCSHTopManagerView>().reloadBtn.onClick.Invoke();
        World.Frames(1);
        ok.onClick.Invoke();
        World.Frames(2);

        Assert.Equal(0, VirtualSunHouseHelper.RootGroup.transform.childCount);
        Assert.Empty(VirtualSunHouseHelper.undoList);
        Assert.Empty(VirtualSunHouseHelper.GALSARENReleationMap);
        Draw(Rectangle());
        Assert.Equal(new[] { 0 }, VirtualSunHouseHelper.GALSARENReleationMap.Keys);
    }

    /// <summary>Job 76: the confirmed save writes the picture, the command log, the quotation, the
    /// animation data and the model under one new name next to each other and tells the host;
    /// opening the editor on that name replays the design.</summary>
    [Fact]
    public void SaveWritesTheSunroomFilesAndItsNameReopensTheDesign()
    {
        Open();
        var ok = Dialog<SaveConfirmManager>(VirtualSunHouseHelper.SaveConfirmObject);
        bool told = false;
        SunHouseHelper.OnCCSave = () => told = true;
        var frame = DrawDesign();
        var leaf = (AnyGlassLeaf)Occupant(frame, 2.25, 1);
        View<CCSHTopManagerView>().saveBtn.onClick.Invoke();
        World.Frames(1);
        ok.onClick.Invoke();
        Assert.True(World.Until(() => told));

        string folder = World.Data, name = SunHouseHelper.ExportName;
        string file = Path.Combine(folder, name);
        Assert.True(Guid.TryParse(name, out _));
        Assert.Equal("success", SunHouseHelper.DesignCCResult);
        Assert.All(File.ReadAllLines(file), line => Assert.StartsWith("CreateCmd---", line));
        Assert.True(File.Exists(file + ".jpg"));
        Assert.Contains("Geometry::", File.ReadAllText(file + ".fbx"));
        var quotation = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(file + ".quatationdata"))["Datas"];
        Assert.Equal(new[] { "MullionBar", leaf.DrawQuationType.ToString() }, quotation.Select(item => (string)item["Type"]));
        Assert.Equal(leaf.AttachObject.name, (string)Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(file + ".ccdata"))["RotationList"][0]["ItemName"]);

        Open(name, folder);
        Assert.Equal(new[] { "AnyFrame", "MullionBar", "AnyGlass", "AnyGlassLeaf" }, Parts());
        Assert.Equal(1.5, ((AnyFrame)VirtualSunHouseHelper.GALSARENReleationMap[0]).VBarList.Single().P1M.x, 6);
    }

    /// <summary>Job 76: after the start helpers ran (InitPath), the save files the sunroom in the
    /// LocalDB maps folder, as the window designs are filed.</summary>
    [Fact]
    public void SaveFilesTheSunroomInTheMapsFolderTheStartHelpersSet()
    {
        Open();
        new GameObject("Start").AddComponent<InitPath>();
        World.Frames(1);
        Draw(Rectangle());
        Signal<MS_AnySave>().Dispatch();

        string file = VirtualCCHelper.MapsFolderPath + SunHouseHelper.ExportName;
        Assert.True(World.Until(() => SunHouseHelper.DesignCCResult == "success"));
        Assert.True(File.Exists(file));
        Assert.True(File.Exists(file + ".fbx"));
    }

    /// <summary>Job 76: the saved log replays edits and deletions too: the reopened design has the
    /// mullion where it was moved and no deleted leaf.</summary>
    [Fact]
    public void ReopenedDesignReplaysItsEditsAndDeletions()
    {
        Open();
        var frame = DrawDesign();
        var bar = frame.VBarList.Single();
        var move = new UIAnyBarParameter { cmdType = SHCommandType.Update_AnyBar, Bar = bar, TargetID = 1 };
        move.PreData.P1Vector = bar.P1MVector;
        move.PreData.P2Vector = bar.P2MVector;
        move.CurrentData.P1Vector = new Vector2d(0.4, bar.P1MVector.y);
        move.CurrentData.P2Vector = new Vector2d(0.4, bar.P2MVector.y);
        Signal<MS_AnyCommandCtr>().Dispatch(move);
        Click(2.25, 0.09);
        Press(SHCommandType.Delete);
        Signal<MS_AnySave>().Dispatch();
        string folder = World.Data, name = SunHouseHelper.ExportName;

        Open(name, folder);
        Assert.Equal(new[] { "AnyFrame", "MullionBar", "AnyGlass" }, Parts());
        Assert.Equal(1.2, ((AnyFrame)VirtualSunHouseHelper.GALSARENReleationMap[0]).VBarList.Single().P1M.x, 6);
        Assert.Equal(6, VirtualSunHouseHelper.undoList.Count);
    }

    /// <summary>Job 76: a save the host asked to enter in the windows storage files its name under the
    /// frame's corner count, once.</summary>
    [Fact]
    public void SaveForTheWindowsStorageFilesTheNameUnderTheCornerCount()
    {
        Open("sunroom-1");
        SunHouseHelper.IsAddToWindowsStorage = true;
        Draw(Rectangle());
        Signal<MS_AnySave>().Dispatch();
        Signal<MS_AnySave>().Dispatch();

        Assert.Equal(new[] { "sunroom-1" }, SunHouseHelper.WindowsDic[4]);
        Assert.False(SunHouseHelper.IsAddToWindowsStorage);
    }

    /// <summary>Job 77: the series list comes from the server; picking a series sets the mullion and
    /// leaf widths and rebuilds the drawing with them.</summary>
    [Fact]
    public void PickingAProductSeriesRebuildsTheDrawingWithItsWidths()
    {
        Open();
        Prefab("Prefab/ProductSeriesItem", typeof(Button), typeof(Text));
        var series = Rewire<CCSHProductSeriousView>(view =>
        {
            var panel = new GameObject("Panel");
            panel.transform.SetParent(view.selfGameObject.transform);
            new GameObject("Group").transform.SetParent(panel.transform);
        });
        Assert.True(World.Until(() => SunHouseHelper.ProductSerious != null));
        DrawDesign();
        series.productSeriousBtn.onClick.Invoke();
        var item = series.selfGameObject.transform.Find("Panel/Group").GetChild(0);
        Assert.Equal("S80", item.GetComponent<Text>().text);
        item.GetComponent<Button>().onClick.Invoke();
        World.Frames(2);

        Assert.Equal(0.08, VirtualSunHouseHelper.MullionWidthM, 6);
        Assert.Equal(0.1, VirtualSunHouseHelper.LeafWidthM, 6);
        var frame = (AnyFrame)VirtualSunHouseHelper.GALSARENReleationMap[0];
        Assert.Equal(0.08, frame.VBarList.Single().BarWidthM, 6);
        Assert.Equal(new[] { "AnyFrame", "MullionBar", "AnyGlass", "AnyGlassLeaf" }, Parts());
        Assert.False(series.selfGameObject.activeSelf);
    }

    /// <summary>Job 78: the 3D button recalculates the drawing for 3D, where a wall grows past the
    /// frame, and the 2D button brings it back.</summary>
    [Fact]
    public void ThreeDModeGrowsWallsAndTwoDModeRestoresThem()
    {
        Open();
        var frame = Draw(Rectangle());
        Tool<CCOpeEleAnySingleDrawView>(SHCommandType.Create_AnyWall);
        Click(1.5, 1);
        var wall = Occupant(frame, 1.5, 1).AttachObject.GetComponent<MeshFilter>();
        Func<double> width = () => wall.mesh.vertices.Max(v => v.x) - wall.mesh.vertices.Min(v => v.x);
        double flat = width();
        var mode = View<CCSHShowModeView>();

        mode.ThreeObject.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(ShowMode.ThreeDMode, VirtualSunHouseHelper.GALSARENShowMode);
        Assert.True(VirtualSunHouseHelper.CameraThreeObject.activeSelf);
        Assert.True(width() > flat + 2 * VirtualSunHouseHelper.FrameWidthM);
        mode.TwoObject.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(ShowMode.TwoDMode, VirtualSunHouseHelper.GALSARENShowMode);
        Assert.Equal(flat, width(), 5);
    }
}
