/*
 * StrangeIoC signal carrying a list of ints and an Action, adding no members.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Comm;
using strange.extensions.signal.impl;

namespace Assets.Scripts.Signals
{
    public class MS_Home_DelSolution : Signal<List<int>, Action>
    {
        
    }
}
