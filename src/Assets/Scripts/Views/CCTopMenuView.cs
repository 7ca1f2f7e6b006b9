/*
 * Top menu of the drawing scene. Save runs DoSave, which applies the order lock and deletes a
 * stale thumbnail before raising saveSignal. Return opens a confirmation dialog and loads another
 * scene. The "DoRender" child button calls SaveCC(false) on VirtualCCHelper.ccCenterView directly,
 * without DoSave's checks. Messages for the user go out as strings on InfoSignal. Init must run
 * first, because it loads the dialog prefab and subscribes the buttons.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using UniRx;
using Assets.Scripts.Comm;

namespace Assets.Scripts.Views
{
    public class CCTopMenuView : View
    {
        public Signal saveSignal = new Signal();

        public Signal<string> InfoSignal = new Signal<string>();

        public Button saveBtn;
        public Button retureBtn;

        UnityEngine.Object identifyPrefab;

        internal void Init()
        {
            // The dialog prefab is loaded once here; each return click instantiates a new copy of
            // it.
            identifyPrefab = Resources.Load("Prefab/UI/IdentifyConfirm", typeof(GameObject));
            this.saveBtn.OnClickAsObservable().Subscribe((_) =>
            {
                DoSave();
            });

            this.retureBtn.OnClickAsObservable().Subscribe((_) =>
            {
                DoReturn();
            });


            // The button is looked up by the child name "DoRender" under this object.
            this.gameObject.transform.Find("DoRender").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                VirtualCCHelper.ccCenterView.SaveCC(false);
            });
        }

        /// <summary>
        /// A map of no order (no JsonFileName, a factory map, a library map) is not checked, so the
        /// save signal fires at once. A save is refused only when the design's guid is in MapsList
        /// and also in ConfirmMapsList or SendMapsList.
        /// </summary>
        void DoSave()
        {
            if(VirtualCCHelper.JsonFileName != null && !VirtualCCHelper.IsFactoryUser && VirtualCCHelper.DrawType != 1)
            {
                // The order item is matched by CurrentSolutionID; if no item matches, a message
                // naming the ID is sent and nothing is saved.
                var Item = VirtualCCHelper.Solutions.OrderItems.Find(item => item.SolutionId == VirtualCCHelper.CurrentSolutionID);
                if (Item == null)
                {
                    InfoSignal.Dispatch("当前Order为空   currentSolutionID" + VirtualCCHelper.CurrentSolutionID);
                    return;
                }
                // All three lists are checked with the same guid, which GetGuid derives from
                // JsonFileName.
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
                // The thumbnail path is the folder path plus the file name plus ".png"; for
                // example, a JsonFileName of "W1" gives MainSceneUseSuoLuoTuPath + "W1.png".
                string ConfirmPicPath = VirtualCCHelper.MainSceneUseSuoLuoTuPath + VirtualCCHelper.JsonFileName + ".png";
                // 判断本地是否存在对应的缩略图 若存在则删除重新生成
                if (VirtualCCHelper.JudgeFileExist_Local(ConfirmPicPath) == true)
                {
                    System.IO.File.Delete(ConfirmPicPath);
                }
            }


            // Reached both by maps that skip the checks and by maps that pass them.
            saveSignal.Dispatch();
        }

        void DoReturn()
        {
            GameObject Obj = UnityEngine.Object.Instantiate(identifyPrefab) as GameObject;
            Obj.SetActive(true);
            IdentifyConfirmManager manager = Obj.GetComponent<IdentifyConfirmManager>();
            if (manager != null)
            {
                manager.UpdateLabel("是否返回主场景？");
                manager.OnIdentifyConfirm += value =>
                {
                    // On cancel the handler returns, and no scene is loaded.
                    if (!value)
                    {
                        return;
                    }

                    // Factory users return to Scene_FactoryMain; all others return to Scene_Home.
                    AsyncSceneSingleton.GetInstance().LoaderScene(VirtualCCHelper.IsFactoryUser == true ? "Scene_FactoryMain" : "Scene_Home");
                };
            }
        }

    }
}
