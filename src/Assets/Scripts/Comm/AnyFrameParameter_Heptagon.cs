/*
 * Holds the seven extra dimensions of a heptagon frame, three widths and four heights, on top of
 * the shared AnyFrameParameter data. Each value lives in a private field that Newtonsoft.Json
 * reads and writes directly. The public properties are left out of JSON and clamp whatever callers
 * assign. Values loaded from JSON therefore skip the clamp. Values set through either non-default
 * constructor go through the clamp.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    [System.Serializable]
    public class AnyFrameParameter_Heptagon : AnyFrameParameter
    {

        /// <summary>
        /// These private fields are what gets serialized. JsonProperty makes Newtonsoft.Json
        /// include them even though they are not public.
        /// </summary>
        [JsonProperty]
        double h1;
        [JsonProperty]
        double h2;
        [JsonProperty]
        double h3;
        [JsonProperty]
        double h4;
        [JsonProperty]
        double l1;
        [JsonProperty]
        double l2;
        [JsonProperty]
        double l3;


        /// <summary>
        /// Parameterless constructor, usable by Newtonsoft.Json before it fills the fields.
        /// </summary>
        public AnyFrameParameter_Heptagon() : base() { }
        /// <summary>
        /// The base constructor runs before this body, so each setter clamps against the width and
        /// height as the base leaves them.
        /// </summary>
        public AnyFrameParameter_Heptagon(string _typeName, AnyFrameType _frameType, Vector2 _p1M, double _widthM, double _heightM, double _l1, double _l2, double _l3, double _h1, double _h2, double _h3, double _h4) : base(_typeName, _frameType, _p1M, _widthM, _heightM)
        {
            this.L1 = _l1;
            this.L2 = _l2;
            this.L3 = _l3;
            this.H1 = _h1;
            this.H2 = _h2;
            this.H3 = _h3;
            this.H4 = _h4;

        }

        /// <summary>
        /// Copies through the setters, so each value is clamped again against this copy's own width
        /// and height.
        /// </summary>
        public AnyFrameParameter_Heptagon(AnyFrameParameter_Heptagon _para) : base(_para)
        {
            this.L1 = _para.L1;
            this.L2 = _para.L2;
            this.L3 = _para.L3;
            this.H1 = _para.H1;
            this.H2 = _para.H2;
            this.H3 = _para.H3;
            this.H4 = _para.H4;

        }
  
        /// <summary>
        /// Keeps the value only if value + 1e-5 is below HeightM; otherwise stores HeightM times
        /// VirtualSunHouseHelper.MaxValue. With HeightM 2, assigning 1.5 keeps 1.5, while 2 or
        /// 1.999995 is replaced. Negative values pass unchanged.
        /// </summary>
        [JsonIgnore, Description("h4")]
        public double H4 { get => h4; set => h4 = value + 1e-5f < this.HeightM ? value : this.HeightM * VirtualSunHouseHelper.MaxValue; }
        [JsonIgnore, Description("h3")]
        public double H3 { get => h3; set => h3 = value + 1e-5f < this.HeightM ? value : this.HeightM * VirtualSunHouseHelper.MaxValue; }
        [JsonIgnore, Description("h2")]
        public double H2 { get => h2; set => h2 = value + 1e-5f < this.HeightM ? value : this.HeightM * VirtualSunHouseHelper.MaxValue; }
        [JsonIgnore, Description("h1")]
        public double H1 { get => h1; set => h1 = value + 1e-5f < this.HeightM ? value : this.HeightM * VirtualSunHouseHelper.MaxValue; }
        /// <summary>
        /// The L setters use the same rule, but test against WidthM instead of HeightM.
        /// </summary>
        [JsonIgnore, Description("l3")]
        public double L3 { get => l3; set => l3 = value + 1e-5f < this.WidthM ? value : this.WidthM * VirtualSunHouseHelper.MaxValue; }
        [JsonIgnore, Description("l2")]
        public double L2 { get => l2; set => l2 = value + 1e-5f < this.WidthM ? value : this.WidthM * VirtualSunHouseHelper.MaxValue; }
        [JsonIgnore, Description("l1")]
        public double L1 { get => l1; set => l1 = value + 1e-5f < this.WidthM ? value : this.WidthM * VirtualSunHouseHelper.MaxValue; }



    }
}
