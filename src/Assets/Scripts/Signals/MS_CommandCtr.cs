/*
 * StrangeIoC signal carrying one BaseParameter and adding no members.
 */
using Assets.Scripts.Comm;
using strange.extensions.signal.impl;
using Assets.Scripts.Models;

namespace Assets.Scripts.Signals
{
    public class MS_CommandCtr : Signal<BaseParameter>
    {

    }
}
