/*
 * A command that resets the shared drawing state in VirtualCCHelper and then chooses how the
 * drawing starts. The reset runs synchronously before any load is scheduled. Undo and redo history
 * and the relation and script maps are emptied, the tree gets a new root with Data -1, and
 * CCCenterView.current goes back to 0. Then one of three paths runs, checked in order. A JSON file
 * name loads a saved drawing, otherwise the KJL flag loads KJL data, otherwise the frame menu
 * button is clicked.
 */
using strange.extensions.command.impl;
using strange.extensions.mediation.impl;
using strange.extensions.context.api;
using Assets.Scripts.Comm;
using Assets.Scripts.Views;
using DestMath;
using UniRx;
using System;

namespace Assets.Scripts.Controllers
{
    public class Cmd_Draw_Init : Command
    {
        private static Action<long> cfr;
        private static Action<long> cfs;

        //值被注入
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public UnityEngine.GameObject contextView { get; set; }


        //继承了Command这个类，覆盖，设置Command执行内容
        public override void Execute()
        {

            UnityEngine.Debug.Log("Cmd  DrawInit");
            CleanDrawCache();

            if (VirtualCCHelper.JsonFileName != null)
            {
                // Load runs 0.1 seconds later on a UniRx timer, after Execute has returned, as
                // do the KJL load and the frame dialog below.
                Observable.Timer(TimeSpan.FromSeconds(0.1f))
                       .Subscribe(_ =>
                       {
                           VirtualCCHelper.ccCenterView.Load();
                       });
            }
            else if (VirtualCCHelper.KJLData)
            {
                Observable.Timer(TimeSpan.FromSeconds(0.1f))
                       .Subscribe(_ =>
                       {
                           VirtualCCHelper.ccCenterView.LoadKJLData();
                       });
            }
            else
            {
                // Neither a file nor KJL data is present, so the frame menu's click handler is
                // invoked instead of a load.
                Observable.Timer(TimeSpan.FromSeconds(0.1f))
                 .Subscribe(_ =>
                 {
                     VirtualCCHelper.MenuFrameObject.GetComponent<CCOpeEleFrameView>().OnButtonClick();
                 });
            }


        }

        private void Init()
        {

        }

        private void CleanDrawCache()
        {
            VirtualCCHelper.undoList.Clear();
            VirtualCCHelper.redoList.Clear();
            VirtualCCHelper.ReleationMap.Clear();
            VirtualCCHelper.ObjectScript.Clear();
            VirtualCCHelper.DrawTree = null;
            // The old tree is dropped and replaced with a new root whose Data is -1.
            VirtualCCHelper.DrawTree = new BoTree<int>() { Data = -1 };
            // Setting current to 0 goes together with the new empty tree, so the next drawing
            // starts from a clean index.
            CCCenterView.current = 0;

        }
    }
}
