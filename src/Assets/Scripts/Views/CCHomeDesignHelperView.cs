/*
 * Wires two buttons to open fixed external web pages in the system browser through
 * Application.OpenURL. Init must run once to attach both click subscriptions. InfoSignal is
 * declared for a mediator to listen to.
 */
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCHomeDesignHelperView : View
    {
        public Button ygfBtn;
        public Button qdhBtn;
        internal Signal<string> InfoSignal = new Signal<string>();

        internal void Init()
        {
            // Each call to Init adds another subscription, so a second call would open the page
            // twice per click.
            ygfBtn.OnClickAsObservable().Subscribe(_ =>
            {
                Application.OpenURL("http://sunroom.partner-one.example/register/preview");
            });

            qdhBtn.OnClickAsObservable().Subscribe(_ =>
            {
                Application.OpenURL("http://h5.partner-two.example/");
            });
        }
    }
}
