/*
 * Shows and edits the bar join type of one position point of a FrameBase in a list row. SetData
 * reads the point's join type, writes the row label and checks the matching child toggle. When the
 * user checks a toggle, its GameObject name selects the join type, and OnUpdateAnyBarJoinTypeEvent
 * reports it with the row index.
 */
using System;
using Assets.Scripts.Comm;
using UnityEngine;
using UnityEngine.UI;

public class UIPosPointItemData : MonoBehaviour
{
    private int index;
    private FrameBase frameBase;
    private AnyBarJoinType anyBarJoinType;
    public GameObject BarJoinTypeGroupObject;
    public Text Info;

    public event Action<int, AnyBarJoinType> OnUpdateAnyBarJoinTypeEvent;

    public int Index //表示编号
    {
        get { return index; }
        set { index = value; }
    }

    public FrameBase FrameBase
    {
        get { return frameBase; }
        set { frameBase = value; }
    }

    void Start()
    {
        Toggle[] toggles = BarJoinTypeGroupObject.GetComponentsInChildren<Toggle>();
        for (int i = 0; i < toggles.Length; i++)
        {
            // t is declared inside the loop, so each listener captures its own toggle.
            Toggle t = toggles[i];
            t.onValueChanged.AddListener(delegate(bool isOn)
            {
                DoFrameTypeJoin(isOn, t.gameObject);
            });

        }
    }

    void Update()
    {

    }

    private void DoFrameTypeJoin(bool isOn, GameObject gameObject)
    {
        // Unchecking is ignored, so switching from one toggle to another reports only once.
        if (!isOn)
            return;

        if (gameObject.name == "Straight45")
        {
            anyBarJoinType = AnyBarJoinType.Straight45;
        }
        else if (gameObject.name == "StraightH")
        {
            anyBarJoinType = AnyBarJoinType.StraightH;
        }
        else if (gameObject.name == "StraightV")
        {
            anyBarJoinType = AnyBarJoinType.StraightV;
        }
        else
        {
            // A toggle with any other name falls back to Straight45.
            anyBarJoinType = AnyBarJoinType.Straight45;
        }

        OnUpdateAnyBarJoinTypeEvent(index, anyBarJoinType);
    }


    private void Refresh()
    {
        Info.text = "编号 " + this.index + ":";
        RefrenceFrameType();
    }

    public void SetData(FrameBase _frameBase, int _index)
    {
        this.index = _index;
        this.frameBase = _frameBase;
        // _index must be a valid position in PosPointList.
        this.anyBarJoinType = _frameBase.PosPointList[_index].AnyBarJoinType;
        Refresh();
    }

    /// <summary>
    /// Checking a toggle here fires the listeners added in Start. A SetData call after Start
    /// therefore also raises the event for the type it just loaded.
    /// </summary>
    private void RefrenceFrameType()
    {
        Toggle[] toggles = BarJoinTypeGroupObject.GetComponentsInChildren<Toggle>();
        for (int i = 0; i < toggles.Length; i++)
        {
            Toggle t = toggles[i];
            if (t.gameObject.name == "Straight45")
            {
                t.isOn = (anyBarJoinType == AnyBarJoinType.Straight45) ? true : false;
            }
            else if (t.gameObject.name == "StraightH")
            {
                t.isOn = (anyBarJoinType == AnyBarJoinType.StraightH) ? true : false;
            }
            else if (t.gameObject.name == "StraightV")
            {
                t.isOn = (anyBarJoinType == AnyBarJoinType.StraightV) ? true : false;
            }
            else
            {
                // Toggles with unknown names are always unchecked here, yet if the user checks
                // one, DoFrameTypeJoin maps it to Straight45.
                t.isOn = false;
            }
        }
    }
}
