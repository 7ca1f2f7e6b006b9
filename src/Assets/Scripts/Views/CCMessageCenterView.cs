/*
 * Shows notifications in two ways: the newest message sits in a title line that clears itself, and
 * a full panel lists every message as an instantiated item. Init must run before DoMessage or
 * DoClick, because it creates the message list, finds the text components, loads the item prefab
 * and wires the open button. The full panel is never deactivated; it is opened and closed by
 * scaling between 1 and 0.001. DoClick switches between these two scales and updates the button
 * label to match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCMessageCenterView : strange.extensions.mediation.impl.View
    {

        /// <summary>
        /// 标题
        /// </summary>
        public GameObject TitleGameObject;

        /// <summary>
        /// 通知item
        /// </summary>
        public GameObject ItemGroup;
        /// <summary>
        /// 打开按钮
        /// </summary>
        public GameObject OpenButton;

        /// <summary>
        ///最小化面板
        /// </summary>
        public GameObject MiniPanel;

        /// <summary>
        /// 全尺寸面板
        /// </summary>
        public GameObject FullPanel;
        /// <summary>
        /// 存储的通知
        /// </summary>
        private List<string> MessageList;

        /// <summary>
        /// 标题文本
        /// </summary>
        private Text _titleText;

        /// <summary>
        /// item预设
        /// </summary>
        private UnityEngine.Object _messageItemPrefab;

        /// <summary>
        /// 打开文本
        /// </summary>
        private Button _openButton;

        /// <summary>
        /// 打开按钮text
        /// </summary>
        private Text _openButtonText;

        /// <summary>
        /// 状态值
        /// </summary>
        private bool openFlga;

        /// <summary>
        /// 清除标题的计时
        /// </summary>
        private Coroutine _closeTextCoroutine;
        

        internal void Init()
        {
            // The panel starts closed, so the first click opens it.
            openFlga = false;
            MessageList = new List<string>();
            _titleText = TitleGameObject.GetComponentInChildren<Text>();
            _messageItemPrefab = Resources.Load("Prefab/UI/MessageItem", typeof(GameObject));
            _openButton = OpenButton.GetComponent<Button>();
            _openButtonText = OpenButton.GetComponentInChildren<Text>();
            _openButton.onClick.AddListener(DoClick);

            //初始化关闭状态下
            FullPanel.transform.DOScale(Vector3.one * 0.001f, 0.02f);
        }

        /// <summary>
        /// 开关和更多消息打开是一样的方法
        /// </summary>
        private void DoClick()
        {
            // Open and close share this handler: each click flips the flag, then tweens the scale
            // and sets the label to match the new state.
            openFlga = !openFlga;

            if (openFlga)
            {
                _openButtonText.text = "关闭";

                FullPanel.transform.DOScale(Vector3.one, 0.5f);

            }
            else
            {
                _openButtonText.text = "更多消息";

                FullPanel.transform.DOScale(Vector3.one * 0.001f, 0.5f);
            }


        }

        /// <summary>
        /// 执行文本
        /// </summary>
        /// <param name="message"></param>
        internal void DoMessage(string message)
        {
            // The number comes from the list count before adding, so the third message looks like
            // "3.text --- <current time>", with a long space run before the dashes.
            string msg = (MessageList.Count + 1).ToString() + "." + message + "                 --- " + DateTime.Now.ToString();

            _titleText.text = msg;

            // The list is only added to and never trimmed, so numbering keeps rising for the
            // view's lifetime.
            MessageList.Add(msg);

            var obj = Instantiate(_messageItemPrefab) as GameObject;
            obj.transform.SetParent(ItemGroup.transform);
            // SetParent keeps the world scale by default, so the local scale is reset to one to
            // give the item its normal size inside the group.
            obj.transform.localScale = Vector3.one;
            obj.GetComponentInChildren<Text>().text = msg;

            // Each message restarts the 5-second timer, so the title is cleared 5s after the
            // latest message.
            if (_closeTextCoroutine != null)
            {
                StopCoroutine(_closeTextCoroutine);
            }
            _closeTextCoroutine = StartCoroutine(CloseTextMessage());
        }


        /// <summary>
        /// 关闭消息
        /// </summary>
        /// <returns></returns>
        IEnumerator CloseTextMessage()
        {
            yield return new WaitForSeconds(5);

            // Only the title is cleared; the list entry and the item in the full panel stay.
            _titleText.text = string.Empty;
        }
    }
}
