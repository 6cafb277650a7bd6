/*
 * Writes collections as an Int32 count followed by each item, through caller lambdas;
 * GameBinaryReader's ReadList and ReadDicWithStringKey read this layout back.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TunnelLords.Persistence
{
    /// <summary>
    /// A BinaryWriter that also writes collections as a count followed by the items.
    /// </summary>
    class GameBinaryWriter : BinaryWriter
    {
        public GameBinaryWriter(Stream output)
            : base(output)
        {
        }

        /// <summary>
        /// Each key goes before its value, and pairs follow the dictionary's enumeration order.
        /// </summary>
        public void WriteDictionary<TKey, TValue>(Dictionary<TKey, TValue> dic, Action<TKey> writeKey, Action<TValue> writeValue)
        {
            Write(dic.Count);
            foreach (KeyValuePair<TKey, TValue> pair in dic)
            {
                writeKey(pair.Key);
                writeValue(pair.Value);
            }
        }

        public void WriteList<T>(ICollection<T> list, Action<T> writeItem)
        {
            // An empty collection writes only the count 0.
            Write(list.Count);
            foreach (T item in list)
            {
                writeItem(item);
            }
        }
    }
}
