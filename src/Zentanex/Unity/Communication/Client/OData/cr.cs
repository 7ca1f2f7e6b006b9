namespace Zentanex.Unity.Communication.Client.OData
{
    /// <summary>
    /// A name and value pair, as read from one property node of an entry's content.
    /// </summary>
    public class cr<T1, T2>
    {
        public cr(T1 name, T2 value)
        {
            this.Name = name;
            this.Value = value;
        }

        public T1 Name { get; private set; }

        public T2 Value { get; private set; }
    }
}
