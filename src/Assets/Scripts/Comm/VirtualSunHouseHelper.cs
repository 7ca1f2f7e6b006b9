/*
 * Holds shared scene state for the design tool and supplies the geometry, lookup, export and
 * labelling routines that the rest of the program calls. The static fields keep references to
 * scene objects, cameras and views, default widths and label sizes, and number formats. Two maps
 * link the same GALSARENBase instances to a scene object (GALSARENObjectScript) and to an integer ID
 * (GALSARENReleationMap). The ID lookups search these maps in both directions, and the tree queries
 * search DrawTree.Nodes. The geometry methods build on each other: GetLineUpPt and GetLineDownPt
 * offset a point along a line's Normal, GetLineMovePt picks one of them by the side a target lies
 * on, and the CalPtIn overloads combine those offsets with GetIntersection,
 * StraightLineInterCircle and CircleIntersectCircle to find inner frame corners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Text; //Encoding类在这个命名空间里
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using MathNet.Numerics;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using NCalc;
using System.Xml.Linq;
using Assets.Scripts.Manager;
using CCFrame;
using Assets.Scripts.Views;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// Every member is static, so the maps, tree, cameras and scene references form one global
    /// state shared by all callers; filling or clearing any of them affects every later call in the
    /// program.
    /// </summary>
    public static class VirtualSunHouseHelper
    {
        public static string GetVersionServerURL = "http://files.example/SunHouse/Version/Update_SunHouse.json";
        public static string GetProductSeriousURL = "http://files.example/SunHouse/ProductSerious/ProductSerious.json";
        public static string RootFolderPath;
        //
        // Holds a reference to the current card game object instance
        //
        public static GameObject CurrentGameObject;
        //
        // Holds a reference to the root group
        //
        public static GameObject RootGroup;
        //
        // Holds a reference to the background panel
        //
        public static GameObject BackgroundPanel;
        public static GameObject ResetConfirmObject;
        public static GameObject SaveConfirmObject;
        //
        // 拉伸点一些对象
        //
        public static GameObject GUIArcUniform;
        public static GameObject ModiBarObject;
        public static GameObject ModiLeafObject;
        public static GameObject ModiDoubleLeafObject;
        public static GameObject ModiBarAncillaryObject;
        public static GameObject ModiFrameBarObject;
        public static GameObject ModiPosPointObject;
        public static GameObject ModiFrameValueObject;
        public static GameObject CameraThreeObject;
        //
        // Holds a reference to Event System
        //
        public static EventSystem UIEventSystem;
        //
        // Holds a reference to Graphic Upper Array
        //
        public static GraphicRaycaster UIGraphicRaycaster;
        //
        // CC定制
        //
        public static Dictionary<GameObject, GALSARENBase> GALSARENObjectScript = new Dictionary<GameObject, GALSARENBase>();
        //
        // CC定制
        //
        public static Dictionary<int, GALSARENBase> GALSARENReleationMap = new Dictionary<int, GALSARENBase>();
        //
        // CC定制
        //
        public static BoTree<int> DrawTree = new BoTree<int>();
        //
        // CC定制
        //
        public static CCSHCenterView CCCenterView;
        //
        // CC定制
        //
        public static CCSHShowModeView CCShowModeView;
        //
        // CC定制
        //
        public static CCSHCaptureView CCCaptureView;
        //
        // CC定制
        //
        public static ShowMode GALSARENShowMode = ShowMode.None;
        //
        // CC定制
        //
        public static double FrameWidthM = 0.05f;
        //
        // CC定制
        //
        public static double MullionWidthM = 0.06f;
        //
        // CC定制
        //
        public static double LeafWidthM = 0.08f;
        //
        // CC定制
        //
        public static double MaxValue = 0.9f;
        //
        // CC定制 形状参数的安全余量：长度至少比边框尺寸小这么多才按原值保存
        //
        public static double VirtualValue = 1e-5f;
        //
        // CC定制
        //
        public static float OutLineOffset = -0.001f;
        public static float LockHingsOffset = -0.002f;
        public static float OutOpenWayLineOffset = -0.003f;
        public static float OutLineOffsetPop = -0.005f;
        public static float LineBarOffset = -0.002f;
        //
        // CC定制 第三个镜头（对于边框等设计图查看是5面体情况而产生的第三个镜头）
        //
        public static Camera CameraTwo;
        public static Camera CameraThree;
        //
        // CC定制
        //
        public static double AdsorptiveRange = 0.2f;
        //
        // CC定制 参数设置
        //
        public static ParaConfigStruct ParaConfig = new ParaConfigStruct();
        //
        // CC定制 吸附（不考虑多种Group，全局吸附设置）
        //
        public static bool AutoAdsorptive = true;
        //
        // CC定制 画图
        //
        public static float LinerWidth = 0.01f;
        /// <summary>
        /// Computed once when the class initialises, giving 0.5 × 0.01 = 0.005; assigning a new
        /// LinerWidth later does not change this value.
        /// </summary>
        public static float HalfLinerWidth = 0.5f * LinerWidth;
        //
        // CC定义 标注字典
        //
        public static double AnyInfoLabelBase = 0.06f;
        public static double AnyInfoLabelUniform = 0.06f;
        public static double AnyInfoLabelHeight = 0.025f;
        public static double AnyInfoLabelTextWidth = 0.3f;
        public static double AnyInfoLabelLineWidth = 0.01f;
        public static SHCommandType CmdType = SHCommandType.None;
        /// <summary>
        /// Format used by both SetLineRenderValue overloads: at least one integer digit and at most
        /// two decimals, so 1234.5 prints as "1234.5", 12.0 as "12" and 0.456 as "0.46".
        /// </summary>
        public static string MMAccuracy = "0.##";
        /// <summary>
        /// Always prints five decimals, matching the five places RoundM keeps, e.g. 0.5 becomes
        /// "0.50000".
        /// </summary>
        public static string MAccuracy = "#0.00000";
        /// <summary>
        /// Non-generic ArrayLists hold plain objects, so anything can be stored and every reader
        /// has to cast entries back to their real type.
        /// </summary>
        public static ArrayList undoList = new ArrayList();
        public static ArrayList redoList = new ArrayList();

        /// <summary>
        /// 轨道球
        /// </summary>
        public static bool TBOribitEnable = true;
        /// <summary>
        /// 浮点数据
        /// </summary>
        public static float FloatEpsilon = 0.0001f;
        /// <summary>
        /// Inserted as the value of a rich-text color tag by both SetLineRenderValue overloads, so
        /// it must be a colour name or hex code that TextMesh rich text accepts.
        /// </summary>
        public static string LabelInfoTextColor = "red";

        #region 方法
        /// <summary>
        /// Multiplies by π/180, e.g. 90 degrees gives about 1.5708 and 180 gives π.
        /// </summary>
        public static double ConvertDegreesToRadians(double degrees)
        {
            //弧度 = 度乘以PI后除以180
            double radians = (Math.PI / 180) * degrees;
            return (radians);
        }
        /**
         * 弧度转角度
         * 
         * @param radians
         *            弧度
         * @return double 角度
         */
        public static double ConvertRadiansToDegrees(double Radians)
        {
            // Dividing by the radian size of one degree (π/180) equals multiplying by 180/π, so π
            // radians returns 180 and 1 radian about 57.2958.
            return Radians / ConvertDegreesToRadians(1);
        }
        /// <summary>
        /// 更新标注字体的大小
        /// </summary>
        /// <param name="_textMesh">The text mesh.</param>
        /// <param name="_infoLabelType">Type of the information label.</param>
        public static void UpdateTextSize(TextMesh _textMesh, AnyInfoLabelType _infoLabelType)
        {
            // The five levels map to character sizes rising in steps of 0.25 from 0.5 to 1.5;
            // Level3 and any value not listed both give 1.0, so an unexpected level falls back to
            // the middle size.
            if (_infoLabelType == AnyInfoLabelType.Level1)
            {
                _textMesh.characterSize = 0.5f;
            }
            else if (_infoLabelType == AnyInfoLabelType.Level2)
            {
                _textMesh.characterSize = 0.75f;
            }
            else if (_infoLabelType == AnyInfoLabelType.Level3)
            {
                _textMesh.characterSize = 1.0f;
            }
            else if (_infoLabelType == AnyInfoLabelType.Level4)
            {
                _textMesh.characterSize = 1.25f;
            }
            else if (_infoLabelType == AnyInfoLabelType.Level5)
            {
                _textMesh.characterSize = 1.5f;
            }
            else
            {
                _textMesh.characterSize = 1.0f;
            }
        }
        /// <summary>
        /// Sets the leaf's local rotation outright instead of adding to it, so each call gives an
        /// absolute opening angle in degrees. Left and right ways turn about Y, and up and down
        /// ways turn about X.
        /// </summary>
        public static void SetLeafRotation(GameObject target, LeafOpenWay leafOpenWay, int angle)
        {
            // Starting from identity means an opening way not handled below leaves the leaf with
            // no rotation at all.
            Quaternion rotation = Quaternion.identity;
            if (leafOpenWay == LeafOpenWay.InwardLeft)
            {
                rotation = Quaternion.Euler(0, angle, 0);
            }
            else if (leafOpenWay == LeafOpenWay.OutwardLeft)
            {
                rotation = Quaternion.Euler(0, -angle, 0);
            }
            else if (leafOpenWay == LeafOpenWay.InwardDown)
            {
                // InwardDown and OutwardUp both use -angle about X, while InwardUp and OutwardDown
                // both use +angle, so each pair turns the leaf the same way.
                rotation = Quaternion.Euler(-angle, 0, 0);
            }
            else if (leafOpenWay == LeafOpenWay.OutwardUp)
            {
                rotation = Quaternion.Euler(-angle, 0, 0);
            }
            else if (leafOpenWay == LeafOpenWay.InwardUp)
            {
                rotation = Quaternion.Euler(angle, 0, 0);
            }
            else if (leafOpenWay == LeafOpenWay.OutwardDown)
            {
                rotation = Quaternion.Euler(angle, 0, 0);
            }
            else if (leafOpenWay == LeafOpenWay.InwardLeftDown)
            {
                // The combined LeftDown/LeftUp and RightDown/RightUp ways only turn about Y, with
                // the same sign as their plain Left and Right counterparts.
                rotation = Quaternion.Euler(0, angle, 0);
            }
            else if (leafOpenWay == LeafOpenWay.OutwardLeftUp)
            {
                rotation = Quaternion.Euler(0, -angle, 0);
            }
            else if (leafOpenWay == LeafOpenWay.InwardRight)
            {
                rotation = Quaternion.Euler(0, -angle, 0);
            }
            else if (leafOpenWay == LeafOpenWay.OutwardRight)
            {
                rotation = Quaternion.Euler(0, angle, 0);
            }
            else if (leafOpenWay == LeafOpenWay.InwardRightDown)
            {
                rotation = Quaternion.Euler(0, -angle, 0);
            }
            else if (leafOpenWay == LeafOpenWay.OutwardRightUp)
            {
                rotation = Quaternion.Euler(0, angle, 0);
            }

            // localRotation is relative to the parent, so the leaf turns about its own pivot
            // wherever the frame is placed.
            target.transform.localRotation = rotation;
        }
        /// <summary>
        /// CC 获取全局资源管理中的ID号
        /// </summary>
        /// <returns>The target identifier.</returns>
        /// <param name="_galsaRenBase">M cc base.</param>
        public static int GetTargetID(GALSARENBase _galsaRenBase)
        {
            // Scans the whole map without stopping at a match; -1 means the instance is not
            // registered, and if one instance sits under several IDs, one of those keys is
            // returned.
            int ID = -1;
            foreach (KeyValuePair<int, GALSARENBase> item in GALSARENReleationMap)
            {
                if (item.Value == _galsaRenBase)
                {
                    ID = item.Key;
                }
            }
            return ID;
        }
        /// <summary>
        /// 添加判断当前点是否在UI上
        /// </summary>
        /// <returns><c>true</c>, if on UGU was ised, <c>false</c> otherwise.</returns>
        public static bool IsOnUGUI()
        {
            // Only Android, iPhone and Windows players or editors are tested; on every other
            // platform the method returns false, as if the pointer were never over UI.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // With no active touch there is nothing to test, so the mobile branch falls
                // through to false.
                if (Input.touchCount > 0)
                {
                    // Only the first touch is checked, so a second finger resting on a panel does
                    // not count.
                    if (ClickIsOverUI.Instance.IsPointerOverUIObject(Input.GetTouch(0).position))
                    {
                        return true;
                    }
                }
            }
            else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
            {
                // On Windows the current EventSystem's mouse-pointer test is used, so the scene
                // needs an active EventSystem for EventSystem.current to be set.
                return EventSystem.current.IsPointerOverGameObject();
            }

            return false;

        }
        /// <summary>
        /// 通过枚举得到描述
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="enumItemName"></param>
        /// <returns></returns>
        public static string GetDescriptionByName<T>(this T enumItemName)
        {
            // Reflection looks up the field whose name equals the value's ToString text. This only
            // succeeds for a named enum member; a combined flags value or an undefined number has
            // no matching field.
            System.Reflection.FieldInfo fieldInfo = enumItemName.GetType().GetField(enumItemName.ToString());
            // Only DescriptionAttribute instances declared directly on the member are read
            // (inherit false), and only the first one counts.
            System.ComponentModel.DescriptionAttribute[] enumAttributes = (System.ComponentModel.DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
            if (enumAttributes != null && enumAttributes.Length > 0)
                return enumAttributes[0].Description;
            // Without a Description attribute the member's name is returned unchanged.
            return enumItemName.ToString();
        }
        public static int TransBoolToInt(bool _value)
        {
            return _value == true ? 1 : 0;
        }
        public static bool TransIntToBool(int _value)
        {
            // Any non-zero value, negatives included, is true, so
            // TransBoolToInt(TransIntToBool(5)) gives 1 and not 5.
            if (_value == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Rounds each component to five decimal places through decimal with midpoints moving away
        /// from zero, e.g. 1.000005 becomes 1.00001 and -1.000005 becomes -1.00001. A NaN or
        /// infinite component makes the decimal cast throw OverflowException.
        /// </summary>
        public static Vector3 RoundM(Vector3 _value)
        {
            var _valueX = System.Math.Round((decimal)_value.x, 5, MidpointRounding.AwayFromZero);
            var _valueY = System.Math.Round((decimal)_value.y, 5, MidpointRounding.AwayFromZero);
            var _valueZ = System.Math.Round((decimal)_value.z, 5, MidpointRounding.AwayFromZero);

            return new Vector3((float)_valueX, (float)_valueY, (float)_valueZ);
        }
        /// <summary>
        /// Same decimal rounding to two places, e.g. 2.345 becomes 2.35 and -2.345 becomes -2.35;
        /// the result is a float again, so it may not hold exactly two decimals.
        /// </summary>
        public static Vector3 RoundMM(Vector3 _value)
        {
            var _valueX = System.Math.Round((decimal)_value.x, 2, MidpointRounding.AwayFromZero);
            var _valueY = System.Math.Round((decimal)_value.y, 2, MidpointRounding.AwayFromZero);
            var _valueZ = System.Math.Round((decimal)_value.z, 2, MidpointRounding.AwayFromZero);

            return new Vector3((float)_valueX, (float)_valueY, (float)_valueZ);
        }
        /// <summary>
        /// Two-component version of the five-place rounding, with the same away-from-zero midpoint
        /// rule.
        /// </summary>
        public static Vector2 RoundM(Vector2 _value)
        {
            var _valueX = System.Math.Round((decimal)_value.x, 5, MidpointRounding.AwayFromZero);
            var _valueY = System.Math.Round((decimal)_value.y, 5, MidpointRounding.AwayFromZero);

            return new Vector2((float)_valueX, (float)_valueY);
        }
        /// <summary>
        /// Two-component version of the two-place rounding used for millimetre values.
        /// </summary>
        public static Vector2 RoundMM(Vector2 _value)
        {
            var _valueX = System.Math.Round((decimal)_value.x, 2, MidpointRounding.AwayFromZero);
            var _valueY = System.Math.Round((decimal)_value.y, 2, MidpointRounding.AwayFromZero);

            return new Vector2((float)_valueX, (float)_valueY);
        }
        /// <summary>
        /// Single-value five-place rounding, e.g. 0.123455 becomes 0.12346.
        /// </summary>
        public static float RoundM(float _value)
        {

            return (float)System.Math.Round((decimal)_value, 5, MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Single-value two-place rounding, e.g. 0.125 becomes 0.13.
        /// </summary>
        public static float RoundMM(float _value)
        {
            return (float)System.Math.Round((decimal)_value, 2, MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// 计算角度
        /// </summary>
        /// <returns>The angle.</returns>
        /// <param name="_value">Value.</param>
        public static float CalAngle(float _value)
        {
            // Wraps an angle into the range 0 (inclusive) to 360 (exclusive) by whole turns, e.g.
            // -30 gives 330, 725 gives 5 and 360 gives 0. The number of loop passes grows with the
            // size of the input.
            if (_value < 0)
            {
                do
                {
                    _value += 360;
                }
                while (_value < 0);
            }
            else if (_value >= 360)
            {
                do
                {
                    _value -= 360;
                }
                while (_value >= 360);
            }

            return _value;
        }
        /// <summary>
        /// 计算向量之间的夹角
        /// </summary>
        /// <returns>The between.</returns>
        /// <param name="vector1">Vector1.</param>
        /// <param name="vector2">Vector2.</param>
        public static float AngleBetween(Vector2 vector1, Vector2 vector2)
        {
            // sin is the 2D cross product and cos the dot product; both carry the same factor
            // |v1||v2|, which cancels inside Atan2, so the vectors need not be normalised.
            double sin = vector1.x * vector2.y - vector2.x * vector1.y;
            double cos = vector1.x * vector2.x + vector1.y * vector2.y;

            // The result is signed and lies between -180 and 180 degrees: turning
            // counter-clockwise from vector1 to vector2 is positive, so (1,0) to (0,1) gives 90
            // and (0,1) to (1,0) gives -90.
            return (float)(Math.Atan2(sin, cos) * (180 / Math.PI));
        }
        /// <summary>
        /// ***算法原理***
        /// 设两线段的端点为Sa，Sb，Ea，Eb
        /// Sa = (Xa, Ya), Sb = (Xb, Yb),
        /// Ea = (Xc, Yc), Eb = (Xd, Yd),
        /// 两线段方程如下：
        /// (Ya-Yb)X + (Xb-Xa)Y = (Ya-Yb)Xa + (Xb-Xa)Ya;
        /// (Yc-Yd)X + (Xd-Xc)Y = (Yc-Yd)Xc + (Xd-Xc)Yc;
        /// 则交点为：(X, Y), 
        /// X = [(Yc-Yd)*S - (Ya-Yb)*E]/[(Xb-Xa)(Yc-Yd) - (Xd-Xc)(Ya-Yb)]
        /// Y = [(Xb-Xa)*E - (Xd-Xc)*S]/[(Xb-Xa)(Yc-Yd) - (Xd-Xc)(Ya-Yb)]
        /// 其中
        /// S = (Ya-Yb)Xa + (Xb-Xa)Ya
        /// E = (Yc-Yd)Xc + (Xd-Xc)Yc
        /// ***算法原理***
        /// </summary>
        /// <returns>The intersection.</returns>
        /// <param name="lineFirstStar">Line first star.</param>
        /// <param name="lineFirstEnd">Line first end.</param>
        /// <param name="lineSecondStar">Line second star.</param>
        /// <param name="lineSecondEnd">Line second end.</param>
        public static Vector2 GetIntersection(Vector2 lineFirstStar, Vector2 lineFirstEnd, Vector2 lineSecondStar, Vector2 lineSecondEnd)
        {
            // Treats both point pairs as infinite lines, not segments. A slope is taken only when
            // a line is not vertical; bit 1 of flag marks the first line as sloped and bit 2 the
            // second. The comparison is exact, so a nearly vertical line gets a very large slope
            // instead of the vertical branch.
            float k1 = 0;
            float k2 = 0;

            int flag = 0;
            if (lineFirstStar.x != lineFirstEnd.x)
            {
                k1 = (lineFirstEnd.y - lineFirstStar.y) / (lineFirstEnd.x - lineFirstStar.x);
                flag |= 1;
            }

            if (lineSecondStar.x != lineSecondEnd.x)
            {
                k2 = (lineSecondEnd.y - lineSecondStar.y) / (lineSecondEnd.x - lineSecondStar.x);
                flag |= 2;
            }

            // flag 0 means both lines are vertical, 1 means only the second is vertical, 2 means
            // only the first is vertical, and 3 means neither is.
            switch (flag)
            {
                // Two vertical lines have no single crossing, so (0,0) is returned whether or not
                // they coincide; a result of (0,0) therefore also stands for no single
                // intersection.
                case 0:
                    {
                        // 两线平行
                        if (lineFirstStar.x == lineSecondStar.x)
                        {
                            return new Vector2(0, 0);// 两条直线重合
                        }
                        else
                        {
                            return new Vector2(0, 0);// 两条直线平行但不重合
                        }
                    }
                // Second line vertical: x is fixed at that line's x, and y comes from the first
                // line's point-slope form. E.g. first line (0,0)-(2,2) with k1 = 1 and a second
                // line at x = 3 give y = (0 - 3)·(-1) + 0 = 3, so the point is (3,3).
                case 1:
                    {
                        float ret_x = lineSecondStar.x;
                        float ret_y = ((lineFirstStar.x - ret_x) * -k1) + lineFirstStar.y;

                        return new Vector2(ret_x, ret_y);
                    }

                // First line vertical: mirror of the case above, fixing x at the first line and
                // using the second line's slope.
                case 2:
                    {
                        float ret_x = lineFirstStar.x;
                        float ret_y = ((lineSecondStar.x - ret_x) * -k2) + lineSecondStar.y;

                        return new Vector2(ret_x, ret_y);
                    }

                case 3:
                    {
                        // Equal slopes mean parallel or coincident lines, which are also reported
                        // as (0,0).
                        if (k1 == k2)
                        {
                            return new Vector2(0, 0);
                        }

                        // Solves k1(x - x1) + y1 = k2(x - x3) + y3 for x. E.g. y = x through (0,0)
                        // and y = -x + 4 through (0,4) give x = (0 - 0 - 0 + 4)/(1 + 1) = 2 and
                        // then y = 2.
                        float ret_x = ((k1 * lineFirstStar.x) - (k2 * lineSecondStar.x) - lineFirstStar.y + lineSecondStar.y) / (k1 - k2);
                        float ret_y = (k1 * ret_x) - (k1 * lineFirstStar.x) + lineFirstStar.y;

                        return new Vector2(ret_x, ret_y);
                    }

                default:
                    return new Vector2(0, 0);
            }
        }
        /// <summary>
        /// Double-precision form with the same flag cases and the same (0,0) result for parallel or
        /// coincident lines.
        /// </summary>
        public static Vector2d GetIntersection(Vector2d lineFirstStar, Vector2d lineFirstEnd, Vector2d lineSecondStar, Vector2d lineSecondEnd)
        {
            double k1 = 0;
            double k2 = 0;

            int flag = 0;
            if (lineFirstStar.x != lineFirstEnd.x)
            {
                k1 = (lineFirstEnd.y - lineFirstStar.y) / (lineFirstEnd.x - lineFirstStar.x);
                flag |= 1;
            }

            if (lineSecondStar.x != lineSecondEnd.x)
            {
                k2 = (lineSecondEnd.y - lineSecondStar.y) / (lineSecondEnd.x - lineSecondStar.x);
                flag |= 2;
            }

            switch (flag)
            {
                case 0:
                    {
                        // 两线平行
                        if (lineFirstStar.x == lineSecondStar.x)
                        {
                            return new Vector2d(0, 0);// 两条直线重合
                        }
                        else
                        {
                            return new Vector2d(0, 0);// 两条直线平行但不重合
                        }
                    }
                case 1:
                    {
                        double ret_x = lineSecondStar.x;
                        double ret_y = ((lineFirstStar.x - ret_x) * -k1) + lineFirstStar.y;

                        return new Vector2d(ret_x, ret_y);
                    }

                case 2:
                    {
                        double ret_x = lineFirstStar.x;
                        double ret_y = ((lineSecondStar.x - ret_x) * -k2) + lineSecondStar.y;

                        return new Vector2d(ret_x, ret_y);
                    }

                case 3:
                    {
                        if (k1 == k2)
                        {
                            // The equal-slope case builds its zero through a Vector2 cast, which
                            // still gives (0,0).
                            return (Vector2d)new Vector2(0, 0);
                        }

                        double ret_x = ((k1 * lineFirstStar.x) - (k2 * lineSecondStar.x) - lineFirstStar.y + lineSecondStar.y) / (k1 - k2);
                        double ret_y = (k1 * ret_x) - (k1 * lineFirstStar.x) + lineFirstStar.y;

                        return new Vector2d(ret_x, ret_y);
                    }

                default:
                    return new Vector2d(0, 0);
            }
        }
        /// <summary>
        /// 如果是圆弧形窗，已知三点坐标，反求中心点坐标
        /// 首位点切线方向与水平面平行
        /// </summary>
        /// <param name="leftPt"></param>
        /// <param name="topPt"></param>
        /// <param name="rightPt"></param>
        public static Vector2 GetArcCenterPt(Vector2 leftPt, Vector2 topPt, Vector2 rightPt)
        {
            // A circle's centre lies on the perpendicular line through the midpoint of every
            // chord. Each half here takes a chord midpoint and a second point made by moving that
            // midpoint along the chord Line's negated Normal, and GetIntersection crosses the two
            // lines formed this way.
            var a1 = (leftPt + topPt) * 0.5f;
            var line1 = new Line(leftPt, topPt);
            var b1 = new UnitPoint(a1);
            // Only the direction of this offset matters: GetIntersection treats the two points as
            // an infinite line, so the length of Normal does not change the centre found.
            var c1 = b1.Move(-line1.Normal);
            var d1 = c1.ToVector2();
            var a2 = (rightPt + topPt) * 0.5f;
            var line2 = new Line(rightPt, topPt);
            var b2 = new UnitPoint(a2);
            var c2 = b2.Move(-line2.Normal);
            var d2 = c2.ToVector2();

            // When the two constructed lines are parallel, GetIntersection returns (0,0), and so
            // does this method.
            return GetIntersection(a1, d1, a2, d2);
        }
        /// <summary>
        /// Same construction in double, except that Line and UnitPoint are built from Vector2
        /// casts, so the offset points carry float precision while the midpoints stay double.
        /// </summary>
        public static Vector2d GetArcCenterPt(Vector2d leftPt, Vector2d topPt, Vector2d rightPt)
        {
            var a1 = (leftPt + topPt) * 0.5;
            var line1 = new Line((Vector2)leftPt, (Vector2)topPt);
            var b1 = new UnitPoint((Vector2)a1);
            var c1 = b1.Move(-line1.Normal);
            var d1 = (Vector2d)c1.ToVector2();
            var a2 = (rightPt + topPt) * 0.5;
            var line2 = new Line((Vector2)rightPt, (Vector2)topPt);
            var b2 = new UnitPoint((Vector2)a2);
            var c2 = b2.Move(-line2.Normal);
            var d2 = (Vector2d)c2.ToVector2();

            return GetIntersection(a1, d1, a2, d2);
        }
        /// <summary>
        /// 判断直线是否与圆相交，若有交点，对直线坐标进行重新计算
        /// </summary>
        /// <returns></returns>
        /// 采用的是射线特殊，说明不能根据两点坐标得到交点
        public static bool LineInterCircle(Vector2 ptStart, Vector2 ptEnd, Vector2 ptCenter, double Radius2, ref Vector2 ptInter1, ref Vector2 ptInter2)
        {
            //交点无效值65535
            ptInter1.x = ptInter2.x = 65536;
            // Both outputs start at 65536 in x and y; any output still holding that value after
            // the call means that root was not found on the segment.
            ptInter1.y = ptInter2.y = 65536;

            Vector2 ptTemp1 = Vector2.zero;
            Vector2 ptDir = Vector2.zero;
            float fD2, fF2, fA, fB;

            //向量长度
            float fLen = (float)Math.Sqrt((double)((ptEnd.x - ptStart.x) * (ptEnd.x - ptStart.x) + (ptEnd.y - ptStart.y) * (ptEnd.y - ptStart.y)));
            //单位方向向量
            ptDir.x = (ptEnd.x - ptStart.x) / fLen;
            ptDir.y = (ptEnd.y - ptStart.y) / fLen;

            // ptTemp1 runs from the segment start to the centre; its projection fD2 onto the unit
            // direction is the distance along the line to the point closest to the centre.
            ptTemp1.x = ptCenter.x - ptStart.x;
            ptTemp1.y = ptCenter.y - ptStart.y;

            //条线过定点（0，r）
            fD2 = ptTemp1.x * ptDir.x + ptTemp1.y * ptDir.y;
            fF2 = fD2 * fD2;
            // fA is the squared start-to-centre distance, so fA - fF2 is the squared distance from
            // the centre to the line, and Radius2 - fA + fF2 is the squared half-chord. Radius2
            // must already be squared, e.g. pass 4 for a radius of 2.
            fA = ptTemp1.x * ptTemp1.x + ptTemp1.y * ptTemp1.y;
            // A negative squared half-chord means the line passes farther from the centre than the
            // radius; false is returned and both outputs keep the 65536 marker.
            if (Radius2 - fA + fF2 < 0)
            {
                return false;
            }
            else
            {
                fB = (float)Math.Sqrt(Radius2 - fA + fF2);
                // fT1 and fT2 are distances from ptStart to the two crossings. E.g. start (0,0),
                // end (10,0), centre (5,0) and Radius2 4 give fD2 = 5 and fB = 2, so t = 3 and 7
                // and the points (3,0) and (7,0).
                float fT1 = fD2 - fB;
                float fT2 = fD2 + fB;

                // A root is kept only when it lies between the start (t at least 0) and the end (t
                // at most fLen). The method can therefore return true while one or both outputs
                // still hold 65536, for instance when the circle meets the infinite line beyond
                // the end point.
                if (fT1 > -Double.Epsilon && fT1 - fLen < Single.Epsilon)
                {
                    ptInter1.x = (ptStart.x + fT1 * ptDir.x);
                    ptInter1.y = (ptStart.y + fT1 * ptDir.y);
                }

                if (fT2 > -Double.Epsilon && fT2 - fLen < Single.Epsilon)
                {
                    ptInter2.x = (ptStart.x + fT2 * ptDir.x);
                    ptInter2.y = (ptStart.y + fT2 * ptDir.y);
                }
            }
            return true;
        }
        /// <summary>
        /// 判断直线是否与圆相交，若有交点，对直线坐标进行重新计算
        /// </summary>
        /// <returns></returns>
        /// 采用的是射线特殊，说明不能根据两点坐标得到交点
        public static bool LineInterCircle(Vector2d ptStart, Vector2d ptEnd, Vector2d ptCenter, double Radius2, ref Vector2d ptInter1, ref Vector2d ptInter2)
        {
            //交点无效值65535
            ptInter1.x = ptInter2.x = 65536;
            // Same algorithm on Vector2d inputs, but the intermediate values are narrowed to
            // float, so the points found carry roughly float precision.
            ptInter1.y = ptInter2.y = 65536;

            Vector2d ptTemp1 = Vector2d.zero;
            Vector2d ptDir = Vector2d.zero;
            float fD2, fF2, fA, fB;

            //向量长度
            float fLen = (float)Math.Sqrt((ptEnd.x - ptStart.x) * (ptEnd.x - ptStart.x) + (ptEnd.y - ptStart.y) * (ptEnd.y - ptStart.y));
            //单位方向向量
            ptDir.x = (ptEnd.x - ptStart.x) / fLen;
            ptDir.y = (ptEnd.y - ptStart.y) / fLen;

            ptTemp1.x = ptCenter.x - ptStart.x;
            ptTemp1.y = ptCenter.y - ptStart.y;

            //条线过定点（0，r）
            fD2 = (float)(ptTemp1.x * ptDir.x + ptTemp1.y * ptDir.y);
            fF2 = fD2 * fD2;
            fA = (float)(ptTemp1.x * ptTemp1.x + ptTemp1.y * ptTemp1.y);
            if (Radius2 - fA + fF2 < 0)
            {
                return false;
            }
            else
            {
                fB = (float)Math.Sqrt(Radius2 - fA + fF2);
                float fT1 = fD2 - fB;
                float fT2 = fD2 + fB;

                if (fT1 > -Double.Epsilon && fT1 - fLen < Single.Epsilon)
                {
                    ptInter1.x = ptStart.x + fT1 * ptDir.x;
                    ptInter1.y = ptStart.y + fT1 * ptDir.y;
                }

                if (fT2 > -Double.Epsilon && fT2 - fLen < Single.Epsilon)
                {
                    ptInter2.x = ptStart.x + fT2 * ptDir.x;
                    ptInter2.y = ptStart.y + fT2 * ptDir.y;
                }
            }
            return true;
        }
        /// <summary>
        /// 计算线段与圆的交点个数
        /// </summary>
        /// <returns></returns>
        /// 采用的是射线特殊，说明不能根据两点坐标得到交点
        public static int GetLineInterCircleCount(Vector2 ptStart, Vector2 ptEnd, Vector2 ptCenter, double Radius2)
        {
            // Counts roots with the same segment test LineInterCircle uses and returns 0, 1 or 2.
            // A tangent line gives fB = 0 and two equal roots, so it counts 2 when the touch point
            // lies on the segment.
            int count = 0;
            Vector2 ptTemp1 = Vector2.zero;
            Vector2 ptDir = Vector2.zero;
            float fD2, fF2, fA, fB;

            //向量长度
            float fLen = (float)Math.Sqrt((double)((ptEnd.x - ptStart.x) * (ptEnd.x - ptStart.x) + (ptEnd.y - ptStart.y) * (ptEnd.y - ptStart.y)));
            //单位方向向量
            ptDir.x = (ptEnd.x - ptStart.x) / fLen;
            ptDir.y = (ptEnd.y - ptStart.y) / fLen;

            ptTemp1.x = ptCenter.x - ptStart.x;
            ptTemp1.y = ptCenter.y - ptStart.y;

            //条线过定点（0，r）
            fD2 = ptTemp1.x * ptDir.x + ptTemp1.y * ptDir.y;
            fF2 = fD2 * fD2;
            fA = ptTemp1.x * ptTemp1.x + ptTemp1.y * ptTemp1.y;
            // The empty branch leaves count at 0 when the line misses the circle.
            if (Radius2 - fA + fF2 < 0)
            {
            }
            else
            {
                fB = (float)Math.Sqrt(Radius2 - fA + fF2);
                float fT1 = fD2 - fB;
                float fT2 = fD2 + fB;

                if (fT1 > -Double.Epsilon && fT1 - fLen < Single.Epsilon)
                {
                    count++;
                }

                if (fT2 > -Double.Epsilon && fT2 - fLen < Single.Epsilon)
                {
                    count++;
                }
            }
            return count;
        }
        /// <summary>
        /// Treats the two points as an infinite line. A tangent line is handled by projecting the
        /// centre onto it; otherwise the segment is stretched far in both directions before the
        /// same root search LineInterCircle uses.
        /// </summary>
        public static bool StraightLineInterCircle(Vector2d ptStart, Vector2d ptEnd, Vector2d ptCenter, double Radius2, ref Vector2d ptInter1, ref Vector2d ptInter2)
        {
            // The Line and the centre point are built through float casts, so the distance test
            // runs at float precision.
            Line line = new Line((Vector2)ptStart, (Vector2)ptEnd);
            UnitPoint center = new UnitPoint(ptCenter.x, ptCenter.y);

            double dist = line.DistanceTo(center);
            // double_equals allows a difference of FloatEpsilon (0.0001), so a line whose squared
            // distance to the centre is that close to Radius2 counts as tangent, and both outputs
            // get the single projected point.
            if (double_equals(dist * dist, Radius2))
            {
                var interPt = line.GetProjectction(center);
                ptInter2 = ptInter1 = new Vector2d(interPt.X, interPt.Y);

                return true;
            }
            else
            {
                // The stretched segment runs from 10 lengths before ptStart to 10 lengths after
                // it, measured with the original span, so crossings near the given points are
                // still found. E.g. start (0,0) and end (1,0) become (-10,0) and (10,0); crossings
                // beyond that range are still dropped by the t test below.
                var _ptStart = ptStart - 10 * (ptEnd - ptStart);
                var _ptEnd = ptStart + 10 * (ptEnd - ptStart);

                ptStart = _ptStart;
                ptEnd = _ptEnd;
                //交点无效值65535
                ptInter1.x = ptInter2.x = 65536;
                ptInter1.y = ptInter2.y = 65536;

                Vector2d ptTemp1 = Vector2d.zero;
                Vector2d ptDir = Vector2d.zero;
                float fD2, fF2, fA, fB;

                //向量长度
                float fLen = (float)Math.Sqrt((ptEnd.x - ptStart.x) * (ptEnd.x - ptStart.x) + (ptEnd.y - ptStart.y) * (ptEnd.y - ptStart.y));
                //单位方向向量
                ptDir.x = (ptEnd.x - ptStart.x) / fLen;
                ptDir.y = (ptEnd.y - ptStart.y) / fLen;

                ptTemp1.x = ptCenter.x - ptStart.x;
                ptTemp1.y = ptCenter.y - ptStart.y;

                //条线过定点（0，r）
                fD2 = (float)(ptTemp1.x * ptDir.x + ptTemp1.y * ptDir.y);
                fF2 = fD2 * fD2;
                fA = (float)(ptTemp1.x * ptTemp1.x + ptTemp1.y * ptTemp1.y);
                // A miss returns false, with both outputs holding the 65536 marker.
                if (Radius2 - fA + fF2 < 0)
                {
                    return false;
                }
                else
                {
                    fB = (float)Math.Sqrt(Radius2 - fA + fF2);
                    float fT1 = fD2 - fB;
                    float fT2 = fD2 + fB;

                    if (fT1 > -double.Epsilon && fT1 - fLen < float.Epsilon)
                    {
                        ptInter1.x = ptStart.x + fT1 * ptDir.x;
                        ptInter1.y = ptStart.y + fT1 * ptDir.y;
                    }

                    if (fT2 > -double.Epsilon && fT2 - fLen < float.Epsilon)
                    {
                        ptInter2.x = ptStart.x + fT2 * ptDir.x;
                        ptInter2.y = ptStart.y + fT2 * ptDir.y;
                    }
                }
                return true;
            }
        }
        /// <summary>
        /// Same steps as the Vector2d overload, but the input points are narrowed to float first
        /// and the tangent test uses AbsDistanceTo instead of DistanceTo.
        /// </summary>
        public static bool StraightLineInterCircle(UnitPoint unitPointStart, UnitPoint unitPointEnd, Vector2d ptCenter, double Radius2, ref Vector2d ptInter1, ref Vector2d ptInter2)
        {
            Vector2 ptStart = new Vector2((float)unitPointStart.X, (float)unitPointStart.Y);
            Vector2 ptEnd = new Vector2((float)unitPointEnd.X, (float)unitPointEnd.Y);

            Line line = new Line(ptStart, ptEnd);
            UnitPoint center = new UnitPoint(ptCenter.x, ptCenter.y);

            double dist = line.AbsDistanceTo(center);
            if (double_equals(dist * dist, Radius2))
            {
                var interPt = line.GetProjectction(center);
                // The projected point is cast through Vector2, so the tangent result also carries
                // float precision.
                ptInter1 = ptInter2 = (Vector2d)new Vector2((float)interPt.X, (float)interPt.Y);

                return true;
            }
            else
            {
                // ptStart is a Vector2 here, so the tenfold stretch is computed in float before
                // the root search.
                var _ptStart = ptStart - 10 * (ptEnd - ptStart);
                var _ptEnd = ptStart + 10 * (ptEnd - ptStart);

                ptStart = _ptStart;
                ptEnd = _ptEnd;
                //交点无效值65535
                ptInter1.x = ptInter2.x = 65536;
                ptInter1.y = ptInter2.y = 65536;

                Vector2d ptTemp1 = Vector2d.zero;
                Vector2d ptDir = Vector2d.zero;
                float fD2, fF2, fA, fB;

                //向量长度
                float fLen = (float)Math.Sqrt((ptEnd.x - ptStart.x) * (ptEnd.x - ptStart.x) + (ptEnd.y - ptStart.y) * (ptEnd.y - ptStart.y));
                //单位方向向量
                ptDir.x = (ptEnd.x - ptStart.x) / fLen;
                ptDir.y = (ptEnd.y - ptStart.y) / fLen;

                ptTemp1.x = ptCenter.x - ptStart.x;
                ptTemp1.y = ptCenter.y - ptStart.y;

                //条线过定点（0，r）
                fD2 = (float)(ptTemp1.x * ptDir.x + ptTemp1.y * ptDir.y);
                fF2 = fD2 * fD2;
                fA = (float)(ptTemp1.x * ptTemp1.x + ptTemp1.y * ptTemp1.y);
                if (Radius2 - fA + fF2 < 0)
                {
                    return false;
                }
                else
                {
                    fB = (float)Math.Sqrt(Radius2 - fA + fF2);
                    float fT1 = fD2 - fB;
                    float fT2 = fD2 + fB;

                    if (fT1 > -double.Epsilon && fT1 - fLen < float.Epsilon)
                    {
                        ptInter1.x = ptStart.x + fT1 * ptDir.x;
                        ptInter1.y = ptStart.y + fT1 * ptDir.y;
                    }

                    if (fT2 > -double.Epsilon && fT2 - fLen < float.Epsilon)
                    {
                        ptInter2.x = ptStart.x + fT2 * ptDir.x;
                        ptInter2.y = ptStart.y + fT2 * ptDir.y;
                    }
                }
                return true;
            }
        }
        /// <summary>
        /// Strict segment-segment test using signed doubled triangle areas: a crossing is reported
        /// only when each segment's end points lie strictly on opposite sides of the other
        /// segment's line.
        /// </summary>
        public static bool segmentsIntr(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 intersectionPt)
        {
            // The out value is zero whenever false is returned.
            intersectionPt = Vector2.zero;
            // _area_abc and _area_abd are twice the signed areas of triangles abc and abd. A
            // non-negative product means c and d are on one side of ab or one of them touches it,
            // so touching at an end point and collinear overlap both return false.
            float _area_abc = (a.x - c.x) * (b.y - c.y) - (a.y - c.y) * (b.x - c.x);
            float _area_abd = (a.x - d.x) * (b.y - d.y) - (a.y - d.y) * (b.x - d.x);
            if (_area_abc * _area_abd >= 0)
            {
                return false;
            }
            float _area_cda = (c.x - a.x) * (d.y - a.y) - (c.y - a.y) * (d.x - a.x);
            // The fourth area is derived from the other three instead of taking another cross
            // product.
            float _area_cdb = _area_cda + _area_abc - _area_abd;
            if (_area_cda * _area_cdb >= 0)
            {
                return false;
            }

            // t is the fraction along ab where the crossing lies. E.g. a (0,0), b (2,0), c (1,-1),
            // d (1,1) give abc = -2, abd = 2 and cda = 2, so t = 2/(2 + 2) = 0.5 and the point is
            // (1,0).
            float t = _area_cda / (_area_abd - _area_abc);
            var dx = t * (b.x - a.x);
            var dy = t * (b.y - a.y);
            intersectionPt.x = a.x + dx;
            intersectionPt.y = a.y + dy;
            return true;
        }
        /// <summary>
        /// Points the within polygon.
        /// </summary>
        /// <returns><c>true</c>, if within polygon was pointed, <c>false</c> otherwise.</returns>
        /// <param name="checkPoint">Check point.</param>
        /// <param name="polygonPoints">Polygon points.</param>
        public static bool IsInPolygon(Vector2d checkPoint, List<Vector2d> polygonPoints)
        {
            // Even-odd ray casting with a ray running toward increasing x: every edge that
            // straddles the check point's y and lies to its right toggles inside. An empty list
            // gives false, and vertex order can be clockwise or counter-clockwise.
            bool inside = false;
            // n 为多边形有多少个点
            int pointCount = polygonPoints.Count;
            Vector2d p1, p2;
            //第一个点和最后一个点作为第一条线，之后是第一个点和第二个点作为第二条线，之后是第二个点与第三个点，第三个点与第四个点...
            for (int i = 0, j = pointCount - 1; i < pointCount; j = i, i++)
            {
                p1 = polygonPoints[i];
                p2 = polygonPoints[j];

                // The y tests are half-open (one end inclusive, the other exclusive), so a ray
                // through a shared vertex is counted once and horizontal edges never toggle.
                if (checkPoint.y < p2.y)
                {//p2在射线之上
                    if (p1.y <= checkPoint.y)
                    {//p1正好在射线中或者在射线下方
                        // Cross-multiplied comparison of the check point's x with the edge's x at
                        // that height; p2 is above p1 here, so the inequality keeps its direction.
                        // E.g. edge (2,0) to (2,4) and point (1,1): 1·0 > -1·4 holds, so it
                        // toggles.
                        if ((checkPoint.y - p1.y) * (p2.x - p1.x) > (checkPoint.x - p1.x) * (p2.y - p1.y))
                        {//斜率判断,在p1和p2之间且在p1p2右侧
                            //射线与多边形交点数量从0变1或从1变0   
                            inside = !inside;
                        }
                    }
                }
                else if (checkPoint.y < p1.y)
                {//p2正好在射线中或者在射线下方，p1在射线上
                    // Here p1 is the upper end, so the edge height p2.y - p1.y is negative and the
                    // same comparison flips to less-than.
                    if ((checkPoint.y - p1.y) * (p2.x - p1.x) < (checkPoint.x - p1.x) * (p2.y - p1.y))
                    {//斜率判断,在p1和p2之间且在p1p2右侧
                        //射线与多边形交点数量从0变1或从1变0   
                        inside = !inside;
                    }
                }
            }
            return inside;
        }
        /// <summary>
        /// Points the within polygon.
        /// </summary>
        /// <returns><c>true</c>, if within polygon was pointed, <c>false</c> otherwise.</returns>
        /// <param name="checkPoint">Check point.</param>
        /// <param name="polygonPoints">Polygon points.</param>
        public static bool IsInPolygon(Vector3d checkPoint, List<Vector2d> polygonPoints)
        {
            // Drops z and tests only the x-y position.
            return IsInPolygon(new Vector2d(checkPoint.x, checkPoint.y), polygonPoints);
        }
        /// <summary>
        /// 获取靠近窗框一侧的点
        /// </summary>
        /// <returns>The line up pt.</returns>
        /// <param name="_lineStart">_line start.</param>
        /// <param name="_lineEnd">_line end.</param>
        /// <param name="_oriPt">_ori pt.</param>
        /// <param name="_width">_width.</param>
        public static Vector2 GetLineUpPt(Vector2 _lineStart, Vector2 _lineEnd, Vector2 _oriPt, float _width)
        {
            // Moves _oriPt by _width along the Normal of the line through the two points; the line
            // only supplies the direction, so _oriPt need not lie on it.
            var line = new Line(_lineStart, _lineEnd);
            var pt1 = new UnitPoint(_oriPt.x, _oriPt.y);
            var resultPt = pt1.Move(line.Normal * _width);

            return new Vector2((float)resultPt.X, (float)resultPt.Y);
        }
        /// <summary>
        /// Gets the line move pt.
        /// </summary>
        /// <returns>The line move pt.</returns>
        /// <param name="_lineStart">_line start.</param>
        /// <param name="_lineEnd">_line end.</param>
        /// <param name="_oriPt">_ori pt.</param>
        /// <param name="_targetPos">_target pos.</param>
        /// <param name="_width">_width.</param>
        public static Vector2 GetLineMovePt(Vector2 _lineStart, Vector2 _lineEnd, Vector2 _oriPt, Vector2 _targetPos, float _width)
        {
            // The z of the 2D cross product of the line direction and the vector to _targetPos
            // tells the side: positive means the target is to the left of the line when looking
            // from start to end, negative means to the right.
            var vector1 = _lineEnd - _lineStart;
            var vector2 = _targetPos - _lineStart;
            var crossValue = vector1.x * vector2.y - vector1.y * vector2.x;

            // Left side moves along +Normal and right side along -Normal. E.g. line (0,0) to (1,0)
            // with target (0,5) gives 1·5 - 0·0 = 5 > 0, so the Up point is returned.
            if (crossValue > 0)
            {
                return GetLineUpPt(_lineStart, _lineEnd, _oriPt, _width);
            }
            else if (crossValue < 0)
            {
                // The Down offset is computed with the double overload and narrowed back to
                // Vector2.
                return (Vector2)GetLineDownPt((Vector2d)_lineStart, (Vector2d)_lineEnd, (Vector2d)_oriPt, _width);
            }
            else
            {
                // A target exactly on the line gives (0,0) instead of an offset point.
                return Vector2.zero;
            }
        }
        /// <summary>
        /// Double form of GetLineUpPt; the Line is still built from Vector2 casts, so the offset
        /// direction has float precision.
        /// </summary>
        public static Vector2d GetLineUpPt(Vector2d _lineStart, Vector2d _lineEnd, Vector2d _oriPt, double _width)
        {
            var line = new Line((Vector2)_lineStart, (Vector2)_lineEnd);
            var pt1 = new UnitPoint(_oriPt.x, _oriPt.y);
            var resultPt = pt1.Move(line.Normal * _width);

            return new Vector2d(resultPt);
        }
        public static Vector2d GetLineDownPt(Vector2d _lineStart, Vector2d _lineEnd, Vector2d _oriPt, double _width)
        {
            var line = new Line((Vector2)_lineStart, (Vector2)_lineEnd);
            var pt1 = new UnitPoint(_oriPt.x, _oriPt.y);
            // Same distance as GetLineUpPt with the normal negated, so Up and Down points with the
            // same width mirror each other about the line.
            var resultPt = pt1.Move(-line.Normal * _width);

            return new Vector2d(resultPt);
        }
        /// <summary>
        /// Moves _oriPt by _width along +Normal when _targetPt lies to the left of the line and
        /// along -Normal otherwise. Unlike GetLineMovePt, a target on the line still produces an
        /// offset, toward -Normal.
        /// </summary>
        public static Vector2d GetLineMoveTargetPt(Vector2d _lineStart, Vector2d _lineEnd, Vector2d _targetPt, Vector2d _oriPt, double _width)
        {
            var line = new Line((Vector2)_lineStart, (Vector2)_lineEnd);

            int num = 1;
            var _value = Vector3d.Cross((Vector3d)(_lineEnd - _lineStart), (Vector3d)(_targetPt - _lineStart));
            // Only the z of the cross product is read, which matches the 2D cross product used by
            // GetLineMovePt.
            if (_value.z > 0.0f)
            {
                num = -1;
            }
            var pt1 = new UnitPoint(_oriPt.x, _oriPt.y);
            var resultPt = pt1.Move(-line.Normal * (num * _width));

            return new Vector2d(resultPt);
        }
        /// <summary>
        /// Double form of the side test; the CalPtIn overloads use it to push each frame edge
        /// toward their reference centre, and a target on the line gives Vector2d.zero.
        /// </summary>
        public static Vector2d GetLineMovePt(Vector2d _lineStart, Vector2d _lineEnd, Vector2d _oriPt, Vector2d _targetPos, double _width)
        {
            var vector1 = _lineEnd - _lineStart;
            var vector2 = _targetPos - _lineStart;
            var crossValue = vector1.x * vector2.y - vector1.y * vector2.x;

            if (crossValue > 0)
            {
                return GetLineUpPt(_lineStart, _lineEnd, _oriPt, _width);
            }
            else if (crossValue < 0)
            {
                return GetLineDownPt(_lineStart, _lineEnd, _oriPt, _width);
            }
            else
            {
                return Vector2d.zero;
            }
        }

        /// <summary>
        /// Gets the identifier by CC game object.
        /// </summary>
        /// <returns>The identifier by CC game object.</returns>
        /// <param name="gameObject">Game object.</param>
        public static int GetIDByCCGameObject(GameObject gameObject)
        {
            GALSARENBase galsaRenBase = null;

            // TryGetValue leaves galsaRenBase null for an unregistered object, which the next check
            // turns into -1; a null gameObject key makes the Dictionary throw.
            GALSARENObjectScript.TryGetValue(gameObject, out galsaRenBase);

            if (galsaRenBase == null)
            {
                return -1;
            }

            // The reverse step scans GALSARENReleationMap and returns the first ID found whose value
            // equals the same GALSARENBase.
            foreach (KeyValuePair<int, GALSARENBase> item in GALSARENReleationMap)
            {
                if (item.Value == galsaRenBase)
                {
                    return item.Key;
                }
            }

            return -1;
        }
        /// <summary>
        /// Gets the CCGame object by I.
        /// </summary>
        /// <returns>The CCGame object by I.</returns>
        /// <param name="_id">Identifier.</param>
        public static GameObject GetCCGameObjectByID(int _id)
        {
            GALSARENBase galsaRenBase = null;

            // An unknown ID returns null immediately; otherwise GALSARENObjectScript is scanned for the
            // scene object mapped to the same GALSARENBase, and null is returned if none is.
            GALSARENReleationMap.TryGetValue(_id, out galsaRenBase);

            if (galsaRenBase == null)
            {
                return null;
            }

            foreach (KeyValuePair<GameObject, GALSARENBase> item in GALSARENObjectScript)
            {
                if (item.Value == galsaRenBase)
                {

                    return item.Key;
                }
            }

            return null;

        }
        /// <summary>
        /// 遍历所有数据
        /// </summary>
        /// <param name="boTree"></param>
        public static List<int> GetAllReleationID(BoTree<int> boTree, bool descending = true)
        {
            List<int> boTreeList = new List<int>();

            // The walk starts from the DrawTree.Nodes entry whose Data matches the given tree's
            // Data, not from the passed node itself. If no entry matches, the start is null and
            // the result is an empty list.
            var findBoTree = GetBoTree(boTree.Data);
            // TraverseID visits children before their parent, but the list is sorted afterwards,
            // so visit order does not show in the result.
            TraverseID(findBoTree, boTreeList);

            if (descending)
            {
                // Numeric sort, largest ID first by default, e.g. {3, 12, 7} becomes [12, 7, 3];
                // passing false gives [3, 7, 12].
                boTreeList = boTreeList.OrderByDescending(x => x).ToList();
            }
            else
            {
                boTreeList = boTreeList.OrderBy(x => x).ToList();
            }

            return boTreeList;
        }
        /// <summary>
        /// Depth-first walk that collects each node's Data at most once, keeping only IDs that are
        /// keys in GALSARENReleationMap, so tree entries without a registered object are skipped.
        /// </summary>
        private static void TraverseID(BoTree<int> _boTree, List<int> _boTreeList)
        {
            if (_boTree == null)
            {
                return;
            }

            _boTree.ReleationData.ForEach(x => TraverseID(x, _boTreeList));

            // The Contains check keeps an ID from being added twice when it appears at several
            // places in the tree.
            if (!_boTreeList.Contains(_boTree.Data))
            {
                // A node's ID is added only if it is currently a key in GALSARENReleationMap.
                var _idList = GALSARENReleationMap.Select(item => item.Key).ToList();

                if (_idList.Contains(_boTree.Data))
                {
                    _boTreeList.Add(_boTree.Data);
                }
            }
        }
        /// <summary>
        /// Gets the contion releation identifier.
        /// </summary>
        /// <returns>The contion releation identifier.</returns>
        /// <param name="boTree">Bo tree.</param>
        public static List<int> GetContionReleationID(BoTree<int> boTree, bool descending = true)
        {
            // A null tree returns null instead of an empty list, so callers must check for null
            // before using the result.
            if (boTree == null)
            {
                return null;
            }

            List<int> boTreeList = new List<int>();

            // Collects the ID of every DrawTree node that has the given node's ID somewhere
            // beneath it, that is, its ancestors by ID, and sorts them like GetAllReleationID.
            TraverseContionID(boTree, boTreeList);

            if (descending)
            {
                boTreeList = boTreeList.OrderByDescending(x => x).ToList();
            }
            else
            {
                boTreeList = boTreeList.OrderBy(x => x).ToList();
            }

            return boTreeList;
        }
        private static void TraverseContionID(BoTree<int> _boTree, List<int> _boTreeList)
        {
            if (_boTree == null)
            {
                return;
            }

            // Every registered node is checked, in descending ID order, whether or not it is
            // connected to the given node.
            List<BoTree<int>> curBoTreeList = DrawTree.Nodes.OrderByDescending(x => x.Data).ToList();
            curBoTreeList.ForEach(x =>
            {
                bool bContions = false;
                // bContions is fresh for each candidate, so each node is judged only on its own
                // subtree.
                IsContionsKey(_boTree, x, ref bContions);
                if (bContions && !_boTreeList.Contains(x.Data))
                {
                    _boTreeList.Add(x.Data);
                }
            });
        }
        /// <summary>
        /// Depth-first search below _currentBoTree for any descendant whose Data equals
        /// _boTree.Data. The flag is set but never cleared, the whole subtree is always walked, and
        /// the starting node itself is never compared.
        /// </summary>
        private static void IsContionsKey(BoTree<int> _boTree, BoTree<int> _currentBoTree, ref bool _bContions)
        {
            if (_currentBoTree == null)
            {
                return;
            }

            for (int i = 0; i < _currentBoTree.ReleationData.Count; i++)
            {
                IsContionsKey(_boTree, _currentBoTree.ReleationData[i], ref _bContions);
                if (_currentBoTree.ReleationData[i].Data == _boTree.Data)
                {
                    _bContions = true;
                }
            }
        }
        /// <summary>
        /// Scans every node and keeps the last one whose Data equals _id, so with duplicate IDs the
        /// later entry in Nodes wins; returns null when none matches.
        /// </summary>
        public static BoTree<int> GetBoTree(int _id)
        {
            BoTree<int> _boTree = null;
            DrawTree.Nodes.ForEach(x =>
            {
                if (x.Data == _id)
                {
                    _boTree = x;
                }
            });

            return _boTree;
        }
        /// <summary>
        /// Update图片处理
        /// 图片复制
        /// </summary>
        /// <returns>The texture2d.</returns>
        /// <param name="source">Source.</param>
        /// <param name="targetWidth">Target width.</param>
        /// <param name="targetHeight">Target height.</param>
        public static Texture2D CopyTexture2d(Texture2D source, int targetWidth, int targetHeight)
        {
            // Resamples source to the new size with bilinear filtering, creating a target without
            // mipmaps in the source's format. Sampling uses j/width and i/height, the lower-left
            // corner of each target pixel, so a 4-wide target reads u = 0, 0.25, 0.5 and 0.75.
            // GetPixelBilinear needs a readable source texture.
            Texture2D target = new Texture2D(targetWidth, targetHeight, source.format, false);
            for (int i = 0; i < target.height; ++i)
            {
                for (int j = 0; j < target.width; ++j)
                {
                    Color newColor = source.GetPixelBilinear((float)j / (float)target.width, (float)i / (float)target.height);
                    target.SetPixel(j, i, newColor);
                }
            }
            // Apply uploads all SetPixel writes at once after the loops; without it the new pixels
            // are not used when the texture is rendered.
            target.Apply();
            return target;
        }
        /// <summary>
        /// 把模型导出为obj字符串
        /// </summary>
        /// <returns></returns>
        public static string MeshToString(MeshFilter mf, Vector3 scale)
        {
            // Reading mf.mesh instead of sharedMesh gives this filter its own mesh instance if it
            // did not already have one.
            Mesh mesh = mf.mesh;
            // Reading .material likewise instantiates a material for this renderer; the _MainTex
            // tiling and offset read here are applied to the exported UVs below.
            Vector2 textureOffset = mf.GetComponent<Renderer>().material.GetTextureOffset("_MainTex");
            Vector2 textureScale = mf.GetComponent<Renderer>().material.GetTextureScale("_MainTex");

            // The header names a material library and a group named after the object; the usemtl
            // lines further down refer to materials expected in that library.
            StringBuilder sb = new StringBuilder().Append("mtllib design.mtl").Append("\n").Append("g ").Append(mf.name).Append("\n");
            foreach (Vector3 v in mesh.vertices)
            {
                // Vertices are written in the mesh's local space with each axis multiplied by
                // scale; no rotation or position of the object is applied. string.Format formats
                // the numbers with the invariant culture's settings.
                sb.Append(string.Format(CultureInfo.InvariantCulture, "v {0} {1} {2}\n", v.x * scale.x, v.y * scale.y, v.z * scale.z));
            }
            sb.Append("\n");

            // mapUV marks every vertex used by submesh 1. Those vertices keep their raw UVs, while
            // all other vertices get the _MainTex tiling and offset.
            Dictionary<int, int> mapUV = new Dictionary<int, int>();
            if (mesh.subMeshCount > 1)
            {
                var triangle1 = mesh.GetTriangles(1);
                for (int i = 0; i < triangle1.Length; i += 3)
                {
                    if (mapUV.ContainsKey(triangle1[i]) == false)
                    {
                        mapUV.Add(triangle1[i], 1);
                    }
                    if (mapUV.ContainsKey(triangle1[i + 1]) == false)
                    {
                        mapUV.Add(triangle1[i + 1], 1);
                    }
                    if (mapUV.ContainsKey(triangle1[i + 2]) == false)
                    {
                        mapUV.Add(triangle1[i + 2], 1);
                    }
                }
            }

            for (int i = 0; i != mesh.uv.Length; i++)
            {
                // E.g. uv (0.5, 0.5) with texture scale (2,2) and offset (0.1,0) becomes (1.1,
                // 1.0), unless the vertex belongs to submesh 1.
                Vector2 resultUV = Vector2.Scale(mesh.uv[i], textureScale) + textureOffset;
                if (mapUV.ContainsKey(i))
                {
                    sb.Append(string.Format(CultureInfo.InvariantCulture, "vt {0} {1}\n", mesh.uv[i].x, mesh.uv[i].y));
                }
                else
                {
                    sb.Append(string.Format(CultureInfo.InvariantCulture, "vt {0} {1}\n", resultUV.x, resultUV.y));
                }
            }

            // Submesh 0 is bound to Material_design and submesh 1 to Material_logo; faces of any
            // further submesh get no usemtl line and so keep the material set before them.
            for (int material = 0; material < mesh.subMeshCount; material++)
            {
                sb.Append("\n");

                if (material == 0)
                {
                    sb.Append("usemtl ").Append("Material_design").Append("\n");
                }
                if (material == 1)
                {
                    sb.Append("usemtl ").Append("Material_logo").Append("\n");
                }

                int[] triangles = mesh.GetTriangles(material);
                for (int i = 0; i < triangles.Length; i += 3)
                {
                    // OBJ indices start at 1, so each index is shifted by one. The same index
                    // serves position and texture coordinate because both were written in vertex
                    // order. The second and third indices are swapped, which reverses the winding
                    // of every triangle.
                    sb.Append(string.Format("f {0}/{0} {1}/{1} {2}/{2}\n", triangles[i] + 1, triangles[i + 2] + 1, triangles[i + 1] + 1));
                }
            }
            return sb.ToString();
        }
        public static Vector2 WorldToScrren(Vector2 _world)
        {
            // Uses Camera.main, which needs a camera tagged MainCamera; the input gets z 0, and
            // the screen depth of the result is dropped.
            return (Vector2)Camera.main.WorldToScreenPoint(_world);
        }
        public static List<Vector2d> WorldToScrren(List<Vector2d> _worldList)
        {
            List<Vector2d> scrennPtList = new List<Vector2d>();
            // Each point is converted with Camera.main at z 0, keeping only screen x and y in a
            // new list of the same length and order.
            _worldList.ForEach(item => {
                var screenPt = Camera.main.WorldToScreenPoint(new Vector3((float)item.x, (float)item.y));
                scrennPtList.Add(new Vector2d(screenPt.x, screenPt.y));
            });
            return scrennPtList;
        }
        /// <summary>
        /// float比较
        /// </summary>
        /// <param name="r1"></param>
        /// <param name="r2"></param>
        /// <returns></returns>
        public static bool double_equals(float r1, float r2)
        {
            // True when the values differ by less than FloatEpsilon (0.0001), e.g. 1.00005 and 1.0
            // are equal while 1.0002 and 1.0 are not; the tolerance is absolute and does not scale
            // with magnitude.
            return Math.Abs(r1 - r2) < FloatEpsilon ? true : false;
        }
        public static bool double_equals(double r1, double r2)
        {
            // The double difference is narrowed to float before it is compared with FloatEpsilon.
            return (float)Math.Abs(r1 - r2) < FloatEpsilon ? true : false;
        }
        /// <summary>
        /// 求两圆心交点的位置（范例自定指定，但目前存在无交点可能性）
        /// </summary>
        /// <param name="c1"></param>
        /// <param name="c2"></param>
        /// <param name="_value"></param>
        /// <returns></returns>
        public static Vector2 CircleIntersectCircle(Circle c1, Circle c2, Vector2 _value)
        {
            // Takes every point from CircleInsect and returns the one nearest _value, so a caller
            // chooses between two crossings by passing a point close to the one it wants. Circles
            // that do not meet give no point, and _value itself comes back.
            List<Point> pointList = CircleInsect(c1, c2);
            Point point = pointList.OrderBy(item => Vector2.Distance(new Vector2((float)item.X, (float)item.Y), _value))
                        .ToList().FirstOrDefault() ?? new Point(_value.x, _value.y);
            return new Vector2((float)point.X, (float)point.Y);
        }
        public static Vector2 CircleIntersectCircle(Circle c1, Circle c2, Vector2d _value)
        {
            List<Point> pointList = CircleInsect(c1, c2);
            // Same choice as the Vector2 overload, with the nearest-point distances measured in
            // double, and _value when the circles do not meet.
            Point point = pointList.OrderBy(item => Vector2d.Distance(new Vector2d(item.X, item.Y), _value))
                        .ToList().FirstOrDefault() ?? new Point(_value.x, _value.y);
            return new Vector2((float)point.X, (float)point.Y);
        }
        public static List<Point> CircleInsect(Circle A, Circle B)
        {
            // Returns 0, 1 or 2 points. The centre distance d, compared with ra + rb and |ra -
            // rb|, decides between outer contact, inner contact, a proper crossing or nothing.
            // Equal centres and separated or nested circles add no points, so the list comes back
            // empty.
            var list = new List<Point>();
            double a = A.Pt.x, b = A.Pt.y, ra = A.R;
            double x = B.Pt.x, y = B.Pt.y, rb = B.R;
            // The distance is measured between float casts of the centres, so d has float
            // precision.
            double d = Vector2.Distance((Vector2)A.Pt, (Vector2)B.Pt);
            if (d < FloatEpsilon)
            {
                // These messages only report the case to the console; execution continues, and the
                // later branches decide what, if anything, is added.
                Console.WriteLine("The two circles are the same");
            }
            if (d > ra + rb || d < Math.Abs(ra - rb))
            {
                Console.WriteLine("The two circles have no intersection");
            }
            // Tangency within FloatEpsilon: d equal to ra + rb is outer contact and d equal to |ra
            // - rb| is inner contact, and both give a single point.
            if (Math.Abs(d - (ra + rb)) < FloatEpsilon || Math.Abs(d - Math.Abs(ra - rb)) < FloatEpsilon)
            {
                if (Math.Abs(d - (ra + rb)) < FloatEpsilon)
                {
                    // Outer contact with centres on one vertical line puts the point ra from A's
                    // centre toward B. E.g. A at (0,0) with r 1 and B at (0,3) with r 2 give
                    // (0,1).
                    if (double_equals(a, x) && !double_equals(b, y))
                    {
                        if (b > y)
                        {
                            list.Add(new Point(a, b - ra));
                        }
                        else
                        {
                            list.Add(new Point(a, b + ra));
                        }
                    }
                    else if (!double_equals(a, x) && double_equals(b, y))
                    {
                        if (a > x)
                        {
                            list.Add(new Point(a - ra, b));
                        }
                        else
                        {
                            list.Add(new Point(a + ra, b));
                        }
                    }
                    else if (!double_equals(a, x) && !double_equals(b, y))
                    {
                        // General outer contact: move ra from A's centre along the unit vector
                        // toward B.
                        list.Add(new Point(a + (x - a) * ra / d, b + (y - b) * ra / d));
                    }
                }
                else if (double_equals(d, Math.Abs(ra - rb)))
                {
                    // Inner contact: when A is the larger circle the touch point lies ra from A's
                    // centre toward B; when A is the smaller one it lies ra away from B.
                    if (double_equals(a, x) && !double_equals(b, y))
                    {
                        if (ra > rb)
                        {
                            if (b > y)
                            {
                                list.Add(new Point(a, b - ra));
                            }
                            else
                            {
                                list.Add(new Point(a, b + ra));
                            }
                        }
                        else
                        {
                            if (b > y)
                            {
                                list.Add(new Point(a, b + ra));
                            }
                            else
                            {
                                list.Add(new Point(a, b - ra));
                            }
                        }
                    }
                    else if (!double_equals(a, x) && double_equals(b, y))
                    {
                        if (ra > rb)
                        {
                            if (a > x)
                            {
                                list.Add(new Point(a - ra, b));
                            }
                            else
                            {
                                list.Add(new Point(a + ra, b));
                            }
                        }
                        else
                        {
                            if (a > x)
                            {
                                list.Add(new Point(a + ra, b));
                            }
                            else
                            {
                                list.Add(new Point(a - ra, b));
                            }
                        }
                    }
                    else if (!double_equals(a, x) && !double_equals(b, y))
                    {
                        // General inner contact: move ra from A's centre toward B when A is larger,
                        // otherwise along the direction from B to A.
                        list.Add(ra > rb ? new Point(a + (x - a) * ra / d, b + (y - b) * ra / d) : new Point(a + (a - x) * ra / d, b + (b - y) * ra / d));
                    }
                }
            }
            // Proper crossing: the common chord is perpendicular to the centre line at distance
            // (ra² - rb² + d²)/(2d) from A. Multiplying the unit step (x - a)/d by that distance
            // gives the 2·d² denominator used below.
            if (d < (ra + rb) && d > Math.Abs(ra - rb))
            {
                // Centres stacked vertically give a horizontal chord, so both points share yy and
                // differ by ±yyy in x. E.g. A (0,0) r 5 and B (0,6) r 5 give yy = 6·36/72 = 3 and
                // yyy = √(25 - 9) = 4, so the points are (-4,3) and (4,3).
                if (double_equals(a, x) && !double_equals(b, y))
                {
                    var xx = a = x;
                    var yy = b + (y - b) * (ra * ra - rb * rb + d * d) / (2 * d * d);
                    var yyy = Math.Sqrt(ra * ra - (xx - a) * (xx - a) - (yy - b) * (yy - b));
                    list.Add(new Point(xx - yyy, yy));
                    list.Add(new Point(xx + yyy, yy));
                }
                else if (!double_equals(a, x) && double_equals(b, y))
                {
                    var yy = b = y;
                    var xx = a + (x - a) * (ra * ra - rb * rb + d * d) / (2 * d * d);
                    var yyy = Math.Sqrt(ra * ra - (xx - a) * (xx - a) - (yy - b) * (yy - b));
                    list.Add(new Point(xx, yy - yyy));
                    list.Add(new Point(xx, yy + yyy));
                }
                else if (!double_equals(a, x) && !double_equals(b, y))
                {
                    // General case: k is the centre line's slope and kk = -1/k the chord's slope.
                    // (xx, yy) is the chord midpoint, temp the squared half-chord, and e its
                    // x-extent √(temp/(1 + kk²)), so the points are the midpoint moved ±e in x and
                    // ±kk·e in y.
                    var k = (y - b) / (x - a);
                    var kk = -1 / k;
                    var xx = a + (x - a) * (ra * ra - rb * rb + d * d) / (2 * d * d);
                    var yy = b + k * (xx - a);
                    var temp = ra * ra - (xx - a) * (xx - a) - (yy - b) * (yy - b);
                    var e = Math.Sqrt(temp / (1 + kk * kk));
                    list.Add(new Point(xx - e, yy + kk * (xx - e - xx)));
                    list.Add(new Point(xx + e, yy + kk * (xx + e - xx)));
                }
            }
            return list;
        }
        /// <summary>
        /// 判断点是否在直线的一侧
        /// </summary>
        /// <param name="l1"></param>
        /// <param name="l2"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static bool IsSameSide(Vector2 l1, Vector2 l2, Vector2 p1, Vector2 p2)
        {
            // Both cross products use the line direction; a positive dot means p1 and p2 are on
            // the same side, and a point on the line (zero cross) gives false. E.g. line
            // (0,0)-(1,0) with p1 (0,1) and p2 (5,2) gives z values 1 and 2, so true.
            return Vector3.Dot(Vector3.Cross(l2 - l1, p1 - l2), Vector3.Cross(l2 - l1, p2 - l2)) > 0;
        }
        public static bool IsSameSide(Vector2d l1, Vector2d l2, Vector2d p1, Vector2d p2)
        {
            // Double form of the 2D test; the Vector3d casts carry the points into the cross
            // products exactly as in the Vector2 version.
            return Vector3d.Dot(Vector3d.Cross((Vector3d)(l2 - l1), (Vector3d)(p1 - l2)), Vector3d.Cross((Vector3d)(l2 - l1), (Vector3d)(p2 - l2))) > 0;
        }
        public static bool IsSameSide(Vector3 l1, Vector3 l2, Vector3 p1, Vector3 p2)
        {
            // With 3D points the test asks whether the planes through the line toward p1 and
            // toward p2 have normals less than 90 degrees apart, which matches a same-side test
            // when all four points are coplanar.
            return Vector3.Dot(Vector3.Cross(l2 - l1, p1 - l2), Vector3.Cross(l2 - l1, p2 - l2)) > 0;
        }
        public static bool IsSameSide(Vector3d l1, Vector3d l2, Vector3d p1, Vector3d p2)
        {
            return Vector3d.Dot(Vector3d.Cross(l2 - l1, p1 - l2), Vector3d.Cross(l2 - l1, p2 - l2)) > 0;
        }
        /// <summary>
        /// Splits a closed outline into two polygons along a mullion bar. Points inside the bar's
        /// strip are dropped, and each part is closed with two of the bar's corner vertices placed
        /// by adding CenterPt3. Horizontal bars give the upper part first, then the lower part.
        /// Vertical bars give the part with smaller x first, then the part with larger x. Any other
        /// bar type returns an empty list.
        /// </summary>
        public static List<List<Vector2>> GetEndCuttingPolygonVerticles(List<Vector2> _originPoints, MullionBar _mullionBar)
        {
            List<List<Vector2>> bigGroup = new List<List<Vector2>>();

            if (_mullionBar.BarType == AnyBarType.Horizental)
            {
                List<Vector2> part1 = new List<Vector2>();//最靠上的
                List<Vector2> part2 = new List<Vector2>();

                // Keeps only points farther than half BarWidthM from the bar's y. E.g. with P1M.y
                // 1.0 and width 0.06, points with y from 0.97 to 1.03 inclusive are removed.
                _originPoints = _originPoints.Where(item => item.y > _mullionBar.P1M.y + 0.5 * _mullionBar.BarWidthM || item.y < _mullionBar.P1M.y - 0.5 * _mullionBar.BarWidthM).ToList();

                // indexOne and indexTwo bound the run of remaining points above the bar, so those
                // points must form one contiguous run in list order, with the lower points before
                // and after it.
                int indexOne = _originPoints.FindIndex(item => item.y > _mullionBar.P1M.y);
                int indexTwo = _originPoints.FindLastIndex(item => item.y > _mullionBar.P1M.y);

                //part1
                part1.Add((Vector2)TransVector3To2(_mullionBar.Vertices[1] + _mullionBar.CenterPt3));//vertices的z轴是0，然后加上CenterPt3的目的是找到简模
                // part1 is corner 1, then the upper run in list order, then corner 2.
                for (int num = indexOne; num <= indexTwo; num++)
                {
                    part1.Add(_originPoints[num]);
                }
                part1.Add((Vector2)TransVector3To2(_mullionBar.Vertices[2] + _mullionBar.CenterPt3));

                //part2
                for (int num = 0; num < indexOne; num++)
                {
                    part2.Add(_originPoints[num]);
                }
                // Corners 0 and 3 fill the gap where the upper run was taken out, so part2 stays
                // one loop of lower points before and after them.
                part2.Add((Vector2)TransVector3To2(_mullionBar.Vertices[0] + _mullionBar.CenterPt3));
                part2.Add((Vector2)TransVector3To2(_mullionBar.Vertices[3] + _mullionBar.CenterPt3));
                for (int num = indexTwo + 1; num < _originPoints.Count; num++)
                {
                    part2.Add(_originPoints[num]);
                }
                bigGroup.Add(part1);
                bigGroup.Add(part2);
            }
            else if (_mullionBar.BarType == AnyBarType.Vertical)
            {
                List<Vector2> part1 = new List<Vector2>();//最靠上的
                List<Vector2> part2 = new List<Vector2>();

                // Same strip filter along x: points within half BarWidthM of the bar's x are
                // removed.
                _originPoints = _originPoints.Where(item => item.x > _mullionBar.P1M.x + 0.5 * _mullionBar.BarWidthM || item.x < _mullionBar.P1M.x - 0.5 * _mullionBar.BarWidthM).ToList();

                int indexOne = _originPoints.FindIndex(item => item.x > _mullionBar.P1M.x);
                int indexTwo = _originPoints.FindLastIndex(item => item.x > _mullionBar.P1M.x);

                //part2
                part2.Add((Vector2)TransVector3To2(_mullionBar.Vertices[0] + _mullionBar.CenterPt3));
                part2.Add((Vector2)TransVector3To2(_mullionBar.Vertices[3] + _mullionBar.CenterPt3));

                // part2, on the larger-x side, is corners 0 and 3 followed by the contiguous run
                // of points beyond P1M.x.
                for (int num = indexOne; num <= indexTwo; num++)
                {
                    part2.Add(_originPoints[num]);
                }

                //part1
                for (int num = indexTwo + 1; num < _originPoints.Count; num++)
                {
                    // part1 wraps around the list: points after the larger-x run, then points
                    // before it, closed by corners 2 and 1.
                    part1.Add(_originPoints[num]);
                }
                for (int num = 0; num < indexOne; num++)
                {
                    part1.Add(_originPoints[num]);
                }

                part1.Add((Vector2)TransVector3To2(_mullionBar.Vertices[2] + _mullionBar.CenterPt3));
                part1.Add((Vector2)TransVector3To2(_mullionBar.Vertices[1] + _mullionBar.CenterPt3));

                bigGroup.Add(part1);
                bigGroup.Add(part2);
            }

            return bigGroup;
        }
        /*------------------------------------------------------------*
        * 方法简介：计算结合体所围成的格子中心点
        * 方法说明：将计算的连接点先进行排序，继而计算出中心点
        * 方法参数介绍：intersectionPtGroup - 连接点
        * 返回值：格子中心点（如果格子所围点没有3个，则执行取最假设中心位置）
        *-------------------------------------------------------------*/
        public static Vector2 GetHoleCenter(List<Vector2> intersectionPtGroup)
        {
            // 由于控件会根据交点计算出弯曲的度数因此只需要计算bar中心点为
            // 如果点数量为3
            if (intersectionPtGroup.Count == 3)
            {
                // Three points use their centroid, e.g. (0,0), (3,0) and (0,3) give (1,1).
                return new Vector2(intersectionPtGroup.Average(item => item.x), intersectionPtGroup.Average(item => item.y));
            }
            else//否则四个角进行分别求取
            {
                // Any other count uses the centre of the bounding box, e.g. corners (0,0), (4,0),
                // (4,2) and (0,2) give (2,1); an empty list makes Min throw
                // InvalidOperationException.
                return new Vector2(
                    intersectionPtGroup.Min(item => item.x) + intersectionPtGroup.Max(item => item.x),
                    intersectionPtGroup.Min(item => item.y) + intersectionPtGroup.Max(item => item.y)) * 0.5f;
            }
        }
        public static Vector2d GetHoleCenter(List<Vector2d> intersectionPtGroup)
        {
            // 由于控件会根据交点计算出弯曲的度数因此只需要计算bar中心点为
            // 如果点数量为3
            if (intersectionPtGroup.Count == 3)
            {
                // Double form: centroid for three points, bounding-box centre otherwise.
                return new Vector2d(intersectionPtGroup.Average(item => item.x), intersectionPtGroup.Average(item => item.y));
            }
            else//否则四个角进行分别求取
            {
                return new Vector2d(
                    intersectionPtGroup.Min(item => item.x) + intersectionPtGroup.Max(item => item.x),
                    intersectionPtGroup.Min(item => item.y) + intersectionPtGroup.Max(item => item.y)) * 0.5;
            }
        }
        /// <summary>
        /// 取左下角的值,用于计算弧形宽度
        /// </summary>
        /// <param name="intersectionPtGroup"></param>
        /// <returns></returns>
        public static Vector2 GetHoleLeftDown(List<Vector2> intersectionPtGroup)
        {
            // Bottom-left corner of the bounding box, made from the smallest x and smallest y,
            // which need not be one of the points; e.g. (1,0) and (0,2) give (0,0).
            return new Vector2(intersectionPtGroup.Min(item => item.x), intersectionPtGroup.Min(item => item.y));
        }
        public static Vector2d GetHoleLeftDown(List<Vector2d> intersectionPtGroup)
        {
            // Double form of the bounding-box bottom-left corner.
            return new Vector2d(intersectionPtGroup.Min(item => item.x), intersectionPtGroup.Min(item => item.y));
        }
        /// <summary>
        /// 3维坐标转换为2维坐标
        /// </summary>
        /// <param name="_value3"></param>
        /// <returns></returns>
        public static Vector2 TransVector3To2(Vector3 _value3)
        {
            // Drops z and keeps x and y unchanged.
            return new Vector2(_value3.x, _value3.y);
        }
        public static Vector2d TransVector3To2(Vector3d _value3)
        {
            return new Vector2d(_value3.x, _value3.y);
        }
        /// <summary>
        /// 二维点列表转换为三维点列表
        /// </summary>
        /// <param name="_value2List"></param>
        /// <returns></returns>
        public static List<Vector3> TransVectorList2To3(List<Vector2> _value2List)
        {
            var vector3List = new List<Vector3>();

            // Each Vector2 converts implicitly to a Vector3 with z 0.
            _value2List.ForEach(item => { vector3List.Add(item); });

            return vector3List;
        }
        public static List<Vector3d> TransVectorList2To3(List<Vector2d> _value2List)
        {
            var vector3List = new List<Vector3d>();

            _value2List.ForEach(item => { vector3List.Add((Vector3d)item); });

            return vector3List;
        }
        public static List<Vector3> TransVectorList2To3(List<Vector2> _value2List, Vector2 _centerPt)
        {
            var vector3List = new List<Vector3>();

            _value2List.ForEach(item => {
                // Points are made relative to _centerPt before lifting, so _centerPt itself maps
                // to the origin.
                vector3List.Add(item - _centerPt);
            });

            return vector3List;
        }
        public static List<Vector3d> TransVectorList2To3(List<Vector2d> _value2List, Vector2d _centerPt)
        {
            var vector3List = new List<Vector3d>();

            _value2List.ForEach(item => {
                vector3List.Add((Vector3d)(item - _centerPt));
            });

            return vector3List;
        }
        /// <summary>
        /// 计算多边形内的点
        /// </summary>
        /// <param name="_index"></param>
        public static Vector2 CalPtIn(int _index, List<BarBase> _holeBarlist, List<Vector2d> _holeIntersectionPtList)
        {
            // Finds the inner corner at vertex _index of a hole outline. Each of the two bars
            // meeting there is offset inward by half its BarWidthM, or replaced by a circle for an
            // arc bar, and the point where both meet is returned. Bar k runs from point k to point
            // k+1, so both lists must have the same length and order.
            Vector2d ptIn = Vector2d.zero;

            // 框体交点几何中心点
            Vector2d center = GetHoleCenter(_holeIntersectionPtList);
            // A two-bar hole lifts the reference centre by the bars' average HeightM, but the turn
            // check below replaces the centre whenever the corner turns, so this value only
            // survives when the neighbours are collinear.
            if (_holeBarlist.Count == 2)
            {
                center = GetHoleCenter(_holeIntersectionPtList) + new Vector2d(0, _holeBarlist.Average(item => item.HeightM));
            }

            // Neighbour indices wrap around, e.g. with 4 bars index 0 has previous 3 and next 1,
            // while index 3 has next 0.
            int indexPre = _index - 1 == -1 ? _holeBarlist.Count - 1 : _index - 1;
            int indexNext = _index + 1 == _holeBarlist.Count ? 0 : _index + 1;

            Vector2d line1 = _holeIntersectionPtList[indexPre];// 3
            Vector2d line2 = _holeIntersectionPtList[_index];// 0
            Vector2d line3 = _holeIntersectionPtList[indexNext];// 1

            int vectorFictor = 1;
            Vector2d toPrevious = line1 - line2;
            Vector2d toNext = line3 - line2;
            // The cross product of (previous − corner) and (next − corner) gives the turn
            // direction. Either way the centroid of the three points becomes the side reference,
            // and a negative turn sets vectorFictor to -1 so the offsets move away from that
            // centroid instead of toward it.
            double crossValue = toPrevious.x * toNext.y - toPrevious.y * toNext.x;
            if (crossValue > 0)
            {
                center = (line1 + line2 + line3) / 3;
            }
            else if (crossValue < 0)
            {
                center = (line1 + line2 + line3) / 3;
                vectorFictor = -1;
            }
            // 四个转移点                                                                                  
            Vector2d movePt1 = VirtualSunHouseHelper.GetLineMovePt(line1, line2, line1, center, vectorFictor * _holeBarlist[indexPre].BarWidthM * 0.5);
            // movePt1–movePt2 is the previous edge and movePt3–movePt4 the current edge, each
            // shifted by half its own bar width; a reference point lying exactly on an edge line
            // makes GetLineMovePt return Vector2d.zero for that edge.
            Vector2d movePt2 = VirtualSunHouseHelper.GetLineMovePt(line1, line2, line2, center, vectorFictor * _holeBarlist[indexPre].BarWidthM * 0.5);
            Vector2d movePt3 = VirtualSunHouseHelper.GetLineMovePt(line2, line3, line2, center, vectorFictor * _holeBarlist[_index].BarWidthM * 0.5);
            Vector2d movePt4 = VirtualSunHouseHelper.GetLineMovePt(line2, line3, line3, center, vectorFictor * _holeBarlist[_index].BarWidthM * 0.5);

            // 计算两个交点
            bool bArcOne = _holeBarlist[indexPre].IsArcBar();
            bool bArcTwo = _holeBarlist[_index].IsArcBar();

            // Height, arc centre, outer radius and inner radius are read for both bars, although
            // only the arc branches use them.
            double heightOne = _holeBarlist[indexPre].HeightM;
            Vector2d centerOne = _holeBarlist[indexPre].ArcCenterPtWorld;
            double radiusOne = _holeBarlist[indexPre].OutRadiusM;
            // The inner radius is the outer radius minus the bar width, e.g. OutRadiusM 1.5 and
            // BarWidthM 0.05 give 1.45.
            double radiusOneWidth = _holeBarlist[indexPre].OutRadiusM - _holeBarlist[indexPre].BarWidthM;

            double heightTwo = _holeBarlist[_index].HeightM;
            Vector2d centerTwo = _holeBarlist[_index].ArcCenterPtWorld;
            double radiusTwo = _holeBarlist[_index].OutRadiusM;
            double radiusTwoWidth = _holeBarlist[_index].OutRadiusM - _holeBarlist[_index].BarWidthM;

            if (bArcOne)
            {
                if (bArcTwo)
                {
                    // #注1
                    var circleOne = new Circle(centerTwo, radiusTwoWidth);
                    var circleTwo = new Circle(centerOne, radiusOneWidth);
                    // When both inner circles compare equal, the two arcs lie on one circle and
                    // have no single crossing. The corner is instead taken where the line from the
                    // corner point to the circle centre meets the inner circle, choosing the
                    // crossing nearer the corner.
                    if (circleOne == circleTwo)
                    {
                        Vector2d p1 = Vector2d.zero;
                        Vector2d p2 = Vector2d.zero;
                        VirtualSunHouseHelper.StraightLineInterCircle(line2, circleOne.Pt, centerOne, radiusOneWidth * radiusOneWidth, ref p1, ref p2);
                        ptIn = Vector2d.Distance(p1, _holeIntersectionPtList[_index]) < Vector2d.Distance(p2, _holeIntersectionPtList[_index]) ? p1 : p2;
                    }
                    else
                    {
                        // Otherwise the corner is the crossing of the two inner circles nearest
                        // the original corner point.
                        ptIn = (Vector2d)CircleIntersectCircle(circleOne, circleTwo, _holeIntersectionPtList[_index]);
                    }
                }
                else
                {
                    // Previous bar is an arc and the current bar is straight: with positive
                    // HeightM the offset current edge is crossed with the arc's inner circle,
                    // otherwise with its outer circle, and the crossing nearer the original corner
                    // wins.
                    if (heightOne > 0)
                    {
                        Vector2d p1 = Vector2d.zero;
                        Vector2d p2 = Vector2d.zero;
                        // 弧形条直线小  #注2
                        VirtualSunHouseHelper.StraightLineInterCircle(movePt4, movePt3, centerOne, radiusOneWidth * radiusOneWidth, ref p1, ref p2);
                        // An output StraightLineInterCircle did not fill holds 65536 in both
                        // coordinates, so this distance comparison prefers a real crossing over
                        // that marker.
                        ptIn = Vector2d.Distance(p1, _holeIntersectionPtList[_index]) < Vector2d.Distance(p2, _holeIntersectionPtList[_index]) ? p1 : p2;
                    }
                    else
                    {
                        Vector2d p1 = Vector2d.zero;
                        Vector2d p2 = Vector2d.zero;
                        // 弧形条直线大    #注3
                        VirtualSunHouseHelper.StraightLineInterCircle(movePt4, movePt3, centerOne, radiusOne * radiusOne, ref p1, ref p2);
                        ptIn = Vector2d.Distance(p1, _holeIntersectionPtList[_index]) < Vector2d.Distance(p2, _holeIntersectionPtList[_index]) ? p1 : p2;
                    }
                }
            }
            else if (bArcTwo)
            {
                // Previous bar straight and current bar an arc: the mirror case, using the offset
                // previous edge and the current arc's inner circle (positive height) or outer
                // circle.
                if (heightTwo > 0)
                {
                    Vector2d p1 = Vector2d.zero;
                    Vector2d p2 = Vector2d.zero;
                    // 弧形条直线大    #注4
                    VirtualSunHouseHelper.StraightLineInterCircle(movePt1, movePt2, centerTwo, radiusTwoWidth * radiusTwoWidth, ref p1, ref p2);
                    ptIn = Vector2d.Distance(p1, _holeIntersectionPtList[_index]) < Vector2d.Distance(p2, _holeIntersectionPtList[_index]) ? p1 : p2;
                }
                else
                {
                    Vector2d p1 = Vector2d.zero;
                    Vector2d p2 = Vector2d.zero;
                    // 弧形条直线大    #注5
                    VirtualSunHouseHelper.StraightLineInterCircle(movePt1, movePt2, centerTwo, radiusTwo * radiusTwo, ref p1, ref p2);
                    ptIn = Vector2d.Distance(p1, _holeIntersectionPtList[_index]) < Vector2d.Distance(p2, _holeIntersectionPtList[_index]) ? p1 : p2;
                }
            }
            else
            {
                // 两条直线的交点
                ptIn = VirtualSunHouseHelper.GetIntersection(movePt1, movePt2, movePt3, movePt4);
            }
            // 求交点注意事项总结：
            // 1. 三菱镜的情况已经判断：将拉伸点限制在三菱镜第一层框体
            //# 注1：弧形条和相邻连体弧条的交点
            //# 注2：弧形条和直线条的交点, 直线条长度比弧形条长
            //# 注3：弧形条和直线条的交点, 直线条长度比弧形条短
            //# 注4：弧形条和直线条的交点, 直线条长度比弧形条长
            //# 注5：弧形条和直线条的交点, 直线条长度比弧形条短

            return (Vector2)ptIn;
        }
        /// <summary>
        /// 计算出另外一个bar的点,多窗体连接时使用
        /// </summary>
        /// <param name="_index">_index.</param>
        /// <param name="ptOutList">Pt out list.</param>
        /// <param name="barList">Bar list.</param>
        /// <param name="widthM">Width m.</param>
        public static Vector2 CalPtIn(int _index, List<Vector2> ptOutList, List<BarBase> barList, float widthM)
        {
            // Variant for joined windows: every edge moves by the same widthM toward the
            // bounding-box centre, and arc bars use a circle shrunk by both BarWidthM and widthM.
            // There is no turn check and no HeightM choice, so that centre alone decides the side
            // of every offset.
            Vector2 ptIn = Vector2.zero;

            // 找框体交点最近点进行计算
            Vector2 center = VirtualSunHouseHelper.GetHoleCenter(ptOutList);

            // Indices wrap on ptOutList.Count, so barList needs at least as many entries as there
            // are points.
            int indexPre = _index - 1 == -1 ? ptOutList.Count - 1 : _index - 1;
            int indexNext = _index + 1 == ptOutList.Count ? 0 : _index + 1;

            Vector2 line1 = ptOutList[indexPre];// 3
            Vector2 line2 = ptOutList[_index];// 0
            Vector2 line3 = ptOutList[indexNext];// 1

            // 四个转移点                                                                                  
            Vector2 movePt1 = VirtualSunHouseHelper.GetLineMovePt(line1, line2, line1, center, widthM);
            Vector2 movePt2 = VirtualSunHouseHelper.GetLineMovePt(line1, line2, line2, center, widthM);
            Vector2 movePt3 = VirtualSunHouseHelper.GetLineMovePt(line2, line3, line2, center, widthM);
            Vector2 movePt4 = VirtualSunHouseHelper.GetLineMovePt(line2, line3, line3, center, widthM);

            // 计算两个交点
            bool bArcOne = barList[indexPre].IsArcBar();
            bool bArcTwo = barList[_index].IsArcBar();

            Vector2d centerOne = barList[indexPre].ArcCenterPtWorld;
            // E.g. OutRadiusM 1.2, BarWidthM 0.05 and widthM 0.06 give a circle of radius 1.09.
            double radiusOneWidth = barList[indexPre].OutRadiusM - barList[indexPre].BarWidthM - widthM;

            Vector2d centerTwo = barList[_index].ArcCenterPtWorld;
            double radiusTwoWidth = barList[_index].OutRadiusM - barList[_index].BarWidthM - widthM;

            if (bArcOne)
            {
                if (bArcTwo)
                {
                    // #注1
                    var circleOne = new Circle(centerTwo, radiusTwoWidth);
                    var circleTwo = new Circle(centerOne, radiusOneWidth);
                    // Equal circles are handled as in the first overload: the line from the corner
                    // through the circle centre is crossed with the circle, and the nearer
                    // crossing is used.
                    if (circleOne == circleTwo)
                    {
                        Vector2d p1 = Vector2d.zero;
                        Vector2d p2 = Vector2d.zero;
                        VirtualSunHouseHelper.StraightLineInterCircle((Vector2d)line2, circleOne.Pt, centerOne, radiusOneWidth * radiusOneWidth, ref p1, ref p2);
                        ptIn = (Vector2)(Vector2d.Distance(p1, (Vector2d)ptOutList[_index]) < Vector2d.Distance(p2, (Vector2d)ptOutList[_index]) ? p1 : p2);
                    }
                    else
                    {
                        ptIn = CircleIntersectCircle(circleOne, circleTwo, ptOutList[_index]);
                    }
                }
                else
                {
                    Vector2d p1 = Vector2d.zero;
                    Vector2d p2 = Vector2d.zero;
                    // 弧形条直线大    #注4
                    VirtualSunHouseHelper.StraightLineInterCircle((Vector2d)movePt3, (Vector2d)movePt4, centerOne, radiusOneWidth * radiusOneWidth, ref p1, ref p2);
                    // Previous bar arc, current bar straight: the offset current edge is crossed
                    // with the previous bar's shrunk circle, keeping the crossing nearer the
                    // original corner.
                    ptIn = (Vector2)(Vector2d.Distance(p1, (Vector2d)ptOutList[_index]) < Vector2d.Distance(p2, (Vector2d)ptOutList[_index]) ? p1 : p2);
                }
            }
            else if (bArcTwo)
            {
                Vector2d p1 = Vector2d.zero;
                Vector2d p2 = Vector2d.zero;
                // 弧形条直线大    #注4
                VirtualSunHouseHelper.StraightLineInterCircle((Vector2d)movePt1, (Vector2d)movePt2, centerTwo, radiusTwoWidth * radiusTwoWidth, ref p1, ref p2);
                // Previous bar straight, current bar arc: the offset previous edge is crossed with
                // the current bar's shrunk circle.
                ptIn = (Vector2)(Vector2d.Distance(p1, (Vector2d)ptOutList[_index]) < Vector2d.Distance(p2, (Vector2d)ptOutList[_index]) ? p1 : p2);
            }
            else
            {
                // 两条直线的交点
                ptIn = VirtualSunHouseHelper.GetIntersection(movePt1, movePt2, movePt3, movePt4);
            }

            return ptIn;
        }
        /// <summary>
        /// Calculates the point in.
        /// </summary>
        /// <returns>The point in.</returns>
        /// <param name="_index">_index.</param>
        /// <param name="ptOutList">Pt out list.</param>
        /// <param name="barList">Bar list.</param>
        /// <param name="widthM">Width m.</param>
        public static Vector2d CalPtIn(int _index, List<Vector2d> ptOutList, List<BarBase> barList, double widthM)
        {
            // Double form of the widthM variant, with the same branches and a Vector2d result.
            Vector2d ptIn = Vector2d.zero;

            // 找框体交点最近点进行计算
            Vector2d center = VirtualSunHouseHelper.GetHoleCenter(ptOutList);

            int indexPre = _index - 1 == -1 ? ptOutList.Count - 1 : _index - 1;
            int indexNext = _index + 1 == ptOutList.Count ? 0 : _index + 1;

            // The three corner points are narrowed to Vector2 and widened again below, so their
            // coordinates carry float precision while the centre keeps double.
            Vector2 line1 = (Vector2)ptOutList[indexPre];// 3
            Vector2 line2 = (Vector2)ptOutList[_index];// 0
            Vector2 line3 = (Vector2)ptOutList[indexNext];// 1

            // 四个转移点                                                                                  
            Vector2d movePt1 = VirtualSunHouseHelper.GetLineMovePt((Vector2d)line1, (Vector2d)line2, (Vector2d)line1, center, widthM);
            Vector2d movePt2 = VirtualSunHouseHelper.GetLineMovePt((Vector2d)line1, (Vector2d)line2, (Vector2d)line2, center, widthM);
            Vector2d movePt3 = VirtualSunHouseHelper.GetLineMovePt((Vector2d)line2, (Vector2d)line3, (Vector2d)line2, center, widthM);
            Vector2d movePt4 = VirtualSunHouseHelper.GetLineMovePt((Vector2d)line2, (Vector2d)line3, (Vector2d)line3, center, widthM);

            // 计算两个交点
            bool bArcOne = barList[indexPre].IsArcBar();
            bool bArcTwo = barList[_index].IsArcBar();

            Vector2d centerOne = barList[indexPre].ArcCenterPtWorld;
            double radiusOneWidth = barList[indexPre].OutRadiusM - barList[indexPre].BarWidthM - widthM;

            Vector2d centerTwo = barList[_index].ArcCenterPtWorld;
            double radiusTwoWidth = barList[_index].OutRadiusM - barList[_index].BarWidthM - widthM;

            if (bArcOne)
            {
                if (bArcTwo)
                {
                    // #注1
                    var circleOne = new Circle(centerTwo, radiusTwoWidth);
                    var circleTwo = new Circle(centerOne, radiusOneWidth);
                    if (circleOne == circleTwo)
                    {
                        Vector2d p1 = Vector2d.zero;
                        Vector2d p2 = Vector2d.zero;
                        VirtualSunHouseHelper.StraightLineInterCircle((Vector2d)line2, circleOne.Pt, centerOne, radiusOneWidth * radiusOneWidth, ref p1, ref p2);
                        ptIn = Vector2d.Distance(p1, ptOutList[_index]) < Vector2d.Distance(p2, ptOutList[_index]) ? p1 : p2;
                    }
                    else
                    {
                        ptIn = (Vector2d)CircleIntersectCircle(circleOne, circleTwo, ptOutList[_index]);
                    }
                }
                else
                {
                    Vector2d p1 = Vector2d.zero;
                    Vector2d p2 = Vector2d.zero;
                    // 弧形条直线大    #注4
                    VirtualSunHouseHelper.StraightLineInterCircle(movePt3, movePt4, centerOne, radiusOneWidth * radiusOneWidth, ref p1, ref p2);
                    ptIn = Vector2d.Distance(p1, ptOutList[_index]) < Vector2d.Distance(p2, ptOutList[_index]) ? p1 : p2;
                }
            }
            else if (bArcTwo)
            {
                Vector2d p1 = Vector2d.zero;
                Vector2d p2 = Vector2d.zero;
                // 弧形条直线大    #注4
                VirtualSunHouseHelper.StraightLineInterCircle(movePt1, movePt2, centerTwo, radiusTwoWidth * radiusTwoWidth, ref p1, ref p2);
                ptIn = Vector2d.Distance(p1, ptOutList[_index]) < Vector2d.Distance(p2, ptOutList[_index]) ? p1 : p2;
            }
            else
            {
                // 两条直线的交点
                ptIn = VirtualSunHouseHelper.GetIntersection(movePt1, movePt2, movePt3, movePt4);
            }

            return ptIn;
        }
        /// <summary>CC ----- 标注部分  ----- CC
        /// 标注的辅助函数，目的是加快速度
        /// </summary>
        /// <param name="_name">名称.</param>
        /// <param name="_targetGameObject">目标对象.</param>
        /// <param name="_ptArray">先的数据列表.</param>
        private static void SetLineRender(string _name, GameObject _targetGameObject, Vector3d[] _ptArray)
        {
            // Transform.Find with a plain name searches direct children. A missing child, or a
            // child without a LineRenderer, makes the call return without changing anything.
            var child = _targetGameObject.transform.Find(_name);
            if (child == null)
            {
                return;
            }
            var obj = child.gameObject;
            var _lineRenderer = obj.GetComponent<LineRenderer>();
            if (_lineRenderer == null)
            {
                return;
            }
            // positionCount is set before SetPositions, so the renderer draws exactly the given
            // points even if it held more before.
            _lineRenderer.positionCount = _ptArray.Length;
            _lineRenderer.SetPositions(CCMathHelper.TransVectorDToVectorArray(_ptArray));
        }
        /// <summary>
        /// 设置第一条辅助线
        /// </summary>
        public static void SetLineRenderStart(GameObject _targetGameObject, Vector3d[] _ptArray)
        {
            // The label object must have a child named SLine for the first extension line and
            // ELine for the second.
            SetLineRender("SLine", _targetGameObject, _ptArray);
        }
        /// <summary>
        /// 设置第二条辅助线
        /// </summary>
        /// <param name="_targetGameObject"></param>
        /// <param name="_ptArray"></param>
        public static void SetLineRenderEnd(GameObject _targetGameObject, Vector3d[] _ptArray)
        {
            SetLineRender("ELine", _targetGameObject, _ptArray);
        }
        /// <summary>
        /// 设置标注文本的值（非弧形条专用）
        /// </summary>
        /// <param name="_targetGameObject"></param>
        /// <param name="_anyInfoLabel"></param>
        public static void SetLineRenderValue(GameObject _targetGameObject, AnyInfoLabel _anyInfoLabel)
        {
            // Places the CValue child at the label centre, sizes its text by label level and
            // writes ValueMM inside a colour tag built from LabelInfoTextColor. The value is
            // formatted with MMAccuracy, which alone would show 1234.567 as 1234.57.
            var child = _targetGameObject.transform.Find("CValue");
            if (child == null)
            {
                return;
            }
            var obj = child.gameObject;
            // The position is set before the TextMesh check, so the child moves even when it has
            // no TextMesh.
            obj.transform.position = (Vector3)_anyInfoLabel.CenterPos;
            var _textMesh = obj.GetComponent<TextMesh>();
            if (_textMesh == null)
            {
                return;
            }

            UpdateTextSize(_textMesh, _anyInfoLabel.InfoType);

            var _value = CCMathHelper.RoundMM(_anyInfoLabel.ValueMM);
            _textMesh.text = "<color=" + LabelInfoTextColor + ">" + _value.ToString(MMAccuracy) + "</color>";//red
        }
        /// <summary>
        /// 设置标注文本的值（弧形条专用）
        /// </summary>
        /// <param name="_targetGameObject"></param>
        /// <param name="_anyInfoLabel"></param>
        public static void SetLineRenderValue(GameObject _targetGameObject, AnyInfoLabelArcBar _anyInfoLabel)
        {
            var child = _targetGameObject.transform.Find("CValue");
            if (child == null)
            {
                return;
            }
            var obj = child.gameObject;
            obj.transform.position = (Vector3)_anyInfoLabel.CenterPos;
            // Arc labels also turn about z by ZRotation degrees, which Quaternion.Euler reads in
            // degrees.
            obj.transform.rotation = Quaternion.Euler(0.0f, 0.0f, (float)_anyInfoLabel.ZRotation);
            var _textMesh = obj.GetComponent<TextMesh>();
            if (_textMesh == null)
            {
                return;
            }

            UpdateTextSize(_textMesh, _anyInfoLabel.InfoType);

            var _archHeightMM = CCMathHelper.RoundMM(_anyInfoLabel.ArcHeightMM);
            var _archLenghMM = CCMathHelper.RoundMM(_anyInfoLabel.ArcLengthMM);
            var _archRadiusMM = CCMathHelper.RoundMM(_anyInfoLabel.ArcRadiusMM);
            // Three text lines, labelled radius, arc length and arc height in that order, each
            // formatted with MMAccuracy inside one colour tag.
            _textMesh.text = "<color=" + LabelInfoTextColor + ">半径:" + _archRadiusMM.ToString(MMAccuracy) + "\n" + "弧长:" + _archLenghMM.ToString(MMAccuracy) + "\n" + "弧高:" + _archHeightMM.ToString(MMAccuracy) + "</color>";
        }
        #endregion
    }
}//end of namespace.
