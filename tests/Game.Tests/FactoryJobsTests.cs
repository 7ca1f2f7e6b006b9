/*
 * Plays whole jobs of the FactoryMain scene through the stage's scripted input lines (click, type,
 * show, camera, mouse, wait). It checks what the screen shows, the files under the local database
 * folder, and what the fake site kept or was asked. Each test starts with LoggedIn and seeds
 * server records and local files with OnServer, Profile, Project, Kept, Drawn and OrdersKept, all
 * before Open loads the scene. Asynchronous work such as the sync, downloads and order sends is
 * awaited with World.Until rather than a fixed number of frames.
 */
using System.IO;
using System.Linq;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Views;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;
using static Stage;

/// <summary>
/// Jobs of the FactoryMain scene, played as its user plays them on the scene the
/// player loads, behind the factory login.
/// </summary>
public class FactoryJobsTests
{
    const string Guid1 = "6f1c9a52-8d3e-4b7a-9c11-2e5d4f6a7b80";
    const string Guid2 = "0b2d4e6f-1a3c-4e5f-8a9b-c0d1e2f3a4b5";

    // Paths of the scene's objects, as `show` prints them.
    const string Main = "CCMainRoot/CCMainView/";
    /// <summary>
    /// Group paths end in a slash so child names can be appended to them. Play trims a trailing
    /// slash from each input line, so "show " + Projects names the view itself.
    /// </summary>
    const string Projects = Main + "projectGameObject/CCProjectsMgrView/";
    const string Designs = Main + "projectGameObject/CCProjectDBView/TargetGroup/";
    const string Products = Main + "mapGameObject/CCMapsMgrView/";
    const string FactoryMaps = "CCMainRoot/CCFactoryMapDBView/";
    const string Form = Main + "orderUIGameObject/";
    /// <summary>
    /// A full click target, not a group: the OK of the main screen's confirm dialog, used after
    /// every delete here.
    /// </summary>
    const string Confirm = Main + "confirmViewGameObject/onOkButtonClicked";

    /// <summary>
    /// A fresh start after a factory login: the statics a login leaves (the factory's CC server
    /// cc.example/wincc, its domain and register, the platform token), none of an earlier run;
    /// on a restart, over the earlier run's data folder.
    /// </summary>
    internal static void LoggedIn(bool restart = false)
    {
        // With restart the earlier run's data folder stays, which
        // CopiesAreStillListedAfterARestart relies on to find its copies again.
        World.Reset(restart);
        // Cleared like the statics below, so no path from an earlier test carries over. The
        // Android test reads the path only after Open, once it has been set again.
        VirtualCCHelper.LocalDBFolderPath = null;
        VirtualCCHelper.ServerURL = "cc.example";
        VirtualCCHelper.ServerPath = "wincc";
        VirtualCCHelper.IsFactoryUser = true;
        VirtualCCHelper.DomainID = "2";
        VirtualCCHelper.RegisterID = "3";
        VirtualCCHelper.PHPAccessToken = "token";
        VirtualCCHelper.CurrentAgencyId = 0;
        VirtualCCHelper.isTest = false;
        // Each cached database, catalogue and current selection is cleared, so later steps see
        // only what this test seeds.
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
        VirtualCCHelper.KJLData = false;
        // An empty filter, so no text typed in an earlier test narrows the lists.
        VirtualCCHelper.filterStr = string.Empty;
        VirtualCCHelper.type = 1;
    }

    /// <summary>Starts Scene_FactoryMain through the player; its main screen has opened its tab.</summary>
    static void Open()
    {
        Assert.True(Scenes.Load("Scene_FactoryMain"));
        // Ten frames let the scene's start-up run before any input is sent. The sync is still
        // awaited separately, through its completion flag.
        World.Frames(10);
    }

    /// <summary>Plays the user's input lines through the player; what it printed (`show`).</summary>
    static string Play(params string[] lines) => Stage.Play(lines.Select(line => line.TrimEnd('/')).ToArray());

    /// <summary>
    /// Returns the first active object of the type, or null when there is none. That is why callers
    /// use ?. or wait until the object appears.
    /// </summary>
    static T Scene<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>The info popup's text while it shows.</summary>
    static string Info() => Scene<CCInfoCenterView>()?.contents.text;

    /// <summary>
    /// Returns null for a file that is not there instead of throwing, so callers can poll or
    /// compare without a try.
    /// </summary>
    static string Read(string path) => File.Exists(path) ? File.ReadAllText(path) : null;

    /// <summary>The names of the objects `show` listed right under the group.</summary>
    static string[] Rows(string shown, string group) => shown.Split('\n').Select(line => line.Split(' ')[0])
        .Where(path => path.StartsWith(group) && path.Length > group.Length && !path.Substring(group.Length).Contains('/')).Select(path => path.Substring(group.Length)).ToArray();

    /// <summary>
    /// Built from World.Data rather than VirtualCCHelper.LocalDBFolderPath, which LoggedIn clears.
    /// Helpers can therefore seed files before the scene has set that path.
    /// </summary>
    static string LocalDB => World.Data + "/LocalDB/";
    static string Config(string file) => LocalDB + "Config/" + file;
    static string Maps => LocalDB + "MapsFolder/";

    // ---- Sync factory maps ----

    /// <summary>
    /// A design the factory server keeps, as a save leaves it: its record, and when it is a
    /// factory's, its files zipped in the object store (the main file holding main, when given).
    /// </summary>
    static void OnServer(int id, string guid, bool factory, string main = null)
    {
        // The record is stored under its id in the designs store, so deleting record 7 removes
        // exactly this design.
        Site.Put(new cc_design_mobile { id = id, design_name = guid, factory_user = factory }, "cc", "cc.example", "wincc", "designs", id + ".json");
        // Only factory designs get a zip; a plain record is what the sync must skip.
        if (!factory) return;
        var zip = new MemoryStream();
        // Each of the five entries is named guid + suffix. Picture suffixes hold a 1 x 1 PNG, the
        // main entry holds main when given, and every other entry holds "file " + guid + suffix,
        // so Guid1's CCData reads "file " + Guid1 + "CCData". The archive is disposed before
        // ToArray so the zip is complete, and leaveOpen keeps the stream.
        using (var archive = new System.IO.Compression.ZipArchive(zip, System.IO.Compression.ZipArchiveMode.Create, true))
            foreach (var suffix in DesignFiles)
                using (var entry = archive.CreateEntry(guid + suffix).Open())
                    entry.Write(suffix.EndsWith(".png") ? new Texture2D(1, 1).EncodeToPNG() : System.Text.Encoding.UTF8.GetBytes(suffix == "" && main != null ? main : "file " + guid + suffix));
        // The zip is stored under the guid alone in the object store.
        Site.Put(zip.ToArray(), "oss", "CX", "Maps", "xge", guid + ".zip");
    }

    /// <summary>On a fresh install the first sync makes the FactoryMaps product category.</summary>
    [Fact]
    public void SyncStoresTheFactoryMapsAndDownloadsTheirFiles()
    {
        LoggedIn();
        // Guid1 is a factory design with files and Guid2 a plain record; only Guid1 may come
        // through the sync.
        OnServer(7, Guid1, true);
        OnServer(8, Guid2, false);
        Open();
        // The sync runs after Open; the completion flag marks the point where its results can be
        // checked.
        Assert.True(World.Until(() => VirtualCCHelper.IsCompleteSyncServerData));

        // GetGuidString turns the stored Guid back into text, and Single also proves that Guid2
        // was left out.
        Assert.Equal(Guid1, VirtualCCHelper.GetGuidString(VirtualCCHelper.FactoryMaps.productList.Single().Guid));
        Assert.Contains(Guid1, Read(Config(VirtualCCHelper.LocalFactoryMapsFileName)));
        var category = VirtualCCHelper.ProductCategoryInfoData.ProductCategoryInfoList.Single();
        // The sync files the map under a product category named FactoryMaps, using the guid as the
        // map's name.
        Assert.Equal(("FactoryMaps", Guid1), (category.Name, category.productList.Single().MapName));
        Assert.Contains(Guid1, Read(Config(VirtualCCHelper.LocalProductCategoryFileName)));
        // All five zip entries land in MapsFolder, with their content unchanged.
        Assert.True(DesignOnDisk(Maps, Guid1));
        Assert.Equal("file " + Guid1 + "CCData", Read(Maps + Guid1 + "CCData"));
        // The sync overlay is hidden again once the sync finishes.
        Assert.False(Scene<CCLocalDataView>().targetSyncServer.gameObject.activeSelf);
    }

    /// <summary>
    /// Both cases end the same way. A 500 on the design lookup shows the info text, while a server
    /// with only a plain design shows nothing. Neither case completes the sync or writes the
    /// factory maps file.
    /// </summary>
    [Theory]
    [InlineData(true, "服务端(cc) 请求同步厂家图库无响应")]
    [InlineData(false, null)]
    public void SyncWithNoReplyOrNoFactoryMapsHidesTheOverlayAndStaysToDo(bool down, string info)
    {
        LoggedIn();
        OnServer(8, Guid2, false);
        // Any request whose path contains GetDesignMobile is answered with status 500.
        if (down) Site.Fault(r => r.Path.Contains("GetDesignMobile"), 500);
        Open();
        var view = Scene<CCLocalDataView>();
        // The completion flag stays false here, so the test waits for the overlay to hide instead.
        Assert.True(World.Until(() => !view.targetSyncServer.gameObject.activeSelf));

        Assert.Equal(info, Info());
        Assert.False(VirtualCCHelper.IsCompleteSyncServerData);
        // FactoryMaps is left as an empty list, not null, in both cases.
        Assert.Empty(VirtualCCHelper.FactoryMaps.productList);
        Assert.False(File.Exists(Config(VirtualCCHelper.LocalFactoryMapsFileName)));
    }

    // ---- List, open, draw and delete factory maps ----

    /// <summary>The factory's two maps, synced at the start.</summary>
    static void FactoryMapsSynced()
    {
        OnServer(7, Guid1, true);
        OnServer(8, Guid2, true);
        Open();
        Assert.True(World.Until(() => VirtualCCHelper.IsCompleteSyncServerData));
        // One more frame after the flag before any test reads the map list.
        World.Frames(1);
    }

    /// <summary>Opened again after a completed sync, the main screen skips the sync and asks at once
    /// for the app-wide refresh, which redraws the factory map list after its own first drawing.</summary>
    [Fact]
    public void OpenedAgainAfterASyncTheMainScreenRefreshesTheMapList()
    {
        LoggedIn();
        FactoryMapsSynced();
        // The text Output returns for this second Open is searched for the refresh line.
        string logged = Output(Open);
        // Splitting on the marker gives one piece more than there are occurrences: three pieces
        // mean two refreshes.
        Assert.Equal(2, logged.Split("RefreshPanel count:2").Length - 1);
    }

    [Fact]
    public void FactoryMapListShowsEachMapAndADoubleClickOpensIt()
    {
        LoggedIn();
        FactoryMapsSynced();
        // Rows keeps only direct children of the group. A line starting "…/TargetGroup/Item "
        // yields "Item", while "…/TargetGroup/Item/nameText" is dropped. Both maps' rows share the
        // name Item.
        Assert.Equal(new[] { "Item", "Item" }, Rows(Play("show " + FactoryMaps + "TargetGroup"), FactoryMaps + "TargetGroup/"));

        // Two clicks on the same row in one Play form the double click. The map that opens is
        // Guid1, the first row.
        Play("click " + FactoryMaps + "TargetGroup/Item", "click " + FactoryMaps + "TargetGroup/Item");
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_Draw"));
        Assert.Equal(Guid1, VirtualCCHelper.JsonFileName);
    }

    [Fact]
    public void DrawingANewFactoryMapOpensTheDrawSceneWithNoFile()
    {
        LoggedIn();
        Open();
        // The name the last map opened left.
        VirtualCCHelper.JsonFileName = Guid1;
        // DoDraw must clear the leftover name set above. The null checked after the scene switch
        // shows the new drawing starts with no file.
        Play("click " + FactoryMaps + "DoDraw");
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_Draw"));
        Assert.Null(VirtualCCHelper.JsonFileName);
    }

    /// <summary>A map the server no longer has can't be deleted there: the server's refusal is shown, and the map goes here all the same.</summary>
    [Theory]
    [InlineData(true, null)]
    [InlineData(false, "删除远端错误！")]
    public void DeletingAFactoryMapRemovesItHereAndOnTheServer(bool onServer, string info)
    {
        LoggedIn();
        FactoryMapsSynced();
        // Removing record 7 from the server store makes the server refuse the DELETE for Guid1,
        // the first row.
        if (!onServer) File.Delete(Site.File("cc", "cc.example", "wincc", "designs", "7.json"));

        // The first row is selected, and "wait 15" separates that selection from the delete click.
        Play("click " + FactoryMaps + "TargetGroup/Item", "wait 15", "click " + FactoryMaps + "DoDelete");
        // Waits for exactly one DELETE, for the expected info text (none when the server
        // accepted), and for the map count the scene then holds: 1 when the server had the map, 2
        // when it refused.
        Assert.True(World.Until(() => Site.Asked("DELETE").Length == 1 && Info() == info && VirtualCCHelper.CurrentMapData.Count == (onServer ? 1 : 2)));
        // Either way only record 8 remains on the server: the delete removed 7 in one case, and
        // the test removed it before the run in the other.
        Assert.Equal(new[] { 8 }, Site.Kept("cc", "cc.example", "wincc", "designs").All.Select(d => (int)d["id"]));
        // The local factory maps file loses Guid1 in both cases, and the list shows a single row.
        Assert.DoesNotContain(Guid1, Read(Config(VirtualCCHelper.LocalFactoryMapsFileName)));
        Assert.Single(Rows(Play("show " + FactoryMaps + "TargetGroup"), FactoryMaps + "TargetGroup/"));
    }

    // ---- Download map QR codes ----

    /// <summary>On Android the factory maps' QR codes come down from the object store, beside a copy of each map's picture.</summary>
    [Fact]
    public void GeneralButtonDownloadsEachFactoryMapsQrCode()
    {
        LoggedIn();
        // Switches the simulated host to Android before the scene starts.
        Host.Platform = RuntimePlatform.Android;
        OnServer(7, Guid1, true);
        // Only Guid1's QR picture is placed in the object store, beside the zip OnServer stored.
        Site.Put(new Texture2D(1, 1).EncodeToPNG(), "oss", "CX", "Maps", "xge", Guid1 + "QR.png");
        Open();
        Assert.True(World.Until(() => VirtualCCHelper.IsCompleteSyncServerData));

        Play("click " + FactoryMaps + "generalBtn");
        // An Android device keeps its data in the app's own folder.
        string codes = VirtualCCHelper.LocalDBFolderPath + "QRImageCache/";
        // The download is asynchronous, so the test waits for the QR file. The plain-named PNG
        // checked next is the copy of the map's picture.
        Assert.True(World.Until(() => File.Exists(codes + Guid1 + "QR.png")));
        Assert.True(File.Exists(codes + Guid1 + ".png"));
    }

    // ---- Local project and product library ----

    static readonly string[] DesignFiles = { "", "S.png", "L.png", "CCData", "WHData" };

    /// <summary>A saved design: its file and the four companions, each holding its name.</summary>
    static void Design(string folder, string name)
    {
        // Creates the folder first, then each of the five files holding its own name; Door's
        // CCData, for example, holds "DoorCCData". Drawn may overwrite WHData and CCData
        // afterwards.
        Directory.CreateDirectory(folder);
        foreach (var suffix in DesignFiles) File.WriteAllText(folder + name + suffix, name + suffix);
    }

    /// <summary>
    /// True only when all five files exist.
    /// </summary>
    static bool DesignOnDisk(string folder, string name) => DesignFiles.All(suffix => File.Exists(folder + name + suffix));

    /// <summary>
    /// True only when none of the five exists. A half-moved design passes neither check, so a
    /// rename is checked with both.
    /// </summary>
    static bool DesignGone(string folder, string name) => DesignFiles.All(suffix => !File.Exists(folder + name + suffix));

    /// <summary>
    /// A project's folder under LocalDB is named by getSubDirName, and the trailing slash lets file
    /// names be appended.
    /// </summary>
    static string Folder(GALSARENProjectCategoryInfo project) => LocalDB + project.getSubDirName() + "/";

    /// <summary>A project with designs, as the draw scene saves them into its folder.</summary>
    static GALSARENProjectCategoryInfo Project(string name, params string[] designs)
    {
        // Address and telephone are filled in. LibraryAsksForWhatItNeedsFirst shows that the
        // dialog does not take a project without a telephone.
        var project = new GALSARENProjectCategoryInfo { Name = name, Address = "Road 1", Telephone = "555", dateTime = "2024-03-01 09:30:00" };
        Directory.CreateDirectory(Folder(project));
        foreach (var design in designs)
        {
            // MapIDs count 1, 2, … in the order the designs are given.
            project.productList.Add(new GALSARENMapInfo { MapID = project.productList.Count + 1, MapName = design, isProject = true });
            Design(Folder(project), design);
        }
        return project;
    }

    /// <summary>The projects as the projects tab keeps them; the first is shown at the start.</summary>
    static void Kept(params GALSARENProjectCategoryInfo[] projects)
    {
        // Ids follow the order given, starting at 1, so the second project is the row Item-2 that
        // the delete and move tests click.
        for (int i = 0; i < projects.Length; i++) projects[i].Id = i + 1;
        // File.WriteAllText does not create folders, so Config is made first. OrdersKept writes
        // into the same folder and is called after Kept in every test.
        Directory.CreateDirectory(LocalDB + "Config");
        File.WriteAllText(Config(VirtualCCHelper.LocalProjectCategoryFileName),
            JsonUtility.ToJson(new GALSARENProjectCategoryInfoData { ProjectCategoryInfoList = projects.ToList() }));
    }

    /// <summary>
    /// The file is read again on each use, so a check sees it as the scene last saved it.
    /// </summary>
    static string ProjectsJson => Read(Config(VirtualCCHelper.LocalProjectCategoryFileName));

    /// <summary>The tile of the design in the shown list: its path.</summary>
    static string Tile(string list, string design) =>
        Play("show " + list).Split('\n').Single(line => line.EndsWith("/nameText Text=\"" + design + "\"")).Split("/nameText")[0];

    /// <summary>Opens the tile's operation panel and clicks the action there.</summary>
    static string[] Operation(string tile, string action) => new[] { "click " + tile + "/moreButton", "click " + tile + "/operationPanel/" + action };

    /// <summary>
    /// Types the value into the main screen's name dialog and confirms it; the rename steps append
    /// these two lines after the operation's clicks.
    /// </summary>
    static string[] Name(string value) => new[] { "type " + Main + "getnameViewGameObject/nameInputFieldGameObject " + value, "click " + Main + "getnameViewGameObject/onOkButtonClicked" };

    /// <summary>
    /// Returns the first shown line under the notice's content text, or null when no notice is
    /// listed; callers check how its Text= ends.
    /// </summary>
    static string Notice(string shown) => shown.Split('\n').FirstOrDefault(line => line.StartsWith(Main + "noticeViewGameObject/contentTextGameObject"));

    [Fact]
    public void CopyRenameAndDeleteKeepEachDesignWithItsFiles()
    {
        LoggedIn();
        var project = Project("Villa", "Door");
        Kept(project);
        Open();
        var folder = Folder(project);

        // Tile finds the design's tile by its shown name, and Single fails when no tile or two
        // tiles show that name. A copy of Door comes out as Door-1 with all five files.
        Play(Operation(Tile(Designs, "Door"), "onCopyButtonClicked"));
        Assert.True(DesignOnDisk(folder, "Door-1"));
        // The rename appends the name dialog's lines, and all five files move to the new name.
        Play(Operation(Tile(Designs, "Door-1"), "onRenameButtonClicked").Concat(Name("Window")).ToArray());
        Assert.True(DesignOnDisk(folder, "Window"));
        Assert.True(DesignGone(folder, "Door-1"));
        // The files go only after the main confirm dialog's OK.
        Play(Operation(Tile(Designs, "Door"), "onDeleteButtonClicked").Append("click " + Confirm).ToArray());

        Assert.True(DesignGone(folder, "Door"));
        // Only nameText lines are kept, and each one's quoted name is taken, so the list must name
        // exactly the one remaining design.
        Assert.Equal(new[] { "Window" }, Play("show " + Designs).Split('\n').Where(l => l.Contains("nameText")).Select(l => l.Split('"')[1]));
        // A quote followed by Door matches both Door and Door-1, so neither name may remain in the
        // saved projects.
        Assert.DoesNotContain("\"Door", ProjectsJson);
        Assert.Contains("\"Window\"", ProjectsJson);
    }

    /// <summary>The projects' list asks through the main screen's confirm dialog, not the hidden products tab's.</summary>
    [Fact]
    public void DeletingAProjectAsksThenRemovesItsFolderAndRow()
    {
        LoggedIn();
        var villa = Project("Villa", "Door");
        var shop = Project("Shop", "Door");
        Kept(villa, shop);
        Open();

        // Item-2 is Shop, whose Id Kept set to 2. Its operation menu's delete asks through the
        // main screen's Confirm.
        string shown = Play("click " + Projects + "TargetGroup/Item-2/onOperationButtonClicked", "click " + Projects + "TargetGroup/Item-2/deleteButtonGameObject",
            "click " + Confirm, "show " + Projects + "TargetGroup");
        Assert.False(Directory.Exists(Folder(shop)));
        Assert.True(Directory.Exists(Folder(villa)));
        // Villa's row is the only one left, and its folder stays.
        Assert.Equal(new[] { "Item-1" }, Rows(shown, Projects + "TargetGroup/"));
        Assert.DoesNotContain("\"Shop\"", ProjectsJson);
    }

    /// <summary>
    /// A numeric suffix is raised by one, so Door-7 becomes Door-8. A name ending in anything else
    /// gets -1 added, so Door-a becomes Door-a-1.
    /// </summary>
    [Theory]
    [InlineData("Door-7", "Door-8")]
    [InlineData("Door-a", "Door-a-1")]
    public void CopyNamesTheDuplicateWithTheNextFreeNumber(string name, string copyName)
    {
        LoggedIn();
        var project = Project("Villa", name);
        Kept(project);
        Open();
        Play(Operation(Tile(Designs, name), "onCopyButtonClicked"));
        Assert.True(DesignOnDisk(Folder(project), copyName));
    }

    /// <summary>A row's copy and the copy button's are still listed at the next start.</summary>
    [Fact]
    public void CopiesAreStillListedAfterARestart()
    {
        LoggedIn();
        Kept(Project("Villa", "Door"));
        Open();
        // The row operation makes Door-1.
        Play(Operation(Tile(Designs, "Door"), "onCopyButtonClicked"));
        // Enters selection mode. Selecting Door's panel and pressing the main copy button then
        // makes Door-2.
        Play("click " + Main + "onProjectSelectButtonClicked");
        Play("click " + Tile(Designs, "Door") + "/selectPanel", "click " + Main + "onCopyButtonClicked");

        // The restart keeps the data folder, and Open reads the projects again. The list comes
        // back newest first.
        LoggedIn(restart: true);
        Open();
        Assert.Equal(new[] { "Door-2", "Door-1", "Door" }, Play("show " + Designs).Split('\n').Where(l => l.Contains("nameText")).Select(l => l.Split('"')[1]));
    }

    [Fact]
    public void MovingADesignTakesItsFilesToTheChosenProject()
    {
        LoggedIn();
        var villa = Project("Villa", "Door");
        var shop = Project("Shop", "Door");
        Kept(villa, shop);
        Open();

        // Item-2 in the move dialog is Shop. Shop already has a Door, so the moved design arrives
        // as Door-1, named as a copy would be.
        Play(Operation(Tile(Designs, "Door"), "onMoveToButtonClicked").Concat(new[]
            { "click CCMainRoot/CCMainMoveToView/TargetGroup/Item-2/itemButtonGameObject", "click CCMainRoot/CCMainMoveToView/onOkButtonClicked" }).ToArray());

        Assert.True(DesignGone(Folder(villa), "Door"));
        Assert.True(DesignOnDisk(Folder(shop), "Door-1"));
        Assert.Contains("\"Door-1\"", ProjectsJson);
        // Villa's design list shows no tile after the move.
        Assert.DoesNotContain(Designs + "Item", Play("show " + Designs));
    }

    /// <summary>Also into a project whose folder is not made yet.</summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ImportCopiesTheChosenTemplatesIntoTheProject(bool noFolder)
    {
        LoggedIn();
        var project = Project("Villa");
        // The no-folder case deletes the empty folder Project made, and the import still ends with
        // the design in that folder.
        if (noFolder) Directory.Delete(Folder(project));
        Kept(project);
        OnServer(7, Guid1, true);
        Open();
        // The template offered by the import dialog is the synced Guid1, so the test waits for the
        // sync first.
        Assert.True(World.Until(() => VirtualCCHelper.IsCompleteSyncServerData));

        const string Dialog = Main + "importGameObject/";
        // Opens Import, selects the first template in the right-hand list and confirms.
        Play("click " + Main + "onImportButtonClicked", "click " + Dialog + "rightTargetGroup/Item-0/onSelectedPanelClicked", "click " + Dialog + "onOkButtonClicked");

        // Every name ends with the empty suffix, so Skip(1) drops "". The one file ending in no
        // companion suffix is the imported main file.
        string imported = Directory.GetFiles(Folder(project)).Select(Path.GetFileName).Single(f => !DesignFiles.Skip(1).Any(f.EndsWith));
        // The copy is named after the project, followed by a dash and more.
        Assert.StartsWith("Villa-", imported);
        // Its CCData is the server's content for Guid1, not a fresh file.
        Assert.Equal("file " + Guid1 + "CCData", Read(Folder(project) + imported + "CCData"));
        Assert.Contains(imported, ProjectsJson);
        Assert.Contains("nameText Text=\"" + imported + "\"", Play("show " + Designs));
    }

    [Fact]
    public void LibraryAsksForWhatItNeedsFirst()
    {
        LoggedIn();
        Open();
        const string Dialog = Projects + "CCMainProjectInfoView/";

        // With no project yet, Import only shows a notice; Notice picks its text line from the
        // shown main screen.
        Assert.EndsWith("Text=\"请先新建项目\"", Notice(Play("click " + Main + "onImportButtonClicked", "show " + Main)));
        // Name and address are entered without a telephone. OK keeps the dialog, which shows its
        // message, and no project becomes current.
        string shown = Play("click " + Projects + "onAddButtonClicked", "type " + Dialog + "nameInputFieldGameObject Villa",
            "type " + Dialog + "addressInputFieldGameObject Road 1", "click " + Dialog + "onOkButtonClicked", "show " + Dialog);
        Assert.Contains(Dialog + "messageTextGameObject", shown);
        Assert.Null(VirtualCCHelper.currentProjectCategory);
        // Typing the telephone and pressing OK again completes the dialog before the delete check.
        Play("type " + Dialog + "telephoneInputFieldGameObject 555", "click " + Dialog + "onOkButtonClicked");
        // Delete with no design chosen only shows a notice.
        Assert.EndsWith("Text=\"没有选择操作窗型\"", Notice(Play("click " + Main + "onDeleteButtonClicked", "show " + Main)));
    }

    /// <summary>The product maps live in MapsFolder, where the sync puts them.</summary>
    [Fact]
    public void ProductsTabWorksOnTheMapsInTheMapsFolder()
    {
        LoggedIn();
        OnServer(7, Guid1, true);
        Open();
        Assert.True(World.Until(() => VirtualCCHelper.IsCompleteSyncServerData));
        const string Tiles = Products + "rightTargetGroup/";
        // Opens the maps tab, adds a category named Doors and selects the first category row,
        // whose tiles include the synced Guid1.
        Play("click " + Main + "mapButtonGameObject", "click " + Products + "onAddButtonClicked",
            "type " + Products + "CCMainGetnameView/nameInputFieldGameObject Doors", "click " + Products + "CCMainGetnameView/onOkButtonClicked",
            "click " + Products + "leftTargetGroup/Item-1/itemButtonGameObject");

        Play(Operation(Tile(Tiles, Guid1), "onCopyButton1Clicked"));
        // The copy is the second map of the current category, and its name is read from there
        // rather than predicted.
        string copy = VirtualCCHelper.currentProductCategory.productList[1].MapName;
        Assert.True(DesignOnDisk(Maps, copy));
        // Each tile shows its map's thumbnail.
        Assert.Equal(2, Play("show " + Tiles).Split('\n').Count(line => line.Contains("SpriteObject Image=")));
        // Renaming moves all five files in MapsFolder and leaves none under the copy's name.
        Play(Operation(Tile(Tiles, copy), "onRenameButton1Clicked").Concat(Name("Door")).ToArray());
        Assert.True(DesignOnDisk(Maps, "Door"));
        Assert.True(DesignGone(Maps, copy));

        // Moving to the second category row leaves Door-1 in MapsFolder and in the product
        // category file.
        Play(Operation(Tile(Tiles, "Door"), "onMoveToButton1Clicked").Concat(new[]
            { "click CCMainRoot/CCMainMoveToView/TargetGroup/Item-2/itemButtonGameObject", "click CCMainRoot/CCMainMoveToView/onOkButtonClicked" }).ToArray());
        Assert.True(DesignOnDisk(Maps, "Door-1"));
        Assert.Contains("\"Door-1\"", Read(Config(VirtualCCHelper.LocalProductCategoryFileName)));

        // Deleting the synced map with confirmation removes its five files from MapsFolder.
        Play(Operation(Tile(Tiles, Guid1), "onDeleteButton1Clicked").Append("click " + Confirm).ToArray());
        Assert.True(DesignGone(Maps, Guid1));
    }

    /// <summary>"New design" and the KJL import open the draw scene on no earlier map.</summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void NewDesignAndKjlImportOpenNoEarlierMap(bool kjl)
    {
        LoggedIn();
        Kept(Project("Villa"));
        // The KJL case loads this JSON, with one model and no sub-models, from the site the typed
        // address reaches.
        Site.Put("{\"paramModel\":[{\"SubModels\":[]}]}", "oss", "kjl", "window.json");
        Open();
        // The name the last map opened left.
        VirtualCCHelper.JsonFileName = Guid1;

        // The KJL case opens the remote loader, types the address and loads it; the other case
        // uses the main add button.
        if (kjl) Play("click " + Main + "DoLoadRemoteData", "type " + Main + "RemoteDataMgr/inputField http://files.example/kjl/window.json", "click " + Main + "RemoteDataMgr/loadBtn");
        else Play("click " + Main + "onAddButtonClicked");
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_Draw"));
        Assert.Null(VirtualCCHelper.JsonFileName);
        // Only the KJL case leaves the downloaded file under KJLRemoteData.
        Assert.Equal(kjl, File.Exists(LocalDB + "KJLRemoteData/window.json"));
    }

    // ---- Import a template by QR code ----

    /// <summary>The QR profile the platform keeps for the code TP001, naming the map.</summary>
    static void Profile(string map) =>
        Site.Put(new { id = 1, code = "TP001", url = "http://op-api.example/cc-profiles?code=TP001", map_guid = map }, "platform", "cc-profiles", "1.json");

    /// <summary>The input line holding a picture of the code (a PNG the user has) before the camera.</summary>
    static string Camera(string code)
    {
        var picture = new Texture2D(300, 300);
        // Makes a 300 x 300 QR code with a margin of 4. The writer returns one colour per pixel,
        // 90,000 here, which matches the texture's size as SetPixels32 requires.
        picture.SetPixels32(new ZXing.BarcodeWriter { Format = ZXing.BarcodeFormat.QR_CODE, Options = { Width = 300, Height = 300, Margin = 4 } }.Write(code));
        // The picture is written under World.Data, and the input line names that file for the
        // camera.
        string file = Path.Combine(World.Data, "code.png");
        File.WriteAllBytes(file, picture.EncodeToPNG());
        return "camera " + file;
    }

    /// <summary>The factory's template: one 1500 x 1200 frame of the default profiles, as the draw scene saves it.</summary>
    static void FactoryTemplate() => OnServer(7, Guid1, true, "100---{\"id\":0,\"_paramterObj\":" + JsonUtility.ToJson(
        new FrameParameter(Vector2.zero, 1500f, 1200f, FrameJoinType.Null, FrameJoinPos.Null, FrameType.Normal, DoorWindowType.Null, 666666)) + ",\"cmdID\":100}");

    /// <summary>The copy is opened from the project's folder, where it was written.</summary>
    [Fact]
    public void ScannedTemplateIsLookedUpThenCopiedIntoTheProjectAndOpensWithItsDrawing()
    {
        LoggedIn();
        var project = Project("Villa");
        Kept(project);
        FactoryTemplate();
        Profile(Guid1);
        Open();
        Assert.True(World.Until(() => VirtualCCHelper.IsCompleteSyncServerData));

        // The camera line sets the picture before the camera, then the button opens the scanner.
        Play(Camera("GZN0000-0143=TP001"), "click " + Main + "onOpenCameraClicked");
        // The scan finds the template, whose picture shows.
        Assert.True(World.Until(() => Scene<QRScaner>()?.infoRawIamge.texture != null));
        // Add copies the found template into the current project.
        Play("click " + Main + "QRScaner/addBt");

        // The same suffix filter as in the import test picks out the copied main file.
        string imported = Directory.GetFiles(Folder(project)).Select(Path.GetFileName).Single(f => !DesignFiles.Skip(1).Any(f.EndsWith));
        Assert.True(DesignOnDisk(Folder(project), imported));
        Assert.Contains(imported, ProjectsJson);
        // The copy then opens in the draw scene, and five frames let it load.
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_Draw"));
        World.Frames(5);
        // The drawing is a single step: the one frame from the template's main file.
        Assert.Single(VirtualCCHelper.undoList);
        // The assertion expects 1.5, to four decimals, from the 1500 x 1200 frame that
        // FactoryTemplate writes.
        Assert.Equal(1.5f, ((Frame)VirtualCCHelper.ReleationMap[0]).P2M.x, 4);
    }

    /// <summary>
    /// Three failures: no profile on the platform; a profile naming Guid2, which this factory has
    /// not synced; and a 500 from the lookup. Each case waits for the scanner's info text.
    /// </summary>
    [Theory]
    [InlineData(null, false, "TP001\nPHP服务端查无此画图信息，请重新扫描")]
    [InlineData(Guid2, false, "TP001\n当前厂家无此窗型，请重新扫描")]
    [InlineData(null, true, "\nPHP服务端接口无反应")]
    public void ScannedCodeWithNoFactoryTemplateShowsWhy(string map, bool down, string info)
    {
        LoggedIn();
        Kept(Project("Villa"));
        FactoryTemplate();
        if (map != null) Profile(map);
        // Any request whose path contains qr-code is answered with status 500.
        if (down) Site.Fault(r => r.Path.Contains("qr-code"), 500);
        Open();
        Assert.True(World.Until(() => VirtualCCHelper.IsCompleteSyncServerData));

        Play(Camera("TP001"), "click " + Main + "onOpenCameraClicked");
        var scanner = Scene<QRScaner>();
        Assert.True(World.Until(() => scanner.info.text == info));
        // When the lookup answered, the picture stays hidden and Add stays off; the down case
        // checks only the text.
        if (!down) Assert.False(scanner.infoRawIamge.gameObject.activeSelf || scanner.addBt.interactable);
    }

    /// <summary>A lookup that times out has no answer: that is shown, and Add stays off.</summary>
    [Fact]
    public void ScannedCodeWhoseLookupTimesOutShowsNoAnswerAndAddIsOff()
    {
        LoggedIn();
        Kept(Project("Villa"));
        FactoryTemplate();
        Profile(Guid1);
        Open();
        Assert.True(World.Until(() => VirtualCCHelper.IsCompleteSyncServerData));
        // TimeOut is static, so it is saved here and set back in finally even when an assertion
        // throws. Later tests therefore never run with a zero timeout.
        float timeOut = VirtualCCHelper.TimeOut;
        // With a zero timeout the lookup gives up, and the expected text is the same as the down
        // case's.
        VirtualCCHelper.TimeOut = 0;
        try
        {
            Play(Camera("TP001"), "click " + Main + "onOpenCameraClicked");
            var scanner = Scene<QRScaner>();
            Assert.True(World.Until(() => scanner.info.text == "\nPHP服务端接口无反应"));
            Assert.False(scanner.infoRawIamge.gameObject.activeSelf || scanner.addBt.interactable);
        }
        finally
        {
            VirtualCCHelper.TimeOut = timeOut;
        }
    }

    // ---- Order form and quote ----

    /// <summary>
    /// The factory's catalogue: Windows > Casement > C60 (product 5), priced by its price table at
    /// 200*2*0.8 + 100 (the entry "100+" is no formula) = 420 a window.
    /// </summary>
    const string Catalogue = "{\"ProductInfoList\":[{\"Id\":-1,\"ParentId\":0,\"Name\":\"Windows\"},{\"Id\":-2,\"ParentId\":-1,\"Name\":\"Casement\"},"
        + "{\"Id\":5,\"ParentId\":-2,\"Name\":\"C60\",\"OrderFormats\":[{\"label\":\"总高\"},{\"label\":\"总宽\"}],\"ScriptMoneyEndusers\":"
        + "[{\"price\":\"200\",\"quantity\":\"2\",\"discount\":\"8\"},{\"price\":\"100\",\"quantity\":\"1\",\"discount\":\"\"},{\"price\":\"100+\",\"quantity\":\"1\",\"discount\":\"\"}]}]}";

    /// <summary>The design's size and product as the draw scene saves them.</summary>
    static void Drawn(GALSARENProjectCategoryInfo project, string design, int product, float width, float height)
    {
        // Writes the product and size to WHData through Newtonsoft, overwriting the placeholder
        // Design wrote.
        File.WriteAllText(Folder(project) + design + "WHData",
            Newtonsoft.Json.JsonConvert.SerializeObject(new DrawPictureParameter { produceID = product, totalWidthMM = width, totalHeightMM = height }));
        // CCData lists one Normal frame whose nested JSON names the same product id.
        File.WriteAllText(Folder(project) + design + "CCData", "{\"FrameList\":[{\"typeName\":\"Normal\",\"jsonData\":\"{\\\"ProductID\\\":" + product + "}\"}]}");
    }

    static void OrdersKept(params GALSARENOrderInfo[] orders)
    {
        // The order list is stored with JsonUtility. A call with no orders writes an empty list,
        // which the quote test uses to clear Villa's sent Window.
        var db = new GALSARENOrderDB();
        db.LocalOrderList.AddRange(orders);
        File.WriteAllText(Config(VirtualCCHelper.LocalOrderInfoFileName), JsonUtility.ToJson(db));
    }

    /// <summary>
    /// The guid "g-" + name (g-Door, for example) is the key MainOrderSent pairs with child order
    /// C1.
    /// </summary>
    static GALSARENOrderInfo Order(string name, CCOrderStatus status) => new GALSARENOrderInfo
    {
        OrderName = name,
        OrderStatus = status,
        guid = "g-" + name,
        customerOrderData = new CustomerOrderData { customer_name = "Li", customer_phone = "555", customer_addr = "Road 1" },
    };

    /// <summary>
    /// Villa's Door, drawn as a C60 of 2000 x 1500, and its Window, whose order was sent; the
    /// factory publishes its catalogue.
    /// </summary>
    static GALSARENProjectCategoryInfo Villa()
    {
        var project = Project("Villa", "Door", "Window");
        Kept(project);
        // Door is 2000 x 1500 = 3 square metres and Window 1000 x 1000 = 1, both product 5 (C60).
        Drawn(project, "Door", 5, 2000, 1500);
        Drawn(project, "Window", 5, 1000, 1000);
        // Window's sent order keeps it off the order form.
        OrdersKept(Order("Window", CCOrderStatus.SendSuccess));
        Site.Put(Catalogue, "cc", "cc.example", "wincc", "products.json");
        return project;
    }

    /// <summary>The form's rows are the project's maps not yet sent.</summary>
    [Fact]
    public void OrderFormSendsEachMapWithItsChoicesAndTheListsShowIt()
    {
        LoggedIn();
        Villa();
        Open();
        // Three loaded entries (Windows, Casement, C60) mean the scene holds the whole catalogue.
        Assert.True(World.Until(() => VirtualCCHelper.CurrentProductData?.ProductInfoList.Count == 3));

        // One add click on Door's row: the order below is sent with count 2, while the next test,
        // with no click, sends count 1.
        string form = Play("click " + Main + "sendOrderBtn", "click " + Form + "TargetGroup/Item-Door/addButtonGameObject",
            "type " + Form + "TargetGroup/Item-Door/otherInfoInputFieldGameObject white", "show " + Form + "TargetGroup");
        // Window is left out because its order was sent.
        Assert.Equal(new[] { "Item-Door" }, Rows(form, Form + "TargetGroup/"));
        Assert.Contains("Item-Door/DropDownObjectThird Dropdown=0 \"C60\"", form);
        Play("click " + Form + "onOkButtonClicked");
        // Waits until the local order file records a sent status with a guid and the server holds
        // one order.
        Assert.True(World.Until(() => Read(Config(VirtualCCHelper.LocalOrderInfoFileName)).Contains("\"OrderStatus\":" + (int)CCOrderStatus.SendSuccess + ",\"guid\":\"")
            && Site.Kept("cc", "cc.example", "wincc", "orders").All.Count() == 1));

        var kept = Site.Kept("cc", "cc.example", "wincc", "orders").All.Single();
        var sent = kept.ToObject<CustomerOrderMapper>();
        // The customer fields come from the project's name, telephone and address, not from a kept
        // order.
        Assert.Equal(("Villa", "555", "Road 1"), (sent.OrderGroupData.customer_name, sent.OrderGroupData.customer_phone, sent.OrderGroupData.customer_addr));
        var design = sent.CcOrderDataList.Single();
        // Sent with name Door, product C60, count 2, note white and width 2000.
        Assert.Equal(("Door", "C60", 2, "white", 2000.0), (design.name, design.productName, design.count, design.note, design.width));
        // OrderDB/Door keeps the same group guid the server received.
        Assert.Equal(sent.OrderGroupData.guid, JsonUtility.FromJson<CustomerOrderMapper>(Read(LocalDB + "OrderDB/Door")).OrderGroupData.guid);

        string orders = Play("click " + Main + "orderListButton", "show CCMainRoot/CCOrderListView/TargetGroup");
        // Both Door and the earlier Window show the sent status.
        Assert.Equal(2, orders.Split('\n').Count(l => l.EndsWith("StatusTextGameObject Text=\"发送成功\"")));
        string mainOrders = Play("click " + Main + "mainOrderListButton", "wait 15", "show CCMainRoot/CCMainOrderListView/TargetGroup");
        // The main order list shows the project's name and telephone.
        Assert.Contains("NameText Text=\"Villa\"", mainOrders);
        Assert.Contains("TelephoneText Text=\"555\"", mainOrders);
        // The main order keeps the child order the factory server gave the design.
        Assert.Contains("{\"key\":\"" + design.guid + "\",\"value\":\"" + (string)kept["CcOrderDataList"][0]["custorderGuid"] + "\"}", Read(Config(VirtualCCHelper.LocalMainOrderInfoFileName)));
    }

    /// <summary>A product listed straight under a top entry (Windows > S1, product 6) is the design's choice too.</summary>
    [Fact]
    public void OrderFormPicksAProductListedUnderATopEntry()
    {
        LoggedIn();
        var project = Project("Villa", "Door");
        Kept(project);
        Drawn(project, "Door", 6, 2000, 1500);
        // Substring drops the catalogue's closing "]}", so S1 (product 6, under Windows at -1) is
        // appended as a fourth entry.
        Site.Put(Catalogue.Substring(0, Catalogue.Length - 2) + ",{\"Id\":6,\"ParentId\":-1,\"Name\":\"S1\",\"OrderFormats\":[]}]}", "cc", "cc.example", "wincc", "products.json");
        Open();
        Assert.True(World.Until(() => VirtualCCHelper.CurrentProductData?.ProductInfoList.Count == 4));

        // No add click, so Door is sent with count 1.
        Play("click " + Main + "sendOrderBtn", "click " + Form + "onOkButtonClicked");
        Assert.True(World.Until(() => Site.Kept("cc", "cc.example", "wincc", "orders").All.Count() == 1));
        var design = Site.Kept("cc", "cc.example", "wincc", "orders").All.Single().ToObject<CustomerOrderMapper>().CcOrderDataList.Single();
        Assert.Equal(("Door", "S1", 1), (design.name, design.productName, design.count));
    }

    [Fact]
    public void SendOrderWithEveryMapSentShowsANoticeInsteadOfTheForm()
    {
        LoggedIn();
        var project = Project("Villa", "Window");
        Kept(project);
        // The project's only design already has a sent order.
        OrdersKept(Order("Window", CCOrderStatus.SendSuccess));
        Open();

        string shown = Play("click " + Main + "sendOrderBtn", "show " + Main);
        Assert.EndsWith("Text=\"没有选择操作窗型\"", Notice(shown));
        // The notice replaces the form: no form rows are shown.
        Assert.DoesNotContain(Form + "TargetGroup", shown);
    }

    [Fact]
    public void QuoteSumsEachDesignsPriceAndShowsTheDiscount()
    {
        LoggedIn();
        var project = Villa();
        // Clears the order Villa kept, so both Door and Window are quoted.
        OrdersKept();
        // An area line: a hundred a square metre, 3 for the Door and 1 for the Window.
        Site.Put(Catalogue.Replace("]}]}", ",{\"price\":\"面积\",\"quantity\":\"100\",\"discount\":\"\"}]}]}"), "cc", "cc.example", "wincc", "products.json");
        Open();
        Assert.True(World.Until(() => VirtualCCHelper.CurrentProductData?.ProductInfoList.Count == 3));

        const string Quote = "CCMainRoot/CCOrderPriceView/";
        string shown = Play("click " + Main + "sendOrderBtn", "click " + Form + "onPriceButtonClicked", "show " + Quote);
        // Door: 420 + 3 × 100 = 720. Window: 420 + 1 × 100 = 520. Together 720 + 520 = 1,240.
        Assert.Contains(Quote + "TotalPriceGameObject Text=\"总价：<color=#FA7D54FF>1,240.00</color>元\"", shown);
        // One quote row per design.
        Assert.Equal(2, Rows(shown, Quote + "TargetGroup/").Length);

        // A typed -40 makes the total 1,240 − 40 = 1,200, while the breakdown line keeps the 1,240
        // and the -40.
        shown = Play("type " + Quote + "TotalPriceInputFieldGameObject -40", "show " + Quote);
        Assert.Contains(Quote + "TotalPriceGameObject Text=\"总价：<color=#FA7D54FF>1,200.00</color>元\"", shown);
        Assert.Contains(Quote + "PriceInfoGameObject Text=\"总额：1,240.00元 优惠：-40.00元\"", shown);
        // Its order-list button shows the scene's resend list.
        Assert.Contains("CCMainRoot/CCOrderListView/onBackButtonClicked", Play("click " + Quote + "onOrderListButtonClicked", "show CCMainRoot/CCOrderListView"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ProjectListTotalsTheAreaAndPriceOfItsPricedDesigns(bool serverDown)
    {
        LoggedIn();
        var project = Project("Villa", "Door", "Sketch", "Unknown");
        Kept(project);
        Drawn(project, "Door", 5, 2000, 1500);
        // Sketch has product 0 and Unknown product 9; neither is in the catalogue.
        Drawn(project, "Sketch", 0, 1000, 1000);
        Drawn(project, "Unknown", 9, 1000, 1000);
        // The catalogue an earlier run cached, or the factory's.
        if (serverDown)
        {
            // Down case: the catalogue file an earlier run cached, while every request fails with
            // 500.
            File.WriteAllText(Config(VirtualCCHelper.LocalProduceFileName), Catalogue);
            Site.Fault(r => true, 500);
        }
        else Site.Put(Catalogue, "cc", "cc.example", "wincc", "products.json");
        Open();

        // Typing in the filter recomputes the totals with the catalogue the scene holds by then.
        Play("wait 15", "type " + Projects + "filterInputField Do");
        // Only Door contains "Do", and the expected totals are its 3 square metres and 420.
        Assert.True(World.Until(() => Play("show " + Main + "projectGameObject/CCProjectDBView/TotalInfo").Contains("总面积：3平米    总价：420元")));
        // Either way the cached catalogue file holds C60: seeded before the run in one case, saved
        // from the server in the other.
        Assert.Contains("C60", Read(Config(VirtualCCHelper.LocalProduceFileName)));
    }

    // ---- Resend a saved order ----

    /// <summary>The factory server keeps the order file it is sent; a file that is no order is refused.</summary>
    [Theory]
    [InlineData("{\"OrderGroupData\":{\"guid\":\"g\"},\"CcOrderDataList\":[{\"guid\":\"g-Door\"}]}", CCOrderStatus.SendSuccess)]
    [InlineData("Door", CCOrderStatus.SendFail)]
    public void ResendingAnOrderPostsItsFileAndKeepsTheOutcome(string file, CCOrderStatus status)
    {
        // A file with an order group and a design order is sent and kept; plain text is refused,
        // and the order is marked failed.
        LoggedIn();
        Kept(Project("Villa", "Door"));
        // The order starts unsent.
        OrdersKept(Order("Door", CCOrderStatus.UnSend));
        Directory.CreateDirectory(LocalDB + "OrderDB");
        // The file to resend is named after its design in OrderDB.
        File.WriteAllText(LocalDB + "OrderDB/Door", file);
        Open();

        Play("click " + Main + "orderListButton", "click CCMainRoot/CCOrderListView/TargetGroup/Item-Door/onResendButtonClicked");
        // Waits for the outcome's status in the local order file.
        Assert.True(World.Until(() => Read(Config(VirtualCCHelper.LocalOrderInfoFileName)).Contains("\"OrderStatus\":" + (int)status)));
        var kept = Site.Kept("cc", "cc.example", "wincc", "orders").All.SingleOrDefault();
        // The server keeps the order with the design guid, or nothing when it refused the file.
        Assert.Equal(status == CCOrderStatus.SendSuccess ? "g-Door" : null, (string)kept?["CcOrderDataList"][0]["guid"]);
    }

    // ---- Main orders, status, contract and signature ----

    /// <summary>
    /// The main order the order form sent (group guid M1) as this device keeps it, and its one
    /// design's order on the factory server with the child order's status and contract pages as
    /// the factory's file gives them.
    /// </summary>
    static void MainOrderSent(string status, params string[] pages)
    {
        Directory.CreateDirectory(LocalDB + "Config");
        // Main order M1 pairs the design guid g-Door with child order C1.
        File.WriteAllText(Config(VirtualCCHelper.LocalMainOrderInfoFileName),
            "{\"LocalMainOrderList\":[{\"guid\":\"M1\",\"customer_name\":\"Li\",\"customer_phone\":\"555\",\"customer_addr\":\"Road 1\","
            + "\"create_time\":\"2024-03-01   09:30:00\",\"orderID\":\"M1\",\"CustomerDesignGuidList\":[{\"key\":\"g-Door\",\"value\":\"C1\"}]}]}");
        // With no status, the server holds no order; the status test reads this case as not
        // handled there.
        if (status == null) return;
        // One design order per page (C1, C2, …), each with the status and a thumbnail address for
        // its page.
        Site.Put(new
        {
            id = 1,
            OrderGroupData = new { guid = "M1" },
            CcOrderDataList = pages.Select((page, i) => new { guid = "g-Door", custorderGuid = "C" + (i + 1), status, thumb_url = "http://files.example/" + page }),
        }, "cc", "cc.example", "wincc", "orders", "1.json");
        // Each page's picture is a 2 x 2 PNG in the object store.
        foreach (var page in pages) Site.Put(new Texture2D(2, 2).EncodeToPNG(), "oss", page);
    }

    /// <summary>
    /// The first and only row of the main order list.
    /// </summary>
    const string MainOrder = "CCMainRoot/CCMainOrderListView/TargetGroup/Item-0/";

    [Fact]
    public void MainOrderShowsItsContractPagesAndKeepsTheSignature()
    {
        LoggedIn();
        MainOrderSent("已接收", "M1-1.png", "M1-2.png");
        Open();
        Play("click " + Main + "mainOrderListButton");
        // The confirm button's text here, with no pages cached, differs from the text in the
        // cached-run test.
        Assert.True(World.Until(() => Scene<CCMainOrderListItem>()?.ConfirmText.text == "获取"));
        Assert.Contains("NameText Text=\"Li\"", Play("show " + MainOrder));

        Play("click " + MainOrder + "ConfirmBtn");
        Assert.True(World.Until(() => VirtualCCHelper.ConfirmGUI != null));
        var contract = VirtualCCHelper.ConfirmGUI.GetComponent<ConfirmationsMgr>();
        string path = VirtualCCHelper.ConfirmGUI.name + "/";
        // With two pages the step text reads 1/2, then 2/2 after Next.
        Assert.Equal("1/2", contract.stepInfoText.text);
        Play("click " + path + "OnNextConfirm");
        Assert.Equal("2/2", contract.stepInfoText.text);

        Play("click " + path + "DoSignature");
        // Signing hides the main GUI.
        Assert.False(VirtualCCHelper.MainGUI.activeSelf);
        // A stroke goes down at (800, 500), passes (900, 560) and goes up at (1000, 520); then
        // Save.
        Play("mouse 800 500 down", "mouse 900 560", "mouse 1000 520 up", "click WriteGUIMgr/DoSave");
        Assert.True(World.Until(() => contract.gameObject.activeSelf));
        // After saving, the contract shows again and so does the main GUI.
        Assert.True(VirtualCCHelper.MainGUI.activeSelf);
        // The stroke left ink in the saved signature.
        var signature = new Texture2D(2, 2);
        // The signature is saved under this fixed name in ImageCache, the same name the cached-run
        // test seeds.
        Assert.True(signature.LoadImage(File.ReadAllBytes(LocalDB + "ImageCache/F31E1EEF20F64733A18C538073E78396")));
        // At least one pixel with alpha above zero means the stroke reached the saved image.
        Assert.Contains(signature.GetPixels(0, 0, signature.width, signature.height), pixel => pixel.a > 0);
        Assert.True(contract.NameGameObject.activeSelf);
    }

    /// <summary>The factory's file gives the child order's status; an order the server does not have is not handled there yet.</summary>
    [Theory]
    [InlineData("生产中", "子单号:C1\n状态:生产中", "")]
    [InlineData(null, null, "远端未处理")]
    public void MainOrderStatusListsItsSubOrders(string onServer, string status, string other)
    {
        LoggedIn();
        Kept(Project("Villa", "Door"));
        OrdersKept(Order("Door", CCOrderStatus.SendSuccess));
        // A null status puts no order on the server.
        MainOrderSent(onServer, "M1-1.png");
        Open();

        Play("click " + Main + "mainOrderListButton", "click " + MainOrder + "StatusBtn");
        // Waits for exactly one status request, the row's other text and, when a status is
        // expected, a child order row.
        Assert.True(World.Until(() => Site.Asked("GET", "http://cc.example:8089/wincc/api/OrderFromForKS/GetOrderStatus").Length == 1
            && Scene<CCMainOrderListItem>().OtherText.text == other && (status == null || Scene<CCChildOrderItem>() != null)));
        var subOrder = Scene<CCChildOrderItem>();
        Assert.Equal(status, subOrder?.statusText.text);
        // The child row's picture loads from its thumbnail address.
        if (status != null) Assert.True(World.Until(() => subOrder.targetImage.texture != null));
    }

    /// <summary>The cache names files the same in every run.</summary>
    [Fact]
    public void ContractPageAndSignatureKeptInAnEarlierRunAreFound()
    {
        LoggedIn();
        MainOrderSent("已接收", "M1-1.png");
        // What an earlier run cached: the contract page, by its address, and the signature, by the main order.
        Directory.CreateDirectory(LocalDB + "ImageCache");
        // Both files are seeded under the fixed names a run gives them; the second is the
        // signature name that the signing test reads.
        File.WriteAllBytes(LocalDB + "ImageCache/A493FA84FF3FD39F85F1E7F0568C850E", new Texture2D(1, 1).EncodeToPNG());
        File.WriteAllBytes(LocalDB + "ImageCache/F31E1EEF20F64733A18C538073E78396", new Texture2D(1, 1).EncodeToPNG());
        Open();
        Play("click " + Main + "mainOrderListButton");
        // With the page cached, the button shows a different text than before a download.
        Assert.True(World.Until(() => Scene<CCMainOrderListItem>()?.ConfirmText.text == "加载"));

        Play("click " + MainOrder + "ConfirmBtn");
        Assert.True(World.Until(() => VirtualCCHelper.ConfirmGUI != null));
        // The signature found in the cache shows on the contract.
        Assert.True(VirtualCCHelper.ConfirmGUI.GetComponent<ConfirmationsMgr>().NameGameObject.activeSelf);
        // No request for the page picture: it came from the cache.
        Assert.Empty(Site.Asked("GET", "http://files.example/M1-1.png"));
    }

    // ---- Settings ----

    const string Settings = "CCMainRoot/CCSettingView/";

    /// <summary>
    /// Takes the quoted text of each shown line in the first target group's item rows.
    /// </summary>
    static string[] LeafCounts(string shown) =>
        shown.Split('\n').Where(l => l.StartsWith(Settings + "TargetGroup1/Item-") && l.Contains("Text=")).Select(l => l.Split('"')[1]).ToArray();

    [Fact]
    public void SavedOpeningWaysListTheirLeafCounts()
    {
        LoggedIn();
        Directory.CreateDirectory(LocalDB + "Config");
        // Opening ways with leaf counts 2, 3 and 2 in one list, and 4 in the other.
        File.WriteAllText(Config(VirtualCCHelper.LocalSettingFileName),
            "{\"boShanList\":[{\"shanShu\":\"2\",\"Name\":\"a\"},{\"shanShu\":\"3\",\"Name\":\"b\"},{\"shanShu\":\"2\",\"Name\":\"c\"}],\"shaShanList\":[{\"shanShu\":\"4\",\"Name\":\"d\"}]}");
        Open();

        // The repeated 2 is listed once, in first-seen order, so the list is 2 then 3.
        Assert.Equal(new[] { "2扇", "3扇" }, LeafCounts(Play("click " + Main + "settingButton", "click " + Settings + "boShanButtonGameObject", "show " + Settings)));
        Assert.Equal(new[] { "4扇" }, LeafCounts(Play("click " + Settings + "shaShanButtonGameObject", "show " + Settings)));
    }

    /// <summary>A fresh install offers the leaf counts its shipped settings name.</summary>
    [Fact]
    public void FreshInstallOffersTheLeafCountsToChooseOpeningWaysFor()
    {
        LoggedIn();
        Open();

        // The shipped settings give 2, 3 and 4 for the first list and 2 for the second.
        Assert.Equal(new[] { "2扇", "3扇", "4扇" }, LeafCounts(Play("click " + Main + "settingButton", "click " + Settings + "boShanButtonGameObject", "show " + Settings)));
        Assert.Equal(new[] { "2扇" }, LeafCounts(Play("click " + Settings + "shaShanButtonGameObject", "show " + Settings)));
    }

    /// <summary>The back button closes the settings screen, which opens again on its leaf counts.</summary>
    [Fact]
    public void SettingsBackButtonClosesTheScreen()
    {
        LoggedIn();
        Open();

        // After Back, no shown line under CCMainRoot has the settings path.
        Assert.DoesNotContain(Settings, Play("click " + Main + "settingButton", "click " + Settings + "onBackButtonClicked", "show CCMainRoot"));
        // Reopened, the screen lists the same counts as at the start.
        Assert.Equal(new[] { "2扇", "3扇", "4扇" }, LeafCounts(Play("click " + Main + "settingButton", "show " + Settings)));
    }

    [Fact]
    public void ClearingProjectsAndOrdersDeletesTheirFilesAndLists()
    {
        LoggedIn();
        var project = Project("Villa", "Door");
        Kept(project);
        OrdersKept(Order("Door", CCOrderStatus.SendSuccess));
        Directory.CreateDirectory(LocalDB + "OrderDB");
        File.WriteAllText(LocalDB + "OrderDB/Door", "order");
        // An empty ImageCache folder, so that its removal by the order clear can be seen.
        Directory.CreateDirectory(LocalDB + "ImageCache");
        Open();

        // Clear projects and confirm; the notice reports success.
        string shown = Play("click " + Main + "settingButton", "click " + Settings + "onClearPrjectButtonClicked", "click " + Settings + "confirmViewGameObject/onOkButtonClicked",
            "show " + Settings + "noticeViewGameObject");
        Assert.False(Directory.Exists(Folder(project)));
        // The current project is cleared along with the folder and the saved list.
        Assert.Null(VirtualCCHelper.currentProjectCategory);
        Assert.Contains("\"ProjectCategoryInfoList\":[]", ProjectsJson);
        Assert.Contains("contentTextGameObject Text=\"清除数据成功\"", shown);

        // Clearing orders removes the order files and the image cache and empties the order list.
        Play("click " + Settings + "onClearOrderButtonClicked", "click " + Settings + "confirmViewGameObject/onOkButtonClicked");
        Assert.False(File.Exists(LocalDB + "OrderDB/Door"));
        Assert.False(Directory.Exists(LocalDB + "ImageCache"));
        Assert.Contains("\"LocalOrderList\":[]", Read(Config(VirtualCCHelper.LocalOrderInfoFileName)));
    }

    [Fact]
    public void ClearingAllDataGoesBackToLogin()
    {
        LoggedIn();
        Kept(Project("Villa", "Door"));
        Open();

        Play("click " + Main + "settingButton", "click " + Settings + "onClearAllButtonClicked", "click " + Settings + "confirmViewGameObject/onOkButtonClicked");
        // The scene returns to login once the data is cleared.
        Assert.True(World.Until(() => SceneManager.GetActiveScene().name == "Scene_Login"));
        // The local database folder is left empty, and the sync flag is reset.
        Assert.Empty(Directory.GetFileSystemEntries(LocalDB));
        Assert.False(VirtualCCHelper.IsCompleteSyncServerData);
    }

    [Fact]
    public void ParameterSwitchIsKeptForTheNextStart()
    {
        LoggedIn();
        // Starts with the switch off so the toggle's change shows.
        VirtualCCHelper.ParaConfig.LoadGenTex = false;
        Open();
        Play("click " + Main + "settingButton", "click " + Settings + "paraButtonGameObject", "click " + Settings + "ParaSettingPanel/ParaGenTex/toggleOn");
        Assert.True(VirtualCCHelper.ParaConfig.LoadGenTex);

        // The next start reads the switch back.
        VirtualCCHelper.ParaConfig.LoadGenTex = false;
        // The restart keeps the data folder but skips LoggedIn, so the value set to false just
        // above can only come back true from what the run saved.
        World.Reset(restart: true);
        VirtualCCHelper.LocalDBFolderPath = null;
        Open();
        Assert.True(VirtualCCHelper.ParaConfig.LoadGenTex);
    }
}
