/*
 * Edits the count of one SecurityFrame in a dialog. SetSecurityFrame must be called before the
 * dialog is used, because it stores the frame and records its count as preCount. OK builds a
 * UISecurityFrameParameter with the old and new counts and the frame's key in
 * VirtualCCHelper.ReleationMap, then dispatches it through ClickSignal. Cancel writes preCount
 * back into the frame, recalculates it and refreshes the field. Both hide the dialog and the
 * shared background.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using System;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UniRx;

namespace Assets.Scripts.Views
{
    public class CCUISecurityFrameView : View
    {
        public Signal<UISecurityFrameParameter> ClickSignal = new Signal<UISecurityFrameParameter>();

        public Transform SelfGameObject;

        private GameObject backGround;

        private CommandType type = CommandType.Update_SecurityFrame;

        // UI当前数据
        private SecurityFrame securityFrame;

        /// <summary>
        /// The count the frame had when SetSecurityFrame was called; it is reported as the old
        /// value and restored on cancel.
        /// </summary>
        private int preCount;

        //currentData
        private int currentCount;

        internal void Init()
        {
            backGround = VirtualCCHelper.BackgroundObject;

            UGuiExtention.EventTriggerListener.Get(SelfGameObject.Find("Center/CountInputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            // An empty field counts as 0; text that is not an integer leaves currentCount at its
            // previous value.
            SelfGameObject.Find("Center/CountInputField").GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value => { int parsed; if (int.TryParse((value == string.Empty) ? "0" : value, out parsed)) { currentCount = parsed; } });
            SelfGameObject.Find("Bottom/OK").GetComponent<Button>().OnClickAsObservable().Subscribe(_ => { OnSubmitButtonClick(); });
            SelfGameObject.Find("Bottom/Cancel").GetComponent<Button>().OnClickAsObservable().Subscribe(_ => { OnCancelButtonClick(); });
        }

        public void OnSubmitButtonClick()
        {
            // This early return means the global background and return signals have no effect
            // while the dialog is hidden.
            if (SelfGameObject.gameObject.activeInHierarchy == false)
            {
                return;
            }
            UISecurityFrameParameter parameter = new UISecurityFrameParameter();

            parameter.type = type;
            parameter.SecurityFrame = securityFrame;

            parameter.PreData._count = preCount;

            parameter.CurrentData._count = currentCount;

            // Stays -1 when the frame is not a value in ReleationMap; if it appears under several
            // keys, the last one enumerated wins.
            parameter.TargetID = -1;

            foreach (var pair in VirtualCCHelper.ReleationMap)
            {
                SecurityFrame _securityFrame = pair.Value as SecurityFrame;
                if (_securityFrame != null)
                {
                    if (_securityFrame == securityFrame)
                    {
                        parameter.TargetID = pair.Key;
                    }
                }
            }

            ClickSignal.Dispatch(parameter);

            this.backGround.SetActive(false);
            SelfGameObject.gameObject.SetActive(false);
        }

        public void OnCancelButtonClick()
        {
            if (SelfGameObject.gameObject.activeInHierarchy == false)
            {
                return;
            }

            securityFrame.SecurityFrameCount = preCount;
            securityFrame.ReCal();
            this.Refresh();
            this.backGround.SetActive(false);
            SelfGameObject.gameObject.SetActive(false);
        }

        public void SetSecurityFrame(SecurityFrame _securityFrame)
        {
            this.securityFrame = _securityFrame;

            this.preCount = _securityFrame.SecurityFrameCount;
        }

        public void Refresh()
        {
            if (securityFrame == null)
            {
                return;
            }

            // When the text changes, setting it also raises the field's value-changed event, and
            // the subscription in Init uses that to update currentCount.
            SelfGameObject.Find("Center/CountInputField").GetComponent<InputField>().text = securityFrame.SecurityFrameCount.ToString();
        }
    }
}
