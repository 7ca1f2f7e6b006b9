/*
 * A reusable yes/no dialog. showDialog fills in the title and content and shows the dialog with
 * its background, and the OK and Cancel handlers hide both before raising their events. Callers
 * subscribe to onOkButton or onCancelButton, and removeAllDelegate clears every earlier subscriber
 * before the dialog is shown again, so one caller's handler does not run for another caller's
 * question.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using DestMath;

namespace Assets.Scripts.Views
{
    public class CCMainConfirmView : View
    {
        public GameObject dialogBgGameObject;
        public GameObject confirmDialogGameObject;
        public GameObject titleTextGameObject;
        public GameObject contentTextGameObject;

        public delegate void okButtonEventHandler();
        public event okButtonEventHandler onOkButton;

        public delegate void cancelButtonEventHandler();
        public event cancelButtonEventHandler onCancelButton;

        // 初始化
        internal void Init()
        {

        }

        /// <summary>
        /// Walks each invocation list and removes every entry, leaving both events null. With no
        /// subscribers it does nothing.
        /// </summary>
        public void removeAllDelegate()
        {
            if (onOkButton != null)
            {
                System.Delegate[] dels = onOkButton.GetInvocationList();
                foreach (System.Delegate del in dels)
                {
                    onOkButton -= del as okButtonEventHandler;
                }
            }
            if (onCancelButton != null)
            {
                System.Delegate[] dels = onCancelButton.GetInvocationList();
                foreach (System.Delegate del in dels)
                {
                    onCancelButton -= del as cancelButtonEventHandler;
                }
            }

        }

        public void showDialog(string title, string content)
        {
            dialogBgGameObject.SetActive(true);
            confirmDialogGameObject.SetActive(true);
            titleTextGameObject.GetComponent<Text>().text = title;
            contentTextGameObject.GetComponent<Text>().text = content;
        }

        public void onOkButtonClicked()
        {
            // The dialog is hidden before the handler runs, so a handler can show it again with
            // new text.
            dialogBgGameObject.SetActive(false);
            confirmDialogGameObject.SetActive(false);

            if (onOkButton != null)
            {
                onOkButton();
            }
        }

        public void onCancelButtonClicked()
        {
            dialogBgGameObject.SetActive(false);
            confirmDialogGameObject.SetActive(false);

            if (onCancelButton != null)
            {
                onCancelButton();
            }
        }
    }
}
