/*
 * Serves as the base for drawable components, keeping geometry in meters and exposing millimeter
 * views by scaling with 1000 or 0.001. Two corners, P1M and P2M, define a box from which center,
 * width and height are derived, and left and right inset values come in a plain pair and a Pre
 * pair. Subclasses override the virtual size, hit-test and recalculation hooks, which do nothing
 * here, and a component may be linked to its owning frame, element and scene GameObject.
 */
using Assets.Scripts.Comm;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Interface
{
    public class CCBase:ICCBase
    {
        /// <summary>
        /// No value is generated here; callers assign it through Guid, and GuidString formats
        /// whatever is stored.
        /// </summary>
        private Guid guid;
           
        /// <summary>
        /// 左侧内收m
        /// </summary>
        protected float leftXOffsetM = 0;
        /// <summary>
        /// 右侧内收m
        /// </summary>
        protected float rightXOffsetM = 0;
        /// <summary>
        /// 左侧内收m(上一次全局scale 保存着计算的时候使用）
        /// </summary>
        protected float leftXOffsetMPre = 0;
        /// <summary>
        /// 右侧内收m（上一次全局scale 保存着计算的时候使用）
        /// </summary>
        protected float rightXOffsetMPre = 0;


        /// <summary>
        /// Corner points in meters; WidthM and HeightM take P2 minus P1, so a P2 left of or below
        /// P1 gives a negative size.
        /// </summary>
        private Vector2 p1M;
        private Vector2 p2M;

        /// <summary>
        /// Neither the list nor the array is created here; both stay null until a caller or
        /// subclass sets them.
        /// </summary>
        private List<Vector2> _vertexArray;

        Vector3[] lineVertices;

        public Guid Guid
        {
            get { return guid; }
            set { guid = value; }
        }

        public string GuidString
        {
            get { return this.guid.ToString(); }
        }

        /// <summary>
        /// 左侧内收m
        /// </summary>
        public float LeftXOffsetM
        {
            get { return leftXOffsetM; }
            set { leftXOffsetM = value; }
        }

        /// <summary>
        /// 右侧内收m
        /// </summary>
        public float RightXOffsetM
        {
            get { return rightXOffsetM; }
            set { rightXOffsetM = value; }
        }
        /// <summary>
        /// 左侧内收mm
        /// </summary>
        public float LeftXOffsetMM
        {
            // Example: 0.025 m reads as 25 mm, and writing 40 mm stores 0.04 m; float rounding can
            // make a round trip differ slightly.
            get { return leftXOffsetM * 1000f; }
            set { leftXOffsetM = value *0.001f; }
        }

        /// <summary>
        /// 右侧内收mm
        /// </summary>
        public float RightXOffsetMM
        {
            get { return rightXOffsetM * 1000; }
            set { rightXOffsetM = value * 0.001f; }
        }

        /// <summary>
        /// 左侧内收m(上一次全局scale 保存着计算的时候使用）
        /// </summary>
        public float LeftXOffsetMPre
        {
            get { return leftXOffsetMPre; }
            set { leftXOffsetMPre = value; }
        }

        /// <summary>
        /// 右侧内收m（上一次全局scale 保存着计算的时候使用）
        /// </summary>
        public float RightXOffsetMPre
        {
            get { return rightXOffsetMPre; }
            set { rightXOffsetMPre = value; }
        }
        /// <summary>
        /// 左侧内收mm(上一次全局scale 保存着计算的时候使用）
        /// </summary>
        public float LeftXOffsetMMPre
        {
            // Same conversion for the Pre pair, which is stored independently of the plain inset
            // fields.
            get { return leftXOffsetMPre * 1000f; }
            set { leftXOffsetMPre = value * 0.001f; }
        }

        /// <summary>
        /// 右侧内收mm(上一次全局scale 保存着计算的时候使用）
        /// </summary>
        public float RightXOffsetMMPre
        {
            get { return rightXOffsetMPre * 1000; }
            set { rightXOffsetMPre = value * 0.001f; }
        }
        public Vector2 P1M
        {
            get { return p1M; }
            set { p1M = value; }
        }

        public virtual Vector3 P1M3
        {
            get { return new Vector3(p1M.x, p1M.y, 0); }
        }

        public virtual Vector2 P2M
        {
            get { return p2M; }
            set { p2M = value; }
        }

        public Vector3 P2M3 {
            get { return new Vector3(p2M.x, p2M.y, 0); }
        }

        /// <summary>
        /// Writing (1200, 800) mm stores (1.2, 0.8) m; P2MM is virtual and may be overridden, but
        /// P1MM is not.
        /// </summary>
        public Vector2 P1MM
        {
            get { return p1M * 1000; }
            set { p1M = value * 0.001f; }
        }

        public virtual Vector2 P2MM
        {
            get { return p2M * 1000; }
            set { p2M = value * 0.001f; }
        }

        /// <summary>
        /// Midpoint of the corners: P1M (0, 0) and P2M (2, 1) give (1, 0.5) m; CenterPtMM scales
        /// the same midpoint by 1000.
        /// </summary>
        public virtual Vector2 CenterPtM {
            get { return (p1M + p2M) * 0.5f; }
        }

        public virtual Vector3 CenterPtM3 {
            get { return new Vector3(this.CenterPtM.x, this.CenterPtM.y, 0); }
        }

        public virtual Vector2 CenterPtMM {
            get { return (p1M + p2M) * 0.5f * 1000; }
        }

        public virtual float WidthM {
            // Only the width passes through VirtualCCHelper.RoundM before the float cast, so
            // WidthMM reflects the value RoundM returns while HeightM and HeightMM stay unrounded.
            get { return (float)VirtualCCHelper.RoundM(p2M.x - p1M.x); }
        }

        public virtual float HeightM {
            get { return (p2M.y - p1M.y); }
        }

        public virtual float WidthMM {
            get { return this.WidthM * 1000f; }
        }

        public virtual float HeightMM {
            get { return this.HeightM * 1000f; }
        }

        /// <summary>
        /// Returns 0 here, so KShowWidthMM and KShowHeightMM read 0 unless a subclass overrides
        /// these.
        /// </summary>
        public virtual float KShowWidth {
            get { return 0; }
        }

        public virtual float KShowHeight {
            get { return 0; }
        }

        public float KShowWidthMM {
            get { return this.KShowWidth * 1000f; }
        }

        public float KShowHeightMM {
            get { return this.KShowHeight * 1000f; }
        }

        public List<Vector2> VertexArray {
            get { return _vertexArray; }
            set { _vertexArray = value; }
        }

        public Vector3[] LineVertices {
            get { return lineVertices; }
            set { lineVertices = value; }
        }

        /// <summary>
        /// Scene object and ownership links; none of them are assigned by this class.
        /// </summary>
        public GameObject AttachObject;
        public int OwnID;

        public string TypeName;//类型

        public CCBase OwnFrame;
        public CCBase OwnElement;

        /// <summary>
        /// Empty hooks for subclasses: ReCal and the UpdateSize overloads do nothing here, and
        /// CheckIn reports no hit by returning false.
        /// </summary>
        public virtual void ReCal() { }
    
        public virtual bool CheckIn(Vector3 touchPt) {
            return false;
        }

        public virtual void UpdateSize(Vector2 _p1, Vector2 _p2) { }

        public virtual void UpdateSize(Vector2 _p1, Vector2 _p2, float topslope) { }

        public virtual void UpdateSize(List<Vector2> ptList) { }

        /// <summary>
        /// 绘制锁时用来计算
        /// </summary>
        /// <param name="_p1"></param>
        /// <param name="_p2"></param>
        /// <param name="_endPt"></param>
        public virtual void UpdateSize(Vector2 _p1, Vector2 _p2, Vector2 _endPt) { }
    }
}
