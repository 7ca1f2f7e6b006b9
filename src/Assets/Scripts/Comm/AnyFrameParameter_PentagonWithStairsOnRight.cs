/*
 * Holds one width and two heights for this pentagon variant beyond the base frame data. JSON
 * serializes the private fields and never calls the clamping setters. Constructor and copy
 * assignments go through the properties. L1 is limited by WidthM, and H1 and H2 by HeightM.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using UnityEngine;
namespace Assets.Scripts.Comm
{
    public class AnyFrameParameter_PentagonWithStairsOnRight : AnyFrameParameter
    {
        [JsonProperty]
        double l1;
        [JsonProperty]
        double h1;
        [JsonProperty]
        double h2;
        public AnyFrameParameter_PentagonWithStairsOnRight() : base() { }
        /// <summary>
        /// Runs after the base constructor, so the clamps use the width and height as the base left
        /// them.
        /// </summary>
        public AnyFrameParameter_PentagonWithStairsOnRight(string _typeName, AnyFrameType _frameType, Vector2 _p1M, double _widthM, double _heightM, double _l1, double _h1, double _h2) : base(_typeName, _frameType, _p1M, _widthM, _heightM)
        {
            this.L1 = _l1;
            this.H1 = _h1;
            this.H2 = _h2; ;
        }

        /// <summary>
        /// Re-clamps the copied values through the setters against this object's dimensions.
        /// </summary>
        public AnyFrameParameter_PentagonWithStairsOnRight(AnyFrameParameter_PentagonWithStairsOnRight _para) : base(_para)
        {
            this.L1 = _para.L1;
            this.H1 = _para.H1;
            this.H2 = _para.H2; ;
        }
        /// <summary>
        /// A value is kept only if value + 1e-5 is below HeightM; otherwise HeightM times
        /// VirtualSunHouseHelper.MaxValue is stored. Negative values are not rejected.
        /// </summary>
        [JsonIgnore, Description("h2")]
        public double H2 { get => h2; set => h2 = value + 1e-5f < this.HeightM ? value : this.HeightM * VirtualSunHouseHelper.MaxValue; }
        [JsonIgnore, Description("h1")]
        public double H1 { get => h1; set => h1 = value + 1e-5f < this.HeightM ? value : this.HeightM * VirtualSunHouseHelper.MaxValue; }
        [JsonIgnore, Description("l1")]
        public double L1 { get => l1; set => l1 = value + 1e-5f < this.WidthM ? value : this.WidthM * VirtualSunHouseHelper.MaxValue; }
    }
}
