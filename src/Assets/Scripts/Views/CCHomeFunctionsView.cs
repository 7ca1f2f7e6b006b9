/*
 * Drives the home functions panel: Init subscribes three buttons, then hides the three panels they
 * control. The order-car button opens no panel itself but raises RequestSolutionSignal. The map
 * button shows MapDB and asks its CCHomeMapsView to rebuild its content through Refrence. The
 * settings button shows Setting.
 */
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCHomeFunctionsView : View
    {
        public Button orderCarBtn;
        public GameObject OrderCar;
        public Button mapDBBtn;
        public GameObject MapDB;
        public Button settingBtn;
        public GameObject Setting;
        internal Signal<string> InfoSignal = new Signal<string>();
        internal Signal RequestSolutionSignal = new Signal();

        internal void Init()
        {
            orderCarBtn.OnClickAsObservable().Subscribe(_ =>
            {
                RequestSolutionSignal.Dispatch();
            });

            mapDBBtn.OnClickAsObservable().Subscribe(_ =>
            {
                MapDB.SetActive(true);
                // GetComponent returns null when MapDB lacks a CCHomeMapsView, so that component
                // must sit on the MapDB object itself.
                var m = MapDB.GetComponent<CCHomeMapsView>();
                m.Refrence();
            });

            settingBtn.OnClickAsObservable().Subscribe(_ =>
            {
                Setting.SetActive(true);
            });

            // Panels start hidden whatever their scene state. activeInHierarchy is false under an
            // inactive parent, and in that case the panel's own active flag is left as it is.
            if (OrderCar.activeInHierarchy)
                OrderCar.SetActive(false);

            if (MapDB.activeInHierarchy)
                MapDB.SetActive(false);

            if (Setting.activeInHierarchy)
                Setting.SetActive(false);
        }

    }
}
