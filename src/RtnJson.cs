using System;
using System.Collections.Generic;

/// <summary>
/// Reply of the order server: rtnInfo contains "success" when the call worked, and
/// custorderGuid lists the child orders as key (order id) and value (status or image path).
/// </summary>
[Serializable]
public class RtnJson
{
    public string rtnInfo;
    public List<RtnJsonItem> custorderGuid;
}

[Serializable]
public class RtnJsonItem
{
    public string key;
    public string value;
}
