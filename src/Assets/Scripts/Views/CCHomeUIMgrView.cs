/*
 * Chooses once, shortly after Init, what the home screen shows from VirtualCCHelper.HomeSceneType:
 * creation mode raises RequestSolutionSignal, factory-maps mode activates MapDB and refreshes its
 * CCHomeMapsView, and any other value shows neither.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx.Triggers;
using UniRx;

using System.Collections;
using System.Collections.Generic;
using strange.extensions.signal.impl;
using Assets.Scripts.Comm;

namespace Assets.Scripts.Views
{
    public class CCHomeUIMgrView : strange.extensions.mediation.impl.View
    {        
        public GameObject SelfGameObject;
        public GameObject MapDB;

        internal Signal<string> InfoSignal = new Signal<string>();
        internal Signal RequestSolutionSignal = new Signal();

        internal void Init()
        {
            StartCoroutine(LoadUI());
        }


        IEnumerator LoadUI()
        {
            // StartCoroutine runs up to this first yield at once, and the mediator adds its
            // listener only after Init returns, so this wait lets that listener exist before the
            // signal fires.
            yield return new WaitForSeconds(0.02f);

            if (VirtualCCHelper.HomeSceneType ==(int)EHomeScene.HOME_CREATION)
            {
                RequestSolutionSignal.Dispatch();
            }
            else if (VirtualCCHelper.HomeSceneType == (int)EHomeScene.HOME_FACTORY_MAPS)
            {
                MapDB.SetActive(true);
                CCHomeMapsView ccHomeMapsView = MapDB.GetComponent<CCHomeMapsView>();
                ccHomeMapsView.Refrence();
            }
        }        
    }
}
