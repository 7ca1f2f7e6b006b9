/*
 * A generic toolbar button for commands that need no canvas input. A click sets
 * VirtualCCHelper.CmdType to the type set in the Inspector and sends a BaseParameter with that
 * type through ClickSignal. For Undo, Redo and Delete, ResetDrawTool is raised first. DoFinshUndo
 * lets an Undo button repeat itself for as long as the newest undo entry has id 111 or 112.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCOpeEleView : View
    {
        private Button button;
        public Signal<BaseParameter> ClickSignal = new Signal<BaseParameter>();
        public CommandType type;
        public Signal ResetDrawTool = new Signal();

        internal void Init()
        {
            button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(OnButtonClick);
            }
        }

        private void OnButtonClick()
        {
            VirtualCCHelper.CmdType = type;
            BaseParameter baseParameter = new BaseParameter();
            baseParameter.type = type;
            // ResetDrawTool is dispatched before ClickSignal, so its listeners run before the
            // command itself is sent.
            if (type == CommandType.Undo || type == CommandType.Redo || type == CommandType.Delete)
            {
                ResetDrawTool.Dispatch();
            }
            ClickSignal.Dispatch(baseParameter);
        }

        internal void DoFinshUndo()
        {
            // Only an instance configured as Undo reacts; buttons of any other type ignore the
            // call.
            if (type != CommandType.Undo)
                return;

            Debug.Log("Receive Finsh Undo");
            ArrayList list = VirtualCCHelper.undoList;
            // An empty undo list ends the chain. Otherwise the newest entry is read but not
            // removed. If its id is 111 or 112, another Undo is dispatched, and this can repeat.
            if (list.Count > 0)
            {
                ICmd cmd = (ICmd)list[list.Count - 1];
                Debug.Log("Next cmd=" + cmd.GetCmdID() + "  cmd=" + cmd.SaveToString());
                if (cmd.GetCmdID() == 111 || cmd.GetCmdID() == 112)
                {
                    var baseParameter = new BaseParameter();
                    baseParameter.type = this.type;
                    ClickSignal.Dispatch(baseParameter);
                }
            }
        }
    }
}
