/*
 * Component holding references to the left, right, top and down bars.
 */
using Assets.Scripts.Comm;
using UnityEngine;

public class BarAncillaryData : MonoBehaviour
{
    public Bar LeftBar;
    public Bar RightBar;
    public Bar TopBar;
    public Bar DownBar;
}
