/*
 * Holds the parameters of a frame outline for each shape. Every class extends AnyFrameParameter,
 * which takes the type name, frame type, start point, width and height, and adds only the extra
 * lengths its shape needs. Each extra length lives in a private [JsonProperty] field that Json.NET
 * writes and reads directly, behind a [JsonIgnore] public property; only the property setter
 * clamps, so values loaded from JSON skip the clamp. Setters compare against WidthM or HeightM, so
 * those must hold their final values before a length is assigned. C# runs the base constructor
 * before the body, which keeps that order here. Copy constructors give the shared fields to the
 * base, then pass each length through its setter again.
 */
using System;
using System.ComponentModel;
using UnityEngine;
using Newtonsoft.Json;
namespace Assets.Scripts.Comm
{
    /// <summary>
    /// Free-shape outline described by a vector array and a height array stored next to the base
    /// size; neither array is checked for null, and their lengths are not compared.
    /// </summary>
    public class AnyFrameParameter_Custom : AnyFrameParameter
    {
        /// <summary>
        /// Json.NET serializes the array through this private field; the VectorArray property over
        /// it is ignored, so the data appears only once in the JSON.
        /// </summary>
        [JsonProperty]
        private Vector3d[] vectorArray;
        [JsonProperty]
        private double[] heightArray;


        /// <summary>
        /// Stores the concrete class name in TypeName; the other parameterless constructors in this
        /// file leave TypeName to the base.
        /// </summary>
        public AnyFrameParameter_Custom()
        {
            this.TypeName = GetType().Name;
        }

        /// <summary>
        /// The Unity Vector2 start point is cast to Vector2d for the base. The arrays are stored as
        /// given, so the caller still holds live references to them.
        /// </summary>
        public AnyFrameParameter_Custom(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _widthM, double _heightM
                , Vector3d[] _vectorArray, double[] _heightArray)
                : base(_typeName, _frameType, (Vector2d)_p1M, _widthM, _heightM)
        {
            this.VectorArray = _vectorArray;
            this.HeightArray = _heightArray;
        }

        /// <summary>
        /// Only the array references are copied: the copy and the source share the same arrays, so
        /// changing an element through one also changes it in the other.
        /// </summary>
        public AnyFrameParameter_Custom(AnyFrameParameter_Custom _anyFrameParameter_Custom) : base(_anyFrameParameter_Custom)
        {
            VectorArray = _anyFrameParameter_Custom.VectorArray;
            HeightArray = _anyFrameParameter_Custom.HeightArray;
        }

        [JsonIgnore]
        public Vector3d[] VectorArray
        {
            get { return vectorArray; }
            set
            {
                vectorArray = value;
            }
        }


        [JsonIgnore]
        public double[] HeightArray
        {
            get { return heightArray; }
            set
            {
                heightArray = value;
            }
        }
    }
    /// <summary>
    /// Rectangle with one extra arc height; ArcHeightM is stored as given, with no clamp against
    /// WidthM or HeightM, unlike the lengths in the shapes below.
    /// </summary>
    public class AnyFrameParameter_RectangleWidthArc : AnyFrameParameter
    {
        [JsonProperty]
        private double arcHeightM;


        /// <summary>
        /// Gives Json.NET an empty instance to fill from the [JsonProperty] field.
        /// </summary>
        public AnyFrameParameter_RectangleWidthArc() { }

        public AnyFrameParameter_RectangleWidthArc(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _widthM, double _heightM, double _arcHeightM)
                : base(_typeName, _frameType, (Vector2d)_p1M, _widthM, _heightM)
        {
            this.ArcHeightM = _arcHeightM;
        }

        public AnyFrameParameter_RectangleWidthArc(AnyFrameParameter_RectangleWidthArc _anyFrameParameter_RectangleWidthArc) : base(_anyFrameParameter_RectangleWidthArc)
        {
            ArcHeightM = _anyFrameParameter_RectangleWidthArc.ArcHeightM;
        }

        [JsonIgnore]
        public double ArcHeightM
        {
            get { return arcHeightM; }
            set { arcHeightM = value; }
        }
    }
    /// <summary>
    /// Unlike its neighbours it uses [Serializable] with [SerializeField] private fields. Its
    /// public HeightRightM and ArcHeightM properties carry no [JsonIgnore], so Json.NET writes both
    /// through the properties. Neither setter limits its value.
    /// </summary>
    [Serializable]
    public class AnyFrameParameter_TrapezoidOnTopLeftWithArc : AnyFrameParameter
    {
        [SerializeField]
        private double heightRightM;
        [SerializeField]
        private double arcHeightM;

        public AnyFrameParameter_TrapezoidOnTopLeftWithArc(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _widthM, double _heightM, double _heightRightM, double _arcHeightM)
                : base(_typeName, _frameType, (Vector2d)_p1M, _widthM, _heightM)
        {
            this.HeightRightM = _heightRightM;
            this.ArcHeightM = _arcHeightM;
        }

        public AnyFrameParameter_TrapezoidOnTopLeftWithArc(AnyFrameParameter_TrapezoidOnTopLeftWithArc _para)
            : base(_para)
        {
            this.HeightRightM = _para.HeightRightM;
            this.ArcHeightM = _para.ArcHeightM;
        }

        public double HeightRightM
        {
            get
            {
                return heightRightM;
            }

            set
            {
                heightRightM = value;
            }
        }

        public double ArcHeightM
        {
            get
            {
                return arcHeightM;
            }

            set
            {
                arcHeightM = value;
            }
        }
    }
    //异形
    public class AnyFrameParameter_MiscellaneousTriangle : AnyFrameParameter
    {
        /// <summary>
        /// Written by Json.NET directly, so a loaded value bypasses both bounds of the L1 setter.
        /// </summary>
        [JsonProperty]
        private double l1;

        public AnyFrameParameter_MiscellaneousTriangle() { }

        public AnyFrameParameter_MiscellaneousTriangle(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _widthM, double _heightM, double _l1)
                : base(_typeName, _frameType, (Vector2d)_p1M, _widthM, _heightM)
        {
            // The clamp reads WidthM as the base constructor left it.
            L1 = _l1;
        }

        public AnyFrameParameter_MiscellaneousTriangle(AnyFrameParameter_MiscellaneousTriangle _anyFrame) : base(_anyFrame)
        {
            L1 = _anyFrame.L1;
        }

        /// <summary>
        /// Unlike the other shapes, L1 is held between two bounds. A value above WidthM -
        /// VirtualValue becomes WidthM * MaxValue, a value below VirtualValue becomes WidthM * (1 -
        /// MaxValue), and anything else is kept. Example with WidthM 2.0: setting 5.0 takes the
        /// first branch and stores 2.0 * MaxValue. Setting -1.0 skips the first branch and, being
        /// below any positive VirtualValue, stores 2.0 * (1 - MaxValue).
        /// </summary>
        [JsonIgnore]
        [Description("l1")]
        public double L1
        {
            get { return l1; }
            set
            {
                // This is the test value + VirtualValue > WidthM. Because it is strict, a value
                // exactly VirtualValue below WidthM is kept here, whereas the other setters, which
                // require value + VirtualValue < WidthM, clamp it.
                if (value - WidthM > -VirtualSunHouseHelper.VirtualValue)
                {
                    l1 = (WidthM) * VirtualSunHouseHelper.MaxValue;
                }
                else if (value < VirtualSunHouseHelper.VirtualValue)
                {
                    // Mirrors the upper bound: WidthM * (1 - MaxValue) lies as far from zero as
                    // WidthM * MaxValue lies from WidthM.
                    l1 = (WidthM) * (1 - VirtualSunHouseHelper.MaxValue);
                }
                else
                {
                    l1 = value;
                }
            }
        }
    }
    //异形
    public class AnyFrameParameter_IsoScelesTriangle : AnyFrameParameter
    {
        /// <summary>
        /// Adds no fields; the base start point, width and height are the whole record.
        /// </summary>
        public AnyFrameParameter_IsoScelesTriangle() { }

        public AnyFrameParameter_IsoScelesTriangle(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _widthM, double _heightM)
                : base(_typeName, _frameType, (Vector2d)_p1M, _widthM, _heightM)
        {
        }

        public AnyFrameParameter_IsoScelesTriangle(AnyFrameParameter_IsoScelesTriangle _anyFrameParameter_RectangleWidthArc) : base(_anyFrameParameter_RectangleWidthArc)
        {
        }
    }

    /// <summary>
    /// The four right-triangle classes add no fields and differ only by class, so the concrete type
    /// alone tells them apart.
    /// </summary>
    public class AnyFrameParameter_RightTriangleOnLeftDown : AnyFrameParameter
    {
        public AnyFrameParameter_RightTriangleOnLeftDown() { }

        public AnyFrameParameter_RightTriangleOnLeftDown(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _widthM, double _heightM)
                : base(_typeName, _frameType, (Vector2d)_p1M, _widthM, _heightM)
        {
        }


        public AnyFrameParameter_RightTriangleOnLeftDown(AnyFrameParameter_RightTriangleOnLeftDown _anyFrame) : base(_anyFrame)
        {
        }

    }

    public class AnyFrameParameter_RightTriangleOnRightDown : AnyFrameParameter
    {
        public AnyFrameParameter_RightTriangleOnRightDown() { }

        public AnyFrameParameter_RightTriangleOnRightDown(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _widthM, double _heightM)
                : base(_typeName, _frameType, (Vector2d)_p1M, _widthM, _heightM)
        {
        }


        public AnyFrameParameter_RightTriangleOnRightDown(AnyFrameParameter_RightTriangleOnRightDown _anyFrame) : base(_anyFrame)
        {
        }

    }

    public class AnyFrameParameter_RightTriangleOnLeftUp : AnyFrameParameter
    {
        public AnyFrameParameter_RightTriangleOnLeftUp() { }

        public AnyFrameParameter_RightTriangleOnLeftUp(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _widthM, double _heightM)
                : base(_typeName, _frameType, (Vector2d)_p1M, _widthM, _heightM)
        {
        }


        public AnyFrameParameter_RightTriangleOnLeftUp(AnyFrameParameter_RightTriangleOnLeftUp _anyFrame) : base(_anyFrame)
        {
        }
    }

    public class AnyFrameParameter_RightTriangleOnRightUp : AnyFrameParameter
    {
        public AnyFrameParameter_RightTriangleOnRightUp() { }

        public AnyFrameParameter_RightTriangleOnRightUp(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _widthM, double _heightM)
                : base(_typeName, _frameType, (Vector2d)_p1M, _widthM, _heightM)
        {
        }


        public AnyFrameParameter_RightTriangleOnRightUp(AnyFrameParameter_RightTriangleOnRightUp _anyFrame) : base(_anyFrame)
        {
        }
    }

    /// <summary>
    /// H1 is clamped only from above: a value within VirtualValue of HeightM, or beyond it, becomes
    /// HeightM * MaxValue, while zero and negative values pass unchanged.
    /// </summary>
    public class AnyFrameParameter_RightTrapeziumOnTopLeft : AnyFrameParameter
    {
        [JsonProperty]
        private double h1;
        public AnyFrameParameter_RightTrapeziumOnTopLeft() { }

        public AnyFrameParameter_RightTrapeziumOnTopLeft(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _widthM, double _heightM, double _heightRightM)
                : base(_typeName, _frameType, (Vector2d)_p1M, _widthM, _heightM)
        {

            // The argument named _heightRightM is stored as H1 and is therefore clamped against
            // HeightM.
            this.H1 = _heightRightM;
        }

        public AnyFrameParameter_RightTrapeziumOnTopLeft(AnyFrameParameter_RightTrapeziumOnTopLeft anyFrameParameter_TrapezoidOnTop) : base(anyFrameParameter_TrapezoidOnTop)
        {
            H1 = anyFrameParameter_TrapezoidOnTop.H1;
        }

        [JsonIgnore]
        [Description("h1")]
        public double H1
        {
            get { return h1; }
            // Example with HeightM 1.5: setting 1.0 keeps 1.0 as long as 1.0 + VirtualValue < 1.5.
            // Setting 1.5 fails the test for any VirtualValue >= 0 and stores 1.5 * MaxValue.
            set { if (value + VirtualSunHouseHelper.VirtualValue < HeightM) h1 = value; else h1 = (HeightM) * VirtualSunHouseHelper.MaxValue; }
        }
    }
    /// <summary>
    /// Same H1 rule as the top-left variant; here the constructor argument passed in as H1 is
    /// _heightLeftM.
    /// </summary>
    public class AnyFrameParameter_RightTrapeziumOnTopRight : AnyFrameParameter
    {
        [JsonProperty]
        private double h1;
        public AnyFrameParameter_RightTrapeziumOnTopRight() { }

        public AnyFrameParameter_RightTrapeziumOnTopRight(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _widthM, double _heightM, double _heightLeftM)
                : base(_typeName, _frameType, (Vector2d)_p1M, _widthM, _heightM)
        {

            this.H1 = _heightLeftM;
        }

        public AnyFrameParameter_RightTrapeziumOnTopRight(AnyFrameParameter_RightTrapeziumOnTopRight anyFrameParameter_TrapezoidOnTop) : base(anyFrameParameter_TrapezoidOnTop)
        {
            H1 = anyFrameParameter_TrapezoidOnTop.H1;
        }

        [JsonIgnore]
        [Description("h1")]
        public double H1
        {
            get { return h1; }
            set { if (value + VirtualSunHouseHelper.VirtualValue < HeightM) h1 = value; else h1 = (HeightM) * VirtualSunHouseHelper.MaxValue; }
        }
    }
    /// <summary>
    /// Same upper-only H1 clamp against HeightM as the two top variants.
    /// </summary>
    public class AnyFrameParameter_RightTrapeziumOnBottomLeft : AnyFrameParameter
    {
        [JsonProperty]
        private double h1;
        public AnyFrameParameter_RightTrapeziumOnBottomLeft() { }

        public AnyFrameParameter_RightTrapeziumOnBottomLeft(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _widthM, double _heightM, double _heightRightM)
                : base(_typeName, _frameType, (Vector2d)_p1M, _widthM, _heightM)
        {
            this.H1 = _heightRightM;
        }

        public AnyFrameParameter_RightTrapeziumOnBottomLeft(AnyFrameParameter_RightTrapeziumOnBottomLeft anyFrameParameter_TrapezoidOnTop) : base(anyFrameParameter_TrapezoidOnTop)
        {
            H1 = anyFrameParameter_TrapezoidOnTop.H1;
        }

        [JsonIgnore]
        [Description("h1")]
        public double H1
        {
            get { return h1; }
            set { if (value + VirtualSunHouseHelper.VirtualValue < HeightM) h1 = value; else h1 = (HeightM) * VirtualSunHouseHelper.MaxValue; }
        }
    }
    public class AnyFrameParameter_RightTrapeziumOnBottomRight : AnyFrameParameter
    {
        [JsonProperty]
        private double h1;
        public AnyFrameParameter_RightTrapeziumOnBottomRight() { }

        public AnyFrameParameter_RightTrapeziumOnBottomRight(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _widthM, double _heightM, double _heightLeftM)
                : base(_typeName, _frameType, (Vector2d)_p1M, _widthM, _heightM)
        {

            this.H1 = _heightLeftM;
        }

        public AnyFrameParameter_RightTrapeziumOnBottomRight(AnyFrameParameter_RightTrapeziumOnBottomRight anyFrameParameter_TrapezoidOnTop) : base(anyFrameParameter_TrapezoidOnTop)
        {
            H1 = anyFrameParameter_TrapezoidOnTop.H1;
        }

        [JsonIgnore]
        [Description("h1")]
        public double H1
        {
            get { return h1; }
            set { if (value + VirtualSunHouseHelper.VirtualValue < HeightM) h1 = value; else h1 = (HeightM) * VirtualSunHouseHelper.MaxValue; }
        }
    }

    /// <summary>
    /// L1 is limited by WidthM the same way H1 is limited by HeightM in the trapezia above: one
    /// upper clamp to WidthM * MaxValue and no lower bound.
    /// </summary>
    public class AnyFrameParameter_RightTrapeziumOnRightUp : AnyFrameParameter
    {
        [JsonProperty]
        private double l1;
        public AnyFrameParameter_RightTrapeziumOnRightUp() { }

        public AnyFrameParameter_RightTrapeziumOnRightUp(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _widthM, double _heightM, double _l1)
                : base(_typeName, _frameType, (Vector2d)_p1M, _widthM, _heightM)
        {
            this.L1 = _l1;
        }

        /// <summary>
        /// The source's L1 goes back through the setter, so a source holding an out-of-range value
        /// loaded from JSON yields a clamped copy.
        /// </summary>
        public AnyFrameParameter_RightTrapeziumOnRightUp(AnyFrameParameter_RightTrapeziumOnRightUp _para)
            : base(_para)
        {
            this.L1 = _para.L1;
        }


        [JsonIgnore]
        [Description("l1")]
        public double L1
        {
            get { return l1; }
            // Example with WidthM 3.0: setting 3.2 gives 3.2 + VirtualValue, which is not below
            // 3.0 when VirtualValue >= -0.2, so l1 becomes 3.0 * MaxValue.
            set { if (value + VirtualSunHouseHelper.VirtualValue < WidthM) l1 = value; else l1 = (WidthM) * VirtualSunHouseHelper.MaxValue; }
        }
    }
    public class AnyFrameParameter_RightTrapeziumOnRightDown : AnyFrameParameter
    {
        [JsonProperty]
        private double l1;
        public AnyFrameParameter_RightTrapeziumOnRightDown() { }

        public AnyFrameParameter_RightTrapeziumOnRightDown(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _widthM, double _heightM, double _l1)
                : base(_typeName, _frameType, (Vector2d)_p1M, _widthM, _heightM)
        {
            this.L1 = _l1;
        }

        public AnyFrameParameter_RightTrapeziumOnRightDown(AnyFrameParameter_RightTrapeziumOnRightDown _para)
            : base(_para)
        {
            this.L1 = _para.L1;
        }


        [JsonIgnore]
        [Description("l1")]
        public double L1
        {
            get { return l1; }
            set { if (value + VirtualSunHouseHelper.VirtualValue < WidthM) l1 = value; else l1 = (WidthM) * VirtualSunHouseHelper.MaxValue; }
        }
    }
    /// <summary>
    /// [Serializable] marks the class for Unity, but Unity's serializer skips private fields
    /// without [SerializeField], so l1 is saved only through Json.NET.
    /// </summary>
    [Serializable]
    public class AnyFrameParameter_RightTrapeziumOnLeftUp : AnyFrameParameter
    {
        [JsonProperty]
        private double l1;
        public AnyFrameParameter_RightTrapeziumOnLeftUp() { }

        public AnyFrameParameter_RightTrapeziumOnLeftUp(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _widthM, double _heightM, double _l1)
                : base(_typeName, _frameType, (Vector2d)_p1M, _widthM, _heightM)
        {
            this.L1 = _l1;
        }

        public AnyFrameParameter_RightTrapeziumOnLeftUp(AnyFrameParameter_RightTrapeziumOnLeftUp _para)
            : base(_para)
        {
            this.L1 = _para.L1;
        }


        [JsonIgnore]
        [Description("l1")]
        public double L1
        {
            get { return l1; }
            set { if (value + VirtualSunHouseHelper.VirtualValue < WidthM) l1 = value; else l1 = (WidthM) * VirtualSunHouseHelper.MaxValue; }
        }
    }

    /// <summary>
    /// Same L1 rule as the other three right trapezia in this group.
    /// </summary>
    public class AnyFrameParameter_RightTrapeziumOnLeftDown : AnyFrameParameter
    {
        [JsonProperty]
        private double l1;
        public AnyFrameParameter_RightTrapeziumOnLeftDown() { }

        public AnyFrameParameter_RightTrapeziumOnLeftDown(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _widthM, double _heightM, double _l1)
                : base(_typeName, _frameType, (Vector2d)_p1M, _widthM, _heightM)
        {
            this.L1 = _l1;
        }

        public AnyFrameParameter_RightTrapeziumOnLeftDown(AnyFrameParameter_RightTrapeziumOnLeftDown _para)
            : base(_para)
        {
            this.L1 = _para.L1;
        }


        [JsonIgnore]
        [Description("l1")]
        public double L1
        {
            get { return l1; }
            set { if (value + VirtualSunHouseHelper.VirtualValue < WidthM) l1 = value; else l1 = (WidthM) * VirtualSunHouseHelper.MaxValue; }
        }
    }

    /// <summary>
    /// L1 and L2 are each checked alone against WidthM. Nothing bounds their sum or relates one to
    /// the other, so both may sit near WidthM * MaxValue at once.
    /// </summary>
    public class AnyFrameParameter_Trapezium : AnyFrameParameter
    {
        [JsonProperty]
        private double l1;
        [JsonProperty]
        private double l2;
        public AnyFrameParameter_Trapezium() { }

        public AnyFrameParameter_Trapezium(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _width, double _height, double _l1, double _l2)
                : base(_typeName, _frameType, (Vector2d)_p1M, _width, _height)
        {
            // The order of these two assignments does not matter, since neither setter reads the
            // other length.
            this.L1 = _l1;
            this.L2 = _l2;
        }

        /// <summary>
        /// Both lengths are clamped again against the WidthM that the base copy brings over.
        /// </summary>
        public AnyFrameParameter_Trapezium(AnyFrameParameter_Trapezium _para) : base(_para)
        {
            this.L1 = _para.L1;
            this.L2 = _para.L2;
        }

        [JsonIgnore]
        [Description("l2")]
        public double L2
        {
            get { return l2; }
            set { if (value + VirtualSunHouseHelper.VirtualValue < WidthM) l2 = value; else l2 = (WidthM) * VirtualSunHouseHelper.MaxValue; }
        }

        [JsonIgnore]
        [Description("l1")]
        public double L1
        {
            get { return l1; }
            set { if (value + VirtualSunHouseHelper.VirtualValue < WidthM) l1 = value; else l1 = (WidthM) * VirtualSunHouseHelper.MaxValue; }
        }
    }

    /// <summary>
    /// Adds nothing to the base; start point, width and height are the whole record.
    /// </summary>
    public class AnyFrameParameter_Rectangle : AnyFrameParameter
    {

        public AnyFrameParameter_Rectangle() { }

        public AnyFrameParameter_Rectangle(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _widthM, double _heightM)
                : base(_typeName, _frameType, (Vector2d)_p1M, _widthM, _heightM)
        {
        }

        public AnyFrameParameter_Rectangle(AnyFrameParameter_Rectangle _anyFrame) : base(_anyFrame)
        {

        }


    }
    /// <summary>
    /// Also adds nothing to the base record.
    /// </summary>
    public class AnyFrameParameter_Rhombus : AnyFrameParameter
    {

        public AnyFrameParameter_Rhombus() { }

        public AnyFrameParameter_Rhombus(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _widthM, double _heightM)
                : base(_typeName, _frameType, (Vector2d)_p1M, _widthM, _heightM)
        {
        }

        public AnyFrameParameter_Rhombus(AnyFrameParameter_Rhombus _anyFrame) : base(_anyFrame)
        {
        }


    }


    /// <summary>
    /// Adds L1, bounded by WidthM, and H1, bounded by HeightM, each with the same upper-only clamp
    /// as the trapezia.
    /// </summary>
    public class AnyFrameParameter_RightPentagonLeftUp : AnyFrameParameter
    {
        [JsonProperty]
        private double l1;
        [JsonProperty]
        private double h1;
        public AnyFrameParameter_RightPentagonLeftUp() { }

        public AnyFrameParameter_RightPentagonLeftUp(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _widthM, double _heightM, double _l1, double _h1)
                : base(_typeName, _frameType, (Vector2d)_p1M, _widthM, _heightM)
        {
            // Each setter reads only its own limit, so L1 and H1 may be assigned in either order.
            this.L1 = _l1;
            this.H1 = _h1;
        }

        public AnyFrameParameter_RightPentagonLeftUp(AnyFrameParameter_RightPentagonLeftUp _para)
            : base(_para)
        {
            L1 = _para.L1;
            H1 = _para.H1;
        }
        [JsonIgnore]
        [Description("h1")]
        public double H1
        {
            get { return h1; }
            // Zero or negative H1 is stored unchanged; only values reaching HeightM - VirtualValue
            // are clamped.
            set { if (value + VirtualSunHouseHelper.VirtualValue < HeightM) h1 = value; else h1 = (HeightM) * VirtualSunHouseHelper.MaxValue; }
        }

        [JsonIgnore]
        [Description("l1")]
        public double L1
        {
            get { return l1; }
            set { if (value + VirtualSunHouseHelper.VirtualValue < WidthM) l1 = value; else l1 = (WidthM) * VirtualSunHouseHelper.MaxValue; }
        }
    }

    /// <summary>
    /// Same pair of clamped lengths as the left-up pentagon; only the class differs.
    /// </summary>
    public class AnyFrameParameter_RightPentagonRightUp : AnyFrameParameter
    {
        [JsonProperty]
        private double l1;
        [JsonProperty]
        private double h1;
        public AnyFrameParameter_RightPentagonRightUp() { }

        public AnyFrameParameter_RightPentagonRightUp(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _widthM, double _heightM, double _l1, double _h1)
                : base(_typeName, _frameType, (Vector2d)_p1M, _widthM, _heightM)
        {
            this.L1 = _l1;
            this.H1 = _h1;
        }

        public AnyFrameParameter_RightPentagonRightUp(AnyFrameParameter_RightPentagonRightUp _para)
            : base(_para)
        {
            L1 = _para.L1;
            H1 = _para.H1;
        }
        [JsonIgnore]
        [Description("h1")]
        public double H1
        {
            get { return h1; }
            set { if (value + VirtualSunHouseHelper.VirtualValue < HeightM) h1 = value; else h1 = (HeightM) * VirtualSunHouseHelper.MaxValue; }
        }

        [JsonIgnore]
        [Description("l1")]
        public double L1
        {
            get { return l1; }
            set { if (value + VirtualSunHouseHelper.VirtualValue < WidthM) l1 = value; else l1 = (WidthM) * VirtualSunHouseHelper.MaxValue; }
        }
    }
    /// <summary>
    /// Same L1 and H1 rules again, for the lower-left variant.
    /// </summary>
    public class AnyFrameParameter_RightPentagonLeftDown : AnyFrameParameter
    {
        [JsonProperty]
        private double l1;
        [JsonProperty]
        private double h1;

        public AnyFrameParameter_RightPentagonLeftDown() { }

        public AnyFrameParameter_RightPentagonLeftDown(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _widthM, double _heightM, double _l1, double _h1)
                : base(_typeName, _frameType, (Vector2d)_p1M, _widthM, _heightM)
        {
            this.L1 = _l1;
            this.H1 = _h1;
        }

        public AnyFrameParameter_RightPentagonLeftDown(AnyFrameParameter_RightPentagonLeftDown _para)
            : base(_para)
        {
            L1 = _para.L1;
            H1 = _para.H1;
        }
        [JsonIgnore]
        [Description("h1")]
        public double H1
        {
            get { return h1; }
            set { if (value + VirtualSunHouseHelper.VirtualValue < HeightM) h1 = value; else h1 = (HeightM) * VirtualSunHouseHelper.MaxValue; }
        }

        [JsonIgnore]
        [Description("l1")]
        public double L1
        {
            get { return l1; }
            set { if (value + VirtualSunHouseHelper.VirtualValue < WidthM) l1 = value; else l1 = (WidthM) * VirtualSunHouseHelper.MaxValue; }
        }
    }
    /// <summary>
    /// Same L1 and H1 rules again, for the lower-right variant.
    /// </summary>
    public class AnyFrameParameter_RightPentagonRightDown : AnyFrameParameter
    {
        [JsonProperty]
        private double l1;
        [JsonProperty]
        private double h1;

        public AnyFrameParameter_RightPentagonRightDown() { }

        public AnyFrameParameter_RightPentagonRightDown(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _widthM, double _heightM, double _l1, double _h1)
                : base(_typeName, _frameType, (Vector2d)_p1M, _widthM, _heightM)
        {
            this.L1 = _l1;
            this.H1 = _h1;
        }

        public AnyFrameParameter_RightPentagonRightDown(AnyFrameParameter_RightPentagonRightDown _para)
            : base(_para)
        {
            L1 = _para.L1;
            H1 = _para.H1;
        }
        [JsonIgnore]
        [Description("h1")]
        public double H1
        {
            get { return h1; }
            set { if (value + VirtualSunHouseHelper.VirtualValue < HeightM) h1 = value; else h1 = (HeightM) * VirtualSunHouseHelper.MaxValue; }
        }

        [JsonIgnore]
        [Description("l1")]
        public double L1
        {
            get { return l1; }
            set { if (value + VirtualSunHouseHelper.VirtualValue < WidthM) l1 = value; else l1 = (WidthM) * VirtualSunHouseHelper.MaxValue; }
        }
    }

    /// <summary>
    /// Holds a single length, H1, kept below HeightM by the usual upper clamp; there is no
    /// width-side length.
    /// </summary>
    public class AnyFrameParameter_PentagonCC : AnyFrameParameter
    {
        [JsonProperty]
        private double h1;

        public AnyFrameParameter_PentagonCC() { }


        public AnyFrameParameter_PentagonCC(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _widthM, double _heightM, double _height1M)
                : base(_typeName, _frameType, (Vector2d)_p1M, _widthM, _heightM)
        {

            // Passes through the H1 setter, so a value at or near HeightM is stored as HeightM *
            // MaxValue.
            this.H1 = _height1M;
        }

        public AnyFrameParameter_PentagonCC(AnyFrameParameter_PentagonCC anyFrameParameter_Pentagon) : base(anyFrameParameter_Pentagon)
        {

            H1 = anyFrameParameter_Pentagon.H1;
        }
        [JsonIgnore]
        [Description("h1")]
        public double H1
        {
            get { return h1; }
            set { if (value + VirtualSunHouseHelper.VirtualValue < HeightM) h1 = value; else h1 = (HeightM) * VirtualSunHouseHelper.MaxValue; }
        }
    }
    /// <summary>
    /// Holds three lengths: L1 checked against WidthM, and H1 and H2 each checked against HeightM.
    /// H1 and H2 are never compared with each other, so any pair below the limit is accepted
    /// whichever is larger.
    /// </summary>
    public class AnyFrameParameter_Pentagon : AnyFrameParameter
    {
        [JsonProperty]
        private double h1;
        [JsonProperty]
        private double h2;
        [JsonProperty]
        private double l1;
        public AnyFrameParameter_Pentagon() { }


        public AnyFrameParameter_Pentagon(string _typeName, AnyFrameType _frameType
                , Vector2 _p1M, double _widthM, double _heightM, double _l1, double _h1, double _h2)
                : base(_typeName, _frameType, (Vector2d)_p1M, _widthM, _heightM)
        {
            // Each assignment is clamped separately. For example, with HeightM 2.0, passing _h1 =
            // 2.0 stores 2.0 * MaxValue for H1 whenever VirtualValue >= 0, while a smaller _h2
            // stays as given.
            this.L1 = _l1;
            this.H1 = _h1;
            this.H2 = _h2;
        }

        /// <summary>
        /// The source lengths are re-clamped against the base's copied size, so a copy never holds
        /// a length that its setter would reject.
        /// </summary>
        public AnyFrameParameter_Pentagon(AnyFrameParameter_Pentagon _para) : base(_para)
        {
            this.L1 = _para.L1;
            this.H1 = _para.H1;
            this.H2 = _para.H2;
        }
        [JsonIgnore]
        [Description("h2")]
        public double H2
        {
            get { return h2; }
            // H2 follows the same upper-only rule as H1; a negative value is kept as is.
            set { if (value + VirtualSunHouseHelper.VirtualValue < HeightM) h2 = value; else h2 = (HeightM) * VirtualSunHouseHelper.MaxValue; }
        }
        [JsonIgnore]
        [Description("h1")]
        public double H1
        {
            get { return h1; }
            set { if (value + VirtualSunHouseHelper.VirtualValue < HeightM) h1 = value; else h1 = (HeightM) * VirtualSunHouseHelper.MaxValue; }
        }

        [JsonIgnore]
        [Description("l1")]
        public double L1
        {
            get { return l1; }
            // L1 is checked only against WidthM; it is not compared with H1 or H2.
            set { if (value + VirtualSunHouseHelper.VirtualValue < WidthM) l1 = value; else l1 = (WidthM) * VirtualSunHouseHelper.MaxValue; }
        }

    }
}
