/*
 * Delegate signatures for reading a value from a BinaryReader, a dictionary value given its key,
 * or versioned data through an out parameter with a bool result.
 */
using System.IO;

namespace Garvedex.Services.Serialization
{
    public delegate T ReadData<out T>(BinaryReader reader);
    public delegate TVal DictionaryReadData<in TKey, out TVal>(BinaryReader reader, TKey key);
    public delegate bool UpgradeData<T>(BinaryReader reader, out T data, uint version);
}
