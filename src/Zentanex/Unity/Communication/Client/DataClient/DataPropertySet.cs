/*
 * Keeps DataProperty objects keyed by column name, so a set holds at most one property per column.
 * It exposes them as an ICollection with lookup by name or by position. ToArray writes an Int32
 * count, then each property's ToArray bytes behind an Int32 length. Create reads that layout back,
 * checks each length against the bytes left, and passes each slice to DataProperty.Create.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace Zentanex.Unity.Communication.Client.DataClient {
    public class DataPropertySet : ICollection<DataProperty>, IEnumerable<DataProperty> {
        /// <summary>
        /// The key is the ColumnName at Add time. Changing a property's ColumnName afterwards does
        /// not re-key it, while Remove looks up the current name.
        /// </summary>
        private Dictionary<string, DataProperty> properties = new Dictionary<string, DataProperty> ();
        public DataPropertySet () {
        }
        
        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate column name and
        /// ArgumentNullException on a null one. Create therefore also fails on a buffer that
        /// repeats a name.
        /// </summary>
        public void Add (DataProperty item) {
            properties.Add (item.ColumnName, item);
        }
        
        public void Clear () {
            properties.Clear ();
        }
        
        /// <summary>
        /// DataProperty does not override Equals, so this is a linear reference check over the
        /// stored values, not a lookup by column name.
        /// </summary>
        public bool Contains (DataProperty item) {
            return properties.ContainsValue (item);
        }
        
        public void CopyTo (DataProperty[] array, int arrayIndex) {
            if (array == null || arrayIndex < 0 || array.Length - arrayIndex < properties.Count) {
                return;
            }
            properties.Values.CopyTo (array, arrayIndex);
        }
        
        public int Count {
            get { return properties.Count; }
        }
        
        public bool IsReadOnly {
            get { return false; }
        }
        
        /// <summary>
        /// Removes whatever property is stored under the item's column name, even if it is a
        /// different object with the same name.
        /// </summary>
        public bool Remove (DataProperty item) {
            return properties.Remove (item.ColumnName);
        }
        
        public IEnumerator<DataProperty> GetEnumerator () {
            return properties.Values.GetEnumerator ();
        }
        
        /// <summary>
        /// The non-generic enumerator yields the DataProperty objects, like the generic one.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator () {
            return (from p in properties
                    select p.Value).GetEnumerator ();
        }
        
        public DataProperty this [string columnName] {
            get {
                return this.properties [columnName];
            }
        }
        
        /// <summary>
        /// Copies every entry into a new array on each call, so each lookup costs O(n). The
        /// position follows the dictionary's enumeration order, and an out-of-range index throws
        /// IndexOutOfRangeException.
        /// </summary>
        public DataProperty this [int index] {
            get {
                return (from p in properties
                        select p).ToArray () [index].Value;
            }
        }

        public static DataPropertySet Create(byte[] buffer) {
            var ps = new DataPropertySet();
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(buffer)) {
                using (System.IO.BinaryReader reader = new System.IO.BinaryReader(memoryStream)) {
                    int count = reader.ReadInt32();
                    for (int i = 0; i < count; i++) {
                        int propertyLength = reader.ReadInt32();
                        // Rejects a negative length or one larger than the bytes remaining before
                        // allocating the property buffer.
                        if (propertyLength < 0 || propertyLength > memoryStream.Length - memoryStream.Position) {
                            throw new System.IO.EndOfStreamException();
                        }
                        byte[] propertyBuffer = new byte[propertyLength];
                        reader.Read(propertyBuffer, 0, propertyLength);
                        var p = DataProperty.Create(propertyBuffer);
                        ps.Add(p);
                    }
                }
            }
            return ps;
        }

        public byte[] ToArray() {
            byte[] buffer = null;
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream()) {
                using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(memoryStream)) {
                    // The count comes first so Create knows how many length-prefixed entries
                    // follow.
                    writer.Write(properties.Count);
                    foreach (var item in properties) {
                        var pb = item.Value.ToArray();
                        writer.Write(pb.Length);
                        writer.Write(pb, 0, pb.Length);
                    }
                }
                buffer = memoryStream.ToArray();
            }
            return buffer;
        }
    }
}
