/*
 * Bitmask of target platforms; All is ~0U with every bit set, so it includes any combination.
 */
using System;

namespace Garvedex.Platforms
{
    [Serializable, Flags]
    public enum PlatformFlags : uint
    {
        All                = ~0U,
        None               = 0U,
        Standalone         = 1U << 0,
        Switch             = 1U << 1,
        PS5                = 1U << 2
    }
}
