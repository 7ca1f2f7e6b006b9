using System.Collections.Generic;

/// <summary>
/// The .quatationdata file: every priced item of a sunroom. The list exists from construction.
/// </summary>
public class QuotationSystemBaseData
{
    public QuotationSystemBaseData()
    {
        Datas = new List<Quatation_Base>();
    }

    public List<Quatation_Base> Datas { get; set; }
}
