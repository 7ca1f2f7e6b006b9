/*
 * Serializable record of one customer design: size and area, price and ordering numbers, text
 * attributes, and byte payloads for content, image, top view and thumbnail. The empty constructor
 * sets nothing, so strings and arrays start null and numbers at zero.
 */
using System;
using UnityEngine;
using Assets.Scripts.Comm;


[Serializable]
public class CustomerDesignData
{
    public String guid;
    public String thumb_url;
    public String jsonContent;
    public double height;
    public double width;
    public double area;
    public String buyer_address;
    public int id;
    public String name;
    public byte[] content;
    public byte[] ContentImage;
    public byte[] topview_data;
    public double priority;
    public int order_id;
    public int script_id;
    public int price;

    public String productName;
    public String color;
    public String addon;
    public String glass;
    public String note;

    public byte[] thumb;
    public string no;
    public string location;
    public int count;

    public CustomerDesignData()
    {
        
    }

}
