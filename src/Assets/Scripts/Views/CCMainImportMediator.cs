/*
 * Calls the import view's Init when the mediator registers; no signals are wired here.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Assets.Scripts.Signals;

namespace Assets.Scripts.Views
{
    public class CCMainImportMediator : Mediator
    {

        [Inject]
        public CCMainImportView ccMainImportView { get; set; }

        public override void OnRegister()
        {
            ccMainImportView.Init();
        }

    }
}
