/*
 * Builds a serializable main order item by copying the header of a CustomerOrderMapper. It turns
 * the header's DateTime into text and its user id into the agency id, and starts with no order id
 * and an empty design list.
 */
using Assets.Scripts.Comm;
using System;
using System.Collections.Generic;

using UnityEngine;


[Serializable]
public class GALSARENMainOrderItem
{
    public String guid;
    public String customer_name;
    public String customer_phone;
    public String customer_addr;
    public String create_time;
    public int agency_id;
    public String orderID;


    [SerializeField]
    public List<RtnJsonItem> CustomerDesignGuidList;


    /// <summary>
    /// Reads only OrderGroupData, so the mapper and its header must be non-null or a
    /// NullReferenceException is thrown; the mapper's design list is not copied.
    /// </summary>
    public GALSARENMainOrderItem(CustomerOrderMapper customerOrderMapper)
    {
        guid = customerOrderMapper.OrderGroupData.guid;
        customer_name = customerOrderMapper.OrderGroupData.customer_name;
        customer_phone = customerOrderMapper.OrderGroupData.customer_phone;
        customer_addr = customerOrderMapper.OrderGroupData.customer_addr;
        // Stored as text in a fixed pattern with three spaces between the date and time parts, so
        // anything parsing it back must expect that spacing.
        create_time = customerOrderMapper.OrderGroupData.create_time.ToString("yyyy-MM-dd   HH:mm:ss");
        agency_id = customerOrderMapper.OrderGroupData.user_id;
        // Starts as an empty string rather than null until an order number is assigned.
        orderID = string.Empty;
        CustomerDesignGuidList = new List<RtnJsonItem>();
    }
}
