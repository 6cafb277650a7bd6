using System;
using System.Collections.Generic;
using System.IO;

namespace TunnelLords.Persistence
{
    /// <summary>
    /// Reads what GameBinaryWriter writes; truncated data throws EndOfStreamException.
    /// </summary>
    class GameBinaryReader : BinaryReader
    {
        public GameBinaryReader(Stream input)
            : base(input)
        {
        }

        public List<T> ReadList<T>(Func<T> readItem)
        {
            int count = ReadInt32();
            var list = new List<T>();
            for (int i = 0; i < count; i++)
            {
                list.Add(readItem());
            }

            return list;
        }

        public Dictionary<string, TValue> ReadDicWithStringKey<TValue>(Func<string> readKey, Func<TValue> readValue)
        {
            int count = ReadInt32();
            var dic = new Dictionary<string, TValue>();
            for (int i = 0; i < count; i++)
            {
                // The key is read first, as the writer writes it first.
                string key = readKey();
                dic.Add(key, readValue());
            }

            return dic;
        }
    }
}
