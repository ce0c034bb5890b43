/*
 * Typed storage contract layered on the non-generic IPlatformStorageAPI. It converts TData to and
 * from bytes and loads, saves, reads or writes a save file, with an optional save name.
 * Deserialize and Load fill an existing TData instance rather than return a new one.
 */
using Cysharp.Threading.Tasks;
using System.Threading;
using Garvedex.Services.Serialization.Utils;

namespace Garvedex.Platforms
{
    public interface IPlatformStorageAPI<TData> : IPlatformStorageAPI where TData : class
    {
        public void Serialize(SaveFile file, MemoryBinaryWriter writer, TData data);
        public void Deserialize(SaveFile file, TData data, byte[] bytes);

        public bool Load(SaveFile file, TData data, string saveName = null);
        public void Save(SaveFile file, TData data, string saveName = null, CancellationToken ct = default);

        public byte[] Read(SaveFile file, string saveName = null);
        /// <summary>
        /// Write is the only awaitable member here, while Save returns void.
        /// </summary>
        public UniTask Write(SaveFile file, MemoryBinaryWriter writer, string saveName = null, CancellationToken ct = default);
    }
}
