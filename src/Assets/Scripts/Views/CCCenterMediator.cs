/*
 * Connects the center view to the app's signals. Signals from the view are forwarded to injected
 * signals, and command and bar-update signals are passed back to the view. OnRegister sets up the
 * view before attaching any listener.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using Newtonsoft.Json;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Views
{
    public class CCCenterMediator : Mediator
    {
        [Inject] public CCCenterView ccCenterView { get; set; }

        [Inject] public MS_LoadModel ms_LoadModel { get; set; }

        [Inject] public MS_Message ms_Message { get; set; }

        [Inject] public MS_CommandCtr ms_CommandCtr { get; set; }

        [Inject] public MS_UpdateBar ms_UpdateBar { get; set; }

        [Inject] public MS_Draw_Info ms_Info { get; set; }

        [Inject] public MS_Draw_RenderSolraTro ms_Draw_RenderSolraTro { get; set; }
        [Inject] public MS_Draw_FinishUndo ms_Draw_FinishUndo { get; set; }

        /// <summary>
        /// Init runs before listeners are added, so view signals fired during Init reach none of
        /// these handlers.
        /// </summary>
        public override void OnRegister()
        {
            ccCenterView.Init();
            ccCenterView.SignalMessage.AddListener(DoMessageSignal);
            ccCenterView.InfoSignal.AddListener(DoInfo);
            ccCenterView.CmdSignal.AddListener(DoCmd);
            // The undo signal carries no data and is dispatched again unchanged.
            ccCenterView.FinishUndoSignal.AddListener(()=>{
                ms_Draw_FinishUndo.Dispatch();
            });

            ms_CommandCtr.AddListener(DoCommandCtr);
            ms_UpdateBar.AddListener(DoUpdateBar);
        }

        public override void OnRemove()
        {
            ms_CommandCtr.RemoveListener(DoCommandCtr);
            ms_UpdateBar.RemoveListener(DoUpdateBar);
        }
        private void DoCmd(CmdType _cmd)
        {
            // Only RenderSolraTro does anything; Save, Reload and any other value are ignored here.
            switch(_cmd)
            {
                case CmdType.RenderSolraTro:
                    ms_Draw_RenderSolraTro.Dispatch();
                    break;
                case CmdType.Save:
                    break;
                case CmdType.Reload:
                    break;
                default:
                    break;
            }
        }
        private void DoInfo(string obj)
        {
            ms_Info.Dispatch(obj);
        }

        private void DoMessageSignal(string obj)
        {
            ms_Message.Dispatch(obj);
        }

        /// <summary>
        /// Bar updates and command parameters are handed to the view, which does the work.
        /// </summary>
        private void DoUpdateBar()
        {
            ccCenterView.UpdateBar();
        }

        private void DoCommandCtr(BaseParameter paramterObj)
        {
            ccCenterView.DoCommandCtr(paramterObj);
        }
    }
}
