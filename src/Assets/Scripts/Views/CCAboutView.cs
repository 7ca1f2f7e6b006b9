/*
 * Shows and hides an about dialog by switching a background object and the dialog object on or off
 * together; Init has no body, so the dialog keeps whatever state the scene gives it.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx.Triggers;
using UniRx;


namespace Assets.Scripts.Views
{
    public class CCAboutView : strange.extensions.mediation.impl.View
    {
        public GameObject dialogBgGameObject;
        public GameObject aboutDialogGameObject;

        internal void Init()
        {
        }

        public void showDialog()
        {
            dialogBgGameObject.SetActive(true);
            aboutDialogGameObject.SetActive(true);
        }

        public void onCloseButtonClicked()
        {
            dialogBgGameObject.SetActive(false);
            aboutDialogGameObject.SetActive(false);
        }
    }
}
