using Newtonsoft.Json;
using System;
using System.Collections.Generic;


/// <summary>
/// paramModel and a parameter's name and value are mapped by attribute; the other properties bind
/// by name, ignoring case. Missing objects stay null and missing numbers stay 0.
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
    public List<SubModelsItem> SubModels { get; set; }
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
    public string SubModelType { get; set; }
    public Vector2d SubModelP1 { get; set; }
    public Vector2d SubModelP2 { get; set; }
    public List<ParametersItem> SubModelParams { get; set; }
    public List<ParametersItem> SubModelPreParams { get; set; }
    public List<ParametersItem> SubModelCurrentParams { get; set; }
    public List<SubModelsItem> SubModels { get; set; }
}

/// <summary>
/// The value keeps the JSON type it arrives as: a number, a boolean or a string.
/// </summary>
public class ParametersItem
{
    [JsonProperty("name")]
    public string ParamterName { get; set; }
    [JsonProperty("value")]
    public dynamic ParamterValue { get; set; }
}
