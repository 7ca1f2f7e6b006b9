/*
 * Connects the auxiliary bar-distance panel to the rest of the app. The view's submit output is
 * dispatched as MS_CommandCtr with its UIBarParameter, a global MS_BackgroundClicked cancels the
 * panel, and MS_Return submits it. While the panel is hidden the view ignores both global signals,
 * because its submit and cancel handlers return early when it is not active in the hierarchy.
 */
using System.Security.Cryptography;
using Aliyun.OSS;
using Assets.Scripts.Commands;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Tables;
using Assets.Scripts.Signals;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Views
{
    public class CCUIBarAncillaryMediator : strange.extensions.mediation.impl.Mediator
    {
        #region 属性说明
        [Inject]
        public CCUIBarAncillaryView ccUIBarAncillaryView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create { get; set; }


        [Inject]
        public MS_BackgroundClicked ms_BackgroundClicked { get; set; }

        [Inject]
        public MS_Return ms_Return { get; set; }

        #endregion

        #region 内部函数

        public override void OnRegister()
        {
            ccUIBarAncillaryView.Init();
            ccUIBarAncillaryView.ClickSignal.AddListener(DoClick);
            ms_BackgroundClicked.AddListener(DoClickBackground);
            ms_Return.AddListener(DoReturn);
        }
        #endregion


        #region 一般事件

        private void DoReturn()
        {
            ccUIBarAncillaryView.OnSubmitButtonClick();
        }
        private void DoClickBackground()
        {
            ccUIBarAncillaryView.OnCancelButtonClick();
        }
        private void DoClick(UIBarParameter parameter)
        {
            // The parameter arrives fully built from the view's submit handler and is passed on
            // unchanged.
            ms_Create.Dispatch(parameter);
        }
        #endregion
    }
}
