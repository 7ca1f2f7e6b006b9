/*
 * Acts as the modal backdrop behind the editing panels. A click on its child button is turned into
 * ClickSignal, and Enter on either the main or the keypad key is turned into ReturnSignal, which
 * Update checks every frame. Init must run before any clicks are forwarded, and it hides
 * SelfGameObject when one is set, so the backdrop starts inactive.
 */
using System;
using UnityEngine;
using Assets.Scripts.Models;
using DestMath;
using Assets.Scripts.Comm;
using Assets.Scripts.Services;
using System.Diagnostics;
using UnityEngine.EventSystems;
using strange.extensions.mediation.impl;
using Assets.Scripts.Signals;
using strange.extensions.signal.impl;
using Debug = UnityEngine.Debug;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UniRx;

namespace Assets.Scripts.Views
{
    public class CCSHUIBackgroundView : View
    {
        public GameObject SelfGameObject;
        public Signal ClickSignal = new Signal();
        public Signal ReturnSignal = new Signal();

        internal void Init()
        {
            this.GetComponentInChildren<Button>().OnClickAsObservable().Subscribe((Unit _) =>
            {
                this.ClickSignal.Dispatch();
            });

            if (SelfGameObject != null)
            {
                SelfGameObject.SetActive(false);
            }
        }

        private void Update()
        {
            // Both Enter keys dispatch the same signal, and the else-if keeps one frame from
            // dispatching twice when both are pressed.
            if (Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                this.ReturnSignal.Dispatch();
            }
            else if (Input.GetKeyDown(KeyCode.Return))
            {
                this.ReturnSignal.Dispatch();
            }
        }
    }
}
