/*
 * Command parameter records: each holds a PreData and a CurrentData snapshot plus a TargetID. The
 * live object each record acts on is marked [JsonIgnore], so it is never written to JSON. Each
 * constructor stores GetType().Name in TypeName. UIPosItemPara pairs an index with a join type.
 * InfoLabelMullionItem links a projected point and a mullion bar to a further list of items.
 */
using MathNet.Numerics.LinearAlgebra.Complex;
using Newtonsoft.Json;
using System.Collections.Generic;
namespace Assets.Scripts.Comm
{
    public class UIAnyLeafParameter : AnyBaseParameter
    {

        public UIAnyLeafParaDetile PreData;
        public UIAnyLeafParaDetile CurrentData;
        [JsonIgnore]
        public AnyLeaf GlassLeaf;
        public int TargetID;
        public UIAnyLeafParameter()
        {
            // GetType() returns the runtime class, so a subclass would store its own name here
            // rather than this one.
            TypeName = GetType().Name;
        }



    }

    public class UIAnyDoubleLeafParameter : AnyBaseParameter
    {

        public UIAnyDoubleLeafParaDetile PreData;
        public UIAnyDoubleLeafParaDetile CurrentData;
        [JsonIgnore]
        public AnyDoubleLeaf DoubleLeaf;
        public int TargetID;
        public UIAnyDoubleLeafParameter()
        {
            TypeName = GetType().Name;
        }

    }
    public class UIAnyPosPointParameter : AnyBaseParameter
    {
        public UIAnyPosPointParaDetile PreData;
        public UIAnyPosPointParaDetile CurrentData;
        [JsonIgnore]
        public FrameBase Frame;
        public int TargetID;
        public UIAnyPosPointParameter()
        {
            TypeName = GetType().Name;
        }

    }

    public struct UIPosItemPara
    {
        public int index;
        public AnyBarJoinType anyBarJoinType;
        public UIPosItemPara(int index, AnyBarJoinType anyBarJoinType)
        {
            this.index = index;
            this.anyBarJoinType = anyBarJoinType;
        }
    }




    public class InfoLabelMullionItem
    {
        public UnitPoint ProjectPt;
        public MullionBar MullionBar;
        public List<InfoLabelMullionItem> InfoLabelMullionList;

        public InfoLabelMullionItem(UnitPoint projectPt, MullionBar mullionBar, List<InfoLabelMullionItem> infoLabelMullionList)
        {
            // The list is kept by reference, not copied, so later changes made by the caller show
            // up here.
            this.ProjectPt = projectPt; this.MullionBar = mullionBar; InfoLabelMullionList = infoLabelMullionList;
        }
    }
}
