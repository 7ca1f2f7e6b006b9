/*
 * Serializable list of main order items; the constructor creates it empty so items can be added
 * without a null check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Comm;


[Serializable]
public class GALSARENMainOrderDB
{
    public List<GALSARENMainOrderItem> LocalMainOrderList;

    public GALSARENMainOrderDB()
    {
        LocalMainOrderList = new List<GALSARENMainOrderItem>();
    }
}
