/*
 * Defines three apple forms, Full, Half and Wedge, numbered 0 to 2.
 */
using System;

namespace Garvedex
{
    public enum AppleType
    {
        Full,
        Half,
        Wedge
    }
}
