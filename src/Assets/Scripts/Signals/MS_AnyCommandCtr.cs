/*
 * StrangeIoC signal carrying one AnyBaseParameter; the panel mediators dispatch their results
 * through it.
 */
using Assets.Scripts.Comm;
using strange.extensions.signal.impl;
using Assets.Scripts.Models;

namespace Assets.Scripts.Signals
{
    public class MS_AnyCommandCtr : Signal<AnyBaseParameter>
    {

    }
}
