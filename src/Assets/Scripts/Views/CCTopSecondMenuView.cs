/*
 * Second row of the top menu. The reset button checks the same order lock as saving, asks for
 * confirmation and then wipes the drawing state. The color button raises colorSignal. The
 * animation button raises animationSignal and is locked for four seconds. Message strings go out
 * on InfoSignal. Init must run before any button is used, because it loads the dialog prefab and
 * subscribes the buttons.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using UniRx;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;

namespace Assets.Scripts.Views
{
    public class CCTopSecondMenuView : View
    {
        public Signal colorSignal = new Signal();

        public Signal animationSignal = new Signal();

        public Signal<string> InfoSignal = new Signal<string>();

        public Button resetBtn;
        public Button colorBtn;
        public Button animationBtn;

        UnityEngine.Object identifyPrefab;

        internal void Init()
        {
            identifyPrefab = Resources.Load("Prefab/UI/IdentifyConfirm", typeof(GameObject));
            //清空事件
            this.resetBtn.OnClickAsObservable().Subscribe((_) =>
            {
                DoReload();
            });

            this.colorBtn.OnClickAsObservable().Subscribe(_ =>
            {
                colorSignal.Dispatch();
            });

            //播放动画
            this.animationBtn.OnClickAsObservable().Do(__ =>
            {
                this.animationSignal.Dispatch();
                this.animationBtn.interactable = false;
            }).Delay(TimeSpan.FromSeconds(4)).Do(_ =>
            {
                this.animationBtn.interactable = true;
            }).Subscribe(_ => Debug.Log("播放按钮周期结束"));
        }

        /// <summary>
        /// The clear action uses the same lock as saving: a design that has been confirmed or sent
        /// cannot be cleared. For a map of no order (as in the save) the check is skipped and only
        /// the dialog is shown.
        /// </summary>
        void DoReload()
        {
            //校验是否允许生产并发送
            if (VirtualCCHelper.JsonFileName != null && !VirtualCCHelper.IsFactoryUser && VirtualCCHelper.DrawType != 1)
            {
                // Unlike DoSave, nothing is deleted here; a locked or unmatched order only sends a
                // message and returns before the dialog is created.
                var Item = VirtualCCHelper.Solutions.OrderItems.Find(item => item.SolutionId == VirtualCCHelper.CurrentSolutionID);
                if (Item == null)
                {
                    InfoSignal.Dispatch("当前Order为空   currentSolutionID" + VirtualCCHelper.CurrentSolutionID);
                    return;
                }
                bool mapsListContain = Item.MapsList.Contains(VirtualCCHelper.GetGuid(VirtualCCHelper.JsonFileName));
                bool confirmMapsListContain = Item.ConfirmMapsList.Contains(VirtualCCHelper.GetGuid(VirtualCCHelper.JsonFileName));
                bool sendMapsListContain = Item.SendMapsList.Contains(VirtualCCHelper.GetGuid(VirtualCCHelper.JsonFileName));
                if (mapsListContain)
                {
                    if (confirmMapsListContain == true || sendMapsListContain == true)
                    {
                        InfoSignal.Dispatch("已发送窗型 无法修改");
                        return;
                    }
                }
            }
            //进行还原
            GameObject Obj = UnityEngine.Object.Instantiate(identifyPrefab) as GameObject;
            Obj.SetActive(true);
            IdentifyConfirmManager manager = Obj.GetComponent<IdentifyConfirmManager>();
            if (manager != null)
            {
                manager.UpdateLabel("是否清除当前画图数据？");
                manager.OnIdentifyConfirm += value =>
                {
                    if (value)
                    {
                        // The current command is set to None before the data is cleared.
                        VirtualCCHelper.CmdType = CommandType.None;
                        this.CleanData();
                    }
                    else
                    {
                        return;
                    }
                };
            }
        }

        /// <summary>
        /// Clears undo and redo history, ReleationMap and ObjectScript. It then sets
        /// CCCenterView.current to 0, replaces DrawTree with a fresh root and destroys
        /// RootGroupObject through AsyncGameObjectSingleton.
        /// </summary>
        void CleanData()
        {
            VirtualCCHelper.undoList.Clear();
            VirtualCCHelper.redoList.Clear();
            VirtualCCHelper.ReleationMap.Clear();
            VirtualCCHelper.ObjectScript.Clear();
            VirtualCCHelper.DrawTree = null;

            CCCenterView.current = 0;
            // The new tree's root holds -1 as its data.
            VirtualCCHelper.DrawTree = new BoTree<int>() { Data = -1 };

            AsyncGameObjectSingleton.GetInstance().DestroyObject(VirtualCCHelper.RootGroupObject);
        }
    }
}
