/*
 * Turns a toggle into the start of frame creation. Switching it on records the command type and
 * fades in one of two sizing panels: the small one when VirtualCCHelper.ReleationMap is empty, the
 * large one otherwise. When a panel reports a size while type is Create_Frame, the view first
 * sends an offset update for the frame the new one depends on. After 0.1 s it sends a join-bar or
 * corner-bar signal (large panel only), after 0.2 s the frame signal, and 0.2 s later an offset
 * update for the newest frame. VirtualCCHelper.CurrentJoinBarCorner is shared: it is cleared when
 * a size is chosen, and if it is non-null when the frame signal is sent, the new frame's
 * dependency ID is taken from that object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using strange.extensions.mediation.impl;
using Assets.Scripts.Signals;
using strange.extensions.signal.impl;
using Assets.Scripts.Interface;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using UniRx;
using DG.Tweening;


namespace Assets.Scripts.Views
{
	public class CCOpeEleFrameView : View
	{
		/// <summary>
		/// Only Create_Frame makes the size callbacks act; the value is copied into
		/// VirtualCCHelper.CmdType whenever the toggle turns on.
		/// </summary>
		public CommandType type;
		private Toggle toggle;
		/// <summary>
		/// Large panel, whose UIFrameCreateManager size callback also triggers the join-bar or
		/// corner-bar signal.
		/// </summary>
		public GameObject GUIFrame;
		/// <summary>
		/// Small panel, shown only while ReleationMap is empty; its callback sends no bar signal,
		/// only the offset update and the frame signal.
		/// </summary>
		public GameObject GUIFrame_Normal;

		public Signal<UICCBaseOffsetParameter> UpdateCCbaseOffsetSignal = new Signal<UICCBaseOffsetParameter> ();   // 更新依赖框的信号
		public Signal<FrameParameter> FrameClickSignal = new Signal<FrameParameter> ();   // 绘制好默认框的信号
		public Signal<JoinBarParameter> JoinBarSignal = new Signal<JoinBarParameter> ();    // 绘制绿植条分离连接件信号
		public Signal<CornerBarParameter> CornerBarSignal = new Signal<CornerBarParameter> ();   // 绘制绿植条角件信号
		public Signal<BarParameter> BarClickSignal = new Signal<BarParameter> ();

		/// <summary>
		/// True exactly when ReleationMap holds no entries; OnButtonClick uses it to pick which
		/// panel to open.
		/// </summary>
		public bool bFirst{
			get{ 
				return VirtualCCHelper.ReleationMap.Count == 0 ? true : false;
			}
		}

		/// <summary>
		/// Each call adds another toggle subscription and another handler to each panel, so calling
		/// it twice would run every reaction twice.
		/// </summary>
		internal void Init()
		{
			toggle = GetComponent<Toggle> ();

			toggle.OnValueChangedAsObservable ()
				.Subscribe (on => {
				// Only the switch to on reacts; turning the toggle off does nothing here.
				if (on)
					OnButtonClick();	
			});

			// 小框
			GUIFrame_Normal.GetComponent<UIFrameCreateManager_Normal>().OnFrameSizeDetermined += (FrameParameter frameSize,float cornerAngle) => {
				if(type == CommandType.Create_Frame)
				{
					// Cleared before the coroutines start, so a value left from an earlier action
					// cannot redirect this frame's dependency in SendFrameSignal.
					VirtualCCHelper.CurrentJoinBarCorner = null;
					// 更新现有框的偏移量
					UpdateBaseFrmOffset(frameSize);
					StartCoroutine(SendFrameSignal(frameSize));
				}
			};

			// 大框
			GUIFrame.GetComponent<UIFrameCreateManager>().OnFrameSizeDetermined += (FrameParameter frameSize,float cornerAngle) => {
				if(type == CommandType.Create_Frame)
				{
					VirtualCCHelper.CurrentJoinBarCorner = null;
					// 更新现有框的偏移量
					UpdateBaseFrmOffset(frameSize);
					// Both coroutines start in the same frame; their 0.1 s and 0.2 s delays make
					// the bar signal go out before the frame signal.
					StartCoroutine(SendJoinTypeSignal(frameSize,cornerAngle));
					StartCoroutine(SendFrameSignal(frameSize));
				}
			};



		}

		// 更新现有框的偏移量
		private void UpdateBaseFrmOffset(FrameParameter frameSize){
			// 只有中间镶嵌与贯口镶嵌时，才需要改变它依赖的框的偏移量
			if (frameSize.FrmJoinType != FrameJoinType.MiddleInFrame&&frameSize.FrmJoinType != FrameJoinType.WithFrameCorner)				
				return;
			// Top and other vertical positions leave the depended-on frame's offsets unchanged.
			if (frameSize.FrmJoinPos != FrameJoinPos.Left && frameSize.FrmJoinPos != FrameJoinPos.Right)
				return;
			
			// DependOnID must resolve to a Frame; the lines below read its offsets and width
			// without a null check.
			Frame _Frame = VirtualCCHelper.GetCCBaseByID (frameSize.DependOnID) as Frame;
			UICCBaseOffsetParameter paramterObj = new UICCBaseOffsetParameter ();

			paramterObj.type = CommandType.Update_Offset;
			paramterObj.ccBase = _Frame;
			// PreData keeps the old offsets, so the update carries both the before and after
			// values.
			paramterObj.PreData.leftXOffsetMM = _Frame.LeftXOffsetMM;
			paramterObj.PreData.rightXOffsetMM = _Frame.RightXOffsetMM;
			if (frameSize.FrmJoinType == FrameJoinType.MiddleInFrame) {
				if (frameSize.FrmJoinPos == FrameJoinPos.Right) {
					// The side facing the new frame moves in by its own frame width, less half the
					// bar. For example, with JoinBarWidthMM 40 and FrameWidthMM 60, the offset is
					// 20 - 60 = -40.
					paramterObj.CurrentData.rightXOffsetMM = 0.5f*VirtualCCHelper.JoinBarWidthMM - _Frame.FrameWidthMM;
					paramterObj.CurrentData.leftXOffsetMM = _Frame.LeftXOffsetMM;
				} else if (frameSize.FrmJoinPos == FrameJoinPos.Left) {
					paramterObj.CurrentData.rightXOffsetMM = _Frame.RightXOffsetMM;
					paramterObj.CurrentData.leftXOffsetMM = 0.5f*VirtualCCHelper.JoinBarWidthMM - _Frame.FrameWidthMM;
				}
			} else if (frameSize.FrmJoinType == FrameJoinType.WithFrameCorner) {
				if (frameSize.FrmJoinPos == FrameJoinPos.Right) {
					// A corner join uses the corner head width instead of half the bar width, e.g.
					// head 30 and frame 60 give -30.
					paramterObj.CurrentData.rightXOffsetMM = VirtualCCHelper.AroundCornerHeadWidthMM - _Frame.FrameWidthMM;
					paramterObj.CurrentData.leftXOffsetMM = _Frame.LeftXOffsetMM;
				} else if (frameSize.FrmJoinPos == FrameJoinPos.Left) {
					paramterObj.CurrentData.rightXOffsetMM = _Frame.RightXOffsetMM;
					paramterObj.CurrentData.leftXOffsetMM = VirtualCCHelper.AroundCornerHeadWidthMM - _Frame.FrameWidthMM;
				}
			}

			// Stays -1 if the depended-on frame is not found among the map's values.
			paramterObj.TargetID = -1;
			// The loop does not stop at the first match, so if the same frame is stored under
			// several keys, the last one iterated wins.
			foreach (KeyValuePair<int, CCBase> item in VirtualCCHelper.ReleationMap) {
				Frame f = item.Value as Frame;
				if (f != null && f == _Frame) {
					paramterObj.TargetID = item.Key;
				}
			}

			UpdateCCbaseOffsetSignal.Dispatch (paramterObj);
		}

		/// <summary>
		/// Builds the bar's start and end corners in millimetres from the new frame's P1MM, WidthMM
		/// and HeightMM, chosen by join type and position. For example, SeparationWithJoin at Left
		/// with P1 (0,0), width 500, height 800 and bar 40 gives (500,0) to (540,800), just past
		/// the new frame's right edge.
		/// </summary>
		private IEnumerator SendJoinTypeSignal(FrameParameter frameSize,float cornerAngle){
			// The 0.1 s delay puts this signal ahead of SendFrameSignal's 0.2 s wait.
			yield return new WaitForSeconds (0.1f);
			// 创建分离连接件
			if (frameSize.FrmJoinType == FrameJoinType.SeparationWithJoin) {
				if (frameSize.FrmJoinPos == FrameJoinPos.Left) {
					JoinBarSignal.Dispatch (new JoinBarParameter (frameSize.P1MM  + new Vector2(frameSize.WidthMM, 0),
						frameSize.P1MM + new Vector2 (frameSize.WidthMM + VirtualCCHelper.JoinBarWidthMM, frameSize.HeightMM), 
						JoinBarPosition.Left, frameSize.DependOnID, FrameJoinType.SeparationWithJoin));
				} else if (frameSize.FrmJoinPos == FrameJoinPos.Right) {
					// Right mirrors Left: the bar sits just before P1.x, from -bar width to 0.
					JoinBarSignal.Dispatch (new JoinBarParameter (frameSize.P1MM  + new Vector2(-VirtualCCHelper.JoinBarWidthMM, 0),
						frameSize.P1MM + new Vector2 (0, frameSize.HeightMM),
						JoinBarPosition.Right, frameSize.DependOnID, FrameJoinType.SeparationWithJoin));
				} else if (frameSize.FrmJoinPos == FrameJoinPos.Top) {
					// Top places the bar below P1 across the full width, from y = -bar width to 0.
					JoinBarSignal.Dispatch (new JoinBarParameter (frameSize.P1MM  + new Vector2( 0, -VirtualCCHelper.JoinBarWidthMM ),
						frameSize.P1MM + new Vector2 (frameSize.WidthMM, 0),
						JoinBarPosition.Up, frameSize.DependOnID, FrameJoinType.SeparationWithJoin));
				} else {
					// Any other position gets the same rectangle as Left but is tagged
					// JoinBarPosition.Up.
					JoinBarSignal.Dispatch (new JoinBarParameter (frameSize.P1MM  + new Vector2(frameSize.WidthMM,0),
						frameSize.P1MM + new Vector2 (frameSize.WidthMM + VirtualCCHelper.JoinBarWidthMM, frameSize.HeightMM),
						JoinBarPosition.Up, frameSize.DependOnID, FrameJoinType.SeparationWithJoin));
				}
			} else if (frameSize.FrmJoinType == FrameJoinType.SeparationWithOutJoin) {
				if (frameSize.FrmJoinPos == FrameJoinPos.Left) {
					// Without a join the two points share an x (or a y), so the bar has zero
					// thickness along the shared edge.
					JoinBarSignal.Dispatch (new JoinBarParameter (frameSize.P1MM + new Vector2(frameSize.WidthMM, 0),	
						frameSize.P1MM  + new Vector2(frameSize.WidthMM,frameSize.HeightMM),
						 JoinBarPosition.Left, frameSize.DependOnID, FrameJoinType.SeparationWithOutJoin));
				} else if (frameSize.FrmJoinPos == FrameJoinPos.Right) {
					JoinBarSignal.Dispatch (new JoinBarParameter (frameSize.P1MM + new Vector2(0, 0) ,frameSize.P1MM + new Vector2(0,frameSize.HeightMM),
						JoinBarPosition.Right, frameSize.DependOnID, FrameJoinType.SeparationWithOutJoin));
				} else if (frameSize.FrmJoinPos == FrameJoinPos.Top) {
					JoinBarSignal.Dispatch (new JoinBarParameter (frameSize.P1MM  + new Vector2( 0, 0 ),
						frameSize.P1MM  + new Vector2(frameSize.WidthMM,0),
						JoinBarPosition.Up, frameSize.DependOnID, FrameJoinType.SeparationWithOutJoin));
				} else {
					JoinBarSignal.Dispatch (new JoinBarParameter (frameSize.P1MM  + new Vector2(frameSize.WidthMM,0),
						frameSize.P1MM + new Vector2(frameSize.WidthMM+VirtualCCHelper.JoinBarWidthMM, frameSize.HeightMM),
						JoinBarPosition.Up, frameSize.DependOnID, FrameJoinType.SeparationWithOutJoin));
				}
			}  else if (frameSize.FrmJoinType == FrameJoinType.MiddleInFrame) {
				// 算出该绿植条起始位置和尾部位置
				if (frameSize.FrmJoinPos == FrameJoinPos.Left) {
					// MiddleInFrame straddles the shared edge by half a bar on each side, e.g.
					// width 500 and bar 40 give x from 480 to 520. Only Left and Right send
					// anything for this type.
					JoinBarSignal.Dispatch (new JoinBarParameter (frameSize.P1MM + new Vector2(frameSize.WidthMM - 0.5f*VirtualCCHelper.JoinBarWidthMM, 0), 
						frameSize.P1MM + new Vector2(frameSize.WidthMM+0.5f*VirtualCCHelper.JoinBarWidthMM, frameSize.HeightMM),
						JoinBarPosition.Left, frameSize.DependOnID, FrameJoinType.MiddleInFrame));
				} else if (frameSize.FrmJoinPos == FrameJoinPos.Right) {
					JoinBarSignal.Dispatch (new JoinBarParameter (frameSize.P1MM  - new Vector2(0.5f*VirtualCCHelper.JoinBarWidthMM,0), 
						frameSize.P1MM + new Vector2(0.5f*VirtualCCHelper.JoinBarWidthMM, frameSize.HeightMM),
						JoinBarPosition.Right, frameSize.DependOnID, FrameJoinType.MiddleInFrame));
				}
			} else if (frameSize.FrmJoinType == FrameJoinType.WithOutFrameCorner) {
				// 算出该绿植条起始位置和尾部位置
				if (frameSize.FrmJoinPos == FrameJoinPos.Left) {
					// WithOutFrameCorner lies wholly outside the new frame, reaching head width
					// plus side width beyond its edge.
					CornerBarSignal.Dispatch (new CornerBarParameter (frameSize.P1MM  + new Vector2(frameSize.WidthMM,0), 
						frameSize.P1MM + new Vector2(frameSize.WidthMM+VirtualCCHelper.AroundCornerHeadWidthMM+VirtualCCHelper.AroundCornerSideWidthMM,frameSize.HeightMM),
						CornerBarPosition.Left,frameSize.FrmJoinPos,frameSize.DependOnID,
						FrameJoinType.WithOutFrameCorner,cornerAngle));
				} else if (frameSize.FrmJoinPos == FrameJoinPos.Right) {
					// Right mirrors Left, so the piece ends at P1.x and starts head plus side
					// width before it.
					CornerBarSignal.Dispatch (new CornerBarParameter (frameSize.P1MM  - new Vector2(VirtualCCHelper.AroundCornerHeadWidthMM+VirtualCCHelper.AroundCornerSideWidthMM,0), 
						frameSize.P1MM + new Vector2(0, frameSize.HeightMM),
						CornerBarPosition.Right,frameSize.FrmJoinPos,frameSize.DependOnID,
						FrameJoinType.WithOutFrameCorner,cornerAngle));
				} else if (frameSize.FrmJoinPos == FrameJoinPos.Top) {
					CornerBarSignal.Dispatch (new CornerBarParameter (frameSize.P1MM  - new Vector2(0, VirtualCCHelper.AroundCornerHeadWidthMM+VirtualCCHelper.AroundCornerSideWidthMM), 
						frameSize.P1MM + new Vector2(frameSize.WidthMM,0),
						CornerBarPosition.Up,frameSize.FrmJoinPos,frameSize.DependOnID,
						FrameJoinType.WithOutFrameCorner,cornerAngle));
				} else {
					// Any other position reuses the Left start with the join-bar width and is
					// tagged CornerBarPosition.Up.
					CornerBarSignal.Dispatch (new CornerBarParameter (frameSize.P1MM  + new Vector2(frameSize.WidthMM,0), 
						frameSize.P1MM + new Vector2(frameSize.WidthMM + VirtualCCHelper.JoinBarWidthMM, frameSize.HeightMM),
						CornerBarPosition.Up,frameSize.FrmJoinPos,frameSize.DependOnID,
						FrameJoinType.WithOutFrameCorner,cornerAngle));
				}
			} else if (frameSize.FrmJoinType == FrameJoinType.WithFrameCorner) {
				// 算出该绿植条起始位置和尾部位置
				if (frameSize.FrmJoinPos == FrameJoinPos.Left) {
					// WithFrameCorner overlaps the new frame by the side width and extends the
					// head width past the edge, e.g. width 500, side 20 and head 30 give x from
					// 480 to 530.
					CornerBarSignal.Dispatch (new CornerBarParameter (frameSize.P1MM + new Vector2(frameSize.WidthMM-VirtualCCHelper.AroundCornerSideWidthMM,0), 
						frameSize.P1MM + new Vector2(frameSize.WidthMM+VirtualCCHelper.AroundCornerHeadWidthMM, frameSize.HeightMM),
						CornerBarPosition.Left,frameSize.FrmJoinPos,frameSize.DependOnID,
						FrameJoinType.WithFrameCorner,cornerAngle));
				} else if (frameSize.FrmJoinPos == FrameJoinPos.Right) {
					CornerBarSignal.Dispatch (new CornerBarParameter (frameSize.P1MM + new Vector2(-VirtualCCHelper.AroundCornerHeadWidthMM,0), 
						frameSize.P1MM + new Vector2(VirtualCCHelper.AroundCornerSideWidthMM, frameSize.HeightMM),
						CornerBarPosition.Right,frameSize.FrmJoinPos,frameSize.DependOnID,
						FrameJoinType.WithFrameCorner,cornerAngle));
				} else if (frameSize.FrmJoinPos == FrameJoinPos.Top) {
					CornerBarSignal.Dispatch (new CornerBarParameter (frameSize.P1MM + new Vector2(0, -VirtualCCHelper.AroundCornerHeadWidthMM), 
						frameSize.P1MM + new Vector2(frameSize.WidthMM, VirtualCCHelper.AroundCornerSideWidthMM),
						CornerBarPosition.Up,frameSize.FrmJoinPos,frameSize.DependOnID,
						FrameJoinType.WithFrameCorner,cornerAngle));
				} else {
					CornerBarSignal.Dispatch (new CornerBarParameter (frameSize.P1MM + new Vector2(frameSize.WidthMM, 0), 
						frameSize.P1MM + new Vector2(frameSize.WidthMM + VirtualCCHelper.JoinBarWidthMM, frameSize.HeightMM),
						CornerBarPosition.Up,frameSize.FrmJoinPos,frameSize.DependOnID,
						FrameJoinType.WithFrameCorner,cornerAngle));
				}
			}
			yield return null;
		}

		/// <summary>
		/// Sends the new frame, possibly with its dependency redirected, then triggers the offset
		/// update for the newest frame.
		/// </summary>
		private IEnumerator SendFrameSignal(FrameParameter paramterObj){
			yield return new WaitForSeconds (0.2f);
			Frame _frame = VirtualCCHelper.GetCCBaseByID (paramterObj.DependOnID) as Frame;

			// 更新分离连接件中的id,使其不依赖于当前框
			// 替换
			if (VirtualCCHelper.CurrentJoinBarCorner != null) {
				if (paramterObj.FrmJoinType == FrameJoinType.WithOutFrameCorner 
					|| paramterObj.FrmJoinType == FrameJoinType.WithFrameCorner) {
					// For corner joins, the new dependency is the object that owns the current
					// corner piece, i.e. its transform parent.
					int tempDependOnID = VirtualCCHelper.GetIDByCCGameObject (VirtualCCHelper.CurrentJoinBarCorner.transform.parent.gameObject);
					paramterObj.DependOnID = tempDependOnID;
				} else if(paramterObj.FrmJoinType == FrameJoinType.SeparationWithJoin
					|| paramterObj.FrmJoinType ==FrameJoinType.MiddleInFrame 
					|| paramterObj.FrmJoinType == FrameJoinType.SeparationWithOutJoin){
					// For bar joins, the current bar object itself becomes the dependency.
					int tempDependOnID = VirtualCCHelper.GetIDByCCGameObject (VirtualCCHelper.CurrentJoinBarCorner);
					paramterObj.DependOnID = tempDependOnID;
				}

				// Cleared so the redirect applies to this frame only.
				VirtualCCHelper.CurrentJoinBarCorner = null;
			}

			FrameClickSignal.Dispatch (paramterObj);
			// UpdateLastFrmOffset takes ReleationMap's last key as the new frame, so it relies on
			// the frame having been added during this wait.
			yield return new WaitForSeconds (0.2f);
			// 更新当前框的偏移量
			UpdateLastFrmOffset (paramterObj);
		}

		// 更新当前框的偏移量
		private void UpdateLastFrmOffset(FrameParameter frameSize){
			// 只有中间镶嵌与贯口镶嵌时，才需要改变当前框的偏移量
			if (frameSize.FrmJoinType != FrameJoinType.MiddleInFrame&&frameSize.FrmJoinType != FrameJoinType.WithFrameCorner)				
				return;
			if (frameSize.FrmJoinPos != FrameJoinPos.Left && frameSize.FrmJoinPos != FrameJoinPos.Right)
				return;

			// On an empty ReleationMap, LINQ Last throws an InvalidOperationException.
			int lastFrmCCID = VirtualCCHelper.ReleationMap.Keys.Last ();
			Frame _Frame = VirtualCCHelper.ReleationMap[lastFrmCCID] as Frame;
			UICCBaseOffsetParameter paramterObj = new UICCBaseOffsetParameter ();

			paramterObj.type = CommandType.Update_Offset;
			paramterObj.ccBase = _Frame;
			paramterObj.PreData.leftXOffsetMM = _Frame.LeftXOffsetMM;
			paramterObj.PreData.rightXOffsetMM = _Frame.RightXOffsetMM;
			// This is the mirror of UpdateBaseFrmOffset. A Right join adjusts the new frame's left
			// offset and a Left join its right offset, the sides that face the depended-on frame.
			if (frameSize.FrmJoinType == FrameJoinType.MiddleInFrame) {
				if (frameSize.FrmJoinPos == FrameJoinPos.Right) {
					paramterObj.CurrentData.rightXOffsetMM = _Frame.RightXOffsetMM;
					paramterObj.CurrentData.leftXOffsetMM = 0.5f*VirtualCCHelper.JoinBarWidthMM - _Frame.FrameWidthMM;
				} else if (frameSize.FrmJoinPos == FrameJoinPos.Left) {
					paramterObj.CurrentData.rightXOffsetMM = 0.5f*VirtualCCHelper.JoinBarWidthMM - _Frame.FrameWidthMM;
					paramterObj.CurrentData.leftXOffsetMM = _Frame.LeftXOffsetMM;
				}
			} else if (frameSize.FrmJoinType == FrameJoinType.WithFrameCorner) {
				if (frameSize.FrmJoinPos == FrameJoinPos.Right) {
					paramterObj.CurrentData.rightXOffsetMM = _Frame.RightXOffsetMM;
					// The new frame's side uses the corner side width, while the depended-on frame
					// used the head width. For example, side 20 and frame width 60 give -40.
					paramterObj.CurrentData.leftXOffsetMM = VirtualCCHelper.AroundCornerSideWidthMM - _Frame.FrameWidthMM;
				} else if (frameSize.FrmJoinPos == FrameJoinPos.Left) {
					paramterObj.CurrentData.rightXOffsetMM = VirtualCCHelper.AroundCornerSideWidthMM - _Frame.FrameWidthMM;
					paramterObj.CurrentData.leftXOffsetMM = _Frame.LeftXOffsetMM;
				}
			}

			paramterObj.TargetID = lastFrmCCID;

			UpdateCCbaseOffsetSignal.Dispatch (paramterObj);
		}
			

		/// <summary>
		/// Always records the command type; only Create_Frame opens a panel.
		/// </summary>
		internal void OnButtonClick()
		{
			VirtualCCHelper.CmdType = type;
			if (type == CommandType.Create_Frame) {
				if (bFirst) {
					// The panel is activated before DOTween fades its CanvasGroup alpha to 1 over
					// 0.5 s.
					GUIFrame_Normal.SetActive (true);
					GUIFrame_Normal.GetComponent<CanvasGroup> ().DOFade (1, 0.5f);
				} else {
					GUIFrame.SetActive (true);
					GUIFrame.GetComponent<CanvasGroup> ().DOFade (1, 0.5f);
				}
			} 


		}
	}
}
