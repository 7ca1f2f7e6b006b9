/*
 * Connects CCUIBarView to the app. The view's ClickSignal payload is re-sent as MS_CommandCtr, a
 * global background click calls the view's cancel handler, and a global Return calls its submit
 * handler. The view's Init runs before any listener is attached.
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
    public class CCUIBarMediator : strange.extensions.mediation.impl.Mediator
    {
        #region 属性说明
        [Inject]
        public CCUIBarView ccUIBarView { get; set; }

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
            ccUIBarView.Init();
            ccUIBarView.ClickSignal.AddListener(DoClick);
            ms_BackgroundClicked.AddListener(DoClickBackground);
            ms_Return.AddListener(DoReturn);
        }

        /// <summary>
        /// StrangeIoC calls this when the mediator is removed. Dropping the two global listeners
        /// stops later background clicks or Return presses from reaching a view that is gone.
        /// </summary>
        public override void OnRemove()
        {
            ms_BackgroundClicked.RemoveListener(DoClickBackground);
            ms_Return.RemoveListener(DoReturn);
        }
        #endregion


        #region 一般事件
        private void DoReturn()
        {
            ccUIBarView.OnSubmitButtonClick();
        }
        private void DoClickBackground()
        {
            ccUIBarView.OnCancelButtonClick();
        }

        private void DoClick(UIBarParameter parameter)
        {
            ms_Create.Dispatch(parameter);
        }
        #endregion
    }
}
