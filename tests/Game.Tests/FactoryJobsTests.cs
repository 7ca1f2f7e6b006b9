using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Views;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>
/// Jobs of the FactoryMain scene (CCMainContext): the views are woken under the scene's context
/// (CCMainRoot), so their mediators start them as the scene does.
/// </summary>
public class FactoryJobsTests
{
    const string Guid1 = "6f1c9a52-8d3e-4b7a-9c11-2e5d4f6a7b80";
    const string Guid2 = "0b2d4e6f-1a3c-4e5f-8a9b-c0d1e2f3a4b5";

    /// <summary>
    /// A fresh world with the program's folders as InitPath sets them at start, a factory server,
    /// and the shared statics these jobs read cleared. Scenes the jobs open are only recorded.
    /// </summary>
    static void Start()
    {
        World.Reset();
        Host.BuildScenes = Scenes.BuildScenes;
        Host.SceneBuilder = name => { };
        new GameObject("InitPath").AddComponent<InitPath>();
        World.Frames(1);
        VirtualCCHelper.ServerURL = "cc.example";
        VirtualCCHelper.ServerPath = "wincc";
        VirtualCCHelper.IsFactoryUser = true;
        VirtualCCHelper.IsCompleteSyncServerData = true;
        VirtualCCHelper.UserDB = null;
        VirtualCCHelper.OrderDB = null;
        VirtualCCHelper.MainOrderDB = null;
        VirtualCCHelper.MapDB = null;
        VirtualCCHelper.SettingDB = null;
        VirtualCCHelper.CurrentERPColorData = null;
        VirtualCCHelper.ProductCategoryInfoData = null;
        VirtualCCHelper.ProjectCategoryInfoData = null;
        VirtualCCHelper.currentProductCategory = null;
        VirtualCCHelper.currentProjectCategory = null;
        VirtualCCHelper.FactoryMaps = null;
        VirtualCCHelper.CurrentMapData = null;
        VirtualCCHelper.CurrentProductData = null;
        VirtualCCHelper.JsonFileName = null;
        VirtualCCHelper.filterStr = string.Empty;
        VirtualCCHelper.type = 1;
    }

    /// <summary>The scene's context view.</summary>
    static GameObject Context()
    {
        return Wake<CCMainRoot>(null, r => r.targetSyncServer = new GameObject("SyncServer")).gameObject;
    }

    /// <summary>A behaviour on a new object under parent, its inspector fields set before it wakes.</summary>
    static T Wake<T>(GameObject parent, Action<T> inspector = null) where T : MonoBehaviour
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        var behaviour = go.AddComponent<T>();
        inspector?.Invoke(behaviour);
        go.SetActive(true);
        return behaviour;
    }

    /// <summary>A child object at path under parent (made as needed) carrying T.</summary>
    static T Part<T>(Transform parent, string path) where T : Component
    {
        foreach (var name in path.Split('/'))
        {
            var child = parent.Find(name) ?? new GameObject(name).transform;
            child.SetParent(parent, false);
            parent = child;
        }
        return parent.GetComponent<T>() ?? parent.gameObject.AddComponent<T>();
    }

    static string Read(string path) => File.Exists(path) ? File.ReadAllText(path) : null;

    // ---- 33. Sync factory maps ----

    static CCLocalDataView LocalDataView(GameObject context)
    {
        return Wake<CCLocalDataView>(context, v =>
        {
            v.targetSyncServer = new GameObject("SyncServer").transform;
            Part<Image>(v.targetSyncServer, "LoadingPanel/Loading/Center");
            Part<Text>(v.targetSyncServer, "LoadingPanel/PercentNum");
            v.produceLoadGameObject = Part<Text>(v.transform, "ProduceLoad").gameObject;
        });
    }

    [Fact]
    public void SyncStoresTheFactoryMapsAndDownloadsTheirFiles()
    {
        Start();
        VirtualCCHelper.IsCompleteSyncServerData = false;
        VirtualCCHelper.ProductCategoryInfoData = new GALSARENProductCategoryInfoData
        {
            ProductCategoryInfoList = new List<GALSARENProductCategoryInfo> { new GALSARENProductCategoryInfo { Id = 1, Name = "FactoryMaps" } }
        };
        FakeWeb.Reply = r =>
            r.Url == "http://cc.example:8089/wincc/api/CCDesignMobile/GetDesignMobile"
                ? (200, "[{\"id\":7,\"design_name\":\"" + Guid1 + "\",\"factory_user\":true},{\"id\":8,\"design_name\":\"" + Guid2 + "\",\"factory_user\":false}]")
            : r.Url.StartsWith("http://files.example/CX/Maps/xge/" + Guid1) && !r.Url.EndsWith(".zip") ? (200, "file " + r.Url)
            : (404, "");

        var view = LocalDataView(Context());
        Assert.True(World.Until(() => VirtualCCHelper.IsCompleteSyncServerData));

        Assert.Equal(Guid1, VirtualCCHelper.FactoryMaps.productList.Single().Guid.ToString());
        Assert.Contains(Guid1, Read(VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalFactoryMapsFileName));
        Assert.Equal(Guid1, VirtualCCHelper.ProductCategoryInfoData.ProductCategoryInfoList[0].productList.Single().MapName);
        foreach (var suffix in new[] { "", ".png", "L.png", "CCData", "WHData" })
        {
            Assert.Equal("file http://files.example/CX/Maps/xge/" + Guid1 + suffix, Read(VirtualCCHelper.MapsFolderPath + Guid1 + suffix));
        }
        Assert.False(view.targetSyncServer.gameObject.activeSelf);
    }
}
