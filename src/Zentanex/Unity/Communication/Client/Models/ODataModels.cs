using System;

namespace Zentanex.Unity.Communication.Client.Models
{
    /// <summary>
    /// One property of an OData entity type, read from the service's $metadata. Value holds the
    /// text an entry carries for it.
    /// </summary>
    public class ODataProperty
    {
        public string Name { get; set; }

        public Type DataType { get; set; }

        public bool IsNullable { get; set; }

        public bool IsPremaryKey { get; set; }

        public object Value { get; set; }
    }

    /// <summary>
    /// A navigation property of an OData entity type: its name, and the name of the related table
    /// (the entity type it leads to).
    /// </summary>
    public class ODataNavigation
    {
        public string Name { get; set; }

        public string TableName { get; set; }
    }
}
