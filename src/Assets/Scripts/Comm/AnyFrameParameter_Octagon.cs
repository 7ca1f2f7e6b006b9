/*
 * Holds eight size values for an octagon frame on top of the base frame parameters. Four are
 * limited by the frame width and four by its height. Each setter keeps a value only when it sits
 * more than 1e-5 below its limit, and otherwise stores the limit times
 * VirtualSunHouseHelper.MaxValue. JSON reads and writes the private fields rather than the
 * properties.
 */
using Assets.Scripts.MyMath;
using DestMath;
using Newtonsoft.Json;
using System.ComponentModel;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 八边形边框参数
    /// </summary>
    public class AnyFrameParameter_Octagon:AnyFrameParameter
    {        

        /// <summary>
        /// Newtonsoft.Json can build the object through this constructor and then fill the private
        /// fields directly, so values read from JSON skip the setter limits.
        /// </summary>
        public AnyFrameParameter_Octagon()
        {   
            
        }

        public AnyFrameParameter_Octagon(string _typeName, AnyFrameType _frameType, Vector2 _p1M,  double _widthM,  double _heightM, 
           double _l1,  double _l2,  double _l3,  double _l4,  double _h1,  double _h2,  double _h3,  double _h4): base(_typeName, _frameType,  _p1M,  _widthM,  _heightM)
        {
            // The base constructor runs before these assignments, so each setter compares against
            // the WidthM and HeightM already in place.
            L1 = _l1;
            L2 = _l2;
            L3 = _l3;
            L4 = _l4;
            H1 = _h1;
            H2 = _h2;
            H3 = _h3;
            H4 = _h4;            
        }

        public AnyFrameParameter_Octagon(AnyFrameParameter_Octagon _para):base(_para)
        {           
            // Assigning through the setters applies the limits again, against the copied width and
            // height.
            L1 = _para.L1;
            L2 = _para.L2;
            L3 = _para.L3;
            L4 = _para.L4;
            H1 = _para.H1;
            H2 = _para.H2;
            H3 = _para.H3;
            H4 = _para.H4;            
        }

        /// <summary>
        /// These private fields, not the properties, are what gets serialized.
        /// </summary>
        [JsonProperty]
        double l1, l2, l3, l4, h1, h2, h3, h4;

        [JsonIgnore]
        [DescriptionAttribute("l1")]
        public double L1
        {
            get { return l1; }
            // For example, with WidthM 2 a value of 1.5 is kept, while 2 fails the check and
            // becomes 2 * MaxValue.
            set { l1 = value+1e-5f < WidthM ? value : WidthM * VirtualSunHouseHelper.MaxValue ; }
        }

        [JsonIgnore]
        [DescriptionAttribute("l2")]
        public double L2
        {
            get { return l2; }
            set { l2 = value+1e-5f < WidthM ? value : WidthM * VirtualSunHouseHelper.MaxValue ; }
        }

        [JsonIgnore]
        [DescriptionAttribute("l3")]
        public double L3
        {
            get { return l3; }
            set { l3 =value+1e-5f < WidthM ? value : WidthM * VirtualSunHouseHelper.MaxValue ; }
        }


        [JsonIgnore]
        [DescriptionAttribute("l4")]
        public double L4
        {
            get { return l4; }
            set { l4 = value+1e-5f < WidthM ? value : WidthM * VirtualSunHouseHelper.MaxValue ; }
        }



        [JsonIgnore]
        [DescriptionAttribute("h1")]
        public double H1
        {
            get { return h1; }
            // Same rule as the L setters, but limited by HeightM.
            set { h1 = value +1e-5f< HeightM ? value : HeightM * VirtualSunHouseHelper.MaxValue ; }
        }

        [JsonIgnore]
        [DescriptionAttribute("h2")]
        public double H2
        {
            get { return h2; }
            set { h2 = value +1e-5f< HeightM ? value : HeightM * VirtualSunHouseHelper.MaxValue ; }
        }
        [JsonIgnore]
        [DescriptionAttribute("h3")]
        public double H3
        {
            get { return h3; }
            set { h3 = value +1e-5f< HeightM ? value : HeightM * VirtualSunHouseHelper.MaxValue ; }
        }
        [JsonIgnore]
        [DescriptionAttribute("h4")]
        public double H4
        {
            get { return h4; }
            set { h4 = value +1e-5f< HeightM ? value : HeightM * VirtualSunHouseHelper.MaxValue ; }
        }


    }
}
