/*
 * Callback signature receiving a header name and its list of values.
 */
using System.Collections.Generic;

namespace BestHTTP
{
    public delegate void OnHeaderEnumerationDelegate(string header, List<string> values);
}
