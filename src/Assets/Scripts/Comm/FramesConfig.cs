/*
 * Builds, once per run, the list of shapes the frame picker offers, in picker order, from a static
 * table. The first GetInstance call runs the private constructor. It turns each table row into a
 * FrameItem and keeps the list in the single shared instance. Every later call returns that same
 * instance and the same list.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 框型配置: the shapes the frame picker offers, by group. Each entry's class is
    /// "AnyFrameParameter_" + its AnyFrameType name, and its icon carries the same type name.
    /// </summary>
    public class FramesConfig
    {
        /// <summary>
        /// Created lazily by GetInstance and then reused, so the table is parsed only once.
        /// </summary>
        private static FramesConfig instance;

        /// <summary>
        /// Group, AnyFrameType name and caption of every shape, in picker order.
        /// </summary>
        private static readonly string[,] frameTable =
        {
            { "FrameThree", "IsoScelesTriangle", "等腰三角形" },
            { "FrameThree", "MiscellaneousTriangle", "不规则三角形" },
            { "FrameThree", "RightTriangleOnLeftDown", "底部左边直角三角形" },
            { "FrameThree", "RightTriangleOnRightDown", "底部右边直角三角形" },
            { "FrameThree", "RightTriangleOnLeftUp", "头部左边直角三角形" },
            { "FrameThree", "RightTriangleOnRightUp", "头部右边直角三角形" },
            { "FrameFour", "Rectangle", "矩形" },
            { "FrameFour", "Rhombus", "菱形" },
            { "FrameFour", "Trapezium", "梯形" },
            { "FrameFour", "RightTrapeziumOnRightUp", "头部右边直角梯形" },
            { "FrameFour", "RightTrapeziumOnRightDown", "底部右边直角梯形" },
            { "FrameFour", "RightTrapeziumOnLeftUp", "头部左边直角梯形" },
            { "FrameFour", "RightTrapeziumOnLeftDown", "底部左边直角梯形" },
            { "FrameFour", "RightTrapeziumOnTopLeft", "顶部左高直角梯形" },
            { "FrameFour", "RightTrapeziumOnTopRight", "顶部右高直角梯形" },
            { "FrameFour", "RightTrapeziumOnBottomLeft", "底部左低直角梯形" },
            { "FrameFour", "RightTrapeziumOnBottomRight", "底部右低直角梯形" },
            { "FrameFive", "RightPentagonLeftUp", "头部左边切角五边形" },
            { "FrameFive", "RightPentagonRightUp", "头部右边切角五边形" },
            { "FrameFive", "RightPentagonLeftDown", "底部左边切角五边形" },
            { "FrameFive", "RightPentagonRightDown", "底部右边切角五边形" },
            { "FrameFive", "PentagonWithStairsOnLeft", "左边带台阶的五边形" },
            { "FrameFive", "PentagonWithStairsOnRight", "右边带台阶的五边形" },
            { "FrameFive", "Pentagon", "五边形" },
            { "FrameFive", "PentagonCC", "悬墙五边形" },
            { "FrameSix", "HexagonGapLeftUp", "头部左边缺角六边形" },
            { "FrameSix", "HexagonGapRightUp", "头部右边缺角六边形" },
            { "FrameSix", "HexagonGapLeftDown", "底部左边缺角六边形" },
            { "FrameSix", "HexagonGapRightDown", "底部右边缺角六边形" },
            { "FrameSix", "RightHexagon", "直角六边形" },
            { "FrameSix", "Hexagon", "六边形" },
            { "FrameArc", "RectangleTopArc", "矩形头部带弧" },
            { "FrameArc", "SemiOval", "半圆弧" },
            { "FrameArc", "QuadrantOnRightUp", "右上四分圆" },
            { "FrameArc", "QuadrantOnRightDown", "右下四分圆" },
            { "FrameArc", "QuadrantOnLeftUp", "左上四分圆" },
            { "FrameArc", "QuadrantOnLeftDown", "左下四分圆" },
            { "FrameArc", "RightTrapeziumOnTopLeftArc", "顶部左高弧形梯形" },
            { "FrameArc", "RightTrapeziumOnTopRightArc", "顶部右高弧形梯形" },
            { "FrameOther", "Heptagon", "七边形" },
            { "FrameOther", "Octagon", "八边形" }
        };

        /// <summary>
        /// Filled only by the constructor; each item's id is its row index in frameTable, so ids
        /// follow picker order starting at 0.
        /// </summary>
        private List<FrameItem> framesList = new List<FrameItem>();

        private FramesConfig()
        {
            // GetLength(0) is the number of rows; each row holds group, type name and caption in
            // columns 0, 1 and 2.
            for (int i = 0; i < frameTable.GetLength(0); i++)
            {
                // Enum.Parse throws when a group string is not a FrameGroupEnum name, so a bad row
                // makes the first GetInstance call fail. frameTypeName and iconName get the same
                // string, and frameName prefixes it with the class name stem.
                framesList.Add(new FrameItem
                {
                    id = i,
                    groupEnum = (FrameGroupEnum)System.Enum.Parse(typeof(FrameGroupEnum), frameTable[i, 0]),
                    frameTypeName = frameTable[i, 1],
                    frameName = "AnyFrameParameter_" + frameTable[i, 1],
                    description = frameTable[i, 2],
                    iconName = frameTable[i, 1]
                });
            }
        }

        /// <summary>
        /// Only the first call constructs; every later call returns the stored instance.
        /// </summary>
        public static FramesConfig GetInstance()
        {
            if (instance == null)
            {
                instance = new FramesConfig();
            }
            return instance;
        }

        public List<FrameItem> FramesList
        {
            // Returns the stored list itself rather than a copy, so any change a caller makes is
            // seen by every other caller.
            get { return framesList; }
        }
    }
}
