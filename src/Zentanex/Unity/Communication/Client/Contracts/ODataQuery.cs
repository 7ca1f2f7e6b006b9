using System;
using System.Collections.Generic;

namespace Zentanex.Unity.Communication.Client.Contracts
{
    /// <summary>
    /// A conditional query on one OData table. ToString gives the URL ODataTable.FillAsync
    /// requests: the table URL with the $filter and $orderby options that are set.
    /// </summary>
    public class ODataQuery
    {
        public ODataQuery(string tableUrl)
        {
            this.TableUrl = tableUrl;
        }

        public string TableUrl { get; set; }

        public string Filter { get; set; }

        public string OrderBy { get; set; }

        public override string ToString()
        {
            List<string> options = new List<string>();
            if (!string.IsNullOrEmpty(Filter))
            {
                options.Add("$filter=" + Uri.EscapeDataString(Filter));
            }
            if (!string.IsNullOrEmpty(OrderBy))
            {
                options.Add("$orderby=" + Uri.EscapeDataString(OrderBy));
            }
            return options.Count == 0 ? TableUrl : TableUrl + "?" + string.Join("&", options.ToArray());
        }
    }
}
