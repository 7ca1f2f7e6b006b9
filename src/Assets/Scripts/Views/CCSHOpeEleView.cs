using Assets.Scripts.Comm;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCSHOpeEleView : View
    {
        private Button button;

        public SHCommandType type;

        public Signal<AnyBaseParameter> ClickSignal = new Signal<AnyBaseParameter>();

        public Signal ResetDrawTool = new Signal();

        internal void Init()
        {
            this.button = GetComponent<UnityEngine.UI.Button>();
            if (this.button != null)
            {
                this.button.onClick.AddListener(OnButtonClick);
            }
        }
        /// <summary>
        /// Generic toolbar button: a click sets the shared command and dispatches a parameter that
        /// holds only that command.
        /// </summary>
        private void OnButtonClick()
        {
            VirtualSunHouseHelper.CmdType = this.type;
            var basepara = new AnyBaseParameter();
            basepara.cmdType = this.type;
            // For Undo, Redo and Delete the draw tool is reset first, so the reset reaches
            // listeners before the command is dispatched.
            if (this.type == SHCommandType.Undo || this.type == SHCommandType.Redo || this.type == SHCommandType.Delete)
            {
                ResetDrawTool.Dispatch();
            }
            ClickSignal.Dispatch(basepara);
        }
    }
}
