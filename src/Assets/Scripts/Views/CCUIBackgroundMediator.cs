/*
 * Relays input from the background view to app-wide signals. Once StrangeIoC registers this
 * mediator, it initialises the view and forwards a background click as MS_BackgroundClicked and an
 * Enter or Return keypress as MS_Return. The bar-panel mediators listen to both signals, so an
 * open panel can cancel or submit on them.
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
    public class CCUIBackgroundMediator : strange.extensions.mediation.impl.Mediator
    {
        #region 属性说明
        [Inject]
        public CCUIBackgroundView ccUIBackgroundView { get; set; }

        [Inject]
        public MS_BackgroundClicked ms_BackgroundClicked { get; set; }

        [Inject]
        public MS_Return ms_Return { get; set; }
        #endregion

        #region 内部函数

        public override void OnRegister()
        {
            ccUIBackgroundView.Init();
            ccUIBackgroundView.ClickSignal.AddListener(DoClick);
            ccUIBackgroundView.ReturnSignal.AddListener(DoReturn);
        }
        #endregion


        #region 一般事件
        private void DoClick()
        {
            ms_BackgroundClicked.Dispatch();
        }
        private void DoReturn()
        {
            ms_Return.Dispatch();
        }
        #endregion
    }
}
