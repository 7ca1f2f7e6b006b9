/// <summary>
/// Holds a set of dimension and offset values, each kept in one private float field in meters and
/// exposed through a pair of properties. The ...M property reads and writes the field as it is. The
/// matching ...MM property multiplies by 1000 on read and by 0.001f on write, so both views share
/// one stored value, and setting either one changes what the other returns. No setter checks sign
/// or range. As a struct, every field starts at zero, and assignment copies the whole set of
/// values.
/// </summary>
public struct DXFPara
{
    /// <summary>
    /// 挂边长度
    /// </summary>
    private float addFrameLengthM;
    /// <summary>
    /// Meter view of addFrameLengthM. Writing 0.05 here makes AddFrameLengthMM return about 50,
    /// because both properties read the same field.
    /// </summary>
    public float AddFrameLengthM
    {
        get
        {
            return addFrameLengthM;
        }
        // Because DXFPara is a value type, calling this setter on a local copy (for example, one
        // taken from another object's property) leaves the source value unchanged.
        set
        {
            addFrameLengthM = value;
        }
    }

    /// <summary>
    /// Millimeter view of the same field. Nothing is stored in millimeters, so the conversion is
    /// redone on every get and set.
    /// </summary>
    public float AddFrameLengthMM
    {
        get
        {
            // Converts meters to millimeters on each read. A stored 0.025 comes back as about 25.
            return addFrameLengthM * 1000;
        }
        set
        {
            // Converts millimeters to meters before storing. 0.001f is not exact in binary, so
            // writing 25 stores about 0.025, and a read back may differ in the last float digits.
            addFrameLengthM = value * 0.001f;
        }
    }


    /// <summary>
    /// 挺挂边长度
    /// </summary>
    private float addMullionLengthM;
    /// <summary>
    /// AddMullionLengthM and AddMullionLengthMM share addMullionLengthM. Whichever setter ran last
    /// decides what both getters return.
    /// </summary>
    public float AddMullionLengthM
    {
        get
        {
            return addMullionLengthM;
        }
        set
        {
            addMullionLengthM = value;
        }
    }
    public float AddMullionLengthMM
    {
        get
        {
            // For example, a stored 0.06 is reported here as about 60.
            return addMullionLengthM * 1000;
        }
        set
        {
            addMullionLengthM = value * 0.001f;
        }
    }

    /// <summary>
    /// 扇挂边长度
    /// </summary>
    private float addLeafLengthM;
    public float AddLeafLengthM
    {
        get
        {
            return addLeafLengthM;
        }
        set
        {
            addLeafLengthM = value;
        }
    }
    public float AddLeafLengthMM
    {
        get
        {
            return addLeafLengthM * 1000;
        }
        set
        {
            addLeafLengthM = value * 0.001f;
        }
    }






    /// <summary>
    /// Stored in meters like every other field here, and read and written only by the two
    /// properties below.
    /// </summary>
    private float addMullionFrameLengthM;
    public float AddMullionFrameLengthM
    {
        get
        {
            return addMullionFrameLengthM;
        }
        set
        {
            addMullionFrameLengthM = value;
        }
    }
    /// <summary>
    /// Millimeter view of addMullionFrameLengthM. It uses the same ×1000 and ×0.001f conversion as
    /// the other MM properties.
    /// </summary>
    public float AddMullionFrameLengthMM
    {
        get
        {
            return addMullionFrameLengthM * 1000;
        }
        set
        {
            addMullionFrameLengthM = value * 0.001f;
        }
    }


    /// <summary>
    /// Meter value behind AddLeafFrameLengthM and AddLeafFrameLengthMM.
    /// </summary>
    private float addLeafFrameLengthM;
    public float AddLeafFrameLengthM
    {
        get
        {
            return addLeafFrameLengthM;
        }
        set
        {
            addLeafFrameLengthM = value;
        }
    }
    public float AddLeafFrameLengthMM
    {
        get
        {
            return addLeafFrameLengthM * 1000;
        }
        set
        {
            addLeafFrameLengthM = value * 0.001f;
        }
    }

    /// <summary>
    /// Meter value behind AddLeafMullionLengthM and AddLeafMullionLengthMM.
    /// </summary>
    private float addLeafMullionLengthM;
    public float AddLeafMullionLengthM
    {
        get
        {
            return addLeafMullionLengthM;
        }
        set
        {
            addLeafMullionLengthM = value;
        }
    }
    public float AddLeafMullionLengthMM
    {
        get
        {
            return addLeafMullionLengthM * 1000;
        }
        set
        {
            addLeafMullionLengthM = value * 0.001f;
        }
    }


    /// <summary>
    /// 外框宽
    /// </summary>
    private float frameWidthM;
    public float FrameWidthM
    {
        get
        {
            return frameWidthM;
        }
        set
        {
            frameWidthM = value;
        }
    }
    /// <summary>
    /// The setter accepts any float, including negative values and NaN. NaN stays NaN after
    /// scaling, and infinity stays infinity.
    /// </summary>
    public float FrameWidthMM
    {
        get
        {
            return frameWidthM * 1000;
        }
        set
        {
            frameWidthM = value * 0.001f;
        }
    }


    /// <summary>
    /// 外框深
    /// </summary>
    private float frameDepthM;
    public float FrameDepthM
    {
        get
        {
            return frameDepthM;
        }
        set
        {
            frameDepthM = value;
        }
    }
    public float FrameDepthMM
    {
        get
        {
            // Multiplying by 1000 can overflow to positive or negative infinity if the stored
            // meter value is larger than about 3.4e35 in magnitude.
            return frameDepthM * 1000;
        }
        set
        {
            // Very small inputs can lose precision or become zero after scaling by 0.001f, since
            // float has only about seven significant digits.
            frameDepthM = value * 0.001f;
        }
    }


    /// <summary>
    /// 框内间框
    /// </summary>
    private float mullionWidthM;
    public float MullionWidthM
    {
        get
        {
            return mullionWidthM;
        }
        set
        {
            mullionWidthM = value;
        }
    }
    public float MullionWidthMM
    {
        get
        {
            return mullionWidthM * 1000;
        }
        set
        {
            mullionWidthM = value * 0.001f;
        }
    }

    /// <summary>
    /// 间边进深
    /// </summary>
    private float mullionDepthM;
    public float MullionDepthM
    {
        get
        {
            return mullionDepthM;
        }
        set
        {
            mullionDepthM = value;
        }
    }
    /// <summary>
    /// Millimeter view of mullionDepthM, using the same conversion as FrameDepthMM.
    /// </summary>
    public float MullionDepthMM
    {
        get
        {
            return mullionDepthM * 1000;
        }
        set
        {
            mullionDepthM = value * 0.001f;
        }
    }

    /// <summary>
    /// 扇内边框
    /// </summary>
    private float leafWidthM;
    public float LeafWidthM
    {
        get
        {
            return leafWidthM;
        }
        set
        {
            leafWidthM = value;
        }
    }
    public float LeafWidthMM
    {
        get
        {
            return leafWidthM * 1000;
        }
        set
        {
            leafWidthM = value * 0.001f;
        }
    }


    /// <summary>
    /// 扇边进深
    /// </summary>
    private float leafDepthM;
    public float LeafDepthM
    {
        get
        {
            return leafDepthM;
        }
        set
        {
            leafDepthM = value;
        }
    }
    /// <summary>
    /// Millimeter view of leafDepthM. Writing 70 stores about 0.07 meters.
    /// </summary>
    public float LeafDepthMM
    {
        get
        {
            return leafDepthM * 1000;
        }
        set
        {
            leafDepthM = value * 0.001f;
        }
    }


    /// <summary>
    /// 窗扇前挺偏移
    /// </summary>
    private float mullionDepthOffsetM;
    public float MullionDepthOffsetM
    {
        get
        {
            return mullionDepthOffsetM;
        }
        set
        {
            mullionDepthOffsetM = value;
        }
    }
    /// <summary>
    /// Millimeter view of mullionDepthOffsetM. No sign rule is enforced, so a negative millimeter
    /// offset is stored as a negative meter offset.
    /// </summary>
    public float MullionDepthOffsetMM
    {
        get
        {
            return mullionDepthOffsetM * 1000;
        }
        set
        {
            mullionDepthOffsetM = value * 0.001f;
        }
    }


    /// <summary>
    /// 窗扇偏移
    /// </summary>
    private float leafDepthOffsetM;
    public float LeafDepthOffsetM
    {
        get
        {
            return leafDepthOffsetM;
        }
        set
        {
            leafDepthOffsetM = value;
        }
    }
    /// <summary>
    /// Millimeter view of leafDepthOffsetM, independent of MullionDepthOffsetM. Changing one does
    /// not change the other.
    /// </summary>
    public float LeafDepthOffsetMM
    {
        get
        {
            return leafDepthOffsetM * 1000;
        }
        set
        {
            leafDepthOffsetM = value * 0.001f;
        }
    }



    /// <summary>
    /// 玻璃偏移
    /// </summary>
    private float glassDepthOffsetM;
    public float GlassDepthOffsetM
    {
        get
        {
            return glassDepthOffsetM;
        }
        set
        {
            glassDepthOffsetM = value;
        }
    }
    /// <summary>
    /// Millimeter view of glassDepthOffsetM. GlassLeafDepthOffsetM below has its own separate
    /// field.
    /// </summary>
    public float GlassDepthOffsetMM
    {
        get
        {
            return glassDepthOffsetM * 1000;
        }
        set
        {
            glassDepthOffsetM = value * 0.001f;
        }
    }

    /// <summary>
    /// 玻璃扇偏移
    /// </summary>
    private float glassLeafDepthOffsetM;
    public float GlassLeafDepthOffsetM
    {
        get
        {
            return glassLeafDepthOffsetM;
        }
        set
        {
            glassLeafDepthOffsetM = value;
        }
    }
    public float GlassLeafDepthOffsetMM
    {
        get
        {
            return glassLeafDepthOffsetM * 1000;
        }
        set
        {
            glassLeafDepthOffsetM = value * 0.001f;
        }
    }

    /// <summary>
    /// 玻璃进深
    /// </summary>
    private float glassDepthM;
    public float GlassDepthM
    {
        get
        {
            return glassDepthM;
        }
        set
        {
            glassDepthM = value;
        }
    }

    /// <summary>
    /// Millimeter view of glassDepthM, scaled by 1000 on each read.
    /// </summary>
    public float GlassDepthMM
    {
        get
        {
            return glassDepthM * 1000;
        }
        set
        {
            glassDepthM = value * 0.001f;
        }
    }


    /// <summary>
    /// Declared ahead of its backing field glassLeafDepthM. C# resolves members regardless of
    /// declaration order, so this pair works like the others.
    /// </summary>
    public float GlassLeafDepthMM
    {
        get
        {
            return glassLeafDepthM * 1000;
        }
        set
        {
            glassLeafDepthM = value * 0.001f;
        }
    }

    /// <summary>
    /// 玻璃扇进深
    /// </summary>
    private float glassLeafDepthM;
    /// <summary>
    /// Meter view of the field also read by GlassLeafDepthMM above.
    /// </summary>
    public float GlassLeafDepthM
    {
        get
        {
            return glassLeafDepthM;
        }
        set
        {
            glassLeafDepthM = value;
        }
    }

    /// <summary>
    /// Meter value behind AddGlassFrameLengthM and AddGlassFrameLengthMM. It is separate from
    /// addFrameLengthM, so each must be set on its own.
    /// </summary>
    private float addGlassFrameLengthM;
    public float AddGlassFrameLengthM
    {
        get
        {
            return addGlassFrameLengthM;
        }
        set
        {
            addGlassFrameLengthM = value;
        }
    }
    public float AddGlassFrameLengthMM
    {
        get
        {
            return addGlassFrameLengthM * 1000;
        }
        set
        {
            addGlassFrameLengthM = value * 0.001f;
        }
    }

    /// <summary>
    /// Meter value behind AddGlassLeafLengthM and AddGlassLeafLengthMM, separate from
    /// addLeafLengthM.
    /// </summary>
    private float addGlassLeafLengthM;
    public float AddGlassLeafLengthM
    {
        get
        {
            return addGlassLeafLengthM;
        }
        set
        {
            addGlassLeafLengthM = value;
        }
    }
    public float AddGlassLeafLengthMM
    {
        get
        {
            return addGlassLeafLengthM * 1000;
        }
        set
        {
            addGlassLeafLengthM = value * 0.001f;
        }
    }

    /// <summary>
    /// 合页偏移
    /// </summary>
    private float hingeDepthOffsetM;
    public float HingeDepthOffsetM
    {
        get
        {
            return hingeDepthOffsetM;
        }
        set
        {
            hingeDepthOffsetM = value;
        }
    }
    /// <summary>
    /// Millimeter view of hingeDepthOffsetM. Setting it does not change any of the
    /// LeafNWayDepthOffset values, which have their own fields.
    /// </summary>
    public float HingeDepthOffsetMM
    {
        get
        {
            return hingeDepthOffsetM * 1000;
        }
        set
        {
            hingeDepthOffsetM = value * 0.001f;
        }
    }


    /// <summary>
    /// 普通位向窗扇被合页偏移
    /// </summary>
    private float leaf0WayDepthOffsetM;
    /// <summary>
    /// Leaf0Way, Leaf1Way, Leaf2Way and Leaf3Way each keep their own field. Nothing in the struct
    /// links them or picks one, so the caller chooses which to read.
    /// </summary>
    public float Leaf0WayDepthOffsetM
    {
        get
        {
            return leaf0WayDepthOffsetM;
        }
        set
        {
            leaf0WayDepthOffsetM = value;
        }
    }
    public float Leaf0WayDepthOffsetMM
    {
        get
        {
            // For example, a stored 0.005 is reported here as about 5.
            return leaf0WayDepthOffsetM * 1000;
        }
        set
        {
            leaf0WayDepthOffsetM = value * 0.001f;
        }
    }

    /// <summary>
    /// 偏位向窗扇被合页偏移
    /// </summary>
    private float leaf1WayDepthOffsetM;
    public float Leaf1WayDepthOffsetM
    {
        get
        {
            return leaf1WayDepthOffsetM;
        }
        set
        {
            leaf1WayDepthOffsetM = value;
        }
    }
    /// <summary>
    /// Millimeter view of leaf1WayDepthOffsetM, using the same ×1000 and ×0.001f conversion.
    /// </summary>
    public float Leaf1WayDepthOffsetMM
    {
        get
        {
            return leaf1WayDepthOffsetM * 1000;
        }
        set
        {
            leaf1WayDepthOffsetM = value * 0.001f;
        }
    }

    /// <summary>
    /// 平开4扇时第二扇窗扇被合页偏移
    /// </summary>
    private float leaf2WayDepthOffsetM;
    public float Leaf2WayDepthOffsetM
    {
        get
        {
            return leaf2WayDepthOffsetM;
        }
        set
        {
            leaf2WayDepthOffsetM = value;
        }
    }
    /// <summary>
    /// Millimeter view of leaf2WayDepthOffsetM. On a default-constructed struct it reads 0 until
    /// set.
    /// </summary>
    public float Leaf2WayDepthOffsetMM
    {
        get
        {
            return leaf2WayDepthOffsetM * 1000;
        }
        set
        {
            leaf2WayDepthOffsetM = value * 0.001f;
        }
    }


    /// <summary>
    /// 平开4扇时第三扇窗扇被合页偏移
    /// </summary>
    private float leaf3WayDepthOffsetM;
    public float Leaf3WayDepthOffsetM
    {
        get
        {
            return leaf3WayDepthOffsetM;
        }
        set
        {
            leaf3WayDepthOffsetM = value;
        }
    }
    /// <summary>
    /// Millimeter view of leaf3WayDepthOffsetM, the last of the four numbered leaf offsets.
    /// </summary>
    public float Leaf3WayDepthOffsetMM
    {
        get
        {
            return leaf3WayDepthOffsetM * 1000;
        }
        set
        {
            // Stores the millimeter input as meters, so a later read of Leaf3WayDepthOffsetM
            // returns the converted value.
            leaf3WayDepthOffsetM = value * 0.001f;
        }
    }
}
