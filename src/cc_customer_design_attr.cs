/*
 * Serializable attribute of a customer design: a label, name and value, English forms of the name
 * and value, a price and a design id.
 */
using System;
using UnityEngine;
using Assets.Scripts.Comm;
using Assets.Scripts.Comm.ALiOSS;


[Serializable]
public class cc_customer_design_attr
{
    public int Id;
    public int design_id;
    public String label;
    public String name;
    public String value;
    public double price;
    public String english;
    public String value_english;

    public cc_customer_design_attr()
    {
        
    }
}
