using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Assets.Comm.Scripts;
using Assets.Scripts.Comm;
using Assets.Scripts.Views;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Stage;

/// <summary>
/// The sunroom / free-shape editor as its user runs it: the player's
/// input lines on the scene the player loads, DrawAnyFrameBootstrap (its 2D camera at (0, 0, -10)
/// looks at the drawing plane; frames from the dialog start at the origin).
/// </summary>
public class SunroomJobsTests
{
    const string Root = "DrawAnyFrameBootstrap/", Dialog = Root + "CCOpeEleAnyFrameView/GUIAnyFrame/";

    /// <summary>
    /// The sunroom editor as the player starts it (the servers' stand-in holding what servers puts
    /// there), with the statics an earlier run of the editor in this test process left as a new
    /// process has them.
    /// </summary>
    static void Open(Action servers = null)
    {
        World.Reset();
        servers?.Invoke();
        SunHouseHelper.ExportPath = SunHouseHelper.ExportCCCmdPath = null;
        SunHouseHelper.ExportName = SunHouseHelper.DesignCCResult = "";
        SunHouseHelper.ExportMode = "fbx";
        SunHouseHelper.OnCCSave = null;
        SunHouseHelper.ProductSerious = null;
        SunHouseHelper.IsAddToWindowsStorage = false;
        SunHouseHelper.WindowsDic.Clear();
        VirtualSunHouseHelper.MullionWidthM = 0.06f;
        VirtualSunHouseHelper.LeafWidthM = 0.08f;
        VirtualSunHouseHelper.CmdType = SHCommandType.None;
        VirtualSunHouseHelper.CurrentGameObject = null;
        Assert.True(Scenes.Load("DrawAnyFrameBootstrap"));
        World.Frames(2);
    }

    /// <summary>Plays the user's input lines (a step is a line or several) through the player; what it printed.</summary>
    static string Play(params object[] steps) => Stage.Play(steps.SelectMany(s => s as string[] ?? new[] { (string)s }).ToArray());

    /// <summary>
    /// The frame tool's dialog: the controls that pick the shape (a shortcut button, or a group tab
    /// and a tile), the lengths typed in millimetres by row name, OK. The tool's toggle stays on
    /// after a frame, so a second frame clicks it off and on.
    /// </summary>
    static string[] Frame(string shape, params string[] lengths)
    {
        var lines = new List<string> { "wait 16" };
        bool on = UnityEngine.Object.FindObjectOfType<CCOpeEleAnyFrameView>().SelfObject.GetComponent<Toggle>().isOn;
        lines.AddRange(Enumerable.Repeat("click " + Root + "CCOpeEleAnyFrameView/SelfObject", on ? 2 : 1));
        lines.AddRange(shape.Split(' ').Select(control => "click " + Dialog + control));
        for (int i = 0; i + 1 < lengths.Length; i += 2) lines.Add("type " + Dialog + "FrameParaContainers/" + lengths[i] + " " + lengths[i + 1]);
        lines.Add("click " + Dialog + "button_Ok");
        lines.Add("wait 5");
        return lines.ToArray();
    }

    static string[] Rectangle() => Frame("Rect", "L", "3000", "H", "2000");

    /// <summary>The screen pixel of a point of the drawing plane.</summary>
    static string At(double x, double y)
    {
        var p = Camera.main.WorldToScreenPoint(new Vector3((float)x, (float)y, 0));
        return p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>A left click at a point of the drawing plane.</summary>
    static string[] Click(double x, double y) => new[] { "mouse " + At(x, y) + " down", "mouse " + At(x, y) + " up" };

    /// <summary>A tool button of the scene (named after its command), then clicks at the points.</summary>
    static string[] Tool(string command, params double[] xy) =>
        new[] { "click " + Root + command }.Concat(Enumerable.Range(0, xy.Length / 2).SelectMany(i => Click(xy[2 * i], xy[2 * i + 1]))).ToArray();

    /// <summary>A 3 x 2 m frame split by a mullion at x 1.5, glass in its left opening and a glass leaf in its right.</summary>
    static AnyFrame DrawDesign()
    {
        Play(Rectangle(), Tool("Create_AnyVBar", 1.5, 1), Tool("Create_AnyGlass", 0.75, 1), Tool("Create_AnyGlassLeaf", 2.25, 1));
        return Frames().Single();
    }

    /// <summary>A mouse drag on the drawing plane from one point to another (it starts 5 pixels on).</summary>
    static string[] Drag(double x1, double y1, double x2, double y2) =>
        new[] { "mouse " + At(x1 - 0.05, y1) + " down", "mouse " + At(x1, y1), "mouse " + At(x2, y2), "mouse " + At(x2, y2) + " up", "wait 10" };

    static IEnumerable<AnyFrame> Frames() => VirtualSunHouseHelper.GALSARENReleationMap.Values.OfType<AnyFrame>();

    static GALSARENDrawBase Occupant(FrameBase frame, double x, double y) =>
        frame.HoleInfoGroup.Single(hole => VirtualSunHouseHelper.IsInPolygon(new Vector2d(x, y), hole.PtInPathList)).GalsarenDrawBase;

    /// <summary>The registered parts' types, by id.</summary>
    static IEnumerable<string> Parts() => VirtualSunHouseHelper.GALSARENReleationMap.OrderBy(item => item.Key).Select(item => item.Value.TypeName);

    static void AssertPoints(double[] expected, IEnumerable<Vector3d> actual)
    {
        var xy = actual.SelectMany(p => new[] { p.x, p.y }).ToArray();
        Assert.Equal(expected.Length, xy.Length);
        for (int i = 0; i < xy.Length; i++) Assert.Equal(expected[i], xy[i], 3);
    }

    /// <summary>The frame tool opens the shape dialog; a shortcut shape gets one millimetre
    /// row per length, and OK draws that shape in metres, its inner corners one frame width inside
    /// (under the slanted top, lower by the frame width across the slope).</summary>
    [Fact]
    public void FrameDialogDrawsTheShortcutShapeFromTheTypedMillimetres()
    {
        Open();
        string rows = Play(Frame("TrapOnTopRight").Take(3).ToArray(), "show " + Dialog + "FrameParaContainers");
        Assert.Equal(new[] { "H", "L", "h1" }, rows.Split('\n').Where(l => l.Contains("FrameParaContainers/")).Select(l => l.Split('/').Last().Split(' ')[0]).OrderBy(n => n, StringComparer.Ordinal));
        Play("type " + Dialog + "FrameParaContainers/L 3000", "type " + Dialog + "FrameParaContainers/H 2000",
            "type " + Dialog + "FrameParaContainers/h1 1200", "click " + Dialog + "button_Ok");

        var frame = Frames().Single();
        double w = VirtualSunHouseHelper.FrameWidthM, slope = 0.8 / 3, drop = w * Math.Sqrt(3 * 3 + 0.8 * 0.8) / 3;
        Assert.Equal(AnyFrameType.RightTrapeziumOnTopRight, frame.AnyFrameParameter.FrameType);
        AssertPoints(new double[] { 0, 0, 0, 1.2, 3, 2, 3, 0 }, frame.PtOutGroup);
        AssertPoints(new[] { w, w, w, 1.2 + slope * w - drop, 3 - w, 1.2 + slope * (3 - w) - drop, 3 - w, w }, frame.PtInGroup);
        Assert.Equal(4, frame.FrameBarGroup.Count(bar => bar.AttachObject.transform.parent == frame.AttachObject.transform));
        Assert.DoesNotContain(Dialog + "button_Ok", Play("wait 20", "show " + Root + "CCOpeEleAnyFrameView"));
    }

    /// <summary>Dragging a rectangle on the drawing plane draws a custom frame there.</summary>
    [Fact]
    public void DraggingARectangleDrawsACustomFrameThere()
    {
        Open();
        Play(Drag(0.5, 0.25, 2.5, 1.75));

        var frame = Frames().Single();
        Assert.IsType<AnyFrameParameter_Custom>(frame.AnyFrameParameter);
        AssertPoints(new[] { 0.5, 0.25, 0.5, 1.75, 2.5, 1.75, 2.5, 0.25 }, frame.PtOutGroup);
    }

    /// <summary>Mullion clicks split a frame's opening; glass, GRB, wall and HQB clicks each
    /// fill the opening under the mouse; a click on a filled opening adds nothing.</summary>
    [Fact]
    public void ToolClicksSplitAFrameAndFillItsOpenings()
    {
        Open();
        Play(Rectangle(), Tool("Create_AnyVBar", 1.5, 1), Tool("Create_AnyHBar", 0.75, 1, 2.25, 1),
            Tool("Create_AnyGlass", 0.75, 0.5), Tool("Create_AnyGRB", 0.75, 1.5), Tool("Create_AnyWall", 2.25, 0.5),
            Tool("Create_AnyHQB", 2.25, 1.5), Tool("Create_AnyWall", 0.75, 0.5));

        var frame = Frames().Single();
        Assert.Equal(1.5, frame.VBarList.Single().P1M.x, 6);
        Assert.Equal(new[] { 1.0, 1.0 }, frame.HBarList.Select(bar => Math.Round(bar.P1M.y, 6)));
        Assert.Equal(QuationType.Glass, Occupant(frame, 0.75, 0.5).DrawQuationType);
        Assert.Equal(QuationType.GRB, Occupant(frame, 0.75, 1.5).DrawQuationType);
        Assert.IsType<AnyWall>(Occupant(frame, 2.25, 0.5));
        Assert.IsType<AnyHQB>(Occupant(frame, 2.25, 1.5));
        Assert.Equal(8, VirtualSunHouseHelper.GALSARENReleationMap.Count);
        Assert.All(frame.GALSARENDrawList, part => Assert.Same(frame.AttachObject.transform, part.AttachObject.transform.parent));
    }

    /// <summary>Each leaf, door and sash tool fills a four-corner opening with its part.</summary>
    [Theory]
    [InlineData("Create_AnyGlassLeaf", typeof(AnyGlassLeaf))]
    [InlineData("Create_AnyDoubleGlassLeaf", typeof(AnyDoubleGlassLeaf))]
    [InlineData("Create_AnyLeafDoor", typeof(AnyGlassLeaf))]
    [InlineData("Create_AnyDoubleLeafDoor", typeof(AnyDoubleGlassLeaf))]
    [InlineData("Create_AnyGlassSashs", typeof(AnyGlassSashs))]
    [InlineData("Create_AnySashDoor", typeof(AnyGlassSashs))]
    public void LeafDoorAndSashToolsFillTheOpening(string command, Type part)
    {
        Open();
        Play(Rectangle(), Tool(command, 1.5, 1));

        var made = Occupant(Frames().Single(), 1.5, 1);
        Assert.IsType(part, made);
        Assert.NotNull(made.AttachObject);
        Assert.Same(made, VirtualSunHouseHelper.GALSARENReleationMap[1]);
    }

    /// <summary>A pair of leaves needs a four-corner opening; a screen leaf may join a glass
    /// leaf in its opening, a second glass leaf may not.</summary>
    [Fact]
    public void LeavesJoinOnlyTheirCounterpartAndPairsNeedFourCorners()
    {
        Open();
        Play(Frame("FrameContainers/UIFrameItem(Clone)#1", "L", "3000", "H", "2000"), Tool("Create_AnyDoubleGlassLeaf", 1.5, 0.5));
        Play(Drag(4, 0, 7, 2), Tool("Create_AnyGlassLeaf", 5.5, 1, 5.5, 1), Tool("Create_AnyScreenLeaf", 5.5, 1));

        Assert.Equal(new[] { "AnyFrame", "AnyFrame", "AnyGlassLeaf", "AnyScreenLeaf" }, Parts());
        Assert.Equal(AnyFrameType.IsoScelesTriangle, Frames().First().AnyFrameParameter.FrameType);
        Assert.Equal(2, Frames().Last().GALSARENDrawList.Count);
    }

    /// <summary>The equal split puts its mullions so that the clicked opening's panes are
    /// equally wide, and completion glass fills every opening left empty.</summary>
    [Fact]
    public void EqualSplitAndCompletionGlassFillTheFrame()
    {
        Open();
        const string Split = Root + "CCOpeEleAnyUniformView/GUIUniformGlass/";
        Play(Rectangle(), "click " + Root + "CCOpeEleAnyUniformView", "wait 16", "pick " + Split + "uniformCountDropDown 1",
            "click " + Split + "SelfObject/Bottom/OK", Click(1, 1), "wait 5", "click " + Root + "CCOpeEleCompletionGlassView", "wait 5");

        var frame = Frames().Single();
        double inner = 3 - 2 * VirtualSunHouseHelper.FrameWidthM, pane = (inner - 2 * VirtualSunHouseHelper.MullionWidthM) / 3;
        Assert.Equal(new[] { 0.05 + pane + 0.03, 0.05 + 2 * pane + 0.09 }, frame.VBarList.Select(bar => bar.P1M.x).OrderBy(x => x), new DoubleComparer());
        Assert.Equal(3, frame.HoleInfoGroup.Count);
        Assert.All(frame.HoleInfoGroup, hole =>
        {
            Assert.IsType<AnyGlass>(hole.GalsarenDrawBase);
            Assert.Equal(pane, hole.PtList.Max(p => p.x) - hole.PtList.Min(p => p.x), 3);
        });
    }

    /// <summary>Once a pane holds glass, the equal split still splits a
    /// frame drawn after it.</summary>
    [Fact]
    public void EqualSplitSplitsASecondFrameAfterAPaneIsGlazed()
    {
        Open();
        const string Split = Root + "CCOpeEleAnyUniformView/GUIUniformGlass/";
        string[] split = { "click " + Root + "CCOpeEleAnyUniformView", "wait 16", "click " + Split + "SelfObject/Bottom/OK" };
        Play(Rectangle(), split, Click(1.5, 1), "wait 5", Tool("Create_AnyGlass", 0.75, 1), Drag(4, 0, 7, 2), split, Click(5.5, 1), "wait 5");

        Assert.Equal(5.5, Frames().Last().VBarList.Single().P1M.x, 3);
    }

    class DoubleComparer : IEqualityComparer<double>
    {
        public bool Equals(double a, double b) => Math.Abs(a - b) < 1e-3;
        public int GetHashCode(double a) => 0;
    }

    /// <summary>Completion glass fills the empty openings of every frame,
    /// not only of the last one drawn.</summary>
    [Fact]
    public void CompletionGlassFillsTheOpeningsOfEveryFrame()
    {
        Open();
        Play(Rectangle(), Drag(4, 0, 7, 2), "click " + Root + "CCOpeEleCompletionGlassView", "wait 5");

        Assert.Equal(2, Frames().Count());
        Assert.All(Frames(), frame => Assert.IsType<AnyGlass>(Assert.Single(frame.HoleInfoGroup).GalsarenDrawBase));
    }

    /// <summary>The arc split divides a semi-oval's arch into the parts picked in its panel,
    /// and the triangle roof fills a triangle.</summary>
    [Fact]
    public void ArcSplitAndTriangleRoofFillTheirShapes()
    {
        Open();
        Play(Frame("FrameArc FrameContainers/UIFrameItem(Clone)#2", "L", "3000", "H", "1500"),
            "click " + Root + "CCOpeEleArcUniformView", "wait 16", "pick " + Root + "GUIArcUniform/DoSetType 2",
            "click " + Root + "GUIArcUniform/OnButtonOk", Click(1.5, 0.5));
        var arch = Frames().Single();
        Assert.Equal(AnyFrameType.SemiOval, arch.AnyFrameParameter.FrameType);
        Assert.Equal(6, Assert.IsType<AnyArc>(Occupant(arch, 1.5, 0.5)).PartCount);

        Play("click " + Root + "CCSHTopManagerView/reloadBtn", "click " + Root + "ResetConfirmObject/button_Ok",
            Frame("FrameThree FrameContainers/UIFrameItem(Clone)#1", "L", "3000", "H", "2000"), Tool("CCOpeEleUniformBevelEdgeBarView", 1.5, 0.5));
        Assert.IsType<AnyTriRoof>(Occupant(Frames().Single(), 1.5, 0.5));
    }

    /// <summary>Undo of a triangle roof leaves its frame's object as it was before the roof.</summary>
    [Fact]
    public void UndoOfATriangleRoofLeavesNothingUnderItsFrame()
    {
        Open();
        Play(Frame("FrameThree FrameContainers/UIFrameItem(Clone)#1", "L", "3000", "H", "2000"));
        var frame = Frames().Single().AttachObject.transform;
        int children = frame.childCount;
        Play(Tool("CCOpeEleUniformBevelEdgeBarView", 1.5, 0.5), "click " + Root + "Undo", "wait 2");
        Assert.Equal(children, frame.childCount);
    }

    /// <summary>A double-clicked mullion opens its panel with its offset; the offset typed and
    /// entered moves it and the glass beside it follows; undo puts it back.</summary>
    [Fact]
    public void MullionPanelMovesTheDoubleClickedMullion()
    {
        Open();
        Play(Rectangle(), Tool("Create_AnyVBar", 1.5, 1), Tool("Create_AnyGlass", 0.75, 1));
        var frame = Frames().Single();
        var glass = (AnyGlass)Occupant(frame, 0.75, 1);
        double area = glass.Area;

        string panel = Play(Click(1.5, 1), Click(1.5, 1), "wait 2", "show " + Root + "CCSHUIBarView/BarValueObject");
        Assert.Contains("BarValueObject InputField=\"1500\"", panel);
        Play("type " + Root + "CCSHUIBarView/BarValueObject 1200", "key Return");

        var bar = frame.VBarList.Single();
        Assert.Equal(1.2, bar.P1M.x, 6);
        Assert.Equal(area - 0.3 * 1.9, glass.Area, 3);
        Play("click " + Root + "Undo");
        Assert.Equal(1.5, bar.P1M.x, 6);
        Assert.Equal(area, glass.Area, 6);
    }

    /// <summary>The width typed in the panel its size label opens resizes a
    /// right triangle (right, up).</summary>
    [Fact]
    public void FrameValuePanelResizesARightTriangleOnTheRightUp()
    {
        Open();
        Play(Frame("FrameContainers/UIFrameItem(Clone)#6", "L", "3000", "H", "2000"));
        var frame = Frames().Single();
        Assert.Equal(AnyFrameType.RightTriangleOnRightUp, frame.AnyFrameParameter.FrameType);
        var value = frame.FrameHProjectionInfoLabelList[0].AttachObject.transform.Find("CValue").position;

        Play(Click(value.x, value.y), "wait 16", "type " + Root + "CCSHUIFrameValueView/ValueObject 2500", "click " + Root + "CCSHUIFrameValueView/SubmitObject");

        AssertPoints(new double[] { 0, 2, 2.5, 2, 2.5, 0 }, frame.PtOutGroup);
    }

    /// <summary>A leaf's panel (its bar selected, then the edit button)
    /// opens it to 45°, and the saved design reopens it so.</summary>
    [Fact]
    public void LeafPanelOpensTheLeafToTheAngleSavedWithTheDesign()
    {
        Open();
        DrawDesign();
        Play(Click(2.25, 0.09), "click " + Root + "CCSHModificationMgrView", "pick " + Root + "CCSHUIAnyLeafView/AngleValueObject 45",
            "click " + Root + "CCSHUIAnyLeafView/SubmitObject", "wait 20", Save, Reload);

        Assert.Equal(45, ((AnyLeaf)Occupant(Frames().Single(), 2.25, 1)).Angle);
    }

    /// <summary>A double click on a leaf's bar opens the leaf's panel, as its edit button does.</summary>
    [Fact]
    public void DoubleClickOnALeafsBarOpensItsPanel()
    {
        Open();
        DrawDesign();
        Assert.False(VirtualSunHouseHelper.ModiLeafObject.activeSelf);

        Play(Click(2.25, 0.09), Click(2.25, 0.09), "wait 2");
        Assert.True(VirtualSunHouseHelper.ModiLeafObject.activeSelf);
    }

    /// <summary>A double leaf's panel changes its join type, and the saved
    /// design reopens it so.</summary>
    [Fact]
    public void DoubleLeafPanelChangesTheJoinTypeSavedWithTheDesign()
    {
        Open();
        Play(Rectangle(), Tool("Create_AnyDoubleGlassLeaf", 1.5, 1), Click(0.75, 0.09), "click " + Root + "CCSHModificationMgrView",
            "click " + Root + "CCSHUIAnyDoubleLeafView/FrameJoinTypeGroupObject/StraightV", "click " + Root + "CCSHUIAnyDoubleLeafView/SubmitObject",
            "wait 20", Save, Reload);

        Assert.Equal(BarJoinType.StraightV, ((AnyDoubleLeaf)Occupant(Frames().Single(), 1.5, 1)).BarJoinType);
    }

    /// <summary>A double click on a frame's corner opens the corner join
    /// panel, one row per corner; the join type picked in a row and submitted is the corner's, and the
    /// panel opened again shows it.</summary>
    [Fact]
    public void CornerPanelKeepsTheJoinTypePickedForADoubleClickedCorner()
    {
        Open();
        const string Panel = Root + "ModiPosPointObject", Row = Panel + "/ItemGroup/Item-2/BarJoinTypeGroupObject/";
        string panel = Play(Rectangle(), Click(3, 2), Click(3, 2), "wait 2", "show " + Panel);
        Assert.Contains(Row + "Straight45 Toggle=on", panel);
        Play("click " + Row + "StraightV", "click " + Panel + "/SubmitObject", "wait 20");

        Assert.Equal(new[] { AnyBarJoinType.Straight45, AnyBarJoinType.Straight45, AnyBarJoinType.StraightV, AnyBarJoinType.Straight45 },
            Frames().Single().PosPointList.Select(point => point.AnyBarJoinType));
        Assert.Contains(Row + "StraightV Toggle=on", Play(Click(3, 2), Click(3, 2), "wait 2", "show " + Panel));
    }

    /// <summary>A click on the span between two mullions opens the span
    /// panel; the span typed with the left side picked moves the left mullion: the span's label
    /// shows it and the leaf beside it is quoted larger.</summary>
    [Fact]
    public void SpanPanelMovesTheMullionOnThePickedSide()
    {
        Open();
        const string Panel = Root + "CCSHUIBarAncillaryView/";
        Play(Rectangle(), Tool("Create_AnyVBar", 1, 1, 2, 1), Tool("Create_AnyGlassLeaf", 0.5, 1));
        var frame = Frames().Single();
        var leaf = (AnyGlassLeaf)Occupant(frame, 0.5, 1);
        Func<AnyInfoLabel> span = () => frame.VBarInfoLabelList.Single(label => label.AttachMinBar is MullionBar && label.AttachMaxBar is MullionBar);
        double area = leaf.Area, shift = span().ValueM - 0.8;
        var value = span().AttachObject.transform.Find("CValue").position;

        Play(Click(value.x, value.y), "wait 16", "click " + Panel + "PosGroupObject/BarLeft", "type " + Panel + "BarValueObject 800",
            "click " + Panel + "SubmitObject", "wait 20");

        Assert.Equal(new[] { 1 + shift, 2 }, frame.VBarList.Select(bar => bar.P1M.x).OrderBy(x => x), new DoubleComparer());
        Assert.Equal(800, span().ValueMM, 0);
        Assert.Equal(1.5 + shift / 2, span().AttachObject.transform.Find("CValue").position.x, 3);
        Play(Save);
        var quotation = JObject.Parse(File.ReadAllText(VirtualCCHelper.MapsFolderPath + SunHouseHelper.ExportName + ".quatationdata"))["Datas"];
        Assert.Equal(area + shift * 1.9, (double)quotation.Single(item => (string)item["Guid"] == leaf.Guid.ToString())["PriceCount"], 3);
    }

    /// <summary>An emptied field submitted keeps the value its panel opened with: the span panel,
    /// a mullion's, a frame bar's and a size label's panel close and nothing moves.</summary>
    [Fact]
    public void SizePanelsSubmittedEmptyKeepTheValueTheyOpenedWith()
    {
        Open();
        Play(Rectangle(), Tool("Create_AnyVBar", 1, 1, 2, 1));
        var frame = Frames().Single();
        var span = frame.VBarInfoLabelList.Single(label => label.AttachMinBar is MullionBar && label.AttachMaxBar is MullionBar).AttachObject.transform.Find("CValue").position;
        var width = frame.FrameHProjectionInfoLabelList[0].AttachObject.transform.Find("CValue").position;

        Play(Click(span.x, span.y), "wait 16", "type " + Root + "CCSHUIBarAncillaryView/BarValueObject", "key Return", "wait 20");
        Assert.False(VirtualSunHouseHelper.ModiBarAncillaryObject.activeSelf);
        Play(Click(1, 1), Click(1, 1), "wait 2", "type " + Root + "CCSHUIBarView/BarValueObject", "key Return", "wait 20");
        Assert.False(VirtualSunHouseHelper.ModiBarObject.activeSelf);
        Play(Click(0.025, 1), "click " + Root + "CCSHModificationMgrView", "wait 16", "type " + Root + "CCSHUIFrameBarView/BarValueObject", "key Return", "wait 20");
        Assert.False(VirtualSunHouseHelper.ModiFrameBarObject.activeSelf);
        Play(Click(width.x, width.y), "wait 16", "type " + Root + "CCSHUIFrameValueView/ValueObject", "key Return", "wait 20");
        Assert.False(VirtualSunHouseHelper.ModiFrameValueObject.activeSelf);

        Assert.Equal(new[] { 1.0, 2 }, frame.VBarList.Select(bar => bar.P1M.x).OrderBy(x => x), new DoubleComparer());
        Assert.Equal(0, frame.FrameBarGroup[0].HeightM, 6);
        AssertPoints(new double[] { 0, 0, 0, 2, 3, 2, 3, 0 }, frame.PtOutGroup);
    }

    /// <summary>A frame's own side cannot be deleted; delete removes the selected mullion and
    /// the glass that rests on it and merges its openings; undo brings both back and redo deletes them
    /// again.</summary>
    [Fact]
    public void DeleteUndoAndRedoActOnTheSelectedMullion()
    {
        Open();
        var frame = DrawDesign();
        Play(Click(0.025, 1), "click " + Root + "Delete");
        Assert.Same(frame.FrameBarGroup[0].AttachObject, VirtualSunHouseHelper.CurrentGameObject);
        Assert.Equal(4, VirtualSunHouseHelper.undoList.Count);

        Play(Click(1.5, 1), "click " + Root + "Delete");
        Assert.Equal(new[] { "AnyFrame" }, Parts());
        Assert.Single(frame.HoleInfoGroup);
        Play("click " + Root + "Undo");
        Assert.Equal(new[] { "AnyFrame", "MullionBar", "AnyGlass", "AnyGlassLeaf" }, Parts());
        Assert.IsType<AnyGlass>(Occupant(frame, 0.75, 1));
        Assert.NotNull(frame.VBarList.Single().AttachObject);
        Play("click " + Root + "Redo");
        Assert.Equal(new[] { "AnyFrame" }, Parts());
    }

    /// <summary>The confirmed reset clears the drawing and its history, so the next frame
    /// starts the ids again; a cancelled one keeps them.</summary>
    [Fact]
    public void ConfirmedResetClearsTheDrawingAndItsHistory()
    {
        Open();
        DrawDesign();
        Play("click " + Root + "CCSHTopManagerView/reloadBtn", "click " + Root + "ResetConfirmObject/button_Cancel");
        Assert.Equal(4, VirtualSunHouseHelper.undoList.Count);
        Play("click " + Root + "CCSHTopManagerView/reloadBtn", "click " + Root + "ResetConfirmObject/button_Ok", "wait 2");

        Assert.Equal(0, VirtualSunHouseHelper.RootGroup.transform.childCount);
        Assert.Empty(VirtualSunHouseHelper.undoList);
        Assert.Empty(VirtualSunHouseHelper.GALSARENReleationMap);
        Play(Rectangle());
        Assert.Equal(new[] { 0 }, VirtualSunHouseHelper.GALSARENReleationMap.Keys);
    }

    /// <summary>The top bar's save and its confirm dialog's OK, then the time the export takes.</summary>
    static readonly string[] Save = { "click " + Root + "CCSHTopManagerView/saveBtn", "click " + Root + "SaveConfirmObject/button_Ok", "wait 15" };

    /// <summary>The reset button of the scene's controls and its confirm: the scene reloads, and its
    /// start reopens the design last saved under the export name.</summary>
    static readonly string[] Reload = { "click CtrBtnMgr/DoReload", "click " + Root + "ResetConfirmObject/button_Ok", "wait 10" };

    /// <summary>The confirmed save writes the picture, the command log, the
    /// quotation, the animation data and the model under one new name in the maps folder, next to the
    /// window designs; the reloaded scene reopens the design from that name.</summary>
    [Fact]
    public void SaveFilesTheSunroomInTheMapsFolderAndReloadReopensIt()
    {
        Open();
        var frame = DrawDesign();
        var leaf = (AnyGlassLeaf)Occupant(frame, 2.25, 1);
        Play(Save);

        string name = SunHouseHelper.ExportName, file = VirtualCCHelper.MapsFolderPath + name;
        Assert.True(Guid.TryParse(name, out _));
        Assert.Equal("success", SunHouseHelper.DesignCCResult);
        Assert.All(File.ReadAllLines(file), line => Assert.StartsWith("CreateCmd---", line));
        Assert.True(File.Exists(file + ".jpg"));
        Assert.Contains("Geometry::", File.ReadAllText(file + ".fbx"));
        var quotation = JObject.Parse(File.ReadAllText(file + ".quatationdata"))["Datas"];
        Assert.Equal(new[] { "MullionBar", leaf.DrawQuationType.ToString() }, quotation.Select(item => (string)item["Type"]));
        Assert.Equal(leaf.AttachObject.name, (string)JObject.Parse(File.ReadAllText(file + ".ccdata"))["RotationList"][0]["ItemName"]);

        Play(Reload);
        Assert.Equal(new[] { "AnyFrame", "MullionBar", "AnyGlass", "AnyGlassLeaf" }, Parts());
        Assert.Equal(1.5, Frames().Single().VBarList.Single().P1M.x, 6);
    }

    /// <summary>A design whose first frame is an arch (a semi-oval, its outline two points)
    /// saves, and the reloaded scene reopens it with its arc split.</summary>
    [Fact]
    public void ArchedDesignSavesAndReopens()
    {
        Open();
        Play(Frame("FrameArc FrameContainers/UIFrameItem(Clone)#2", "L", "3000", "H", "1500"),
            "click " + Root + "CCOpeEleArcUniformView", "wait 16", "pick " + Root + "GUIArcUniform/DoSetType 2",
            "click " + Root + "GUIArcUniform/OnButtonOk", Click(1.5, 0.5), Save);
        Assert.Equal("success", SunHouseHelper.DesignCCResult);

        Play(Reload);
        Assert.Equal(6, Assert.IsType<AnyArc>(Occupant(Frames().Single(), 1.5, 0.5)).PartCount);
    }

    /// <summary>The 3D button builds an arch's dividing bars as boxes; the arch keeps its two bars.</summary>
    [Fact]
    public void ThreeDModeBuildsTheArchDividingBarsAsBoxes()
    {
        Open();
        Play(Frame("FrameArc FrameContainers/UIFrameItem(Clone)#2", "L", "3000", "H", "1500"),
            "click " + Root + "CCOpeEleArcUniformView", "wait 16", "pick " + Root + "GUIArcUniform/DoSetType 0",
            "click " + Root + "GUIArcUniform/OnButtonOk", Click(1.5, 0.5), "click " + Root + "CCSHShowModeView/ThreeObject");
        var arc = Assert.IsType<AnyArc>(Occupant(Frames().Single(), 1.5, 0.5));

        Assert.Equal(2, arc.AnyMullionBarList.Count);
        Assert.All(arc.AnyMullionBarList, bar => Assert.Equal(24, bar.AttachObject.GetComponent<MeshFilter>().sharedMesh.vertices.Length));
    }

    /// <summary>With OBJ ticked, the save writes the model as an OBJ file,
    /// past the objects that hold no mesh.</summary>
    [Fact]
    public void SaveWithObjTickedWritesTheModelAsObj()
    {
        Open();
        DrawDesign();
        Play("click SHParaWall/toggleOBJ", Save);

        Assert.Contains("\nf ", File.ReadAllText(VirtualCCHelper.MapsFolderPath + SunHouseHelper.ExportName + ".obj"));

        // The T key takes no helper off the drawing outside FBX mode.
        var helpers = VirtualSunHouseHelper.RootGroup.GetComponentsInChildren<Transform>(true).Where(t => t.name.Contains("LineFrame") || t.name.Contains("OpenWay")).ToList();
        Assert.NotEmpty(helpers);
        Play("key T", "wait 2");
        Assert.All(helpers, t => Assert.True(t != null));
    }

    /// <summary>The saved log replays edits and deletions too: the reopened design has the
    /// mullion where it was moved and no deleted leaf.</summary>
    [Fact]
    public void ReopenedDesignReplaysItsEditsAndDeletions()
    {
        Open();
        DrawDesign();
        Play(Click(1.5, 1), Click(1.5, 1), "wait 2", "type " + Root + "CCSHUIBarView/BarValueObject 1200", "key Return",
            "wait 20", Click(2.25, 0.09), "click " + Root + "Delete", Save, Reload);

        Assert.Equal(new[] { "AnyFrame", "MullionBar", "AnyGlass" }, Parts());
        Assert.Equal(1.2, Frames().Single().VBarList.Single().P1M.x, 6);
        Assert.Equal(6, VirtualSunHouseHelper.undoList.Count);
    }

    /// <summary>A save the host asked to enter in the windows storage (it names the export and
    /// sets the flag) files its name under the frame's corner count, once.</summary>
    [Fact]
    public void SaveForTheWindowsStorageFilesTheNameUnderTheCornerCount()
    {
        Open();
        SunHouseHelper.ExportName = "sunroom-1";
        SunHouseHelper.IsAddToWindowsStorage = true;
        Play(Rectangle(), Save, Save);

        Assert.Equal(new[] { "sunroom-1" }, SunHouseHelper.WindowsDic[4]);
        Assert.False(SunHouseHelper.IsAddToWindowsStorage);
        Assert.True(File.Exists(VirtualCCHelper.MapsFolderPath + "sunroom-1.fbx"));
    }

    /// <summary>The series list comes from the server; picking a series sets the mullion and
    /// leaf widths and rebuilds the drawing with them.</summary>
    [Fact]
    public void PickingAProductSeriesRebuildsTheDrawingWithItsWidths()
    {
        Open(() => Site.Put("{\"ProductSeriousList\":[{\"Name\":\"S80\",\"FrameWidthM\":\"0.05\",\"MullionWidthM\":\"0.08\",\"LeafWidthM\":\"0.1\"}]}",
            "oss", "SunHouse", "ProductSerious", "ProductSerious.json"));
        const string Series = Root + "CCSHProductSeriousView/";
        DrawDesign();
        string list = Play("click " + Series + "productSeriousBtn", "show " + Series + "selfGameObject/Panel/Group");
        Assert.Contains("Group/ProductSeriesItem(Clone) Text=\"S80\"", list);
        Assert.DoesNotContain(Series + "selfGameObject", Play("click " + Series + "selfGameObject/Panel/Group/ProductSeriesItem(Clone)", "wait 2", "show"));

        Assert.Equal(0.08, VirtualSunHouseHelper.MullionWidthM, 6);
        Assert.Equal(0.1, VirtualSunHouseHelper.LeafWidthM, 6);
        Assert.Equal(0.08, Frames().Single().VBarList.Single().BarWidthM, 6);
        Assert.Equal(new[] { "AnyFrame", "MullionBar", "AnyGlass", "AnyGlassLeaf" }, Parts());
    }

    /// <summary>The 3D button recalculates the drawing for 3D, where a wall grows past the
    /// frame, and the 2D button brings it back.</summary>
    [Fact]
    public void ThreeDModeGrowsWallsAndTwoDModeRestoresThem()
    {
        Open();
        Play(Rectangle(), Tool("Create_AnyWall", 1.5, 1));
        var wall = Occupant(Frames().Single(), 1.5, 1).AttachObject.GetComponent<MeshFilter>();
        Func<double> width = () => wall.mesh.vertices.Max(v => v.x) - wall.mesh.vertices.Min(v => v.x);
        double flat = width();

        Assert.Contains(Root + "CameraThreeObject", Play("click " + Root + "CCSHShowModeView/ThreeObject", "show " + Root + "CameraThreeObject"));
        Assert.Equal(ShowMode.ThreeDMode, VirtualSunHouseHelper.GALSARENShowMode);
        Assert.True(width() > flat + 2 * VirtualSunHouseHelper.FrameWidthM);
        Play("click " + Root + "CCSHShowModeView/TwoObject");
        Assert.Equal(ShowMode.TwoDMode, VirtualSunHouseHelper.GALSARENShowMode);
        Assert.Equal(flat, width(), 5);
    }
}
