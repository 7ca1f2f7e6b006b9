/*
 * StrangeIoC signal carrying one string argument and adding no members.
 */
using Assets.Scripts.Comm;
using strange.extensions.signal.impl;

namespace Assets.Scripts.Signals
{
    public class MS_Home_LoadURL : Signal<string>
    {
    }
}
