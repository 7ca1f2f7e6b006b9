/*
 * Edits whether a wall attaches on its up, down, left and right sides. SetWall stores the wall,
 * and Refresh copies its four flags into paired Yes/No toggles. OK reads the checked toggle of
 * each side's ToggleGroup and builds a UIWallParameter from it. That parameter holds the wall's
 * current flags as the previous data, the toggle choices as the new data, and the wall's key from
 * VirtualCCHelper.ReleationMap, and OK dispatches it. Cancel resets the toggles from the wall.
 * Either way the panel slides off the right edge and hides, and the wall object itself is not
 * modified here.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

namespace Assets.Scripts.Views
{
    public class CCUIWallView : View
    {
        /// <summary>
        /// Carries the edit request; the mediator forwards it to MS_CommandCtr.
        /// </summary>
        public Signal<UIWallParameter> ClickSignal = new Signal<UIWallParameter>();

        public GameObject UpGroup;
        public GameObject DownGroup;
        public GameObject LeftGroup;
        public GameObject RightGroup;

        // 按钮
        public GameObject SubmitObject;
        public GameObject CancelObject;

        // 值被点击时显示
        public GameObject BackGround;

        /// <summary>
        /// These stay null when the assigned objects have no Button, and Init then registers no
        /// listener for that button.
        /// </summary>
        private Button _submitButton;
        private Button _cancelButtom;

        private CommandType type = CommandType.Update_Wall;
        // UI当前数据
        private Wall _wall;
        //设置为可用
        public Toggle UpYesToggle;
        public Toggle DownYesToggle;
        public Toggle LeftYesToggle;
        public Toggle RightYesToggle;

        //设置为不可用
        public Toggle UpNoToggle;
        public Toggle DownNoToggle;
        public Toggle LeftNoToggle;
        public Toggle RightNoToggle;

        internal void Init()
        {
            _submitButton = SubmitObject.GetComponent<Button>();
            if (_submitButton != null)
            {
                _submitButton.onClick.AddListener(OnSubmitButtonClick);
            }

            _cancelButtom = CancelObject.GetComponent<Button>();
            if (_cancelButtom != null)
            {
                _cancelButtom.onClick.AddListener(OnCancelButtonClick);
            }
        }

        void OnSubmitButtonClick()
        {
            bool _upAttach = false;
            bool _downAttach = false;
            bool _leftAttach = false;
            bool _rightAttach = false;

            foreach (var toggle in UpGroup.GetComponent<ToggleGroup>().ActiveToggles())
            {
                if (toggle.isOn)
                {
                    // A side counts as attached only when the checked toggle's object is named
                    // exactly "Yes"; when no toggle in the group is checked it stays false.
                    _upAttach = (toggle.name == "Yes") ? true : false;
                }
            }

            foreach (var toggle in DownGroup.GetComponent<ToggleGroup>().ActiveToggles())
            {
                if (toggle.isOn)
                {
                    _downAttach = (toggle.name == "Yes") ? true : false;
                }
            }

            foreach (var toggle in LeftGroup.GetComponent<ToggleGroup>().ActiveToggles())
            {
                if (toggle.isOn)
                {
                    _leftAttach = (toggle.name == "Yes") ? true : false;
                }
            }

            foreach (var toggle in RightGroup.GetComponent<ToggleGroup>().ActiveToggles())
            {
                if (toggle.isOn)
                {
                    _rightAttach = (toggle.name == "Yes") ? true : false;
                }
            }

            UIWallParameter parameter = new UIWallParameter();

            parameter.type = type;
            parameter.Wall = _wall;

            // Previous values come from the wall, so SetWall must have been called before OK is
            // pressed.
            parameter.PreData._upAttach = _wall.UpAttach;
            parameter.PreData._downAttach = _wall.DownAttach;
            parameter.PreData._leftAttach = _wall.LeftAttach;
            parameter.PreData._rightAttach = _wall.RightAttach;

            parameter.CurrentData._upAttach = _upAttach;
            parameter.CurrentData._downAttach = _downAttach;
            parameter.CurrentData._leftAttach = _leftAttach;
            parameter.CurrentData._rightAttach = _rightAttach;

            parameter.TargetID = -1;

            foreach (var pair in VirtualCCHelper.ReleationMap)
            {
                // This local shadows the _wall field. Each map value that is a Wall is compared
                // with the edited one to find its key, and TargetID stays -1 when none matches.
                Wall _wall = pair.Value as Wall;
                if (_wall != null)
                {
                    if (_wall == this._wall)
                    {
                        parameter.TargetID = pair.Key;
                    }
                }
            }

            ClickSignal.Dispatch(parameter);

            // Slides to just past the right edge in world X: with Screen.width 1920 and a panel
            // 600 wide the target is 1920 + 300 + 10 = 2230.
            transform.DOMoveX(Screen.width + GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10.0f, 0.5f).OnComplete(() =>
            {
                BackGround.SetActive(false);
                gameObject.SetActive(false);
            });
        }

        void OnCancelButtonClick()
        {
            // Discards the user's toggle changes by reloading the wall's stored flags.
            this.Refresh();

            transform.DOMoveX(Screen.width + GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10.0f, 0.5f).OnComplete(() =>
            {
                BackGround.SetActive(false);
                gameObject.SetActive(false);
            });
        }

        public void SetWall(Wall wall)
        {
            this._wall = wall;
        }

        public void Refresh()
        {
            if (_wall == null)
            {
                return;
            }

            // Each side's Yes and No toggles are always set to opposite states, matching the
            // wall's flag.
            UpYesToggle.isOn = (_wall.UpAttach) ? true : false;
            DownYesToggle.isOn = (_wall.DownAttach) ? true : false;
            LeftYesToggle.isOn = (_wall.LeftAttach) ? true : false;
            RightYesToggle.isOn = (_wall.RightAttach) ? true : false;

            UpNoToggle.isOn = (!_wall.UpAttach) ? true : false;
            DownNoToggle.isOn = (!_wall.DownAttach) ? true : false;
            LeftNoToggle.isOn = (!_wall.LeftAttach) ? true : false;
            RightNoToggle.isOn = (!_wall.RightAttach) ? true : false;
        }
    }
}
