/*
 * Adds an arc height to the base rectangle data for this frame. Unlike the polygon parameters, the
 * arc height is stored exactly as given, with no bounds check.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using UnityEngine;
namespace Assets.Scripts.Comm
{
    public class AnyFrameParameter_RectangleTopArc : AnyFrameParameter
    {
        [JsonProperty]
        private double arcHeightM;
        public AnyFrameParameter_RectangleTopArc() : base() { }
        public AnyFrameParameter_RectangleTopArc(string _typeName, AnyFrameType _frameType, Vector2 _p1M, double _widthM, double _heightM, double _arcHeightM) : base(_typeName, _frameType, _p1M, _widthM, _heightM)
        {
            this.arcHeightM = _arcHeightM;
        }

        /// <summary>
        /// Reads the source's private field directly; the same class has access to it.
        /// </summary>
        public AnyFrameParameter_RectangleTopArc(AnyFrameParameter_RectangleTopArc _anyFrame) : base(_anyFrame)
        {
            this.arcHeightM = _anyFrame.arcHeightM;
        }

        /// <summary>
        /// Any value is stored, even one that is negative or larger than HeightM. Its Description
        /// is h1.
        /// </summary>
        [JsonIgnore, Description("h1")]
        public double ArcHeightM { get => arcHeightM; set => arcHeightM = value; }
    }
}
