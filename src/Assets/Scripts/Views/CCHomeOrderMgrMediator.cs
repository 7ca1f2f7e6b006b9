/*
 * Connects the order-management view to the rest of the app in both directions. Each user action
 * raised by the view is forwarded unchanged to a matching injected app signal. Two response
 * signals, for normal and fast solution loading, trigger the view to redraw. Listeners are
 * attached in OnRegister, and the response listeners are detached in OnRemove.
 */
using System.Collections.Generic;
using Assets.Scripts.Models;
using System;
using UnityEngine;
using strange.extensions.mediation.impl;
using Assets.Scripts.Signals;

namespace Assets.Scripts.Views
{
    public class CCHomeOrderMgrMediator : Mediator
    {
        #region 界面
        [Inject]
        public CCHomeOrderMgrView ccHomeOrderCarView { get; set; }
        #endregion

        #region 信号
        [Inject]
        public MS_Home_Info ms_Main_Info { get; set; }
        [Inject]
        public MS_Home_RequestSolutionData ms_Home_RequestSolutionData { get; set; }
        [Inject]
        public MS_Home_ResponseSolutionData ms_Home_LoadSolution { get; set; }
        [Inject]
        public MS_Home_ResponseFastSolutionData ms_Home_FastLoadSolution { get; set; }
        [Inject]
        public MS_Home_ConfirmSolution ms_Home_ConfirmSolution { get; set; }
        [Inject]
        public MS_Home_DelSolution ms_Home_DelSolution { get; set; }
        [Inject]
        public MS_Home_AddSolution ms_Home_AddSolution { get; set; }
        [Inject]
        public MS_Home_DelSolutionMap ms_Home_DelSolutionMap { get; set; }
        [Inject]
        public MS_Home_RequestFastSolutionData ms_Home_RequestFastSolutionData { get; set; }
        #endregion
        

        public override void OnRegister()
        {
            // Attached before Init so that a solution request the view raises while initialising
            // is already forwarded.
            ccHomeOrderCarView.RequestSolutionSignal.AddListener((int index) =>
            {
                ms_Home_RequestSolutionData.Dispatch(index);
            });
            ccHomeOrderCarView.Init();


            ccHomeOrderCarView.InfoSignal.AddListener((string info) =>
            {
                ms_Main_Info.Dispatch(info);
            });
            ccHomeOrderCarView.AddSolutionSignal.AddListener((AddSolutionData addSolutionData) =>
            {
                ms_Home_AddSolution.Dispatch(addSolutionData);
            });
            ccHomeOrderCarView.ConfirmSolutionSignal.AddListener((int id) =>
            {
                ms_Home_ConfirmSolution.Dispatch(id);
            });
            // The callback travels with the id list, so the view learns that the delete has
            // finished from whatever handles the app signal.
            ccHomeOrderCarView.DelSolutionSignal.AddListener((List<int> id, Action action) =>
            {
                ms_Home_DelSolution.Dispatch(id,action);
            });
            ccHomeOrderCarView.DelSolutionMapSignal.AddListener((int id,List<Guid> guidList) =>
            {
                ms_Home_DelSolutionMap.Dispatch(id,guidList);
            });
            ccHomeOrderCarView.RequestFastSolutionSignal.AddListener(()=> 
            {
                ms_Home_RequestFastSolutionData.Dispatch();
            });

            // Response handlers carry no data and only tell the view to rebuild its UI, so the
            // view must read the loaded solutions from its own sources.
            ms_Home_LoadSolution.AddListener(OnLoadSolution);

            ms_Home_FastLoadSolution.AddListener(OnFastLoadSolution);
        }

        public override void OnRemove()
        {
            // Removes the same method groups added in OnRegister, so a removed mediator no longer
            // drives this view's UI.
            ms_Home_LoadSolution.RemoveListener(OnLoadSolution);
            ms_Home_FastLoadSolution.RemoveListener(OnFastLoadSolution);
        }

        private void OnLoadSolution()
        {
            ccHomeOrderCarView.DoLoadSolutionUI();
        }

        private void OnFastLoadSolution()
        {
            ccHomeOrderCarView.DoFastLoadSolutionUI();
        }
    }
}
