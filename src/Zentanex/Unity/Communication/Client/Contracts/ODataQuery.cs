namespace Zentanex.Unity.Communication.Client.Contracts
{
    /// <summary>
    /// The conditional query ODataTable.FillAsync can take; nothing in the program builds one.
    /// </summary>
    public class ODataQuery
    {
    }
}
