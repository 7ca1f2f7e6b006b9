/*
 * Mediator that initialises the injected CCUILocalDBView when it is registered and adds DoLoad,
 * whose body is empty, as the listener for LoadSignal.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCUILocalDBMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject]
        public CCUILocalDBView ccUILocalDBView { get; set; }

        public override void OnRegister()
        {
            ccUILocalDBView.Init();
            ccUILocalDBView.LoadSignal.AddListener(this.DoLoad);
        }

        private void DoLoad()
        {
        }
    }
}
