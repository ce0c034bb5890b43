/*
 * Bit flags for optional platform capabilities; they combine with bitwise OR, and None is zero.
 */
using System;

namespace Garvedex.Platforms
{
    [Flags]
    public enum PlatformFeatures : uint
    {
        None = 0,

        Achievements = 1 << 0,

        ResetAchievements = 1 << 1,
        ResetAllStatsAndAchievements = 1 << 2
    }
}
