/*
 * Carries a list of UIPosItemPara; a default instance holds a null list.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Assets.Scripts.Comm
{
    public struct UIAnyPosPointParaDetile {
        public List<UIPosItemPara> PosItemParaList;
    }
}
