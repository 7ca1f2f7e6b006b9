using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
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
/// The jobs of the window and door editor of Scene_Draw, as its user draws: the frame dialog, the
/// tool buttons and a left-button release over the drawing, the edit panels a double click opens,
/// and the undo, redo and delete buttons (the player's input lines). Lengths are in metres: a 1500
/// x 1200 frame has 38 mm bars, so its opening runs from 0.038 to 1.462 by 0.038 to 1.162.
/// </summary>
public class DrawJobsTests
{
    const float In = 0.038f, Out = 1.462f, Top = 1.162f;

    // The frame dialog that opens on an empty drawing, and the one the frame tool opens for each frame after it.
    internal const string FirstFrame = "DrawBootstrap/MenuFrameObject/GUIFrame_Normal/SelfGameObject/";
    const string NextFrame = "DrawBootstrap/MenuFrameObject/GUIFrame/SelfGameObject/";

    /// <summary>Starts Scene_Draw (Stage.DrawScene) on a fresh data folder, with an empty drawing.</summary>
    static void Open()
    {
        World.Reset();
        VirtualCCHelper.JsonFileName = null;
        VirtualCCHelper.KJLData = false;
        VirtualCCHelper.IsFactoryUser = false;
        VirtualCCHelper.DrawType = 0;
        Stage.DrawScene();
    }

    /// <summary>
    /// What the login and Scene_FactoryMain leave for a factory user: the platform's account and its
    /// token, the factory's CC server and ids, its map list.
    /// </summary>
    internal static void FactoryUser()
    {
        Site.Account("13800000000");
        VirtualCCHelper.PHPAccessToken = "token";
        VirtualCCHelper.IsFactoryUser = true;
        VirtualCCHelper.ServerURL = "cc.example";
        VirtualCCHelper.ServerPath = "winc";
        VirtualCCHelper.DomainID = "2";
        VirtualCCHelper.RegisterID = "3";
        VirtualCCHelper.FactoryMaps = new FactoryMaps();
    }

    /// <summary>The first frame, its type and size chosen in the dialog that opens on an empty drawing.</summary>
    internal static string[] Frame(string type = "Normal") => new[]
    {
        "wait 5", "click " + FirstFrame + "FrameGroup/FrameTypes/Group/" + type, "type " + FirstFrame + "Normal/WidthInputField 1500",
        "type " + FirstFrame + "Normal/HeightInputField 1200", "click " + FirstFrame + "ButtonGroup/OK", "wait 8",
    };

    /// <summary>A 1000 x 1200 frame on the right of the drawing, joined as the frame tool's dialog offers.</summary>
    static string[] NextFrameOnTheRight(string join) => new[]
    {
        "click DrawBootstrap/MenuFrameObject", "click " + NextFrame + "ParameterGroup/FrameJoinGroup/" + join,
        "type " + NextFrame + "ParameterGroup/Normal/WidthInputField 1000", "type " + NextFrame + "ParameterGroup/Normal/HeightInputField 1200",
        "click " + NextFrame + "ButtonGroup/OK", "wait 15",
    };

    /// <summary>
    /// The pointer at x, y metres of the drawing: the 2D camera (orthographic, size 5, at (0, 0, -10))
    /// shows 10 m over the 1080 px height of the 1920 x 1080 screen, so 1 m is 108 px from its centre.
    /// </summary>
    internal static string At(float x, float y) => string.Format(CultureInfo.InvariantCulture, "mouse {0:0.#} {1:0.#}", 960 + 108 * x, 540 + 108 * y);

    /// <summary>The left button pressed and released there.</summary>
    internal static string[] Click(float x, float y) => new[] { At(x, y) + " down", At(x, y) + " up" };

    /// <summary>A tool picked by its button (the object named after its command) and released over the point.</summary>
    internal static string[] Use(string tool, float x, float y) => new[] { "click DrawBootstrap/" + tool }.Concat(Click(x, y)).ToArray();

    /// <summary>No tool (the modification panel's button), then a double click on the element there, which opens its edit panel.</summary>
    internal static string[] Edit(float x, float y) => new[] { "click DrawBootstrap/CCModificationMgrView" }.Concat(Click(x, y)).Concat(Click(x, y)).ToArray();

    static string[] Lines(params string[][] parts) => parts.SelectMany(p => p).ToArray();

    static T Only<T>() where T : CCBase => VirtualCCHelper.ReleationMap.Values.OfType<T>().Single();

    static void Span(CCBase element, float x1, float x2)
    {
        Assert.Equal(x1, element.P1M.x, 4);
        Assert.Equal(x2, element.P2M.x, 4);
    }

    /// <summary>A design drawn and saved opens again as its saved command log replays.</summary>
    [Fact]
    public void OpeningADesignReplaysItsSavedCommandLog()
    {
        Open();
        FactoryUser();
        Play(Lines(Frame(), Use("Create_VBar", 0.75f, 0.6f), Use("Create_GlassSashs", 0.3f, 0.6f), new[] { "click DrawBootstrap/CCTopMenuView/saveBtn" }));
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_FactoryMain", 600));

        // The map list opens it again.
        Stage.DrawScene();
        World.Frames(10);

        Assert.Equal(3, VirtualCCHelper.undoList.Count);
        Assert.Equal(1.5f, ((Frame)VirtualCCHelper.ReleationMap[0]).P2M.x, 4);
        Span(Only<Bar>(), 0.731f, 0.769f);
        var sash = Only<BaseSash>();
        Span(sash, In, 0.731f);
        Assert.Equal(2, sash._sashElementList.Count);
        Assert.NotNull(sash.AttachObject);
    }

    /// <summary>
    /// A casement leaf of a saved design reopens with its lock, and keeps it when the
    /// frame's width is edited (both recalculate the leaf).
    /// </summary>
    [Fact]
    public void ReopenedLeafKeepsItsLockThroughAFrameWidthEdit()
    {
        Open();
        FactoryUser();
        Play(Lines(Frame(), Use("Create_GlassLeaf", 0.75f, 0.6f), new[] { "click DrawBootstrap/CCTopMenuView/saveBtn" }));
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_FactoryMain", 600));

        Stage.DrawScene();
        World.Frames(10);
        Assert.True(Only<GlassLeaf>().LockObj.activeSelf);

        Play(Lines(Edit(0.02f, 0.6f), new[] { "type DrawBootstrap/CCUIFrameView/Group/Width/InputField 1800", "click DrawBootstrap/CCUIFrameView/SubmitObject" }));
        Span(Only<GlassLeaf>(), In, 1.762f);
        Assert.True(Only<GlassLeaf>().LockObj.activeSelf);
    }

    /// <summary>Each frame type of the dialog builds its frame; the undo button takes it back.</summary>
    [Theory]
    [InlineData("Normal", nameof(Frame))]
    [InlineData("UnfilledCorner", nameof(FrameUC))]
    [InlineData("BevelEdgeWindow", nameof(FrameBEW))]
    [InlineData("TriangleRoof", nameof(FrameTR))]
    [InlineData("ConjoinedArc", nameof(FrameCA))]
    [InlineData("ConjoinedArcSecond", nameof(FrameCAS))]
    [InlineData("ArcFrame", nameof(FrameA))]
    [InlineData("TriangleFrame", nameof(FrameTF))]
    public void FrameDialogBuildsTheChosenFrameType(string type, string typeName)
    {
        Open();
        Play(Frame(type));

        var frame = Assert.Single(VirtualCCHelper.ReleationMap).Value;
        Assert.Equal(typeName, frame.TypeName);
        Span(frame, 0f, 1.5f);
        Assert.Equal(1.2f, frame.P2M.y, 4);
        Assert.Same(frame, VirtualCCHelper.ObjectScript[frame.AttachObject]);

        Play("click DrawBootstrap/Undo");
        Assert.Empty(VirtualCCHelper.ReleationMap);
    }

    /// <summary>A frame's panel opens on the frame's own join type: a join type picked, submitted and undone is not
    /// submitted again when the panel opens next and is submitted unchanged.</summary>
    [Theory]
    [InlineData("ConjoinedArcSecond", nameof(CCUIFrameCASView))]
    [InlineData("TriangleRoof", nameof(CCUIFrameTRView))]
    [InlineData("UnfilledCorner", nameof(CCUIFrameUCView))]
    [InlineData("BevelEdgeWindow", nameof(CCUIFrameBEWView))]
    public void FramePanelOpensOnTheFramesJoinType(string type, string view)
    {
        string panel = "DrawBootstrap/" + view + "/";
        Open();
        Play(Lines(Frame(type), Edit(0.02f, 0.6f), new[] { "click " + panel + "JoinTypeGroupObject/StraightV", "click " + panel + "SubmitObject" }));
        Assert.Equal(BarJoinType.StraightV, Only<Frame>().FrameBarJoinType);
        Play(Lines(new[] { "click DrawBootstrap/Undo", "wait 5" }, Edit(0.02f, 0.6f), new[] { "click " + panel + "SubmitObject" }));

        Assert.Equal(BarJoinType.Straight45, Only<Frame>().FrameBarJoinType);
    }

    /// <summary>An arc frame's panel opens on the frame's own arc values: a value typed, submitted and undone is not
    /// submitted again when the panel opens next and is submitted unchanged.</summary>
    [Theory]
    [InlineData("ConjoinedArc", nameof(CCUIFrameCAView), "ArcHeight", "500")]
    [InlineData("ConjoinedArcSecond", nameof(CCUIFrameCASView), "ArcHeight", "500")]
    [InlineData("ConjoinedArcSecond", nameof(CCUIFrameCASView), "ArcSCount", "2")]
    public void ArcFramePanelOpensOnTheFramesArcValues(string type, string view, string row, string typed)
    {
        string panel = "DrawBootstrap/" + view + "/";
        Func<string> arc = () => Only<Frame>() is FrameCAS cas ? cas.ArcHeightMM + " " + cas.UniformCount : Only<FrameCA>().ArcHeightMM.ToString();
        Open();
        Play(Frame(type));
        string drawn = arc();
        Play(Lines(Edit(0.02f, 0.6f), new[] { "type " + panel + "Group/" + row + "/InputField " + typed, "click " + panel + "SubmitObject" }));
        Assert.NotEqual(drawn, arc());
        Play(Lines(new[] { "click DrawBootstrap/Undo", "wait 5" }, Edit(0.02f, 0.6f), new[] { "click " + panel + "SubmitObject" }));

        Assert.Equal(drawn, arc());
    }

    /// <summary>
    /// OK clicked twice while a frame dialog fades out draws one frame, in the dialog an
    /// empty drawing opens and in the frame tool's, which draws again when the tool opens it next.
    /// </summary>
    [Fact]
    public void OkClickedTwiceWhileTheDialogFadesDrawsOneFrame()
    {
        Open();
        Play(Twice(Frame()));
        Assert.Single(VirtualCCHelper.ReleationMap);

        Play(Lines(Twice(NextFrameOnTheRight("SeparationWithOutJoin")), new[] { "click DrawBootstrap/MenuFrameObject" }, Twice(NextFrameOnTheRight("SeparationWithOutJoin"))));
        Assert.Equal(3, VirtualCCHelper.ReleationMap.Values.OfType<Frame>().Count());
    }

    /// <summary>The dialog's OK clicked twice in a row.</summary>
    static string[] Twice(string[] lines) => lines.SelectMany(l => l.EndsWith("ButtonGroup/OK") ? new[] { l, l } : new[] { l }).ToArray();

    /// <summary>
    /// A frame joined "in the middle" on the right: the dialog sends the first frame's
    /// offset, the join bar, the new frame and the new frame's offset. The join bar becomes the
    /// mullion between them, and the undo button takes the steps back.
    /// </summary>
    [Fact]
    public void FrameJoinedInTheMiddleSharesTheJoinBarAndUndoesStepByStep()
    {
        Open();
        Play(Lines(Frame(), NextFrameOnTheRight("MiddleInFrame")));

        var first = (Frame)VirtualCCHelper.ReleationMap[0];
        var second = VirtualCCHelper.ReleationMap.Values.OfType<Frame>().Last();
        var join = Only<JoinBar>();
        Assert.Equal(join.P1M.x, first.rightBar.P1M.x, 4);
        Assert.Equal(join.P2M.x, second.leftBar.P2M.x, 4);

        Play("click DrawBootstrap/Undo", "click DrawBootstrap/Undo", "click DrawBootstrap/Undo");
        Assert.Same(first, Assert.Single(VirtualCCHelper.ReleationMap).Value);
        Span(first.rightBar, Out, 1.5f);
    }

    /// <summary>
    /// The undo button takes back a frame joined with a separate join bar together with that
    /// bar (it repeats while the next step is a join bar); redo returns them one step at a time.
    /// </summary>
    [Fact]
    public void UndoTakesBackAJoinedFrameWithItsJoinBar()
    {
        Open();
        Play(Lines(Frame(), NextFrameOnTheRight("SeparationWithJoin")));
        var first = (Frame)VirtualCCHelper.ReleationMap[0];
        Assert.Equal(3, VirtualCCHelper.ReleationMap.Count);

        Play("click DrawBootstrap/Undo");
        Assert.Same(first, Assert.Single(VirtualCCHelper.ReleationMap).Value);

        Play("click DrawBootstrap/Redo", "click DrawBootstrap/Redo");
        Span(VirtualCCHelper.ReleationMap.Values.OfType<Frame>().Last(), 1.555f, 2.555f);
    }

    /// <summary>Each tool released over an empty opening fills it with its element.</summary>
    [Theory]
    [InlineData("Create_Glass", nameof(Glass))]
    [InlineData("Create_FlyScreen", nameof(FlyScreen))]
    [InlineData("Create_GlassLeaf", nameof(GlassLeaf))]
    [InlineData("Create_ScreenLeaf", nameof(ScreenLeaf))]
    [InlineData("Create_DoubleGlassLeaf", nameof(DoubleGlassLeaf))]
    [InlineData("Create_DoubleScreenLeaf", nameof(DoubleScreenLeaf))]
    [InlineData("Create_GlassSashs", nameof(GlassSash))]
    [InlineData("Create_ScreenSashs", nameof(ScreenSash))]
    [InlineData("Create_FoldLeaf", nameof(FoldLeaf))]
    [InlineData("Create_LeafInLeaf", nameof(LeafInLeaf))]
    [InlineData("CCOpeEleSecurityFrameView", nameof(SecurityFrame))]
    [InlineData("Create_Wall", nameof(Wall))]
    public void ToolFillsTheOpeningItIsReleasedOver(string tool, string typeName)
    {
        Open();
        Play(Lines(Frame(), Use(tool, 0.5f, 0.4f)));

        var frame = (Frame)VirtualCCHelper.ReleationMap[0];
        var element = VirtualCCHelper.ReleationMap[1];
        Assert.Equal(typeName, element.TypeName);
        Span(element, In, Out);
        Assert.Equal(In, element.P1M.y, 4);
        Assert.Equal(Top, element.P2M.y, 4);
        Assert.Contains(element, frame.CCBaseList);
        Assert.Same(element, VirtualCCHelper.ObjectScript[element.AttachObject]);
    }

    /// <summary>
    /// A mullion released near a quarter of the frame snaps to it and splits the opening,
    /// so glass released beside it fills only its own side. Moving the mullion 100 mm in its edit
    /// panel resizes both sides.
    /// </summary>
    [Fact]
    public void MullionSplitsTheOpeningAndMovingItResizesBothSides()
    {
        Open();
        Play(Lines(Frame(), Use("Create_VBar", 0.5f, 0.6f), Use("Create_Glass", 0.2f, 0.6f), Use("Create_Glass", 1.0f, 0.6f)));

        var bar = Only<Bar>();
        Span(bar, 0.356f, 0.394f);
        var glasses = VirtualCCHelper.ReleationMap.Values.OfType<Glass>().OrderBy(g => g.P1M.x).ToList();
        Span(glasses[0], In, 0.356f);
        Span(glasses[1], 0.394f, Out);

        Play(Edit(0.375f, 0.6f));
        const string Panel = "DrawBootstrap/CCUIBarView/";
        float shown = float.Parse(UnityEngine.Object.FindObjectOfType<CCUIBarView>().BarValueObject.GetComponent<InputField>().text, CultureInfo.InvariantCulture);
        Play("type " + Panel + "BarValueObject " + (shown + 100), "click " + Panel + "SubmitObject");
        Span(glasses[0], In, 0.456f);
        Span(glasses[1], 0.494f, Out);
    }

    /// <summary>A lone "-" typed in the mullion's panel on the way to a new distance leaves the panel following its field.</summary>
    [Fact]
    public void MullionPanelFollowsItsFieldAfterALoneMinus()
    {
        const string Panel = "DrawBootstrap/CCUIBarView/";
        Open();
        Play(Lines(Frame(), Use("Create_VBar", 0.5f, 0.6f), Edit(0.375f, 0.6f)));
        float shown = float.Parse(UnityEngine.Object.FindObjectOfType<CCUIBarView>().BarValueObject.GetComponent<InputField>().text, CultureInfo.InvariantCulture);
        Play("type " + Panel + "BarValueObject -", "type " + Panel + "BarValueObject " + (shown + 100), "click " + Panel + "SubmitObject");

        Span(Only<Bar>(), 0.456f, 0.494f);
    }

    /// <summary>The equal-split glass tool (its dialog across, the count picked: 3) cuts an opening into glasses of the same width.</summary>
    [Fact]
    public void EqualSplitCutsTheOpeningIntoEqualGlasses()
    {
        const string Dialog = "DrawBootstrap/CCOpeEleUniformGlassView/GUIUniformGlass/";
        Open();
        Play(Lines(Frame(), new[] { "click DrawBootstrap/CCOpeEleUniformGlassView", "pick " + Dialog + "uniformCountDropDown 1", "click " + Dialog + "OnButtonOk" },
            Click(0.75f, 0.6f), new[] { "wait 5" }));

        var bars = VirtualCCHelper.ReleationMap.Values.OfType<Bar>().OrderBy(b => b.P1M.x).ToList();
        Assert.Equal(2, bars.Count);
        Span(bars[0], 0.48733f, 0.52533f);
        Span(bars[1], 0.97467f, 1.01267f);
        var glasses = VirtualCCHelper.ReleationMap.Values.OfType<Glass>().OrderBy(g => g.P1M.x).ToList();
        Assert.Equal(3, glasses.Count);
        Span(glasses[0], In, 0.48733f);
        Span(glasses[1], 0.52533f, 0.97467f);
        Span(glasses[2], 1.01267f, Out);
    }

    /// <summary>
    /// Neighbouring sliding leaves overlap by the 75 mm leaf stile. Over an opening W wide,
    /// n leaves are (W + (n - 1) * 0.075) / n wide and leaf i starts i * (width - 0.075) in; with two
    /// leaves each slides over the other's place. The sash panel's count slider and submit change
    /// the count; undo changes it back.
    /// </summary>
    [Fact]
    public void SlidingSashOfTwoAndOfThreeLeavesPlacesAndSizesItsLeaves()
    {
        Open();
        Play(Lines(Frame(), Use("Create_GlassSashs", 0.75f, 0.6f)));
        var sash = Only<GlassSash>();

        var two = sash._sashElementList.Select(e => (SashLeaf)e._sashLeaf).ToList();
        Assert.Equal(2, two.Count);
        Span(two[0], In, 0.7875f);
        Span(two[1], 0.7125f, Out);
        Assert.Equal(two[1].P1M.x, two[0].EndP1M.x, 4);
        Assert.Equal(two[0].P1M.x, two[1].EndP1M.x, 4);
        Assert.Equal(2, sash.AttachObject.transform.childCount);

        Play(Lines(Edit(0.3f, 0.6f), new[] { "pick DrawBootstrap/CCUIBaseSashView/SashCountValueObject 3", "click DrawBootstrap/CCUIBaseSashView/SubmitObject" }));
        var three = sash._sashElementList.Select(e => (SashLeaf)e._sashLeaf).ToList();
        Assert.Equal(3, three.Count);
        Span(three[0], In, 0.562667f);
        Span(three[1], 0.487667f, 1.012333f);
        Span(three[2], 0.937333f, Out);
        // Tracks 0, 1, 0 ("00-11-20"): the outer leaves slide to the middle, the middle one to the left.
        Assert.Equal(0.487667f, three[0].EndP1M.x, 4);
        Assert.Equal(In, three[1].EndP1M.x, 4);
        Assert.Equal(0.487667f, three[2].EndP1M.x, 4);

        Play("click DrawBootstrap/Undo");
        Assert.Equal(2, sash._sashElementList.Count);
        Span(sash._sashElementList[1]._sashLeaf, 0.7125f, Out);
    }

    /// <summary>Widening a frame in its edit panel moves the join bar and frame on its right; undo moves them back.</summary>
    [Fact]
    public void WideningAFrameMovesWhatIsJoinedOnItsRight()
    {
        Open();
        Play(Lines(Frame(), NextFrameOnTheRight("SeparationWithJoin")));
        var first = (Frame)VirtualCCHelper.ReleationMap[0];
        var join = Only<JoinBar>();
        var second = VirtualCCHelper.ReleationMap.Values.OfType<Frame>().Last();

        Play(Lines(Edit(0.02f, 0.6f), new[] { "type DrawBootstrap/CCUIFrameView/Group/Width/InputField 1800", "click DrawBootstrap/CCUIFrameView/SubmitObject" }));

        Span(first, 0f, 1.8f);
        Span(join, 1.8f, 1.855f);
        Span(second, 1.855f, 2.855f);

        Play("click DrawBootstrap/Undo");
        Span(first, 0f, 1.5f);
        Span(second, 1.555f, 2.555f);
    }

    /// <summary>A click on a mullion's span label opens its size panel; submitted without typing it moves nothing,
    /// and 500 there moves the mullion to 500 mm from the frame's left side.</summary>
    [Fact]
    public void MullionSpanLabelOpensItsSizePanel()
    {
        Open();
        Play(Lines(Frame(), Use("Create_VBar", 0.5f, 0.6f)));
        var label = ((Frame)VirtualCCHelper.ReleationMap[0]).VBarInfoList[0].CenterPos;
        Play(Lines(Click(label.x, label.y), new[] { "click DrawBootstrap/CCUIBarAncillaryView/SubmitObject" }));
        Span(Only<Bar>(), 0.356f, 0.394f);
        Play(Click(label.x, label.y));
        Play("type DrawBootstrap/CCUIBarAncillaryView/BarValueObject 500", "click DrawBootstrap/CCUIBarAncillaryView/SubmitObject");

        Span(Only<Bar>(), 0.481f, 0.519f);
    }

    /// <summary>A frame's size labels open its size panel on an emptied field: submitted without typing, it keeps the frame's size.</summary>
    [Theory]
    [InlineData("Normal", nameof(CCUIFrameAncillaryView))]
    [InlineData("ConjoinedArc", nameof(CCUIFrameCAAncillaryView))]
    [InlineData("BevelEdgeWindow", nameof(CCUIFrameBEWAncillaryView))]
    [InlineData("TriangleRoof", nameof(CCUIFrameTRAncillaryView))]
    public void FrameSizePanelSubmittedEmptyKeepsTheFramesSize(string type, string view)
    {
        Open();
        Play(Frame(type));
        var frame = Only<Frame>();
        var width = frame.hDownInfoLabel.CenterPos;
        var height = frame.vRightInfoLabel.CenterPos;
        string submit = "click DrawBootstrap/" + view + "/SubmitObject";
        Play(Lines(Click(width.x, width.y), new[] { submit }, Click(height.x, height.y), new[] { submit }));

        Span(frame, 0f, 1.5f);
        Assert.Equal(1.2f, frame.P2M.y, 4);
    }

    /// <summary>A lone "-" typed in the span label's size panel on the way to 500 leaves the panel following its field.</summary>
    [Fact]
    public void MullionSpanPanelFollowsItsFieldAfterALoneMinus()
    {
        const string Field = "DrawBootstrap/CCUIBarAncillaryView/BarValueObject";
        Open();
        Play(Lines(Frame(), Use("Create_VBar", 0.5f, 0.6f)));
        var label = ((Frame)VirtualCCHelper.ReleationMap[0]).VBarInfoList[0].CenterPos;
        Play(Click(label.x, label.y));
        Play("type " + Field + " -", "type " + Field + " 500", "click DrawBootstrap/CCUIBarAncillaryView/SubmitObject");

        Span(Only<Bar>(), 0.481f, 0.519f);
    }

    /// <summary>A double leaf is drawn as its two leaves, so a double click on one opens the double leaf panel.</summary>
    [Fact]
    public void DoubleClickOnADoubleLeafOpensItsPanel()
    {
        Open();
        Play(Lines(Frame(), Use("Create_DoubleGlassLeaf", 0.5f, 0.4f), Edit(0.07f, 0.6f)));

        Assert.NotNull(Only<DoubleGlassLeaf>()._rightLeaf.AttachObject);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<CCUIDoubleLeafView>());
    }

    /// <summary>The security frame's panel closes on OK and opens again for the next edit.</summary>
    [Fact]
    public void SecurityFramePanelOpensAgainAfterAnEdit()
    {
        const string Panel = "DrawBootstrap/CCUISecurityFrameView/";
        Open();
        Play(Lines(Frame(), Use("CCOpeEleSecurityFrameView", 0.5f, 0.4f)));
        Play(Edit(0.07f, 0.6f));
        Play("type " + Panel + "Center/CountInputField 3", "click " + Panel + "Bottom/OK");
        Play(Edit(0.07f, 0.6f));
        Play("type " + Panel + "Center/CountInputField 4", "click " + Panel + "Bottom/OK");

        Assert.Equal(4, Only<SecurityFrame>().SecurityFrameCount);
    }

    /// <summary>Undo of a security frame's count edit brings the old count back.</summary>
    [Fact]
    public void UndoOfASecurityFrameCountEditRestoresTheOldCount()
    {
        const string Panel = "DrawBootstrap/CCUISecurityFrameView/";
        Open();
        Play(Lines(Frame(), Use("CCOpeEleSecurityFrameView", 0.5f, 0.4f)));
        int count = Only<SecurityFrame>().SecurityFrameCount;
        Play(Lines(Edit(0.07f, 0.6f), new[] { "type " + Panel + "Center/CountInputField " + (count + 2), "click " + Panel + "Bottom/OK" }));
        Assert.Equal(count + 2, Only<SecurityFrame>().SecurityFrameCount);

        Play("click DrawBootstrap/Undo");
        Assert.Equal(count, Only<SecurityFrame>().SecurityFrameCount);
    }

    /// <summary>The delete button takes the selected mullion with the sash resting on it; undo brings both back.</summary>
    [Fact]
    public void DeleteTakesTheSelectedMullionWithWhatRestsOnItAndUndoRestoresThem()
    {
        Open();
        Play(Lines(Frame(), Use("Create_VBar", 0.75f, 0.6f), Use("Create_GlassSashs", 0.3f, 0.6f), new[] { "click DrawBootstrap/CCModificationMgrView" }, Click(0.75f, 0.9f)));
        var frame = (Frame)VirtualCCHelper.ReleationMap[0];

        Play("click DrawBootstrap/Delete");
        Assert.Same(frame, Assert.Single(VirtualCCHelper.ReleationMap).Value);

        Play("click DrawBootstrap/Undo");
        Span(Only<Bar>(), 0.731f, 0.769f);
        Span(Only<GlassSash>(), In, 0.731f);
    }

    /// <summary>
    /// A double click on a separation-arc frame or on a wall, or a click on the frame's
    /// width label, opens the matching edit panel filled with the element's values; the frame's
    /// panel resizes it, its arc with it. The frame dialog offers no separation arc: the design is a
    /// factory's saved one.
    /// </summary>
    [Fact]
    public void SeparationArcFrameItsLabelAndAWallOpenTheirEditPanels()
    {
        Open();
        VirtualCCHelper.IsFactoryUser = true;
        VirtualCCHelper.JsonFileName = "map";
        // The start-up helpers set the folders in the frame the scene loads at the end of; the map opens 0.1 s later.
        World.Frames(1);
        File.WriteAllText(VirtualCCHelper.MapsFolderPath + "map", "100---{\"id\":0,\"_paramterObj\":{\"type\":6,\"P1MM\":{\"x\":0.0,\"y\":0.0}," +
            "\"WidthMM\":1500.0,\"HeightMM\":1200.0,\"FrmJoinType\":0,\"FrmJoinPos\":0,\"FrameType\":5,\"DoorWindowType\":0,\"ProductID\":666666,\"DependOnID\":-1},\"cmdID\":100}");
        Play(Lines(new[] { "wait 5" }, Use("Create_Wall", 0.5f, 0.4f), Edit(0.02f, 0.3f)));
        var frame = Assert.IsType<FrameSA>(VirtualCCHelper.ReleationMap[0]);
        Assert.Equal("1500", UnityEngine.Object.FindObjectOfType<CCUIFrameSAView>().WidthInputObject.GetComponentInChildren<InputField>().text);
        Play("type DrawBootstrap/CCUIFrameSAView/Group/Width 1600", "click DrawBootstrap/CCUIFrameSAView/SubmitObject");
        Span(frame, 0f, 1.6f);
        Span(frame.ArcBar, 0f, 1.6f);

        var label = frame.hDownInfoLabel.CenterPos;
        Play(Click(label.x, label.y));
        Assert.Equal("1600", UnityEngine.Object.FindObjectOfType<CCUIFrameSAAncillaryView>().WidthInputObject.GetComponentInChildren<InputField>().text);

        Play(Edit(0.5f, 0.4f));
        Assert.True(UnityEngine.Object.FindObjectOfType<CCUIWallView>().UpNoToggle.isOn);
    }

    /// <summary>
    /// A triangle-roof frame whose gable is edited down to 0 mm still takes the width typed
    /// with it: its right side and the glass beside it move out to 1800 mm.
    /// </summary>
    [Fact]
    public void TriangleRoofFrameWithoutAGableStillTakesANewWidth()
    {
        const string Panel = "DrawBootstrap/CCUIFrameTRView/";
        Open();
        Play(Lines(Frame("TriangleRoof"), Use("Create_Glass", 0.75f, 0.6f)));
        var frame = Assert.IsType<FrameTR>(VirtualCCHelper.ReleationMap[0]);

        Play(Lines(Edit(0.02f, 0.6f), new[] { "type " + Panel + "Group/Width/InputField 1800", "type " + Panel + "Group/Height/InputField 1200",
            "type " + Panel + "Group/TRHeight/InputField 0", "type " + Panel + "Group/WallHeight/InputField 0", "click " + Panel + "SubmitObject" }));
        Assert.Equal(0f, frame.TriagnelHeightM);
        Span(frame.rightBar, 1.762f, 1.8f);
        Span(frame.topBar, 0f, 1.8f);
        Span(Only<Glass>(), In, 1.762f);
    }
}
