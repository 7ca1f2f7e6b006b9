/*
 * Connects CCOpeEleFrameView's five signals to the injected MS_CommandCtr. Bar, join bar, corner
 * bar and base offset parameters are dispatched as soon as the view sends them. Frame parameters
 * go through a coroutine that waits 0.1 seconds before dispatching.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using Assets.Scripts.Comm;
using UnityEngine;
using Assets.Scripts.Utils;
using Assets.Scripts.Interface;
using Assets.Scripts.Utils.Custom;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Assets.Scripts.Comm.CMDs;


namespace Assets.Scripts.Views
{
    public class CCOpeEleFrameMediator:Mediator
    {
         //Injections
        [Inject]
        public CCOpeEleFrameView ccOpeEleFrameView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        public override void OnRegister()
        {
            
            ccOpeEleFrameView.Init();
            ccOpeEleFrameView.FrameClickSignal.AddListener(DoClick);
            ccOpeEleFrameView.JoinBarSignal.AddListener(DoJoinBarClick);
            ccOpeEleFrameView.CornerBarSignal.AddListener(DoCornerBarClick);
            ccOpeEleFrameView.UpdateCCbaseOffsetSignal.AddListener(DoUpdateCCBaseOffset);
            ccOpeEleFrameView.BarClickSignal.AddListener(DoBarClick);
        }

        private void DoBarClick(BarParameter paramterObj)
        {
            ms_Create.Dispatch(paramterObj);
        }

        private void DoUpdateCCBaseOffset(UICCBaseOffsetParameter parameter)
        {
            ms_Create.Dispatch(parameter); 
        }

        private void DoClick(FrameParameter paramterObj)
        {
            // The coroutine runs on this mediator's MonoBehaviour, so the dispatch is lost if its
            // GameObject is deactivated or destroyed within the 0.1 seconds.
            StartCoroutine(SendFrameSignal(paramterObj));
        }

        private System.Collections.IEnumerator SendFrameSignal(FrameParameter paramterObj)
        {
            // WaitForSeconds counts scaled time, so while Time.timeScale is 0 the dispatch does
            // not happen.
            yield return new WaitForSeconds(0.1f);
            ms_Create.Dispatch(paramterObj); 
            // Suspends for one more frame after the dispatch, then the coroutine ends.
            yield return null;
        }

        private void DoJoinBarClick(JoinBarParameter paramterObj)
        {
            ms_Create.Dispatch(paramterObj);
        }

        /// <summary>
        /// Same 0.1 second scaled-time delay as SendFrameSignal, applied to a join bar parameter.
        /// </summary>
        private System.Collections.IEnumerator SendJoinBarSignal(JoinBarParameter paramterObj)
        {
            yield return new WaitForSeconds(0.1f);
            ms_Create.Dispatch(paramterObj);
            yield return null;
        }

        private void DoCornerBarClick(CornerBarParameter paramterObj)
        {
            ms_Create.Dispatch(paramterObj);
        }

        /// <summary>
        /// Same 0.1 second scaled-time delay, applied to a corner bar parameter.
        /// </summary>
        private System.Collections.IEnumerator SendCornerBarSignal(CornerBarParameter paramterObj)
        {
            yield return new WaitForSeconds(0.1f);
            ms_Create.Dispatch(paramterObj);
            yield return null;
        }

    }
}
