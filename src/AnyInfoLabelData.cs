/*
 * Component holding the AnyInfoLabel text and the smaller and larger GALSARENBase bars whose positions
 * it is fixed to.
 */
using Assets.Scripts.Comm;
using UnityEngine;

public class AnyInfoLabelData : MonoBehaviour
{
    /// <summary>
    /// 帧信息文字
    /// </summary>
    public AnyInfoLabel anyInfoLabel;
    /// <summary>
    /// 小柱根据位置进行固定
    /// </summary>
    public GALSARENBase attachMinBar;
    /// <summary>
    /// 大柱根据位置进行固定
    /// </summary>
    public GALSARENBase attachMaxBar;
}
