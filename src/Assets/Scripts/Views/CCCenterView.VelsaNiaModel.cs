/*
 * Rebuilds a window from a ParamModelItem as a coroutine that issues commands one at a time
 * through DoCommandCtr. It first creates the outer frame: a plain frame for one product code, or a
 * bevelled one for another, which then gets an update carrying left and right heights taken from
 * the model's parameters. It then reads the frame back from VirtualCCHelper.ReleationMap and
 * creates bars, glass and sashes at the centres of the matching sub-models, each centre scaled
 * from millimetres to metres. Every command is followed by a short wait, and later steps read the
 * first or last entry of ReleationMap, so the order of commands matters.
 */
using DG.Tweening;
using melon.SplineMeshTools;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

using Assets.Scripts.CommUITools;
using Assets.Scripts.Models;
using Assets.Scripts.Comm;
using Assets.Scripts.Components;
using Assets.Scripts.Utils;
using Assets.Scripts.Configs;
using Assets.Scripts.Interface;
using Color_Extension;

namespace Assets.Scripts.Views
{
    // 设计中心
    public partial class CCCenterView : View
    {

        /// <summary>
        /// 加载模型
        /// </summary>
        IEnumerator DoAddVelsaNiaModel(ParamModelItem _model)
        {
            // Pause in seconds after each command, so the created object can be read back from
            // ReleationMap before the next step.
            var act = 0.1f;
            //
            if (_model.modelBrandGoodCode == "60NK")
            {
                // The model's x and z sizes become the frame's two dimensions, and the frame is
                // placed at the origin.
                DoCommandCtr(new FrameParameter(Vector2.zero, _model.size.x, _model.size.z, FrameJoinType.Null, FrameJoinPos.Null, FrameType.Normal, DoorWindowType.Null)
                {
                    DependOnID = -1
                });
            }
            else if (_model.modelBrandGoodCode == "60NKX")
            {
                // Takes the same dimensions and origin as the plain frame, but with
                // FrameType.BevelEdgeWindow.
                var frameParam = new FrameParameter(Vector2.zero, _model.size.x, _model.size.z, FrameJoinType.Null, FrameJoinPos.Null, FrameType.BevelEdgeWindow, DoorWindowType.Null)
                {
                    DependOnID = -1
                };
                DoCommandCtr(frameParam);

                yield return new WaitForSeconds(act);

                // Assumes the bevelled frame just created is the first entry in ReleationMap.
                var frameBEW = VirtualCCHelper.ReleationMap.FirstOrDefault().Value as FrameBEW;
                // 
                var frameBEWParameter = new UIFrameBEWParameter();
                // PreData holds the frame's current values; CurrentData differs only in the left
                // and right heights, which come from the model.
                frameBEWParameter.type = CommandType.Update_FrameBEW;
                // The update command carries a reference to the frame itself, together with before
                // and after snapshots of its settings.
                frameBEWParameter.FrameBEW = frameBEW;
                //
                frameBEWParameter.PreData.BarJonType = frameBEW.FrameBarJoinType;
                frameBEWParameter.PreData.QuaDrangleBarJoinType = frameBEW.QuaDrangleBarJoinType;
                frameBEWParameter.PreData.WallHeightMM = frameBEW.WallHeightMM;
                frameBEWParameter.PreData.P1MM = frameBEW.P1MM;
                frameBEWParameter.PreData.BEWWidthMM = frameBEW.BEWWidthMM;
                frameBEWParameter.PreData.LeftHeightMM = frameBEW.LeftHeightMM;
                frameBEWParameter.PreData.RightHeightMM = frameBEW.RightHeightMM;
                frameBEWParameter.PreData.hBarInfoModeEnum = frameBEW.HBarInfoMode;
                frameBEWParameter.PreData.vBarInfoModeEnum = frameBEW.VBarInfoMode;

                // 获取参数
                var leftHeightParam = _model.parameters.Find(item => item.ParamterName.ToLower() == "LeftHeight".ToLower());
                // Both names are matched without regard to case by lowercasing each side, so
                // "leftheight" or "LEFTHEIGHT" also match. Find returns the first match, or null
                // when there is none.
                var rightHeightParam = _model.parameters.Find(item => item.ParamterName.ToLower() == "RightHeight".ToLower());
                //
                var realLeftHeightMM = frameBEW.HeightMM;
                // Both heights fall back to the frame height when the model lacks the parameter;
                // Convert.ToSingle throws on a non-numeric value.
                var realRightHeightMM = frameBEW.HeightMM;
                if (leftHeightParam != null)
                {
                    // A parameter value of "1200", for example, becomes 1200f here and replaces
                    // the frame height as the left height.
                    realLeftHeightMM = Convert.ToSingle(leftHeightParam.ParamterValue);
                }
                if (rightHeightParam != null)
                {
                    realRightHeightMM = Convert.ToSingle(rightHeightParam.ParamterValue);
                }
                //
                frameBEWParameter.CurrentData.BarJonType = frameBEW.FrameBarJoinType;
                frameBEWParameter.CurrentData.QuaDrangleBarJoinType = frameBEW.QuaDrangleBarJoinType;
                frameBEWParameter.CurrentData.WallHeightMM = frameBEW.WallHeightMM;
                frameBEWParameter.CurrentData.P1MM = frameBEW.P1MM;
                frameBEWParameter.CurrentData.BEWWidthMM = frameBEW.BEWWidthMM;
                frameBEWParameter.CurrentData.LeftHeightMM = realLeftHeightMM;
                frameBEWParameter.CurrentData.RightHeightMM = realRightHeightMM;
                frameBEWParameter.CurrentData.hBarInfoModeEnum = frameBEW.HBarInfoMode;
                frameBEWParameter.CurrentData.vBarInfoModeEnum = frameBEW.VBarInfoMode;
                //
                DoCommandCtr(frameBEWParameter);
                //
            }
            else { }
            // Runs for every code, so the plain frame also gets its pause before it is read back.
            yield return new WaitForSeconds(act);
            // 解析配件
            var frame = VirtualCCHelper.ReleationMap.FirstOrDefault().Value as Frame;
            // Sub-models are picked by a substring of their name, and bars, glass and sashes are
            // built in that order. A name matching several keywords is built once per match.
            var tingSMs = _model.SubModels.Where(item => item.modelName.Contains("梃")).ToList();
            // When there are no matching sub-models, the loop body never runs and no bars are
            // created.
            for (int i = 0; i < tingSMs.Count; i++)
            {
                var tingSM = tingSMs[i];
                
                // 转换单位
                Vector2 tingPointBegin = new Vector2((float)(tingSM.position.x + 0.5 * tingSM.size.x), (float)(tingSM.position.z + 0.5 * tingSM.size.z));
                // The point is the sub-model's centre: position plus half its size. For example,
                // position.x 300 with size.x 60 gives 330 mm, which becomes 0.33 m. The model's z
                // axis becomes the second 2D coordinate.
                Vector2 tingV2BeginWorldPos = 0.001f * tingPointBegin; // 毫米转米
                // 创建梃
                var tingPar = new BarParameter();
                // Names containing 横 make a horizontal bar, and all others make a vertical one.
                var tingOper = tingSM.modelName.Contains("横") ? CommandType.Create_HBar : CommandType.Create_VBar;
                // 
                tingPar.type = tingOper;// 新增横/竖窗梃   
                // OwnID 0 is used for glass and sashes as well.
                tingPar.OwnID = 0;// 无主体归属
                // Looked up the same way as frame, so each bar refers to whatever entry is first
                // in ReleationMap at that moment.
                tingPar.OwnFrame = VirtualCCHelper.ReleationMap.FirstOrDefault().Value as Frame;
                // The current mouse position is passed along with the computed WorldPos.
                tingPar.MousePos = Input.mousePosition;
                tingPar.BarPosition = BarPosition.Horizental;
                // tingOper is always one of the two create types, so one of these branches always
                // sets BarPosition.
                if (tingOper == CommandType.Create_HBar)
                {
                    tingPar.BarPosition = BarPosition.Horizental;
                }
                else if (tingOper == CommandType.Create_VBar)
                {
                    tingPar.BarPosition = BarPosition.Vertical;
                }
                else { }
                // The bar's world position is the centre point in metres.
                tingPar.WorldPos = tingV2BeginWorldPos;
                DoCommandCtr(tingPar);
                //
                yield return new WaitForSeconds(act);
            }
            // Glass panes are placed like bars, at the sub-model centre in metres, but they use
            // the frame read once before the bar loop.
            var bolliSMs = _model.SubModels.Where(item => item.modelName.Contains("玻璃")).ToList();
            // Panes are created in the order they appear in SubModels, with one pause after each.
            for (int i = 0; i < bolliSMs.Count; i++)
            {
                var SM = bolliSMs[i];
                var bolliPb = new Vector2((float)(SM.position.x + 0.5 * SM.size.x), (float)(SM.position.z + 0.5 * SM.size.z));
                var bolliPbWorldPos = 0.001f * bolliPb; // 毫米转米
                var bolliPar = new GlassParameter();
                // Every pane uses the same create command, so glass has no horizontal or vertical
                // split like bars.
                bolliPar.type = CommandType.Create_Glass;
                bolliPar.OwnID = 0;
                bolliPar.OwnFrame = frame;
                bolliPar.MousePos = Input.mousePosition;
                bolliPar.WorldPos = bolliPbWorldPos;
                DoCommandCtr(bolliPar);
                yield return new WaitForSeconds(act);
            }
            // Sashes go through two commands each: a create, then an update on the leaf that was
            // just created.
            var leafSMs = _model.SubModels.Where(item => item.modelName.Contains("窗扇")).ToList();
            for (int i = 0; i < leafSMs.Count; i++)
            {
                var SM = leafSMs[i];
                var leafPb = new Vector2((float)(SM.position.x + 0.5 * SM.size.x), (float)(SM.position.z + 0.5 * SM.size.z));
                var leafPbWorldPos = 0.001f * leafPb; // 毫米转米
                var leafPar = new LeafParameter();
                // The create command is Create_GlassLeaf, whose result is then read back as a
                // Leaf.
                leafPar.type = CommandType.Create_GlassLeaf;
                leafPar.OwnID = 0;
                leafPar.OwnFrame = frame;
                leafPar.MousePos = Input.mousePosition;
                leafPar.WorldPos = leafPbWorldPos;
                // The wait that follows must come before the read-back, or the newest sash may not
                // yet be in ReleationMap.
                DoCommandCtr(leafPar);
                yield return new WaitForSeconds(act);

                // 生成相应的Leaf
                var glassLeaf = VirtualCCHelper.ReleationMap.LastOrDefault().Value as Leaf;
                // The newly created sash is taken to be the last entry in ReleationMap.
                var uiglLPm = new UIGlassLeafParameter();
                uiglLPm.type = CommandType.Update_Leaf;
                uiglLPm.GlassLeaf = glassLeaf;
                //
                uiglLPm.PreData._angle = glassLeaf.Angle;
                // PreData and CurrentData get the same angle, opening way and join type, so the
                // update carries the leaf's current values unchanged.
                uiglLPm.PreData._leafOpenWay = glassLeaf.LeafOpenWay;
                uiglLPm.PreData._frameJoinType = glassLeaf.BarJoinType;
                //
                uiglLPm.CurrentData._angle = glassLeaf.Angle;
                uiglLPm.CurrentData._leafOpenWay = glassLeaf.LeafOpenWay;
                uiglLPm.CurrentData._frameJoinType = glassLeaf.BarJoinType;
                // TargetID is the key of the same last entry the leaf was read from, so it matches
                // uiglLPm.GlassLeaf.
                uiglLPm.TargetID = VirtualCCHelper.ReleationMap.LastOrDefault().Key;
                DoCommandCtr(uiglLPm);
                // Each sash therefore costs two pauses, 0.2 s in all, while each bar and pane
                // costs one.
                yield return new WaitForSeconds(act);
            }
            //
            yield return null;
        }
    }
}
