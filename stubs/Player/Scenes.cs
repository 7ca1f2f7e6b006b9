// The player's scene table: which behaviours each scene of the program holds (the Unity scene and
// prefab files are not in the repo), what their objects hold and are set to where no code sets it,
// and how a loaded scene is filled with placeholders (see UnityEngine.GameObject). Build indices
// follow CCSceneEnum.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Comm.Scripts;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Views;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;

public static class Scenes
{
    public static readonly string[] BuildScenes =
        { "Scene_Login", "Scene_Home", "Scene_Draw", "Scene_FactoryMain", "DrawAnyFrameBootstrap" };

    // The login scene's start-up helpers: folders, saved settings, the scene loader.
    static readonly Type[] StartUp = { typeof(InitPath), typeof(InitParaConfig), typeof(ForeverManager) };

    // The behaviours each scene holds at its root (a view goes under the scene's context view).
    static readonly Dictionary<string, Type[]> Roots = new Dictionary<string, Type[]>
    {
        { "Scene_Login", StartUp.Concat(new[] { typeof(CCLoginRoot), typeof(Scene_Login),
            typeof(DefaultLanguage), typeof(MultiClickMgr), typeof(LoginMgr), typeof(PlatformMgr), typeof(VELVOVOMgr), typeof(CCGetDeviceInfo),
            typeof(PingDelayTime) }).ToArray() },
        { "Scene_Home", new[] { typeof(HomeBootstrap) } },
        { "Scene_Draw", new[] { typeof(DrawBootstrap), typeof(CCVersionChecker), typeof(DXFMgr), typeof(CCBlueToothInput), typeof(KShowMgr),
            typeof(ThreeModeMgr), typeof(ColorSetMgr), typeof(ProfileColorMgr), typeof(ProfileBtnMgr), typeof(TextureMgr), typeof(WindowDataMgr) } },
        { "Scene_FactoryMain", new[] { typeof(CCMainRoot), typeof(CCSettingView), typeof(WriteGUIMgr) } },
        // The sunroom editor: the code names no scene for it. It is an app of its own (the home
        // screen opens it as another package), so its first scene sets the folders it saves in.
        { "DrawAnyFrameBootstrap", new[] { typeof(InitPath), typeof(DrawAnyFrameBootstrap), typeof(CtrBtnMgr), typeof(SHParaWall) } },
    };

    // Scenes whose code names no camera hold Unity's "Main Camera" at their root: the factory scene's
    // signature pad draws through it.
    static readonly string[] OwnMainCamera = { "Scene_FactoryMain" };

    // What the objects that inspector references give hold (by the referencing class and field), and
    // what a job needs of them that no code sets. A lookup on the placeholder adds a behaviour, filled.
    static readonly Dictionary<(Type, string), Action<GameObject>> Parts = new Dictionary<(Type, string), Action<GameObject>>
    {
        // The drawing root is the centre view's object (saving and sharing look the view up there); the
        // view's render button sits with the UI beside it, as reopening a design clears the root's children.
        { (typeof(DrawBootstrap), "RootGroupObject"), go => go.GetComponent<CCCenterView>().transform.Find("DoRender").SetParent(go.transform.parent, false) },
        // The 2D cameras are the orthographic main cameras facing the drawing plane; the draw scene's zooms and pans.
        { (typeof(DrawBootstrap), "Camera2DObject"), go => { MainCamera(go); go.GetComponent<CamZoomAndMove2D>(); } },
        // The frame menu is the frame tool, its command set in the inspector.
        { (typeof(DrawBootstrap), "MenuFrameObject"), go => go.GetComponent<CCOpeEleFrameView>().type = CommandType.Create_Frame },
        { (typeof(DrawAnyFrameBootstrap), "CameraTwo"), MainCamera },
        // The signature pad's capture camera sees the pad (its strokes) as the main camera does.
        { (typeof(WriteGUIMgr), "CaptureCamera"), FacingTheDrawing },
        // The sunroom's corner join panel, which the edit panels' manager opens (its view wakes after the manager).
        { (typeof(DrawAnyFrameBootstrap), "ModiPosPointObject"), go => go.GetComponent<CCUIAnyPosPointView>() },
        // The home order list's scrollbar carries the tag its view finds it by.
        { (typeof(CCHomeOrderMgrView), "SelfGameObject"), go => go.transform.Find("Scrollbar").gameObject.tag = "ScrollbarControl" },
        // The sash panel's leaf count slider runs over the leaf counts (it skips those it has no layout for).
        { (typeof(CCUIBaseSashView), "SashCountValueObject"), go => { var s = go.GetComponent<Slider>(); (s.minValue, s.maxValue, s.wholeNumbers) = (2, 7, true); } },
        // The sample room's buttons lie beside its view, whose own children (the room it loads) it clears.
        { (typeof(CC3DRoomView), "RoomGui"), go => go.transform.SetParent(go.transform.parent.parent, false) },
        // The order-format panel.
        { (typeof(CCDrawOrderFormatView), "SelfObject"), go => go.GetComponent<CCDrawOrderFormat>() },
        // The sunroom's event system, raycaster and cameras publish themselves.
        { (typeof(DrawAnyFrameBootstrap), "UIEventSystem"), go => go.GetComponent<EventSystemMgr>() },
        { (typeof(DrawAnyFrameBootstrap), "UIGraphicRaycaster"), go => go.GetComponent<GraphicRaycasterMgr>() },
        { (typeof(DrawAnyFrameBootstrap), "CameraThree"), go => go.GetComponent<CameraThreeMgr>() },
        // The factory scene's order form and parameter settings (each its own child).
        { (typeof(CCMainView), "orderUIGameObject"), go => go.GetComponent<CCOrderDetailView>() },
        { (typeof(CCSettingView), "ParaSettingPanel"), go => { Part<ParaWall>(go); Part<ParaLock>(go); Part<ParaGenTex>(go);
            Part<ParaSkyBox>(go); Part<ParaLoadDXF>(go); Part<ParaLeafOpen>(go); } },
        // The span panels (sunroom, draw scene) pick the side of the span that moves; a corner's row its join type.
        { (typeof(CCSHUIBarAncillaryView), "PosGroupObject"), go => Choice(go, "BarUp BarDown BarLeft BarRight") },
        { (typeof(CCUIBarAncillaryView), "PosGroupObject"), go => Choice(go, "BarUp BarDown BarLeft BarRight") },
        { (typeof(UIPosPointItemData), "BarJoinTypeGroupObject"), go => Choice(go, "Straight45 StraightH StraightV") },
        // The sunroom's and the draw scene's equal split offer 2 to 9 panes (the panel counts 2 + the picked option).
        { (typeof(SHGUIUniformGlassCreate), "uniformCountDropDown"), Counts },
        { (typeof(GUIUniformGlassCreate), "uniformCountDropDown"), Counts },
        // The sunroom leaf panels' angle sliders run over a leaf's opening angles, 0-90° (AnyFixedLeaf, AnyDoubleLeaf).
        { (typeof(CCSHUIAnyLeafView), "AngleValueObject"), Angles },
        { (typeof(CCSHUIAnyDoubleLeafView), "AngleValueObject"), Angles },
        // The sunroom double leaf panel's join types are toggles named after them.
        { (typeof(CCSHUIAnyDoubleLeafView), "FrameJoinTypeGroupObject"), go => Choice(go, "Straight45 StraightH StraightV") },
        // The draw scene's arc, roof, unfilled-corner and bevel-edge frame panels' join types (and the unfilled corner's
        // shapes) are toggles named after them.
        { (typeof(CCUIFrameCASView), "JoinTypeGroupObject"), go => Choice(go, "Straight45 StraightH StraightV") },
        { (typeof(CCUIFrameTRView), "JoinTypeGroupObject"), go => Choice(go, "Straight45 StraightH StraightV") },
        { (typeof(CCUIFrameUCView), "JoinTypeGroupObject"), go => Choice(go, "Straight45 StraightH StraightV") },
        { (typeof(CCUIFrameUCView), "UCTypeGroupObject"), go => Choice(go, "Null Rectangle BevelEdge OutArc") },
        { (typeof(CCUIFrameBEWView), "JoinTypeGroupObject"), go => Choice(go, "Straight45 StraightH StraightV") },
        { (typeof(CCUIFrameBEWView), "BEWJoinTypeGroupObject"), go => Choice(go, "StraightInclined StraightH StraightV StraightLowCut") },
        // The sunroom's frame dialog tells its shortcut buttons and shape-group tabs by object name.
        { (typeof(UISHAnyFrameMgr), "FrameRectBtn"), go => go.name = "Rect" },
        { (typeof(UISHAnyFrameMgr), "FrameTrapOnRightUpBtn"), go => go.name = "TrapOnTopRight" },
        { (typeof(UISHAnyFrameMgr), "FramePentagonCCBtn"), go => go.name = "PentagonCC" },
        { (typeof(UISHAnyFrameMgr), "FrameRectTopArcBtn"), go => go.name = "RectTopArc" },
        { (typeof(UISHAnyFrameMgr), "LoadThreeBtn"), go => go.name = "FrameThree" },
        { (typeof(UISHAnyFrameMgr), "LoadFourBtn"), go => go.name = "FrameFour" },
        { (typeof(UISHAnyFrameMgr), "LoadFiveBtn"), go => go.name = "FrameFive" },
        { (typeof(UISHAnyFrameMgr), "LoadSixBtn"), go => go.name = "FrameSix" },
        { (typeof(UISHAnyFrameMgr), "LoadArcBtn"), go => go.name = "FrameArc" },
        { (typeof(UISHAnyFrameMgr), "LoadOtherBtn"), go => go.name = "FrameOther" },
    };

    // Inspector values of the scene's behaviours that no code sets.
    static readonly Dictionary<Type, Action<MonoBehaviour>> Values = new Dictionary<Type, Action<MonoBehaviour>>
    {
        // The show-mode view turns the draw scene's 3D camera on and off.
        { typeof(CCShowModeView), b => { if (made.OfType<DrawBootstrap>().LastOrDefault() is DrawBootstrap d) ((CCShowModeView)b).Camera3DObj = d.Camera3DObject; } },
        // A drawn part's SelfManager stands for the part's own object where the code names no other (a prefab's reference to its root).
        { typeof(SelfManager), b => ((SelfManager)b).OwnGameObject = b.gameObject },
        // The draw scene's edit panels are its panel views.
        { typeof(CCModificationMgrView), b => { foreach (var panel in Panels) panel.Key.SetValue(b, made.Last(m => m != null && m.GetType() == panel.Value).gameObject); } },
        // The sunroom's reset button asks through the scene's reset dialog.
        { typeof(CtrBtnMgr), b => { if (made.OfType<DrawAnyFrameBootstrap>().LastOrDefault() is DrawAnyFrameBootstrap d) ((CtrBtnMgr)b).ResetConfirmObject = d.ResetConfirmObject; } },
        // The role panel opens only for an account that is both dealer and factory (Scene_Login.LoginToCC); the
        // register panel opens from its button, the cache and server notices show for a moment after a triple click.
        { typeof(Scene_Login), b => { var s = (Scene_Login)b; b.transform.Find("Canvas/Panel_SelectRole").gameObject.SetActive(false);
            s.registerPanel.SetActive(false); s.delInfo.SetActive(false); s.enviromentInfo.SetActive(false); } },
        // The update dialog is the version checker's update view: the view and its dialog on that object, the
        // checker's background and download panel its own.
        { typeof(CCVersionChecker), b =>
        {
            var c = (CCVersionChecker)b;
            var v = c.updateViewGameObject.GetComponent<CCVersionUpdateView>();
            (v.updateDialogGameObject, v.dialogBgGameObject, v.downLoadPanelGameObject) = (c.updateViewGameObject, c.background, c.downLoadPanel);
        } },
        // The sunroom's drag area: FingerGestures' drag recognizer on its object sends it OnDrag.
        { typeof(CCAnyFrameDragView), b => b.GetComponent<DragRecognizer>() },
        // The home order view's new-order form is the panel under its own object.
        { typeof(CCHomeOrderMgrView), b => ((CCHomeOrderMgrView)b).addSolutionPanel = ((CCHomeOrderMgrView)b).SelfGameObject.transform.Find("AddSolutionPanel").gameObject },
        // The home bottom bar's tabs are one toggle group: one tab on at a time.
        { typeof(CCHomeBottomFunView), b => Choice(b.transform.Find("ToggleGroup").gameObject, "Btn_ChatList Btn_AddressList Btn_CC Btn_SampleList Btn_Config") },
        // The map library that the home functions panel and UI manager open is the scene's library view.
        { typeof(CCHomeFunctionsView), b => ((CCHomeFunctionsView)b).MapDB = made.OfType<CCHomeMapsView>().Last(v => v != null).gameObject },
        { typeof(CCHomeUIMgrView), b => ((CCHomeUIMgrView)b).MapDB = made.OfType<CCHomeMapsView>().Last(v => v != null).gameObject },
        // The main screen's settings, resend-list and main-order-list buttons show those screens (the inspector
        // calls SetActive on them); its tabs hold the projects' and the products' panels, whose tiles act through it.
        // The projects' list asks through the main screen's confirm dialog (the products' has its own, in its tab).
        { typeof(CCMainView), b => { var v = (CCMainView)b; Opens<CCSettingView>(v, "settingButton"); Opens<CCOrderListView>(v, "orderListButton");
            Opens<CCMainOrderListView>(v, "mainOrderListButton"); Under<CCProjectsMgrView>(v.projectGameObject); Under<CCProjectDBView>(v.projectGameObject);
            Under<CCMapsMgrView>(v.mapGameObject);
            made.OfType<CCProjectsMgrView>().Last(t => t != null).confirmView = v.confirmViewGameObject.GetComponent<CCMainConfirmView>(); } },
        // The rows' operation panels and buttons start hidden; the more or operation button shows them.
        { typeof(CCProjectItemView), b => ((CCProjectItemView)b).operationPanel.SetActive(false) },
        { typeof(CCProductItemView), b => ((CCProductItemView)b).operationPanel.SetActive(false) },
        { typeof(CCFactoryMapItemView), b => ((CCFactoryMapItemView)b).operationPanel.SetActive(false) },
        { typeof(CCLeftMgrItemView), b => { ((CCLeftMgrItemView)b).renameButtonGameObject.SetActive(false); ((CCLeftMgrItemView)b).deleteButtonGameObject.SetActive(false); } },
        { typeof(CCProjectLeftMgrItemView), b => { ((CCProjectLeftMgrItemView)b).editButtonGameObject.SetActive(false); ((CCProjectLeftMgrItemView)b).deleteButtonGameObject.SetActive(false); } },
    };

    // Tool buttons a scene holds several of, one per command its inspector sets in the view's type
    // field; each object is named after its command.
    static readonly Dictionary<Type, string> Tools = new Dictionary<Type, string>
    {
        { typeof(CCOpeEleAnyBarView), "Create_AnyVBar Create_AnyHBar" },
        { typeof(CCOpeEleAnySingleDrawView), "Create_AnyGlass Create_AnyFlyScreen Create_AnyWall Create_AnyGRB" },
        { typeof(CCOpeEleAnyGalsarenDrawBaseView), "Create_AnyGlassLeaf Create_AnyScreenLeaf Create_AnyDoubleGlassLeaf Create_AnyDoubleScreenLeaf " +
            "Create_AnyHQB Create_AnyLeafDoor Create_AnyDoubleLeafDoor" },
        { typeof(CCOpeEleAnySashView), "Create_AnyGlassSashs Create_AnySashDoor" },
        { typeof(CCSHOpeEleView), "Undo Redo Delete" },
        { typeof(CCOpeEleView), "Undo Redo Delete" },
        { typeof(CCOpeEleBarView), "Create_HBar Create_VBar" },
        { typeof(CCOpeEleGlassView), "Create_Glass" },
        { typeof(CCOpeEleFlyScreenView), "Create_FlyScreen" },
        { typeof(CCOpeEleGlassLeafView), "Create_GlassLeaf" },
        { typeof(CCOpeEleScreenLeafView), "Create_ScreenLeaf" },
        { typeof(CCOpeEleDoubleGlassLeafView), "Create_DoubleGlassLeaf" },
        { typeof(CCOpeEleDoubleScreenLeafView), "Create_DoubleScreenLeaf" },
        { typeof(CCOpeEleGlassSashView), "Create_GlassSashs" },
        { typeof(CCOpeEleScreenSashView), "Create_ScreenSashs" },
        { typeof(CCOpeEleGlassFoldLeafView), "Create_FoldLeaf" },
        { typeof(CCOpeEleLeafInLeafView), "Create_LeafInLeaf" },
        { typeof(CCOpeEleWallView), "Create_Wall" },
    };

    // Handlers the scene and prefab files wire in the inspector (a control's event calls them, no code
    // does): "method" is a placeholder child named after it, "field:method" the object of that field
    // or path. The control follows the method's parameter: none a Button, bool a Toggle, int a
    // Dropdown (options 0-9), string an InputField.
    static readonly Dictionary<Type, string> Inspector = new Dictionary<Type, string>
    {
        // The factory scene, its dialogs and list rows.
        { typeof(CCMainView), "sendOrderBtn:onSendOrderButtonClicked projectButtonGameObject:onType1ButtonClicked mapButtonGameObject:onType2ButtonClicked " +
            "onRefreshButtonClicked onImportButtonClicked onAddButtonClicked onOpenCameraClicked onProjectSelectButtonClicked onProductSelectButtonClicked " +
            "onDeleteButtonClicked onCopyButtonClicked onMoveToButtonClicked onCancelButtonClicked onShowMineViewButtonClicked DoOpenShowPanel DoLoadRemoteData" },
        { typeof(CCMapsMgrView), "onAddButtonClicked" },
        { typeof(CCProjectsMgrView), "onAddButtonClicked" },
        { typeof(CCFactoryMapDBView), "DoDraw DoDelete" },
        { typeof(CCSettingView), "boShanButtonGameObject:onBoShanButtonClicked shaShanButtonGameObject:onShaShanButtonClicked dataButtonGameObject:onDataSettingButtonClicked " +
            "paraButtonGameObject:onParaSettingButtonClicked onBackButtonClicked onClearPrjectButtonClicked onClearPrductButtonClicked onClearOrderButtonClicked onClearAllButtonClicked" },
        { typeof(CCMainConfirmView), "onOkButtonClicked onCancelButtonClicked" },
        { typeof(CCMainGetnameView), "onOkButtonClicked onCancelButtonClicked" },
        { typeof(CCMainImportView), "onOkButtonClicked onCancelButtonClicked" },
        { typeof(CCMainMoveToView), "onOkButtonClicked onCancelButtonClicked" },
        { typeof(CCMainProjectInfoView), "onOkButtonClicked onCancelButtonClicked" },
        { typeof(CCMainRenameView), "onOkButtonClicked onCancelButtonClicked" },
        { typeof(CCOrderDetailView), "onOkButtonClicked onCancelButtonClicked onPriceButtonClicked" },
        { typeof(CCOrderPriceView), "onOrderListButtonClicked" },
        { typeof(CCOrderListView), "onBackButtonClicked" },
        { typeof(CCMainOrderListView), "onBackButtonClicked" },
        { typeof(CCMineView), "onCloseButtonClicked" },
        { typeof(QRScaner), "DoExit" },
        { typeof(ConfirmationsMgr), "CloseConfirm DoSignature OnPreConfirm OnNextConfirm" },
        { typeof(CCChildOrderMgr), "DoClose" },
        { typeof(WriteGUIMgr), "DoClean DoSave" },
        { typeof(CCProductItemView), "moreButton:onMoreButtonClicked selectPanel:onSelectedPanelClicked operationPanel/onDeleteButton1Clicked:onDeleteButton1Clicked " +
            "operationPanel/onCopyButton1Clicked:onCopyButton1Clicked operationPanel/onMoveToButton1Clicked:onMoveToButton1Clicked operationPanel/onRenameButton1Clicked:onRenameButton1Clicked" },
        { typeof(CCProjectItemView), "moreButton:onMoreButtonClicked selectPanel:onSelectedPanelClicked operationPanel/onDeleteButtonClicked:onDeleteButtonClicked " +
            "operationPanel/onCopyButtonClicked:onCopyButtonClicked operationPanel/onMoveToButtonClicked:onMoveToButtonClicked operationPanel/onRenameButtonClicked:onRenameButtonClicked" },
        { typeof(CCMapItemView), "onSelectedPanelClicked" },
        { typeof(CCFactoryMapItemView), "moreButton:onMoreButtonClicked operationPanel/onDeleteButton1Clicked:onDeleteButton1Clicked operationPanel/onRenameButton1Clicked:onRenameButton1Clicked" },
        { typeof(CCLeftMgrItemView), "itemButtonGameObject:onItemButtonClicked operationButtonGameObject:onOperationButtonClicked " +
            "renameButtonGameObject:onRenameButtonClicked deleteButtonGameObject:onDeleteButtonClicked" },
        { typeof(CCProjectLeftMgrItemView), "itemButtonGameObject:onItemButtonClicked editButtonGameObject:onEditButtonClicked deleteButtonGameObject:onDeleteButtonClicked onOperationButtonClicked" },
        { typeof(CCOrderListItemView), "onResendButtonClicked" },
        // The draw scene.
        { typeof(CCCenterView), "DoRender" },
        { typeof(CCCaptureCameraView), "SignalRender SendBtnObject:SendSolraTro" },
        { typeof(CCLeftMenuMgrView), "DrawTool/ShowBtn:DoBtnShowClicked DrawToolImage:DoDrawTool ColorToolImage:DoColorTool" },
        { typeof(CCDrawColorView), "DoClick_InRoom DoClick_InProfile DoClick_InGlass DoClick_InLock DoClick_InHinger" },
        { typeof(CCShowModeView), "DoOpenPanel" },
        { typeof(CCVersionUpdateView), "onOkButtonClicked onCancelButtonClicked" },
        { typeof(CCBlueToothInput), "liangChiBaoButton:onShowBlueToothButtonClicked onStartMeasureButtonClicked" },
        { typeof(ColorSetMgr), "DoClickInTexture" },
        { typeof(ProfileColorMgr), "ClickBtn DoClosePanel" },
        { typeof(GUISecurityFrameCreate), "DoArrow OnButtonOk OnButtonCancel" },
        { typeof(GUIUniformGlassCreate), "DoArrow OnButtonOk OnButtonCancel" },
        // The sunroom editor.
        { typeof(CtrBtnMgr), "DoExit DoReload" },
        { typeof(CCSHLeftMenuMgrView), "UpdateDrawToolPanel UpdateFastToolPanel" },
        { typeof(CCSHUIAnyLeafView), "DoOpenMethodChange DoInOpenChange DoOutOpenChange" },
        { typeof(CCSHUIAnyDoubleLeafView), "DoOpenMethodChange" },
        { typeof(SHGUIArcUniformMgr), "DoSetType OnButtonOk OnButtonCancel" },
        { typeof(SashTypeManager), "SelectSashType" },
    };

    // Scene behaviours whose objects start hidden: the factory scene's settings, order form, order lists and quote open from its screens.
    static readonly HashSet<Type> Hidden = new HashSet<Type>
        { typeof(CCSettingView), typeof(CCOrderDetailView), typeof(CCOrderListView), typeof(CCMainOrderListView), typeof(CCOrderPriceView) };

    // Fields that name an object of the scene another field or behaviour has (the panel a view hides or another shows).
    static readonly Dictionary<(Type, string), Func<GameObject>> Same = new Dictionary<(Type, string), Func<GameObject>>
    {
        { (typeof(CCOrderListView), "orderListViewGameObject"), Own<CCOrderListView> },
        { (typeof(CCOrderPriceView), "orderListViewGameObject"), Own<CCOrderListView> },
        { (typeof(CCMainOrderListView), "mainOrderObject"), Own<CCMainOrderListView> },
        { (typeof(CCSettingView), "settingViewGameObject"), Own<CCSettingView> },
        { (typeof(CCMainView), "moveToViewGameObject"), Own<CCMainMoveToView> },
        // The draw scene's security frame panel hides and shows itself.
        { (typeof(CCUISecurityFrameView), "SelfGameObject"), Own<CCUISecurityFrameView> },
        // The factory scene's one sync overlay: the root shows it while a sync is due, the sync's view runs its bar and hides it
        // (SyncServerData, an older overlay script, is left out: it resets the shared progress when it ends, which stops that bar).
        { (typeof(CCLocalDataView), "targetSyncServer"), () => made.OfType<CCMainRoot>().LastOrDefault(r => r != null)?.targetSyncServer },
        // The home settings screen is its view's object: the functions panel's settings button shows it, its return button hides it.
        { (typeof(CCHomeFunctionsView), "Setting"), Own<CCHomeSettingView> },
        { (typeof(CCHomeSettingView), "SelfGameObject"), Own<CCHomeSettingView> },
        // The home map library is its view's object too: the functions panel shows it, its return button hides it.
        { (typeof(CCHomeMapsView), "selfGameObject"), Own<CCHomeMapsView> },
    };

    // The arc wall panels' rows, which their fields name otherwise.
    static readonly Dictionary<string, string> Rows = new Dictionary<string, string>
        { { "CASCount", "ArcSCount" }, { "CASInOutDis", "ArcSDis" }, { "CASFrameDis", "ArcSFrameDis" } };

    // The object of the scene's T.
    static GameObject Own<T>() where T : MonoBehaviour => made.OfType<T>().LastOrDefault(m => m != null && Host.InScene(m.gameObject))?.gameObject;

    // The draw scene's edit panels, hidden until CCModificationMgrView opens one: its field ModiX holds CCUIXView (ModiSash CCUIBaseSashView).
    static readonly Dictionary<FieldInfo, Type> Panels = typeof(CCModificationMgrView).GetFields().Where(f => f.Name.StartsWith("Modi")).ToDictionary(f => f,
        f => typeof(CCUIFrameView).Assembly.GetType("Assets.Scripts.Views.CCUI" + f.Name.Substring(4) + "View") ?? typeof(CCUIFrameView).Assembly.GetType("Assets.Scripts.Views.CCUIBase" + f.Name.Substring(4) + "View"));

    // Prefabs (Resources paths) and what they hold that no lookup makes.
    static readonly Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>
    {
        // A sliding leaf's first child is its opening arrow.
        { "Prefab/GlassSashLeaf", go => go.transform.Find("Arrow") },
        { "Prefab/ScreenSashLeaf", go => go.transform.Find("Arrow") },
        // A double leaf holds its two leaves, told apart by name.
        { "Prefab/DoubleGlassLeaf", go => { go.transform.Find("LeftGlassLeaf"); go.transform.Find("RightGlassLeaf"); } },
        { "Prefab/DoubleScreenLeaf", go => { go.transform.Find("LeftScreenLeaf"); go.transform.Find("RightScreenLeaf"); } },
        // A sunroom frame's size labels: a click on their value (CValue) edits it, by the collider there;
        // a mullion's span labels edit the span (BarValue), an arc's label its bar (ArcBarValue). The
        // rows of labels along a side lie 0.06 m apart, so a value's collider is that deep.
        { "Prefab/AnyFrame/InfoLabel/AnyFrameHInfo", go => ClickArea(go.transform.Find("CValue"), "FrameValue", 0.15f, 0.03f) },
        { "Prefab/AnyFrame/InfoLabel/AnyFrameVInfo", go => ClickArea(go.transform.Find("CValue"), "FrameValue", 0.03f, 0.15f) },
        { "Prefab/AnyFrame/InfoLabel/AnyHInfo", go => ClickArea(go.transform.Find("CValue"), "BarValue", 0.15f, 0.03f) },
        { "Prefab/AnyFrame/InfoLabel/AnyVInfo", go => ClickArea(go.transform.Find("CValue"), "BarValue", 0.03f, 0.15f) },
        { "Prefab/AnyFrame/InfoLabel/AnyArcInfo", go => ClickArea(go.transform.Find("CValue"), "ArcBarValue") },
        // A frame's corner point holds its renderer, its PosPointData and a 0.1 m square collider in front
        // of the bars, and nothing else: a click there selects the point itself.
        { "Prefab/AnyFrame/PosPoint", go => { if (Host.Complete(go)) { go.AddComponent<MeshRenderer>(); go.AddComponent<PosPointData>(); Collider(go, 0.05f, 0.05f, -0.1f); } } },
        // A frame's dimension label shows its value (CValue), clicked on a collider named after the label.
        { "Prefab/FrameHDownInfo", go => ClickArea(go.transform.Find("CValue"), "FrameHDownValue") },
        { "Prefab/FrameVRightInfo", go => ClickArea(go.transform.Find("CValue"), "FrameVRightValue") },
        { "Prefab/FrameHUpInfo", go => ClickArea(go.transform.Find("CValue"), "FrameHUpValue") },
        { "Prefab/FrameVLeftInfo", go => ClickArea(go.transform.Find("CValue"), "FrameVLeftValue") },
        // A mullion's and a transom's span labels (along the top, down the left side).
        { "Prefab/HUpInfo", go => ClickArea(go.transform.Find("CValue"), "HUpValue") },
        { "Prefab/VLeftInfo", go => ClickArea(go.transform.Find("CValue"), "VLeftValue") },
    };

    // A child holding a collider facing the camera (0.3 x 0.15 m unless given half its width and height),
    // and nothing else: not a placeholder, so the click's look-up of a SelfManager on it finds none.
    static void ClickArea(Transform parent, string name, float w = 0.15f, float h = 0.075f)
    {
        if (parent.Cast<Transform>().Any(child => child.name == name)) return;
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        Collider(go, w, h, 0);
    }

    // A mesh collider facing the camera: a rectangle of half width w and half height h, at z from the object.
    static void Collider(GameObject go, float w, float h, float z)
    {
        var mesh = new Mesh { vertices = new[] { new Vector3(-w, -h, z), new Vector3(-w, h, z), new Vector3(w, h, z), new Vector3(w, -h, z) } };
        mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
        go.AddComponent<MeshFilter>().mesh = mesh;
        go.AddComponent<MeshCollider>();
    }

    static void Counts(GameObject go) =>
        go.GetComponent<Dropdown>().options.AddRange(Enumerable.Range(2, 8).Select(n => new Dropdown.OptionData { text = n.ToString() }));

    // A leaf's opening angles in whole degrees.
    static void Angles(GameObject go)
    {
        var s = go.GetComponent<Slider>();
        (s.minValue, s.maxValue, s.wholeNumbers) = (0, 90, true);
    }

    // Toggles named so under the object, one of them on at a time.
    static void Choice(GameObject go, string toggles)
    {
        foreach (var name in toggles.Split(' ')) go.transform.Find(name).GetComponent<Toggle>().group = go.GetComponent<ToggleGroup>();
    }

    // A tool button: named after its command, which is its view's inspector type.
    static void Tool(MonoBehaviour view, string command)
    {
        view.name = command;
        var type = view.GetType().GetField("type");
        if (Tools.ContainsKey(view.GetType())) type.SetValue(view, Enum.Parse(type.FieldType, command));
    }

    // The button, a child of the main screen, shows the scene's T.
    static void Opens<T>(CCMainView v, string button) where T : MonoBehaviour => v.transform.Find(button).GetComponent<Button>().onClick.AddListener(
        () => made.OfType<T>().Last(t => t != null).gameObject.SetActive(true));

    // The scene's T goes under the panel.
    static void Under<T>(GameObject panel) where T : MonoBehaviour => made.OfType<T>().Last(t => t != null).transform.SetParent(panel.transform, false);

    // A child object named after the type, holding it.
    static void Part<T>(GameObject go) where T : Component => go.transform.Find(typeof(T).Name).GetComponent<T>();

    static void MainCamera(GameObject go)
    {
        FacingTheDrawing(go);
        go.tag = "MainCamera";
    }

    // An orthographic camera 10 m in front of the drawing plane (z 0), facing it.
    static void FacingTheDrawing(GameObject go)
    {
        go.GetComponent<Camera>().orthographic = true;
        go.transform.position = new Vector3(0, 0, -10);
    }

    /// <summary>Asks for a scene by name or build index; it loads at the end of the next frame.</summary>
    public static bool Load(string nameOrIndex)
    {
        Host.BuildScenes = BuildScenes;
        Host.SceneBuilder = Build;
        string name = int.TryParse(nameOrIndex, out int index) && index >= 0 && index < BuildScenes.Length
            ? BuildScenes[index] : nameOrIndex;
        if (!Roots.ContainsKey(name)) return false;
        // A scene the login leads to, started first, finds what the login's start-up helpers leave:
        // they run in the frame before it loads.
        if (name != BuildScenes[0] && name != "DrawAnyFrameBootstrap" && VirtualCCHelper.LocalDBFolderPath == null)
        {
            int first = made.Count;
            foreach (var t in StartUp) Create(t, null);
            Wake(first);
        }
        SceneManager.LoadScene(name);
        return true;
    }

    // The program's behaviours the player made or filled, the first of a type in a scene standing
    // for it where another's inspector references that type.
    static readonly List<MonoBehaviour> made = new List<MonoBehaviour>();

    // A behaviour a placeholder gains when it is looked up gets its references as a scene's does.
    static Scenes() => Host.FillReferences = b =>
    {
        if (b.GetType().Assembly != typeof(CCLoginRoot).Assembly) return;
        made.Add(b);
        int first = made.Count;
        Fill(b);
        Wake(first);
    };

    /// <summary>
    /// Fills a newly loaded scene: one object per root behaviour, their inspector references set,
    /// then woken; then one object per view type that each context binds to a mediator.
    /// </summary>
    static void Build(string name)
    {
        made.RemoveAll(b => b == null);
        wired.RemoveWhere(b => b == null);
        foreach (var prefab in Prefabs) prefab.Value((GameObject)Resources.Load(prefab.Key, typeof(GameObject)));
        int first = made.Count;
        if (OwnMainCamera.Contains(name)) MainCamera(Host.Placeholder("Main Camera"));
        var roots = new List<MonoBehaviour>();
        foreach (var t in Roots[name])
            roots.Add(Create(t, typeof(View).IsAssignableFrom(t) ? roots.OfType<ContextView>().First().transform : null));
        Wake(first);
        foreach (var cv in roots.OfType<ContextView>().ToList())
        {
            // A view that a root's reference already brought into the scene is not made twice.
            if (cv.context is MVCSContext context)
            {
                first = made.Count;
                foreach (var t in context.mediationBinder.BoundViews.Where(t => !made.Any(b => b != null && b.GetType() == t && Host.InScene(b.gameObject))))
                    foreach (var command in Tools.TryGetValue(t, out var commands) ? commands.Split(' ') : new[] { t.Name })
                        Tool(Create(t, cv.transform), command);
                Wake(first);
            }
        }
    }

    // An inactive placeholder object holding the behaviour; Wake fills and activates it.
    static MonoBehaviour Create(Type type, Transform parent)
    {
        var go = Host.Placeholder(type.Name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        var b = (MonoBehaviour)go.AddComponent(type);
        made.Add(b);
        return b;
    }

    // Fills the behaviours made from index first on (their references may make more), then wakes them.
    static void Wake(int first)
    {
        for (int i = first; i < made.Count; i++) Fill(made[i]);
        int last = made.Count;
        for (int i = first; i < last; i++) made[i].gameObject.SetActive(!Hidden.Contains(made[i].GetType()) && !Panels.ContainsValue(made[i].GetType()));
    }

    /// <summary>
    /// Sets what a scene's inspector would: each null public or [SerializeField] field gets the
    /// program's behaviour of its type already in the scene, else a placeholder object of its type
    /// (holding what Parts gives it); strings, arrays and lists come empty, as Unity's serializer
    /// leaves them.
    /// </summary>
    static void Fill(MonoBehaviour b)
    {
        // A draw edit panel is its own SelfObject (it opens by activating its object, and closes
        // itself), its XInputObject is its row Group/X (the arc wall rows as Rows names them), whose
        // input field the panel reads, and its _arcHeightInput is the input field of Group/ArcHeight.
        if (Panels.ContainsValue(b.GetType()))
        {
            foreach (var f in b.GetType().GetFields().Where(f => f.FieldType == typeof(GameObject) && (f.Name == "SelfObject" || f.Name.EndsWith("InputObject"))))
            {
                string row = f.Name.Replace("InputObject", "");
                f.SetValue(b, f.Name == "SelfObject" ? b.gameObject : b.transform.Find("Group/" + (Rows.TryGetValue(row, out var named) ? named : row)).gameObject);
            }
            b.GetType().GetField("_arcHeightInput")?.SetValue(b, b.transform.Find("Group/ArcHeight/InputField").GetComponent<InputField>());
        }
        for (var t = b.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
        {
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || f.GetValue(b) != null) continue;
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                object value = Blank(f.FieldType, f.Name, b);
                if (value != null) f.SetValue(b, value);
            }
        }
        if (Values.TryGetValue(b.GetType(), out var set)) set(b);
        if (Inspector.TryGetValue(b.GetType(), out var calls) && wired.Add(b)) Wire(b, calls);
    }

    // Behaviours whose inspector calls are hooked (one a lookup adds while another is filled is filled twice).
    static readonly HashSet<MonoBehaviour> wired = new HashSet<MonoBehaviour>();

    /// <summary>Hooks each inspector-wired handler of the behaviour to its control's event.</summary>
    static void Wire(MonoBehaviour b, string calls)
    {
        foreach (var call in calls.Split(' '))
        {
            string[] parts = call.Split(':');
            var m = b.GetType().GetMethods().First(x => x.Name == parts[^1] && x.GetParameters().Length <= 1);
            var go = (b.GetType().GetField(parts[0])?.GetValue(b) switch { GameObject g => g, Component c => c.gameObject, _ => null })
                ?? b.transform.Find(parts[0]).gameObject;
            switch (m.GetParameters().FirstOrDefault()?.ParameterType.Name)
            {
                case null: go.GetComponent<Button>().onClick.AddListener((UnityAction)m.CreateDelegate(typeof(UnityAction), b)); break;
                case "Boolean": Hook(go.GetComponent<Toggle>().onValueChanged, b, m); break;
                case "Int32":
                    // It starts at the last option, so a pick of any other calls the handler.
                    var list = go.GetComponent<Dropdown>();
                    list.options.AddRange(Enumerable.Range(0, 10).Select(i => new Dropdown.OptionData { text = i.ToString() }));
                    list.value = 9;
                    Hook(list.onValueChanged, b, m);
                    break;
                default: Hook(go.GetComponent<InputField>().onValueChanged, b, m); break;
            }
        }
    }

    static void Hook<T>(UnityEvent<T> e, MonoBehaviour b, MethodInfo m) => e.AddListener((UnityAction<T>)m.CreateDelegate(typeof(UnityAction<T>), b));

    static object Blank(Type type, string name, MonoBehaviour owner)
    {
        if (type == typeof(string)) return "";
        if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
        if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType && !type.IsAbstract) return Activator.CreateInstance(type);
        if (!typeof(UnityEngine.Object).IsAssignableFrom(type) || type.IsAbstract) return null;
        if (typeof(MonoBehaviour).IsAssignableFrom(type) && type.Assembly == typeof(CCLoginRoot).Assembly)
        {
            // A prefab's references stay within the prefab.
            var found = Host.InScene(owner.gameObject)
                ? made.FirstOrDefault(m => m != null && type.IsInstanceOfType(m) && Host.InScene(m.gameObject)) : null;
            return found ?? Create(type, owner.transform);
        }
        if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject)) return Activator.CreateInstance(type, true);
        if (Same.TryGetValue((owner.GetType(), name), out var same) && same() is GameObject own) return type == typeof(Transform) ? own.transform : own;
        var go = Host.Placeholder(name);
        go.transform.SetParent(owner.transform, false);
        object value = type == typeof(GameObject) ? go : go.AddComponent(type);
        for (var t = owner.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            if (Parts.TryGetValue((t, name), out var part)) part(go);
        return value;
    }
}
