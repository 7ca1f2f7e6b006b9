/*
 * Double leaf built from two screen leaves and given its own TypeName; its ReCal only runs the
 * DoubleLeaf ReCal.
 */
using UnityEngine;
using Assets.Scripts;
using Assets.Scripts.Interface;
using Assets.Scripts.UI;

namespace Assets.Scripts.Comm
{
    public class DoubleScreenLeaf : DoubleLeaf
    {
       
        public DoubleScreenLeaf(Vector2 _p1, Vector2 _p2, float _leafWidthM=0.5f) 
            :base(_p1,_p2,_leafWidthM,"ScreenLeaf")
        {
            this.TypeName = "DoubleScreenLeaf";
        }

        public override void ReCal()
        {
           
            base.ReCal();
        }
    }
}
