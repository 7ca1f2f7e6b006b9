/*
 * Relays frame parameters from the frame drag view to the injected command signal. On registration
 * it initialises the view and subscribes to its click signal. Each click starts a coroutine that
 * forwards the parameter after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Comm;
using Assets.Scripts.Signals;
using Assets.Scripts.Views;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Views
{
    public class CCAnyFrameDragMediator : Mediator
    {
        [Inject] public CCAnyFrameDragView ccAnyFrameDragView { get; set; } 

        [Inject]
        public MS_AnyCommandCtr ms_Create { get; set; }

        public override void OnRegister()
        {
            ccAnyFrameDragView.Init();
            ccAnyFrameDragView.FrameClickSignal.AddListener(DoClick);
        }

        private void DoClick(AnyBaseParameter paramterObj)
        {
            StartCoroutine(SendFrameSignal(paramterObj));
        }

        /// <summary>
        /// Waits 0.1 s of scaled game time before dispatching, so while Time.timeScale is 0 the
        /// dispatch is held until time resumes.
        /// </summary>
        IEnumerator SendFrameSignal(AnyBaseParameter paramterObj)
        {
            yield return new WaitForSeconds(0.1f);
            ms_Create.Dispatch(paramterObj); 
            yield return null;
        }
    }
}
