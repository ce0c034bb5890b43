using System.IO;
using System.Text;

namespace Garvedex.Services.Serialization.Utils
{
    /// <summary>
    /// A BinaryWriter that writes into memory, for saves that are written to storage in one go.
    /// </summary>
    public class MemoryBinaryWriter : BinaryWriter
    {
        public MemoryBinaryWriter() : base(new MemoryStream(), Encoding.UTF8)
        {
        }

        public byte[] ToArray() => ((MemoryStream)BaseStream).ToArray();
    }
}
