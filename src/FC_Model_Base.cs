/*
 * Response shapes: an integer code and message, with the account variant adding one key/value data
 * object.
 */
using UnityEngine;

public class FC_Model_Base 
{
    public int code { get; set; }
    public string message { get; set; }
}
public class FC_Model_Account
{
	public int code { get; set; }
	public string message { get; set; }
	public FC_Model_Account_Data data { get; set; }
}
public class FC_Model_Account_Data 
{
    public string key { get; set; }
    public string value { get; set; } 
}
