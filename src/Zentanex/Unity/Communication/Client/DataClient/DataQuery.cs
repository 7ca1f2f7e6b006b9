/*
 * Builds a query as an ordered list of QueryData entries for comparisons, ordering and paging,
 * plus a list of other DataQuery objects attached through Or. Each builder method appends one
 * entry and returns the same instance, so calls chain and keep their order. ToArray writes the
 * entry list and then the attached queries, each item as an Int32 length followed by its bytes,
 * serializing attached queries recursively. Create reads the same two sections back and rebuilds
 * attached queries by calling itself.
 */
using System.Collections.Generic;

namespace Zentanex.Unity.Communication.Client.DataClient {
	[System.Serializable]
	class WhereFunctionClass {
		public string Key { get; set; }
		public object Value { get; set; }
		public bool Function(System.Data.DataRow row) {
			return row [Key].Equals (Value);
		}
	}

    public class DataQuery {
        /// <summary>
        /// Entries are kept in the order the builder methods were called; And appends onto this
        /// list.
        /// </summary>
        private List<QueryData> queries = new List<QueryData>();
        private List<DataQuery> mergedQueries = new List<DataQuery>();
        public DataQuery() {

        }
        public List<QueryData> Queries {
            get { return queries; }
        }
        public List<DataQuery> MergedQueries {
            get { return mergedQueries; }
        }
        /// <summary>
        /// TypeName stores typeof(T).Name, the short name without namespace. For example,
        /// EqualsTo("age", 30) records "Int32".
        /// </summary>
        public DataQuery EqualsTo<T>(string key, T value)
            where T : System.IComparable {
            queries.Add(new QueryData() { Type = QueryType.EqualsTo, Key = key, Value = value, TypeName = typeof(T).Name });
            return this;
        }
        public DataQuery NotEqualsTo<T>(string key, T value)
            where T : System.IComparable {
            queries.Add(new QueryData() { Type = QueryType.NotEqualsTo, Key = key, Value = value, TypeName = typeof(T).Name });
            return this;
        }
        public DataQuery GreaterThan<T>(string key, T value)
            where T : System.IComparable {
            queries.Add(new QueryData() { Type = QueryType.GreaterThan, Key = key, Value = value, TypeName = typeof(T).Name });
            return this;
        }
        public DataQuery GreaterThanOrEqualsTo<T>(string key, T value)
            where T : System.IComparable {
            queries.Add(new QueryData() { Type = QueryType.GreaterThanOrEqualsTo, Key = key, Value = value, TypeName = typeof(T).Name });
            return this;
        }
        public DataQuery SmallerThan<T>(string key, T value)
            where T : System.IComparable {
            queries.Add(new QueryData() { Type = QueryType.SmallerThan, Key = key, Value = value, TypeName = typeof(T).Name });
            return this;
        }
        public DataQuery SmallerThanOrEqualsTo<T>(string key, T value)
            where T : System.IComparable {
            queries.Add(new QueryData() { Type = QueryType.SmallerThanOrEqualsTo, Key = key, Value = value, TypeName = typeof(T).Name });
            return this;
        }
        /// <summary>
        /// Ordering and paging entries leave Value and TypeName unset.
        /// </summary>
        public DataQuery OrderBy(string key) {
            queries.Add(new QueryData() { Type = QueryType.OrderBy, Key = key });
            return this;
        }
        public DataQuery OrderByDescending(string key) {
            queries.Add(new QueryData() { Type = QueryType.OrderByDesc, Key = key });
            return this;
        }
        /// <summary>
        /// Take and Skip are stored as separate entries in call order, so Skip(10).Take(5) and
        /// Take(5).Skip(10) record different sequences.
        /// </summary>
        public DataQuery Take(int count) {
            queries.Add(new QueryData() { Type = QueryType.Take, Take = count });
            return this;
        }
        public DataQuery Skip(int count) {
            queries.Add(new QueryData() { Type = QueryType.Skip, Skip = count });
            return this;
        }
        /// <summary>
        /// Mutates and returns q1. q2 is attached by reference, so later changes to q2 show up in
        /// q1, and q2's entries are not copied into q1's list.
        /// </summary>
        public static DataQuery Or(DataQuery q1, DataQuery q2) {
            q1.mergedQueries.Add(q2);
            return q1;
        }
        /// <summary>
        /// Also mutates q1, appending q2's entries (the same QueryData objects) after q1's own.
        /// q2's merged queries are not carried over.
        /// </summary>
        public static DataQuery And(DataQuery q1, DataQuery q2) {
            foreach (var q in q2.queries) {
                q1.queries.Add(q);
            }
            return q1;
        }
        public static DataQuery Create(byte[] buffer) {
            DataQuery dq = new DataQuery();
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(buffer)) {
                using (System.IO.BinaryReader reader = new System.IO.BinaryReader(memoryStream)) {
                    // First section: the entry list, with each length checked by ReadLength before
                    // its buffer is allocated.
                    int count = reader.ReadInt32();
                    for (int i = 0; i < count; i++) {
                        int length = ReadLength(reader);
                        byte[] queryBuffer = new byte[length];
                        reader.Read(queryBuffer, 0, queryBuffer.Length);
                        var qd = QueryData.Create(queryBuffer);
                        dq.queries.Add(qd);
                    }

                    // Second section: the attached queries, each decoded by a recursive Create
                    // call on its own slice.
                    count = reader.ReadInt32();
                    for (int i = 0; i < count; i++) {
                        int length = ReadLength(reader);
                        byte[] queryBuffer = new byte[length];
                        reader.Read(queryBuffer, 0, queryBuffer.Length);
                        var qd = Create(queryBuffer);
                        dq.mergedQueries.Add(qd);
                    }
                }
            }
            return dq;
        }
        /// <summary>
        /// Rejects a negative count or one larger than the bytes left. For example, with 8 bytes
        /// left it accepts 8 and throws EndOfStreamException on 9.
        /// </summary>
        private static int ReadLength(System.IO.BinaryReader reader) {
            int length = reader.ReadInt32();
            if (length < 0 || length > reader.BaseStream.Length - reader.BaseStream.Position) {
                throw new System.IO.EndOfStreamException();
            }
            return length;
        }
        public byte[] ToArray() {
            byte[] buffer = null;
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream()) {
                using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(memoryStream)) {

                    // The section order here must match Create: entries first, then attached
                    // queries.
                    writer.Write(queries.Count);
                    foreach (var query in queries) {
                        var qb = query.ToArray();
                        writer.Write(qb.Length);
                        writer.Write(qb, 0, qb.Length);
                    }

                    writer.Write(MergedQueries.Count);
                    foreach (var mergedQueryGroup in MergedQueries) {
                        // Each attached query serializes its own entries and attachments in the
                        // same two-section layout.
                        var mb = mergedQueryGroup.ToArray();
                        writer.Write(mb.Length);
                        writer.Write(mb, 0, mb.Length);
                    }
                }
                buffer = memoryStream.ToArray();
            }
            return buffer;
        }
    }
}
