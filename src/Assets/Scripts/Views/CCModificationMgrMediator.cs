/*
 * Sends two modification signals to the modification view after initialising it. An
 * auto-modification signal passes its name to the named OnModificationClick overload, and a
 * double-click signal calls the overload with no arguments.
 */
using Assets.Scripts.Signals;
using Assets.Scripts.Comm;
using Assets.Scripts.DataService;
using Assets.Scripts.Tools;

namespace Assets.Scripts.Views
{
    public class CCModificationMgrMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject] public CCModificationMgrView ccModificationMgrView { get; set; }
        [Inject] public MS_UpdateBar ms_updateBar { get; set; }
        [Inject] public MS_UpdateLeaf ms_updateLeaf { get; set; }
        [Inject] public MS_AutoModi ms_autoModi { get; set; }
        [Inject] public MS_DoubleClicked ms_DoubleClicked { get; set; }

        public override void OnRegister()
        {
            // The view is initialised before the listeners are added, so a signal cannot reach it
            // before Init.
            ccModificationMgrView.Init();
            ms_autoModi.AddListener(DoAutoModi);
            ms_DoubleClicked.AddListener(DoDoubleClick);
        }

        void DoDoubleClick()
        {
            ccModificationMgrView.OnModificationClick();
        }

        void DoAutoModi(string _name)
        {
            // The name carried by the signal is passed straight to the view.
            ccModificationMgrView.OnModificationClick(_name);
        }
    }
}
