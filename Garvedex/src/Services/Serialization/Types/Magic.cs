/*
 * Wraps a 64-bit number that names a serialized block: From8CharString packs eight ASCII bytes
 * into it in the machine's byte order, ToString turns those bytes back into text, and equality and
 * hashing compare only the number.
 */
using System;
using System.Text;

namespace Garvedex.Services.Serialization.Types
{
    /// <summary>
    /// Eight ASCII characters packed into a ulong, written at the start of a block to name it.
    /// </summary>
    public readonly struct Magic : IEquatable<Magic>
    {
        public readonly ulong Value;

        public Magic(ulong value)
        {
            Value = value;
        }

        public static Magic From8CharString(string text)
        {
            if (text == null || text.Length != 8)
            {
                throw new ArgumentException("Magic must be exactly 8 characters", nameof(text));
            }

            // Each ASCII character becomes one byte, so eight characters fill the ulong exactly.
            return new Magic(BitConverter.ToUInt64(Encoding.ASCII.GetBytes(text)));
        }

        public bool Equals(Magic other) => Value == other.Value;
        public override bool Equals(object obj) => obj is Magic other && Equals(other);
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Encoding.ASCII.GetString(BitConverter.GetBytes(Value));
    }
}
