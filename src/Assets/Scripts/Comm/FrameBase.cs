/*
 * Base for a window frame: it stores the frame's centre-line, outer, inner and lap point lists,
 * the holes (HoleInfo) that bars divide it into, its bars, the parts drawn inside it and their
 * dimension labels. InitList creates every list in the constructor, so they start empty rather
 * than null. Mouse input is resolved to a hole through a screen-space point-in-polygon test.
 * CheckIn then decides whether a new part may go there, DelGALSARENDrawBase frees a hole, and
 * DelBar merges the two holes on either side of a removed mullion. The Add*, coordinate-transform
 * and point-calculation methods are empty or return null here, for derived frames to override.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DestMath;
using DG.Tweening;
using zxing.common.detector;

namespace Assets.Scripts.Comm
{
    public class FrameBase : GALSARENDrawBase
    {
        #region 变量
        /// <summary>
        /// Parameter object of the frame, exposed through the virtual AnyFrameParameter property so
        /// derived frames can override how it is read or set.
        /// </summary>
        protected AnyFrameParameter anyFrameParameter;
        /// <summary>
        /// 框中心线顶点坐标集合
        /// </summary>
        protected List<Vector3d> ptVectorGroup;
        /// <summary>
        /// 框外侧顶点集合
        /// </summary>
        protected List<Vector3d> ptOutGroup;
        /// <summary>
        /// 框内侧顶点集合
        /// </summary>
        protected List<Vector3d> ptInGroup;
        /// <summary>
        /// 外侧搭接起点集合
        /// </summary>
        protected List<Vector3d> ptOutLapStartGroup;
        /// <summary>
        /// 外侧搭接终点集合
        /// </summary>
        protected List<Vector3d> ptOutLapEndGroup;
        /// <summary>
        /// 内侧搭接起点集合
        /// </summary>
        protected List<Vector3d> ptInLapStartGroup;
        /// <summary>
        /// 内侧搭接终点集合
        /// </summary>
        protected List<Vector3d> ptInLapEndGroup;
        /// <summary>
        /// 位置点集合
        /// </summary>
        protected List<PosPointItem> posPointList;
        /// <summary>
        /// 位置点显示标志
        /// </summary>
        protected bool posPointShowFlag;
        /// <summary>
        /// 空洞集合
        /// </summary>
        protected List<HoleInfo> holeInfoGroup;
        /// <summary>
        /// 被分割的框集合
        /// </summary>
        protected List<FrameBar> frameBarGroup;
        /// <summary>
        /// 横梃集合
        /// </summary>
        protected List<MullionBar> hBarList;
        /// <summary>
        /// 竖梃集合
        /// </summary>
        protected List<MullionBar> vBarList;
        /// <summary>
        /// 横竖梃集合
        /// </summary>
        protected List<MullionBar> hvBarList;
        /// <summary>
        /// 要素集合
        /// </summary>
        protected List<GALSARENDrawBase> galsarenDrawList;
        /// <summary>
        /// 梃尺寸标注集合
        /// </summary>
        protected List<AnyInfoLabel> hBarInfoLabelList;
        /// <summary>
        /// Vertical-bar dimension labels, kept apart from the horizontal ones above.
        /// </summary>
        protected List<AnyInfoLabel> vBarInfoLabelList;
        /// <summary>
        /// 铝材框投影尺寸标注集合
        /// </summary>
        protected List<AnyInfoLabel> frameHProjectionInfoLabelList;
        /// <summary>
        /// Vertical projection labels, kept apart from the horizontal ones above.
        /// </summary>
        protected List<AnyInfoLabel> frameVProjectionInfoLabelList;
        /// <summary>
        /// 弧瓦框信息标注集合
        /// </summary>
        protected List<AnyInfoLabelArcBar> arcBarInfoLabelList;
        #endregion

        #region 构造函数
        public FrameBase()
        {
            InitList();
        }
        #endregion

        #region 属性
        /// <summary>
        /// The widths are read from VirtualSunHouseHelper on every access, so every frame sees the
        /// same current values; AnyMullionBar takes its width from MullionWidthM.
        /// </summary>
        public double FrameWidthM { get { return VirtualSunHouseHelper.FrameWidthM; } }
        public double MullionWidthM { get { return VirtualSunHouseHelper.MullionWidthM; } }
        public double LeafWidthM { get { return VirtualSunHouseHelper.LeafWidthM; } }
        /// <summary>
        /// These getters hand out the live lists, so a caller adding to or removing from them
        /// changes this frame's state directly.
        /// </summary>
        public List<Vector3d> PtVectorGroup { get { return ptVectorGroup; } }
        public List<Vector3d> PtOutGroup { get { return ptOutGroup; } }
        public List<Vector3d> PtInGroup { get { return ptInGroup; } }
        public List<Vector3d> PtOutLapStartGroup { get { return ptOutLapStartGroup; } }
        public List<Vector3d> PtInLapStartGroup { get { return ptInLapStartGroup; } }
        public List<Vector3d> PtOutLapEndGroup { get { return ptOutLapEndGroup; } }
        public List<Vector3d> PtInLapEndGroup { get { return ptInLapEndGroup; } }
        public List<PosPointItem> PosPointList { get { return posPointList; } }
        public List<FrameBar> FrameBarGroup { get { return frameBarGroup; } }
        public List<MullionBar> HBarList { get { return hBarList; } }
        public List<MullionBar> VBarList { get { return vBarList; } }
        public List<MullionBar> HVBarList { get { return hvBarList; } }
        public List<GALSARENDrawBase> GALSARENDrawList { get { return galsarenDrawList; } }
        /// <summary>
        /// The number of centre-line points; InitPosPoint creates one position item per point.
        /// </summary>
        public int PointCount { get { return ptVectorGroup.Count; } }
        /// <summary>
        /// 空洞集合属性
        /// </summary>
        public List<HoleInfo> HoleInfoGroup
        {
            // The setter replaces the whole list. A null value would make CheckIn, DelBar and the
            // hole lookups throw when they next run.
            get { return holeInfoGroup; }
            set { holeInfoGroup = value; }
        }
        public bool PosPointShowFlag
        {
            get { return posPointShowFlag; }
            set { posPointShowFlag = value; }
        }
        /// <summary>
        /// 铝材框投影尺寸标注列表
        /// </summary>
        public List<AnyInfoLabel> FrameHProjectionInfoLabelList
        {
            get { return frameHProjectionInfoLabelList; }
            set { frameHProjectionInfoLabelList = value; }
        }
        public List<AnyInfoLabel> FrameVProjectionInfoLabelList
        {
            get { return frameVProjectionInfoLabelList; }
            set { frameVProjectionInfoLabelList = value; }
        }
        /// <summary>
        /// 弧瓦框信息标注列表
        /// </summary>
        public List<AnyInfoLabelArcBar> ArcBarInfoLabelList
        {
            get { return arcBarInfoLabelList; }
            set { arcBarInfoLabelList = value; }
        }
        /// <summary>
        /// 横竖梃尺寸标注集合属性
        /// </summary>
        public List<AnyInfoLabel> HBarInfoLabelList
        {
            get { return hBarInfoLabelList; }
            set { hBarInfoLabelList = value; }
        }
        public List<AnyInfoLabel> VBarInfoLabelList
        {
            get { return vBarInfoLabelList; }
            set { vBarInfoLabelList = value; }
        }

        public virtual AnyFrameParameter AnyFrameParameter
        {
            get
            {
                return anyFrameParameter;
            }

            set
            {
                anyFrameParameter = value;
            }
        }

        #endregion
        #region 私有方法
        /// <summary>
        /// 初始化列表
        /// </summary>
        private void InitList()
        {
            // This runs only from the constructor. Every list starts empty, so the methods below
            // can use them without null checks.
            ptVectorGroup = new List<Vector3d>();
            ptOutGroup = new List<Vector3d>();
            ptInGroup = new List<Vector3d>();
            posPointList = new List<PosPointItem>();
            ptOutLapStartGroup = new List<Vector3d>();
            ptInLapStartGroup = new List<Vector3d>();
            ptOutLapEndGroup = new List<Vector3d>();
            ptInLapEndGroup = new List<Vector3d>();
            holeInfoGroup = new List<HoleInfo>();
            frameBarGroup = new List<FrameBar>();
            hBarList = new List<MullionBar>();
            vBarList = new List<MullionBar>();
            hvBarList = new List<MullionBar>();
            galsarenDrawList = new List<GALSARENDrawBase>();
            hBarInfoLabelList = new List<AnyInfoLabel>();
            vBarInfoLabelList = new List<AnyInfoLabel>();
            frameHProjectionInfoLabelList = new List<AnyInfoLabel>();
            frameVProjectionInfoLabelList = new List<AnyInfoLabel>();
            arcBarInfoLabelList = new List<AnyInfoLabelArcBar>();
        }
        #endregion
        #region 公共方法
        /// <summary>
        /// 计算外侧框顶点集合
        /// </summary>
        public virtual void CalPtGroupOut() { }
        /// <summary>
        /// 计算内侧框顶点集合
        /// </summary>
        public virtual void CalPtGroupIn() { }
        /// <summary>
        /// 获取与当前Bar同为一个洞口中的横竖梃信息集合
        /// </summary>
        /// <param name="_targetMullionBar"></param>
        /// <returns></returns>
        public virtual List<MullionBar> GetMullionBarList(MullionBar _targetMullionBar) { return null; }
        /// <summary>
        /// 检测鼠标位置在框中是否已被使用
        /// </summary>
        /// <param name="_mousePt"></param>
        /// <returns></returns>
        public override bool CheckIn(Vector3d _mousePt)
        {
            // Returns true only when the point falls inside a hole and that hole's IsUse is false.
            // A point outside every hole returns false. When holes overlap, the first matching
            // index wins.
            int index = GetHoleIndexByMousePos((Vector2d)_mousePt);
            if (index < 0)
            {
                Debug.Log("CheckIn is  false");
                return false;
            }
            else
            {
                bool isUsed = holeInfoGroup[index].IsUse;
                if (isUsed == true)
                {
                    Debug.Log("holeInfoGroup[index].isUse true");
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        /// <summary>
        /// 检测鼠标位置在框中是否已被使用
        /// </summary>
        /// <param name="_mousePt"></param>
        /// <returns></returns>
        public override bool CheckIn(Vector3d _mousePt, SHCommandType commandType)
        {
            // Works like CheckIn above, but an occupied hole is still accepted when the command
            // swaps glass for screen in the same kind of leaf.
            int index = GetHoleIndexByMousePos((Vector2d)_mousePt);
            if (index < 0)
            {
                Debug.Log("CheckIn is  false");
                return false;
            }
            else
            {
                bool isUsed = holeInfoGroup[index].IsUse;
                if (isUsed == true)
                {
                    string typeName = string.Empty;
                    // This is reached only when IsUse is true. DelGALSARENDrawBase clears IsUse and
                    // GalsarenDrawBase together, so an occupied hole is expected to hold a part.
                    if (holeInfoGroup[index].GalsarenDrawBase.TypeName == "AnyGlassLeaf")
                    {
                        typeName = "AnyGlassLeaf";
                    }
                    else if (holeInfoGroup[index].GalsarenDrawBase.TypeName == "AnyScreenLeaf")
                    {
                        typeName = "AnyScreenLeaf";
                    }
                    else if (holeInfoGroup[index].GalsarenDrawBase.TypeName == "AnyDoubleGlassLeaf")
                    {
                        typeName = "AnyDoubleGlassLeaf";
                    }
                    else if (holeInfoGroup[index].GalsarenDrawBase.TypeName == "AnyDoubleScreenLeaf")
                    {
                        typeName = "AnyDoubleScreenLeaf";
                    }
                    // The swap rule: Create_AnyScreenLeaf over AnyGlassLeaf, Create_AnyGlassLeaf
                    // over AnyScreenLeaf, and the same pairs for the double leaves. For example, a
                    // hole holding AnyScreenLeaf accepts Create_AnyGlassLeaf but rejects
                    // Create_AnyScreenLeaf. Any other part type leaves typeName empty, so the
                    // method returns false.
                    if (commandType == SHCommandType.Create_AnyScreenLeaf)
                    {
                        if (typeName == "AnyGlassLeaf")
                        {
                            return true;
                        }
                    }
                    else if (commandType == SHCommandType.Create_AnyGlassLeaf)
                    {
                        if (typeName == "AnyScreenLeaf")
                        {
                            return true;
                        }
                    }
                    else if (commandType == SHCommandType.Create_AnyDoubleScreenLeaf)
                    {
                        if (typeName == "AnyDoubleGlassLeaf")
                        {
                            return true;
                        }
                    }
                    else if (commandType == SHCommandType.Create_AnyDoubleGlassLeaf)
                    {
                        if (typeName == "AnyDoubleScreenLeaf")
                        {
                            return true;
                        }
                    }
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        /// <summary>
        /// 初始化位置对象
        /// </summary>
        protected virtual void InitPosPoint()
        {
            // Adds one PosPointItem for each centre-line index without clearing the list first;
            // calling it again appends a second set.
            for (int i = 0; i < PointCount; i++)
            {
                PosPointItem posPointItem = new PosPointItem(i, this);
                posPointList.Add(posPointItem);
            }
        }

        /// <summary>
        /// This Add* method and the ones below return null in the base class, so callers get null
        /// for a frame type that does not override them.
        /// </summary>
        public virtual GALSARENBaseStruct AddBar(Vector3d _worldPos, AnyBarType _barPosition)
        {
            return null;
        }
        public virtual GALSARENBaseStruct AddGlass(Vector3d _worldPos, SHCommandType commandType)
        {
            return null;
        }
        public virtual GALSARENBaseStruct AddWall(Vector3d _worldPos)
        {
            return null;
        }
        public virtual GALSARENBaseStruct AddLeaf(Vector3d _worldPos, SHCommandType _commandType)
        {
            return null;
        }
        public virtual GALSARENBaseStruct AddDoubleLeaf(Vector3d _worldPos, SHCommandType _commandType)
        {
            return null;
        }

        public virtual GALSARENBaseStruct AddTriRoof(Vector3d _worldPos)
        {
            return null;
        }
        public virtual GALSARENBaseStruct AddArcUniform(Vector3d _worldPos, SHCommandType _commandType)
        {
            return null;
        }
        public virtual GALSARENBaseStruct AddHQB(Vector3d _worldPosVector)
        {
            return null;
        }
        public virtual GALSARENBaseStruct AddGlassSashs(Vector3d _worldPos, SHCommandType _commandType, string _sashInfo = "00-11")
        {
            return null;
        }
        /// <summary>
        /// 重新计算所有构件标注
        /// </summary>
        public virtual void ReCalInfoLabel()
        {

        }

        /// <summary>
        /// Both transforms return the zero vector unless a derived frame overrides them.
        /// </summary>
        public virtual Vector2d TransVectorToAbsolute(Vector2d _value)
        {
            return Vector2d.zero;
        }
        public virtual Vector2d TransAbsoluteToVector(Vector2d _value)
        {
            return Vector2d.zero;
        }
        /// <summary>
        /// 重新计算所有空洞和要素
        /// </summary>
        public void ReCalHoleAndGalsarenDraw()
        {
            // Holes are recalculated first, then every drawn element in the frame.
            holeInfoGroup.ForEach(item => item.ReCal());
            galsarenDrawList.ForEach(item => item.ReCal());
        }
        /// <summary>
        /// 删除指定Bar。分为外框梃和内框梃。外框Bar不能删除。重新计算Hole
        /// </summary>
        /// <param name="_barBase"></param>
        public void DelBar(BarBase _barBase)
        {
            // Only a MullionBar can be removed. Any other BarBase, such as a frame edge, makes the
            // method return without changing anything.
            MullionBar mullionBar = _barBase as MullionBar;
            if (mullionBar == null)//外框框不能删
            {
                return;
            }
            // A mullion that splits the frame is expected to border exactly two holes. Any other
            // count is logged as an error, and the holes are left unchanged.
            int holeCount = holeInfoGroup.Where(item => item.BarList.Contains(_barBase)).Count();//获取改梃在几个洞口中使用

            if (holeCount == 2)//删除
            {
                int startHoleIndex = holeInfoGroup.FindIndex(item => item.BarList.Contains(_barBase));
                int endHoleIndex = holeInfoGroup.FindLastIndex(item => item.BarList.Contains(_barBase));
                // The two holes' bar lists and the mullion go to CCMathHelper, which produces the
                // bar list of the merged hole.
                List<BarBase> barBaseGroup = CCMathHelper.GetEndMergeCuttingPolygonBarBase(holeInfoGroup[startHoleIndex].BarList, holeInfoGroup[endHoleIndex].BarList, mullionBar);
                // endHoleIndex is always greater than startHoleIndex, so removing the later one
                // first keeps the earlier index valid. For example, with holes at 1 and 3, index 3
                // is removed, then index 1, and the merged hole is appended at the end.
                holeInfoGroup.RemoveAt(endHoleIndex);
                holeInfoGroup.RemoveAt(startHoleIndex);
                holeInfoGroup.Add(new HoleInfo(barBaseGroup, false));
                // Every hole is recalculated, not only the new one.
                holeInfoGroup.ForEach(item => item.ReCal());
            }
            else
            {
                Debug.LogError("当前Bar在洞口集合中使用个数为:"+ holeCount);
            }
        }
        public void DelGALSARENDrawBase(GALSARENDrawBase _drawBase)
        {
            // Only the first hole holding this exact part reference is freed. If the part is in no
            // hole, nothing changes.
            int holeIndex = holeInfoGroup.FindIndex(item => item.GalsarenDrawBase == _drawBase);
            if (holeIndex >= 0)
            {
                holeInfoGroup[holeIndex].IsUse = false;
                holeInfoGroup[holeIndex].GalsarenDrawBase = null;
            }
        }
        /// <summary>
        /// 通过屏幕操作坐标获取当前空洞信息
        /// </summary>
        /// <param name="_mousePos"></param>
        /// <returns></returns>
        public int GetHoleIndexByMousePos(Vector2d _mousePos)
        {
            // _mousePos is in screen coordinates. Each hole's inner path is converted to screen
            // space on every call before the polygon test. The result is the first matching index,
            // or -1 when no hole contains the point.
            return holeInfoGroup.FindIndex(item => VirtualSunHouseHelper.IsInPolygon(_mousePos, VirtualSunHouseHelper.WorldToScrren(item.PtInPathList)));
        }
        /// <summary>
        /// 通过世界坐标获取当前空洞信息
        /// </summary>
        /// <param name="_worldPos"></param>
        /// <returns></returns>
        public string GetHoleIndexByWorldPos(Vector2d _worldPos)
        {
            // This takes a world-space point and returns the Guid of the first hole containing it,
            // not an index. When no hole matches, ?. on the null FirstOrDefault result returns
            // null.
            string guid = holeInfoGroup.Where(item => VirtualSunHouseHelper.IsInPolygon(_worldPos, item.PtInPathList)).ToList().FirstOrDefault()?.Guid;
            return guid;
        }
        #endregion
    }
}
