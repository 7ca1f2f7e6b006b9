/*
 * Stores two heights for this trapezium-with-arc frame on top of the base frame data. H1 is
 * clamped below HeightM, but H2 is stored unchecked. Both are serialized through their private
 * fields.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using UnityEngine;
namespace Assets.Scripts.Comm
{
    public class AnyFrameParameter_RightTrapeziumOnTopLeftArc : AnyFrameParameter
    {
        [JsonProperty]
        double h1;
        [JsonProperty]
        double h2;
        public AnyFrameParameter_RightTrapeziumOnTopLeftArc() : base() { }
        /// <summary>
        /// The value passed as _heightRightM is clamped against HeightM into H1, while _arcHeightM
        /// goes to H2 unchanged.
        /// </summary>
        public AnyFrameParameter_RightTrapeziumOnTopLeftArc(string _typeName, AnyFrameType _frameType, Vector2 _p1M, double _widthM, double _heightM, double _heightRightM, double _arcHeightM) : base(_typeName, _frameType, _p1M, _widthM, _heightM)
        {

            this.H1 = _heightRightM;
            this.H2 = _arcHeightM; ;
        }

        /// <summary>
        /// Copies through the setters, so H1 is re-clamped against this copy's height while H2 is
        /// copied as is.
        /// </summary>
        public AnyFrameParameter_RightTrapeziumOnTopLeftArc(AnyFrameParameter_RightTrapeziumOnTopLeftArc anyFrameParameter_TrapezoidOnTop) : base(anyFrameParameter_TrapezoidOnTop)
        {

            this.H1 = anyFrameParameter_TrapezoidOnTop.H1;
            this.H2 = anyFrameParameter_TrapezoidOnTop.H2;
        }
        /// <summary>
        /// No bounds check: any value, including one above HeightM, is stored.
        /// </summary>
        [JsonIgnore, Description("h2")]
        public double H2 { get => h2; set => h2 = value; }
        /// <summary>
        /// Kept only if value + 1e-5 &lt; HeightM; otherwise HeightM times
        /// VirtualSunHouseHelper.MaxValue.
        /// </summary>
        [JsonIgnore, Description("h1")]
        public double H1 { get => h1; set => h1 = value + 1e-5f < this.HeightM ? value : this.HeightM * VirtualSunHouseHelper.MaxValue; }
    }
}
