/*
 * A name-entry dialog. showDialog sets a title and prefilled text and shows the dialog over its
 * background. OK passes the entered text to onOkButton subscribers only when the text is not
 * empty, while Cancel always hides the dialog and raises onCancelButton. removeAllDelegate drops
 * every subscriber from both events, so a reused dialog does not call earlier handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCMainGetnameView : View
    {
        public GameObject dialogBgGameObject;
        public GameObject getnameDialogGameObject;
        public GameObject nameInputFieldGameObject;
        public GameObject titleTextGameObject;

        public delegate void okButtonEventHandler(string value);
        public event okButtonEventHandler onOkButton;

        public delegate void cancelButtonEventHandler();
        public event cancelButtonEventHandler onCancelButton;


        // 初始化
        internal void Init()
        {
            
        }

        /// <summary>
        /// Removes each delegate from both invocation lists, leaving the events null.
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


        public void showDialog(string title,string defaultValue)
        {
            dialogBgGameObject.SetActive(true);
            getnameDialogGameObject.SetActive(true);
            titleTextGameObject.GetComponent<Text>().text = title;
            // The default value fills the input field, so pressing OK without typing returns it,
            // as long as it is not empty.
            nameInputFieldGameObject.GetComponent<InputField>().text = defaultValue;
                    }

        public void onOkButtonClicked()
        {
            string value = nameInputFieldGameObject.GetComponent<InputField>().text;

            // An empty field keeps the dialog open and raises nothing. A value of only spaces has
            // a length above zero and is accepted.
            if (value.Length > 0)
            {
                dialogBgGameObject.SetActive(false);
                getnameDialogGameObject.SetActive(false);

                if (onOkButton != null)
                {
                    onOkButton(nameInputFieldGameObject.GetComponent<InputField>().text);
                }
            }
            else
            {
            }


        }

        public void onCancelButtonClicked()
        {
            // Cancel hides the dialog without reading the field; the text stays until the next
            // showDialog replaces it.
            dialogBgGameObject.SetActive(false);
            getnameDialogGameObject.SetActive(false);

            if (onCancelButton != null)
            {
                onCancelButton();
            }
        }

    }
}
