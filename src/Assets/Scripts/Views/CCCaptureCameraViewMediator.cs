/*
 * Injects the capture camera view and calls its Init when this mediator is registered.
 */
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCCaptureCameraViewMediator : Mediator
    {
        [Inject]
        public CCCaptureCameraView ccCaptureCameraView { get; set; } //实例化全局单例对象

        public override void OnRegister()
        {
            ccCaptureCameraView.Init();
        }
    }
}
