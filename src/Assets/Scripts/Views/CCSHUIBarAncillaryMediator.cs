/*
 * Connects the bar-span panel to the shared signals. The panel's submitted bar list goes out as an
 * any-command, a background click cancels the panel, and the return signal submits it.
 */
using DG.Tweening;
using Assets.Scripts.Comm;
using Assets.Scripts.CustomControls.UICodeControl;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using UnityEngine.UI;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using Assets.Scripts.Services;
using MathNet.Numerics.LinearAlgebra.Double;
using UnityEngine.EventSystems;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCSHUIBarAncillaryMediator : Mediator
    {
        [Inject]
        public CCSHUIBarAncillaryView ccUIBarAncillaryView { get; set; }

        [Inject]
        public MS_AnyCommandCtr ms_Create { get; set; }

        [Inject]
        public MS_AnyBackgroundClicked ms_BackgroundClicked { get; set; }

        [Inject]
        public MS_AnyReturn ms_Return { get; set; }

        /// <summary>
        /// Init runs first, so the panel's own buttons and toggles are wired and the panel is
        /// hidden before any relayed signal can reach it.
        /// </summary>
        public override void OnRegister()
        {
            ccUIBarAncillaryView.Init();
            ccUIBarAncillaryView.ClickSignal.AddListener(DoClick);
            ms_BackgroundClicked.AddListener(DoClickBackground);
            ms_Return.AddListener(DoReturn);
        }

        void DoReturn()
        {
            ccUIBarAncillaryView.OnSubmitButtonClick();
        }

        void DoClickBackground()
        {
            ccUIBarAncillaryView.OnCancelButtonClick();
        }

        /// <summary>
        /// The bar-list parameter is dispatched unchanged, so whatever handles the any-command
        /// signal receives the before and after positions the panel built.
        /// </summary>
        void DoClick(UIAnyBarListParameter parameter)
        {
            ms_Create.Dispatch(parameter);
        }
    }
}
