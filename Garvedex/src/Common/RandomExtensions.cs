using System;

namespace Garvedex.Common
{
    public static class RandomExtensions
    {
        /// <summary>
        /// Any 32-bit value but zero, which enums here keep for Unknown or Invalid.
        /// </summary>
        public static uint RandomUInt()
        {
            uint value;
            do
            {
                value = (uint)Random.Shared.NextInt64(0, 1L << 32);
            }
            while (value == 0);
            return value;
        }
    }
}
