/*
 * Serializable header of a customer order with contact details, creation time, and the user and
 * record ids; the constructor sets nothing.
 */
using System;
using UnityEngine;


[Serializable]
public class CustomerOrderData
{
    public String guid;
    public String customer_name;
    public String customer_phone;
    public String customer_addr;
    public DateTime create_time;        //设计时间
    public int user_id;
    public int id;


    public CustomerOrderData()
    {
        
    }
}
