/*
 * StrangeIoC signal carrying one bool argument and adding no members.
 */
using Assets.Scripts.Comm;
using strange.extensions.signal.impl;

namespace Assets.Scripts.Signals
{
    public class MS_Home_ResponseRemoteData : Signal<bool>
    {

    }
}
