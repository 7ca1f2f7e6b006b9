/*
 * The "mine" dialog of the main screen, opened from CCMainView: it shows the signed-in account
 * name saved at login, over the dialog background. The close button hides both again.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCMineView : View
    {
        public GameObject dialogBgGameObject;
        public GameObject mineDialogGameObject;
        public GameObject userNameTextGameObject;

        public void showDialog()
        {
            dialogBgGameObject.SetActive(true);
            mineDialogGameObject.SetActive(true);
            userNameTextGameObject.GetComponent<Text>().text = PlayerPrefs.GetString("username");
        }

        public void onCloseButtonClicked()
        {
            dialogBgGameObject.SetActive(false);
            mineDialogGameObject.SetActive(false);
        }
    }
}
