/// <summary>
/// Pricing basis by area, length or count; Null is 0, the default.
/// </summary>
public enum PriceType
{
    Null = 0,
    Area = 1,
    Length = 2,
    Count = 3
}
