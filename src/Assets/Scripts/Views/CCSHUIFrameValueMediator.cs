/*
 * Links the frame-value panel to the shared signals. Its results are forwarded as an any-command,
 * a background click cancels the panel, and the return signal submits it.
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
    public class CCSHUIFrameValueMediator : Mediator
    {
        [Inject]
        public CCSHUIFrameValueView uiFrameValue { get; set; }

        [Inject]
        public MS_AnyCommandCtr ms_Create { get; set; }

        [Inject]
        public MS_AnyBackgroundClicked ms_BackgroundClicked { get; set; }

        [Inject]
        public MS_AnyReturn ms_Return { get; set; }

        public override void OnRegister()
        {
            // The panel is initialised before the mediator subscribes to its signal and to the
            // shared ones, so it is set up before anything is relayed.
            uiFrameValue.Init();
            uiFrameValue.ClickSignal.AddListener(DoClick);
            ms_BackgroundClicked.AddListener(DoClickBackground);
            ms_Return.AddListener(DoReturn);
        }

        void DoReturn()
        {
            uiFrameValue.OnSubmitButtonClick();
        }

        void DoClickBackground()
        {
            uiFrameValue.OnCancelButtonClick();
        }

        /// <summary>
        /// The frame parameter goes out on the same any-command signal the bar panel uses, so a
        /// single handler receives both kinds.
        /// </summary>
        void DoClick(UIAnyFrameParameter parameter)
        {
            ms_Create.Dispatch(parameter);
        }
    }
}
