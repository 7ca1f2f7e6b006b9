/*
 * Each constructor hands its arguments to the matching Leaf constructor, the first three adding
 * the tag "Leaf". Each then sets TypeName to "GlassLeaf", replacing any value the base set, and
 * ReCal only delegates to Leaf.
 */
using Assets.Scripts.UtilManager;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    public class GlassLeaf : Leaf
    {

        public GlassLeaf(Vector2 _p1,Vector2 _p2):base(_p1,_p2,"Leaf")
        {
            TypeName = "GlassLeaf";
        }
        public GlassLeaf(Vector2 _p1, Vector2 _p2,float _leafWidthM) : base(_p1, _p2, _leafWidthM,"Leaf")
        {
            TypeName = "GlassLeaf";
        }
        public GlassLeaf(Vector2 _p1, Vector2 _p2, LeafOpenWay leafOpenWay, float _leafWidthM) : base(_p1, _p2, leafOpenWay, _leafWidthM,"Leaf")
        {
            TypeName = "GlassLeaf";
        }
        public GlassLeaf(Vector2 _p1, Vector2 _p2, DXFPara dXFPara):base(_p1,_p2,dXFPara)
        {
            TypeName = "GlassLeaf";
        }
        public override void ReCal()
        {
            base.ReCal();
        }
    }
}
