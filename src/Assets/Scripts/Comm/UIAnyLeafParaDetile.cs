using UnityEngine;
namespace Assets.Scripts.Comm
{
    /// <summary>
    /// Like UIGlassLeafParaDetile without the TORMENEX fields, and not Serializable.
    /// </summary>
    public struct UIAnyLeafParaDetile {

        public LeafOpenWay leafOpenWay;
        public int angle;
        public BarJoinType frameJoinType;
    }
}
