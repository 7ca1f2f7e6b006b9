/*
 * Handles the top menu's DoRoom button. Entering the room is allowed only in 2D show mode;
 * otherwise an info message is sent instead. On success it sets the shared in-room flag, raises
 * roomSignal and hides the shared menu object.
 */
using Assets.Scripts.Comm;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Assets.Scripts.Views
{
    public class CCMenuView : strange.extensions.mediation.impl.View
    {
        public strange.extensions.signal.impl.Signal<string> InfoSignal = new strange.extensions.signal.impl.Signal<string>();
        public strange.extensions.signal.impl.Signal roomSignal = new strange.extensions.signal.impl.Signal();

        internal void Init()
        {
            // The room flag is reset whenever the view initialises, and it is set true again only
            // on a successful room entry.
            VirtualCCHelper.In2DRoomStatus = false;
            transform.Find("TopSecond/DoRoom").GetComponent<Button>().OnClickAsObservable().Subscribe(_ => {
                if(VirtualCCHelper.GALSARENShowMode != ShowMode.TwoDMode)
                {
                    // Outside 2D mode the click only sends this notice and leaves the flag and
                    // menu unchanged.
                    InfoSignal.Dispatch("请2D模式下进去样板间");
                    return;
                }
                VirtualCCHelper.In2DRoomStatus = true;
                roomSignal.Dispatch();
                UpdateGameObject(false);
            });
        }

        internal void UpdateGameObject(bool value)
        {
            // The shared menu object may be unset; in that case only an error is logged.
            if(VirtualCCHelper.GUIMenuObject == null) { Debug.LogError("CCMenuView MenuObject is null"); return; }
            VirtualCCHelper.GUIMenuObject.SetActive(value);
        }
    }
}
