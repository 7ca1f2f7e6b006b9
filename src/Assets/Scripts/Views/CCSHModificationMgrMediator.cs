/*
 * Connects the modification view to global signals. After Init caches the view's panels, a
 * double-click signal opens the panel for the selected object, and an auto-modify signal, which
 * carries a label name, goes to the named overload of OnModificationClick.
 */
using strange.extensions.mediation.impl;
using Assets.Scripts.Signals;

namespace Assets.Scripts.Views
{
    public class CCSHModificationMgrMediator : Mediator
    {
        [Inject]
        public CCSHModificationMgrView ccModificationMgrView { get; set; }
        [Inject]
        public MS_AnyUpdateBar ms_updateBar { get; set; }

        [Inject]
        public MS_AnyAutoModi ms_autoModi { get; set; }
        [Inject]
        public MS_AnyDoubleClicked ms_DoubleClicked { get; set; }

        public override void OnRegister()
        {
            // Init runs before the listeners are added because both handlers use the panel
            // references that Init stores.
            ccModificationMgrView.Init();
            ms_autoModi.AddListener(DoAutoModi);
            ms_DoubleClicked.AddListener(DoDoubleClick);
        }

        private void DoDoubleClick()
        {
            ccModificationMgrView.OnModificationClick();
        }
        private void DoAutoModi(string _name)
        {
            // The signal's string picks the branch, such as FrameValue, BarValue or ArcBarValue.
            ccModificationMgrView.OnModificationClick(_name);
        }
    }
}
