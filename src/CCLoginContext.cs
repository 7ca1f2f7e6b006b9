/*
 * Strange IoC context for the login scene: it swaps in signal-based command binding and, when
 * launched, dispatches MS_Main_Init so that CCMainCommand runs once.
 */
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
public class CCLoginContext : MVCSContext
{
    public CCLoginContext(MonoBehaviour contextView) : base(contextView)
    {

    }
    protected override void addCoreComponents()//映射命令绑定
    {
        base.addCoreComponents();
        // The command binder registered by the base call is removed and replaced, so commands can
        // be bound to signals.
        injectionBinder.Unbind<ICommandBinder>();
        injectionBinder.Bind<ICommandBinder>().To<SignalCommandBinder>().ToSingleton();
    }
    public override void Launch()
    {
        base.Launch();
        Signal init = injectionBinder.GetInstance<MS_Main_Init>();//开始游戏
        // Launch comes after mapBindings in the context start-up, so the command binding below is
        // already in place.
        init.Dispatch();
    }
    protected override void mapBindings()
    {
        base.mapBindings();
        #region 绑定指令到context
        commandBinder.Bind<MS_Main_Init>().To<CCMainCommand>().Once();//初始化
        #endregion
    }
}
