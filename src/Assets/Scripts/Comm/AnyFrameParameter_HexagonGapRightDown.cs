/*
 * Stores one width and one height for this hexagon variant alongside the base frame data. JSON
 * serialization uses the private fields, so loaded values bypass the property clamps. Setting
 * through L1 or H1 keeps a value only when it is at least 1e-5 below WidthM or HeightM
 * respectively. Otherwise it stores that bound times VirtualSunHouseHelper.MaxValue.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using UnityEngine;
namespace Assets.Scripts.Comm
{
    public class AnyFrameParameter_HexagonGapRightDown : AnyFrameParameter
    {
        [JsonProperty]
        double l1;
        [JsonProperty]
        double h1;
        public AnyFrameParameter_HexagonGapRightDown() : base() { }
        public AnyFrameParameter_HexagonGapRightDown(string _typeName, AnyFrameType _frameType, Vector2 _p1M, double _widthM, double _heightM, double _l1, double _h1) : base(_typeName, _frameType, _p1M, _widthM, _heightM)
        {
            this.L1 = _l1;
            this.H1 = _h1;
        }

        /// <summary>
        /// Copies through the setters, so values are re-clamped against this object's dimensions.
        /// </summary>
        public AnyFrameParameter_HexagonGapRightDown(AnyFrameParameter_HexagonGapRightDown _para) : base(_para)
        {
            this.L1 = _para.L1;
            this.H1 = _para.H1;
        }

        [JsonIgnore, Description("h1")]
        public double H1 { get => h1; set => h1 = value + 1e-5f < this.HeightM ? value : this.HeightM * VirtualSunHouseHelper.MaxValue; }
        [JsonIgnore, Description("l1")]
        public double L1 { get => l1; set => l1 = value + 1e-5f < this.WidthM ? value : this.WidthM * VirtualSunHouseHelper.MaxValue; }
    }
}
