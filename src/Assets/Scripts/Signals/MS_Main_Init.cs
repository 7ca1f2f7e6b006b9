/*
 * StrangeIoC signal that carries no arguments and adds no members.
 */
using Assets.Scripts.Comm;
using strange.extensions.signal.impl;

namespace Assets.Scripts.Signals
{
    public class MS_Main_Init : Signal
    {

    }
}
