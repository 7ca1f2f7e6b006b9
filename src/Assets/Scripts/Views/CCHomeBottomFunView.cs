/*
 * Drives the home screen's bottom tab bar of five toggles. Init subscribes a handler to each
 * toggle. When its tab turns on and differs from the tab stored in index, the handler redraws the
 * UnSelect overlays, raises LoadURLSignal with a page path (or HideSignal for the CC tab), then
 * records the tab. The mediator forwards these signals to the browser view. For tourist logins
 * every tab is locked, and the SampleList tab is switched on from code shortly after Init.
 */
using Assets.Scripts.Comm;
using System;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Assets.Scripts.Views
{
    public class CCHomeBottomFunView : View
    {
        internal Signal<string> InfoSignal = new Signal<string>();
        /// <summary>
        /// LoadURLSignal carries a path below the web root, such as "/home", and the browser view
        /// prefixes that root. HideSignal carries nothing and makes the browser view hide.
        /// </summary>
        internal Signal<string> LoadURLSignal = new Signal<string>();
        internal Signal HideSignal = new Signal();

        /// <summary>
        /// Stores the last tab that dispatched: 0 ChatList, 1 AddressList, 2 CC, 3 SampleList, 4
        /// Config. The value -1 matches none of these, so the first tab turned on always
        /// dispatches.
        /// </summary>
        private int index = -1;

        /// <summary>
        /// Built on each read, so it holds the access token's value at that moment.
        /// </summary>
        public string APIToken { get { return string.Format("?api_token={0}", VirtualCCHelper.PHPAccessToken); } }

        /// <summary>
        /// Call once; a second call would add a second subscription to every toggle. UniRx emits
        /// each toggle's current isOn when subscribing, so a tab that is already on runs its
        /// handler here and sets index during this call.
        /// </summary>
        internal void Init()
        {
            // Example: index is 3 and ChatList turns on. Its overlay hides, "/home" is dispatched
            // and index becomes 0. A later on-event while index is 0 only redraws the overlays.
            gameObject.transform.Find("ToggleGroup/Btn_ChatList").GetComponent<Toggle>()
                .OnValueChangedAsObservable().Subscribe(value =>
                    {
                        // All five UnSelect overlays are shown first, and then only the tab turned
                        // on hides its own. The handler runs for both on and off, but only the tab
                        // turned on dispatches, and only when index differs.
                        gameObject.transform.Find("ToggleGroup/Btn_ChatList/UnSelect").gameObject.SetActive(true);
                        gameObject.transform.Find("ToggleGroup/Btn_AddressList/UnSelect").gameObject.SetActive(true);
                        gameObject.transform.Find("ToggleGroup/Btn_CC/UnSelect").gameObject.SetActive(true);
                        gameObject.transform.Find("ToggleGroup/Btn_SampleList/UnSelect").gameObject.SetActive(true);
                        gameObject.transform.Find("ToggleGroup/Btn_Config/UnSelect").gameObject.SetActive(true);
                        if (value)
                        {
                            gameObject.transform.Find("ToggleGroup/Btn_ChatList/UnSelect").gameObject.SetActive(false);
                        }
                        // The new tab's overlay stays hidden only if the off event of the tab
                        // being left arrives before this on event, because every off event shows
                        // all five overlays again.
                        if (!value || index == 0)
                        {
                            return;
                        }
                        LoadURLSignal.Dispatch("/home");
                        index = 0;
                    });

            gameObject.transform.Find("ToggleGroup/Btn_AddressList").GetComponent<Toggle>()
                .OnValueChangedAsObservable().Subscribe(value =>
                    {
                        gameObject.transform.Find("ToggleGroup/Btn_ChatList/UnSelect").gameObject.SetActive(true);
                        gameObject.transform.Find("ToggleGroup/Btn_AddressList/UnSelect").gameObject.SetActive(true);
                        gameObject.transform.Find("ToggleGroup/Btn_CC/UnSelect").gameObject.SetActive(true);
                        gameObject.transform.Find("ToggleGroup/Btn_SampleList/UnSelect").gameObject.SetActive(true);
                        gameObject.transform.Find("ToggleGroup/Btn_Config/UnSelect").gameObject.SetActive(true);
                        if (value)
                        {
                            gameObject.transform.Find("ToggleGroup/Btn_AddressList/UnSelect").gameObject.SetActive(false);
                        }
                        if (!value || index == 1)
                        {
                            return;
                        }
                        LoadURLSignal.Dispatch("/mail/list");
                        index = 1;
                    });

            // The CC tab loads no page. It raises HideSignal, which hides the web view, and
            // records 2, so returning to any web tab dispatches its path again.
            gameObject.transform.Find("ToggleGroup/Btn_CC").GetComponent<Toggle>()
                .OnValueChangedAsObservable().Subscribe(value =>
                    {
                        gameObject.transform.Find("ToggleGroup/Btn_ChatList/UnSelect").gameObject.SetActive(true);
                        gameObject.transform.Find("ToggleGroup/Btn_AddressList/UnSelect").gameObject.SetActive(true);
                        gameObject.transform.Find("ToggleGroup/Btn_CC/UnSelect").gameObject.SetActive(true);
                        gameObject.transform.Find("ToggleGroup/Btn_SampleList/UnSelect").gameObject.SetActive(true);
                        gameObject.transform.Find("ToggleGroup/Btn_Config/UnSelect").gameObject.SetActive(true);

                        if (value)
                        {
                            gameObject.transform.Find("ToggleGroup/Btn_CC/UnSelect").gameObject.SetActive(false);
                        }
                        if (!value || index == 2)
                        {
                            return;
                        }
                        HideSignal.Dispatch();
                        index = 2;
                    });

            // SampleList is also the tab that tourist logins are switched to.
            gameObject.transform.Find("ToggleGroup/Btn_SampleList").GetComponent<Toggle>()
                .OnValueChangedAsObservable().Subscribe(value =>
                    {
                        gameObject.transform.Find("ToggleGroup/Btn_ChatList/UnSelect").gameObject.SetActive(true);
                        gameObject.transform.Find("ToggleGroup/Btn_AddressList/UnSelect").gameObject.SetActive(true);
                        gameObject.transform.Find("ToggleGroup/Btn_CC/UnSelect").gameObject.SetActive(true);
                        gameObject.transform.Find("ToggleGroup/Btn_SampleList/UnSelect").gameObject.SetActive(true);
                        gameObject.transform.Find("ToggleGroup/Btn_Config/UnSelect").gameObject.SetActive(true);
                        if (value)
                        {
                            gameObject.transform.Find("ToggleGroup/Btn_SampleList/UnSelect").gameObject.SetActive(false);
                        }
                        if (!value || index == 3)
                        {
                            return;
                        }
                        LoadURLSignal.Dispatch("/discovery/page");
                        index = 3;
                    });
            // Config follows the same pattern with index 4 and the "/mine" path.
            gameObject.transform.Find("ToggleGroup/Btn_Config").GetComponent<Toggle>()
                .OnValueChangedAsObservable().Subscribe(value =>
                {
                    gameObject.transform.Find("ToggleGroup/Btn_ChatList/UnSelect").gameObject.SetActive(true);
                    gameObject.transform.Find("ToggleGroup/Btn_AddressList/UnSelect").gameObject.SetActive(true);
                    gameObject.transform.Find("ToggleGroup/Btn_CC/UnSelect").gameObject.SetActive(true);
                    gameObject.transform.Find("ToggleGroup/Btn_SampleList/UnSelect").gameObject.SetActive(true);
                    gameObject.transform.Find("ToggleGroup/Btn_Config/UnSelect").gameObject.SetActive(true);
                    if (value)
                    {
                        gameObject.transform.Find("ToggleGroup/Btn_Config/UnSelect").gameObject.SetActive(false);
                    }
                    if (!value || index == 4)
                    {
                        return;
                    }
                    LoadURLSignal.Dispatch("/mine");
                    index = 4;
                });
            // The tourist flag is read only here, when Init runs.
            if (Scene_Login.isTourist)
            {                
                TouristLogin();
            }
        }

        /// <summary>
        /// Makes every tab non-interactable, then sets SampleList on from code after 0.1 s.
        /// Interactable only blocks user input, so the isOn change still runs the handler and
        /// dispatches "/discovery/page" unless index is already 3. The timer fires after Init has
        /// returned and the mediator has attached its listeners, so that dispatch is forwarded.
        /// </summary>
        private void TouristLogin()
        {
            gameObject.transform.Find("ToggleGroup/Btn_CC/CountImage").gameObject.SetActive(false);
            gameObject.transform.Find("ToggleGroup/Btn_ChatList").GetComponent<Toggle>().interactable = false;
            gameObject.transform.Find("ToggleGroup/Btn_AddressList").GetComponent<Toggle>().interactable = false;
            gameObject.transform.Find("ToggleGroup/Btn_CC").GetComponent<Toggle>().interactable = false;
            gameObject.transform.Find("ToggleGroup/Btn_SampleList").GetComponent<Toggle>().interactable = false;
            gameObject.transform.Find("ToggleGroup/Btn_Config").GetComponent<Toggle>().interactable = false;
            Observable.Timer(TimeSpan.FromSeconds(0.1f))
                .Subscribe
                (
                    (value) =>
                        {
                            gameObject.transform.Find("ToggleGroup/Btn_SampleList").GetComponent<Toggle>().isOn = true;
                        }
                );
        }
    }
}
