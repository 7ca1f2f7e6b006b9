/*
 * Pairs a Bar with a list of related CCBase components; the constructor stores both references as
 * given, without copying the list.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// 横框数据结构
    /// </summary>
    public class BarStruct
    {
        public Bar bar;

        public List<CCBase> releationlist;

        public BarStruct(Bar _bar, List<CCBase> _releationlist)
        {
            this.bar = _bar;
            this.releationlist = _releationlist;
        }
    }
}
