/*
 * Holds a username and password as two settable string properties.
 */
using UnityEngine;

public class LoginInfo 
{
    public string username { get; set; } 
    public string password { get; set; }
}
