/*
 * Carries one double, ArcHeightM, as a frame-bar parameter value.
 */
using UnityEngine;
namespace Assets.Scripts.Comm
{
    public struct UIAnyFrameBarParaDetile {

        public double ArcHeightM;
    }
}
