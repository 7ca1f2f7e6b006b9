/*
 * Sets up a separate StrangeIoC context that follows the same pattern as CCContext. It installs a
 * signal command binder, ties MS_AnyInit and MS_AnySave to commands, pairs views with mediators
 * and registers shared signal singletons. All bindings sit in one mapBindings body, which runs
 * before Launch. Launch then dispatches MS_AnyInit to run Cmd_DrawAny_Init.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Interface;
using Assets.Scripts.Services;
using Assets.Scripts.Signals;
using Assets.Scripts.Views;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using UnityEngine;

public class CCSHContext : MVCSContext
{
    public CCSHContext(MonoBehaviour contextView) : base(contextView)
    {
    }

    protected override void addCoreComponents()
    {
        base.addCoreComponents();

        // Removing the default binder first is what allows the SignalCommandBinder bound next to
        // take its place, so the commandBinder calls below accept signal types.
        injectionBinder.Unbind<ICommandBinder>();
        injectionBinder.Bind<ICommandBinder>().To<SignalCommandBinder>().ToSingleton();
    }

    public override void Launch()
    {
        base.Launch();
        // mapBindings has already run, so this resolves the MS_AnyInit instance that the command
        // binder listens to.
        var startSignal = injectionBinder.GetInstance<MS_AnyInit>();
        startSignal.Dispatch();
    }

    protected override void mapBindings()
    {
        base.mapBindings();

        // Once limits Cmd_DrawAny_Init to the first MS_AnyInit dispatch; later dispatches run
        // nothing.
        commandBinder.Bind<MS_AnyInit>().To<Cmd_DrawAny_Init>().Once();
        // MS_AnySave runs Cmd_DrawAny_Save on every dispatch, and that command relies on the
        // IWindowService binding at the end of this method.
        commandBinder.Bind<MS_AnySave>().To<Cmd_DrawAny_Save>();


        // Each listed view gets its mediator created and injected when it registers with this
        // context, and unlisted view types get none.
        mediationBinder.Bind<CCSHCenterView>().To<CCSHCenterMediator>();
        mediationBinder.Bind<CCSHRayCastView>().To<CCSHRayCastMediator>();
        mediationBinder.Bind<CCSHTopManagerView>().To<CCSHTopManagerMediator>();
        mediationBinder.Bind<CCSHCaptureView>().To<CCSHCaptureMediator>();
        mediationBinder.Bind<CCSHProductSeriousView>().To<CCSHProductSeriousMediator>();
        mediationBinder.Bind<CCAnyFrameDragView>().To<CCAnyFrameDragMediator>();

        mediationBinder.Bind<CCSHOpeEleView>().To<CCSHOpeEleMediator>();

        mediationBinder.Bind<CCOpeEleAnyFrameView>().To<CCOpeEleAnyFrameMediator>();
        mediationBinder.Bind<CCOpeEleAnyBarView>().To<CCOpeEleAnyBarMediator>();
        mediationBinder.Bind<CCOpeEleAnySingleDrawView>().To<CCOpeEleAnySingleDrawMediator>();
        mediationBinder.Bind<CCOpeEleAnyGalsarenDrawBaseView>().To<CCOpeEleAnyGalsarenDrawBaseMediator>();
        mediationBinder.Bind<CCOpeEleAnyUniformView>().To<CCOpeEleAnyUniformMediator>();

        mediationBinder.Bind<CCOpeEleCompletionGlassView>().To<CCOpeEleCompletionGlassMediator>();
        mediationBinder.Bind<CCOpeEleUniformBevelEdgeBarView>().To<CCOpeEleUniformBevelEdgeBarMediator>();
        mediationBinder.Bind<CCOpeEleAnySashView>().To<CCOpeEleAnySashMediator>();
        mediationBinder.Bind<CCOpeEleArcUniformView>().To<CCOpeEleArcUniformMediator>();

        mediationBinder.Bind<CCSHUIBarView>().To<CCSHUIBarMediator>();
        mediationBinder.Bind<CCSHUIBarAncillaryView>().To<CCSHUIBarAncillaryMediator>();
        mediationBinder.Bind<CCSHUIFrameBarView>().To<CCSHUIFrameBarMediator>();
        mediationBinder.Bind<CCSHUIAnyLeafView>().To<CCSHUIAnyLeafMediator>();
        mediationBinder.Bind<CCSHUIFrameValueView>().To<CCSHUIFrameValueMediator>();
        mediationBinder.Bind<CCSHUIAnyDoubleLeafView>().To<CCSHUIAnyDoubleLeafMediator>();

        mediationBinder.Bind<CCSHUIBackgroundView>().To<CCSHUIBackgroundMediator>();

        mediationBinder.Bind<CCSHLeftMenuMgrView>().To<CCSHLeftMenuMgrMediator>();

        mediationBinder.Bind<CCSHModificationMgrView>().To<CCSHModificationMgrMediator>();


        mediationBinder.Bind<CCSHShowModeView>().To<CCSHShowModeMediator>();

        mediationBinder.Bind<CCUIAnyPosPointView>().To<CCUIAnyPosPointMediator>();


        // Singleton signals shared across mediators, so a dispatch from one reaches listeners that
        // injected the same type elsewhere.
        injectionBinder.Bind<MS_AnyCommandCtr>().ToSingleton();

        injectionBinder.Bind<MS_AnyUpdateBar>().ToSingleton();
        injectionBinder.Bind<MS_AnyAutoModi>().ToSingleton();

        injectionBinder.Bind<MS_AnyResetDrawTool>().ToSingleton();

        injectionBinder.Bind<MS_AnyDoubleClicked>().ToSingleton();
        injectionBinder.Bind<MS_AnyBackgroundClicked>().ToSingleton();
        injectionBinder.Bind<MS_AnyReturn>().ToSingleton();
        // Cmd_DrawAny_Save injects the windows storage.
        injectionBinder.Bind<IWindowService>().To<WindowService>().ToSingleton();
        
    }
}
