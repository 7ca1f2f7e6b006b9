/*
 * Slides the drawing tool group in or out each time the Button on this object is clicked. Init
 * places it open at x = -1, or 32 when VirtualCCHelper.isIphoneX is set, and each click flips
 * openFlag and tweens to that x or to -280 over 0.4 seconds.
 */
using Assets.Scripts.Comm;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace Assets.Scripts.Views
{
    public class CCDrawToolView : View
    {
        public GameObject ToolGroupObject;


        private bool openFlag = true;
        private float showXPos = -1;


        internal void Init()
        {
            if (VirtualCCHelper.isIphoneX)
            {
                showXPos = 32;
            }
            // DOMoveX moves the world x position; the 0.05 second tween sets the start almost at
            // once.
            ToolGroupObject.GetComponent<RectTransform>().DOMoveX(openFlag ? showXPos : -280, 0.05f);
         
            Button openButton = GetComponent<Button>();
            openButton.onClick.AddListener(() => {
                DoBtnClicked();
            });
        }

        void DoBtnClicked()
        {
            openFlag = !openFlag;
            UpdateDrawTool();
        }

        void UpdateDrawTool()
        {
            ToolGroupObject.GetComponent<RectTransform>().DOMoveX(openFlag ? showXPos : -280, 0.4f);
        }

     





    }
}
