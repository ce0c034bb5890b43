/*
 * Platform ids with explicit values, so reordering members never changes stored numbers.
 */
namespace Garvedex.Platforms.Generic
{
    public enum SerializedPlatform : uint
    {
        Windows = 0,
        MacOS = 1,
        Linux = 2,
        Switch = 3,
        PS5 = 4
    }
}
