using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using Assets.Scripts.Views;
using strange.extensions.context.impl;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// Jobs 46-54, the window and door editor of Scene_Draw: a tool view (or an edit panel) raises its
/// signal, its mediator dispatches MS_CommandCtr, CCCenterView runs the command and DesignCanvas
/// builds the geometry. Lengths are in metres: a 1500 x 1200 frame has 38 mm bars, so its opening
/// runs from 0.038 to 1.462 by 0.038 to 1.162.
/// </summary>
public class DrawJobsTests
{
    const float In = 0.038f, Out = 1.462f, Top = 1.162f;
    ContextView scene;

    /// <summary>Starts Scene_Draw (Stage.DrawScene), opening the design whose command log is given, as the order and map lists do.</summary>
    void Start(string savedLog = null)
    {
        World.Reset();
        VirtualCCHelper.MapsFolderPath = World.Data + "/";
        VirtualCCHelper.JsonFileName = savedLog == null ? null : "map";
        if (savedLog != null) File.WriteAllText(VirtualCCHelper.MapsFolderPath + "map", savedLog);
        VirtualCCHelper.KJLData = false;
        scene = Stage.DrawScene();
        World.Frames(5);
    }

    void Send(BaseParameter parameter) => scene.context.injectionBinder.GetInstance<MS_CommandCtr>().Dispatch(parameter);

    /// <summary>The frame dialog's OK: a frame at the origin, independent, of the current product.</summary>
    Frame DrawFrame()
    {
        Send(new FrameParameter(Vector2.zero, 1500f, 1200f, FrameJoinType.Null, FrameJoinPos.Null, FrameType.Normal, DoorWindowType.Null, VirtualCCHelper.CurrentProductID));
        return (Frame)VirtualCCHelper.ReleationMap[0];
    }

    /// <summary>Picks a tool as its button does and releases the left mouse button over a point of the drawing.</summary>
    void Use(CommandType tool, float x, float y)
    {
        VirtualCCHelper.CmdType = tool;
        Host.MousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        Host.SetMouseButton(0, true);
        World.Frames(1);
        Host.SetMouseButton(0, false);
        World.Frames(10);
    }

    static T Only<T>() where T : CCBase => VirtualCCHelper.ReleationMap.Values.OfType<T>().Single();

    static int IdOf(CCBase element) => VirtualCCHelper.ReleationMap.Single(kv => kv.Value == element).Key;

    static void Span(CCBase element, float x1, float x2)
    {
        Assert.Equal(x1, element.P1M.x, 4);
        Assert.Equal(x2, element.P2M.x, 4);
    }

    /// <summary>Undo, redo and delete as the CCOpeEleView buttons send them.</summary>
    void Press(CommandType button) => Send(new BaseParameter(button));

    [Fact]
    public void OpeningADesignReplaysItsSavedCommandLog()
    {
        Start();
        var frame = DrawFrame();
        Send(new BarParameter(CommandType.Create_VBar, 0, frame, Vector3.zero, new Vector3(0.75f, 0.6f, 0), BarPosition.Vertical));
        Send(new SashParameter(CommandType.Create_GlassSashs, 0, frame, Vector3.zero, new Vector3(0.3f, 0.6f, 0)));
        Send(SashCount(Only<BaseSash>(), 3));
        // The log as the save writes it: one "id---json" line per command, oldest first.
        string log = string.Join("\n", VirtualCCHelper.undoList.Cast<object>().Select(c =>
            c.GetType().GetMethod("GetCmdID").Invoke(c, null) + "---" + c.GetType().GetMethod("SaveToString").Invoke(c, null)));

        Start(log);

        Assert.Equal(4, VirtualCCHelper.undoList.Count);
        Assert.Equal(1.5f, ((Frame)VirtualCCHelper.ReleationMap[0]).P2M.x, 4);
        Span(Only<Bar>(), 0.731f, 0.769f);
        var sash = Only<BaseSash>();
        Span(sash, In, 0.731f);
        Assert.Equal(3, sash._sashElementList.Count);
        Assert.NotNull(sash.AttachObject);
    }

    [Theory]
    [InlineData(FrameType.Normal, nameof(Frame))]
    [InlineData(FrameType.UnfilledCorner, nameof(FrameUC))]
    [InlineData(FrameType.BevelEdgeWindow, nameof(FrameBEW))]
    [InlineData(FrameType.TriangleRoof, nameof(FrameTR))]
    [InlineData(FrameType.ConjoinedArc, nameof(FrameCA))]
    [InlineData(FrameType.ConjoinedArcSecond, nameof(FrameCAS))]
    [InlineData(FrameType.ArcFrame, nameof(FrameA))]
    [InlineData(FrameType.TriangleFrame, nameof(FrameTF))]
    public void FrameDialogBuildsTheChosenFrameType(FrameType type, string typeName)
    {
        Start();
        Send(new FrameParameter(Vector2.zero, 1500f, 1200f, FrameJoinType.Null, FrameJoinPos.Null, type, DoorWindowType.Null, VirtualCCHelper.CurrentProductID));

        var frame = Assert.Single(VirtualCCHelper.ReleationMap).Value;
        Assert.Equal(typeName, frame.TypeName);
        Span(frame, 0f, 1.5f);
        Assert.Equal(1.2f, frame.P2M.y, 4);
        Assert.Same(frame, VirtualCCHelper.ObjectScript[frame.AttachObject]);

        Press(CommandType.Undo);
        Assert.Empty(VirtualCCHelper.ReleationMap);
    }

    /// <summary>
    /// A frame joined "in the middle" on the right, sent as CCOpeEleFrameView sends it: the first
    /// frame's offset, the join bar, the new frame, the new frame's offset. The join bar becomes the
    /// mullion between them, and each step undoes on its own.
    /// </summary>
    [Fact]
    public void FrameJoinedInTheMiddleSharesTheJoinBarAndUndoesStepByStep()
    {
        Start();
        var first = DrawFrame();
        float half = 0.5f * VirtualCCHelper.JoinBarWidthMM;
        Send(Offset(first, 0, half - first.FrameWidthMM));
        Send(new JoinBarParameter(new Vector2(1500 - half, 0), new Vector2(1500 + half, 1200), JoinBarPosition.Right, 0, FrameJoinType.MiddleInFrame));
        int joinId = VirtualCCHelper.GetIDByCCGameObject(VirtualCCHelper.CurrentJoinBarCorner);
        Send(new FrameParameter(new Vector2(1500, 0), 1000f, 1200f, FrameJoinType.MiddleInFrame, FrameJoinPos.Right, FrameType.Normal, DoorWindowType.Null, VirtualCCHelper.CurrentProductID, joinId));
        var second = (Frame)VirtualCCHelper.ReleationMap.Values.Last();
        Send(Offset(second, half - second.FrameWidthMM, 0));

        var join = (JoinBar)VirtualCCHelper.ReleationMap[joinId];
        Assert.Equal(join.P1M.x, first.rightBar.P1M.x, 4);
        Assert.Equal(join.P2M.x, second.leftBar.P2M.x, 4);

        for (int i = 0; i < 4; i++) Press(CommandType.Undo);
        Assert.Same(first, Assert.Single(VirtualCCHelper.ReleationMap).Value);
        Span(first.rightBar, Out, 1.5f);
    }

    static UICCBaseOffsetParameter Offset(Frame frame, float left, float right)
    {
        var parameter = new UICCBaseOffsetParameter { type = CommandType.Update_Offset, ccBase = frame, TargetID = IdOf(frame) };
        parameter.PreData.leftXOffsetMM = frame.LeftXOffsetMM;
        parameter.PreData.rightXOffsetMM = frame.RightXOffsetMM;
        parameter.CurrentData.leftXOffsetMM = left;
        parameter.CurrentData.rightXOffsetMM = right;
        return parameter;
    }

    /// <summary>
    /// The Undo button takes back a frame joined with a separate join bar together with that bar
    /// (CCOpeEleView repeats the undo while the next step is a join bar); Redo returns them one
    /// step at a time.
    /// </summary>
    [Fact]
    public void UndoTakesBackAJoinedFrameWithItsJoinBar()
    {
        Start();
        UnityEngine.Object.FindObjectOfType<CCOpeEleView>().type = CommandType.Undo;
        var first = DrawFrame();
        JoinFrameOnTheRight();
        Assert.Equal(3, VirtualCCHelper.ReleationMap.Count);

        Press(CommandType.Undo);
        Assert.Same(first, Assert.Single(VirtualCCHelper.ReleationMap).Value);

        Press(CommandType.Redo);
        Press(CommandType.Redo);
        Span(VirtualCCHelper.ReleationMap.Values.OfType<Frame>().Last(), 1.555f, 2.555f);
    }

    /// <summary>
    /// A 1000 mm frame joined on the right of the first with a separate 55 mm join bar, sent as
    /// CCOpeEleFrameView sends it: the join bar, then the frame depending on it.
    /// </summary>
    (CCBase join, Frame second) JoinFrameOnTheRight()
    {
        Send(new JoinBarParameter(new Vector2(1500, 0), new Vector2(1555, 1200), JoinBarPosition.Right, 0, FrameJoinType.SeparationWithJoin));
        int joinId = VirtualCCHelper.GetIDByCCGameObject(VirtualCCHelper.CurrentJoinBarCorner);
        Send(new FrameParameter(new Vector2(1555, 0), 1000f, 1200f, FrameJoinType.SeparationWithJoin, FrameJoinPos.Right, FrameType.Normal, DoorWindowType.Null, VirtualCCHelper.CurrentProductID, joinId));
        return (VirtualCCHelper.ReleationMap[joinId], VirtualCCHelper.ReleationMap.Values.OfType<Frame>().Last());
    }

    /// <summary>Jobs 50-52: each tool released over an empty opening fills it with its element.</summary>
    [Theory]
    [InlineData(typeof(CCOpeEleGlassView), CommandType.Create_Glass, nameof(Glass))]
    [InlineData(typeof(CCOpeEleFlyScreenView), CommandType.Create_FlyScreen, nameof(FlyScreen))]
    [InlineData(typeof(CCOpeEleGlassLeafView), CommandType.Create_GlassLeaf, nameof(GlassLeaf))]
    [InlineData(typeof(CCOpeEleScreenLeafView), CommandType.Create_ScreenLeaf, nameof(ScreenLeaf))]
    [InlineData(typeof(CCOpeEleDoubleGlassLeafView), CommandType.Create_DoubleGlassLeaf, nameof(DoubleGlassLeaf))]
    [InlineData(typeof(CCOpeEleDoubleScreenLeafView), CommandType.Create_DoubleScreenLeaf, nameof(DoubleScreenLeaf))]
    [InlineData(typeof(CCOpeEleGlassSashView), CommandType.Create_GlassSashs, nameof(GlassSash))]
    [InlineData(typeof(CCOpeEleScreenSashView), CommandType.Create_ScreenSashs, nameof(ScreenSash))]
    [InlineData(typeof(CCOpeEleGlassFoldLeafView), CommandType.Create_FoldLeaf, nameof(FoldLeaf))]
    [InlineData(typeof(CCOpeEleLeafInLeafView), CommandType.Create_LeafInLeaf, nameof(LeafInLeaf))]
    [InlineData(typeof(CCOpeEleSecurityFrameView), CommandType.Create_SecurityFrame, nameof(SecurityFrame))]
    [InlineData(typeof(CCOpeEleWallView), CommandType.Create_Wall, nameof(Wall))]
    public void ToolFillsTheOpeningItIsReleasedOver(Type toolView, CommandType tool, string typeName)
    {
        Start();
        var frame = DrawFrame();
        // The tool's command type, set in the inspector (the security tool fixes its own).
        toolView.GetField("type")?.SetValue(UnityEngine.Object.FindObjectsOfType(toolView).Single(), tool);

        Use(tool, 0.5f, 0.4f);

        var element = VirtualCCHelper.ReleationMap[1];
        Assert.Equal(typeName, element.TypeName);
        Span(element, In, Out);
        Assert.Equal(In, element.P1M.y, 4);
        Assert.Equal(Top, element.P2M.y, 4);
        Assert.Contains(element, frame.CCBaseList);
        Assert.Same(element, VirtualCCHelper.ObjectScript[element.AttachObject]);
    }

    /// <summary>
    /// Job 48: a mullion released near a quarter of the frame snaps to it and splits the opening,
    /// so glass released beside it fills only its own side. Dragging the mullion 100 mm in its edit
    /// panel resizes both sides.
    /// </summary>
    [Fact]
    public void MullionSplitsTheOpeningAndMovingItResizesBothSides()
    {
        Start();
        DrawFrame();
        UnityEngine.Object.FindObjectOfType<CCOpeEleBarView>().type = CommandType.Create_VBar;
        UnityEngine.Object.FindObjectOfType<CCOpeEleGlassView>().type = CommandType.Create_Glass;

        Use(CommandType.Create_VBar, 0.5f, 0.6f);
        Use(CommandType.Create_Glass, 0.2f, 0.6f);
        Use(CommandType.Create_Glass, 1.0f, 0.6f);

        var bar = Only<Bar>();
        Span(bar, 0.356f, 0.394f);
        var glasses = VirtualCCHelper.ReleationMap.Values.OfType<Glass>().OrderBy(g => g.P1M.x).ToList();
        Span(glasses[0], In, 0.356f);
        Span(glasses[1], 0.394f, Out);

        var move = new UIBarParameter { type = CommandType.Update_Bar, Bar = bar, TargetID = IdOf(bar) };
        move.PreData.Align = bar._barAlign;
        move.CurrentData = move.PreData;
        move.CurrentData.Offset = 100;
        Send(move);
        Span(glasses[0], In, 0.456f);
        Span(glasses[1], 0.494f, Out);
    }

    /// <summary>Job 49: the equal-split glass tool cuts an empty opening into two glasses of the same width.</summary>
    [Fact]
    public void EqualSplitCutsTheOpeningIntoEqualGlasses()
    {
        Start();
        DrawFrame();

        Use(CommandType.Create_UniformGlass, 0.75f, 0.6f);

        Span(Only<Bar>(), 0.731f, 0.769f);
        var glasses = VirtualCCHelper.ReleationMap.Values.OfType<Glass>().OrderBy(g => g.P1M.x).ToList();
        Assert.Equal(2, glasses.Count);
        Span(glasses[0], In, 0.731f);
        Span(glasses[1], 0.769f, Out);
    }

    /// <summary>
    /// Job 52: neighbouring sliding leaves overlap by the 75 mm leaf stile. Over an opening W wide,
    /// n leaves are (W + (n - 1) * 0.075) / n wide and leaf i starts i * (width - 0.075) in; with two
    /// leaves each slides over the other's place. The sash panel's submit changes the count.
    /// </summary>
    [Fact]
    public void SlidingSashOfTwoAndOfThreeLeavesPlacesAndSizesItsLeaves()
    {
        Start();
        DrawFrame();
        UnityEngine.Object.FindObjectOfType<CCOpeEleGlassSashView>().type = CommandType.Create_GlassSashs;
        Use(CommandType.Create_GlassSashs, 0.75f, 0.6f);
        var sash = Only<GlassSash>();

        var two = sash._sashElementList.Select(e => (SashLeaf)e._sashLeaf).ToList();
        Assert.Equal(2, two.Count);
        Span(two[0], In, 0.7875f);
        Span(two[1], 0.7125f, Out);
        Assert.Equal(two[1].P1M.x, two[0].EndP1M.x, 4);
        Assert.Equal(two[0].P1M.x, two[1].EndP1M.x, 4);
        Assert.Equal(2, sash.AttachObject.transform.childCount);

        Send(SashCount(sash, 3));
        var three = sash._sashElementList.Select(e => (SashLeaf)e._sashLeaf).ToList();
        Assert.Equal(3, three.Count);
        Span(three[0], In, 0.562667f);
        Span(three[1], 0.487667f, 1.012333f);
        Span(three[2], 0.937333f, Out);
        // Tracks 0, 1, 0 ("00-11-20"): the outer leaves slide to the middle, the middle one to the left.
        Assert.Equal(0.487667f, three[0].EndP1M.x, 4);
        Assert.Equal(In, three[1].EndP1M.x, 4);
        Assert.Equal(0.487667f, three[2].EndP1M.x, 4);

        Press(CommandType.Undo);
        Assert.Equal(2, sash._sashElementList.Count);
        Span(sash._sashElementList[1]._sashLeaf, 0.7125f, Out);
    }

    /// <summary>What CCUIBaseSashView's submit sends after the leaf count slider moved.</summary>
    static UIBaseSashParameter SashCount(BaseSash sash, int count)
    {
        var parameter = new UIBaseSashParameter { type = CommandType.Update_Sash, BaseSash = sash, TargetID = IdOf(sash) };
        parameter.PreData = new UIBaseSashParaDetile { count = sash.Count, pathWayType = sash._pathWayType, frameJoinType = sash.BarJoinType, leafOpenWay = sash._leafOpenWay };
        parameter.CurrentData = parameter.PreData;
        parameter.CurrentData.count = count;
        return parameter;
    }

    /// <summary>Job 53: widening a frame in its edit panel moves the join bar and frame on its right; undo moves them back.</summary>
    [Fact]
    public void WideningAFrameMovesWhatIsJoinedOnItsRight()
    {
        Start();
        var first = DrawFrame();
        var (join, second) = JoinFrameOnTheRight();

        var resize = new UIFrameParameter { type = CommandType.Update_Frame, Frame = first, TargetID = 0 };
        resize.PreData = new UIFrameParaDetile(first.WallHeightMM, first.P1MM, first.P2MM, first.FrameBarJoinType, first.HBarInfoMode, first.VBarInfoMode);
        resize.CurrentData = resize.PreData;
        resize.CurrentData.P2MM += new Vector2(300, 0);
        Send(resize);

        Span(first, 0f, 1.8f);
        Span(join, 1.8f, 1.855f);
        Span(second, 1.855f, 2.855f);

        Press(CommandType.Undo);
        Span(first, 0f, 1.5f);
        Span(second, 1.555f, 2.555f);
    }

    /// <summary>Job 54: deleting the selected mullion takes the sash resting on it too; undo brings both back.</summary>
    [Fact]
    public void DeleteTakesTheSelectedMullionWithWhatRestsOnItAndUndoRestoresThem()
    {
        Start();
        var frame = DrawFrame();
        Send(new BarParameter(CommandType.Create_VBar, 0, frame, Vector3.zero, new Vector3(0.75f, 0.6f, 0), BarPosition.Vertical));
        Send(new SashParameter(CommandType.Create_GlassSashs, 0, frame, Vector3.zero, new Vector3(0.3f, 0.6f, 0)));
        VirtualCCHelper.CurrentGameObject = Only<Bar>().AttachObject;

        Press(CommandType.Delete);
        Assert.Same(frame, Assert.Single(VirtualCCHelper.ReleationMap).Value);

        Press(CommandType.Undo);
        Span(Only<Bar>(), 0.731f, 0.769f);
        Span(Only<GlassSash>(), In, 0.731f);
    }

    /// <summary>
    /// Job 53: a double-click on a separation-arc frame or on a wall, or a click on the frame's
    /// width label, opens the matching edit panel filled with the element's values.
    /// </summary>
    [Fact]
    public void SeparationArcFrameItsLabelAndAWallOpenTheirEditPanels()
    {
        Start();
        Send(new FrameParameter(Vector2.zero, 1500f, 1200f, FrameJoinType.Null, FrameJoinPos.Null, FrameType.SeparationArc, DoorWindowType.Null, VirtualCCHelper.CurrentProductID));
        var frame = (FrameSA)VirtualCCHelper.ReleationMap[0];
        UnityEngine.Object.FindObjectOfType<CCOpeEleWallView>().type = CommandType.Create_Wall;
        Use(CommandType.Create_Wall, 0.5f, 0.4f);
        var sa = Restart<CCUIFrameSAView>(v => Inputs(v.WidthInputObject, v.HeightInputObject, v.WallHeightInputObject));
        var label = Restart<CCUIFrameSAAncillaryView>(v => Inputs(v.WidthInputObject, v.HeightInputObject));
        var wall = UnityEngine.Object.FindObjectOfType<CCUIWallView>();
        Restart<CCModificationMgrView>(v =>
        {
            (v.ModiFrameSA, v.ModiFrameSAAncillary, v.ModiWall) = (sa.gameObject, label.gameObject, wall.gameObject);
            v.gameObject.AddComponent<UnityEngine.UI.Button>();
        });
        var doubleClick = scene.context.injectionBinder.GetInstance<MS_DoubleClicked>();

        VirtualCCHelper.CurrentGameObject = frame.AttachObject;
        doubleClick.Dispatch();
        Assert.Equal("1500", sa.WidthInputObject.GetComponent<UnityEngine.UI.InputField>().text);

        VirtualCCHelper.CurrentGameObject = Stage.Child(frame.hDownInfoLabel.AttachObject.transform, "CValue/FrameHDownValue");
        scene.context.injectionBinder.GetInstance<MS_AutoModi>().Dispatch("FrameHDownValue");
        Assert.Equal("1200", label.HeightInputObject.GetComponent<UnityEngine.UI.InputField>().text);

        VirtualCCHelper.CurrentGameObject = Only<Wall>().AttachObject;
        doubleClick.Dispatch();
        Assert.True(wall.UpNoToggle.isOn);
    }

    /// <summary>The player's view of type T, given what the scene's object holds (fill) and started again.</summary>
    static T Restart<T>(Action<T> fill) where T : strange.extensions.mediation.impl.View
    {
        var view = UnityEngine.Object.FindObjectOfType<T>();
        fill(view);
        view.GetComponent<strange.extensions.mediation.impl.Mediator>().OnRegister();
        return view;
    }

    static void Inputs(params GameObject[] objects)
    {
        foreach (var input in objects) input.AddComponent<UnityEngine.UI.InputField>();
    }
}
