/*
 * Models one rectangular window or door frame in metres. It builds the four outer frame bars from
 * a corner pair and a joint style, keeps lists of the inner horizontal and vertical bars and of
 * the fillers placed in the cells between them, and lays out dimension labels and an optional
 * brick wall below the frame. A product preset chosen by ProductID in the constructor fills the
 * DXF profile sizes and caches the frame, mullion and leaf widths that every layout step reads.
 * CalFrame must run once to create the outer bars, labels and wall before ReCal or
 * ReCalHorizontalOffset, which update those same objects in place and compare the current corners
 * with the Pre snapshot to shift, scale and snap the children. The Add methods turn a click
 * position into a new bar or filler sized by GrowBar or GrowGlass, and link it into the adjacency
 * lists of the neighbouring inner bars.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Assets.Scripts.Models;
using Assets.Scripts.Interface;


namespace Assets.Scripts.Comm
{
	/// <summary>
	/// 铝合金框
	/// </summary>
	public class Frame : CCBase
	{
		#region Property
		/// <summary>
		/// 虚拟上墙
		/// </summary>
		public bool hUpShow = true;

		/// <summary>
		/// 虚拟下墙
		/// </summary>
		public bool hDownShow = true;

		/// <summary>
		/// 左顶标
		/// </summary>
		public bool vLeftShow = true;

		/// <summary>
		/// 右顶标
		/// </summary>
		public bool vRightShow = true;

		/// <summary>
		/// 虚拟实体墙
		/// </summary>
		public bool wallShow = true;

		/// <summary>
		/// Outer frame bars. CalFrame creates all four, and ReCal, ReCalHorizontalOffset and the
		/// Grow methods use them as the default bounds, so they stay null until CalFrame has run.
		/// </summary>
		public Bar topBar;

		/// <summary>
		/// Lower bound for GrowGlass and for a vertical GrowBar when no horizontal bar lies below
		/// the click. The Add methods never link a new element to it.
		/// </summary>
		public Bar bottomBar;

		/// <summary>
		/// Left bound used when no vertical bar lies left of the click. A new bar or filler ending
		/// on it is not added to its lists.
		/// </summary>
		public Bar leftBar;

		public Bar rightBar;

		/// <summary>
		/// Created by CalFrame only when wallShow is true, and null otherwise. Every later access
		/// is guarded by the same flag.
		/// </summary>
		public BrickWall brickWall;

		/// <summary>
		/// 边框外形杆列表
		/// </summary>
		public List<Bar> FrameBarList;

		/// <summary>
		/// 横杆条列表
		/// </summary>
		public List<Bar> HBarList;

		/// <summary>
		/// 竖杆条列表
		/// </summary>
		public List<Bar> VBarList;


		/// <summary>
		/// Every bar added by AddBar, horizontal and vertical alike, in order of creation. Layout
		/// runs over the per-direction lists, while this one only collects them.
		/// </summary>
		public List<Bar> HVBarList;

		/// <summary>
		/// 填充物列表
		/// </summary>
		public List<CCBase> CCBaseList;

		/// <summary>
		/// Width dimension along the bottom edge. In ReCal its visibility follows VBarInfoMode.
		/// </summary>
		public InfoLabel hDownInfoLabel;

		/// <summary>
		/// Height dimension on the right edge. In ReCal its visibility follows HBarInfoMode.
		/// </summary>
		public InfoLabel vRightInfoLabel;

		/// <summary>
		/// Width along the top edge. ReCal refreshes it, but ReCalHorizontalOffset leaves it where
		/// it was.
		/// </summary>
		public InfoLabel hUpInfoLabel;

		/// <summary>
		/// Height along the left edge. Like the top label, it is refreshed by ReCal but not by
		/// ReCalHorizontalOffset.
		/// </summary>
		public InfoLabel vLeftInfoLabel;

		public List<InfoLabel> VBarInfoList;

		public List<InfoLabel> HBarInfoList;

        /// <summary>
        /// Picks which of the two height labels ReCal shows: Left shows the left one and Right the
        /// right one, while NoAll and any other value hide both. The default shows the right label.
        /// </summary>
        public HBarInfoModeEnum HBarInfoMode = HBarInfoModeEnum.Right;
        
        /// <summary>
        /// Picks which width label ReCal shows: Up shows the top one and Down the bottom one, while
        /// NoAll and any other value hide both. The default shows the bottom label.
        /// </summary>
        public VBarInfoModeEnum VBarInfoMode = VBarInfoModeEnum.Down;

		/// <summary>
		/// Join bars and corner groups are kept per side and in a Total list. ReCal recalculates
		/// only the Total lists, while DelJoinBarCorner removes a GameObject's entries from all
		/// eight lists.
		/// </summary>
		public List<JoinBar> JoinBarLeftList;

		public List<CornerBarGroup> CornerBarLeftList;

		public List<JoinBar> JoinBarRightList;

		public List<CornerBarGroup> CornerBarRightList;

		public List<JoinBar> JoinBarUpList;

		public List<CornerBarGroup> CornerBarUpList;

		public List<JoinBar> JoinBarTotalList;

		public List<CornerBarGroup> CornerBarTotalList;

		/// <summary>
		/// Optional bar placed against the frame's right side by UpdateJoinBar. Null means nothing
		/// is attached there.
		/// </summary>
		public JoinBar joinBar;

		/// <summary>
		/// Corners before the current edit. ReCal's helpers subtract from and divide by values
		/// derived from these to map each child from the old geometry to the new one.
		/// </summary>
		protected Vector2 p1MPre;

		protected Vector2 p2MPre;

		/// <summary>
		/// Wall height before the current edit, in metres, rounded on every set.
		/// </summary>
		protected float _wallheightMPre;

		/// <summary>
		/// 墙高(单位:M)
		/// </summary>
		protected float _wallheightM;

		/// <summary>
		/// 铝杆连接方式
		/// </summary>
		protected BarJoinType BarJoinType;

		/// <summary>
		/// 连接类型 
		/// </summary>
		public FrameJoinType FrmJoinType;

		/// <summary>
		/// 连接位置
		/// </summary>
		public FrameJoinPos FrmJoinPos;

		/// <summary>
		/// 窗框类型
		/// </summary>
		public FrameType FrameType;

		/// <summary>
		/// 门窗类型
		/// </summary>
		public DoorWindowType DoorWindowType;

		/// <summary>
		/// DXF参数
		/// </summary>
		public DXFPara DxfParameter;

		/// <summary>
		/// 窗框宽度
		/// </summary>
		protected float _frameWidthM;

		/// <summary>
		/// 中横宽度
		/// </summary>
		protected float _mullionWidthM;

		/// <summary>
		/// 扇宽度
		/// </summary>
		protected float _leafWidthM;

		/// <summary>
		/// 666666 is the value InitProduct treats as no product, which selects the default profile
		/// sizes. The constructor replaces this initial value with the parameter's ProductID.
		/// </summary>
		public int ProductID = 666666;
		#endregion

		#region 构造
		/// <summary>
		/// Creates every collection here, so later Add and ReCal calls never meet a null list. The
		/// outer bars, labels and wall are not made until CalFrame.
		/// </summary>
		public Frame(FrameParameter frameParameter, BarJoinType _barJoinType)
		{
			TypeName = typeof(Frame).Name;
			Guid = Guid.NewGuid();
			// Millimetres times 0.001 give metres, and the bottom is lifted by the wall height.
			// Example: P1MM (100, 0) with a wall height of 0.9 m gives P1M (0.1, 0.9).
			P1M = new Vector2(frameParameter.P1MM.x * 0.001f, (frameParameter.P1MM.y) * 0.001f + WallHeightM);
			// The top-right corner is the bottom-left corner plus the size. Example: a 1200 x 1500
			// mm frame starting at (0.1, 0.9) ends at (1.3, 2.4).
			P2M = new Vector2(P1M.x + frameParameter.WidthMM * 0.001f, P1M.y + frameParameter.HeightMM * 0.001f);
			// Starting the Pre corners equal to the current ones means the first ReCal sees no
			// move, stretch or wall offset.
			P1MPre = P1M;
			P2MPre = P2M;

			this.BarJoinType = _barJoinType;
			FrmJoinType = frameParameter.FrmJoinType;
			FrmJoinPos = frameParameter.FrmJoinPos;
			FrameType = frameParameter.FrameType;

            DoorWindowType = frameParameter.DoorWindowType;
			ProductID = frameParameter.ProductID;

			// With a top join position the brick wall is never created or updated, because every
			// wall access checks wallShow.
			if (frameParameter.FrmJoinPos == FrameJoinPos.Top)
			{
				wallShow = false;
			}

			FrameBarList = new List<Bar>();
			HBarList = new List<Bar>();
			VBarList = new List<Bar>();
			HVBarList = new List<Bar>();

			VBarInfoList = new List<InfoLabel>();
			HBarInfoList = new List<InfoLabel>();
			CCBaseList = new List<CCBase>();

			JoinBarLeftList = new List<JoinBar>();
			CornerBarLeftList = new List<CornerBarGroup>();

			JoinBarRightList = new List<JoinBar>();
			CornerBarRightList = new List<CornerBarGroup>();

			JoinBarUpList = new List<JoinBar>();
			CornerBarUpList = new List<CornerBarGroup>();

			JoinBarTotalList = new List<JoinBar>();
			CornerBarTotalList = new List<CornerBarGroup>();

			XOffsetStack = new Stack<float>();
			YOffsetStack = new Stack<float>();

			// Runs last, so the cached profile widths come from the chosen preset before any
			// layout method reads them.
			InitProduct();
		}
		#endregion

		#region Property
		/// <summary>
		/// 铝框宽度(单位:M)
		/// </summary>
		public float FrameWidthM
		{
			get
			{
				return _frameWidthM;
			}
		}

		/// <summary>
		/// 中横宽度(单位:M)
		/// </summary>
		public float MullionWidthM
		{
			get
			{
				return _mullionWidthM;
			}
		}

		/// <summary>
		/// 扇宽度(单位:M)
		/// </summary>
		public float LeafWidthM
		{
			get
			{
				return _leafWidthM;
			}
		}

		//---------------------------辅助-----------------
		public float HalfMullionWidthM
		{
			get
			{
				// Half the mullion width. CheckIn uses it to widen the hit zone on both sides of
				// each inner bar.
				return 0.5f * _mullionWidthM;
			}
		}

		public float FrameWidthMM
		{
			get
			{
				// Converts metres back to millimetres without rounding, unlike WidthMM. Example:
				// 0.038 m reads as 38 mm.
				return 1000f * _frameWidthM;
			}
		}

		public float MullionWidthMM
		{
			get
			{
				return 1000f * _mullionWidthM;
			}
		}

		public float LeafWidthMM
		{
			get
			{
				return 1000f * _leafWidthM;
			}
		}

		public float WidthMPre
		{
			get
			{
				// Width before the current edit. ReCalWidth divides by it to turn a vertical bar's
				// old position into a fraction of the width.
				return VirtualCCHelper.RoundM(P2MPre.x - P1MPre.x);
			}
		}

		/// <summary>
		/// 宽度(单位:MM)
		/// </summary>
		public override float WidthMM
		{
			get
			{
				// WidthM is in metres, so 1.2 becomes 1200 and is then rounded by the helper.
				return VirtualCCHelper.RoundMM(WidthM * 1000);
			}
		}

		/// <summary>
		/// 高度(单位:MM)
		/// </summary>
		public override float HeightMM
		{
			get
			{
				return VirtualCCHelper.RoundMM(HeightM * 1000);
			}
		}

		public float HeightMPre
		{
			get
			{
				// Height before the current edit, and the divisor ReCalHeight uses for horizontal
				// bars.
				return VirtualCCHelper.RoundM(P2MPre.y - P1MPre.y);
			}
		}
		/// <summary>
		/// 墙高(M)
		/// </summary>
		public float WallHeightM
		{
			get
			{
				// Rounded on both read and write, so heights compared with each other stay on the
				// helper's rounding grid.
				return VirtualCCHelper.RoundM(_wallheightM);
			}
			set
			{
				_wallheightM = VirtualCCHelper.RoundM(value);
			}
		}

		public float WallHeightMM
		{
			get
			{
				// Stored in metres and viewed in millimetres. Example: setting 900 stores 0.9 and
				// reads back as 900.
				return VirtualCCHelper.RoundMM(_wallheightM * 1000f);
			}
			set
			{
				_wallheightM = VirtualCCHelper.RoundM(value * 0.001f);
			}
		}

		public float WallHeightMPre
		{
			get
			{
				return VirtualCCHelper.RoundM(_wallheightMPre);
			}
			set
			{
				_wallheightMPre = VirtualCCHelper.RoundM(value);
			}
		}

		public float WallHeightMMPre
		{
			get
			{
				return VirtualCCHelper.RoundMM(_wallheightMPre * 1000f);
			}
			set
			{
				_wallheightMPre = VirtualCCHelper.RoundM(value * 0.001f);
			}
		}

		/// <summary>
		/// 左下坐标(毫米)
		/// </summary>
		public Vector2 P1MMPre
		{
			get
			{
				// The Pre corners are held only in metres. The millimetre accessors convert on
				// every get and set.
				return VirtualCCHelper.RoundMM(p1MPre * 1000f);
			}
			set
			{
				p1MPre = VirtualCCHelper.RoundM(value * 0.001f);
			}
		}

		/// <summary>
		/// 右上坐标(毫米)
		/// </summary>
		public Vector2 P2MMPre
		{
			get
			{
				return VirtualCCHelper.RoundMM(p2MPre * 1000f);
			}
			set
			{
				p2MPre = VirtualCCHelper.RoundM(value * 0.001f);
			}
		}

		/// <summary>
		/// 左下坐标(米)
		/// </summary>
		public Vector2 P1MPre
		{
			get
			{
				return VirtualCCHelper.RoundM(p1MPre);
			}
			set
			{
				p1MPre = VirtualCCHelper.RoundM(value);
			}
		}

		/// <summary>
		/// 右上坐标(米)
		/// </summary>
		public Vector2 P2MPre
		{
			get
			{
				return VirtualCCHelper.RoundM(p2MPre);
			}
			set
			{
				p2MPre = VirtualCCHelper.RoundM(value);
			}
		}

		public BarJoinType FrameBarJoinType
		{
			// Exposes the joint style that decides how the outer bars are cut. ReCal reads it, so
			// a change takes effect on the next ReCal.
			get
			{
				return this.BarJoinType;
			}
			set
			{
				this.BarJoinType = value;
			}
		}

		/// <summary>
		/// 开启幅宽(米)
		/// </summary>
		public override float KShowWidth
		{
			// The open width reported for the whole frame is its full width in metres.
			get { return WidthM; }
		}

		/// <summary>
		/// 开启高度(米)
		/// </summary>
		public override float KShowHeight
		{
			get { return HeightM; }
		}

		public Stack<float> XOffsetStack;

		public Stack<float> YOffsetStack;
		#endregion

		#region 方法
		/// <summary>
		/// Chooses the profile preset. The marker ID gives the defaults; otherwise the product with
		/// this Id is looked up in the current product data and its name selects one of three
		/// presets. An unknown name or a missing product falls back to the defaults.
		/// </summary>
		private void InitProduct()
		{
			if (ProductID == 666666)
			{
				InitDefaultValue();
			}
			else
			{
				// Find returns null when no product has this Id, and the else branch below handles
				// that case.
				var item = VirtualCCHelper.CurrentProductData.ProductInfoList.Find(x => x.Id == ProductID);
				if (item != null)
				{
					// The match is on the exact product name string, so any other name falls to
					// the default case.
					switch (item.Name)
					{
						case "非断桥系列平开窗外开":
							InitPKCWK();
							break;
						case "双扇双轨左外右内":
							InitTLCSG();
							break;
						case "非断桥系列平开窗内开":
							InitPKCNK();
							break;
						default:
							InitDefaultValue();
							break;
					}
				}
				else
				{
					InitDefaultValue();
				}
			}
		}

		/// <summary>
		/// Default profile: 38 mm frame and mullion bars and a 75 mm leaf. Depth, offset and
		/// extra-length values go only to the DXF parameters, while the three widths are also
		/// cached for layout.
		/// </summary>
		private void InitDefaultValue()
		{
			DxfParameter.FrameWidthMM = 38f;
			DxfParameter.MullionWidthMM = 38f;
			DxfParameter.LeafWidthMM = 75f;

			DxfParameter.FrameDepthMM = 41f; //窗框厚度
			DxfParameter.MullionDepthMM = 41f; //中横框厚度
			DxfParameter.LeafDepthMM = 41f; //窗扇厚度

			DxfParameter.MullionDepthOffsetMM = 0; //中横框位置偏移量
			DxfParameter.LeafDepthOffsetMM = 7; //窗扇偏移量
			DxfParameter.GlassLeafDepthMM = 4.9f; //窗扇玻璃厚度
			DxfParameter.GlassLeafDepthOffsetMM = -7.7f; //窗扇玻璃偏移量
			DxfParameter.GlassDepthMM = 4.9f; //窗玻璃厚度
			DxfParameter.GlassDepthOffsetMM = -28.79f; //窗玻璃偏移量
			DxfParameter.HingeDepthOffsetMM = 15; //合页偏移量

			DxfParameter.AddFrameLengthMM = 18; //整窗加料
			DxfParameter.AddMullionLengthMM = 0; //中横加料
			DxfParameter.AddLeafLengthMM = 18; //窗扇加料
			DxfParameter.AddMullionFrameLengthMM = 0; //中横外框加料
			DxfParameter.AddLeafFrameLengthMM = 23.3f; //窗扇外框加料
			DxfParameter.AddLeafMullionLengthMM = 23.2f; //窗扇中横加料
			DxfParameter.AddGlassLeafLengthMM = 17.93f; //窗扇玻璃加料
			DxfParameter.AddGlassFrameLengthMM = 17.93f; //窗玻璃加料

			// Each preset ends by copying the metre widths into the fields read by CalFrame,
			// ReCal, the Grow methods and the Add methods. Without this step, layout would keep
			// using whatever widths were cached before.
			_frameWidthM = DxfParameter.FrameWidthM;
			_mullionWidthM = DxfParameter.MullionWidthM;
			_leafWidthM = DxfParameter.LeafWidthM;
		}

		/// <summary>
		/// Preset for the two-track sliding product: a 30 mm frame 80 mm deep, a 54 mm mullion and
		/// a 46 mm leaf. It also sets two per-track leaf depth offsets that no other preset here
		/// touches.
		/// </summary>
		private void InitTLCSG()
		{
			Debug.Log("初始化：双扇双轨左外右内");
			DxfParameter.FrameWidthMM = 30f;
			DxfParameter.FrameDepthMM = 80f;

			DxfParameter.MullionWidthMM = 54f;
			DxfParameter.MullionDepthMM = 41f;

			DxfParameter.LeafWidthMM = 46f;
			DxfParameter.LeafDepthMM = 36.5f;

			DxfParameter.MullionDepthOffsetMM = 0;
			DxfParameter.LeafDepthOffsetMM = 7.9f;
			DxfParameter.GlassLeafDepthMM = 22f;
			DxfParameter.GlassLeafDepthOffsetMM = -7.3f;
			DxfParameter.GlassDepthMM = 22f;
			DxfParameter.GlassDepthOffsetMM = -23.8f;
			DxfParameter.HingeDepthOffsetMM = 15;

			DxfParameter.AddFrameLengthMM = 18;
			DxfParameter.AddMullionLengthMM = 0;
			DxfParameter.AddLeafLengthMM = 18;
			DxfParameter.AddMullionFrameLengthMM = 0;
			DxfParameter.AddLeafFrameLengthMM = 10.5f;
			DxfParameter.AddLeafMullionLengthMM = 23.2f;
			DxfParameter.AddGlassLeafLengthMM = 15;
			DxfParameter.AddGlassFrameLengthMM = -9;

			DxfParameter.Leaf0WayDepthOffsetMM = 7.9f;
			DxfParameter.Leaf1WayDepthOffsetMM = -36f;

			_frameWidthM = DxfParameter.FrameWidthM;
			_mullionWidthM = DxfParameter.MullionWidthM;
			_leafWidthM = DxfParameter.LeafWidthM;
		}

		/// <summary>
		/// Preset for the outward-opening casement: a 41 mm frame and a 54 mm mullion and leaf. Its
		/// depth and extra-length values match the defaults.
		/// </summary>
		private void InitPKCWK()
		{
			DxfParameter.FrameDepthMM = 41; //窗框厚度
			DxfParameter.FrameWidthMM = 41f;

			DxfParameter.MullionDepthMM = 41; //中横框厚度
			DxfParameter.MullionWidthMM = 54f;

			DxfParameter.LeafDepthMM = 41; //窗扇厚度
			DxfParameter.LeafWidthMM = 54f;

			DxfParameter.MullionDepthOffsetMM = 0; //中横框位置偏移量

			DxfParameter.LeafDepthOffsetMM = 7; //窗扇偏移量
			DxfParameter.GlassLeafDepthMM = 4.9f; //窗扇玻璃厚度
			DxfParameter.GlassLeafDepthOffsetMM = -7.7f; //窗扇玻璃偏移量
			DxfParameter.GlassDepthMM = 4.9f; //窗玻璃厚度
			DxfParameter.GlassDepthOffsetMM = -28.79f; //窗玻璃偏移量
			DxfParameter.HingeDepthOffsetMM = 15; //合页偏移量

			DxfParameter.AddFrameLengthMM = 18; //整窗加料
			DxfParameter.AddMullionLengthMM = 0; //中横加料
			DxfParameter.AddLeafLengthMM = 18; //窗扇加料
			DxfParameter.AddMullionFrameLengthMM = 0; //中横外框加料
			DxfParameter.AddLeafFrameLengthMM = 23.3f; //窗扇外框加料
			DxfParameter.AddLeafMullionLengthMM = 23.2f; //窗扇中横加料
			DxfParameter.AddGlassLeafLengthMM = 17.93f; //窗扇玻璃加料
			DxfParameter.AddGlassFrameLengthMM = 17.93f; //窗玻璃加料

			_frameWidthM = DxfParameter.FrameWidthM;
			_mullionWidthM = DxfParameter.MullionWidthM;
			_leafWidthM = DxfParameter.LeafWidthM;
		}

		/// <summary>
		/// Preset for the inward-opening casement: the same widths as the outward one. The leaf
		/// offset is -7 instead of 7, and the two glass offsets are -28 and -7.3 in place of -7.7
		/// and -28.79.
		/// </summary>
		private void InitPKCNK()
		{
			Debug.Log("初始化：非断桥系列平开窗内开");
			DxfParameter.FrameWidthMM = 41f;
			DxfParameter.FrameDepthMM = 41f;

			DxfParameter.MullionWidthMM = 54f;
			DxfParameter.MullionDepthMM = 41f;

			DxfParameter.LeafWidthMM = 54f;
			DxfParameter.LeafDepthMM = 41f;

			DxfParameter.MullionDepthOffsetMM = 0;

			DxfParameter.LeafDepthOffsetMM = -7;
			DxfParameter.GlassLeafDepthMM = 4.9f;
			DxfParameter.GlassLeafDepthOffsetMM = -28f;
			DxfParameter.GlassDepthMM = 4.9f;
			DxfParameter.GlassDepthOffsetMM = -7.3f;
			DxfParameter.HingeDepthOffsetMM = 15f;

			DxfParameter.AddFrameLengthMM = 18;
			DxfParameter.AddMullionLengthMM = 0;
			DxfParameter.AddLeafLengthMM = 18;
			DxfParameter.AddMullionFrameLengthMM = 0;
			DxfParameter.AddLeafFrameLengthMM = 23.3f;
			DxfParameter.AddLeafMullionLengthMM = 23.2f;
			DxfParameter.AddGlassLeafLengthMM = 17.93f;
			DxfParameter.AddGlassFrameLengthMM = 17.93f;

			_frameWidthM = DxfParameter.FrameWidthM;
			_mullionWidthM = DxfParameter.MullionWidthM;
			_leafWidthM = DxfParameter.LeafWidthM;
		}


		/// <summary>
		/// 创建铝合金边框
		/// </summary>
		public virtual void CalFrame()
		{
			float widthM = 0.5f * WidthM;
			float heightM = 0.5f * HeightM;

			// Straight45 gives 45-degree cuts and both straight styles give 90-degree cuts. Any
			// other joint value keeps the Cut45 default.
			BarCutType barCutType = BarCutType.Cut45;
			if (BarJoinType == BarJoinType.Straight45)
			{
				barCutType = BarCutType.Cut45;
			}
			else if (BarJoinType == BarJoinType.StraightH)
			{
				barCutType = BarCutType.Cut90;
			}
			else if (BarJoinType == BarJoinType.StraightV)
			{
				barCutType = BarCutType.Cut90;
			}

			// All four outer bars share the frame profile width.
			float barWidth = _frameWidthM;
			float leftBarWidth = barWidth;
			float rightBarWidth = barWidth;
			float topBarWidth = barWidth;
			float bottomBarWidth = barWidth;

			// With 45-degree cuts every bar spans its whole side, so neighbouring bars overlap
			// over a barWidth square at each corner. Example: P1M (0, 0), P2M (1.2, 1.5) and width
			// 0.038 give a left bar (0, 0)-(0.038, 1.5) and a bottom bar (0, 0)-(1.2, 0.038).
			if (barCutType == BarCutType.Cut45)
			{
				leftBar = new Bar(BarPosition.Left, barCutType,
										P1M,
										new Vector2(P1M.x + barWidth, P2M.y), leftBarWidth);
				rightBar = new Bar(BarPosition.Right, barCutType,
											new Vector2(P2M.x - barWidth, P1M.y),
											P2M, rightBarWidth);
				topBar = new Bar(BarPosition.Top, barCutType,
													new Vector2(P1M.x, P2M.y - barWidth),
													P2M, topBarWidth);
				bottomBar = new Bar(BarPosition.Bottom, barCutType,
													P1M,
													new Vector2(P2M.x, P1M.y + barWidth),
													bottomBarWidth);
			}
			else if (barCutType == BarCutType.Cut90)
			{
				// StraightH lets the top and bottom bars run the full width and shortens the side
				// bars to fit between them. With the same example, the left bar becomes (0,
				// 0.038)-(0.038, 1.462).
				if (BarJoinType == BarJoinType.StraightH)
				{
					leftBar = new Bar(BarPosition.Left, barCutType,
										new Vector2(P1M.x, P1M.y + barWidth),
										new Vector2(P1M.x + barWidth, P2M.y - barWidth), leftBarWidth);
					rightBar = new Bar(BarPosition.Right, barCutType,
												new Vector2(P2M.x - barWidth, P1M.y + barWidth),
												new Vector2(P2M.x, P2M.y - barWidth), rightBarWidth);
					topBar = new Bar(BarPosition.Top, barCutType,
														new Vector2(P1M.x, P2M.y - barWidth),
														P2M, topBarWidth);
					bottomBar = new Bar(BarPosition.Bottom, barCutType,
														P1M,
														new Vector2(P2M.x, P1M.y + barWidth),
														bottomBarWidth);
				}
				else if (BarJoinType == BarJoinType.StraightV)
				{
					// StraightV is the reverse: the side bars run full height, and the top and
					// bottom bars are trimmed by barWidth at both ends. Example: the bottom bar
					// becomes (0.038, 0)-(1.162, 0.038).
					leftBar = new Bar(BarPosition.Left, barCutType,
										P1M,
										new Vector2(P1M.x + barWidth, P2M.y), leftBarWidth);
					rightBar = new Bar(BarPosition.Right, barCutType,
												new Vector2(P2M.x - barWidth, P1M.y),
												P2M, rightBarWidth);
					topBar = new Bar(BarPosition.Top, barCutType,
														new Vector2(P1M.x + barWidth, P2M.y - barWidth),
														new Vector2(P2M.x - barWidth, P2M.y), topBarWidth);
					bottomBar = new Bar(BarPosition.Bottom, barCutType,
														new Vector2(P1M.x + barWidth, P1M.y),
														new Vector2(P2M.x - barWidth, P1M.y + barWidth),
														bottomBarWidth);
				}
				else
				{
					leftBar = new Bar(BarPosition.Left, barCutType,
										P1M,
										new Vector2(P1M.x + barWidth, P2M.y), leftBarWidth);
					rightBar = new Bar(BarPosition.Right, barCutType,
												new Vector2(P2M.x - barWidth, P1M.y),
												P2M, rightBarWidth);
					topBar = new Bar(BarPosition.Top, barCutType,
														new Vector2(P1M.x, P2M.y - barWidth),
														P2M, topBarWidth);
					bottomBar = new Bar(BarPosition.Bottom, barCutType,
														P1M,
														new Vector2(P2M.x, P1M.y + barWidth),
														bottomBarWidth);
				}
			}

			// The list order is left, right, top, bottom. ReCal and ReCalHorizontalOffset
			// recalculate the bars through this list after moving them, and each call here appends
			// to it again.
			FrameBarList.Add(leftBar);
			FrameBarList.Add(rightBar);
			FrameBarList.Add(topBar);
			FrameBarList.Add(bottomBar);
			// Marks this frame as the owner element of each outer bar.
			FrameBarList.ForEach(x => { x.OwnElement = this; });

			// Four level-3 dimension labels, one along each edge, each spanning the full outer
			// corners.
			hDownInfoLabel = new InfoLabel(this.P1M, new Vector2(P2M.x, P1M.y), InfoLabelType.Level3, InfoLabelDirection.HorizentalDown);
			hUpInfoLabel = new InfoLabel(new Vector2(this.P1M.x, P2M.y), P2M, InfoLabelType.Level3, InfoLabelDirection.HorizentalUp);
			vLeftInfoLabel = new InfoLabel(this.P1M, new Vector2(this.P1M.x, P2M.y), InfoLabelType.Level3, InfoLabelDirection.VerticalLeft);
			vRightInfoLabel = new InfoLabel(new Vector2(this.P2M.x, P1M.y), this.P2M, InfoLabelType.Level3, InfoLabelDirection.VerticalRight);
			if (wallShow)
			{
				// Here the wall starts at the world origin and reaches the frame's bottom-right
				// corner. ReCal later moves its left edge to the frame's left side.
				brickWall = new BrickWall(Vector2.zero, new Vector2(P2M.x, P1M.y));
			}

		}

		public void UpdateJoinBar()
		{
			// Keeps an attached join bar flush against the frame's right side, JoinBarWidthM wide
			// and as tall as the frame, then rebuilds it. Without a join bar nothing happens.
			if (joinBar != null)
			{
				// Example: P1M (0, 0.9), WidthM 1.2, P2M.y 2.4 and a join width of 0.05 put the
				// join bar at (1.2, 0.9)-(1.25, 2.4).
				joinBar.UpdateSize(P1M + new Vector2(WidthM, 0), new Vector2(P1M.x + WidthM + VirtualCCHelper.JoinBarWidthM, P2M.y));
				joinBar.ReCal();
			}
		}

		/// <summary>
		/// Empty hook, called near the end of ReCal after the wall and join bar are updated, for
		/// derived frames to refresh their own information.
		/// </summary>
		public virtual void UpdateInfo()
		{

		}

		public override void ReCal()
		{

			// Lays out the whole frame again after its corners, X offsets or wall height changed.
			// The order is: outer bars, then children through the wall-height, width and height
			// passes, then labels, wall, join bar, the UpdateInfo hook, and finally the join bars
			// and corner groups. It needs CalFrame to have built the bars and labels, and it reads
			// the Pre snapshot without updating it.
			float widthM = 0.5f * WidthM;
			float heightM = 0.5f * HeightM;

			BarCutType barCutType = BarCutType.Cut45;
			if (BarJoinType == BarJoinType.Straight45)
			{
				barCutType = BarCutType.Cut45;
			}
			else if (BarJoinType == BarJoinType.StraightH)
			{
				barCutType = BarCutType.Cut90;
			}
			else if (BarJoinType == BarJoinType.StraightV)
			{
				barCutType = BarCutType.Cut90;
			}

			float barWidth = _frameWidthM;
			float halfBarWidth = 0.5f * barWidth;

			// Same layout as CalFrame, except the left edge moves right by LeftXOffsetM and the
			// right edge moves left by RightXOffsetM, and the top and bottom bars shrink with
			// them. Example: a left offset of 0.02 puts the left bar at x 0.02 to 0.058.
			if (barCutType == BarCutType.Cut45)
			{
				leftBar.UpdateBar(BarPosition.Left, barCutType,
						new Vector2(P1M.x + this.LeftXOffsetM, P1M.y),
						new Vector2(P1M.x + barWidth + this.LeftXOffsetM, P2M.y));
				rightBar.UpdateBar(BarPosition.Right, barCutType,
						new Vector2(P2M.x - barWidth - this.RightXOffsetM, P1M.y),
						new Vector2((P2M.x - this.RightXOffsetM), P2M.y));
				topBar.UpdateBar(BarPosition.Top, barCutType,
						new Vector2(P1M.x + this.LeftXOffsetM, P2M.y - barWidth),
						new Vector2((P2M.x - this.RightXOffsetM), P2M.y));
				bottomBar.UpdateBar(BarPosition.Bottom, barCutType,
						new Vector2(P1M.x + this.LeftXOffsetM, P1M.y),
						new Vector2((P2M.x - this.RightXOffsetM), P1M.y + barWidth));
			}
			else if (barCutType == BarCutType.Cut90)
			{
				if (BarJoinType == BarJoinType.StraightH)
				{
					leftBar.UpdateBar(BarPosition.Left, barCutType,
							new Vector2(P1M.x + this.LeftXOffsetM, P1M.y + barWidth),
							new Vector2(P1M.x + barWidth + this.LeftXOffsetM, P2M.y - barWidth));
					rightBar.UpdateBar(BarPosition.Right, barCutType,
							new Vector2(P2M.x - barWidth - this.RightXOffsetM, P1M.y + barWidth),
							new Vector2((P2M.x - this.RightXOffsetM), P2M.y - barWidth));
					topBar.UpdateBar(BarPosition.Top, barCutType,
							new Vector2(P1M.x + this.LeftXOffsetM, P2M.y - barWidth),
							new Vector2((P2M.x - this.RightXOffsetM), P2M.y));
					bottomBar.UpdateBar(BarPosition.Bottom, barCutType,
							new Vector2(P1M.x + this.LeftXOffsetM, P1M.y),
							new Vector2((P2M.x - this.RightXOffsetM), P1M.y + barWidth));
				}
				else if (BarJoinType == BarJoinType.StraightV)
				{
					leftBar.UpdateBar(BarPosition.Left, barCutType,
							new Vector2(P1M.x + this.LeftXOffsetM, P1M.y),
							new Vector2(P1M.x + barWidth + this.LeftXOffsetM, P2M.y));
					rightBar.UpdateBar(BarPosition.Right, barCutType,
							new Vector2(P2M.x - barWidth - this.RightXOffsetM, P1M.y),
							new Vector2((P2M.x - this.RightXOffsetM), P2M.y));
					topBar.UpdateBar(BarPosition.Top, barCutType,
							new Vector2(P1M.x + barWidth + this.LeftXOffsetM, P2M.y - barWidth),
							new Vector2((P2M.x - barWidth - this.RightXOffsetM), P2M.y));
					bottomBar.UpdateBar(BarPosition.Bottom, barCutType,
							new Vector2(P1M.x + barWidth + this.LeftXOffsetM, P1M.y),
							new Vector2((P2M.x - barWidth - this.RightXOffsetM), P1M.y + barWidth));
				}
				else
				{
					leftBar.UpdateBar(BarPosition.Left, barCutType,
							new Vector2(P1M.x + this.LeftXOffsetM, P1M.y),
							new Vector2(P1M.x + barWidth + this.LeftXOffsetM, P2M.y));
					rightBar.UpdateBar(BarPosition.Right, barCutType,
							new Vector2(P2M.x - barWidth - this.RightXOffsetM, P1M.y),
							new Vector2((P2M.x - this.RightXOffsetM), P2M.y));
					topBar.UpdateBar(BarPosition.Top, barCutType,
							new Vector2(P1M.x + this.LeftXOffsetM, P2M.y - barWidth),
							new Vector2((P2M.x - this.RightXOffsetM), P2M.y));
					bottomBar.UpdateBar(BarPosition.Bottom, barCutType,
							new Vector2(P1M.x + this.LeftXOffsetM, P1M.y),
							new Vector2((P2M.x - this.RightXOffsetM), P1M.y + barWidth));
				}
			}

			// Bars are repositioned first, so each one rebuilds from its new corners.
			FrameBarList.ForEach(x => { x.ReCal(); });

			// Order matters here. The wall-height pass first shifts the children by the vertical
			// move, and ReCalHeight then subtracts that same offset to find where each child sat
			// in the old frame before scaling it.
			ReCalWallHeight();
			ReCalWidth();
			ReCalHeight();

			// The labels follow the outer corners, not the bars moved by the X offsets.
			hDownInfoLabel.UpdateLabel(P1M, new Vector2(P2M.x, P1M.y));
			hUpInfoLabel.UpdateLabel(new Vector2(this.P1M.x, P2M.y), P2M);
			vLeftInfoLabel.UpdateLabel(P1M, new Vector2(P1M.x, P2M.y));
			vRightInfoLabel.UpdateLabel(new Vector2(P2M.x, P1M.y), this.P2M);

			hDownInfoLabel.ReCal();
			hUpInfoLabel.ReCal();
			vLeftInfoLabel.ReCal();
			vRightInfoLabel.ReCal();

			// AttachObject is checked before each SetActive because a label may not have a scene
			// object yet. The horizontal-bar mode drives the left and right height labels.
			if (HBarInfoMode == HBarInfoModeEnum.NoAll) {
				
				if (vLeftInfoLabel.AttachObject != null)
				{
					vLeftInfoLabel.AttachObject.SetActive(false);
				}
				
				if (vRightInfoLabel.AttachObject != null)
				{
					vRightInfoLabel.AttachObject.SetActive(false);
				}
			}
			else if (HBarInfoMode == HBarInfoModeEnum.Left)
			{
				if (vLeftInfoLabel.AttachObject != null)
				{
					vLeftInfoLabel.AttachObject.SetActive(true);
				}
				
				if (vRightInfoLabel.AttachObject != null)
				{
					vRightInfoLabel.AttachObject.SetActive(false);
				}
			}
			else if (HBarInfoMode == HBarInfoModeEnum.Right)
			{
				if (vLeftInfoLabel.AttachObject != null)
				{
					vLeftInfoLabel.AttachObject.SetActive(false);
				}
				
				if (vRightInfoLabel.AttachObject != null)
				{
					vRightInfoLabel.AttachObject.SetActive(true);
				}
			}
			else
			{
				if (vLeftInfoLabel.AttachObject != null)
				{
					vLeftInfoLabel.AttachObject.SetActive(false);
				}
				
				if (vRightInfoLabel.AttachObject != null)
				{
					vRightInfoLabel.AttachObject.SetActive(false);
				}
			}
			
			// The vertical-bar mode drives the top and bottom width labels. NoAll and any unlisted
			// value hide both.
			if (VBarInfoMode == VBarInfoModeEnum.NoAll)
			{
				if (hUpInfoLabel.AttachObject != null)
				{
					hUpInfoLabel.AttachObject.SetActive(false);
				}
				
				if (hDownInfoLabel.AttachObject != null)
				{
					hDownInfoLabel.AttachObject.SetActive(false);
				}
			}
			else if (VBarInfoMode == VBarInfoModeEnum.Up)
			{
				if (hUpInfoLabel.AttachObject != null)
				{
					hUpInfoLabel.AttachObject.SetActive(true);
				}
				
				if (hDownInfoLabel.AttachObject != null)
				{
					hDownInfoLabel.AttachObject.SetActive(false);
				}
			}
			else if (VBarInfoMode == VBarInfoModeEnum.Down)
			{
				if (hUpInfoLabel.AttachObject != null)
				{
					hUpInfoLabel.AttachObject.SetActive(false);
				}
				
				if (hDownInfoLabel.AttachObject != null)
				{
					hDownInfoLabel.AttachObject.SetActive(true);
				}
			}
			else
			{
				if (hUpInfoLabel.AttachObject != null)
				{
					hUpInfoLabel.AttachObject.SetActive(false);
				}
				
				if (hDownInfoLabel.AttachObject != null)
				{
					hDownInfoLabel.AttachObject.SetActive(false);
				}
			}
			
			if (wallShow)
			{
				// The wall fills from ground level at y 0 up to the frame bottom, between the
				// frame's left and right x, at z 0.01.
				brickWall.UpdateWall(new Vector3(P1M.x, 0, 0.01f), new Vector3(P2M.x, P1M.y, 0.01f));
				brickWall.ReCal();
			}

			// The join bar and the hook run after the frame and its children are laid out, so they
			// read the final positions.
			UpdateJoinBar();

			UpdateInfo();

			// Only the Total lists are recalculated. An entry held only in a per-side list is not
			// rebuilt here.
			JoinBarTotalList.ForEach(item =>
			{
				item.ReCal();
			});

			CornerBarTotalList.ForEach(item =>
			{
				item.ReCal();
			});
		}

		public virtual void ReCalHorizontalOffset()
		{
			// Lays out a frame that was moved as a whole. The outer bars are rebuilt and every
			// inner bar and filler is translated by the change of the bottom-left corner since
			// P1MPre, with no scaling. Only the bottom and right labels are refreshed.
			float widthM = 0.5f * WidthM;
			float heightM = 0.5f * HeightM;

			BarCutType barCutType = BarCutType.Cut45;
			if (BarJoinType == BarJoinType.Straight45)
			{
				barCutType = BarCutType.Cut45;
			}
			else if (BarJoinType == BarJoinType.StraightH)
			{
				barCutType = BarCutType.Cut90;
			}
			else if (BarJoinType == BarJoinType.StraightV)
			{
				barCutType = BarCutType.Cut90;
			}

			float barWidth = _frameWidthM;
			float halfBarWidth = 0.5f * barWidth;

			// Unlike ReCal, this pass leaves LeftXOffsetM and RightXOffsetM out, so the outer bars
			// sit exactly on P1M and P2M.
			if (barCutType == BarCutType.Cut45)
			{
				leftBar.UpdateBar(BarPosition.Left, barCutType, P1M, new Vector2(P1M.x + barWidth, P2M.y));
				rightBar.UpdateBar(BarPosition.Right, barCutType, new Vector2(P2M.x - barWidth, P1M.y), P2M);
				topBar.UpdateBar(BarPosition.Top, barCutType, new Vector2(P1M.x, P2M.y - barWidth), P2M);
				bottomBar.UpdateBar(BarPosition.Bottom, barCutType, P1M, new Vector2(P2M.x, P1M.y + barWidth));
			}
			else if (barCutType == BarCutType.Cut90)
			{
				if (BarJoinType == BarJoinType.StraightH)
				{
					leftBar.UpdateBar(BarPosition.Left, barCutType, new Vector2(P1M.x, P1M.y + barWidth), new Vector2(P1M.x + barWidth, P2M.y - barWidth));
					rightBar.UpdateBar(BarPosition.Right, barCutType, new Vector2(P2M.x - barWidth, P1M.y + barWidth), new Vector2(P2M.x, P2M.y - barWidth));
					topBar.UpdateBar(BarPosition.Top, barCutType, new Vector2(P1M.x, P2M.y - barWidth), P2M);
					bottomBar.UpdateBar(BarPosition.Bottom, barCutType, P1M, new Vector2(P2M.x, P1M.y + barWidth));
				}
				else if (BarJoinType == BarJoinType.StraightV)
				{
					leftBar.UpdateBar(BarPosition.Left, barCutType, P1M, new Vector2(P1M.x + barWidth, P2M.y));
					rightBar.UpdateBar(BarPosition.Right, barCutType, new Vector2(P2M.x - barWidth, P1M.y), P2M);
					topBar.UpdateBar(BarPosition.Top, barCutType, new Vector2(P1M.x + barWidth, P2M.y - barWidth), new Vector2(P2M.x - barWidth, P2M.y));
					bottomBar.UpdateBar(BarPosition.Bottom, barCutType, new Vector2(P1M.x + barWidth, P1M.y), new Vector2(P2M.x - barWidth, P1M.y + barWidth));
				}
				else
				{
					leftBar.UpdateBar(BarPosition.Left, barCutType, P1M, new Vector2(P1M.x + barWidth, P2M.y));
					rightBar.UpdateBar(BarPosition.Right, barCutType, new Vector2(P2M.x - barWidth, P1M.y), P2M);
					topBar.UpdateBar(BarPosition.Top, barCutType, new Vector2(P1M.x, P2M.y - barWidth), P2M);
					bottomBar.UpdateBar(BarPosition.Bottom, barCutType, P1M, new Vector2(P2M.x, P1M.y + barWidth));
				}
			}

			FrameBarList.ForEach(x => { x.ReCal(); });

			// Both labels here receive the full corner pair P1M and P2M rather than a single edge.
			hDownInfoLabel.UpdateLabel(this.P1M, P2M);
			vRightInfoLabel.UpdateLabel(this.P1M, this.P2M);

			if (wallShow)
			{
				brickWall.UpdateWall(new Vector3(P1M.x, 0, 0.01f), new Vector3(P2M.x, P1M.y, 0.01f));
				brickWall.ReCal();
			}

			hDownInfoLabel.ReCal();
			vRightInfoLabel.ReCal();

			// Example: P1MPre (0.1, 0.9) and P1M (0.4, 0.9) move every child 0.3 m to the right.
			// All moves are applied before any of the ReCal calls that follow.
			VBarList.ForEach(b =>
			{
				b.UpdateBar(b.P1M + new Vector2(P1M.x - P1MPre.x, P1M.y - P1MPre.y), b.P2M + new Vector2(P1M.x - P1MPre.x, P1M.y - P1MPre.y));
			});
			HBarList.ForEach(b =>
			{
				b.UpdateBar(b.P1M + new Vector2(P1M.x - P1MPre.x, P1M.y - P1MPre.y), b.P2M + new Vector2(P1M.x - P1MPre.x, P1M.y - P1MPre.y));
			});
			CCBaseList.ForEach(b =>
			{
				b.UpdateSize(b.P1M + new Vector2(P1M.x - P1MPre.x, P1M.y - P1MPre.y), b.P2M + new Vector2(P1M.x - P1MPre.x, P1M.y - P1MPre.y));
			});

			VBarList.ForEach(b =>
			{
				b.ReCal();
			});
			HBarList.ForEach(b =>
			{
				b.ReCal();
			});
			CCBaseList.ForEach(b =>
			{
				b.ReCal();
			});
		}

		public virtual Vector2 WallHeightOffset
		{
			get
			{
				// Vertical distance the bottom edge moved since the snapshot; it is virtual so a
				// derived frame can report a different shift. Example: P1MPre.y 0.9 and P1M.y 1.0
				// give (0, 0.1).
				return new Vector2(0, P1M.y - P1MPre.y);
			}
		}

		private void ReCalWallHeight()
		{
			// Lifts every inner bar and filler by WallHeightOffset without resizing it, then
			// rebuilds them all. When the bottom edge has not moved the offset is zero, and only
			// the rebuild has an effect.
			Vector2 wallHeightOffset = this.WallHeightOffset;

			VBarList.ForEach(b =>
			{
				b.UpdateBar(b.P1M + wallHeightOffset, b.P2M + wallHeightOffset);
			});
			HBarList.ForEach(b =>
			{
				b.UpdateBar(b.P1M + wallHeightOffset, b.P2M + wallHeightOffset);
			});
			CCBaseList.ForEach(b =>
			{
				b.UpdateSize(b.P1M + wallHeightOffset, b.P2M + wallHeightOffset);
			});

			VBarList.ForEach(b =>
			{
				b.ReCal();
			});
			HBarList.ForEach(b =>
			{
				b.ReCal();
			});
			CCBaseList.ForEach(b =>
			{
				b.ReCal();
			});
		}

		private void ReCalWidth()
		{
			// Fits the children to a new width. Vertical bars keep their relative x position,
			// while horizontal bars and fillers move an end only if it sat on the old inner edge
			// of the left or right frame bar.
			VBarList.ForEach(delegate (Bar b)
			{
				// Fraction of the old width at the bar's centre. Example: a centre at 0.6 in a
				// frame that started at 0 and was 1.2 wide gives 0.5; at a new width of 1.5 from x
				// 0 the centre becomes 0.75, and with a 0.038 mullion the bar spans 0.731 to
				// 0.769.
				float cutPercent = ((b.P1M.x + b.P2M.x) * 0.5f - P1MPre.x) / (WidthMPre);
				b.UpdateBar(new Vector2(P1M.x + cutPercent * WidthM - 0.5f * _mullionWidthM, b.P1M.y), new Vector2(P1M.x + cutPercent * WidthM + 0.5f * _mullionWidthM, b.P2M.y));
			});
			HBarList.ForEach(delegate (Bar b)
			{
				// The left end counts as on the frame when it is within FloatEpsilon of the old
				// inner edge, P1MPre.x plus frame width plus the old left offset. It then moves to
				// the new inner edge, which uses the current offset. Ends resting on a mullion
				// keep their x.
				if (Math.Abs(b.P1M.x - _frameWidthM - LeftXOffsetMPre - P1MPre.x) <= VirtualCCHelper.FloatEpsilon)
				{
					b.UpdateSize(new Vector2(P1M.x + _frameWidthM + LeftXOffsetM, b.P1M.y), b.P2M);
				}
				// The right end is tested against the old inner edge, P2MPre.x minus frame width
				// minus the old right offset.
				if (Math.Abs(b.P2M.x + _frameWidthM + RightXOffsetMPre - P2MPre.x) <= VirtualCCHelper.FloatEpsilon)
				{
					b.UpdateSize(b.P1M, new Vector2(P1M.x + WidthM - _frameWidthM - RightXOffsetM, b.P2M.y));
				}
			});
			CCBaseList.ForEach(delegate (CCBase b)
			{
				if (Math.Abs(b.P1M.x - _frameWidthM - LeftXOffsetMPre - P1MPre.x) <= VirtualCCHelper.FloatEpsilon)
				{
					b.UpdateSize(new Vector2(P1M.x + _frameWidthM + LeftXOffsetM, b.P1M.y), b.P2M);
				}
				if (Math.Abs(b.P2M.x + _frameWidthM + RightXOffsetMPre - P2MPre.x) <= VirtualCCHelper.FloatEpsilon)
				{
					b.UpdateSize(b.P1M, new Vector2(P1M.x + WidthM - _frameWidthM - RightXOffsetM, b.P2M.y));
				}
			});

			VBarList.ForEach(b =>
			{
				b.ReCal();
			});
			HBarList.ForEach(b =>
			{
				b.ReCal();
			});
			CCBaseList.ForEach(b =>
			{
				b.ReCal();
			});
		}

		private void ReCalHeight()
		{
			// Vertical counterpart of ReCalWidth. Horizontal bars keep their fraction of the
			// height, while vertical bars and fillers move only ends that sat on the inner edge of
			// the bottom or top frame bar. No X offsets apply in this direction.
			float  wallHeightOffset = WallHeightOffset.y;
			HBarList.ForEach(delegate (Bar b)
			{
				// The shift already applied by ReCalWallHeight is removed first. Example: an old
				// bottom of 0.9, old height 1.5 and a bar centre of 1.75 after a 0.1 shift give
				// (1.75 - 0.1 - 0.9) / 1.5 = 0.5; with a new bottom of 1.0 and height of 1.8 the
				// centre lands at 1.9.
				float cutPercent = ((b.P1M.y + b.P2M.y) * 0.5f - wallHeightOffset - P1MPre.y) / (HeightMPre);
				b.UpdateBar(new Vector2(b.P1M.x, P1M.y + cutPercent * HeightM - 0.5f * _mullionWidthM),
												new Vector2(b.P2M.x, P1M.y + cutPercent * HeightM + 0.5f * _mullionWidthM));
			});
			VBarList.ForEach(delegate (Bar b)
			{
				// After the shift is removed, a bottom end lying on the old inner edge, P1MPre.y
				// plus frame width, moves to the new inner edge.
				if (Math.Abs(b.P1M.y - wallHeightOffset - _frameWidthM - P1MPre.y) <= VirtualCCHelper.FloatEpsilon)
				{
					b.UpdateBar(new Vector2(b.P1M.x, P1M.y + _frameWidthM), b.P2M);
				}
				// The top end is tested as P2M.y minus the shift plus frame width equal to
				// P2MPre.y, which means it touched the old top bar's inner edge.
				if (Math.Abs(b.P2M.y - wallHeightOffset + _frameWidthM - P2MPre.y) <= VirtualCCHelper.FloatEpsilon)
				{
					b.UpdateBar(b.P1M, new Vector2(b.P2M.x, P1M.y + HeightM - _frameWidthM));
				}
			});
			CCBaseList.ForEach(delegate (CCBase b)
			{
				if (Math.Abs(b.P1M.y - wallHeightOffset - _frameWidthM - P1MPre.y) <= VirtualCCHelper.FloatEpsilon)
				{
					b.UpdateSize(new Vector2(b.P1M.x, P1M.y + _frameWidthM), b.P2M);
				}
				if (Math.Abs(b.P2M.y - wallHeightOffset + _frameWidthM - P2MPre.y) <= VirtualCCHelper.FloatEpsilon)
				{
					b.UpdateSize(b.P1M, new Vector2(b.P2M.x, P1M.y + HeightM - _frameWidthM));
				}
			});

			VBarList.ForEach(b =>
			{
				b.ReCal();
			});
			HBarList.ForEach(b =>
			{
				b.ReCal();
			});
			CCBaseList.ForEach(b =>
			{
				b.ReCal();
			});
		}

		public override bool CheckIn(Vector3 touchPt)
		{
			// Tests in screen space whether a click lands in a free spot inside the frame. It
			// returns false outside the inner area, on any inner bar, or on a filler the current
			// command cannot be combined with, and true otherwise. The frame rectangle is first
			// shrunk by 1.5 frame widths on every side, so clicks on or next to the outer bars
			// fail; with 0.038 the margin is 0.057 m.
			Vector3 p1mInScreen = Camera.main.WorldToScreenPoint(P1M3 + 1.5f * new Vector3(_frameWidthM, _frameWidthM, 0));
			Vector3 p2mInScreen = Camera.main.WorldToScreenPoint(P2M3 - 1.5f * new Vector3(_frameWidthM, _frameWidthM, 0));

			float _bar_Horizental_p1x = this.HalfMullionWidthM;
			float _bar_Vertical_p1x = this.HalfMullionWidthM;
			// The test expects the projected P1 corner to be lower-left and the P2 corner
			// upper-right on screen.
			if (touchPt.x > p1mInScreen.x &&
				touchPt.x < p2mInScreen.x &&
				touchPt.y > p1mInScreen.y &&
				touchPt.y < p2mInScreen.y)
			{
				foreach (Bar _bar in HBarList)
				{
					// Each horizontal bar's box is grown by half a mullion width above and below,
					// so clicks close to a bar count as on it.
					Vector3 p1mInScreen1 = Camera.main.WorldToScreenPoint(_bar.P1M3 + new Vector3(0, -(_bar_Horizental_p1x), 0));
					Vector3 p2mInScreen1 = Camera.main.WorldToScreenPoint(_bar.P2M3 + new Vector3(0, _bar_Horizental_p1x, 0));
					if (VirtualCCHelper.CheckPtIn(p1mInScreen1, p2mInScreen1, touchPt)) //有东西了 
					{
						return false;
					}
				}

				foreach (Bar _bar in VBarList)
				{
					// Vertical bars are grown by half a mullion width to the left and right.
					Vector3 p1mInScreen1 = Camera.main.WorldToScreenPoint(_bar.P1M3 + new Vector3(-(_bar_Vertical_p1x), 0, 0));
					Vector3 p2mInScreen1 = Camera.main.WorldToScreenPoint(_bar.P2M3 + new Vector3(_bar_Vertical_p1x, 0, 0));
					if (VirtualCCHelper.CheckPtIn(p1mInScreen1, p2mInScreen1, touchPt)) //有东西了 
					{
						return false;
					}
				}

				foreach (CCBase ccBase in CCBaseList)
				{
					Vector3 p1mInScreen2 = Camera.main.WorldToScreenPoint(ccBase.P1M3);
					Vector3 p2mInScreen2 = Camera.main.WorldToScreenPoint(ccBase.P2M3);
					// An occupied cell is accepted only in these pairs: a glass leaf over a screen
					// leaf or security frame; a screen leaf over a glass leaf or security frame; a
					// double glass leaf over a double screen leaf or security frame; a double
					// screen leaf over a double glass leaf or security frame; a security frame
					// over a glass or screen leaf. The as casts also accept derived types, and any
					// other command returns false.
					if (VirtualCCHelper.CheckPtIn(p1mInScreen2, p2mInScreen2, touchPt)) //有东西了 
					{
						if (VirtualCCHelper.CmdType == CommandType.Create_GlassLeaf)
						{
							ScreenLeaf screenLeaf = ccBase as ScreenLeaf;
							SecurityFrame securityFrame = ccBase as SecurityFrame;
							if (screenLeaf == null && securityFrame == null)
							{
								return false;
							}
						}
						else if (VirtualCCHelper.CmdType == CommandType.Create_ScreenLeaf)
						{
							GlassLeaf glassLeaf = ccBase as GlassLeaf;
							SecurityFrame securityFrame = ccBase as SecurityFrame;
							if (glassLeaf == null && securityFrame == null)
							{
								return false;
							}
						}
						else if (VirtualCCHelper.CmdType == CommandType.Create_DoubleGlassLeaf)
						{
							DoubleScreenLeaf doubleScreenLeaf = ccBase as DoubleScreenLeaf;
							SecurityFrame securityFrame = ccBase as SecurityFrame;
							if (doubleScreenLeaf == null && securityFrame == null)
							{
								return false;
							}
						}
						else if (VirtualCCHelper.CmdType == CommandType.Create_DoubleScreenLeaf)
						{
							DoubleGlassLeaf doubleGlassLeaf = ccBase as DoubleGlassLeaf;
							SecurityFrame securityFrame = ccBase as SecurityFrame;
							if (doubleGlassLeaf == null && securityFrame == null)
							{
								return false;
							}
						}
						else if (VirtualCCHelper.CmdType == CommandType.Create_SecurityFrame)
						{
							GlassLeaf glassLeaf = ccBase as GlassLeaf;
							ScreenLeaf screenLeaf = ccBase as ScreenLeaf;
							if (glassLeaf == null && screenLeaf == null)
							{
								return false;
							}
						}
						else
						{
							return false;
						}
					}
				}
				// Reached when the click is inside and touches no bar and no blocking filler.
				return true;
			}
			return false;
		}

		/// <summary>
		/// 添加门窗框条
		/// </summary>
		/// <param name="mousePosition"></param>
		/// <param name="barType"></param>
		public virtual BarStruct AddBar(Vector3 mousePosition, BarPosition barType)
		{
			// Creates a mullion at the click. GrowBar sizes it between the nearest crossing bars
			// or the frame, the result is rounded, and the bar is registered in its direction list
			// and in HVBarList. The returned struct carries the new bar and its two end
			// neighbours, which may be frame bars.
			Bar bar = null;

			Bar leftOrBottomObj = null;
			Bar rightOrTopObj = null;

			if (barType == BarPosition.Horizental)
			{
				Vector2 barP1 = Vector2.zero;
				Vector2 barP2 = Vector2.zero;
				GrowBar(ref barP1, ref barP2, out leftOrBottomObj, out rightOrTopObj, LineBarType.Horizental, mousePosition);

				barP1 = VirtualCCHelper.RoundM(barP1);
				barP2 = VirtualCCHelper.RoundM(barP2);

				// Horizontal mullions are cut square and are as thick as the mullion profile,
				// 0.038 high with the default preset.
				bar = new Bar(BarPosition.Horizental, BarCutType.Cut90, barP1, barP2, _mullionWidthM);
				HBarList.Add(bar);
				HVBarList.Add(bar);


				// A horizontal bar that ends on a vertical mullion goes into that mullion's
				// RightList, and the mullion into the bar's LeftList. The links are two-way, and
				// the outer frame bars are never linked.
				if (leftOrBottomObj != leftBar)
				{
					bar.LeftList.Add(leftOrBottomObj);
					leftOrBottomObj.RightList.Add(bar);
				}
				if (rightOrTopObj != rightBar)
				{
					bar.RightList.Add(rightOrTopObj);
					rightOrTopObj.LeftList.Add(bar);
				}
			}
			else if (barType == BarPosition.Vertical)
			{
				Vector2 barP1 = Vector2.zero;
				Vector2 barP2 = Vector2.zero;

				GrowBar(ref barP1, ref barP2, out leftOrBottomObj, out rightOrTopObj, LineBarType.Vertical, mousePosition);

				barP1 = VirtualCCHelper.RoundM(barP1);
				barP2 = VirtualCCHelper.RoundM(barP2);

				bar = new Bar(BarPosition.Vertical, BarCutType.Cut90, barP1, barP2, _mullionWidthM);
				VBarList.Add(bar);
				HVBarList.Add(bar);
				// Vertical bars link through the Up and Down lists instead, skipping the bottom
				// and top frame bars.
				if (leftOrBottomObj != bottomBar)
				{
					bar.DownList.Add(leftOrBottomObj);
					leftOrBottomObj.UpList.Add(bar);
				}
				if (rightOrTopObj != topBar)
				{
					bar.UpList.Add(rightOrTopObj);
					rightOrTopObj.DownList.Add(bar);
				}
			}
			else
			{

			}
			if (bar != null)
			{
				bar.OwnFrame = this;
				bar.OwnElement = bar;
			}

			// For any other position the bar stays null and this list holds two nulls. Otherwise
			// it holds exactly the two end neighbours.
			List<CCBase> ccbaseList = new List<CCBase>();
			ccbaseList.Add(leftOrBottomObj);
			ccbaseList.Add(rightOrTopObj);

			return new BarStruct(bar, ccbaseList);
		}

		/// <summary>
		/// 添加玻璃
		/// </summary>
		/// <param name="mousePosition"></param>
		/// <returns></returns>
		public virtual CCBaseStruct AddGlass(Vector3 mousePosition)
		{
			// Fills the cell around the click with fixed glass. GrowGlass finds the cell and its
			// four bounding bars, and each bounding inner bar records the pane in the list that
			// faces it. The other Add methods below follow the same steps with a different filler.
			Vector2 ccPt1 = Vector2.zero;
			Vector2 ccPt2 = Vector2.zero;
			Bar leftObj = null;
			Bar rightObj = null;
			Bar upObj = null;
			Bar downObj = null;

			GrowGlass(ref ccPt1, ref ccPt2, mousePosition, out leftObj, out rightObj, out upObj, out downObj);

			ccPt1 = VirtualCCHelper.RoundM(ccPt1);
			ccPt2 = VirtualCCHelper.RoundM(ccPt2);

			Glass glass = new Glass(ccPt1, ccPt2);

			CCBaseList.Add(glass);

			// Linking is by side: the left neighbour's RightList, the right neighbour's LeftList,
			// the upper neighbour's DownList and the lower neighbour's UpList. Frame bars are
			// recognised by reference and skipped.
			if (leftObj != leftBar)
			{
				leftObj.RightList.Add(glass);
			}
			if (rightObj != rightBar)
			{
				rightObj.LeftList.Add(glass);
			}
			if (upObj != topBar)
			{
				upObj.DownList.Add(glass);
			}
			if (downObj != bottomBar)
			{
				downObj.UpList.Add(glass);
			}
			if (glass != null)
			{
				glass.OwnFrame = this;
				glass.OwnElement = glass;
			}

			// GrowGlass starts from the frame bars, so once CalFrame has run all four neighbours
			// are set and the list gets four entries.
			List<CCBase> ccbaseList = new List<CCBase>();
			if (leftObj != null)
			{
				ccbaseList.Add(leftObj);
			}
			if (rightObj != null)
			{
				ccbaseList.Add(rightObj);
			}
			if (upObj != null)
			{
				ccbaseList.Add(upObj);
			}
			if (downObj != null)
			{
				ccbaseList.Add(downObj);
			}

			return new CCBaseStruct(glass, ccbaseList);
		}

		/// <summary>
		/// 添加玻璃扇
		/// </summary>
		/// <param name="mousePosition"></param>
		/// <returns></returns>
		public virtual CCBaseStruct AddGlassLeaf(Vector3 mousePosition)
		{
			// Same cell search and linking as AddGlass, but the glass leaf is built with the leaf
			// profile width, 75 mm by default.
			Vector2 ccPt1 = Vector2.zero;
			Vector2 ccPt2 = Vector2.zero;
			Bar leftObj = null;
			Bar rightObj = null;
			Bar upObj = null;
			Bar downObj = null;

			GrowGlass(ref ccPt1, ref ccPt2, mousePosition, out leftObj, out rightObj, out upObj, out downObj);

			ccPt1 = VirtualCCHelper.RoundM(ccPt1);
			ccPt2 = VirtualCCHelper.RoundM(ccPt2);

			GlassLeaf glassLeaf = new GlassLeaf(ccPt1, ccPt2, _leafWidthM);

			CCBaseList.Add(glassLeaf);
			if (leftObj != leftBar)
			{
				leftObj.RightList.Add(glassLeaf);
			}
			if (rightObj != rightBar)
			{
				rightObj.LeftList.Add(glassLeaf);
			}
			if (upObj != topBar)
			{
				upObj.DownList.Add(glassLeaf);
			}
			if (downObj != bottomBar)
			{
				downObj.UpList.Add(glassLeaf);
			}
			if (glassLeaf != null)
			{
				glassLeaf.OwnFrame = this;
				glassLeaf.OwnElement = glassLeaf;
			}

			List<CCBase> ccbaseList = new List<CCBase>();
			if (leftObj != null)
			{
				ccbaseList.Add(leftObj);
			}
			if (rightObj != null)
			{
				ccbaseList.Add(rightObj);
			}
			if (upObj != null)
			{
				ccbaseList.Add(upObj);
			}
			if (downObj != null)
			{
				ccbaseList.Add(downObj);
			}

			return new CCBaseStruct(glassLeaf, ccbaseList);
		}

		/// <summary>
		/// 添加纱窗扇
		/// </summary>
		/// <param name="mousePosition"></param>
		/// <returns></returns>
		public virtual CCBaseStruct AddScreenLeaf(Vector3 mousePosition)
		{
			// Screen leaf variant, also sized by the leaf width. CheckIn lets this command place
			// it over a glass leaf or security frame already in the cell.
			Vector2 ccPt1 = Vector2.zero;
			Vector2 ccPt2 = Vector2.zero;
			Bar leftObj = null;
			Bar rightObj = null;
			Bar upObj = null;
			Bar downObj = null;

			GrowGlass(ref ccPt1, ref ccPt2, mousePosition, out leftObj, out rightObj, out upObj, out downObj);

			ccPt1 = VirtualCCHelper.RoundM(ccPt1);
			ccPt2 = VirtualCCHelper.RoundM(ccPt2);

			ScreenLeaf screenLeaf = new ScreenLeaf(ccPt1, ccPt2, _leafWidthM);


			CCBaseList.Add(screenLeaf);

			if (leftObj != leftBar)
			{
				leftObj.RightList.Add(screenLeaf);
			}
			if (rightObj != rightBar)
			{
				rightObj.LeftList.Add(screenLeaf);
			}
			if (upObj != topBar)
			{
				upObj.DownList.Add(screenLeaf);
			}
			if (downObj != bottomBar)
			{
				downObj.UpList.Add(screenLeaf);
			}
			if (screenLeaf != null)
			{
				screenLeaf.OwnFrame = this;
				screenLeaf.OwnElement = screenLeaf;
			}

			List<CCBase> ccbaseList = new List<CCBase>();
			if (leftObj != null)
			{
				ccbaseList.Add(leftObj);
			}
			if (rightObj != null)
			{
				ccbaseList.Add(rightObj);
			}
			if (upObj != null)
			{
				ccbaseList.Add(upObj);
			}
			if (downObj != null)
			{
				ccbaseList.Add(downObj);
			}

			return new CCBaseStruct(screenLeaf, ccbaseList);
		}

		/// <summary>
		/// 添加玻璃子窗
		/// </summary>
		/// <param name="mousePosition"></param>
		/// <returns></returns>
		public virtual CCBaseStruct AddLeafInLeaf(Vector3 mousePosition)
		{
			// Leaf-in-leaf variant built with the leaf width. Like every filler here it joins
			// CCBaseList, so later ReCal passes move and rescale it with the frame.
			Vector2 ccPt1 = Vector2.zero;
			Vector2 ccPt2 = Vector2.zero;
			Bar leftObj = null;
			Bar rightObj = null;
			Bar upObj = null;
			Bar downObj = null;

			GrowGlass(ref ccPt1, ref ccPt2, mousePosition, out leftObj, out rightObj, out upObj, out downObj);

			ccPt1 = VirtualCCHelper.RoundM(ccPt1);
			ccPt2 = VirtualCCHelper.RoundM(ccPt2);

			LeafInLeaf LeafInLeaf = new LeafInLeaf(ccPt1, ccPt2, _leafWidthM);

			CCBaseList.Add(LeafInLeaf);

			if (leftObj != leftBar)
			{
				leftObj.RightList.Add(LeafInLeaf);
			}
			if (rightObj != rightBar)
			{
				rightObj.LeftList.Add(LeafInLeaf);
			}
			if (upObj != topBar)
			{
				upObj.DownList.Add(LeafInLeaf);
			}
			if (downObj != bottomBar)
			{
				downObj.UpList.Add(LeafInLeaf);
			}
			if (LeafInLeaf != null)
			{
				LeafInLeaf.OwnFrame = this;
				LeafInLeaf.OwnElement = LeafInLeaf;
			}

			List<CCBase> ccbaseList = new List<CCBase>();
			if (leftObj != null)
			{
				ccbaseList.Add(leftObj);
			}
			if (rightObj != null)
			{
				ccbaseList.Add(rightObj);
			}
			if (upObj != null)
			{
				ccbaseList.Add(upObj);
			}
			if (downObj != null)
			{
				ccbaseList.Add(downObj);
			}

			return new CCBaseStruct(LeafInLeaf, ccbaseList);
		}

		/// <summary>
		/// 添加防盗窗
		/// </summary>
		/// <param name="_securityParameter"></param>
		/// <returns></returns>
		public virtual CCBaseStruct AddSecurityFrame(SecurityParameter _securityParameter)
		{
			// Takes its click position from the parameter's WorldPos. The profile is half the leaf
			// width (0.0375 m with the default 75 mm leaf), and the parameter's Count is passed to
			// the new security frame.
			var mousePosition = _securityParameter.WorldPos;
			Vector2 ccPt1 = Vector2.zero;
			Vector2 ccPt2 = Vector2.zero;
			Bar leftObj = null;
			Bar rightObj = null;
			Bar upObj = null;
			Bar downObj = null;

			GrowGlass(ref ccPt1, ref ccPt2, mousePosition, out leftObj, out rightObj, out upObj, out downObj);

			ccPt1 = VirtualCCHelper.RoundM(ccPt1);
			ccPt2 = VirtualCCHelper.RoundM(ccPt2);

			SecurityFrame securityFrame = new SecurityFrame(ccPt1, ccPt2, _leafWidthM * 0.5f, _securityParameter.Count);

			CCBaseList.Add(securityFrame);

			if (leftObj != leftBar)
			{
				leftObj.RightList.Add(securityFrame);
			}
			if (rightObj != rightBar)
			{
				rightObj.LeftList.Add(securityFrame);
			}
			if (upObj != topBar)
			{
				upObj.DownList.Add(securityFrame);
			}
			if (downObj != bottomBar)
			{
				downObj.UpList.Add(securityFrame);
			}
			if (securityFrame != null)
			{
				securityFrame.OwnFrame = this;
				securityFrame.OwnElement = securityFrame;
			}

			List<CCBase> ccbaseList = new List<CCBase>();
			if (leftObj != null)
			{
				ccbaseList.Add(leftObj);
			}
			if (rightObj != null)
			{
				ccbaseList.Add(rightObj);
			}
			if (upObj != null)
			{
				ccbaseList.Add(upObj);
			}
			if (downObj != null)
			{
				ccbaseList.Add(downObj);
			}

			return new CCBaseStruct(securityFrame, ccbaseList);
		}

		/// <summary>
		/// 添加纱窗
		/// </summary>
		/// <param name="mousePosition"></param>
		/// <returns></returns>
		public virtual CCBaseStruct AddFlyScreen(Vector3 mousePosition)
		{
			// Fly screen variant. Like plain glass it receives only the two corners and no profile
			// width.
			Vector2 ccPt1 = Vector2.zero;
			Vector2 ccPt2 = Vector2.zero;
			Bar leftObj = null;
			Bar rightObj = null;
			Bar upObj = null;
			Bar downObj = null;

			GrowGlass(ref ccPt1, ref ccPt2, mousePosition, out leftObj, out rightObj, out upObj, out downObj);

			ccPt1 = VirtualCCHelper.RoundM(ccPt1);
			ccPt2 = VirtualCCHelper.RoundM(ccPt2);

			FlyScreen flyScreen = new FlyScreen(ccPt1, ccPt2);

			CCBaseList.Add(flyScreen);

			if (leftObj != leftBar)
			{
				leftObj.RightList.Add(flyScreen);
			}
			if (rightObj != rightBar)
			{
				rightObj.LeftList.Add(flyScreen);
			}
			if (upObj != topBar)
			{
				upObj.DownList.Add(flyScreen);
			}
			if (downObj != bottomBar)
			{
				downObj.UpList.Add(flyScreen);
			}
			if (flyScreen != null)
			{
				flyScreen.OwnFrame = this;
				flyScreen.OwnElement = flyScreen;
			}

			List<CCBase> ccbaseList = new List<CCBase>();
			if (leftObj != null)
			{
				ccbaseList.Add(leftObj);
			}
			if (rightObj != null)
			{
				ccbaseList.Add(rightObj);
			}
			if (upObj != null)
			{
				ccbaseList.Add(upObj);
			}
			if (downObj != null)
			{
				ccbaseList.Add(downObj);
			}

			return new CCBaseStruct(flyScreen, ccbaseList);
		}

		/// <summary>
		/// 添加墙
		/// </summary>
		/// <param name="mousePosition"></param>
		/// <returns></returns>
		public virtual CCBaseStruct AddWall(Vector3 mousePosition)
		{
			// Puts a wall panel in the cell. Apart from the filler type it behaves like AddGlass,
			// including the links to neighbouring inner bars.
			Vector2 ccPt1 = Vector2.zero;
			Vector2 ccPt2 = Vector2.zero;
			Bar leftObj = null;
			Bar rightObj = null;
			Bar upObj = null;
			Bar downObj = null;

			GrowGlass(ref ccPt1, ref ccPt2, mousePosition, out leftObj, out rightObj, out upObj, out downObj);

			ccPt1 = VirtualCCHelper.RoundM(ccPt1);
			ccPt2 = VirtualCCHelper.RoundM(ccPt2);

			Wall wall = new Wall(ccPt1, ccPt2);


			CCBaseList.Add(wall);

			if (leftObj != leftBar)
			{
				leftObj.RightList.Add(wall);
			}
			if (rightObj != rightBar)
			{
				rightObj.LeftList.Add(wall);
			}
			if (upObj != topBar)
			{
				upObj.DownList.Add(wall);
			}
			if (downObj != bottomBar)
			{
				downObj.UpList.Add(wall);
			}
			if (wall != null)
			{
				wall.OwnFrame = this;
				wall.OwnElement = wall;
			}

			List<CCBase> ccbaseList = new List<CCBase>();
			if (leftObj != null)
			{
				ccbaseList.Add(leftObj);
			}
			if (rightObj != null)
			{
				ccbaseList.Add(rightObj);
			}
			if (upObj != null)
			{
				ccbaseList.Add(upObj);
			}
			if (downObj != null)
			{
				ccbaseList.Add(downObj);
			}

			return new CCBaseStruct(wall, ccbaseList);
		}

		/// <summary>
		/// 添加双玻璃扇
		/// </summary>
		/// <param name="mousePosition"></param>
		/// <returns></returns>
		public virtual CCBaseStruct AddDoubleGlassLeaf(Vector3 mousePosition)
		{
			// Double glass leaf built with the leaf width. CheckIn allows this command over a
			// double screen leaf or security frame.
			Vector2 ccPt1 = Vector2.zero;
			Vector2 ccPt2 = Vector2.zero;
			Bar leftObj = null;
			Bar rightObj = null;
			Bar upObj = null;
			Bar downObj = null;

			GrowGlass(ref ccPt1, ref ccPt2, mousePosition, out leftObj, out rightObj, out upObj, out downObj);

			ccPt1 = VirtualCCHelper.RoundM(ccPt1);
			ccPt2 = VirtualCCHelper.RoundM(ccPt2);

			DoubleGlassLeaf doubleGlassLeaf = new DoubleGlassLeaf(ccPt1, ccPt2, _leafWidthM);

			CCBaseList.Add(doubleGlassLeaf);

			if (leftObj != leftBar)
			{
				leftObj.RightList.Add(doubleGlassLeaf);
			}
			if (rightObj != rightBar)
			{
				rightObj.LeftList.Add(doubleGlassLeaf);
			}
			if (upObj != topBar)
			{
				upObj.DownList.Add(doubleGlassLeaf);
			}
			if (downObj != bottomBar)
			{
				downObj.UpList.Add(doubleGlassLeaf);
			}
			if (doubleGlassLeaf != null)
			{
				doubleGlassLeaf.OwnFrame = this;
				doubleGlassLeaf.OwnElement = doubleGlassLeaf;
			}

			List<CCBase> ccbaseList = new List<CCBase>();
			if (leftObj != null)
			{
				ccbaseList.Add(leftObj);
			}
			if (rightObj != null)
			{
				ccbaseList.Add(rightObj);
			}
			if (upObj != null)
			{
				ccbaseList.Add(upObj);
			}
			if (downObj != null)
			{
				ccbaseList.Add(downObj);
			}

			return new CCBaseStruct(doubleGlassLeaf, ccbaseList);
		}

		/// <summary>
		/// 添加双纱窗扇
		/// </summary>
		/// <param name="mousePosition"></param>
		/// <returns></returns>
		public virtual CCBaseStruct AddDoubleScreenLeaf(Vector3 mousePosition)
		{
			// Double screen leaf built with the leaf width. Its CheckIn pairing mirrors that of
			// the double glass leaf.
			Vector2 ccPt1 = Vector2.zero;
			Vector2 ccPt2 = Vector2.zero;
			Bar leftObj = null;
			Bar rightObj = null;
			Bar upObj = null;
			Bar downObj = null;

			GrowGlass(ref ccPt1, ref ccPt2, mousePosition, out leftObj, out rightObj, out upObj, out downObj);

			ccPt1 = VirtualCCHelper.RoundM(ccPt1);
			ccPt2 = VirtualCCHelper.RoundM(ccPt2);

			DoubleScreenLeaf doubleScreenLeaf = new DoubleScreenLeaf(ccPt1, ccPt2, _leafWidthM);

			CCBaseList.Add(doubleScreenLeaf);

			if (leftObj != leftBar)
			{
				leftObj.RightList.Add(doubleScreenLeaf);
			}
			if (rightObj != rightBar)
			{
				rightObj.LeftList.Add(doubleScreenLeaf);
			}
			if (upObj != topBar)
			{
				upObj.DownList.Add(doubleScreenLeaf);
			}
			if (downObj != bottomBar)
			{
				downObj.UpList.Add(doubleScreenLeaf);
			}
			if (doubleScreenLeaf != null)
			{
				doubleScreenLeaf.OwnFrame = this;
				doubleScreenLeaf.OwnElement = doubleScreenLeaf;
			}

			List<CCBase> ccbaseList = new List<CCBase>();
			if (leftObj != null)
			{
				ccbaseList.Add(leftObj);
			}
			if (rightObj != null)
			{
				ccbaseList.Add(rightObj);
			}
			if (upObj != null)
			{
				ccbaseList.Add(upObj);
			}
			if (downObj != null)
			{
				ccbaseList.Add(downObj);
			}


			return new CCBaseStruct(doubleScreenLeaf, ccbaseList);
		}

		/// <summary>
		/// 添加玻璃推拉窗扇
		/// </summary>
		/// <param name="mousePosition"></param>
		/// <returns></returns>
		public virtual CCBaseStruct AddGlassSash(Vector3 mousePosition)
		{
			// Sliding glass sash sized by the leaf width. Its corners are the cell's inner edges,
			// so it never overlaps the bounding bars.
			Vector2 ccPt1 = Vector2.zero;
			Vector2 ccPt2 = Vector2.zero;
			Bar leftObj = null;
			Bar rightObj = null;
			Bar upObj = null;
			Bar downObj = null;

			GrowGlass(ref ccPt1, ref ccPt2, mousePosition, out leftObj, out rightObj, out upObj, out downObj);

			ccPt1 = VirtualCCHelper.RoundM(ccPt1);
			ccPt2 = VirtualCCHelper.RoundM(ccPt2);

			GlassSash glassSash = new GlassSash(ccPt1, ccPt2, _leafWidthM);

			CCBaseList.Add(glassSash);

			if (leftObj != leftBar)
			{
				leftObj.RightList.Add(glassSash);
			}
			if (rightObj != rightBar)
			{
				rightObj.LeftList.Add(glassSash);
			}
			if (upObj != topBar)
			{
				upObj.DownList.Add(glassSash);
			}
			if (downObj != bottomBar)
			{
				downObj.UpList.Add(glassSash);
			}
			if (glassSash != null)
			{
				glassSash.OwnFrame = this;
				glassSash.OwnElement = glassSash;
			}

			List<CCBase> ccbaseList = new List<CCBase>();
			if (leftObj != null)
			{
				ccbaseList.Add(leftObj);
			}
			if (rightObj != null)
			{
				ccbaseList.Add(rightObj);
			}
			if (upObj != null)
			{
				ccbaseList.Add(upObj);
			}
			if (downObj != null)
			{
				ccbaseList.Add(downObj);
			}


			return new CCBaseStruct(glassSash, ccbaseList);
		}

		/// <summary>
		/// 添加折叠门扇
		/// </summary>
		/// <param name="mousePosition"></param>
		/// <returns></returns>
		public virtual CCBaseStruct AddFoldLeaf(Vector3 mousePosition)
		{
			// Folding leaf variant built with the leaf width, then linked and returned like the
			// other fillers.
			Vector2 ccPt1 = Vector2.zero;
			Vector2 ccPt2 = Vector2.zero;
			Bar leftObj = null;
			Bar rightObj = null;
			Bar upObj = null;
			Bar downObj = null;

			GrowGlass(ref ccPt1, ref ccPt2, mousePosition, out leftObj, out rightObj, out upObj, out downObj);

			ccPt1 = VirtualCCHelper.RoundM(ccPt1);
			ccPt2 = VirtualCCHelper.RoundM(ccPt2);

			FoldLeaf glassSash = new FoldLeaf(ccPt1, ccPt2, _leafWidthM);

			CCBaseList.Add(glassSash);

			if (leftObj != leftBar)
			{
				leftObj.RightList.Add(glassSash);
			}
			if (rightObj != rightBar)
			{
				rightObj.LeftList.Add(glassSash);
			}
			if (upObj != topBar)
			{
				upObj.DownList.Add(glassSash);
			}
			if (downObj != bottomBar)
			{
				downObj.UpList.Add(glassSash);
			}
			if (glassSash != null)
			{
				glassSash.OwnFrame = this;
				glassSash.OwnElement = glassSash;
			}

			List<CCBase> ccbaseList = new List<CCBase>();
			if (leftObj != null)
			{
				ccbaseList.Add(leftObj);
			}
			if (rightObj != null)
			{
				ccbaseList.Add(rightObj);
			}
			if (upObj != null)
			{
				ccbaseList.Add(upObj);
			}
			if (downObj != null)
			{
				ccbaseList.Add(downObj);
			}


			return new CCBaseStruct(glassSash, ccbaseList);
		}

		/// <summary>
		/// 添加下滑纱推拉窗扇
		/// </summary>
		/// <param name="mousePosition"></param>
		/// <returns></returns>
		public virtual CCBaseStruct AddScreenSash(Vector3 mousePosition)
		{
			// Sliding screen sash built with the leaf width. The returned struct pairs it with its
			// four bounding bars.
			Vector2 ccPt1 = Vector2.zero;
			Vector2 ccPt2 = Vector2.zero;
			Bar leftObj = null;
			Bar rightObj = null;
			Bar upObj = null;
			Bar downObj = null;

			GrowGlass(ref ccPt1, ref ccPt2, mousePosition, out leftObj, out rightObj, out upObj, out downObj);

			ccPt1 = VirtualCCHelper.RoundM(ccPt1);
			ccPt2 = VirtualCCHelper.RoundM(ccPt2);

			ScreenSash screenSash = new ScreenSash(ccPt1, ccPt2, _leafWidthM);


			CCBaseList.Add(screenSash);

			if (leftObj != leftBar)
			{
				leftObj.RightList.Add(screenSash);
			}
			if (rightObj != rightBar)
			{
				rightObj.LeftList.Add(screenSash);
			}
			if (upObj != topBar)
			{
				upObj.DownList.Add(screenSash);
			}
			if (downObj != bottomBar)
			{
				downObj.UpList.Add(screenSash);
			}
			if (screenSash != null)
			{
				screenSash.OwnFrame = this;
				screenSash.OwnElement = screenSash;
			}

			List<CCBase> ccbaseList = new List<CCBase>();
			if (leftObj != null)
			{
				ccbaseList.Add(leftObj);
			}
			if (rightObj != null)
			{
				ccbaseList.Add(rightObj);
			}
			if (upObj != null)
			{
				ccbaseList.Add(upObj);
			}
			if (downObj != null)
			{
				ccbaseList.Add(downObj);
			}


			return new CCBaseStruct(screenSash, ccbaseList);
		}

		public virtual void GrowBar(ref Vector2 _barP1, ref Vector2 _barP2, out Bar minBar, out Bar maxBar, LineBarType _barType, Vector3 mousePosition)
		{
			// Works out the extent of a new mullion at the click and returns the bars at its two
			// ends through minBar and maxBar. A horizontal bar spans from the nearest vertical bar
			// left of the click to the nearest one right of it, among vertical bars crossing the
			// click's height, and falls back to the frame's inner edges; a vertical bar does the
			// same with horizontal bars. Its thickness is the mullion width centred on the click,
			// optionally snapped to an existing parallel bar.
			Vector3 worldPos = mousePosition;

			if (_barType == LineBarType.Horizental)
			{
				//和边框相关
				float x1Max = (this.P1M.x + _frameWidthM + this.LeftXOffsetM);
				// The starting bounds are the inner edges of the side frame bars, including the X
				// offsets. Any vertical bar found closer to the click narrows them.
				float x2Min = (this.P2M.x - _frameWidthM - this.RightXOffsetM);
				Bar _attachLeftBar = leftBar;
				Bar _attachRightBar = rightBar;

				VBarList.ForEach(x =>
				{
					// Only vertical bars that reach past the click's height can bound a horizontal
					// bar.
					if (x.P1M.y < worldPos.y)
					{
						if (x.P2M.y > worldPos.y)
						{
							// A bar whose right edge lies left of the click pushes the left bound
							// right. The furthest such edge wins.
							if (x.P2M.x < worldPos.x)
							{
								if (x.P2M.x > x1Max)
								{
									x1Max = x.P2M.x;
									_attachLeftBar = x;
								}
							}

							// For the right bound the test is on the bar's right edge, but the
							// bound taken is its left edge. The nearest such left edge wins.
							if (x.P2M.x > worldPos.x)
							{
								if (x.P1M.x < x2Min)
								{
									x2Min = x.P1M.x;
									_attachRightBar = x;
								}
							}
						}
					}
				});

				// Example: frame (0, 0)-(1.2, 1.5) with width 0.038, one vertical bar at x 0.581
				// to 0.619 spanning the height, and a click at (0.3, 0.8). The new bar spans x
				// 0.038 to 0.581 and y 0.781 to 0.819, with leftBar and that vertical bar at its
				// ends.
				_barP1.x = x1Max;
				_barP2.x = x2Min;

				_barP1.y = worldPos.y - this._mullionWidthM * 0.5f;
				_barP2.y = worldPos.y + this._mullionWidthM * 0.5f;

				if (VirtualCCHelper.AutoAdsorptive)
				{
					// With snapping on, the horizontal bar whose scene object lies closest to the
					// click in y, within BarAdsorptiveValue, sets the new centre instead; this
					// reads transform positions, not P1M/P2M. Example: a click at y 1.02, a bar at
					// 1.00 and a threshold of 0.05 give a centre of 1.00.
					Bar _attachMinBar = HBarList.Where(x => Math.Abs(x.AttachObject.transform.position.y - worldPos.y) < VirtualCCHelper.ParaConfig.BarAdsorptiveValue).OrderBy(x => Math.Abs(x.AttachObject.transform.position.y - worldPos.y)).ToList().FirstOrDefault();
					//鼠标自动吸附
					if (_attachMinBar != null)
					{
						_barP1.y = _attachMinBar.AttachObject.transform.position.y - this._mullionWidthM * 0.5f;
						_barP2.y = _attachMinBar.AttachObject.transform.position.y + this._mullionWidthM * 0.5f;
					}
				}
				minBar = _attachLeftBar;
				maxBar = _attachRightBar;
			}
			else if (_barType == LineBarType.Vertical)
			{
				// Vertical bounds use the inner edges of the bottom and top frame bars, and no
				// offset applies vertically.
				float y1Max = (this.P1M.y + _frameWidthM);
				float y2Min = (this.P2M.y - _frameWidthM);
				Bar _attachBottomBar = bottomBar;
				Bar _attachTopBar = topBar;

				HBarList.ForEach(x =>
				{
					if (x.P1M.x < worldPos.x)
					{
						if (x.P2M.x > worldPos.x)
						{
							if (x.P2M.y < worldPos.y)
							{
								if (x.P2M.y > y1Max)
								{
									y1Max = x.P2M.y;
									_attachBottomBar = x;
								}
							}

							if (x.P2M.y > worldPos.y)
							{
								if (x.P1M.y < y2Min)
								{
									y2Min = x.P1M.y;
									_attachTopBar = x;
								}
							}
						}
					}
				});

				_barP1.y = y1Max;
				_barP2.y = y2Min;

				_barP1.x = worldPos.x - this._mullionWidthM * 0.5f;
				_barP2.x = worldPos.x + this._mullionWidthM * 0.5f;

				if (VirtualCCHelper.AutoAdsorptive)
				{
					Bar _attachMinBar = VBarList.Where(x => Math.Abs(x.AttachObject.transform.position.x - worldPos.x) < VirtualCCHelper.ParaConfig.BarAdsorptiveValue).OrderBy(x => Math.Abs(x.AttachObject.transform.position.x - worldPos.x)).ToList().FirstOrDefault();
					//鼠标自动吸附
					if (_attachMinBar != null)
					{
						_barP1.x = _attachMinBar.AttachObject.transform.position.x - this._mullionWidthM * 0.5f;
						_barP2.x = _attachMinBar.AttachObject.transform.position.x + this._mullionWidthM * 0.5f;
					}
				}
				minBar = _attachBottomBar;
				maxBar = _attachTopBar;
			}
			else
			{
				// Fallback for any other bar type: a horizontal extent bounded by vertical bars of
				// any height and by the frame edges without X offsets, with no snapping.
				float x1Max = (this.P1M.x + _frameWidthM);
				float x2Min = (this.P2M.x - _frameWidthM);
				Bar _attachLeftBar = leftBar;
				Bar _attachRightBar = rightBar;

				VBarList.ForEach(x =>
				{
					if (x.P2M.x < worldPos.x)
					{
						_attachLeftBar = (x.P2M.x > x1Max) ? x : _attachLeftBar;
						x1Max = (x.P2M.x > x1Max) ? x.P2M.x : x1Max;

					}

					if (x.P2M.x > worldPos.x)
					{
						_attachRightBar = (x.P1M.x < x2Min) ? x : _attachRightBar;
						x2Min = (x.P1M.x < x2Min) ? x.P1M.x : x2Min;
					}
				});

				_barP1.x = x1Max;
				_barP2.x = x2Min;

				_barP1.y = worldPos.y - this._mullionWidthM * 0.5f;
				_barP2.y = worldPos.y + this._mullionWidthM * 0.5f;

				minBar = _attachLeftBar;
				maxBar = _attachRightBar;
			}
		}

		public virtual void GrowGlass(ref Vector2 _barP1, ref Vector2 _barP2, Vector3 mousePosition, out Bar leftObj, out Bar rightObj, out Bar upObj, out Bar downObj)
		{
			// Finds the cell around the click and its four bounding bars. Left and right come from
			// vertical bars crossing the click's height, up and down from horizontal bars crossing
			// its x, each falling back to the frame bars' inner edges. Only the left and right
			// bounds include the X offsets.
			Vector3 worldPos = mousePosition;

			//和边框相关
			float x1Max = (this.P1M.x + _frameWidthM + this.LeftXOffsetM);
			float x2Min = (this.P2M.x - _frameWidthM - this.RightXOffsetM);
			Bar left = leftBar;
			Bar right = rightBar;
			Bar up = topBar;
			Bar down = bottomBar;

			VBarList.ForEach(x =>
			{
				if (x.P1M.y < worldPos.y)
				{
					if (x.P2M.y > worldPos.y)
					{
						if (x.P2M.x < worldPos.x)
						{
							if (x.P2M.x > x1Max)
							{
								x1Max = x.P2M.x;
								left = x;
							}
						}
						if (x.P2M.x > worldPos.x)
						{
							if (x.P1M.x < x2Min)
							{
								x2Min = x.P1M.x;
								right = x;
							}
						}
					}
				}
			});

			// The cell's x range runs between the facing edges: the left bar's right edge and the
			// right bar's left edge.
			_barP1.x = x1Max;
			_barP2.x = x2Min;

			// The vertical search starts at the inner edges of the bottom and top frame bars.
			float y1Max = (this.P1M.y + _frameWidthM);
			float y2Min = (this.P2M.y - _frameWidthM);
			HBarList.ForEach(x =>
			{
				if (x.P1M.x < worldPos.x)
				{
					if (x.P2M.x > worldPos.x)
					{
						if (x.P2M.y < worldPos.y)
						{
							if (x.P2M.y > y1Max)
							{
								y1Max = x.P2M.y;
								down = x;
							}
						}

						if (x.P2M.y > worldPos.y)
						{
							if (x.P1M.y < y2Min)
							{
								y2Min = x.P1M.y;
								up = x;
							}
						}
					}
				}
			});

			// Example: frame (0, 0)-(1.2, 1.5) with a 0.038 profile and a horizontal bar at y
			// 0.731 to 0.769 spanning the width. A click at (0.6, 1.0) gives the cell (0.038,
			// 0.769)-(1.162, 1.462), bounded below by that bar.
			_barP1.y = y1Max;
			_barP2.y = y2Min;

			leftObj = left;
			rightObj = right;
			upObj = up;
			downObj = down;
		}

		public void DelJoinBarCorner(GameObject gameObject)
		{
			// Removes every join bar and corner group whose scene object is the given GameObject
			// from all eight lists, so nothing stale is left in the Total lists that ReCal walks.
			// A null argument does nothing.
			if (gameObject == null)
			{
				return;
			}

			// RemoveAll also drops duplicate entries, and a list with no match is left unchanged.
			JoinBarTotalList.RemoveAll(x => x.AttachObject == gameObject);
			JoinBarLeftList.RemoveAll(x => x.AttachObject == gameObject);
			JoinBarUpList.RemoveAll(x => x.AttachObject == gameObject);
			JoinBarRightList.RemoveAll(x => x.AttachObject == gameObject);


			CornerBarLeftList.RemoveAll(x => x.AttachObject == gameObject);
			CornerBarRightList.RemoveAll(x => x.AttachObject == gameObject);
			CornerBarUpList.RemoveAll(x => x.AttachObject == gameObject);
			CornerBarTotalList.RemoveAll(x => x.AttachObject == gameObject);
		}

		public virtual Glass GetGlass(Vector3 mousePosition)
		{
			// Computes the glass a click would create, with the same cell search and rounding as
			// AddGlass. It adds the glass to no list and links it to no bar, so the frame is left
			// unchanged.
			Vector2 ccPt1 = Vector2.zero;
			Vector2 ccPt2 = Vector2.zero;
			Bar leftObj = null;
			Bar rightObj = null;
			Bar upObj = null;
			Bar downObj = null;

			GrowGlass(ref ccPt1, ref ccPt2, mousePosition, out leftObj, out rightObj, out upObj, out downObj);

			ccPt1 = VirtualCCHelper.RoundM(ccPt1);
			ccPt2 = VirtualCCHelper.RoundM(ccPt2);

			Glass glass = new Glass(ccPt1, ccPt2);

			return glass;
		}
		#endregion
	}
}
