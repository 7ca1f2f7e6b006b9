using Newtonsoft.Json;
using System;
using System.Collections.Generic;


/// <summary>
/// Only paramModel is mapped by attribute; the other properties bind by name. Missing objects stay
/// null and missing numbers stay 0.
/// </summary>
public class Root
{
    [JsonProperty("paramModel")]
    public List<ParamModelItem> ParamModel { get; set; }
}
public class ParamModelItem
{
    public Position position { get; set; }
    public Scale scale { get; set; }
    public List<ParametersItem> parameters { get; set; }
    public Size size { get; set; }
    public Center center { get; set; }
    public List<SubModelsItem> subModels { get; set; }
    public string modelBrandGoodCode { get; set; }
    public String modelName { get; set; }
    public String id { get; set; }
}
/// <summary>
/// Position, Scale, Size and Center share the same shape but are separate types.
/// </summary>
public class Position
{
    public double x { get; set; }
    public double y { get; set; }
    public double z { get; set; }
}
public class Scale
{
    public double x { get; set; }
    public double y { get; set; }
    public double z { get; set; }
}

public class Size
{
    public double x { get; set; }
    public double y { get; set; }
    public double z { get; set; }
}

public class Center
{
    public double x { get; set; }
    public double y { get; set; }
    public double z { get; set; }
}

public class SubModelsItem
{
    public Position position { get; set; }
    public Scale scale { get; set; }
    public Size size { get; set; }
    public Center center { get; set; }
    public int modelTypeId { get; set; }
    public string modelName { get; set; }
    public string id { get; set; }
}

/// <summary>
/// Parameter values arrive as strings, so numbers must be parsed by the caller.
/// </summary>
public class ParametersItem
{
    public string name { get; set; }
    public string value { get; set; }
}
