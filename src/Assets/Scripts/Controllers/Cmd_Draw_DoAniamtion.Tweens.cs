/*
 * Animates window sashes and hinged leaves with DOTween for the Cmd_Draw_DoAniamtion command.
 * Sliding leaves move along local X out to EndP1M and back to P1M, and each tween's OnComplete
 * starts the next, so the leaves play one after another. A special sash slides its first openable
 * leaf out, swings the screen leaf to 60 and back, then slides the leaf home. Hinged leaves,
 * single or double, are set to 0, turned to maxOpenAngle and back, with every tween update writing
 * the angle into the leaf and reapplying its rotation.
 */
using strange.extensions.command.impl;
using System.Linq;
using Assets.Scripts.Comm;
using strange.extensions.mediation.impl;
using strange.extensions.context.api;
using Assets.Scripts.Views;
using DestMath;
using DG.Tweening;

namespace Assets.Scripts.Controllers
{
    public partial class Cmd_Draw_DoAniamtion : Command
    {
        /// <summary>
        /// Only a count of 2 or 3 animates, and any other count does nothing. The list needs at
        /// least count elements whose leaves are SashLeaf, or the cast or index fails. Each step
        /// lasts 1 second, so a count of 2 runs for 4 seconds and a count of 3 for 6.
        /// </summary>
        private void DoSashTweenMove(BaseSash _baseSash, int count)
        {
            // Sorting by PathWay makes the leaves play in track order rather than list order.
            var sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf)x._sashLeaf).PathWay).ToList();
            if (count == 2)
            {
                // Leaf 0 returns to P1M.x before leaf 1 starts, so only one leaf moves at a time.
                sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(() =>
                {
                    sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(() =>
                    {
                        sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(() =>
                        {
                            sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(() => { });
                        });
                    });
                });
            }
            else if (count == 3)
            {
                sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(() =>
                {
                    sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(() =>
                    {
                        sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1).OnComplete(() =>
                        {
                            sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf)sashEleList[1]._sashLeaf).P1M.x, 1).OnComplete(() =>
                            {
                                sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1).OnComplete(() =>
                                {
                                    sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf)sashEleList[2]._sashLeaf).P1M.x, 1).OnComplete(() => { });
                                });
                            });
                        });
                    });
                });
            }

        }

        private void DoSpecialSashTweenMove(BaseSash _baseSash)
        {
            // Keeps only elements whose leaf type name is "SashLeaf", so the SashLeaf casts below
            // hold.
            var sashEleList = _baseSash._sashElementList.Where(x => x._sashLeaf.TypeName == "SashLeaf").ToList();
            sashEleList = sashEleList.Where(x => ((SashLeaf)x._sashLeaf).LeafOpenWay != LeafOpenWay.None).ToList();
            // Takes the first element whose leaf type name is "ScreenLeaf" as the leaf to swing.
            var screenLeaf = _baseSash._sashElementList.Where(x => x._sashLeaf.TypeName == "ScreenLeaf").FirstOrDefault()._sashLeaf as ScreenLeaf;
           // Returns when no sliding leaf has an open way other than None. Otherwise only the
           // first such leaf is animated.
           if (sashEleList.Count==0)
            {
                return;
            }
            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1).OnComplete(() =>
            {
                // The screen turns only after the leaf has slid fully out. The 0 to 60 value is
                // cut to an int before it is stored, so 59.7 becomes 59.
                DOVirtual.Float(0, 60, 1, x =>
                {
                    screenLeaf.Angle = (int)x;
                    VirtualCCHelper.SetLeafRotation(screenLeaf.AttachObject, screenLeaf.LeafOpenWay, screenLeaf.Angle);
                }).OnComplete(() =>
                {
                    DOVirtual.Float(60, 0, 1, x =>
                    {
                        screenLeaf.Angle = (int)x;
                        VirtualCCHelper.SetLeafRotation(screenLeaf.AttachObject, screenLeaf.LeafOpenWay, screenLeaf.Angle);
                    }).OnComplete(() =>
                    {
                        // The leaf slides back only after the screen has closed, so the whole
                        // sequence takes 4 seconds.
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1).OnComplete(() => { });
                    });
                });

            
            });

           
        }

        private void DoPlayAnimation(Leaf _leaf)
        {
            // Resetting to 0 first makes the swing always start closed, even if the leaf was left
            // open.
            _leaf.Angle = 0;
          VirtualCCHelper.SetLeafRotation(_leaf.AttachObject, _leaf.LeafOpenWay, _leaf.Angle);
            // The getter reads _leaf.Angle, so the tween starts from the value just set. The
            // setter has to store the value and rotate the object, because the tween only calls
            // back.
            DOTween.To(() => _leaf.Angle, x =>
            {
                _leaf.Angle = x;
                VirtualCCHelper.SetLeafRotation(_leaf.AttachObject, _leaf.LeafOpenWay, _leaf.Angle);
            }, maxOpenAngle, 2).OnComplete(() =>
             {
                 // The closing tween starts from whatever Angle the opening tween reached and
                 // returns it to 0 over 2 seconds.
                 DOTween.To(() => _leaf.Angle, x =>
                 {
                     _leaf.Angle = x;
                     VirtualCCHelper.SetLeafRotation(_leaf.AttachObject, _leaf.LeafOpenWay, _leaf.Angle);
                 }
, 0, 2);
             });
        }
        /// <summary>
        /// Both halves share the single _angle, so they turn by equal amounts, each in its own open
        /// direction.
        /// </summary>
        private void DoPlayAnimation(DoubleLeaf _doubleLeaf)
        {
            _doubleLeaf._angle = 0;
            VirtualCCHelper.SetLeafRotation(_doubleLeaf._leftLeaf.AttachObject, _doubleLeaf.GetLeftLeafOpenWay(), _doubleLeaf._angle);
            VirtualCCHelper.SetLeafRotation(_doubleLeaf._rightLeaf.AttachObject, _doubleLeaf.GetRightLeafOpenWay(), _doubleLeaf._angle);
            DOTween.To(() => _doubleLeaf._angle, x =>
            {
                _doubleLeaf._angle = x;
                VirtualCCHelper.SetLeafRotation(_doubleLeaf._leftLeaf.AttachObject, _doubleLeaf.GetLeftLeafOpenWay(), _doubleLeaf._angle);
                VirtualCCHelper.SetLeafRotation(_doubleLeaf._rightLeaf.AttachObject, _doubleLeaf.GetRightLeafOpenWay(), _doubleLeaf._angle);
            }, maxOpenAngle, 2).OnComplete(() =>
            {
                DOTween.To(() => _doubleLeaf._angle, x =>
                {
                    _doubleLeaf._angle = x;
                    VirtualCCHelper.SetLeafRotation(_doubleLeaf._leftLeaf.AttachObject, _doubleLeaf.GetLeftLeafOpenWay(), _doubleLeaf._angle);
                    VirtualCCHelper.SetLeafRotation(_doubleLeaf._rightLeaf.AttachObject, _doubleLeaf.GetRightLeafOpenWay(), _doubleLeaf._angle);
                }
, 0, 2);
            });
        }



    }
}
