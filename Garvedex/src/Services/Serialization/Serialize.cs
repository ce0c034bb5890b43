using System.IO;
using Garvedex.Services.Serialization.Types;

namespace Garvedex.Services.Serialization
{
    /// <summary>
    /// A block is its magic, its version and then its data; reading checks both before the data.
    /// </summary>
    public static class Serialize
    {
        public static void Block<T>(BinaryWriter writer, Magic magic, uint version, T data, WriteData<T> write)
        {
            writer.Write(magic.Value);
            writer.Write(version);
            write(writer, data);
        }

        /// <summary>
        /// Any other magic or version throws.
        /// </summary>
        public static T Block<T>(BinaryReader reader, Magic magic, uint version, UpgradeData<T> upgrade, ReadData<T> read)
        {
            var foundMagic = new Magic(reader.ReadUInt64());
            if (!foundMagic.Equals(magic))
            {
                throw new InvalidDataException($"Expected block '{magic}', found '{foundMagic}'.");
            }

            uint foundVersion = reader.ReadUInt32();
            if (foundVersion == version)
            {
                return read(reader);
            }

            throw new InvalidDataException($"Block '{magic}' has version {foundVersion}, expected {version}.");
        }
    }
}
