/*
 * Connects the injected CCCADGroupView to application signals. It initialises the view, forwards
 * the view's InfoSignal messages to MS_Draw_Info, and runs the view's GenCAD whenever
 * MS_Draw_GenCAD fires.
 */
namespace Assets.Scripts.Views
{
    using Assets.Scripts;
    using UnityEngine;
    using strange.extensions.mediation.impl;
    public class CCCADGroupMediator : Mediator
    {
        [Inject]
        public CCCADGroupView ccCADGroupView { get; set; }

       

        [Inject]
        public Assets.Scripts.Signals.MS_Draw_Info ms_Info { get; set; }
        [Inject]
        public Assets.Scripts.Signals.MS_Draw_GenCAD ms_GenCAD { get; set; }
        public override void OnRegister()
        {

            ccCADGroupView.Init();
            ccCADGroupView.InfoSignal.AddListener((string msg) => {
                ms_Info.Dispatch( msg);

            });
            ms_GenCAD.AddListener(() => {
                ccCADGroupView.GenCAD();
            });
        }
    }
}
