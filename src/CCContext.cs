/*
 * Configures the StrangeIoC context for the drawing scene. It swaps the default command binder for
 * a signal-based one, registers shared signal singletons, pairs each view type with its mediator
 * and ties some signals to commands. The framework calls addCoreComponents, then mapBindings, then
 * Launch. mapBindings fills the model, view and controller bindings in that order. Launch then
 * dispatches MS_Init, which starts the scene through Cmd_Draw_Init. Views and commands reach each
 * other through injected signals, so a dispatch in one class is heard by listeners in every class
 * that injected the same signal instance.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Controllers;
using Assets.Scripts.Signals;
using Assets.Scripts.Views;
using strange.extensions.context.impl;
using strange.extensions.injector.api;

public class CCContext : MVCSContext
{
    /// <summary>
    /// Passing the MonoBehaviour to the base constructor starts the context at once, so
    /// addCoreComponents, mapBindings and Launch all run inside this constructor call.
    /// </summary>
    public CCContext(UnityEngine.MonoBehaviour contextView) : base(contextView)
    {
    }

    protected override void addCoreComponents()
    {
        base.addCoreComponents();

        // Replacing the default command binder with SignalCommandBinder lets commandBinder bind
        // signal types such as MS_Init to commands. The base call has to run first so that there
        // is a default binding to remove.
        injectionBinder.Unbind<strange.extensions.command.api.ICommandBinder>();
        // One shared binder instance serves the commandBinder property and every command binding
        // made in mapController.
        injectionBinder.Bind<strange.extensions.command.api.ICommandBinder>().To<strange.extensions.command.impl.SignalCommandBinder>().ToSingleton();
    }

    public override void Launch()
    {
        // base.Launch runs after mapBindings, so MS_Init is already tied to Cmd_Draw_Init when it
        // is resolved on the next line.
        base.Launch();

        // The instance resolved here is the signal the command binder listens to, so dispatching
        // it executes the bound command.
        var startSignal = injectionBinder.GetInstance<MS_Init>();
        // Because the MS_Init binding is marked Once, this first dispatch runs Cmd_Draw_Init and
        // then drops the binding; any later MS_Init dispatch runs no command.
        startSignal.Dispatch();
        UnityEngine.Debug.Log("Launch");
    }

    protected override void mapBindings()
    {
        base.mapBindings();

        // Model bindings come first, so the singleton signals exist before views and commands are
        // mapped. MS_Draw_FX in particular is bound here before it is tied to a command in
        // mapController.
        mapModel();
        mapView();
        mapController();
        UnityEngine.Debug.Log("mapBindings");

    }

    /// <summary>
    /// Each signal bound here runs its command on every dispatch, with the dispatch arguments
    /// available to the command. MS_Init is the only one limited to a single run.
    /// </summary>
    private void mapController()
    {
        commandBinder.Bind<MS_Draw_RenderSolraTro>().To<Cmd_Draw_RenderSolraTro>();
        commandBinder.Bind<MS_Init>().To<Cmd_Draw_Init>().Once();
        commandBinder.Bind<MS_Draw_Save>().To<Cmd_Draw_Save>();
        commandBinder.Bind<MS_Draw_DoAnimation>().To<Cmd_Draw_DoAniamtion>();
        commandBinder.Bind<MS_Draw_DoRequestPhoto>().To<Cmd_Draw_DoTakePhoto>();
        // MS_Draw_FX also has a singleton injection binding in mapModel. Code that injects it can
        // therefore dispatch it to run Cmd_Draw_FX.
        commandBinder.Bind<MS_Draw_FX>().To<Cmd_Draw_FX>();
    }

    /// <summary>
    /// When a view of a listed type registers with the context, the mediation binder creates its
    /// paired mediator and injects it. A view type missing from this list gets no mediator, so a
    /// new view class must be bound here before its signals are wired.
    /// </summary>
    private void mapView()
    {
        mediationBinder.Bind<CCBarView>().To<CCBarMediator>();
        mediationBinder.Bind<CCArcBarView>().To<CCArcBarMediator>();
        mediationBinder.Bind<CCDrawInfoCenterView>().To<CCDrawInfoCenterMediator>();
        mediationBinder.Bind<CCCenterView>().To<CCCenterMediator>();
        mediationBinder.Bind<CCMessageCenterView>().To<CCMessageCenterMediator>();
        mediationBinder.Bind<CCDrawToolView>().To<CCDrawToolMediator>();
        mediationBinder.Bind<CCModificationMgrView>().To<CCModificationMgrMediator>();
        mediationBinder.Bind<CCShowModeView>().To<CCShowModeMediator>();
        mediationBinder.Bind<CCCaptureCameraView>().To<CCCaptureCameraViewMediator>();
        mediationBinder.Bind<CCLeftMenuMgrView>().To<CCLeftMenuMgrMediator>();

        mediationBinder.Bind<CCOpeEleView>().To<CCOpeEleMediator>();
        mediationBinder.Bind<CCRayCastView>().To<CCRayCastMediator>();

        mediationBinder.Bind<CCOpeEleFrameView>().To<CCOpeEleFrameMediator>();
        mediationBinder.Bind<CCOpeEleBarView>().To<CCOpeEleBarMediator>();

        mediationBinder.Bind<CCOpeEleGlassView>().To<CCOpeEleGlassMediator>();
        mediationBinder.Bind<CCOpeEleFlyScreenView>().To<CCOpeEleFlyScreenMediator>();
        mediationBinder.Bind<CCOpeEleGlassLeafView>().To<CCOpeEleGlassLeafMediator>();
        mediationBinder.Bind<CCOpeEleScreenLeafView>().To<CCOpeEleScreenLeafMediator>();
        mediationBinder.Bind<CCOpeEleDoubleGlassLeafView>().To<CCOpeEleDoubleGlassLeafMediator>();
        mediationBinder.Bind<CCOpeEleDoubleScreenLeafView>().To<CCOpeEleDoubleScreenLeafMediator>();

        mediationBinder.Bind<CCOpeEleGlassSashView>().To<CCOpeEleGlassSashMediator>();
        mediationBinder.Bind<CCOpeEleScreenSashView>().To<CCOpeEleScreenSashMediator>();

        mediationBinder.Bind<CCOpeEleGlassFoldLeafView>().To<CCOpeEleGlassFoldLeafMediator>();


        mediationBinder.Bind<CCOpeEleLeafInLeafView>().To<CCOpeEleLeafInLeafMediator>();
       
        mediationBinder.Bind<CCOpeEleUniformGlassView>().To<CCOpeEleUniformGlassMediator>();
        mediationBinder.Bind<CCOpeEleUniformView>().To<CCOpeEleUniformMediator>();
        mediationBinder.Bind<CCOpeEleSecurityFrameView>().To<CCOpeEleSecurityFrameMediator>();
        mediationBinder.Bind<CCOpeEleWallView>().To<CCOpeEleWallMediator>();
        mediationBinder.Bind<CCUIBaseSashView>().To<CCUIBaseSashMediator>();

        mediationBinder.Bind<CCUIWallView>().To<CCUIWallMediator>();

        // The CCUIFrame variants and their Ancillary counterparts are each bound one to one.
        // Adding a frame variant needs both its plain and its Ancillary pair listed, or that view
        // stays without a mediator.
        mediationBinder.Bind<CCUIFrameView>().To<CCUIFrameMediator>();
        mediationBinder.Bind<CCUIFrameBEWView>().To<CCUIFrameBEWMediator>();
        mediationBinder.Bind<CCUIFrameTRView>().To<CCUIFrameTRMediator>();
        mediationBinder.Bind<CCUIFrameSAView>().To<CCUIFrameSAMediator>();
        mediationBinder.Bind<CCUIFrameCAView>().To<CCUIFrameCAMediator>();
        mediationBinder.Bind<CCUIFrameCASView>().To<CCUIFrameCASMediator>();

        mediationBinder.Bind<CCUIFrameAncillaryView>().To<CCUIFrameAncillaryMediator>();
        mediationBinder.Bind<CCUIFrameBEWAncillaryView>().To<CCUIFrameBEWAncillaryMediator>();
        mediationBinder.Bind<CCUIFrameTRAncillaryView>().To<CCUIFrameTRAncillaryMediator>();
        mediationBinder.Bind<CCUIFrameSAAncillaryView>().To<CCUIFrameSAAncillaryMediator>();
        mediationBinder.Bind<CCUIFrameCAAncillaryView>().To<CCUIFrameCAAncillaryMediator>();
        mediationBinder.Bind<CCUIFrameCASAncillaryView>().To<CCUIFrameCASAncillaryMediator>();

        mediationBinder.Bind<CCUILeafInLeafView>().To<CCUILeafInLeafMediator>();

        mediationBinder.Bind<CCUIJoinBarView>().To<CCUIJoinBarMediator>();
        mediationBinder.Bind<CCUICornerBarGroupView>().To<CCUICornerBarGroupMediator>();
        mediationBinder.Bind<CCUIFrameAView>().To<CCUIFrameAMediator>();
        mediationBinder.Bind<CCUIFrameUCView>().To<CCUIFrameUCMediator>();
        mediationBinder.Bind<CCUIGlassView>().To<CCUIGlassMediator>();
        mediationBinder.Bind<CCUIFrameTFView>().To<CCUIFrameTFMediator>();
        mediationBinder.Bind<CCUISecurityFrameView>().To<CCUISecurityFrameMediator>();

        mediationBinder.Bind<CCUIBarView>().To<CCUIBarMediator>();//横梁
        mediationBinder.Bind<CCUILeafView>().To<CCUILeafMediator>();//叶扇
        mediationBinder.Bind<CCUIDoubleLeafView>().To<CCUIDoubleLeafMediator>();//叶扇
        mediationBinder.Bind<CCOrderPriceView>().To<CCOrderPriceMediator>();
        mediationBinder.Bind<CCUIFoldLeafView>().To<CCUIFoldLeafMediator>();

        mediationBinder.Bind<CCUIBarAncillaryView>().To<CCUIBarAncillaryMediator>();
        mediationBinder.Bind<CCUIBackgroundView>().To<CCUIBackgroundMediator>();
        mediationBinder.Bind<CCVersionUpdateView>().To<CCVersionUpdateMediator>();

        mediationBinder.Bind<CCTopMenuView>().To<CCTopMenuMediator>();

        mediationBinder.Bind<CCTopSecondMenuView>().To<CCTopSecondMenuMediator>();

        mediationBinder.Bind<CCDrawColorView>().To<CCDrawColorMediator>();
        mediationBinder.Bind<CCDrawOrderFormatView>().To<CCDrawOrderFormatMediator>();

        mediationBinder.Bind<CC3DRoomView>().To<CC3DRoomMediator>();

        mediationBinder.Bind<CCMenuView>().To<CCMenuMediator>();

        mediationBinder.Bind<CCRoomPhotoView>().To<CCRoomPhotoMediator>();

        mediationBinder.Bind<CCCADGroupView>().To<CCCADGroupMediator>();
    }

    /// <summary>
    /// These signals have no command of their own and act as shared channels between mediators and
    /// commands. ToSingleton gives every injection point the same instance, which is what lets a
    /// listener added in one mediator hear a dispatch from another. Removing a line here leaves
    /// every class that injects that signal without a binding.
    /// </summary>
    private void mapModel()
    {
        injectionBinder.Bind<MS_CommandCtr>().ToSingleton();

        injectionBinder.Bind<MS_UpdateBar>().ToSingleton();
        injectionBinder.Bind<MS_UpdateLeaf>().ToSingleton();

        injectionBinder.Bind<MS_LoadModel>().ToSingleton();

        injectionBinder.Bind<MS_Message>().ToSingleton();
        injectionBinder.Bind<MS_AutoModi>().ToSingleton();

        injectionBinder.Bind<MS_ResetDrawTool>().ToSingleton();

        injectionBinder.Bind<MS_DoubleClicked>().ToSingleton();
        injectionBinder.Bind<MS_BackgroundClicked>().ToSingleton();
        injectionBinder.Bind<MS_Return>().ToSingleton();

        injectionBinder.Bind<MS_Draw_Info>().ToSingleton();

        injectionBinder.Bind<MS_Draw_ColorPanelOpen>().ToSingleton();
        injectionBinder.Bind<MS_Draw_DoEnterRoom>().ToSingleton();
        injectionBinder.Bind<MS_Draw_DoExitRoom>().ToSingleton();

        injectionBinder.Bind<MS_Draw_DoResponsePhoto>().ToSingleton();

        injectionBinder.Bind<MS_Draw_GenCAD>().ToSingleton();
        
        injectionBinder.Bind<MS_Draw_FX>().ToSingleton();

        injectionBinder.Bind<MS_Draw_FinishUndo>().ToSingleton();
        // CCOrderPriceMediator injects it, as in CCMainContext.
        injectionBinder.Bind<MS_Main_ProjectDataLoad>().ToSingleton();
    }
}
