/// <summary>
/// One priced item of a saved sunroom: the part's Guid, its quotation type, whether it is priced
/// by area or length, and that amount, all as text.
/// </summary>
public class Quatation_Base
{
    public string Guid { get; set; }
    public string Type { get; set; }
    public string PriceType { get; set; }
    public string PriceCount { get; set; }
}
