/*
 * A BaseSash built with the tag "GlassSash" and a default leaf width of 0.5, with its sash type
 * and TypeName both set to GlassSash.
 */
using UnityEngine;

namespace Assets.Scripts.Comm
{
    public class GlassSash : BaseSash
    {
        public GlassSash(Vector2 _p1, Vector2 _p2, float _leafWidthM = 0.5f) : base(_p1, _p2, _leafWidthM,"GlassSash")
        {
            sashType = SashType.GlassSash;     
            TypeName = "GlassSash";
        }

        public override void ReCal()
        {
            base.ReCal();
        }
    }

}
