/*
 * Carries one extra width and one extra height for this hexagon variant. The private fields are
 * what JSON reads and writes. The properties, ignored by JSON, keep L1 just below WidthM and H1
 * just below HeightM. A value that does not pass is replaced by that bound times
 * VirtualSunHouseHelper.MaxValue.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using UnityEngine;
namespace Assets.Scripts.Comm
{
    public class AnyFrameParameter_HexagonGapLeftUp : AnyFrameParameter
    {
        [JsonProperty]
        double l1;
        [JsonProperty]
        double h1;
        public AnyFrameParameter_HexagonGapLeftUp() : base() { }
        /// <summary>
        /// The setters run after the base constructor, so they clamp against the width and height
        /// the base left.
        /// </summary>
        public AnyFrameParameter_HexagonGapLeftUp(string _typeName, AnyFrameType _frameType, Vector2 _p1M, double _widthM, double _heightM, double _l1, double _h1) : base(_typeName, _frameType, _p1M, _widthM, _heightM)
        {
            this.L1 = _l1;
            this.H1 = _h1;
        }

        public AnyFrameParameter_HexagonGapLeftUp(AnyFrameParameter_HexagonGapLeftUp _para) : base(_para)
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
