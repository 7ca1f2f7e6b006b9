/*
 * Manages two slide-out tool panels, a draw group and a fast group, and highlights whichever tool
 * button was clicked last. Init snaps both panels to the closed offset, hooks every button except
 * ones named CloseBtn to DoBtnClick, then clears all highlight colours. UpdateDrawToolPanel and
 * UpdateFastToolPanel slide a panel between local x 0 and -240 over half a second with DOTween.
 * One preImage field is shared by both groups, so picking a tool in either panel clears the
 * highlight left in the other.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using Assets.Scripts.Comm;
using Assets.Scripts.Comm.Base;
using Assets.Scripts.Comm.Scripts;
using DG.Tweening;

namespace Assets.Scripts.Views
{
    public class CCSHLeftMenuMgrView : View
    {
        public GameObject DrawToolGroup;
        public GameObject FastToolGroup;
        private Color normalColor = new Color(0, 0, 0, 1);
        private Color selectColor = new Color(1, 0.5f, 0.3f, 1);
        /// <summary>
        /// The one image currently painted selectColor, shared across both tool groups; null until
        /// the first click.
        /// </summary>
        private Image preImage;
        private float panelXOpen = 0;
        private float panelXClose = -240;

        public void Init()
        {
            // A 0.05 s tween acts as a near-instant snap to the closed position at start-up.
            DrawToolGroup.GetComponent<RectTransform>().DOLocalMoveX(panelXClose, 0.05f);
            FastToolGroup.GetComponent<RectTransform>().DOLocalMoveX(panelXClose, 0.05f);
            foreach (var item in DrawToolGroup.GetComponentsInChildren<Button>())
            {
                // Copied into a local inside the loop so each listener captures its own button
                // object.
                var target = item.gameObject;
                // Close buttons get no highlight listener, so closing a panel leaves the current
                // selection as it is.
                if (target != null && target.name != "CloseBtn")
                {
                    item.onClick.AddListener(() =>
                    {
                        DoBtnClick(target);
                    });
                }
            }

            foreach (var item in FastToolGroup.GetComponentsInChildren<Button>())
            {
                var target = item.gameObject;
                if (target != null && target.name != "CloseBtn")
                {
                    item.onClick.AddListener(() =>
                    {
                        DoBtnClick(target);
                    });
                }
            }

            DoResetTool();
        }

        public void UpdateDrawToolPanel(bool openValue)
        {
            // Open is x 0 and closed is x -240, so a closed panel sits 240 units left of its open
            // spot.
            this.DrawToolGroup.GetComponent<RectTransform>().DOLocalMoveX(openValue ? panelXOpen : panelXClose, 0.5f);
  
        }

        public void UpdateFastToolPanel(bool openValue)
        {
            this.FastToolGroup.GetComponent<RectTransform>().DOLocalMoveX( openValue ? panelXOpen : panelXClose, 0.5f);
        }

        /// <summary>
        /// Recolours each Image on the clicked button's direct children. With two child images A
        /// and B, A is lit and stored, then B resets A to normalColor and is lit itself, so only
        /// the last child image stays highlighted.
        /// </summary>
        private void DoBtnClick(GameObject gameObject)
        {
            foreach (Transform item in gameObject.transform)
            {
                var image = item.GetComponent<Image>();
                if (image != null)
                {
                    if (preImage != null)
                    {
                        preImage.color = normalColor;
                    }
                    image.color = selectColor;
                    preImage = image;
                }
            }
        }

        /// <summary>
        /// Runs at the end of Init so no tool starts selected.
        /// </summary>
        internal void DoResetTool()
        {
            ResetDrawTool();
            ResetFastTool();
        }

        private void ResetDrawTool()
        {
            resetDrawItemColor(DrawToolGroup);
        }

        private void ResetFastTool()
        {
            resetDrawItemColor(FastToolGroup);
            
        }

        /// <summary>
        /// Sets every child Image of every button in the group to normalColor; preImage is left
        /// pointing at its old image, which the next click just sets to normal again.
        /// </summary>
        private void resetDrawItemColor(GameObject target)
        {
            foreach (var item in target.GetComponentsInChildren<Button>())
            {
                foreach (Transform tItem in item.gameObject.transform)
                {
                    Image image = tItem.GetComponent<Image>();
                    if (image != null)
                    {
                        image.color = normalColor;
                    }
                }
            }
        }
    }
}
