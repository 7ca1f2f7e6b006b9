/*
 * Links the order list view to the data-load signal: whenever the view raises
 * ProjectDataChangedSignal, the mediator dispatches MS_Main_ProjectDataLoad, so the view never
 * reloads project data itself.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Assets.Scripts.Signals;
using Assets.Scripts.Comm;
using Zentanex.Unity.Communication.Client;

namespace Assets.Scripts.Views
{
    public class CCMainOrderListMediator : Mediator
    {
        [Inject] public CCMainOrderListView ccMainOrderListView{get; set;}
        [Inject] public MS_Main_ProjectDataLoad ms_Main_ProjectDataLoad{get;set;}

        public override void OnRegister ()
        {
            ccMainOrderListView.ProjectDataChangedSignal.AddListener (DoProjectDataChanged);
        }

        private void DoProjectDataChanged()
        {
            ms_Main_ProjectDataLoad.Dispatch ();
        }
    }
}
