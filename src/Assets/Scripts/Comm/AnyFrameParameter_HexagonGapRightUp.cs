/*
 * Holds one width and one height for this hexagon variant, serialized via the private fields. The
 * JSON-ignored properties clamp assignments. L1 must satisfy L1 + 1e-5 < WidthM and H1 must
 * satisfy H1 + 1e-5 < HeightM. Otherwise the bound times VirtualSunHouseHelper.MaxValue is stored
 * instead.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using UnityEngine;
namespace Assets.Scripts.Comm
{
    public class AnyFrameParameter_HexagonGapRightUp : AnyFrameParameter
    {
        [JsonProperty]
        double l1;
        [JsonProperty]
        double h1;
        public AnyFrameParameter_HexagonGapRightUp() : base() { }
        public AnyFrameParameter_HexagonGapRightUp(string _typeName, AnyFrameType _frameType, Vector2 _p1M, double _widthM, double _heightM, double _l1, double _h1) : base(_typeName, _frameType, _p1M, _widthM, _heightM)
        {
            this.L1 = _l1;
            this.H1 = _h1;
        }

        public AnyFrameParameter_HexagonGapRightUp(AnyFrameParameter_HexagonGapRightUp _para) : base(_para)
        {
            this.L1 = _para.L1;
            this.H1 = _para.H1;
        }
         /// <summary>
         /// Example: HeightM 4, H1 = 3.99 kept; H1 = 5 stores 4 times
         /// VirtualSunHouseHelper.MaxValue.
         /// </summary>
         [JsonIgnore, Description("h1")]
        public double H1 { get => h1; set => h1 = value + 1e-5f < this.HeightM ? value : this.HeightM * VirtualSunHouseHelper.MaxValue; }
        [JsonIgnore, Description("l1")]
        public double L1 { get => l1; set => l1 = value + 1e-5f < this.WidthM ? value : this.WidthM * VirtualSunHouseHelper.MaxValue; }
    }
}
