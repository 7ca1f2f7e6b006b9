/*
 * Holds, in public fields, the frame, the bars minBar and maxBar, a bar type, two end vectors and
 * size values, so they can be passed together when a mullion bar is made.
 */
using UnityEngine;

namespace Assets.Scripts.Comm
{
    public class MullionBarPara   
    {
        public FrameBase frameBase;
        public BarBase minBar;
        public BarBase maxBar;
        public AnyBarType anyBarType;
        public Vector2 p1MVector;
        public Vector2 p2MVector;
        public double heightM;
        public double barWidthM;
        /// <summary>
        /// Copies each argument into its field as given; _barPosition is stored as anyBarType.
        /// </summary>
        public MullionBarPara(FrameBase _frameBase, BarBase _minBar, BarBase _maxBar, AnyBarType _barPosition, Vector2 _p1MVector, 
            Vector2 _p2MVector, double _heightM, double _barWidthM)
        {
            frameBase = _frameBase;
            minBar = _minBar;
            maxBar = _maxBar;
            anyBarType = _barPosition;
            p1MVector = _p1MVector;
            p2MVector = _p2MVector;
            heightM = _heightM;
            barWidthM = _barWidthM;
        }
    }
}
