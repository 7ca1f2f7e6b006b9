using System.IO;
using System.Linq;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Views;
using UnityEngine;
using Xunit;

/// <summary>Job 40: a downloaded KJL home-design JSON opens in the drawing editor as frames and leaves.</summary>
public class KjlImportTests
{
    /// <summary>
    /// One window 1200 x 1500 mm at x = 100, with its bar join read from the current params (26:
    /// horizontal edges through), holding one glass casement that opens to the left and inward.
    /// </summary>
    const string Window = @"{ ""paramModel"": [ { ""SubModels"": [ {
        ""SubModelType"": ""Normal"", ""SubModelP1"": { ""x"": 100, ""y"": 0 }, ""SubModelP2"": { ""x"": 1300, ""y"": 1500 },
        ""SubModelPreParams"": [ { ""name"": ""BarJoinType"", ""value"": 27 } ],
        ""SubModelCurrentParams"": [ { ""name"": ""BarJoinType"", ""value"": 26 } ],
        ""SubModels"": [ {
            ""SubModelType"": ""GlassSingleCasement"", ""SubModelP1"": { ""x"": 100, ""y"": 0 }, ""SubModelP2"": { ""x"": 1300, ""y"": 1500 },
            ""SubModelPreParams"": [ { ""name"": ""SingleCasementType"", ""value"": 9 }, { ""name"": ""VerticalAlign"", ""value"": 2 } ] } ] } ] } ] }";

    static void Near(Vector2 expected, Vector2 actual) =>
        Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual);

    [Fact]
    public void DownloadedKjlWindowOpensAsFrameWithItsLeaf()
    {
        World.Reset();
        VirtualCCHelper.JsonFileName = null;
        VirtualCCHelper.CurrentProductData = new ProductInfoData { ProductInfoList = new System.Collections.Generic.List<ProductInfoKS>() };
        var start = new GameObject("Start");
        start.AddComponent<InitPath>();
        start.AddComponent<InitParaConfig>();
        World.Frames(1);
        // Where RemoteDataMgr's download puts the file, and the flags its OnDownLoad sets.
        Directory.CreateDirectory(VirtualCCHelper.LocalDBFolderPath + "KJLRemoteData/");
        VirtualCCHelper.KJLDataPath = VirtualCCHelper.LocalDBFolderPath + "KJLRemoteData/window.json";
        File.WriteAllText(VirtualCCHelper.KJLDataPath, Window);
        VirtualCCHelper.KJLData = true;
        foreach (var name in new[] { "Bar", "GlassLeaf", "LinePress", "BrickWall", "LockGroup/Lock", "LockGroup/Hinger" })
        {
            var prefab = (GameObject)Resources.Load("Prefab/" + name, typeof(GameObject));
            prefab.AddComponent<MeshFilter>();
            prefab.AddComponent<MeshRenderer>();
            prefab.AddComponent<SelfManager>();
        }

        Assert.True(Scenes.Load("Scene_Draw"));
        World.Frames(1);
        // As in the scene: the drawing root carries the centre view and the canvas, the 2D camera is the main one.
        var center = Object.FindObjectOfType<CCCenterView>();
        center.gameObject.AddComponent(System.Type.GetType("DesignCanvas, Game"));
        VirtualCCHelper.RootGroupObject = center.gameObject;
        VirtualCCHelper.Camera2DObject.AddComponent<Camera>().gameObject.tag = "MainCamera";
        Assert.True(World.Until(() => VirtualCCHelper.ReleationMap.Values.OfType<GlassLeaf>().Any()));

        Assert.False(VirtualCCHelper.KJLData);
        var frame = Assert.IsType<FrameBEW>(VirtualCCHelper.ReleationMap[0]);
        Near(new Vector2(100, 0), frame.P1MM);
        Near(new Vector2(1300, 1500), frame.P2MM);
        Assert.Equal(BarJoinType.StraightH, frame.FrameBarJoinType);
        // The leaf fills the frame inside its 38 mm profile and opens as the casement type says.
        var leaf = VirtualCCHelper.ReleationMap.Values.OfType<GlassLeaf>().Single();
        Assert.Same(frame, leaf.OwnFrame);
        Near(new Vector2(138, 38), leaf.P1MM);
        Near(new Vector2(1262, 1462), leaf.P2MM);
        Assert.Equal(LeafOpenWay.InwardRight, leaf.LeafOpenWay);
    }

    /// <summary>KJL codes become the editor's join types, open ways and double-leaf open methods.</summary>
    [Fact]
    public void KjlCodesConvertToTheEditorsTypes()
    {
        Assert.Equal(BarJoinType.StraightH, (BarJoinType)VirtualKJLHelper.KJLToGALSARENFrameBarJonType(26));
        Assert.Equal(BarJoinType.StraightV, (BarJoinType)VirtualKJLHelper.KJLToGALSARENFrameBarJonType(27));
        Assert.Equal(BarJoinType.Straight45, (BarJoinType)VirtualKJLHelper.KJLToGALSARENFrameBarJonType(0));

        VirtualCCHelper.ParaConfig.LeafDefaultOpenWay = LeafOpenWay.InwardLeft;
        Assert.Equal(LeafOpenWay.InwardRight, VirtualKJLHelper.KJLToGALSARENLeafOpenDirection(LeafOpenWay.HoldLeft));
        Assert.Equal(LeafOpenMethod.In, VirtualKJLHelper.KJLToGALSARENLeafOpenMethod(LeafOpenWay.HoldRight));
        VirtualCCHelper.ParaConfig.LeafDefaultOpenWay = LeafOpenWay.OutwardRight;
        Assert.Equal(LeafOpenWay.OutwardLeft, VirtualKJLHelper.KJLToGALSARENLeafOpenDirection(LeafOpenWay.HoldRight));
        Assert.Equal(LeafOpenWay.OutwardRight, VirtualKJLHelper.KJLToGALSARENLeafOpenDirection(LeafOpenWay.OutLeft));
        Assert.Equal(LeafOpenWay.InwardLeft, VirtualKJLHelper.KJLToGALSARENLeafOpenDirection(LeafOpenWay.InwardLeft));
        Assert.Equal(LeafOpenMethod.Out, VirtualKJLHelper.KJLToGALSARENLeafOpenMethod(LeafOpenWay.OutRight));
        Assert.Equal(LeafOpenMethod.In, VirtualKJLHelper.KJLToGALSARENLeafOpenMethod(LeafOpenWay.InwardRight));

        Assert.Equal(FrameJoinType.Up, VirtualCCHelper.KJLToUIFrameJoinType(1));
        Assert.Equal(FrameJoinType.Down, VirtualCCHelper.KJLToUIFrameJoinType(3));
        Assert.Equal(FrameJoinType.Null, VirtualCCHelper.KJLToUIFrameJoinType(4));
    }
}
