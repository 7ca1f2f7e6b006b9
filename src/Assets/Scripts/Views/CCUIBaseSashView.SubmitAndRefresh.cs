/*
 * Drives the sash dialog from start to close. SetSash stores the sash and snapshots its count,
 * join type, path way and open way into baseSashParameter. Edits land on the sash itself, so
 * submit reads CurrentData from the sash and PreData from the snapshot, finds the sash's key in
 * VirtualCCHelper.ReleationMap and dispatches ClickSignal. Cancel writes the snapshot back onto
 * the sash. Refresh redraws the dialog from the sash, so SetSash has to run before Refresh, submit
 * or cancel.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Interface;
using System.Collections.Generic;
using System.Linq;
using DestMath;
using strange.extensions.signal.impl;
using zxing;
using Assets.Scripts;
using zxing.common;

namespace Assets.Scripts.Views
{
    public partial class CCUIBaseSashView : strange.extensions.mediation.impl.View
    {
        /// <summary>
        /// Sets each join-type toggle from the sash's BarJoinType by matching the toggle's
        /// GameObject name, so at most the one toggle whose name equals the current join type ends
        /// up on.
        /// </summary>
        void InitFrameType()
        {
            Toggle[] toggles = FrameJoinTypeGroupObject.GetComponentsInChildren<Toggle>();
            foreach(Toggle item in toggles)
            {
                if (item.gameObject.name == "Straight45")
                {
                    item.isOn = _baseSash.BarJoinType == BarJoinType.Straight45 ? true : false;
                }
                else if (item.gameObject.name == "StraightH")
                {
                    item.isOn = _baseSash.BarJoinType == BarJoinType.StraightH ? true : false;
                }
                else if (item.gameObject.name == "StraightV")
                {
                    item.isOn = _baseSash.BarJoinType == BarJoinType.StraightV ? true : false;
                }
                else
                {
                    // A toggle with any other name is always switched off.
                    item.isOn = false;
                }
            }
        }

        public void OnSubmitButtonClick()
        {
            // When the panel is already hidden, a second trigger (button plus return signal) does
            // nothing instead of dispatching again.
            if (!SelfObject.activeInHierarchy)
            {
                return;
            }

            UIBaseSashParameter result = new UIBaseSashParameter();
            result.type = type;
            result.BaseSash = _baseSash;

            // PreData comes from the snapshot taken in SetSash, CurrentData from the live sash, so
            // the command carries both the undo and redo values.
            result.PreData.count = baseSashParameter.count;
            result.PreData.pathWayType = baseSashParameter.pathWayType;
            result.PreData.frameJoinType = baseSashParameter.frameJoinType;
            result.PreData.leafOpenWay = baseSashParameter.leafOpenWay;

            result.CurrentData.count = _baseSash.Count;
            result.CurrentData.pathWayType = _baseSash._pathWayType;
            result.CurrentData.frameJoinType = _baseSash.BarJoinType;
            result.CurrentData.leafOpenWay = _baseSash._leafOpenWay;

            // The ID stays -1 when the sash is not in the map; with no break, the last matching
            // key in enumeration order wins.
            result.TargetID = -1;
            foreach (KeyValuePair<int, CCBase> item in VirtualCCHelper.ReleationMap)
            {
                BaseSash sash = item.Value as BaseSash;

                if (sash == null)
                {
                    continue;
                }

                if (sash == _baseSash)
                {
                    result.TargetID = item.Key;
                }
            }

            ClickSignal.Dispatch(result);
            // The dialog is closed only after dispatch, so listeners still see the panel active
            // while they handle the result.
            _leaf = null;
            BackGround.SetActive(false);
            SelfObject.SetActive(false);
        }

        public void OnCancelButtonClick()
        {
            if (!SelfObject.activeInHierarchy)
            {
                return;
            }

            // Restores the four values captured by SetSash, undoing edits made to the sash while
            // the dialog was open.
            _baseSash.Count = baseSashParameter.count;
            _baseSash.BarJoinType = baseSashParameter.frameJoinType;
            _baseSash._pathWayType = baseSashParameter.pathWayType;
            _baseSash._leafOpenWay = baseSashParameter.leafOpenWay;

            UpdateSash();
            Refresh();

            _leaf = null;
            BackGround.SetActive(false);
            SelfObject.SetActive(false);
        }

        /// <summary>
        /// The snapshot taken here is what cancel restores and what submit reports as PreData, so
        /// this must be called each time the dialog opens for a sash.
        /// </summary>
        public void SetSash(BaseSash baseSash)
        {
            _baseSash = baseSash;

            baseSashParameter.count = _baseSash.Count;
            baseSashParameter.frameJoinType = _baseSash.BarJoinType;
            baseSashParameter.pathWayType = _baseSash._pathWayType;
            baseSashParameter.leafOpenWay = _baseSash._leafOpenWay;

            // Only these two path-way codes get their in/out open object chosen from the screen
            // leaf; for other codes both objects keep their previous state.
            if (_baseSash._pathWayType == "00-11-201"
                  || _baseSash._pathWayType == "01-10-200")
            {
                ScreenLeaf leaf = _baseSash._sashElementList.Where(x => x._sashLeaf.TypeName == "ScreenLeaf").FirstOrDefault()?._sashLeaf as ScreenLeaf;

                if(leaf!=null)
                {
                    // Inward open ways show InOpenObject and outward ones show OutOpenObject; any
                    // other open way leaves both unchanged.
                    if (leaf.LeafOpenWay == LeafOpenWay.InwardDown || leaf.LeafOpenWay == LeafOpenWay.InwardLeft
                                         ||leaf.LeafOpenWay == LeafOpenWay.InwardRight || leaf.LeafOpenWay == LeafOpenWay.InwardLeftDown
                                         || leaf.LeafOpenWay == LeafOpenWay.InwardRightDown)
                    {
                        InOpenObject.SetActive(true);
                        OutOpenObject.SetActive(false);
                    }
                    else if (leaf.LeafOpenWay == LeafOpenWay.OutwardLeft || leaf.LeafOpenWay == LeafOpenWay.OutwardLeftUp
                            || leaf.LeafOpenWay == LeafOpenWay.OutwardRight || leaf.LeafOpenWay == LeafOpenWay.OutwardRightUp
                            || leaf.LeafOpenWay == LeafOpenWay.OutwardUp)
                    {
                        InOpenObject.SetActive(false);
                        OutOpenObject.SetActive(true);
                    }
                }
            }
        }

        public void Refresh()
        {
            if (_baseSash == null)
            {
                return;
            }
            Sprite sprite = null;
            // The image path is built from sash type, leaf count and path-way code; for a glass
            // sash with Count 2 and path code P it loads Textures/SashOpenWay/GlassSashLeaf/2/P.
            if (_baseSash.sashType == SashType.GlassSash)
            {
                sprite = Resources.Load($"Textures/SashOpenWay/GlassSashLeaf/{_baseSash.Count}/{_baseSash._pathWayType}", typeof(Sprite)) as Sprite;
            }
            else if (_baseSash.sashType == SashType.ScreenSash)
            {
                sprite = Resources.Load($"Textures/SashOpenWay/ScreenSashLeaf/{_baseSash.Count}/{_baseSash._pathWayType}", typeof(Sprite)) as Sprite;
            }

            // When no sprite exists at that path, or the sash type is neither glass nor screen,
            // the previous image stays.
            if (sprite != null)
            {
                _sashOpenWay.sprite = sprite;
            }
            _sashCountText.text = _baseSash.Count.ToString();
            _sashCountValue.value = _baseSash.Count;

            InitFrameType();
        }

        /// <summary>
        /// Re-enables the play button each time the panel becomes active and rebuilds the leaf UI
        /// when a sash is already set.
        /// </summary>
        private void OnEnable()
        {
            PlayBtn.interactable = true;
            if (_baseSash != null)
            {
                SetLeafUI(_baseSash._pathWayType);
            }
        }
    }
}
