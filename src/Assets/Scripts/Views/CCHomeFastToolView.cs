/*
 * Relays clicks on a single button as RequestFastSolutionSignal, which CCHomeFastToolMediator
 * turns into MS_Home_RequestFastSolutionData. Init attaches the click subscription.
 */
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UniRx;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCHomeFastToolView : View
    {
        public Button yxdBtn;
        internal Signal<string> InfoSignal = new Signal<string>();
        /// <summary>
        /// A parameterless signal; the mediator supplies whatever the downstream request needs.
        /// </summary>
        internal Signal RequestFastSolutionSignal = new Signal();

        internal void Init()
        {
            yxdBtn.OnClickAsObservable().Subscribe(_ =>
            {
                RequestFastSolutionSignal.Dispatch();
            });
        }
    }
}
