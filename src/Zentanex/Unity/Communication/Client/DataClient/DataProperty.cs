/*
 * Holds one column's name, current value, original value and primary-key flag, and converts them
 * to a byte buffer and back. ToArray writes the fields in a fixed order. First the column name as
 * a length-prefixed string, then the key flag. Then the original value and the current value, each
 * as an Int32 byte count followed by a BinaryFormatter payload, where a count of 0 means null.
 * Create reads the same layout in the same order and checks each count against the bytes left. It
 * decodes payloads only through ValueBinder, so it accepts only the types listed there.
 * DataPropertySet stores each such buffer behind its own length prefix.
 */
using System;
namespace Zentanex.Unity.Communication.Client.DataClient {
    public class DataProperty {
        private bool isPrimaryKey;
        /// <summary>
        /// Value and OriginalValue start as the same reference. Assigning a new Value later leaves
        /// the starting value in OriginalValue, but changing a shared mutable object through Value
        /// is also visible through OriginalValue.
        /// </summary>
        public DataProperty(string columnName, object value) {
            this.ColumnName = columnName;
            this.Value = value;
            this.OriginalValue = value;
            this.isPrimaryKey = false;
        }
        
        public DataProperty(string columnName, object value, bool isPrimaryKey) {
            this.ColumnName = columnName;
            this.Value = value;
            this.OriginalValue = value;
            this.isPrimaryKey = isPrimaryKey;
        }
        
        public string ColumnName {
            get;
            set;
        }
        
        /// <summary>
        /// Nothing in this class updates it when Value is reassigned, so it keeps the
        /// construction-time value unless set directly, as Create does.
        /// </summary>
        public object OriginalValue {
            get;
            set;
        }
        
        public object Value {
            get;
            set;
        }
        
        public bool IsPrimaryKey {
            get {
                return isPrimaryKey;
            }
            set {
                isPrimaryKey = value;
            }
        }

        /// <summary>
        /// Deserialization may only produce the listed primitive-like types; any other type name in
        /// the payload throws SerializationException instead of being loaded. DBNull is written as
        /// the runtime's System.UnitySerializationHolder, which is read through DBNullHolder.
        /// </summary>
        private sealed class ValueBinder : System.Runtime.Serialization.SerializationBinder {
            /// <summary>
            /// Matched against the payload by Type.FullName only, and the payload's assembly name
            /// is not consulted. For example "System.Int32" binds to typeof(int) and
            /// "System.Byte[]" binds to typeof(byte[]).
            /// </summary>
            private static readonly Type[] allowedTypes = {
                typeof(bool), typeof(byte), typeof(sbyte), typeof(char),
                typeof(short), typeof(ushort), typeof(int), typeof(uint),
                typeof(long), typeof(ulong), typeof(float), typeof(double),
                typeof(decimal), typeof(string), typeof(DateTime), typeof(DateTimeOffset),
                typeof(TimeSpan), typeof(Guid), typeof(DBNull), typeof(byte[])
            };

            public override Type BindToType(string assemblyName, string typeName) {
                if (typeName == "System.UnitySerializationHolder") {
                    return typeof(DBNullHolder);
                }
                // Linear scan over the 20 entries; the first full-name match is returned.
                foreach (Type type in allowedTypes) {
                    if (type.FullName == typeName) {
                        return type;
                    }
                }
                throw new System.Runtime.Serialization.SerializationException("Type not allowed: " + typeName);
            }
        }

        /// <summary>
        /// Stands for the holder DBNull is written as; only its null form (UnityType 2) reads back,
        /// as DBNull.Value, and any other form throws.
        /// </summary>
        [Serializable]
        private sealed class DBNullHolder : System.Runtime.Serialization.ISerializable, System.Runtime.Serialization.IObjectReference {
            private readonly int unityType;

            /// <summary>
            /// The formatter calls this private constructor through ISerializable to rebuild the
            /// holder. It reads only the UnityType entry and ignores any others.
            /// </summary>
            private DBNullHolder(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
                unityType = info.GetInt32("UnityType");
            }

            /// <summary>
            /// Because this is an IObjectReference, the formatter puts the returned object in place
            /// of the holder. Callers therefore receive DBNull.Value and never see a DBNullHolder.
            /// </summary>
            public object GetRealObject(System.Runtime.Serialization.StreamingContext context) {
                if (unityType != 2) {
                    throw new System.Runtime.Serialization.SerializationException("Type not allowed: System.UnitySerializationHolder");
                }
                return DBNull.Value;
            }

            /// <summary>
            /// The holder exists only while reading, and ToArray serializes DBNull itself. Writing
            /// a holder is refused.
            /// </summary>
            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Reads an Int32 byte count and accepts it only if 0 &lt;= count &lt;= bytes left in the
        /// stream, so a corrupt count fails before an array is allocated. For example, with 10
        /// bytes left, 10 passes while 11 or -1 throws EndOfStreamException.
        /// </summary>
        private static int ReadLength(System.IO.BinaryReader reader) {
            int length = reader.ReadInt32();
            if (length < 0 || length > reader.BaseStream.Length - reader.BaseStream.Position) {
                throw new System.IO.EndOfStreamException();
            }
            return length;
        }

        public static DataProperty Create(byte[] buffer) {
            DataProperty p = null;
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(buffer)) {
                using (System.IO.BinaryReader reader = new System.IO.BinaryReader(memoryStream)) {
                    // The read order must match ToArray exactly: name, key flag, original value,
                    // value.
                    string columnName = reader.ReadString();
                    bool isPrimaryKey = reader.ReadBoolean();
                    object originalValue = null;
                    object value = null;
                    // A count of 0 is the null marker ToArray writes for a null OriginalValue, and
                    // originalValue then stays null.
                    int originalValueLength = ReadLength(reader);
                    if (originalValueLength != 0) {
                        byte[] originalValueBuffer = new byte[originalValueLength];
                        // A fresh formatter with ValueBinder is used for each payload. Without the
                        // binder, any serializable type named in the payload would be resolved.
                        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter1 = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                        formatter1.Binder = new ValueBinder();
                        reader.Read(originalValueBuffer, 0, originalValueBuffer.Length);
                        System.IO.MemoryStream memoryStream1 = new System.IO.MemoryStream(originalValueBuffer);
                        // The stream holds only this payload's bytes, so deserializing cannot move
                        // the outer reader past the next length field.
                        originalValue = formatter1.Deserialize(memoryStream1);
                        memoryStream1.Close();
                    }
                    int valueLength = ReadLength(reader);
                    if (valueLength != 0) {
                        byte[] valueBuffer = new byte[valueLength];
                        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter2 = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                        formatter2.Binder = new ValueBinder();
                        reader.Read(valueBuffer, 0, valueBuffer.Length);
                        System.IO.MemoryStream memoryStream2 = new System.IO.MemoryStream(valueBuffer);
                        value = formatter2.Deserialize(memoryStream2);
                        memoryStream2.Close();
                    }
                    // The constructor sets OriginalValue to value, so the initializer then
                    // overwrites it with the decoded original. IsPrimaryKey is set the same way.
                    p = new DataProperty(columnName, value) {
                        IsPrimaryKey = isPrimaryKey, OriginalValue = originalValue
                    };
                }
            }
            return p;
        }
        
        /// <summary>
        /// Inverse of Create. Values are serialized without a binder, so writing succeeds for any
        /// serializable type, but Create rejects any type outside ValueBinder's list.
        /// </summary>
        public byte[] ToArray() {
            byte[] buffer = null;
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream()) {
                using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(memoryStream)) {
                    // BinaryWriter.Write(string) writes a 7-bit-encoded length before the UTF-8
                    // bytes, which ReadString in Create expects. A null ColumnName throws
                    // ArgumentNullException here.
                    writer.Write(ColumnName);
                    writer.Write(IsPrimaryKey);
                    // A BinaryFormatter payload always contains at least a header, so a real value
                    // never has length 0 and the 0 marker is unambiguous.
                    if (OriginalValue == null) {
                        writer.Write(0);
                    }
                    else {
                        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter1 = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                        System.IO.MemoryStream memoryStream1 = new System.IO.MemoryStream();
                        formatter1.Serialize(memoryStream1, OriginalValue);
                        byte[] originalValueBuffer = memoryStream1.ToArray();
                        memoryStream1.Close();
                        // Length first, then bytes, matching ReadLength followed by the buffer
                        // read in Create.
                        writer.Write(originalValueBuffer.Length);
                        writer.Write(originalValueBuffer, 0, originalValueBuffer.Length);
                    }
                    if (Value == null) {
                        writer.Write(0);
                    }
                    else {
                        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter2 = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                        System.IO.MemoryStream memoryStream2 = new System.IO.MemoryStream();
                        formatter2.Serialize(memoryStream2, Value);
                        byte[] valueBuffer = memoryStream2.ToArray();
                        memoryStream2.Close();
                        writer.Write(valueBuffer.Length);
                        writer.Write(valueBuffer, 0, valueBuffer.Length);
                    }
                }
                // Taken after the writer is disposed, which flushes it and closes the stream.
                // MemoryStream.ToArray still returns the contents of a closed stream.
                buffer = memoryStream.ToArray();
            }
            return buffer;
        }
    }
}
