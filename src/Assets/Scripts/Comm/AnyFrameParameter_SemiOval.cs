/*
 * Adds no data of its own: a semi-oval frame is described entirely by the base width, height,
 * position and type.
 */
using Newtonsoft.Json;
using UnityEngine;
namespace Assets.Scripts.Comm
{
    public class AnyFrameParameter_SemiOval : AnyFrameParameter
    {
        /// <summary>
        /// Parameterless constructor, available for JSON deserialization.
        /// </summary>
        public AnyFrameParameter_SemiOval() : base() { }
        public AnyFrameParameter_SemiOval(string _typeName, AnyFrameType _frameType, Vector2 _p1M, double _widthM, double _heightM) : base(_typeName, _frameType, _p1M, _widthM, _heightM)
        {
        }

        /// <summary>
        /// Copies only what the base copy constructor copies.
        /// </summary>
        public AnyFrameParameter_SemiOval(AnyFrameParameter_SemiOval _anyFrame) : base(_anyFrame)
        {
        }
    }
}
