/*
 * Shows a notice with a title and body text over a background, then hides both objects after a
 * delay. showDialog sets the texts and schedules hideDialog through Unity's Invoke. Invoke looks
 * the method up by its name string and counts the delay in seconds, so renaming hideDialog stops
 * the auto-hide.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCMainNoticeView : strange.extensions.mediation.impl.View
    {
        public GameObject dialogBgGameObject;
        public GameObject noticeDialogGameObject;
        public GameObject titleTextGameObject;
        public GameObject contentTextGameObject;

        internal void Init()
        {
        }

        public void showDialog(String title, String content , float showTime)
        {
            dialogBgGameObject.SetActive(true);
            noticeDialogGameObject.SetActive(true);
            titleTextGameObject.GetComponent<Text>().text = title;
            contentTextGameObject.GetComponent<Text>().text = content;
            CancelInvoke("hideDialog");
            Invoke("hideDialog", showTime);
        }

        public void hideDialog()
        {
            dialogBgGameObject.SetActive(false);
            noticeDialogGameObject.SetActive(false);
        }
    }
}
