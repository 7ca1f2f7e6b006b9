/*
 * Pairs one CCBase with a list of related CCBase components for record keeping; the constructor
 * keeps the passed list reference rather than a copy.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// 扩展的组件结构(用于数据记录中)
    /// </summary>
    public class CCBaseStruct
    {
        public CCBase ccBase;
        public List<CCBase> releationlist;

        public CCBaseStruct(CCBase _ccBase, List<CCBase> _releationlist)
        {
            this.ccBase = _ccBase;
            this.releationlist = _releationlist;
        }
    }
}
