/*
 * Strange IoC context for the home scene. It swaps in signal-based command binding, then registers
 * the server and signals for injection, pairs views with mediators and pairs signals with
 * commands. When launched, it dispatches MS_Home_Init, which runs Cmd_Home_Init.
 */
using Unity;
using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using Assets.Scripts.Signals;
using Assets.Scripts.Controllers;
using Assets.Scripts.Server;
using Assets.Scripts.Models;
using Assets.Scripts.Views;
using strange.extensions.context.impl;
public class HomeContext : MVCSContext
{
    public HomeContext(MonoBehaviour contextView)
        : base(contextView)
    {
    }
    protected override void addCoreComponents()//映射命令绑定
    {
        base.addCoreComponents();
        // The command binder is swapped for SignalCommandBinder so that mapController can bind its
        // commands to signal types.
        injectionBinder.Unbind<ICommandBinder>();
        injectionBinder.Bind<ICommandBinder>().To<SignalCommandBinder>().ToSingleton();
    }

    public override void Launch()
    {
        base.Launch();
        Signal init = injectionBinder.GetInstance<MS_Home_Init>();//首页数据加载
        init.Dispatch();
    }
    protected override void mapBindings()
    {
        base.mapBindings();
        //引用实体的绑定
        mapModel();
        //View绑定
        mapView();
        //Controller绑定
        mapController();
    }

    private void mapController()
    {
        // These are bound without Once, so each command runs on every dispatch of its signal, not
        // only the first.
        commandBinder.Bind<MS_Home_Init>().To<Cmd_Home_Init>();
        commandBinder.Bind<MS_Home_RequestRemoteData>().To<Cmd_Home_RemoteData>();
        commandBinder.Bind<MS_Home_RequestSolutionData>().To<Cmd_Home_SolutionData>();
        commandBinder.Bind<MS_Home_RequestFastSolutionData>().To<Cmd_Home_FastSolutionData>();
        commandBinder.Bind<MS_Home_DelSolution>().To<Cmd_Home_DelSolutions>();
        commandBinder.Bind<MS_Home_DelSolutionMap>().To<Cmd_Home_DelSolutionMaps>();
        commandBinder.Bind<MS_Home_ConfirmSolution>().To<Cmd_Home_ConfirmSolution>();
        commandBinder.Bind<MS_Home_AddSolution>().To<Cmd_Home_AddSolution>();
    }
    private void mapView()
    {
        // Each view type has its paired mediator created when a view of that type registers with
        // this context.
        mediationBinder.Bind<CCHomeBottomFunView>().To<CCHomeBottomFunMediator>();
        mediationBinder.Bind<CCHomeLocalDataView>().To<CCHomeLocalDataMediator>();
        mediationBinder.Bind<CCHomeInfoCenterView>().To<CCHomeInfoCenterMediator>();
        mediationBinder.Bind<CCHomeFastToolView>().To<CCHomeFastToolMediator>();
        mediationBinder.Bind<CCHomeFunctionsView>().To<CCHomeFunctionsMediator>();
        mediationBinder.Bind<CCHomeDesignHelperView>().To<CCHomeDesignHelperMediator>();
        mediationBinder.Bind<CCHomeOrderMgrView>().To<CCHomeOrderMgrMediator>();
        mediationBinder.Bind<CCHomeMapsView>().To<CCHomeMapsMediator>();
        mediationBinder.Bind<CCHomeSettingView>().To<CCHomeSettingMediator>();
        mediationBinder.Bind<CCHomeUIMgrView>().To<CCHomeUIMgrMediator>();
        mediationBinder.Bind<CCHomeBrowerView>().To<CCHomeBrowerMediator>();
    }
    private void mapModel()
    {
        // This is bound without ToSingleton, so each injection of ICCServer receives its own
        // CCServer.
        injectionBinder.Bind<ICCServer>().To<CCServer>();
        // As singletons, the code that dispatches a signal and the code that listens to it share
        // one instance. The response signals, MS_Home_Info, MS_Home_LoadURL and MS_Home_BrowerHide
        // have no command in mapController and are only injected.
        injectionBinder.Bind<MS_Home_Init>().ToSingleton();
        injectionBinder.Bind<MS_Home_Info>().ToSingleton();
        injectionBinder.Bind<MS_Home_RequestRemoteData>().ToSingleton();
        injectionBinder.Bind<MS_Home_ResponseRemoteData>().ToSingleton();
        injectionBinder.Bind<MS_Home_RequestSolutionData>().ToSingleton();
        injectionBinder.Bind<MS_Home_ResponseSolutionData>().ToSingleton();
        injectionBinder.Bind<MS_Home_RequestFastSolutionData>().ToSingleton();
        injectionBinder.Bind<MS_Home_ResponseFastSolutionData>().ToSingleton();
        injectionBinder.Bind<MS_Home_DelSolution>().ToSingleton();
        injectionBinder.Bind<MS_Home_DelSolutionMap>().ToSingleton();
        injectionBinder.Bind<MS_Home_ConfirmSolution>().ToSingleton();
        injectionBinder.Bind<MS_Home_AddSolution>().ToSingleton();
        injectionBinder.Bind<MS_Home_LoadURL>().ToSingleton();
        injectionBinder.Bind<MS_Home_BrowerHide>().ToSingleton();
    }
}
