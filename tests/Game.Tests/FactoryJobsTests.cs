using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Views;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using static Stage;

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
        VirtualCCHelper.isTest = false;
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

    /// <summary>
    /// Scene_FactoryMain as the player loads it, after Start; its context view, under which a test
    /// wakes the views it drives. The scenes the jobs open are then only recorded, as in Start.
    /// </summary>
    static GameObject FactoryScene()
    {
        Assert.True(Scenes.Load("Scene_FactoryMain"));
        World.Frames(1);
        Host.SceneBuilder = name => { };
        return UnityEngine.Object.FindObjectOfType<CCMainRoot>().gameObject;
    }

    /// <summary>The scene's context view.</summary>
    static GameObject Context()
    {
        return Wake<CCMainRoot>(null, r => r.targetSyncServer = new GameObject("SyncServer")).gameObject;
    }

    /// <summary>Stage.Wake, with the inspector references the test left empty set.</summary>
    static T Wake<T>(GameObject parent, Action<T> inspector = null) where T : MonoBehaviour =>
        Stage.Wake<T>(parent, b => { inspector?.Invoke(b); Inspector(b); });

    /// <summary>
    /// Sets the inspector references the test left empty: a GameObject field gets a child carrying
    /// the UI parts the views read (Image, Text, InputField, Button), a UI component field a child
    /// with that component.
    /// </summary>
    static void Inspector(MonoBehaviour behaviour)
    {
        foreach (var field in behaviour.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (field.GetValue(behaviour) != null || field.FieldType.Assembly != typeof(GameObject).Assembly || field.FieldType.IsAbstract) continue;
            var go = new GameObject(field.Name);
            go.transform.SetParent(behaviour.transform, false);
            if (field.FieldType == typeof(GameObject))
            {
                go.AddComponent<Image>();
                go.AddComponent<Text>();
                go.AddComponent<InputField>();
                go.AddComponent<Button>();
                field.SetValue(behaviour, go);
            }
            else if (typeof(Component).IsAssignableFrom(field.FieldType))
            {
                field.SetValue(behaviour, field.FieldType == typeof(Transform) ? go.transform : go.AddComponent(field.FieldType));
            }
        }
    }

    /// <summary>The prefab asset at path, made to carry T as the project's asset does.</summary>
    static T Prefab<T>(string path) where T : Component
    {
        var component = ((GameObject)Resources.Load(path, typeof(GameObject))).AddComponent<T>();
        if (component is MonoBehaviour behaviour) Inspector(behaviour);
        return component;
    }

    static CCInfoCenterView InfoCenter(GameObject context)
    {
        return Wake<CCInfoCenterView>(context, v =>
        {
            v.contents = Child<Text>(v, "Contents");
            Child<Button>(v, "Close");
        });
    }

    static string Info(CCInfoCenterView view) => view.gameObject.activeSelf ? view.contents.text : null;

    static string Read(string path) => File.Exists(path) ? File.ReadAllText(path) : null;

    // ---- 33. Sync factory maps ----

    internal static CCLocalDataView LocalDataView(GameObject context)
    {
        return Wake<CCLocalDataView>(context, v =>
        {
            v.targetSyncServer = new GameObject("SyncServer").transform;
            Child<Image>(v.targetSyncServer, "LoadingPanel/Loading/Center");
            Child<Text>(v.targetSyncServer, "LoadingPanel/PercentNum");
            v.produceLoadGameObject = Child<Text>(v, "ProduceLoad").gameObject;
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
        OnServer(7, Guid1, true);
        OnServer(8, Guid2, false);

        var view = LocalDataView(Context());
        Assert.True(World.Until(() => VirtualCCHelper.IsCompleteSyncServerData));

        Assert.Equal(Guid1, VirtualCCHelper.FactoryMaps.productList.Single().Guid.ToString());
        Assert.Contains(Guid1, Read(VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalFactoryMapsFileName));
        Assert.Equal(Guid1, VirtualCCHelper.ProductCategoryInfoData.ProductCategoryInfoList[0].productList.Single().MapName);
        foreach (var suffix in new[] { "", ".png", "L.png", "CCData", "WHData" })
        {
            Assert.Equal("file " + Guid1 + suffix, Read(VirtualCCHelper.MapsFolderPath + Guid1 + suffix));
        }
        Assert.False(view.targetSyncServer.gameObject.activeSelf);
    }

    /// <summary>
    /// A design the factory server keeps, as a save leaves it, with its files in the object store
    /// when it is a factory's (no zip: the files one by one).
    /// </summary>
    static void OnServer(int id, string guid, bool factory)
    {
        Site.Put(new cc_design_mobile { id = id, design_name = guid, factory_user = factory }, "cc", "cc.example", "wincc", "designs", id + ".json");
        foreach (var suffix in factory ? new[] { "", ".png", "L.png", "CCData", "WHData" } : new string[0])
            Site.Put("file " + guid + suffix, "oss", "CX", "Maps", "xge", guid + suffix);
    }

    [Theory]
    [InlineData(true, "服务端(cc) 请求同步厂家图库无响应")]
    [InlineData(false, null)]
    public void SyncWithNoReplyOrNoFactoryMapsHidesTheOverlayAndStaysToDo(bool down, string info)
    {
        Start();
        VirtualCCHelper.IsCompleteSyncServerData = false;
        OnServer(8, Guid2, false);
        if (down) Site.Fault(r => true, 500);
        var context = Context();
        var infoView = InfoCenter(context);
        var view = LocalDataView(context);
        Assert.True(World.Until(() => !view.targetSyncServer.gameObject.activeSelf));

        Assert.Equal(info, Info(infoView));
        Assert.False(VirtualCCHelper.IsCompleteSyncServerData);
        Assert.Empty(VirtualCCHelper.FactoryMaps.productList);
        Assert.False(File.Exists(VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalFactoryMapsFileName));
    }

    [Fact]
    public void FirstSyncMakesTheFactoryMapsCategory()
    {
        Start();
        VirtualCCHelper.IsCompleteSyncServerData = false;
        OnServer(7, Guid1, true);
        var scene = FactoryScene();
        VirtualCCHelper.ProductCategoryInfoData = new GALSARENProductCategoryInfoData { ProductCategoryInfoList = new List<GALSARENProductCategoryInfo>() };
        LocalDataView(scene);
        Assert.True(World.Until(() => VirtualCCHelper.IsCompleteSyncServerData));

        var category = VirtualCCHelper.ProductCategoryInfoData.ProductCategoryInfoList.Single();
        Assert.Equal("FactoryMaps", category.Name);
        Assert.Equal(Guid1, category.productList.Single().MapName);
        Assert.Contains(Guid1, Read(VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalProductCategoryFileName));
    }

    // ---- 34-36. List, open, draw and delete factory maps ----

    /// <summary>Saves the factory map list the scene starts from, and the server's design list.</summary>
    static void FactoryMapsSaved()
    {
        var maps = new FactoryMaps();
        maps.productList.Add(new MapData(Guid1) { Alias = "Door A" });
        maps.productList.Add(new MapData(Guid2));
        maps.SyncFactoryMaps();
        VirtualCCHelper.CurrentMapData = new List<cc_design_mobile>
        {
            new cc_design_mobile { id = 7, design_name = Guid1, factory_user = true },
            new cc_design_mobile { id = 8, design_name = Guid2, factory_user = true },
        };
        var item = Prefab<CCFactoryMapItemView>("Prefab/UI/FactoryMapItem");
        item.gameObject.AddComponent<Button>();
        item.SpriteObject.AddComponent<RawImage>();
    }

    static CCFactoryMapDBView FactoryMapDBView(GameObject context)
    {
        return Wake<CCFactoryMapDBView>(context, v =>
        {
            v.TargetGroup = Child<Transform>(v, "Maps").gameObject;
            v.generalBtn = Child<Button>(v, "General");
        });
    }

    static CCFactoryMapItemView[] Items(CCFactoryMapDBView view) =>
        view.TargetGroup.GetComponentsInChildren<CCFactoryMapItemView>();

    [Fact]
    public void FactoryMapListShowsEachMapAndADoubleClickOpensIt()
    {
        Start();
        FactoryMapsSaved();
        var view = FactoryMapDBView(Context());
        var items = Items(view);
        Assert.Equal(new[] { "Door A", Guid2 }, items.Select(i => i.nameText.GetComponent<Text>().text));

        World.Frames(1);
        var button = items[0].GetComponent<Button>();
        button.onClick.Invoke();
        button.onClick.Invoke();
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_Draw"));
        Assert.Equal(Guid1, VirtualCCHelper.JsonFileName);
    }

    [Fact]
    public void DrawingANewFactoryMapOpensTheDrawSceneWithNoFile()
    {
        Start();
        VirtualCCHelper.JsonFileName = Guid1;
        var view = FactoryMapDBView(Context());
        view.DoDraw();
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_Draw"));
        Assert.Null(VirtualCCHelper.JsonFileName);
    }

    /// <summary>A map the server no longer has can't be deleted there: the server's refusal is shown, and the map goes here all the same.</summary>
    [Theory]
    [InlineData(true, null)]
    [InlineData(false, "删除远端错误！")]
    public void DeletingAFactoryMapRemovesItHereAndOnTheServer(bool onServer, string info)
    {
        Start();
        FactoryMapsSaved();
        if (onServer) OnServer(7, Guid1, true);
        OnServer(8, Guid2, true);
        var context = Context();
        var infoView = InfoCenter(context);
        var view = FactoryMapDBView(context);
        World.Frames(1);
        Items(view)[0].GetComponent<Button>().onClick.Invoke();
        Assert.True(World.Until(() => VirtualCCHelper.FactoryMaps.productList[0].Selected));

        view.DoDelete();
        Assert.True(World.Until(() => Site.Asked("DELETE").Length == 1 && Info(infoView) == info && VirtualCCHelper.CurrentMapData.Count == (onServer ? 1 : 2)));
        Assert.Equal(new[] { 8 }, Site.Kept("cc", "cc.example", "wincc", "designs").All.Select(d => (int)d["id"]));
        Assert.DoesNotContain(Guid1, Read(VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalFactoryMapsFileName));
        Assert.Equal(new[] { Guid2 }, Items(view).Select(i => i.nameText.GetComponent<Text>().text));
    }

    // ---- 38. Local project and product library ----

    static string LocalDB => VirtualCCHelper.LocalDBFolderPath;
    static string ProjectsJson => Read(VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalProjectCategoryFileName);
    static readonly string[] DesignFiles = { "", "S.png", "L.png", "CCData", "WHData" };

    /// <summary>A saved design: its file and the four companions.</summary>
    static void Design(string folder, string name)
    {
        Directory.CreateDirectory(folder);
        foreach (var suffix in DesignFiles) File.WriteAllText(folder + name + suffix, name + suffix);
    }

    static bool DesignOnDisk(string folder, string name) => DesignFiles.All(suffix => File.Exists(folder + name + suffix));

    /// <summary>Projects the projects tab has loaded, the first one current, with their folders.</summary>
    static GALSARENProjectCategoryInfo[] Projects(params string[] names)
    {
        var projects = names.Select((name, i) => new GALSARENProjectCategoryInfo { Id = i + 1, Name = name, dateTime = "2024-03-0" + (i + 1) + " 09:30:00" }).ToArray();
        VirtualCCHelper.ProjectCategoryInfoData = new GALSARENProjectCategoryInfoData { ProjectCategoryInfoList = projects.ToList() };
        VirtualCCHelper.currentProjectCategory = projects[0];
        foreach (var project in projects) Directory.CreateDirectory(Folder(project));
        return projects;
    }

    static string Folder(GALSARENProjectCategoryInfo project) => LocalDB + project.getSubDirName() + "/";

    static GALSARENMapInfo AddDesign(GALSARENProjectCategoryInfo project, string name)
    {
        var map = new GALSARENMapInfo { MapID = project.productList.Count + 1, MapName = name, isProject = true };
        project.productList.Add(map);
        Design(Folder(project), name);
        return map;
    }

    /// <summary>The main screen with the dialogs it opens, as the scene wires them.</summary>
    static CCMainView MainView(GameObject context, Action<CCMainView> inspector = null)
    {
        return Wake<CCMainView>(context, v =>
        {
            v.gameObject.AddComponent<LevelSelect>();
            v.getnameViewGameObject = Wake<CCMainGetnameView>(context).gameObject;
            v.confirmViewGameObject = Wake<CCMainConfirmView>(context).gameObject;
            v.noticeViewGameObject = Wake<CCMainNoticeView>(context).gameObject;
            v.moveToViewGameObject = Wake<CCMainMoveToView>(context).gameObject;
            var scanner = new GameObject("QRScaner");
            scanner.SetActive(false);
            v.qrSaner = scanner.AddComponent<QRScaner>();
            Inspector(v.qrSaner);
            v.remoteDataMgr = Wake<RemoteDataMgr>(v.gameObject);
            inspector?.Invoke(v);
        });
    }

    static string Notice(CCMainView view) =>
        view.noticeViewGameObject.GetComponent<CCMainNoticeView>().contentTextGameObject.GetComponent<Text>().text;

    static void Answer(CCMainGetnameView dialog, string value)
    {
        dialog.nameInputFieldGameObject.GetComponent<InputField>().text = value;
        dialog.onOkButtonClicked();
    }

    static void ProjectRowPrefab()
    {
        var row = Prefab<CCProjectLeftMgrItemView>("Prefab/UI/ProjectLeftMgrItem");
        Child<Text>(row.itemButtonGameObject, "Text");
        Child<Text>(row.itemButtonGameObject, "InfoText");
    }

    static void Fill(CCMainProjectInfoView dialog, string name, string address, string telephone)
    {
        dialog.nameInputFieldGameObject.GetComponent<InputField>().text = name;
        dialog.addressInputFieldGameObject.GetComponent<InputField>().text = address;
        dialog.telephoneInputFieldGameObject.GetComponent<InputField>().text = telephone;
    }

    [Fact]
    public void NewProjectGetsAFolderThatFollowsItsRename()
    {
        Start();
        ProjectRowPrefab();
        var context = Context();
        var dialog = Wake<CCMainProjectInfoView>(context);
        var projects = Wake<CCProjectsMgrView>(context, v => v.projectInfoView = dialog);

        projects.onAddButtonClicked();
        Fill(dialog, "Villa", "Road 1", "555");
        dialog.onOkButtonClicked();
        var project = VirtualCCHelper.currentProjectCategory;
        Assert.Equal(1, project.Id);
        Assert.True(Directory.Exists(Folder(project)));
        Assert.Contains("\"Villa\"", ProjectsJson);

        var oldFolder = Folder(project);
        projects.TargetGroup.GetComponentInChildren<CCProjectLeftMgrItemView>().onEditButtonClicked();
        Fill(dialog, "Villa B", "Road 1", "555");
        dialog.onOkButtonClicked();
        Assert.False(Directory.Exists(oldFolder));
        Assert.True(Directory.Exists(Folder(project)));
        Assert.Contains("\"Villa B\"", ProjectsJson);
    }

    [Fact]
    public void CopyRenameAndDeleteKeepEachDesignWithItsFiles()
    {
        Start();
        var project = Projects("Villa")[0];
        var door = AddDesign(project, "Door");
        var view = MainView(Context());
        var folder = Folder(project);

        view.copyItem(door);
        var copy = project.productList[1];
        Assert.Equal("Door-1", copy.MapName);
        Assert.True(DesignOnDisk(folder, "Door-1"));

        view.reNameItem(copy);
        Answer(view.getnameViewGameObject.GetComponent<CCMainGetnameView>(), "Window");
        Assert.Equal(new[] { "Door", "Window" }, project.productList.Select(m => m.MapName));
        Assert.True(DesignOnDisk(folder, "Window"));
        Assert.DoesNotContain(DesignFiles, suffix => File.Exists(folder + "Door-1" + suffix));

        view.deleteItem(door);
        view.confirmViewGameObject.GetComponent<CCMainConfirmView>().onOkButtonClicked();
        Assert.Equal(new[] { "Window" }, project.productList.Select(m => m.MapName));
        Assert.DoesNotContain(DesignFiles, suffix => File.Exists(folder + "Door" + suffix));
        Assert.DoesNotContain("\"Door\"", ProjectsJson);
    }

    [Theory]
    [InlineData("Door-7", "Door-8")]
    [InlineData("Door-a", "Door-a-1")]
    public void CopyNamesTheDuplicateWithTheNextFreeNumber(string name, string copyName)
    {
        Start();
        var project = Projects("Villa")[0];
        var view = MainView(Context());
        view.copyItem(AddDesign(project, name));
        Assert.Equal(copyName, project.productList[1].MapName);
    }

    [Fact]
    public void MovingADesignTakesItsFilesToTheChosenProject()
    {
        Start();
        ProjectRowPrefab();
        var projects = Projects("Villa", "Shop");
        VirtualCCHelper.ProductCategoryInfoData = new GALSARENProductCategoryInfoData { ProductCategoryInfoList = new List<GALSARENProductCategoryInfo>() };
        AddDesign(projects[1], "Door");
        var door = AddDesign(projects[0], "Door");
        var view = MainView(Context());

        view.moveToItem(door);
        var dialog = view.moveToViewGameObject.GetComponent<CCMainMoveToView>();
        dialog.TargetGroup.GetComponentsInChildren<CCProjectLeftMgrItemView>()[1].onItemButtonClicked();
        dialog.onOkButtonClicked();

        Assert.Empty(projects[0].productList);
        Assert.Equal(new[] { "Door", "Door-1" }, projects[1].productList.Select(m => m.MapName));
        Assert.True(DesignOnDisk(Folder(projects[1]), "Door-1"));
        Assert.DoesNotContain(DesignFiles, suffix => File.Exists(Folder(projects[0]) + "Door" + suffix));
        Assert.Contains("\"Door-1\"", ProjectsJson);
    }

    [Fact]
    public void ImportCopiesTheChosenTemplatesIntoTheProject()
    {
        Start();
        var project = Projects("Villa")[0];
        var template = new GALSARENMapInfo { MapID = 3, MapName = Guid1 };
        VirtualCCHelper.ProductCategoryInfoData = new GALSARENProductCategoryInfoData
        {
            ProductCategoryInfoList = new List<GALSARENProductCategoryInfo> { new GALSARENProductCategoryInfo { Id = 1, Name = "FactoryMaps", productList = { template } } }
        };
        Design(VirtualCCHelper.MapsFolderPath, Guid1);
        Prefab<CCLeftMgrItemView>("Prefab/UI/ProductLeftMgrItem");
        Prefab<CCMapItemView>("Prefab/UI/MapItem");
        var context = Context();
        var view = MainView(context, v => v.importGameObject = Wake<CCMainImportView>(context).gameObject);
        var dialog = view.importGameObject.GetComponent<CCMainImportView>();

        view.onImportButtonClicked();
        dialog.rightTargetGroup.GetComponentInChildren<CCMapItemView>().onSelectedPanelClicked();
        dialog.onOkButtonClicked();

        var imported = project.productList.Single();
        Assert.StartsWith("Villa-", imported.MapName);
        Assert.True(imported.isProject);
        Assert.True(DesignOnDisk(Folder(project), imported.MapName));
        Assert.Contains(imported.MapName, ProjectsJson);
    }

    [Fact]
    public void LibraryAsksForWhatItNeedsFirst()
    {
        Start();
        VirtualCCHelper.ProjectCategoryInfoData = new GALSARENProjectCategoryInfoData { ProjectCategoryInfoList = new List<GALSARENProjectCategoryInfo>() };
        var context = Context();
        var dialog = Wake<CCMainProjectInfoView>(context);
        var view = MainView(context);

        view.onImportButtonClicked();
        Assert.Equal("请先新建项目", Notice(view));

        bool saved = false;
        dialog.onOkButton += (project, edit) => saved = true;
        dialog.showDialog("新建项目", new GALSARENProjectCategoryInfo(), false);
        Fill(dialog, "Villa", "Road 1", "");
        dialog.onOkButtonClicked();
        Assert.False(saved);
        Assert.True(dialog.messageTextGameObject.activeSelf);

        Projects("Villa");
        view.onDeleteButtonClicked();
        Assert.Equal("没有选择操作窗型", Notice(view));
    }

    [Fact]
    public void ProductsTabWorksOnTheMapsInTheMapsFolder()
    {
        Start();
        string maps = VirtualCCHelper.MapsFolderPath;
        var template = new GALSARENMapInfo { MapID = 100, MapName = Guid1 };
        var doors = new GALSARENProductCategoryInfo { Id = 2, Name = "Doors" };
        VirtualCCHelper.ProductCategoryInfoData = new GALSARENProductCategoryInfoData
        {
            ProductCategoryInfoList = new List<GALSARENProductCategoryInfo> { new GALSARENProductCategoryInfo { Id = 1, Name = "FactoryMaps", productList = { template } }, doors }
        };
        VirtualCCHelper.currentProductCategory = VirtualCCHelper.ProductCategoryInfoData.ProductCategoryInfoList[0];
        VirtualCCHelper.type = 2;
        Design(maps, Guid1);
        File.WriteAllBytes(maps + Guid1 + "S.png", new Texture2D(1, 1).EncodeToPNG());
        Prefab<CCLeftMgrItemView>("Prefab/UI/ProductLeftMgrItem");
        Prefab<CCProductItemView>("Prefab/UI/ProductItem");
        var view = MainView(FactoryScene());

        // The copy redraws the scene's products tab, whose tiles show each map's thumbnail.
        view.copyItem(template);
        var copy = VirtualCCHelper.currentProductCategory.productList[1];
        Assert.True(DesignOnDisk(maps, copy.MapName));
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<CCProductItemView>().Count(tile => tile.SpriteObject.GetComponent<Image>().sprite != null));
        view.reNameItem(copy);
        Answer(view.getnameViewGameObject.GetComponent<CCMainGetnameView>(), "Door");
        Assert.True(DesignOnDisk(maps, "Door"));
        Assert.DoesNotContain(DesignFiles, suffix => File.Exists(maps + copy.MapName + suffix));

        view.moveToItem(VirtualCCHelper.currentProductCategory.productList[1]);
        var dialog = view.moveToViewGameObject.GetComponent<CCMainMoveToView>();
        dialog.TargetGroup.GetComponentInChildren<CCLeftMgrItemView>().onItemButtonClicked();
        dialog.onOkButtonClicked();
        Assert.Equal("Door-1", doors.productList.Single().MapName);
        Assert.True(DesignOnDisk(maps, "Door-1"));

        view.deleteItem(template);
        view.confirmViewGameObject.GetComponent<CCMainConfirmView>().onOkButtonClicked();
        Assert.DoesNotContain(DesignFiles, suffix => File.Exists(maps + Guid1 + suffix));
    }

    [Fact]
    public void NewDesignAndKjlImportOpenNoEarlierMap()
    {
        Start();
        Projects("Villa");
        Site.Put("{}", "oss", "kjl", "window.json");
        var view = MainView(FactoryScene());

        // The name the last save left.
        VirtualCCHelper.JsonFileName = Guid1;
        view.onAddButtonClicked();
        Assert.Null(VirtualCCHelper.JsonFileName);

        VirtualCCHelper.JsonFileName = Guid1;
        VirtualCCHelper.KJLData = false;
        World.Frames(1);
        view.remoteDataMgr.inputField.text = "http://files.example/kjl/window.json";
        view.remoteDataMgr.loadBtn.onClick.Invoke();
        Assert.True(World.Until(() => VirtualCCHelper.KJLData));
        Assert.Null(VirtualCCHelper.JsonFileName);
    }

    // ---- 39. Import a template by QR code ----

    /// <summary>
    /// The QR scanner after it has read a code. The player has no camera, so what the camera part
    /// does is done here: Awake's camera texture, and the decoded text that DecodingQRCode hands
    /// to DoOpenResultDlg. The template's picture starts hidden.
    /// </summary>
    static void CodeRead(QRScaner scanner, string text)
    {
        var flags = BindingFlags.Instance | BindingFlags.NonPublic;
        scanner.infoRawIamge.gameObject.SetActive(false);
        typeof(QRScaner).GetField("m_webCameraTexture", flags).SetValue(scanner, new WebCamTexture("", 960, 540));
        typeof(QRScaner).GetField("scanResult", flags).SetValue(scanner, text);
        typeof(QRScaner).GetMethod("DoOpenResultDlg", flags).Invoke(scanner, null);
    }

    static void FactoryTemplate()
    {
        VirtualCCHelper.ProductCategoryInfoData = new GALSARENProductCategoryInfoData
        {
            ProductCategoryInfoList = new List<GALSARENProductCategoryInfo>
            {
                new GALSARENProductCategoryInfo { Id = 1, Name = "FactoryMaps", productList = { new GALSARENMapInfo { MapID = 3, MapName = Guid1 } } }
            }
        };
        VirtualCCHelper.CurrentMapData = new List<cc_design_mobile> { new cc_design_mobile { id = 7, design_name = Guid1, factory_user = true } };
        Design(VirtualCCHelper.MapsFolderPath, Guid1);
    }

    [Fact]
    public void ScannedTemplateIsLookedUpThenCopiedIntoTheProjectAndOpened()
    {
        Start();
        var project = Projects("Villa")[0];
        FactoryTemplate();
        Profile(Guid1);
        var view = MainView(Context());

        CodeRead(view.qrSaner, "GZN0000-0143=TP001");
        Assert.True(World.Until(() => view.qrSaner.infoRawIamge.gameObject.activeSelf));
        Assert.True(view.qrSaner.addBt.interactable);
        typeof(QRScaner).GetMethod("DoAdd", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view.qrSaner, null);

        var imported = project.productList.Single();
        Assert.True(DesignOnDisk(Folder(project), imported.MapName));
        Assert.Contains(imported.MapName, ProjectsJson);
        Assert.EndsWith("/" + imported.MapName, VirtualCCHelper.JsonFileName);
        // The scene's LoadMain object shows the load's progress before the scene comes.
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_Draw"));
    }

    /// <summary>The QR profile the platform keeps for the code TP001, naming the map.</summary>
    static void Profile(string map) =>
        Site.Put(new { id = 1, code = "TP001", url = "http://op-api.example/cc-profiles?code=TP001", map_guid = map }, "platform", "cc-profiles", "1.json");

    [Theory]
    [InlineData(null, false, "TP001\nPHP服务端查无此画图信息，请重新扫描")]
    [InlineData(Guid2, false, "TP001\n当前厂家无此窗型，请重新扫描")]
    [InlineData(null, true, "\nPHP服务端接口无反应")]
    public void ScannedCodeWithNoFactoryTemplateShowsWhy(string map, bool down, string info)
    {
        Start();
        Projects("Villa");
        FactoryTemplate();
        if (map != null) Profile(map);
        if (down) Site.Fault(r => true, 500);
        var view = MainView(Context());

        CodeRead(view.qrSaner, "TP001");
        Assert.True(World.Until(() => view.qrSaner.info.text == info));
        Assert.False(view.qrSaner.infoRawIamge.gameObject.activeSelf);
    }

    [Fact]
    public void ScannedTemplateOpensWithItsDrawing()
    {
        Start();
        Projects("Villa");
        FactoryTemplate();
        // The template's command log as the draw scene saves it: one 1500 x 1200 frame of the default profiles.
        File.WriteAllText(VirtualCCHelper.MapsFolderPath + Guid1, "100---{\"id\":0,\"_paramterObj\":" + JsonUtility.ToJson(
            new FrameParameter(Vector2.zero, 1500f, 1200f, FrameJoinType.Null, FrameJoinPos.Null, FrameType.Normal, DoorWindowType.Null, 666666)) + ",\"cmdID\":100}");
        Profile(Guid1);
        var view = MainView(FactoryScene());
        CodeRead(view.qrSaner, "TP001");
        Assert.True(World.Until(() => view.qrSaner.infoRawIamge.gameObject.activeSelf));
        typeof(QRScaner).GetMethod("DoAdd", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view.qrSaner, null);

        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_Draw"));
        Stage.DrawScene();
        World.Frames(5);
        Assert.Equal(1, VirtualCCHelper.undoList.Count);
        Assert.Equal(1.5f, ((Frame)VirtualCCHelper.ReleationMap[0]).P2M.x, 4);
    }

    // ---- 41. Order form ----

    static void OrdersSaved(params GALSARENOrderInfo[] orders)
    {
        var db = new GALSARENOrderDB();
        db.LocalOrderList.AddRange(orders);
        File.WriteAllText(VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalOrderInfoFileName, JsonUtility.ToJson(db));
    }

    static GALSARENOrderInfo Order(string name, CCOrderStatus status) => new GALSARENOrderInfo
    {
        OrderName = name,
        OrderStatus = status,
        guid = "g-" + name,
        customerOrderData = new CustomerOrderData { customer_name = "Li", customer_phone = "555", customer_addr = "Road 1" },
    };

    [Theory]
    [InlineData(CCOrderStatus.SendFail, true, "")]
    [InlineData(CCOrderStatus.SendSuccess, false, "没有选择操作窗型")]
    public void SendOrderOpensTheFormWhileADesignIsNotSent(CCOrderStatus status, bool opens, string notice)
    {
        Start();
        var project = Projects("Villa")[0];
        AddDesign(project, "Door");
        File.WriteAllText(Folder(project) + "DoorCCData", "{\"FrameList\":[]}");
        OrdersSaved(Order("Door", status));
        var context = Context();
        LocalDataView(context);
        var view = MainView(context, v =>
        {
            v.orderUIGameObject = Wake<CCOrderDetailView>(context).gameObject;
            v.orderUIGameObject.SetActive(false);
        });

        view.onSendOrderButtonClicked();
        Assert.Equal(opens, view.orderUIGameObject.activeSelf);
        Assert.Equal(notice, Notice(view));
    }

    [Fact]
    public void OrderFormSendsEachMapWithItsChoicesAndTheListsShowIt()
    {
        Start();
        var project = Projects("Villa")[0];
        project.Address = "Road 1";
        project.Telephone = "555";
        Sizes(project, "Door", 5, 2000, 1500);
        // Drawn with product 5, a C60 under the categories Windows and Casement.
        File.WriteAllText(Folder(project) + "DoorCCData", "{\"FrameList\":[{\"typeName\":\"Normal\",\"jsonData\":\"{\\\"ProductID\\\":5}\"}]}");
        AddDesign(project, "Window");
        OrdersSaved(Order("Window", CCOrderStatus.SendSuccess));
        File.WriteAllText(VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalProduceFileName,
            "{\"ProductInfoList\":[{\"Id\":-1,\"ParentId\":0,\"Name\":\"Windows\"},{\"Id\":-2,\"ParentId\":-1,\"Name\":\"Casement\"},{\"Id\":5,\"ParentId\":-2,\"Name\":\"C60\"}]}");
        Prefab<CCOrderListItemView>("Prefab/UI/OrderListItem");
        Prefab<CCMainOrderListItem>("Prefab/UI/MainOrderItem");
        var scene = FactoryScene();
        LocalDataView(scene);
        var form = Wake<CCOrderDetailView>(scene);
        form.gameObject.SetActive(false);
        var view = MainView(scene, v => v.orderUIGameObject = form.gameObject);

        view.onSendOrderButtonClicked();
        var row = form.TargetGroup.GetComponentsInChildren<CCOrderDetailItemView>().Single();
        Assert.Equal("Item-Door", row.name);
        row.onAddButtonClicked();
        row.otherInfoInputFieldGameObject.GetComponent<InputField>().text = "white";
        form.onOkButtonClicked();
        Assert.True(World.Until(() => VirtualCCHelper.OrderDB.LocalOrderList.Last().OrderStatus == CCOrderStatus.SendSuccess));
        var sent = Site.Kept("cc", "cc.example", "wincc", "orders").All.Single().ToObject<CustomerOrderMapper>();
        Assert.Equal("Villa", sent.OrderGroupData.customer_name);
        var design = sent.CcOrderDataList.Single();
        Assert.Equal(("C60", 2, "white", 2000.0), (design.productName, design.count, design.note, design.width));

        var orders = Wake<CCOrderListView>(scene);
        Assert.Equal(new[] { "发送成功", "发送成功" }, orders.TargetGroup.GetComponentsInChildren<CCOrderListItemView>().Select(i => i.StatusTextGameObject.GetComponent<Text>().text));
        var mainOrder = Wake<CCMainOrderListView>(scene).TargetGroup.GetComponentInChildren<CCMainOrderListItem>();
        Assert.Equal("Villa", mainOrder.NameText.text);
        Assert.Equal("555", mainOrder.TelephoneText.text);
        Assert.Contains("\"Villa\"", Read(VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalMainOrderInfoFileName));
        // The main order keeps the child order the factory server gave the design.
        Assert.Contains("{\"key\":\"" + design.guid + "\",\"value\":\"1-1\"}", Read(VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalMainOrderInfoFileName));
    }

    // ---- 42. Quote the price ----

    const string Products = "{\"ProductInfoList\":[{\"Id\":5,\"Name\":\"Casement\",\"OrderFormats\":[{\"label\":\"总高\"},{\"label\":\"总宽\"}],"
        + "\"ScriptMoneyEndusers\":[{\"price\":\"200\",\"quantity\":\"2\",\"discount\":\"8\"},{\"price\":\"100\",\"quantity\":\"1\",\"discount\":\"\"},{\"price\":\"100+\",\"quantity\":\"1\",\"discount\":\"\"}]}]}";

    static void Sizes(GALSARENProjectCategoryInfo project, string design, int product, float width, float height)
    {
        AddDesign(project, design);
        File.WriteAllText(Folder(project) + design + "WHData",
            Newtonsoft.Json.JsonConvert.SerializeObject(new DrawPictureParameter { produceID = product, totalWidthMM = width, totalHeightMM = height }));
    }

    [Fact]
    public void ProjectListTotalsTheAreaAndPriceOfItsPricedDesigns()
    {
        Start();
        var project = Projects("Villa")[0];
        Sizes(project, "Door", 5, 2000, 1500);
        Sizes(project, "Sketch", 0, 1000, 1000);
        Sizes(project, "Unknown", 9, 1000, 1000);
        Site.Put(Products, "cc", "cc.example", "wincc", "products.json");
        Prefab<CCProjectItemView>("Prefab/UI/ProjectItem");
        var context = Context();
        var list = Wake<CCProjectDBView>(context);
        LocalDataView(context);

        Assert.True(World.Until(() => list.TotalInfo.text != ""));
        Assert.Equal("总面积：3平米    总价：420元", list.TotalInfo.text);
        Assert.Equal(3, list.TargetGroup.transform.childCount);
        Assert.Contains("Casement", Read(VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalProduceFileName));
    }

    [Fact]
    public void CachedProductListPricesTheProjectWithNoServer()
    {
        Start();
        var project = Projects("Villa")[0];
        Sizes(project, "Door", 5, 2000, 1500);
        File.WriteAllText(VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalProduceFileName, Products);
        Site.Fault(r => true, 500);
        ProjectRowPrefab();
        Prefab<CCProjectItemView>("Prefab/UI/ProjectItem");
        var context = Context();
        var list = Wake<CCProjectDBView>(context);
        var projects = Wake<CCProjectsMgrView>(context);
        LocalDataView(context);

        World.Frames(1);
        projects.filterInputField.text = "Do";
        Assert.True(World.Until(() => list.TotalInfo.text != ""));
        Assert.Equal("总面积：3平米    总价：420元", list.TotalInfo.text);
    }

    [Fact]
    public void QuoteSumsEachDesignsPriceAndShowsTheDiscount()
    {
        Start();
        var project = Projects("Villa")[0];
        var product = JsonUtility.FromJson<ProductInfoData>(Products).ProductInfoList[0];
        Prefab<OrderPriceDetailItem>("Prefab/UI/OrderPriceDetailItem");
        var view = Wake<CCOrderPriceView>(Context(), v =>
        {
            v.selectedMapInfos = new List<GALSARENMapInfo> { AddDesign(project, "Door"), AddDesign(project, "Window") };
            v.customerDesignList = new List<CustomerDesignData> { new CustomerDesignData(), new CustomerDesignData() };
            v.productInfoKSList = new List<ProductInfoKS> { product, product };
        });

        view.FillUserInfo();
        Assert.Equal("总价：<color=#FA7D54FF>840.00</color>元", view.TotalPriceGameObject.GetComponent<Text>().text);
        Assert.Equal(2, view.TargetGroup.GetComponentsInChildren<OrderPriceDetailItem>().Length);

        view.TotalPriceInputFieldGameObject.GetComponent<InputField>().text = "-40";
        Assert.Equal("总价：<color=#FA7D54FF>800.00</color>元", view.TotalPriceGameObject.GetComponent<Text>().text);
        Assert.Equal("总额：840.00元 优惠：-40.00元", view.PriceInfoGameObject.GetComponent<Text>().text);
    }

    // ---- 43. Resend a saved order ----

    /// <summary>The factory server keeps the order file it is sent; a file that is no order is refused.</summary>
    [Theory]
    [InlineData("{\"OrderGroupData\":{\"guid\":\"g\"},\"CcOrderDataList\":[{\"guid\":\"g-Door\"}]}", CCOrderStatus.SendSuccess)]
    [InlineData("Door", CCOrderStatus.SendFail)]
    public void ResendingAnOrderPostsItsFileAndKeepsTheOutcome(string file, CCOrderStatus status)
    {
        Start();
        Projects("Villa");
        OrdersSaved(Order("Door", CCOrderStatus.UnSend));
        File.WriteAllText(VirtualCCHelper.OrderFolderPath + "Door", file);
        Prefab<CCOrderListItemView>("Prefab/UI/OrderListItem");
        var context = Context();
        LocalDataView(context);
        var view = Wake<CCOrderListView>(context);
        view.TargetGroup.GetComponentInChildren<CCOrderListItemView>().onResendButtonClicked();

        Assert.True(World.Until(() => VirtualCCHelper.OrderDB.LocalOrderList[0].OrderStatus == status));
        var kept = Site.Kept("cc", "cc.example", "wincc", "orders").All.SingleOrDefault();
        Assert.Equal(status == CCOrderStatus.SendSuccess ? "g-Door" : null, (string)kept?["CcOrderDataList"][0]["guid"]);
        Assert.Contains("\"OrderStatus\":" + (int)status, Read(VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalOrderInfoFileName));
    }

    // ---- 44. Main orders, status, contract and signature ----

    /// <summary>
    /// The main order the order form sent (group guid M1): its one design's order on the factory
    /// server, with the child order's status and contract pages as the factory's file gives them.
    /// </summary>
    static void MainOrderOnServer(string status, params string[] pages)
    {
        Site.Put(new
        {
            id = 1,
            OrderGroupData = new { guid = "M1" },
            CcOrderDataList = pages.Select((page, i) => new { guid = "g-Door", custorderGuid = "C" + (i + 1), status, thumb_url = "http://files.example/" + page }),
        }, "cc", "cc.example", "wincc", "orders", "1.json");
        foreach (var page in pages) Site.Put(new Texture2D(2, 2).EncodeToPNG(), "oss", page);
    }

    static CCMainOrderListItem MainOrderRow(GameObject context)
    {
        File.WriteAllText(VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalMainOrderInfoFileName,
            "{\"LocalMainOrderList\":[{\"guid\":\"m\",\"customer_name\":\"Li\",\"customer_phone\":\"555\",\"customer_addr\":\"Road 1\","
            + "\"create_time\":\"2024-03-01   09:30:00\",\"orderID\":\"M1\",\"CustomerDesignGuidList\":[{\"key\":\"g-Door\",\"value\":\"C1\"}]}]}");
        Prefab<CCMainOrderListItem>("Prefab/UI/MainOrderItem");
        LocalDataView(context);
        var list = Wake<CCMainOrderListView>(context);
        return list.TargetGroup.GetComponentInChildren<CCMainOrderListItem>();
    }

    [Fact]
    public void MainOrderShowsItsContractPagesAndKeepsTheSignature()
    {
        Start();
        MainOrderOnServer("已接收", "M1-1.png", "M1-2.png");
        Prefab<ConfirmationsMgr>("Prefab/UI/Confirmations");
        var context = Context();
        MainView(context);
        var signature = Wake<WriteGUIMgr>(context, w => w.TargetGroup = Child<DrawLine>(w, "Lines").gameObject);
        var row = MainOrderRow(context);
        Assert.Equal("Li", row.NameText.text);
        Assert.True(World.Until(() => row.ConfirmText.text == "获取"));

        row.ConfirmBtn.onClick.Invoke();
        Assert.True(World.Until(() => VirtualCCHelper.ConfirmGUI != null));
        var contract = VirtualCCHelper.ConfirmGUI.GetComponent<ConfirmationsMgr>();
        Assert.Equal("1/2", contract.stepInfoText.text);
        contract.OnNextConfirm();
        Assert.Equal("2/2", contract.stepInfoText.text);

        contract.DoSignature();
        Assert.False(VirtualCCHelper.MainGUI.activeSelf);
        signature.DoSave();
        Assert.True(World.Until(() => contract.gameObject.activeSelf));
        Assert.True(VirtualCCHelper.MainGUI.activeSelf);
        Assert.True(File.Exists(LocalDB + "ImageCache/F31E1EEF20F64733A18C538073E78396"));
        Assert.True(contract.NameGameObject.activeSelf);
    }

    /// <summary>The factory's file gives the child order's status; an order the server does not have is not handled there yet.</summary>
    [Theory]
    [InlineData(true, "子单号:C1\n状态:生产中", "")]
    [InlineData(false, null, "远端未处理")]
    public void MainOrderStatusListsItsSubOrders(bool onServer, string status, string other)
    {
        Start();
        var project = Projects("Villa")[0];
        AddDesign(project, "Door");
        OrdersSaved(Order("Door", CCOrderStatus.SendSuccess));
        if (onServer) MainOrderOnServer("生产中", "M1-1.png");
        Prefab<CCChildOrderMgr>("Prefab/UI/ChildOrderGUI");
        Prefab<CCChildOrderItem>("Prefab/UI/ChildOrderItem");
        var row = MainOrderRow(Context());

        row.StatusBtn.onClick.Invoke();
        Assert.True(World.Until(() => Site.Asked("GET", "http://cc.example:8089/wincc/api/OrderFromForKS/GetOrderStatus").Length == 1 && row.OtherText.text == other
            && (status == null || UnityEngine.Object.FindObjectOfType<CCChildOrderItem>() != null)));
        var subOrder = UnityEngine.Object.FindObjectOfType<CCChildOrderItem>();
        Assert.Equal(status, subOrder?.statusText.text);
        Assert.Equal(status != null, World.Until(() => subOrder?.targetImage.texture != null, 10));
    }

    [Fact]
    public void ContractPageAndSignatureKeptInAnEarlierRunAreFound()
    {
        Start();
        MainOrderOnServer("已接收", "M1-1.png");
        // What an earlier run cached: the contract page, by its address, and the signature, by the main order.
        Directory.CreateDirectory(LocalDB + "ImageCache");
        File.WriteAllBytes(LocalDB + "ImageCache/A493FA84FF3FD39F85F1E7F0568C850E", new Texture2D(1, 1).EncodeToPNG());
        File.WriteAllBytes(LocalDB + "ImageCache/F31E1EEF20F64733A18C538073E78396", new Texture2D(1, 1).EncodeToPNG());
        var context = Context();
        MainView(context);
        var row = MainOrderRow(context);
        Assert.True(World.Until(() => row.ConfirmText.text == "加载"));

        row.ConfirmBtn.onClick.Invoke();
        Assert.True(World.Until(() => VirtualCCHelper.ConfirmGUI != null));
        Assert.True(VirtualCCHelper.ConfirmGUI.GetComponent<ConfirmationsMgr>().NameGameObject.activeSelf);
        Assert.Empty(Site.Asked("GET", "http://files.example/M1-1.png"));
    }

    // ---- 45. Settings ----

    static CCSettingView SettingView(GameObject context)
    {
        LocalDataView(context);
        var item = Prefab<Button>("Prefab/UI/ShanShuItem");
        item.gameObject.AddComponent<Image>();
        item.gameObject.AddComponent<Text>();
        var view = Wake<CCSettingView>(context, v =>
        {
            v.confirmViewGameObject = Wake<CCMainConfirmView>(context).gameObject;
            v.noticeViewGameObject = Wake<CCMainNoticeView>(context).gameObject;
        });
        // The view hides View.Awake, so it joins the context at its Start.
        World.Frames(1);
        return view;
    }

    static IEnumerable<string> Rows(GameObject group) =>
        Enumerable.Range(0, group.transform.childCount).Select(i => group.transform.GetChild(i).GetComponent<Text>().text);

    static void Confirm(CCSettingView view) => view.confirmViewGameObject.GetComponent<CCMainConfirmView>().onOkButtonClicked();

    [Fact]
    public void SavedOpeningWaysListTheirLeafCounts()
    {
        Start();
        File.WriteAllText(VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalSettingFileName,
            "{\"boShanList\":[{\"shanShu\":\"2\",\"Name\":\"a\"},{\"shanShu\":\"3\",\"Name\":\"b\"},{\"shanShu\":\"2\",\"Name\":\"c\"}],\"shaShanList\":[{\"shanShu\":\"4\",\"Name\":\"d\"}]}");
        var view = SettingView(Context());

        view.onBoShanButtonClicked();
        World.Frames(1);
        Assert.Equal(new[] { "2扇", "3扇" }, Rows(view.TargetGroup1));
        view.onShaShanButtonClicked();
        World.Frames(1);
        Assert.Equal(new[] { "4扇" }, Rows(view.TargetGroup1));
    }

    [Fact]
    public void FreshInstallOffersTheLeafCountsToChooseOpeningWaysFor()
    {
        Start();
        var view = SettingView(FactoryScene());

        view.onBoShanButtonClicked();
        World.Frames(1);
        Assert.Equal(new[] { "2扇", "3扇", "4扇" }, Rows(view.TargetGroup1));
        view.onShaShanButtonClicked();
        World.Frames(1);
        Assert.Equal(new[] { "2扇" }, Rows(view.TargetGroup1));
    }

    [Fact]
    public void ClearingProjectsAndOrdersDeletesTheirFilesAndLists()
    {
        Start();
        var project = Projects("Villa")[0];
        AddDesign(project, "Door");
        OrdersSaved(Order("Door", CCOrderStatus.SendSuccess));
        File.WriteAllText(VirtualCCHelper.OrderFolderPath + "Door", "order");
        Directory.CreateDirectory(LocalDB + "ImageCache");
        var view = SettingView(Context());

        view.onClearPrjectButtonClicked();
        Confirm(view);
        Assert.False(Directory.Exists(Folder(project)));
        Assert.Null(VirtualCCHelper.currentProjectCategory);
        Assert.Contains("\"ProjectCategoryInfoList\":[]", ProjectsJson);
        Assert.Equal("清除数据成功", view.noticeViewGameObject.GetComponent<CCMainNoticeView>().contentTextGameObject.GetComponent<Text>().text);

        view.onClearOrderButtonClicked();
        Confirm(view);
        Assert.False(File.Exists(VirtualCCHelper.OrderFolderPath + "Door"));
        Assert.False(Directory.Exists(LocalDB + "ImageCache"));
        Assert.Contains("\"LocalOrderList\":[]", Read(VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalOrderInfoFileName));
    }

    [Fact]
    public void ClearingAllDataGoesBackToLogin()
    {
        Start();
        AddDesign(Projects("Villa")[0], "Door");
        VirtualCCHelper.ProductCategoryInfoData = new GALSARENProductCategoryInfoData { ProductCategoryInfoList = new List<GALSARENProductCategoryInfo>() };
        var view = SettingView(Context());

        view.onClearAllButtonClicked();
        Confirm(view);
        World.Frames(1);
        Assert.Equal("Scene_Login", SceneManager.GetActiveScene().name);
        Assert.Empty(Directory.GetFileSystemEntries(LocalDB));
        Assert.False(VirtualCCHelper.IsCompleteSyncServerData);
    }

    [Fact]
    public void ParameterSwitchIsKeptForTheNextStart()
    {
        Start();
        VirtualCCHelper.ParaConfig.LoadGenTex = false;
        var para = Wake<ParaGenTex>(null);
        World.Frames(1);
        para.toggleOn.isOn = true;

        Host.Reset();
        new GameObject("InitParaConfig").AddComponent<InitParaConfig>();
        VirtualCCHelper.ParaConfig.LoadGenTex = false;
        World.Frames(1);
        Assert.True(VirtualCCHelper.ParaConfig.LoadGenTex);
    }
}
