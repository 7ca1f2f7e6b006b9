/*
 * Defines a sash that hands its corners and leaf width, 0.5 m unless given, to BaseSash, then sets
 * its sash type and type name to ScreenSash.
 */
using UnityEngine;
using Assets.Scripts.Models;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 防盗网窗纱
    /// </summary>
    public class ScreenSash : BaseSash
    {
        public ScreenSash(Vector2 _p1, Vector2 _p2,float _leafWidthM=0.5f)
            : base(_p1, _p2, _leafWidthM,"ScreenSash")
        {
            this.sashType = SashType.ScreenSash;
            this.TypeName = "ScreenSash";
        }

        public override void ReCal()
        {
            base.ReCal();
        }
    }
}
