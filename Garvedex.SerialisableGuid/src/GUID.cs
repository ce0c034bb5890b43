/*
 * Stores a GUID as 16 bytes inline in a fixed buffer, so the value needs no reference to a
 * System.Guid object. Converting to or from System.Guid goes through a 16-byte array in the byte
 * order of Guid.ToByteArray, and allocates each time. Equality, hashing and formatting all work on
 * the bytes through AsSpan.
 */
using System;
using System.Runtime.InteropServices;

namespace Garvedex.SerialisableGuid
{
    [Serializable]
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    public unsafe struct GUID :
        IEquatable<GUID>,
        IFormattable
    {
        /// <summary>
        /// With explicit layout and size 16, these bytes are the whole struct, so default (Empty)
        /// is all zeros.
        /// </summary>
        [FieldOffset(0)]
        public fixed byte Bytes[16];

        public ReadOnlySpan<byte> AsSpan()
        {
            // The span points into this struct's own storage rather than a copy.
            return MemoryMarshal.CreateReadOnlySpan(ref Bytes[0], 16);
        }

        public Guid AsGuid_Alloc()
        {
            byte[] bytes = new byte[16];
            AsSpan().CopyTo(bytes);
            // The Guid(byte[]) constructor reads the same order that ToByteArray writes, so a
            // round trip keeps the value.
            return new Guid(bytes);
        }

        public static GUID FromGuid_Alloc(Guid guid)
        {
            return new GUID(guid.ToByteArray());
        }

        public static readonly GUID Empty = default;
        public bool IsEmpty => this == Empty;

        public static GUID NewGUID() => FromGuid_Alloc(Guid.NewGuid());

        public GUID(ReadOnlySpan<byte> bytes)
        {
            // Any other length throws instead of truncating or padding.
            if (bytes.Length != 16)
                throw new ArgumentException("Byte span must be exactly 16 bytes", nameof(bytes));

            fixed (byte* dest = Bytes)
            {
                fixed (byte* src = bytes)
                {
                    Buffer.MemoryCopy(src, dest, 16, 16);
                }
            }
        }

        public bool Equals(GUID other)
        {
            return AsSpan().SequenceEqual(other.AsSpan());
        }

        public override bool Equals(object obj) => obj is GUID guid && Equals(guid);

        public override int GetHashCode()
        {
            ReadOnlySpan<byte> span = AsSpan();

            // Starts at 17, multiplies by 31 and adds each byte; if the first byte is 1, the hash
            // is 17*31+1=528 after one step.
            int hash = 17;
            for (int i = 0; i < 16; i++)
                hash = hash * 31 + span[i];
            return hash;
        }

        public static bool operator ==(GUID left, GUID right) => left.Equals(right);
        public static bool operator !=(GUID left, GUID right) => !left.Equals(right);

        /// <summary>
        /// Each comparison with a System.Guid allocates a 16-byte array.
        /// </summary>
        public static bool operator ==(GUID left, Guid right) => left.Equals(FromGuid_Alloc(right));
        public static bool operator !=(GUID left, Guid right) => !left.Equals(FromGuid_Alloc(right));

        public static bool operator ==(Guid left, GUID right) => FromGuid_Alloc(left).Equals(right);
        public static bool operator !=(Guid left, GUID right) => !FromGuid_Alloc(left).Equals(right);

        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens.
        /// </summary>
        public override string ToString() => AsGuid_Alloc().ToString("N");

        public string ToString(string format, IFormatProvider formatProvider)
            => AsGuid_Alloc().ToString(format, formatProvider);
    }
}
