/*
 * Full-screen background layer that turns a click on its child button into ClickSignal and an
 * Enter or keypad Enter press into ReturnSignal; its mediator forwards both app-wide. Init must
 * run first to wire the button, and it also starts a timer that deactivates the GameObject 0.1
 * seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using Aliyun.OSS;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Tables;
using DG.Tweening;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCUIBackgroundView : strange.extensions.mediation.impl.View
    {

        public Signal ClickSignal = new Signal();
        public Signal ReturnSignal = new Signal();


        internal void Init()
        {
            var button = GetComponentInChildren<Button>();
            if (button != null)
                button.onClick.AddListener(OnButtonClick);
            StartCoroutine(DelayDisappear());
        }

        private void OnButtonClick()
        {
            Debug.Log("Click Background");
            ClickSignal.Dispatch();
        }

        /// <summary>
        /// Unity does not call Update on an inactive GameObject, so keypresses are seen only until
        /// DelayDisappear hides this object, or after it is shown again.
        /// </summary>
        void Update()
        {

            if (UnityEngine.Input.GetKeyDown(KeyCode.KeypadEnter))
            {

                ReturnSignal.Dispatch();

            }
            else if(UnityEngine.Input.GetKeyDown(KeyCode.Return))
            {
                ReturnSignal.Dispatch();
            }
            

        }
        IEnumerator DelayDisappear()
        {
            yield return new WaitForSeconds(0.1f);
            this.gameObject.SetActive(false);
        }
    }
}
