using UnityEngine;
namespace Assets.Scripts.Comm
{
    /// <summary>
    /// Like UIDoubleLeafParaDetile without the TORMENEX fields, and not Serializable.
    /// </summary>
    public struct UIAnyDoubleLeafParaDetile {

        public LeafOpenMethod leafOpenMethod;
        public int angle;
        public BarJoinType frameJoinType;
    }

    

    
}
