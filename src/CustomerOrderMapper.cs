/*
 * Groups one order header with its list of designs; both references stay null until assigned.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Comm;


public class CustomerOrderMapper 
{
    public CustomerOrderData OrderGroupData;
    public List<CustomerDesignData> CcOrderDataList;


    public CustomerOrderMapper()
    {
        
    }
}
