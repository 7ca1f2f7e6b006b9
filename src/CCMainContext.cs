/*
 * Strange IoC context for the main scene. It uses signal-based commands, pairs the main-scene
 * views with their mediators and registers the main signals as singletons. When launched, it
 * dispatches MS_Main_Init.
 */
using UnityEngine;
using Assets.Scripts.Signals;
using strange.extensions.context.api;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using Assets.Scripts.Controllers;
using Assets.Scripts.Views;
using Assets.Scripts.Models;
using strange.extensions.context.impl;
using Unity;
public class CCMainContext : MVCSContext
{

    public CCMainContext(MonoBehaviour contextView) : base(contextView)
    {

    }
    protected override void addCoreComponents()//映射命令绑定
    {
        base.addCoreComponents();
        // The default command binder is swapped for SignalCommandBinder, so the commandBinder used
        // in mapBindings binds signals.
        injectionBinder.Unbind<ICommandBinder>();
        injectionBinder.Bind<ICommandBinder>().To<SignalCommandBinder>().ToSingleton();
    }
    public override void Launch()
    {
        base.Launch();
        Signal init = injectionBinder.GetInstance<MS_Main_Init>();//开始游戏
        init.Dispatch();
    }
    protected override void mapBindings()
    {
        base.mapBindings();

        #region 绑定指令到context
        // Once removes the binding after the command has run, so later dispatches of MS_Main_Init
        // start nothing.
        commandBinder.Bind<MS_Main_Init>().To<CCMainCommand>().Once();//初始化
        #endregion

        // When a view of one of these types registers with the context, a mediator of the paired
        // type is created for it.
        mediationBinder.Bind<CCFactoryMapDBView>().To<CCFactoryMapDBMediator>();
        mediationBinder.Bind<CCInfoCenterView>().To<CCInfoCenterMediator>();
        mediationBinder.Bind<CCLocalDataView>().To<CCLocalDataMediator>();
        mediationBinder.Bind<CCOrderPriceView>().To<CCOrderPriceMediator>();
        mediationBinder.Bind<CCMapsMgrView>().To<CCMapsMgrMediator>();
        mediationBinder.Bind<CCProjectDBView>().To<CCProjectDBMediator>();
        mediationBinder.Bind<CCProjectsMgrView>().To<CCProjectsMgrMediator>();
        mediationBinder.Bind<CCMainOrderListView>().To<CCMainOrderListMediator>();
        mediationBinder.Bind<CCMainView>().To<CCMainMediator>();
        mediationBinder.Bind<CCMainRenameView>().To<CCMainRenameMediator>();
        mediationBinder.Bind<CCMainMoveToView>().To<CCMainMoveToMediator>();
        mediationBinder.Bind<CCOrderListView>().To<CCOrderListMediator>();

        // As singletons, every injection point receives the same signal instance, so a dispatch
        // reaches listeners that were added anywhere in the context.
        injectionBinder.Bind<MS_Main_DataLoad>().ToSingleton();
        injectionBinder.Bind<MS_Main_RemotoDataLoad>().ToSingleton();
        injectionBinder.Bind<MS_Main_DataFilter>().ToSingleton();
        injectionBinder.Bind<MS_Main_ProjectDataLoad>().ToSingleton();
        injectionBinder.Bind<MS_Main_ProjectDataFilter>().ToSingleton();
        injectionBinder.Bind<MS_Main_Info>().ToSingleton();
        injectionBinder.Bind<MS_Main_Refrence>().ToSingleton();
    }
}
