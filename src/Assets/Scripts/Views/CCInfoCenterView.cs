/*
 * Popup that shows one message at a time: Init hides it and wires its first child Button, even an
 * inactive one, to DoClose; DoInfo reopens it and replaces the text.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx.Triggers;
using UniRx;

using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using strange.extensions.signal.impl;

namespace Assets.Scripts.Views
{
    public class CCInfoCenterView : strange.extensions.mediation.impl.View
    {
        public Text contents;

        internal void Init()
        {
            this.gameObject.SetActive(false);

            var button = GetComponentInChildren<Button>(true);
            button.onClick.AddListener(DoClose);
        }

        internal void DoInfo(string obj)
        {
            this.gameObject.SetActive(true);

            contents.text = obj;
        }

        public void DoClose()
        {
            this.gameObject.SetActive(false);
        }
    }
}
