/*
 * Message popup. Init hides it and binds the first child Button to DoClose. DoInfo makes it
 * visible and replaces the text, and DoClose hides it again.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCHomeInfoCenterView : View
    {
        public Text contents;

        internal void Init()
        {
            gameObject.SetActive(false);
            // Passing true includes inactive children, which is needed because the object was
            // deactivated on the line above.
            var close = GetComponentInChildren<Button>(true);
            close.onClick.AddListener(DoClose);
        }

        internal void DoInfo(string obj)
        {
            gameObject.SetActive(true);
            contents.text = obj;
        }

        public void DoClose()
        {
            gameObject.SetActive(false);
        }
    }
}
