/*
 * Drives the reload and save buttons of the top bar through two confirmation panels taken from
 * VirtualSunHouseHelper. Init clears the shared editing state, wires the buttons to show the
 * panels, subscribes to each panel's confirm event and then hides both panels. A confirmed reset
 * clears the command type, destroys every child of the root group and clears the state again. A
 * confirmed save raises saveSignal, which the mediator turns into a save command.
 */
using Assets.Scripts.Comm;
using strange.extensions.command.impl;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCSHTopManagerView : View
    {
        public Button reloadBtn;

        public Button saveBtn;

        /// <summary>
        /// 重置控制脚本
        /// </summary>
        private GameObject ResetConfirmObject;

        /// <summary>
        /// 保存控制脚本
        /// </summary>
        private GameObject SaveConfirmObject;
        
        public Signal saveSignal = new Signal();

        /// <summary>
        /// Each call adds another set of button listeners and confirm handlers, so calling it twice
        /// makes every click and confirmation act twice; DoSave and DoReload rely on the panel
        /// references it sets.
        /// </summary>
        internal void Init() {

            CleanData();
            reloadBtn.onClick.AddListener(DoReload);
            saveBtn.onClick.AddListener(DoSave);

            ResetConfirmObject = VirtualSunHouseHelper.ResetConfirmObject;
            var configMgr = ResetConfirmObject.GetComponent<ResetConfirmManager>();
            if (configMgr == null) {
                configMgr = ResetConfirmObject.GetComponent<ResetConfirmManager>();
            }

            if (configMgr != null) {
                configMgr.OnResetConfirm += (
                    value =>
                    {
                        if (value) {
                            VirtualSunHouseHelper.CmdType = SHCommandType.None;
                            var tempCount = VirtualSunHouseHelper.RootGroup.transform.childCount - 1;
                            // Counts down from the last child index; for example, with three
                            // children i takes 2, 1 and 0.
                            for (int i = tempCount; i >= 0; i--) {
                                Destroy(VirtualSunHouseHelper.RootGroup.transform.GetChild(i).gameObject);
                            }
                            CleanData();
                        } else {
                           
                        }
                    }
                );
            }
            ResetConfirmObject.SetActive(false);
            
            
             SaveConfirmObject = VirtualSunHouseHelper.SaveConfirmObject;
            var Saveconfig = SaveConfirmObject.GetComponent<SaveConfirmManager>();
            if (Saveconfig == null) {
                Saveconfig = SaveConfirmObject.GetComponent<SaveConfirmManager>();
            }

            if (Saveconfig != null) {
                Saveconfig.OnSaveConfirm += (
                    value =>
                    {
                        if (value) {
                            saveSignal.Dispatch();
                        } else {
                           
                        }
                    }
                );
            }
            SaveConfirmObject.SetActive(false);
            
        }

        internal void DoSave()
        {
            SaveConfirmObject.SetActive(true);
        }
        
        internal void DoReload()
        {
            ResetConfirmObject.SetActive(true);
        }

        /// <summary>
        /// Empties the undo and redo lists and the two GALSAREN maps, sets CCCenterView.Current to
        /// 0 and starts a fresh draw tree whose root holds -1.
        /// </summary>
        private void CleanData()
        {
            Debug.Log("Clean Data");
            VirtualSunHouseHelper.undoList.Clear();
            VirtualSunHouseHelper.redoList.Clear();
            VirtualSunHouseHelper.GALSARENReleationMap.Clear();
            VirtualSunHouseHelper.GALSARENObjectScript.Clear();
            VirtualSunHouseHelper.CCCenterView.Current = 0;
            VirtualSunHouseHelper.DrawTree = null;
            VirtualSunHouseHelper.DrawTree = new BoTree<int> {Data = -1};
        }

        private void Update() {
        }
    }
}
