/*
 * Adds one width and one height to the base frame data for this hexagon variant. Both are
 * serialized through their private fields. Both are clamped only when set through the properties:
 * L1 against WidthM and H1 against HeightM. Anything not at least 1e-5 below the bound is replaced
 * by the bound times VirtualSunHouseHelper.MaxValue.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using UnityEngine;
namespace Assets.Scripts.Comm
{
    public class AnyFrameParameter_HexagonGapLeftDown : AnyFrameParameter
    {
        [JsonProperty]
        double l1;
        [JsonProperty]
        double h1;
        public AnyFrameParameter_HexagonGapLeftDown() : base() { }
        public AnyFrameParameter_HexagonGapLeftDown(string _typeName, AnyFrameType _frameType, Vector2 _p1M, double _widthM, double _heightM, double _l1, double _h1) : base(_typeName, _frameType, _p1M, _widthM, _heightM)
        {
            this.L1 = _l1;
            this.H1 = _h1;
        }

        public AnyFrameParameter_HexagonGapLeftDown(AnyFrameParameter_HexagonGapLeftDown _para) : base(_para)
        {
            this.L1 = _para.L1;
            this.H1 = _para.H1;
        }
         /// <summary>
         /// Example: HeightM 1.2 and H1 = 1.0 keeps 1.0; H1 = 1.2 stores 1.2 times
         /// VirtualSunHouseHelper.MaxValue.
         /// </summary>
         [JsonIgnore, Description("h1")]
        public double H1 { get => h1; set => h1 = value + 1e-5f < this.HeightM ? value : this.HeightM * VirtualSunHouseHelper.MaxValue; }
        [JsonIgnore, Description("l1")]
        public double L1 { get => l1; set => l1 = value + 1e-5f < this.WidthM ? value : this.WidthM * VirtualSunHouseHelper.MaxValue; }
    }
}
