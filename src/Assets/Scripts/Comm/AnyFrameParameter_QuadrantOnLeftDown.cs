/*
 * Describes this quadrant frame by a single radius and keeps it tied to the base width and height.
 * Writing the radius, the width or the height sets all three to the same value. Only r is
 * serialized here, through its private field.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using UnityEngine;
namespace Assets.Scripts.Comm
{
    public class AnyFrameParameter_QuadrantOnLeftDown : AnyFrameParameter
    {

        [JsonProperty]
        double r;
        public AnyFrameParameter_QuadrantOnLeftDown() : base() { }
        /// <summary>
        /// The radius is passed to the base as both width and height; r is written directly here.
        /// </summary>
        public AnyFrameParameter_QuadrantOnLeftDown(string _typeName, AnyFrameType _frameType, Vector2 _p1M, double _radius) : base(_typeName, _frameType, _p1M, _radius, _radius)
        {
            this.r = _radius;
        }

        public AnyFrameParameter_QuadrantOnLeftDown(AnyFrameParameter_QuadrantOnLeftDown _anyFrame) : base(_anyFrame)
        {
            this.r = _anyFrame.R;
        }
        /// <summary>
        /// Goes through the overridden WidthM and HeightM setters, each of which writes all three
        /// fields, so r, width and height end equal.
        /// </summary>
        [JsonIgnore, Description("r")]
        public double R { get => r; set => this.WidthM = this.HeightM = r = value; }
        /// <summary>
        /// Overrides the base property so that setting the height writes width, height and r
        /// together; HeightM = 3 leaves all three at 3.
        /// </summary>
        [JsonIgnore]
        public override double HeightM { get => heightM; set => this.widthM = this.heightM = this.r = value; }
        [JsonIgnore]
        public override double WidthM { get => widthM; set => this.widthM = this.heightM = this.r = value; }


    }
}
