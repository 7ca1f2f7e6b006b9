/*
 * Lists the special frame shape categories, each with an explicit integer from Null = 0 up to
 * Custom = 58, with no gaps. Because every value is spelled out, a stored or serialized number
 * stays tied to its member even if members are reordered. A new member therefore needs an unused
 * number. Null being 0 makes it the value of any unset field of this type.
 */
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 特殊图型类别
    /// </summary>
    public enum AnyFrameType
    {
        //nothing
        Null = 0,
        //头部上方带弧使等腰梯形
        TrapezoidOnTopWithArc = 1,
        //等腰三角形
        IsoScelesTriangle = 2,
        //不规则三角形
        MiscellaneousTriangle = 3,
        //底部左边直角三角形
        RightTriangleOnLeftDown = 4,
        //底部右边直角三角形
        RightTriangleOnRightDown = 5,
        //头部左边直角三角形
        RightTriangleOnLeftUp = 6,
        //头部右边直角三角形
        RightTriangleOnRightUp = 7,
        //梯形
        Trapezium = 8,
        //以头部右边直角的直角梯形
        RightTrapeziumOnRightUp = 9,
        //以底部右边直角的直角梯形
        RightTrapeziumOnRightDown = 10,
        //以头部左边直角的直角梯形
        RightTrapeziumOnLeftUp = 11,
        //以底部左边直角的直角梯形
        RightTrapeziumOnLeftDown = 12,
        //以顶部直角的左边直角梯形
        RightTrapeziumOnTopLeft = 13,
        //以顶部直角的右边直角梯形
        RightTrapeziumOnTopRight = 14,
        //以底部直角的左边直角梯形
        RightTrapeziumOnBottomLeft = 15,
        //以底部直角的右边直角梯形
        RightTrapeziumOnBottomRight = 16,
        /// <summary>
        /// Rectangle is the only member in this run without its own comment; its value 17 sits
        /// between the trapezium group (9–16) and Rhombus (18).
        /// </summary>
        Rectangle = 17,
        //菱形
        Rhombus = 18,
        //头部左边直角的直角五边形
        RightPentagonLeftUp = 19,
        //头部右边直角的直角五边形
        RightPentagonRightUp = 20,
        //底部左边直角的直角五边形
        RightPentagonLeftDown = 21,
        //底部右边直角的直角五边形
        RightPentagonRightDown = 22,
        //左边带台阶的五边形
        PentagonWithStairsOnLeft = 23,
        //右边带台阶的五边形
        PentagonWithStairsOnRight = 24,
        //五边形
        Pentagon = 25,
        //悬墙图形 五边形-左边中间带圆角
        PentagonCC = 26,
        //头部左边缺角六边形
        HexagonGapLeftUp = 27,
        //头部右边缺角六边形
        HexagonGapRightUp = 28,
        //底部左边缺角六边形
        HexagonGapLeftDown = 29,
        //底部右边缺角六边形
        HexagonGapRightDown = 30,
        //直角六边形
        RightHexagon = 31,
        //六边形
        Hexagon = 32,
        //以头部右边为四分圆的右象限图形
        QuadrantOnRightUp = 33,
        //以底部右边为四分圆的右象限图形
        QuadrantOnRightDown = 34,
        //以头部左边为四分圆的左象限图形
        QuadrantOnLeftUp = 35,
        //以底部左边为四分圆的左象限图形
        QuadrantOnLeftDown = 36,
        //矩形头部带弧
        RectangleTopArc = 37,
        //半椭圆
        SemiOval = 38,
        //以顶部左边为半圆弧的梯形
        RightTrapeziumOnTopLeftArc = 39,
        //以顶部右边为半圆弧的梯形
        RightTrapeziumOnTopRightArc = 40,
        //七边形
        Heptagon = 41,
        //八边形
        Octagon = 42,
        //未知图形
        UnKnow = 43,
        //长方形，带2个四分圆
        RectangleWith2Quadrants = 44,
        //长方形，左上带四分圆
        RectangleWith1QuadrantOnLeftUp = 45,
        //长方形，右上带四分圆
        RectangleWith1QuadrantOnRightUp = 46,
        //长方形，右下带四分圆     
        RectangleWith1QuadrantOnRightDown = 47,
        //长方形，左下带四分圆
        RectangleWith1QuadrantOnLeftDown = 48,
        //曲线
        Curve = 49,
        // 2-9条边
        Two = 50,
        /// <summary>
        /// Together with Two, the values 50 to 57 form one unbroken block under the 2-9 sides
        /// comment, so each member's number is 48 more than the count in its name, e.g. Three = 51.
        /// </summary>
        Three = 51,
        Four = 52,
        Five = 53,
        Six = 54,
        Seven = 55,
        Eight = 56,
        /// <summary>
        /// Spelled in lower case unlike its neighbours, so any reference or name-based parse must
        /// match "nine" exactly.
        /// </summary>
        nine = 57,
        /// <summary>
        /// Custom is the highest value, so a member appended after it would take 59.
        /// </summary>
        Custom = 58
    }
}
