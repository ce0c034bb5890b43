/*
 * Delegate signatures for writing a value, or a dictionary key and value, to a BinaryWriter.
 */
using System.IO;

namespace Garvedex.Services.Serialization
{
    public delegate void WriteData<in T>(BinaryWriter writer, T data);
    public delegate void DictionaryWriteData<in TKey, in TVal>(BinaryWriter writer, TKey key, TVal val);
}
