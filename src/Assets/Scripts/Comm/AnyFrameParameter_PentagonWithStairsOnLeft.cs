/*
 * Adds one width and two heights to the base frame data for this pentagon variant. The private
 * fields carry the values through JSON, untouched by any check. The properties clamp whatever
 * callers assign. Both constructors assign through the properties after the base constructor, so
 * their inputs are limited by the width and height as the base left them.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using UnityEngine;
namespace Assets.Scripts.Comm
{
    public class AnyFrameParameter_PentagonWithStairsOnLeft : AnyFrameParameter
    {
        [JsonProperty]
        double l1;
        [JsonProperty]
        double h1;
        [JsonProperty]
        double h2;
        public AnyFrameParameter_PentagonWithStairsOnLeft() : base() { }
        /// <summary>
        /// Each value is tested against the bounds present once the base constructor has finished;
        /// a value equal to HeightM, for example, is replaced.
        /// </summary>
        public AnyFrameParameter_PentagonWithStairsOnLeft(string _typeName, AnyFrameType _frameType, Vector2 _p1M, double _widthM, double _heightM, double _l1, double _h1, double _h2) : base(_typeName, _frameType, _p1M, _widthM, _heightM)
        {
            this.L1 = _l1;
            this.H1 = _h1;
            this.H2 = _h2; ;
        }

        /// <summary>
        /// Copying goes through the setters again, so a copied value is clamped against the copy's
        /// own width and height.
        /// </summary>
        public AnyFrameParameter_PentagonWithStairsOnLeft(AnyFrameParameter_PentagonWithStairsOnLeft _para) : base(_para)
        {
            this.L1 = _para.L1;
            this.H1 = _para.H1;
            this.H2 = _para.H2; ;
        }
        /// <summary>
        /// Kept if value + 1e-5 &lt; HeightM; with HeightM 2.5, H2 = 2.0 stays 2.0, while H2 = 2.5
        /// becomes 2.5 times VirtualSunHouseHelper.MaxValue.
        /// </summary>
        [JsonIgnore, Description("h2")]
        public double H2 { get => h2; set => h2 = value + 1e-5f < this.HeightM ? value : this.HeightM * VirtualSunHouseHelper.MaxValue; }
        [JsonIgnore, Description("h1")]
        public double H1 { get => h1; set => h1 = value + 1e-5f < this.HeightM ? value : this.HeightM * VirtualSunHouseHelper.MaxValue; }
        /// <summary>
        /// Same test against WidthM.
        /// </summary>
        [JsonIgnore, Description("l1")]
        public double L1 { get => l1; set => l1 = value + 1e-5f < this.WidthM ? value : this.WidthM * VirtualSunHouseHelper.MaxValue; }
    }
}
