/*
 * Wires CCDrawOrderFormatView once StrangeIoC has injected it: Init runs first, and every message
 * string the view puts on InfoSignal is dispatched again through the injected MS_Draw_Info signal.
 */
using strange.extensions.mediation.impl;
using Assets.Scripts.Signals;
using Assets.Scripts.Comm;
namespace Assets.Scripts.Views
{
    public class CCDrawOrderFormatMediator : Mediator
    {

        [Inject]
        public CCDrawOrderFormatView ccDrawOrderFormatView { set; get; }


        [Inject]
        public MS_Draw_Info ms_Draw_Info { get; set; }
     

        public override void OnRegister()
        {
            ccDrawOrderFormatView.Init();

            ccDrawOrderFormatView.InfoSignal.AddListener(info => {
                ms_Draw_Info.Dispatch(info);
            });
        }
    }
}
