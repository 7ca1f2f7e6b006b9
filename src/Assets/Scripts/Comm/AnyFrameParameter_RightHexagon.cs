/*
 * Holds two widths and two heights for this hexagon variant beyond the base frame data. The values
 * are serialized through the private fields, so JSON loading bypasses the clamps. Assignments
 * through the properties keep L values just below WidthM and H values just below HeightM. A value
 * that fails is replaced by that bound times VirtualSunHouseHelper.MaxValue.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using UnityEngine;
namespace Assets.Scripts.Comm
{
    public class AnyFrameParameter_RightHexagon : AnyFrameParameter
    {
        [JsonProperty]
        double l1;
        [JsonProperty]
        double l2;
        [JsonProperty]
        double h1;
        [JsonProperty]
        double h2;
        public AnyFrameParameter_RightHexagon() : base() { }
        /// <summary>
        /// Setters run after the base constructor, so the inputs are checked against the width and
        /// height the base left.
        /// </summary>
        public AnyFrameParameter_RightHexagon(string _typeName, AnyFrameType _frameType, Vector2 _p1M, double _widthM, double _heightM, double _l1,  double _l2,  double _h1, double _h2) : base(_typeName, _frameType, _p1M, _widthM, _heightM)
        {
            this.L1 = _l1;
            this.L2 = _l2;
            this.H1 = _h1;
            this.H2 = _h2; ;
        }

        /// <summary>
        /// Copies through the setters, so values are clamped again against this copy's dimensions.
        /// </summary>
        public AnyFrameParameter_RightHexagon(AnyFrameParameter_RightHexagon _para) : base(_para)
        {
            this.L1 = _para.L1;
            this.L2 = _para.L2;
            this.H1 = _para.H1;
            this.H2 = _para.H2; ;
        }
        /// <summary>
        /// Example: HeightM 3, H2 = 2.5 kept; H2 = 3 or 2.999995 replaced by 3 times
        /// VirtualSunHouseHelper.MaxValue.
        /// </summary>
        [JsonIgnore, Description("h2")]
        public double H2 { get => h2; set => h2 = value + 1e-5f < this.HeightM ? value : this.HeightM * VirtualSunHouseHelper.MaxValue; }
        [JsonIgnore, Description("h1")]
        public double H1 { get => h1; set => h1 = value + 1e-5f < this.HeightM ? value : this.HeightM * VirtualSunHouseHelper.MaxValue; }
        /// <summary>
        /// L setters test against WidthM in the same way.
        /// </summary>
        [JsonIgnore, Description("l2")]
        public double L2 { get => l2; set => l2 = value + 1e-5f < this.WidthM ? value : this.WidthM * VirtualSunHouseHelper.MaxValue; }
        [JsonIgnore, Description("l1")]
        public double L1 { get => l1; set => l1 = value + 1e-5f < this.WidthM ? value : this.WidthM * VirtualSunHouseHelper.MaxValue; }

    }
}
