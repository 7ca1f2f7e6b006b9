/*
 * StrangeIoC signal carrying one AddSolutionData argument and adding no members.
 */
using Assets.Scripts.Comm;
using strange.extensions.signal.impl;
using Assets.Scripts.Models;

namespace Assets.Scripts.Signals
{
    public class MS_Home_AddSolution : Signal<AddSolutionData>
    {
        
    }
}
