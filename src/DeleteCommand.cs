/*
 * Deletes a node and its related nodes through CCCenterView and hands the same ID lists back for
 * undo. Execute finds the DrawTree node whose Data equals targetID, gathers its IDs and its
 * attached-node IDs, and passes both to OnDel; Undo passes them to OnDelUndo.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Assets.Scripts.Comm;
using Assets.Scripts.Views;
using Assets.Scripts.Models;
using Assets.Scripts.Interface;

internal class DeleteCommand : ICmd
{
    [SerializeField]
    private int id;
    [SerializeField]
    //将要删除的base
    private int targetID;

    //delIDList：要删除（或回退）的所有节点ID，包括自身，包括子节点，且顺序是逆序，见GetAllReleationID()
    private List<int> delIDList;
    //contionRelIDList：所有的附属节点，比如窗扇之于窗框；修改上一级ID时，要一起修改其附属节点的ContionRelObjectId
    private List<int> contionRelIDList;
    public GameObject gameObject;
    public int cmdID = 800;
    public DeleteCommand(int _id, int _targetID, GameObject _gameObject)
    {
        id = _id;
        targetID = _targetID;
        gameObject = _gameObject;
    }
    public void Execute()
    {
        //delIDList：从targetID节点的子节点开始，递归所有的子节点逆序后（包括自己），保存这个id列表，此列表在undo中使用
        var ctr = VirtualCCHelper.DrawTree.Nodes.FirstOrDefault(x => x.Data == this.targetID);
        // Both lists are filled only here and are private without SerializeField, so SaveToString
        // leaves them out and Undo works only on the same instance after Execute has run. If no
        // node's Data equals targetID, ctr is null and is passed on as is.
        delIDList = VirtualCCHelper.GetAllReleationID(ctr, true);
        contionRelIDList = VirtualCCHelper.GetContionReleationID(ctr, true);
        this.gameObject.GetComponent<CCCenterView>().OnDel(delIDList, contionRelIDList);
    }

    public void Undo()
    {
        this.gameObject.GetComponent<CCCenterView>().OnDelUndo(delIDList, contionRelIDList);
    }

    public virtual string SaveToString()
    {
        return JsonUtility.ToJson(this);
    }

    public virtual int GetCmdID()
    {
        return cmdID;
    }
    public virtual int GetTargetID()
    {
        return -1;
    }

    public virtual CCBase GetCCBase()
    {
        return null;
    }
}
