/*
 * Serializable record of a native call's identifier, result code and data, all strings.
 */
using System;

[Serializable]
public class UniWebViewNativeResultPayload
{
    public string identifier;
    public string resultCode;
    public string data;
}
