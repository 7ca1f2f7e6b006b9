/*
 * Opens the right-hand editing panel that matches the currently selected scene object. Init caches
 * the panel objects from VirtualSunHouseHelper and hooks this object's Button. The button, the P
 * key or the mediator's double-click signal call the parameterless OnModificationClick, which
 * picks a panel by the target's name (FrameBar, PosPoint) or by the TypeName of its registered
 * GALSARENBase. The named overload, driven by the auto-modify signal, handles info labels whose
 * data sits on the selection's grandparent. Each branch activates a panel, tweens it to the right
 * edge, passes it the data, refreshes it and shows the background panel.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using DG.Tweening;

public class CCSHModificationMgrView : View
{
    /// <summary>
    /// Background panel shown whenever any editing panel opens.
    /// </summary>
    private GameObject backGround;
    private GameObject modiBar;
    private GameObject modiLeaf;
    private GameObject modiDoubleLeaf;
    private GameObject modiBarAncillary;
    private GameObject modiFrameBar;
    private GameObject modiPosPoint;
    //FrameValue
    private GameObject modiFrameValue;

    /// <summary>
    /// Must run before either OnModificationClick overload; every panel field stays null until this
    /// reads the helper's objects.
    /// </summary>
    internal void Init()
    {
        backGround = Assets.Scripts.Comm.VirtualSunHouseHelper.BackgroundPanel;

        modiBar = Assets.Scripts.Comm.VirtualSunHouseHelper.ModiBarObject;
        modiLeaf = Assets.Scripts.Comm.VirtualSunHouseHelper.ModiLeafObject;
        modiDoubleLeaf = Assets.Scripts.Comm.VirtualSunHouseHelper.ModiDoubleLeafObject;
        modiBarAncillary = Assets.Scripts.Comm.VirtualSunHouseHelper.ModiBarAncillaryObject;
        modiFrameBar = Assets.Scripts.Comm.VirtualSunHouseHelper.ModiFrameBarObject;
        modiPosPoint = Assets.Scripts.Comm.VirtualSunHouseHelper.ModiPosPointObject;

        modiFrameValue = Assets.Scripts.Comm.VirtualSunHouseHelper.ModiFrameValueObject;

        var btn = this.GetComponent<Button>();
        btn.onClick.AddListener(OnModificationClick);
    }

    /// <summary>
    /// Polled each frame: pressing P does the same as clicking the button.
    /// </summary>
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            OnModificationClick();
        }
    }


    public void OnModificationClick()
    {
        // The currently selected scene object; with no selection nothing opens.
        var _target = Assets.Scripts.Comm.VirtualSunHouseHelper.CurrentGameObject;
        if (_target == null)
        {
            return;
        }
        // Case-insensitive, so a name like framebar_2 matches. This test comes first, so a name
        // holding both FrameBar and PosPoint goes to the frame bar panel.
        if (_target.name.ToLower().Contains("FrameBar".ToLower()))
        {
            //获得框架对象
            Assets.Scripts.Comm.AnyFrame matchFrame = null;
            int curIndex = 0;
            // Searches every frame and does not stop early, so if several frames hold the target,
            // the last one found wins.
            foreach (var item in Assets.Scripts.Comm.VirtualSunHouseHelper.GALSARENObjectScript)
            {
                if (item.Value.TypeName == "AnyFrame")
                {
                    var nwFrame = item.Value as Assets.Scripts.Comm.AnyFrame;
                    if (nwFrame != null)
                    {
                        // FindIndex returns -1 when this frame's bars do not include the target.
                        int indexOf = nwFrame.FrameBarGroup.FindIndex(item_ =>
                        {
                            return item_.AttachObject == _target;
                        });
                        if (indexOf >= 0)
                        {
                            matchFrame = nwFrame;
                            curIndex = indexOf;
                            Debug.Log("Find   index:" + curIndex);
                        }
                    }
                }
            }
            // When no frame owns the bar, no panel opens.
            if (matchFrame != null)
            {
                modiFrameBar.SetActive(true);
                // Sets the panel's x to the screen width minus half its width; on a 1920-wide
                // screen a 400-wide panel moves to x 1720, so with a centred pivot its right edge
                // meets the screen edge.
                modiFrameBar.GetComponent<RectTransform>().DOMoveX(Screen.width - modiFrameBar.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f)
                    .OnComplete( () =>
                    {
                    });

                var ui = modiFrameBar.GetComponent<Assets.Scripts.Views.CCSHUIFrameBarView>();
                // The panel gets both the frame and the bar's index within FrameBarGroup.
                ui.SetBar(matchFrame, curIndex);
                ui.Refresh();

                backGround.SetActive(true);
            }
           
        }
        else if (_target.name.Contains("PosPoint"))
        {
            // Without PosPointData on the target, nothing opens.
            var posPoint = _target.GetComponent<PosPointData>();
            if (posPoint != null)
            {
                Debug.Log("Index is=" + posPoint.Index);
                //获取焦点
                modiPosPoint.SetActive(true);
                //移动
                modiPosPoint.GetComponent<RectTransform>().DOMoveX(Screen.width - modiPosPoint.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f)
                .OnComplete(() =>
                {
                });
                //设置值
                var ui = modiPosPoint.GetComponent<Assets.Scripts.Views.CCUIAnyPosPointView>();
                // The point panel is given the frame the point belongs to, not the point itself.
                ui.SetFrame(posPoint.FrameBase);
               
                ui.Refresh();
                //开启遮罩
                backGround.SetActive(true);
            }

        }
        else if (Assets.Scripts.Comm.VirtualSunHouseHelper.GALSARENObjectScript.ContainsKey(_target))
        {
            Assets.Scripts.Comm.GALSARENBase galsaren;
            Assets.Scripts.Comm.VirtualSunHouseHelper.GALSARENObjectScript.TryGetValue(_target, out galsaren);

            if (galsaren != null)
            {
                // Type is chosen by the TypeName string; the cast that follows skips objects whose
                // class does not match.
                if (galsaren.TypeName == "MullionBar")
                {
                    var bar = galsaren as Assets.Scripts.Comm.MullionBar;
                    if (bar != null)
                    {
                        modiBar.SetActive(true);
                        //1移动窗口到目的地

                        modiBar.GetComponent<RectTransform>().DOMoveX(Screen.width - modiBar.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f)
                        .OnComplete(() =>
                        {
                        });
                        //2设置modiBar的数据
                        var ui = modiBar.GetComponent<Assets.Scripts.Views.CCSHUIBarView>();
                        ui.SetBar(bar);
                        ui.Refresh();
                        //3.将backgroundPanel激活
                        backGround.SetActive(true);
                    }
                }
                else if (galsaren.TypeName == "AnyGlassLeaf" || galsaren.TypeName == "AnyScreenLeaf")
                {
                    var leaf = galsaren as Assets.Scripts.Comm.AnyLeaf;
                    if (leaf != null)
                    {
                        modiLeaf.SetActive(true);
                        //1移动窗口到目的地
                        modiLeaf.GetComponent<RectTransform>().DOMoveX(Screen.width - modiLeaf.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f)
                       .OnComplete(() =>
                       {
                       });
                        var ui = modiLeaf.GetComponent<Assets.Scripts.Views.CCSHUIAnyLeafView>();
                        ui.SetLeaf(leaf);
                        ui.Refresh();

                        backGround.SetActive(true);
                    }
                }
                else if (galsaren.TypeName == "AnyDoubleGlassLeaf" || galsaren.TypeName == "AnyDoubleScreenLeaf")
                {
                    var doubleLeaf = galsaren as Assets.Scripts.Comm.AnyDoubleLeaf;
                    if (doubleLeaf != null)
                    {
                        modiDoubleLeaf.SetActive(true);
                        //1移动窗口到目的地
                        modiDoubleLeaf.GetComponent<RectTransform>().DOMoveX(Screen.width - modiDoubleLeaf.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f)
                       .OnComplete(() =>
                       {
                       });
                        var ui = modiDoubleLeaf.GetComponent<Assets.Scripts.Views.CCSHUIAnyDoubleLeafView>();
                        ui.SetDoubleLeaf(doubleLeaf);
                        ui.Refresh();

                        backGround.SetActive(true);
                    }
                }
            }
        }
    }


    /// <summary>
    /// The three name checks are separate ifs, but their literals differ, so at most one branch
    /// runs per call.
    /// </summary>
    public void OnModificationClick(string _name)
    {
        var _target = Assets.Scripts.Comm.VirtualSunHouseHelper.CurrentGameObject;
        if (_target == null)
        {
            return;
        }

        if (_name == "FrameValue")
        {
            // Label data is looked up on the selection's grandparent.
            var _positive = Assets.Scripts.Comm.VirtualSunHouseHelper.CurrentGameObject
               .transform.parent.parent.gameObject;
            if (_positive == null)
            {
                return;
            }
            //判断数据是否存在
            var labelData = _positive.GetComponent<AnyInfoLabelData>();
            if (labelData == null)
            {
                return;
            }
            //激活列表
            modiFrameValue.SetActive(true);
            //移动
            modiFrameValue.GetComponent<RectTransform>().DOMoveX(Screen.width - modiFrameValue.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f)
            .OnComplete(() =>
            {
            });
            //设置值
            var ui = modiFrameValue.GetComponent<Assets.Scripts.Views.CCSHUIFrameValueView>();
            ui.SetInfo(labelData.anyInfoLabel);
            ui.Refresh();

            //开启遮罩
            backGround.SetActive(true);
        }
        if (_name == "BarValue")
        {
            var _positive = Assets.Scripts.Comm.VirtualSunHouseHelper.CurrentGameObject
                .transform.parent.parent.gameObject;
            if (_positive == null)
            {
                return;
            }
            //判断数据是否存在
            var labelData = _positive.GetComponent<AnyInfoLabelData>();
            if (labelData == null)
            {
                return;
            }
            // The as casts give null when an attached bar is not a MullionBar; the values are
            // passed to the panel as they are.
            var minBar = labelData.attachMinBar as Assets.Scripts.Comm.MullionBar;
            var maxBar = labelData.attachMaxBar as Assets.Scripts.Comm.MullionBar;
            //激活列表
            modiBarAncillary.SetActive(true);

            //移动
            modiBarAncillary.GetComponent<RectTransform>().DOMoveX(Screen.width - modiBarAncillary.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f)
            .OnComplete(() =>
            {
            });
            //设置值
            var ui = modiBarAncillary.GetComponent<Assets.Scripts.Views.CCSHUIBarAncillaryView>();
            // The panel receives both bounding mullions and the label.
            ui.SetBar(minBar, maxBar, labelData.anyInfoLabel);
            ui.Refresh();

            //开启遮罩
            backGround.SetActive(true);
        }
        // An arc label opens the frame bar panel instead of a bar panel.
        if (_name == "ArcBarValue")
        {
            var _positive = Assets.Scripts.Comm.VirtualSunHouseHelper.CurrentGameObject
                .transform.parent.parent.gameObject;
            if (_positive == null)
            {
                return;
            }
            //判断数据是否存在
            var labelData = _positive.GetComponent<AnyInfoLabelData>();
            if (labelData == null)
            {
                return;
            }
            var minBar = labelData.attachMinBar as Assets.Scripts.Comm.FrameBar;
            var maxBar = labelData.attachMaxBar as Assets.Scripts.Comm.FrameBar;

            //两个属于同一个条
            if (minBar != maxBar)
            {
                return;
            }

            var arcBar = minBar;
            // The bar's position within its own frame's group is what the frame bar panel needs.
            int curIndex = arcBar.OwnFrame.FrameBarGroup.FindIndex(item =>
            {
                return item == arcBar;
            });
            if (curIndex < 0)
            {
                return;
            }

            modiFrameBar.SetActive(true);
            modiFrameBar.GetComponent<RectTransform>().DOMoveX(Screen.width - modiFrameBar.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f)
                .OnComplete(() =>
                {
                });

            var ui = modiFrameBar.GetComponent<Assets.Scripts.Views.CCSHUIFrameBarView>();
            // Same panel call as the FrameBar name branch, with the frame taken from the bar's
            // OwnFrame.
            ui.SetBar(arcBar.OwnFrame, curIndex);
            ui.Refresh();

            backGround.SetActive(true);
        }
    }

}
