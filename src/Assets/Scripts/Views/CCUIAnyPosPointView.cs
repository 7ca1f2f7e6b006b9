/*
 * Panel for choosing the joint type at each position point of a frame. SetFrame builds one list
 * item per point from a prefab and subscribes to each item's join-type event, which updates the
 * matching UIPosItem, so the edited types are kept in the panel's list. Submitting dispatches the
 * frame's current join types and the edited ones by point index. Submit and cancel both hide the
 * points, unsubscribe and destroy the items, and slide the panel off screen.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Assets.Scripts.Comm;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using strange.extensions.signal.impl;

namespace Assets.Scripts.Views
{
    /// <summary>
    /// Holds the edit state for one point: index matches the frame point's Index, attachObject is
    /// its list item, and anyBarJoinType is the type picked so far.
    /// </summary>
    public class UIPosItem
    {
        public int index;
        public GameObject attachObject;
        public AnyBarJoinType anyBarJoinType;

        public UIPosItem(int index, GameObject attachObject, AnyBarJoinType anyBarJoinType)
        {
            this.index = index;
            this.attachObject = attachObject;
            this.anyBarJoinType = anyBarJoinType;
        }
    }

    public class CCUIAnyPosPointView : View
    {
        private Object _posItemUIPrefab;

        public GameObject ItemGroup;
        public GameObject SubmitObject;
        public GameObject CancelObject;

        public Signal<UIAnyPosPointParameter> ClickSignal = new Signal<UIAnyPosPointParameter>();

        private GameObject backGround;

        private List<UIPosItem> uiPosItemList;
        private Button _submitButton;
        private Button _cancelButtom;

        private FrameBase frame = null;

        private SHCommandType type = SHCommandType.Update_AnyPosPoint;


        private void Awake()
        {
            VirtualSunHouseHelper.ModiPosPointObject = this.gameObject;
        }

        internal void Init()
        { 
            this.backGround = VirtualSunHouseHelper.BackgroundPanel;
            this.uiPosItemList = new List<UIPosItem>();

            // Init loads the prefab and creates uiPosItemList, so it must run before SetFrame,
            // which uses both.
            this._posItemUIPrefab = Resources.Load("Prefab/AnyFrame/UI/UIPosPointItem", typeof(GameObject));

            this._submitButton = this.SubmitObject.GetComponent<Button>();
            if (this._submitButton != null)
            {
                this._submitButton.onClick.AddListener(this.OnSubmitButtonClick);
            }

            this._cancelButtom = this.CancelObject.GetComponent<Button>();
            if (this._cancelButtom != null)
            {
                this._cancelButtom.onClick.AddListener(this.OnCancelButtonClick);
            }

            this.GetComponent<RectTransform>()
                .DOMoveX(UnityEngine.Screen.width + this.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, 0.01f)
            .OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }

        public void OnSubmitButtonClick()
        {
            if (!this.gameObject.activeInHierarchy)
            {
                return;
            }
            //保存数据

            UIAnyPosPointParameter uip = new UIAnyPosPointParameter();
            uip.cmdType = this.type;
            uip.Frame = this.frame;

            // PreData is read from the frame's points and CurrentData from the panel's items. Both
            // follow list order and carry each point's Index.
            List<UIPosItemPara> prePosItemParaList = new List<UIPosItemPara>();
            this.frame.PosPointList.ForEach((item) =>
            {
                prePosItemParaList.Add(new UIPosItemPara(item.Index, item.AnyBarJoinType));
            });
            List<UIPosItemPara> nowPosItemParaList = new List<UIPosItemPara>();
            this.uiPosItemList.ForEach((item) =>
            {
                nowPosItemParaList.Add(new UIPosItemPara(item.index, item.anyBarJoinType));
            });

            uip.PreData.PosItemParaList = prePosItemParaList;
            uip.CurrentData.PosItemParaList = nowPosItemParaList;


            // The key comes from VirtualSunHouseHelper.GetTargetID rather than from a map scan as
            // in the bar panels.
            uip.TargetID = VirtualSunHouseHelper.GetTargetID(this.frame);
            this.ClickSignal.Dispatch(uip);

            // Points are hidden and items destroyed straight after dispatch, while the slide-out
            // tween is still running.
            SetPosPointMode(false);
            CleanUIPosPointItem();

            this.GetComponent<RectTransform>()
                .DOMoveX(UnityEngine.Screen.width + this.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, 0.5f)
            .OnComplete(() =>
            {
                backGround.SetActive(false);
                gameObject.SetActive(false);
            });

        }

        public void OnCancelButtonClick()
        {
            if (!this.gameObject.activeInHierarchy)
            {
                return;
            }

            // Refresh does nothing here beyond its null check.
            Refresh();

            this.SetPosPointMode(false);
            CleanUIPosPointItem();

            this.GetComponent<RectTransform>()
                .DOMoveX(UnityEngine.Screen.width + this.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, 0.5f)
            .OnComplete(() =>
            {
                backGround.SetActive(false);
                gameObject.SetActive(false);
            });
        }

        public void SetFrame(FrameBase _frame)
        {
            this.frame = _frame;
            this.uiPosItemList.Clear();
            CleanUIPosPointItem();
            InitUIPosPointItem();
            // Shows the frame's points, and submit and cancel turn them off again.
            SetPosPointMode(true);
        }

        private void CleanUIPosPointItem()
        {
            // Handlers are removed from each tracked item before every child of ItemGroup is
            // destroyed.
            this.uiPosItemList.ForEach(item =>
            {
                if (item.attachObject != null)
                {
                    UIPosPointItemData uiPosPointItem = item.attachObject.GetComponent<UIPosPointItemData>();
                    uiPosPointItem.OnUpdateAnyBarJoinTypeEvent -= UiPosPoingItemData_OnUpdateAnyBarJoinTypeEvent;
                }
            });

            // Destroy takes effect at the end of the frame, so childCount does not shrink during
            // the loop. Every child goes, whether tracked or not.
            for (int i = this.ItemGroup.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(this.ItemGroup.transform.GetChild(i).gameObject);
            }
        }

        private void InitUIPosPointItem()
        {
            this.frame.PosPointList.ForEach((item) =>
            {
                GameObject gameObject = Instantiate(this._posItemUIPrefab) as GameObject;
                gameObject.name = "Item-" + item.Index;
                gameObject.transform.SetParent(this.ItemGroup.transform);


                UIPosPointItemData uiPosPointItem = gameObject.GetComponent<UIPosPointItemData>();
                uiPosPointItem.SetData(this.frame, item.Index);
                uiPosPointItem.OnUpdateAnyBarJoinTypeEvent += UiPosPoingItemData_OnUpdateAnyBarJoinTypeEvent;

                // Each entry starts with the point's current join type, so untouched points submit
                // unchanged.
                this.uiPosItemList.Add(new UIPosItem(item.Index, gameObject, item.AnyBarJoinType));
            });
        }

        private void UiPosPoingItemData_OnUpdateAnyBarJoinTypeEvent(int _index, AnyBarJoinType _anyBarJoinType)
        {
            Debug.Log("Update Index=" + _index + "      type=" + _anyBarJoinType.ToString());
            // Matches by point index. An index with no item is ignored, and with duplicate indices
            // only the first match is updated.
            UIPosItem uiPosItem = this.uiPosItemList.Find(item =>
            {
                return item.index == _index;
            });

            if (uiPosItem != null)
            {
                uiPosItem.anyBarJoinType = _anyBarJoinType;
            }
        }

        public void Refresh()
        {
            if (this.frame == null)
            {
                return;
            }
        }

        /// <summary>
        /// Sets the frame's show flag and has every point re-apply its display. A null frame does
        /// nothing.
        /// </summary>
        private void SetPosPointMode(bool _isShow)
        {
            if (this.frame == null)
            {
                return;
            }
            this.frame.PosPointShowFlag = _isShow;

            this.frame.PosPointList.ForEach(item =>
            {
                item.SetShowMode();
            });
        }
    }
}
