using System.ComponentModel;

namespace Zentanex.Unity.Communication.Client.DataClient {
    public enum QueryType {
        EqualsTo,
        NotEqualsTo,
        GreaterThan,
        GreaterThanOrEqualsTo,
        SmallerThan,
        SmallerThanOrEqualsTo,
        OrderBy,
        OrderByDesc,
        Take,
        Skip
    }

    /// <summary>
    /// One condition of a DataQuery. Comparisons use Key, Value and TypeName, the ordering entries
    /// use Key, and Take and Skip use their counts.
    /// </summary>
    [System.Serializable]
    public class QueryData {
        public QueryType Type { get; set; }

        public string Key { get; set; }

        public object Value { get; set; }

        public string TypeName { get; set; }

        public int Take { get; set; }

        public int Skip { get; set; }

        /// <summary>
        /// Layout: an Int32 type, then Key, TypeName and the value as invariant text (each a
        /// length-prefixed string, empty when absent), then the Int32 Take and Skip counts. The
        /// value is rebuilt from the text as the System type TypeName names.
        /// </summary>
        public static QueryData Create(byte[] buffer) {
            QueryData qd = new QueryData();
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(buffer)) {
                using (System.IO.BinaryReader reader = new System.IO.BinaryReader(memoryStream)) {
                    qd.Type = (QueryType)reader.ReadInt32();
                    string key = reader.ReadString();
                    string typeName = reader.ReadString();
                    string value = reader.ReadString();
                    qd.Key = key.Length == 0 ? null : key;
                    if (typeName.Length != 0) {
                        qd.TypeName = typeName;
                        qd.Value = TypeDescriptor.GetConverter(System.Type.GetType("System." + typeName, true)).ConvertFromInvariantString(value);
                    }
                    qd.Take = reader.ReadInt32();
                    qd.Skip = reader.ReadInt32();
                }
            }
            return qd;
        }

        /// <summary>
        /// Writes the layout Create reads.
        /// </summary>
        public byte[] ToArray() {
            byte[] buffer = null;
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream()) {
                using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(memoryStream)) {
                    writer.Write((int)Type);
                    writer.Write(Key ?? string.Empty);
                    writer.Write(TypeName ?? string.Empty);
                    writer.Write(Value == null ? string.Empty : TypeDescriptor.GetConverter(Value).ConvertToInvariantString(Value));
                    writer.Write(Take);
                    writer.Write(Skip);
                }
                buffer = memoryStream.ToArray();
            }
            return buffer;
        }
    }
}
