/*
 * A sash whose constructor only sets its type name; the geometry, glass and fittings all come from
 * AnyLeaf.
 */
namespace Assets.Scripts.Comm
{
    public class AnyGlassLeaf : AnyLeaf
    {
        public AnyGlassLeaf(string _holeIndexGuid, FrameBase _frm, double _leafWidthM)
            : base(_holeIndexGuid, _frm, _leafWidthM)
        {
            typeName = this.GetType().Name;
            DrawQuationType = QuationType.GlassLeaf;
        }
    }
}
