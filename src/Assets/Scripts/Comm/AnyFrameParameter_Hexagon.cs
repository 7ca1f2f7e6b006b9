/*
 * Holds four widths and two heights for a hexagon frame, beyond the shared AnyFrameParameter data.
 * Values are stored in private fields that JSON serializes directly. The public properties are
 * ignored by JSON and clamp each assignment against the frame's width or height. Because JSON
 * writes the fields directly, deserialized values are never clamped.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using UnityEngine;
namespace Assets.Scripts.Comm
{
    public class AnyFrameParameter_Hexagon : AnyFrameParameter
    {
        [JsonProperty]
        double l1;
        [JsonProperty]
        double l2;
        [JsonProperty]
        double l3;
        [JsonProperty]
        double l4;
        [JsonProperty]
        double h1;
        [JsonProperty]
        double h2;
        /// <summary>
        /// Needed for JSON deserialization, which then writes the fields directly.
        /// </summary>
        public AnyFrameParameter_Hexagon() : base() { }
        /// <summary>
        /// Assignments run after the base constructor, so L values are checked against WidthM and H
        /// values against HeightM as the base set them.
        /// </summary>
        public AnyFrameParameter_Hexagon(string _typeName, AnyFrameType _frameType, Vector2 _p1M, double _widthM, double _heightM, double _l1,  double _l2, double _l3, double _l4, double _h1, double _h2) : base(_typeName, _frameType, _p1M, _widthM, _heightM)
        {
            this.L1 = _l1;
            this.L2 = _l2;
            this.L3 = _l3;
            this.L4 = _l4;
            this.H1 = _h1;
            this.H2 = _h2; ;
        }

        /// <summary>
        /// Re-applies the setters, so copied values are clamped against the copy's dimensions.
        /// </summary>
        public AnyFrameParameter_Hexagon(AnyFrameParameter_Hexagon _para) : base(_para)
        {
            this.L1 = _para.L1;
            this.L2 = _para.L2;
            this.L3 = _para.L3;
            this.L4 = _para.L4;
            this.H1 = _para.H1;
            this.H2 = _para.H2; ;
        }
        /// <summary>
        /// A value must satisfy value + 1e-5 &lt; HeightM to be kept; e.g. with HeightM 3, 2.9 is
        /// kept but 3 becomes 3 times VirtualSunHouseHelper.MaxValue.
        /// </summary>
        [JsonIgnore, Description("h2")]
        public double H2 { get => h2; set => h2 = value + 1e-5f < this.HeightM ? value : this.HeightM * VirtualSunHouseHelper.MaxValue; }
        [JsonIgnore, Description("h1")]
        public double H1 { get => h1; set => h1 = value + 1e-5f < this.HeightM ? value : this.HeightM * VirtualSunHouseHelper.MaxValue; }
        /// <summary>
        /// The L setters apply the same test against WidthM.
        /// </summary>
        [JsonIgnore, Description("l4")]
        public double L4 { get => l4; set => l4 = value + 1e-5f < this.WidthM ? value : this.WidthM * VirtualSunHouseHelper.MaxValue; }
        [JsonIgnore, Description("l3")]
        public double L3 { get => l3; set => l3 = value + 1e-5f < this.WidthM ? value : this.WidthM * VirtualSunHouseHelper.MaxValue; }
        [JsonIgnore, Description("l2")]
        public double L2 { get => l2; set => l2 = value + 1e-5f < this.WidthM ? value : this.WidthM * VirtualSunHouseHelper.MaxValue; }
        [JsonIgnore, Description("l1")]
        public double L1 { get => l1; set => l1 = value + 1e-5f < this.WidthM ? value : this.WidthM * VirtualSunHouseHelper.MaxValue; }


    }
}
