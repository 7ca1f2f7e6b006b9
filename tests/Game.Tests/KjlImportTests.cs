using System.IO;
using System.Linq;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Views;
using UnityEngine;
using Xunit;

/// <summary>A downloaded KJL home-design JSON opens in the drawing editor as frames and leaves.</summary>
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
        Stage.DrawScene();
        // Where RemoteDataMgr's download puts the file, and the flag its OnDownLoad sets; the start-up
        // helpers set the folders in the frame the scene loads at the end of, which reads the flag.
        VirtualCCHelper.KJLData = true;
        World.Frames(1);
        Directory.CreateDirectory(VirtualCCHelper.LocalDBFolderPath + "KJLRemoteData/");
        VirtualCCHelper.KJLDataPath = VirtualCCHelper.LocalDBFolderPath + "KJLRemoteData/window.json";
        File.WriteAllText(VirtualCCHelper.KJLDataPath, Window);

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

}
