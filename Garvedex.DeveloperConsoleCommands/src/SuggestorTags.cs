using QFSW.QC;

namespace Garvedex.DeveloperConsole.Commands
{
    /// <summary>
    /// Tags a parameter that takes an achievement name.
    /// </summary>
    public struct AchievementTag : IQcSuggestorTag
    {
    }

    /// <summary>
    /// Tags a parameter that takes a level name.
    /// </summary>
    public struct GameLevelTag : IQcSuggestorTag
    {
    }

    /// <summary>
    /// Tags a parameter that takes the name of a renderer feature.
    /// </summary>
    public struct RendererFeatureTag : IQcSuggestorTag
    {
    }
}
