/*
 * StrangeIoC signal carrying an int and a list of Guids, adding no members.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Comm;
using strange.extensions.signal.impl;

namespace Assets.Scripts.Signals
{
    public class MS_Home_DelSolutionMap : Signal<int, List<Guid>>
    {
        
    }
}
